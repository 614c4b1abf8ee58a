// Stand-in for the application server's study operations service (StudyOpsService.asmx): a dictation started on a
// study and ended (a dictation program's report signed) set the study's status in data/studies.xml (dictation started,
// dictated), which the messaging server tells the clients (see StudyMessages).
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace AppServer
{
	public partial class StudyOpsServiceHandler
	{
		public StudyStatusUpdateResult StartDictation(GlobalStudyId gsid)
		{
			return SetStatus(gsid, PacsStudyStatus.DictationStarted);
		}

		public StudyStatusUpdateResult EndDictation(GlobalStudyId gsid)
		{
			return SetStatus(gsid, PacsStudyStatus.Dictated);
		}

		/// <summary>The study's new status; Failure for a study data/studies.xml does not hold.</summary>
		private StudyStatusUpdateResult SetStatus(GlobalStudyId gsid, PacsStudyStatus status)
		{
			lock (data.SyncRoot)
			{
				XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => gsid != null && (string)s.Attribute("study.study_instance_uid") == gsid.StudyUid);
				if (study == null)
					return StudyStatusUpdateResult.Failure;
				study.SetAttributeValue("study.status", PACSStudyStatusElement.GetElement(status).DatabaseValue);
				data.Save("studies");
				return StudyStatusUpdateResult.Success;
			}
		}
	}
}
