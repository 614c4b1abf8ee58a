/*
 * Creates a T with its parameterless constructor on the first read of Value and returns that same
 * instance afterwards. Double-checked locking on syncRoot means concurrent first reads build only
 * one instance. The setter replaces the instance under the same lock, and setting null makes the
 * next read build a new one.
 */
using System;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    public class Lazy<T> : LazyInitialisable where T : class, new()
    {
        private T innerValue;
        private readonly object syncRoot = new object();

        public T Value
        {
            get
            {
                // Once process shutdown has begun, a read returns null and never creates an
                // instance.
                if (Environment.HasShutdownStarted)
                    return null;

                if (innerValue == null)
                {
                    lock (syncRoot)
                    {
                        if (innerValue == null)
                            innerValue = new T();
                    }
                }
                return innerValue;
            }
            set
            {
                lock (syncRoot)
                {
                    innerValue = value;
                }
            }
        }

        object LazyInitialisable.Value
        {
            get { return Value; }
            // The cast throws InvalidCastException for a value that is not a T.
            set { Value = (T)value; }
        }
    }
}
