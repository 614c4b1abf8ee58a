// Stand-in for the application server's work list service: emergency access (GetEmergencyAdhocWorklist), the ids of
// the studies withheld from the user (Restricted in data/studies.xml) that meet a search, opened for the reason
// given, which the audit trail (data/audit.xml) keeps.
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class WorkListServiceHandler
	{
		/// <summary>
		/// The ids given and those of the withheld studies that meet the criteria at the location; none without a reason.
		/// </summary>
		public GlobalStudyId[] GetEmergencyAdhocWorklist(WorkListTypes workListType, string criteria, string[] visibleColumns, ZenlaDex.Pacs.Data.GlobalAeId location, GlobalStudyId[] globalStudyIds, string reason)
		{
			if (string.IsNullOrEmpty(reason))
				return globalStudyIds ?? new GlobalStudyId[0];
			var constraint = new Criteria(criteria);
			string archive = location == null || location.AeRef == 0 ? null : location.AeRef.ToString(System.Globalization.CultureInfo.InvariantCulture);
			lock (data.SyncRoot)
			{
				GlobalStudyId[] opened = data["studies"].Root.Elements("Study")
					.Where(s => s.Attribute("Restricted") != null && (string)s.Attribute("Archive") == archive && constraint.IsMetBy(a => (string)s.Attribute(a)))
					.Select(GsidOf).ToArray();
				foreach (GlobalStudyId gsid in opened)
					data["audit"].Root.Add(new XElement("EmergencyAccess", new XAttribute("StudyRef", gsid.StudyRef), new XAttribute("User", LoginServiceHandler.UserOfRequest(login)), new XAttribute("Reason", reason)));
				data.Save("audit");
				return (globalStudyIds ?? new GlobalStudyId[0]).Concat(opened).ToArray();
			}
		}
	}
}
