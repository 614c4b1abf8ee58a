// Stand-in for the application server's study info service (StudyInfoService.asmx), the operation of the text
// area's keywords: the keywords of a study of data/studies.xml (its Keywords attribute, separated by ';'), which the
// server keeps and answers with the study.
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class StudyInfoServiceHandler
	{
		public void UpdateKeywords(StudyInfo study)
		{
			string uid = study.GlobalStudyId != null && !string.IsNullOrEmpty(study.GlobalStudyId.StudyUid) ? study.GlobalStudyId.StudyUid : study.ID.IdText;
			lock (data.SyncRoot)
			{
				XElement kept = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_instance_uid") == uid);
				if (kept == null)
					throw new System.ArgumentException("No such study: " + uid);
				kept.SetAttributeValue("Keywords", study.Keywords == null || study.Keywords.Length == 0 ? null : string.Join(";", study.Keywords));
				data.Save("studies");
			}
		}
	}
}
