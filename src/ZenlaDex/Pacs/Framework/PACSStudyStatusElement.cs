using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using log4net;

namespace ZenlaDex.Pacs.Framework
{
    public class PACSStudyStatusElement
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Framework.PACSStudyStatusElement");
        private static PACSStudyStatusElement[] orderedPACSStudyStatusElement = null;

        public static PACSStudyStatusElement[] OrderedPACSStudyStatusElement
        {
            get
            {
                // Built lazily without a lock, so two threads can each build a copy; the copies
                // hold equal data, so either one is usable.
                if (orderedPACSStudyStatusElement == null)
                {
                    // Order is the report workflow from new to approved, with UNKNOWN last; the
                    // getter name suggests callers may depend on this order.
                    orderedPACSStudyStatusElement = new PACSStudyStatusElement[]
                    {
                        new PACSStudyStatusElement(PacsStudyStatus.New, "N", "LR_NEW"),
                        new PACSStudyStatusElement(PacsStudyStatus.TraineeDictationStarted, "t", "LR_TRAINEE_DICTATION_STARTED"),
                        new PACSStudyStatusElement(PacsStudyStatus.TraineeDictated, "T", "LR_TRAINEE_DICTATED"),
                        new PACSStudyStatusElement(PacsStudyStatus.DictationStarted, "d", "LR_DICTATION_STARTED"),
                        new PACSStudyStatusElement(PacsStudyStatus.Dictated, "D", "LR_DICTATED"),
                        new PACSStudyStatusElement(PacsStudyStatus.Reported, "r", "LR_REPORTED"),
                        new PACSStudyStatusElement(PacsStudyStatus.Approved, "R", "LR_APPROVED"),
                        new PACSStudyStatusElement(PacsStudyStatus.Unknown, "U", "LR_UNKNOWN")
                    };
                }
                return orderedPACSStudyStatusElement;
            }
        }        

        private string databaseValue;
        private PacsStudyStatus status;
        private string lrConstantString;
       

        /// <summary>Database single character status indicator (eg. N)</summary>
        public string DatabaseValue
        {
            get { return this.databaseValue; }
        }


        /// <summary>Enumerated/typed PACS study status (eg. Status.NEW)</summary>
        public PacsStudyStatus Status
        {
            get { return this.status; }
        }

        /// <summary>LR Constant name for getting corresponding LR value (eg. "LR_NEW")</summary>
        public string LRConstant
        {
            get { return this.lrConstantString; }
        }

        private PACSStudyStatusElement(PacsStudyStatus status, string databaseValue, string lrConstant)
        {
            this.status = status;
            this.databaseValue = databaseValue;
            this.lrConstantString = lrConstant;
        }

        public override string ToString()
        {
            // The label is looked up each time, so it follows the current language resources
            // instead of being fixed when the element is built.
            return LR.GetString(this.lrConstantString);
        }

        /// <summary>
        /// Perform a reverse lookup of the PACS status element given the single character status indicator
        /// retrived from the database column.  Returns the PacsStudyStatus.Unknown element by default
        /// and will log an error.
        /// </summary>
        public static PACSStudyStatusElement GetElement(string dbValue)
        {
            foreach (PACSStudyStatusElement studyStatusElement in OrderedPACSStudyStatusElement)
            {
                // Case-sensitive match: "d" and "D" are different statuses, so lower and upper
                // case must never be folded together.
                if (studyStatusElement.databaseValue == dbValue)
                {
                    return studyStatusElement;
                }
            }

            // This really can never happen, so I hate to handle it at the
            // production level. We will log it and return unknown for lack of
            // a better fit.

            log.Error(string.Format("PACSStudyStatusElement.GetElement returned an unknown study status of: [{0}]",
                      dbValue));

            // Falls back to the status lookup, which finds UNKNOWN in the table; removing UNKNOWN
            // from the table would make the two lookups call each other without end.
            return PACSStudyStatusElement.GetElement(PacsStudyStatus.Unknown);
        }

        /// <summary>
        /// Perform a reverse lookup of the PACS status element given the PacsStudyStatus
        /// enumeration indicator.  Returns the PacsStudyStatus.Unknown element by default.
        /// and will log an error.
        /// </summary>
        public static PACSStudyStatusElement GetElement(PacsStudyStatus status)
        {
            foreach (PACSStudyStatusElement studyStatusElement in OrderedPACSStudyStatusElement)
            {
                if (studyStatusElement.status == status)
                {
                    return studyStatusElement;
                }
            }

            // This really can never happen, so I hate to handle it at the
            // production level. We will log it and return unknown for lack of
            // a better fit.

            log.Error(string.Format("PACSStudyStatusElement.GetElement returned an unknown study status of: [{0}]",
                      status.ToString()));

            // Only reached for a status not in the table; if that status were UNKNOWN itself, this
            // would recurse without end.
            return PACSStudyStatusElement.GetElement(PacsStudyStatus.Unknown);
        }

    } //End class PACSStudyStatusElement

}
