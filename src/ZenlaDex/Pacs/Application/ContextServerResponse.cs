/*
 * Carries a patient ID, accession number, study UID, status text and a Good or Bad result as plain
 * settable properties with no checks, so a new instance starts with null strings and Result set to
 * Good, the enum's first value.
 */
namespace ZenlaDex.Pacs.Application
{
    class ContextServerResponse
    {
        public enum Results
        {
            Good,
            Bad
        }

        string patientId;
        string accessionNumber;
        string studyUid;
        string status;
        Results result;

        public string PatientId
        {
            get { return patientId; }
            set { patientId = value; }
        }
        public string AccessionNumber
        {
            get { return accessionNumber; }
            set { accessionNumber = value; }
        }
        public string StudyUid
        {
            get { return studyUid; }
            set { studyUid = value; }
        }
        public string Status
        {
            get { return status; }
            set { status = value; }
        }
        public Results Result
        {
            get { return result; }
            set { result = value; }
        }
    }
}
