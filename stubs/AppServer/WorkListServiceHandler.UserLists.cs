// Stand-in for the application server's work list service: the studies of the users' own work lists (user and personal
// cycle lists, whose studies the user puts in rather than their criteria finding them), kept in data/userworklists.xml.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class WorkListServiceHandler
	{
		/// <summary>
		/// Puts the studies on the list (a study already on it stays once).
		/// </summary>
		public void AddStudiesToUserWorkList(string listUid, GlobalStudyId[] globalStudyIds)
		{
			lock (data.SyncRoot)
			{
				XElement lists = data["userworklists"].Root;
				HashSet<string> kept = KeptStudies(listUid);
				foreach (GlobalStudyId gsid in globalStudyIds ?? new GlobalStudyId[0])
					if (gsid != null && kept.Add(gsid.StudyUid))
						lists.Add(new XElement("Study", new XAttribute("ListUid", listUid), new XAttribute("StudyUid", gsid.StudyUid)));
				data.Save("userworklists");
			}
		}

		/// <summary>
		/// Takes the studies (by uid) off the list.
		/// </summary>
		public void RemoveStudiesFromWorklist(string listUid, string[] studyUIDs)
		{
			lock (data.SyncRoot)
			{
				data["userworklists"].Root.Elements("Study").Where(s => (string)s.Attribute("ListUid") == listUid && (studyUIDs ?? new string[0]).Contains((string)s.Attribute("StudyUid"))).Remove();
				data.Save("userworklists");
			}
		}

		/// <summary>
		/// Takes every study off the list.
		/// </summary>
		public void RemoveAllStudiesFromWorklist(string listUid)
		{
			RemoveStudiesFromWorklist(listUid, KeptStudies(listUid).ToArray());
		}

		/// <summary>
		/// The uids of the studies on the list.
		/// </summary>
		private HashSet<string> KeptStudies(string listUid)
		{
			lock (data.SyncRoot)
				return new HashSet<string>(data["userworklists"].Root.Elements("Study").Where(s => (string)s.Attribute("ListUid") == listUid).Select(s => (string)s.Attribute("StudyUid")));
		}
	}
}
