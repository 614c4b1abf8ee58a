using System;

namespace ZenlaDex.TextArea.Services
{
    /// <summary>
    /// Holds one instance of T per process, made through T's (possibly private) parameterless constructor;
    /// when the instance asks for a new one (<see cref="IAskForNewOne"/>) the next read makes a fresh one.
    /// </summary>
    public static class SingletonAskForNewOne<T> where T : class
    {
        private static readonly object SyncRoot = new object();
        private static T instance;

        public static T Current
        {
            get
            {
                lock (SyncRoot)
                {
                    IAskForNewOne asking = instance as IAskForNewOne;
                    if (instance == null || (asking != null && asking.NeedsNewOne))
                    {
                        instance = (T)Activator.CreateInstance(typeof(T), true);
                    }
                    return instance;
                }
            }
        }
    }
}
