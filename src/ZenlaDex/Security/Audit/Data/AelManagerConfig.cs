/*
 * Holds one audit event log manager configuration row as plain values that are set once by the
 * constructor and are read-only to other classes.
 */
namespace ZenlaDex.Security.Audit.Data
{
    /// <summary>
    /// The audit event log manager's row of zenladex_ael_config: which host runs it, its heartbeat
    /// and its tuning values.
    /// </summary>
    public class AelManagerConfig
    {
        /// <summary>
        /// Copies each argument into its property unchanged, with no checks, so null strings and
        /// zero or negative numbers are stored as given.
        /// </summary>
        public AelManagerConfig(string processTitle, string host, int runStatus, int dateTimeChecked, int sleepTime,
                                int minIdleTime, int maxNumOfEvents, string quietTime)
        {
            ProcessTitle = processTitle;
            Host = host;
            RunStatus = runStatus;
            DateTimeChecked = dateTimeChecked;
            SleepTime = sleepTime;
            MinIdleTime = minIdleTime;
            MaxNumOfEvents = maxNumOfEvents;
            QuietTime = quietTime;
        }

        public string ProcessTitle { get; private set; }
        public string Host { get; private set; }
        public int RunStatus { get; private set; }
        public int DateTimeChecked { get; private set; }
        public int SleepTime { get; private set; }
        public int MinIdleTime { get; private set; }
        public int MaxNumOfEvents { get; private set; }
        /// <summary>
        /// The quiet time stays a raw string; no parsing of it happens here.
        /// </summary>
        public string QuietTime { get; private set; }
    }
}
