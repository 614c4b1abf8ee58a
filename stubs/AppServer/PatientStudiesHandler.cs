// Stand-in for the application server's study info service (StudyInfoService.asmx), the operations the text
// area's study list calls: the studies of a patient of data/studies.xml (by patient id) that the system holds, and
// those an archive holds (its enterprise search).
using System.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class StudyInfoServiceHandler
	{
		public StudyInfo[] GetStudiesForPatient(Patient patient)
		{
			return StudiesAt(patient, null);
		}

		public StudyInfo[] GetStudiesForPatientFromLocation(Patient patient, ZenlaDex.Pacs.Data.GlobalAeId location)
		{
			return StudiesAt(patient, location.AeRef.ToString());
		}

		/// <summary>
		/// The patient's studies the location holds: an archive's (its AeRef, the study's Archive) or, for null, the system's.
		/// </summary>
		private StudyInfo[] StudiesAt(Patient patient, string archive)
		{
			string[] uids;
			lock (data.SyncRoot)
				uids = data["studies"].Root.Elements("Study").Where(s => (string)s.Attribute("patient.patient_id") == patient.Id.IdText && (string)s.Attribute("Archive") == archive)
					.Select(s => (string)s.Attribute("study.study_instance_uid")).ToArray();
			return uids.Select(uid => GetStudy(new IdType { IdText = uid, IdDomain = patient.Id.IdDomain })).ToArray();
		}
	}
}
