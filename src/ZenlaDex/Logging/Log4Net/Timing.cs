/*
 * Sends messages to the shared log4net logger named TIMING, writing Debug or Info messages only
 * when that level is enabled; the private constructor leaves only static use.
 */
using System;

namespace ZenlaDex.Logging.Log4Net
{
    public class Timing
    {
        private static readonly log4net.ILog timing =
            log4net.LogManager.GetLogger("TIMING");

        private Timing() { }

        public static void Debug(Object message)
        {
            if (timing.IsDebugEnabled)
            {
                timing.Debug(message);
            }
        }

        public static void Info(Object message)
        {
            if (timing.IsInfoEnabled)
            {
                timing.Info(message);
            }
        }

        /// <summary>
        /// Callers can check this before building a message that would otherwise be dropped.
        /// </summary>
        public static bool IsDebugEnabled
        {
            get
            {
                return timing.IsDebugEnabled;
            }
        }

        public static bool IsInfoEnabled
        {
            get
            {
                return timing.IsInfoEnabled;
            }
        }
    }
}
