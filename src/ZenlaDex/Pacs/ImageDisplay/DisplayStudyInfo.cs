/*
 * Holds plain data for image display: per-screen study flags, study ids extended with prior-study
 * lists, patient and study details, and the images and text for one feature's controls.
 * ClientStudyId adds prior-study arrays and a workflow source byte to GlobalStudyId.
 * DisplayStudyInfo wraps a ClientStudyId with patient and study strings that are fixed at
 * construction, and ToString joins them into one bracketed string. No type here checks its input.
 */
using ZenlaDex.Clinical.Data;
using System.Drawing;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// All fields are public and there is no constructor, so a new instance has a null gsid,
    /// screenNumber 0 and every flag false until a caller sets them.
    /// </summary>
    public class VisibleStudyInfo
    {
        public GlobalStudyId gsid;
        public int screenNumber;
        public bool selected;
        public bool inconsistent;
        public bool unverified;
    }

    public class ClientStudyId : GlobalStudyId
    {
        private GlobalStudyId[] relevantPriors;
        private GlobalStudyId[] priorParents;
        private byte workflowSource;
        
        public byte WorkflowSource { get { return this.workflowSource; } set { this.workflowSource = value; } }
        public GlobalStudyId[] PriorParents { get { return this.priorParents; } set { this.priorParents = value; } }
        public GlobalStudyId[] RelevantPriors { get { return this.relevantPriors; } set { this.relevantPriors = value; } }
        /// <summary>
        /// A null array counts as 0 instead of throwing, so callers can read counts without null
        /// checks; for example, null gives 0 and a three-element array gives 3.
        /// </summary>
        public int NumberPriorParents { get { if (this.priorParents != null) { return this.priorParents.Length; } else { return 0; } } }
        public int NumberRelevantPriors { get { if (this.relevantPriors != null) { return this.relevantPriors.Length; } else { return 0; } } }

        /// <summary>
        /// The parameterless GlobalStudyId constructor runs first; both counts then report 0 until
        /// the arrays are assigned.
        /// </summary>
        public ClientStudyId()
        {
            this.relevantPriors = null;
            this.priorParents = null;
            this.workflowSource = 0;
        }
    }

    public class DisplayStudyInfo
    {
        /// <summary>
        /// Each argument is stored as given, with no null checks; the ClientStudyId is kept by
        /// reference, so later changes to its prior arrays show through this object.
        /// </summary>
        public DisplayStudyInfo(ClientStudyId inStudyIdentifier, string inPatientId, string inGlobalPatientId, string inPatientUid,
            string inDate, string inTime, string inStatus, string inMediaLocation)
        {
            this.studyIdentifier = inStudyIdentifier;
            this.patientId = inPatientId;
            this.globalPatientId = inGlobalPatientId;
            this.patientUid = inPatientUid;
            this.date = inDate;
            this.time = inTime;
            this.status = inStatus;
            this.mediaLocation = inMediaLocation;
        }

        public ClientStudyId StudyIdentifier { get { return this.studyIdentifier; } }

        public string PatientId { get { return this.patientId; } }
        public string GlobalPatientId { get { return this.globalPatientId; } }
        public string PatientUid { get { return this.patientUid; } }

        public string Date { get { return this.date; } }
        public string Time { get { return this.time; } }
        public string Status { get { return this.status; } }
        public string MediaLocation { get { return this.mediaLocation; } }

        public override string ToString()
        {
            // Needs a non-null studyIdentifier, because every segment dereferences it; null string
            // fields come out empty between their brackets, and WorkflowSource prints as a decimal
            // number.
            return "DisplayStudyInfo{studyIdentifier.StudyUid["+ studyIdentifier.StudyUid +
                "]:studyIdentifier.StudyRef[" + this.studyIdentifier.StudyRef +
                "]:studyIdentifier.WorkflowSource[" + this.studyIdentifier.WorkflowSource + 
                "]:patientId[" + this.patientId +
                "]:globalPatientId[" + this.globalPatientId +
                "]:patientUid[" + this.patientUid +
                "]:date[" + this.date +
                "]:time[" + this.time +
                "]:status[" + this.status +
                "]:mediaLocation[" + this.mediaLocation +
                "]}";
        }

        ClientStudyId studyIdentifier;

        string patientId;
        string globalPatientId;
        string patientUid;
        string date;
        string time;
        string status;
        string mediaLocation;
    }

public class FeatureStateInfo
{
    /// <summary>
    /// The Bitmap references are kept without cloning, so the caller's bitmaps are shared, and
    /// nothing here disposes them.
    /// </summary>
    public FeatureStateInfo(Bitmap buttonImage, Bitmap menuImage, string imageIdentifier, string tooltip, bool highlight)
    {
        m_buttonImage = buttonImage;
        m_menuImage = menuImage;
        m_imageIdentifier = imageIdentifier;
        m_tooltip = tooltip;
        m_highlight = highlight;
    }

    #region Properties
    public Bitmap ButtonImage { get { return m_buttonImage; } }
    public Bitmap MenuImage { get { return m_menuImage; } }
    public string ImageIdentifier { get { return m_imageIdentifier; } }
    public string Tooltip { get { return m_tooltip; } }
    public bool Highlight { get { return m_highlight; } }
    #endregion

    #region Private Fields
    private Bitmap m_buttonImage;
    private Bitmap m_menuImage;
    private string m_imageIdentifier;
    private string m_tooltip;
    private bool m_highlight;
    #endregion
}
}
