// Stand-in for the application server's study operations service (StudyOpsService.asmx): the UID conflicts of a
// study (images whose SOP instance UIDs images of other studies have too), kept in data/conflicts.xml, and their
// acknowledgement, which removes them.
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class StudyOpsServiceHandler
	{
		public bool StudyHasConflicts(GlobalStudyId gsid)
		{
			return GetConflictsForStudy(gsid).Length > 0;
		}

		public Conflict[] GetConflictsForStudy(GlobalStudyId gsid)
		{
			lock (data.SyncRoot)
				return data["conflicts"].Root.Elements("Conflict").Where(c => (long)c.Attribute("studyRef") == gsid.StudyRef).Select(c => new Conflict
				{
					StudyRef = gsid.StudyRef,
					SeriesRef = (long)c.Attribute("seriesRef"),
					ObjectRef = (long)c.Attribute("objectRef"),
					SeriesNumber = (string)c.Attribute("seriesNumber"),
					ImageNumber = (string)c.Attribute("imageNumber"),
					SopInstanceUid = (string)c.Attribute("sopInstanceUid"),
					SourceStudyConflictList = c.Elements("Source").Select(s => new SourceConflict
					{
						StudyRef = (long)s.Attribute("studyRef"),
						SeriesRef = (long)s.Attribute("seriesRef"),
						ObjectRef = (long)s.Attribute("objectRef"),
						SeriesNumber = (string)s.Attribute("seriesNumber"),
						ImageNumber = (string)s.Attribute("imageNumber"),
						SopInstanceUid = (string)s.Attribute("sopInstanceUid"),
						PatientId = (string)s.Attribute("patientId"),
						Accession = (string)s.Attribute("accession"),
						GlobalStudyId = new GlobalStudyId { StudyRef = (long)s.Attribute("studyRef"), StudyUid = (string)s.Attribute("studyUid"), ClusterId = "1" }
					}).ToList()
				}).ToArray();
		}

		/// <summary>
		/// The study's conflicts acknowledged: they go.
		/// </summary>
		public bool DeleteConflictsForStudy(GlobalStudyId gsid)
		{
			lock (data.SyncRoot)
			{
				data["conflicts"].Root.Elements("Conflict").Where(c => (long)c.Attribute("studyRef") == gsid.StudyRef).Remove();
				data.Save("conflicts");
			}
			return true;
		}
	}
}
