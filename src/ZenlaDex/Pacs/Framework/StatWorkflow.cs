using System.Configuration;

using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.Framework
{
    /// <summary>
    /// Whether the stat workflow is on: studies of a patient ordered by priority, and a patient
    /// with a HIGH priority study counted as high priority when cycling. Read from the
    /// "EnableStatWorkflow" app setting by ReadConfig; off until read or when absent.
    /// </summary>
    public static class StatWorkflow
    {
        private static bool enableStatWorkflow;

        public static bool EnableStatWorkflow
        {
            get { return enableStatWorkflow; }
        }

        /// <summary>
        /// Reads the "EnableStatWorkflow" app setting; a missing or unparsable value turns it off.
        /// </summary>
        public static void ReadConfig()
        {
            string configValue = ConfigurationManager.AppSettings.Get("EnableStatWorkflow");
            if (configValue == null || !Utilities.BooleanTryParse(configValue, out enableStatWorkflow))
            {
                enableStatWorkflow = false;
            }
        }

        /// <summary>
        /// True when the stat workflow applies to the given study; it is on for all studies alike.
        /// </summary>
        public static bool EnableStatWorkflowForStudy(PacsStudy study)
        {
            return enableStatWorkflow;
        }
    }
}
