/*
 * Static wrapper over a log4net logger named PreferenceLogger that writes pipe-delimited lines.
 * Info writes profileDn followed by a pipe, so Info("x") logs "x|". Debug writes profileDn and the
 * profile separated by a pipe.
 */
using log4net;

namespace ZenlaDex.Logging
{
    public class PreferenceLogger
    {
        private static readonly ILog log = LogManager.GetLogger("PreferenceLogger");

        public static bool IsInfoEnabled
        {
            get { return log.IsInfoEnabled; }
        }

        public static void Info(string profileDn)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(profileDn + "|");
            }
        }

        public static bool IsDebugEnabled
        {
            get { return log.IsDebugEnabled; }
        }

        public static void Debug(string profileDn, string profile)
        {
            // The level check skips building the formatted string when debug logging is off.
            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format("{0}|{1}", profileDn, profile));
            }
        }


    }
}
