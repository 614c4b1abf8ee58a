using System.Collections.Generic;
using System.Threading;
using log4net;

namespace ZenlaDex.Logging
{
    /// <summary>
    /// Carries the log4net thread context properties of the thread that creates it over to the
    /// thread that runs it, so log lines of a worker thread keep the context of its creator.
    /// </summary>
    public class ThreadWrapperWithLoggingContext
    {
        private readonly ThreadStart work;
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public ThreadWrapperWithLoggingContext(ThreadStart work)
        {
            this.work = work;

            string[] keys = ThreadContext.Properties.GetKeys();
            if (keys != null)
            {
                foreach (string key in keys)
                {
                    properties[key] = ThreadContext.Properties[key];
                }
            }
        }

        /// <summary>
        /// The thread's entry point: sets the captured properties, then runs the work.
        /// </summary>
        public void Run()
        {
            foreach (KeyValuePair<string, object> property in properties)
            {
                ThreadContext.Properties[property.Key] = property.Value;
            }
            work();
        }
    }
}
