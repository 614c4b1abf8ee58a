/*
 * Static-only class with a Log(string) entry point; the private constructor blocks instances.
 */
using System.Diagnostics;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    [DebuggerStepThrough]
    internal class EventLogger
    {
        private EventLogger() { }

        public static void Log(string logEntry)
        {
        }
    }
}
