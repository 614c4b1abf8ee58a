/*
 * Writes performance trace lines to the log4net logger named "PerformanceLogger", using log4net
 * severities as four tracing levels: High on Fatal, Medium on Error, Low on Warn and Debug on
 * Info. Each level has an enabled check, a log method and a factory returning a Tracer bound to
 * that log method. A Tracer logs Begin when built, Step on each Step call and End when disposed,
 * so a using block around the work brackets it with Begin and End lines.
 */
using log4net;
using System;

namespace ZenlaDex.Logging
{
	public class PerformanceLogger
	{
		private static readonly ILog log = LogManager.GetLogger("PerformanceLogger");

        /// <summary>
        /// The action comes first and the description second, separated by a pipe, so the
        /// description "Load orders" is written after the action text as "|Load orders".
        /// </summary>
        private const string MessageFormat = "{0}|{1}";

        public class Tracer : IDisposable
        {
            /// <summary>
            /// System.Action delegate taking the Logging.Action value and the description; which
            /// method is passed in decides the log level every line of this tracer uses.
            /// </summary>
            private readonly Action<Logging.Action, string> logMethod;
            private readonly string description;

            public Tracer(Action<Logging.Action, string> logMethod, string description)
            {
                this.logMethod = logMethod;
                this.description = description;
                logMethod(Logging.Action.Begin, description);
            }

            public void Step()
            {
                logMethod(Logging.Action.Step, description);
            }

            public void Dispose()
            {
                logMethod(Logging.Action.End, description);
            }
        }

        #region High Level
        /// <summary>
        /// Lets callers test the level before composing a costly description; the tracers call
        /// their log method without this check.
        /// </summary>
        public static bool IsHighLevelActionEnabled()
		{
			return log.IsFatalEnabled;
		}

        public static void LogHighLevelAction(Logging.Action action, string description)
		{
			log.FatalFormat(MessageFormat, action, description);
		}

	    public static Tracer HighLevelTracer(string description)
	    {
	        return new Tracer(LogHighLevelAction, description);
	    }
        #endregion

        #region Medium Level
        public static bool IsMediumLevelActionEnabled()
        {
            return log.IsErrorEnabled;
        }

        public static void LogMediumLevelAction(Logging.Action action, string description)
        {
            log.ErrorFormat(MessageFormat, action, description);
        }

	    public static Tracer MediumLevelTracer(string description)
	    {
	        return new Tracer(LogMediumLevelAction, description);
	    }
        #endregion

        #region Low Level
        public static bool IsLowLevelActionEnabled()
        {
            return log.IsWarnEnabled;
        }

        public static void LogLowLevelAction(Logging.Action action, string description)
        {
            log.WarnFormat(MessageFormat, action, description);
        }

	    public static Tracer LowLevelTracer(string description)
        {
            return new Tracer(LogLowLevelAction, description);
        }
        #endregion

        #region Debug Level
        public static bool IsDebugLevelActionEnabled()
        {
            return log.IsInfoEnabled;
        }

        public static void LogDebugLevelAction(Logging.Action action, string description)
        {
            log.InfoFormat(MessageFormat, action, description);
        }

        public static Tracer DebugLevelTracer(string description)
        {
            return new Tracer(LogDebugLevelAction, description);
        }
        #endregion
    }
}
