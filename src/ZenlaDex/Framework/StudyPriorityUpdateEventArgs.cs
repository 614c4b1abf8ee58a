using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class used when sending the StudyPriorityUpdate.
    /// </summary>
    public class StudyPriorityUpdateEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// The StudyPriorityUpdateEventArgs constructor
        /// </summary>
        public StudyPriorityUpdateEventArgs(PacsStudy study)
            : base("StudyPriorityUpdate")
        {
            Study = study;
        }

        /// <summary>
        /// Gets (initializes) the Study.
        /// </summary>
        public PacsStudy Study
        {
            get;
            set;
        }
    }
}
