using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Class used when sending the ContextServerUpdateEventHandler.
    /// </summary>
    public class ContextServerUpdateEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// The ContextServerUpdateEventArgs constructor
        /// </summary>
        public ContextServerUpdateEventArgs(PatientStudyList patient, PacsStudy study)
            : base("ContextServerUpdate")
        {
            CurrentPatient = patient;
            SelectedStudy = study;
        }

        /// <summary>
        /// Gets (initializes) the PatientStudyList.
        /// </summary>
        public PatientStudyList CurrentPatient
        {
            get;
            set;
        }

        /// <summary>
        /// Gets (initializes) the SelectedStudy.
        /// </summary>
        public PacsStudy SelectedStudy
        {
            get;
            set;
        }
    }
}
