namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class to hold a new log level
    /// </summary>
    public class LogLevelEventArgs : ApplicationEventArgs
    {
        #region Nested Enums

        /// <summary>
        /// Which log should be accessed
        /// </summary>
        public enum LogFileEnum
        {
            /// <summary>
            /// The Impax Client Log
            /// </summary>
            ClientLog = 0,

            /// <summary>
            /// The Iview Log
            /// </summary>
            ImageViewerLog,

            /// <summary>
            /// The Timing Log
            /// </summary>
            TimingLog,

            // Logs no member above means (config area)
            dajilog = 3,
            mtkJPIP = 4
        }

        #endregion


        #region Public Properties

        /// <summary>
        /// The type of Log.
        /// </summary>
        public LogFileEnum LogFileType { get; private set;  }

        /// <summary>
        /// The new log level.
        /// </summary>
        public int LogLevel { get; set;  }

        #endregion


        #region Constructor

        /// <summary>
        /// The LogLevelEventArgs constructor
        /// </summary>
        /// <param name="LogFileTypeArg">The Log the new log level should be set for.</param>
        /// <param name="logLevelArg">The new log level</param>
        public LogLevelEventArgs(LogFileEnum LogFileTypeArg, int logLevelArg)
            : base("LogLevel")
        {
            // LogLevel is passed on as given; no range is checked here.
            this.LogFileType = LogFileTypeArg;
            this.LogLevel = logLevelArg;
        }

        #endregion
    }
}
