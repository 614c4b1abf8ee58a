using System.Collections;
namespace ZenlaDex.WorkList {
    /// <summary>
    /// This class maintains the list of linked studies based on the patientIds received and the count values.
    /// </summary>
    public class PatientLink {

        /// <summary>
        /// Both lists start null. Nothing keeps the two counts in step with the list sizes; callers
        /// set them.
        /// </summary>
        public PatientLink(){
        }

		/// <summary>
		/// This property specifies the list of study Uids of the linked studies.
		/// </summary>
        public ArrayList StudyUid {
            get {return studyUid;}
            set {studyUid = value;}
        }
		/// <summary>
		/// This property specifies the list of linked relationships by patient Ids
		/// </summary>
        public ArrayList PatientId {
            get {return patientId;}
            set {patientId = value;}
        }
		/// <summary>
		/// This property holds the number of linked relationships
		/// </summary>
        public int PatientLinkCount {
            get {return patientLinkCount;}
            set {patientLinkCount = value;}
        }
		/// <summary>
		/// This property holds the number of patientId relationships.
		/// </summary>
        public int PatientIdCount {
            get {return patientIdCount;}
            set {patientIdCount=value;}
        }

        private ArrayList studyUid;
        private ArrayList patientId;
        private int patientLinkCount;
        private int patientIdCount;
    }
}
