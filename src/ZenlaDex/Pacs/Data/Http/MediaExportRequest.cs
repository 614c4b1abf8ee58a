/*
 * Plain data holders for a media export request, with no logic beyond field access.
 * MediaExportItemIdentifier picks a study by its GlobalStudyId and can narrow it with arrays of
 * series, KOSD and object references. MediaExportPrepareVolumesParameters carries a set of those
 * identifiers together with volume options (split by patient, media capacity, viewer and reports)
 * and the contact and labelling text for the media. BurnJobParameters separately reports one burn
 * job's reference, status, identifier, creation date, total size and message. None of the values
 * are checked or filled in here, so an array or string left unset is null, except
 * CjkRepresentation.
 */
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data.Http
{
    /// <summary>
    /// Names one export item: a study plus optional lists of series, KOSD and object references;
    /// nothing here defaults these arrays, so any of them may be null and readers must allow for
    /// that.
    /// </summary>
    public class MediaExportItemIdentifier
    {
        private GlobalStudyId globalStudyId;

        public GlobalStudyId GlobalStudyId
        {
            get { return globalStudyId; }
            set { globalStudyId = value; }
        }
        private long[] seriesRefs;

        public long[] SeriesRefs
        {
            get { return seriesRefs; }
            set { seriesRefs = value; }
        }
        /// <summary>
        /// An auto-property, unlike its neighbours, but it behaves the same: it stays null until
        /// set, and no empty array is supplied.
        /// </summary>
        public long[] KosdRefs { get; set; }
        private long[] objectRefs;

        public long[] ObjectRefs
        {
            get { return objectRefs; }
            set { objectRefs = value; }
        }
    }

    /// <summary>
    /// Status of one burn job, with every field passed through unchanged.
    /// </summary>
    public class BurnJobParameters
    {
        private long jobRef;

        public long JobRef
        {
            get { return jobRef; }
            set { jobRef = value; }
        }
        private string jobStatus;

        public string JobStatus
        {
            get { return jobStatus; }
            set { jobStatus = value; }
        }
        private string identifier;

        public string Identifier
        {
            get { return identifier; }
            set { identifier = value; }
        }
        /// <summary>
        /// The creation date is held as a string, so no parsing or format check happens in this
        /// class.
        /// </summary>
        private string dateCreated;

        public string DateCreated
        {
            get { return dateCreated; }
            set { dateCreated = value; }
        }
        /// <summary>
        /// Stays 0 until set; the code gives no unit for this size.
        /// </summary>
        private int totalSize;

        public int TotalSize
        {
            get { return totalSize; }
            set { totalSize = value; }
        }

        private string message;

        public string Message
        {
            get { return message; }
            set { message = value; }
        }
    }

    /**
 * This is equivalent to media_export_prepare and media_export_error responses.
 */
    public class MediaExportPrepareVolumesParameters
    {
        /// <summary>
        /// The items to place on the media; null until set, and the order and content are kept
        /// exactly as supplied.
        /// </summary>
        private MediaExportItemIdentifier[] itemIdentifiers;

        public MediaExportItemIdentifier[] ItemIdentifiers
        {
            get { return itemIdentifiers; }
            set { itemIdentifiers = value; }
        }
        private bool splitPatients;

        public bool SplitPatients
        {
            get { return splitPatients; }
            set { splitPatients = value; }
        }
        /// <summary>
        /// Capacity in kilobytes as an int, so the largest value is 2,147,483,647 KB, about 2 TiB;
        /// a larger capacity cannot be stored here.
        /// </summary>
        private int mediaCapacityInKb;

        public int MediaCapacityInKb
        {
            get { return mediaCapacityInKb; }
            set { mediaCapacityInKb = value; }
        }
        private bool includeViewer;

        public bool IncludeViewer
        {
            get { return includeViewer; }
            set { includeViewer = value; }
        }
        private bool includeReports;

        public bool IncludeReports
        {
            get { return includeReports; }
            set { includeReports = value; }
        }
        private string siteName;

        public string SiteName
        {
            get { return siteName; }
            set { siteName = value; }
        }
        private string departmentName;

        public string DepartmentName
        {
            get { return departmentName; }
            set { departmentName = value; }
        }
        private string technicalContact;

        public string TechnicalContact
        {
            get { return technicalContact; }
            set { technicalContact = value; }
        }
        private string technicalPhoneEmail;

        public string TechnicalPhoneEmail
        {
            get { return technicalPhoneEmail; }
            set { technicalPhoneEmail = value; }
        }
        private string clinicalContact;

        public string ClinicalContact
        {
            get { return clinicalContact; }
            set { clinicalContact = value; }
        }
        private string clinicalPhoneEmail;

        public string ClinicalPhoneEmail
        {
            get { return clinicalPhoneEmail; }
            set { clinicalPhoneEmail = value; }
        }
        private string helpMessage;

        public string HelpMessage
        {
            get { return helpMessage; }
            set { helpMessage = value; }
        }
        private string logoFilename;

        public string LogoFilename
        {
            get { return logoFilename; }
            set { logoFilename = value; }
        }
        private string languageName;

        public string LanguageName
        {
            get { return languageName; }
            set { languageName = value; }
        }

        /// <summary>
        /// This is the only string with an initializer: it starts as "" while every other string
        /// here starts null, so it reads as null only if null is set on it.
        /// </summary>
        private string cjkRepresentation = "";
        public string CjkRepresentation
        {
            get { return cjkRepresentation; }
            set { cjkRepresentation = value; }
        }
    }
}
