using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework {
	/// <summary>
    /// Class used when sending the UpdateListAreMarkersEvent.
	/// </summary>
    public class UpdateListAreaMarkersEventArgs : ApplicationEventArgs
    {
        #region constructor

        /// <summary>
        /// The UpdateListAreaMarkersEventArgs constructor
        /// </summary>
        public UpdateListAreaMarkersEventArgs(PatientStudyList patient)
            : base("UpdateListAreaMarkers")
        {
            CurrentPatient = patient;
        }
        #endregion

        #region public members

        /// <summary>
        /// Gets (initializes) the PatientStudyList.
        /// </summary>
        public PatientStudyList CurrentPatient
        {
            get;
            set;
        }
        #endregion
    }
}
