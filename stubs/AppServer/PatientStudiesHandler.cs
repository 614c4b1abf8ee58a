// Stand-in for the application server's study info service (StudyInfoService.asmx), the operation the text
// area's study list calls: the studies of a patient of data/studies.xml (by patient id).
using System.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class StudyInfoServiceHandler
	{
		public StudyInfo[] GetStudiesForPatient(Patient patient)
		{
			string[] uids;
			lock (data.SyncRoot)
				uids = data["studies"].Root.Elements("Study").Where(s => (string)s.Attribute("patient.patient_id") == patient.Id.IdText)
					.Select(s => (string)s.Attribute("study.study_instance_uid")).ToArray();
			return uids.Select(uid => GetStudy(new IdType { IdText = uid, IdDomain = patient.Id.IdDomain })).ToArray();
		}
	}
}
