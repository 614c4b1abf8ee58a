/*
 * Holds one study's data as plain get/set properties with no checks: a numeric reference and a UID
 * for the study, the patient's identifiers and name, and report text with its type.
 */
namespace ZenlaDex.Pacs.Data
{
	public class MediaExportStudy
	{
		private long studyRef;
		private string studyUid;
		/// <summary>
		/// Stored as given and never created here, so it stays null until it is set.
		/// </summary>
		private PatientIds patientIds;
		private string patientName;
		private string reportText;
		private string reportType;

		public long StudyRef
		{
			get { return studyRef; }
			set { studyRef = value; }
		}

		public string StudyUid
		{
			get { return studyUid; }
			set { studyUid = value; }
		}

		public PatientIds PatientIds
		{
			get { return patientIds; }
			set { patientIds = value; }
		}

		public string PatientName
		{
			get { return patientName; }
			set { patientName = value; }
		}

		public string ReportText
		{
			get { return reportText; }
			set { reportText = value; }
		}

		public string ReportType
		{
			get { return reportType; }
			set { reportType = value; }
		}
	}
}
