// Stand-in for the application server's study operations service (StudyOpsService.asmx): the snapshots of studies
// (a saved layout of the display, as the viewer writes it), kept in data/snapshots.xml, one Snapshot element per
// snapshot: its ref, the ref of its study, its place in the study's list, name, creator, comment and the layout XML.
using System;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class StudyOpsServiceHandler
	{
		/// <summary>
		/// Keeps each snapshot under a new ref, made by the calling user (the user of the caller's ticket).
		/// </summary>
		public bool AddSnapshotsToStudies(StudySnapshotInfo[] studySnapshotInfos)
		{
			string creator = RequestContext.Current != null ? (login == null ? null : login.NameOfTicket(RequestContext.Current.Ticket)) ?? RequestContext.Current.UserName ?? "" : "";
			lock (data.SyncRoot)
			{
				XElement root = data["snapshots"].Root;
				foreach (StudySnapshotInfo snapshot in studySnapshotInfos.Where(s => s != null))
				{
					long next = root.Elements("Snapshot").Select(s => (long)s.Attribute("ref")).DefaultIfEmpty(0).Max() + 1;
					root.Add(new XElement("Snapshot", new XAttribute("ref", next), new XAttribute("studyRef", snapshot.StudyRef),
						new XAttribute("index", snapshot.Index), new XAttribute("name", snapshot.Name ?? ""), new XAttribute("creator", creator),
						new XAttribute("comment", snapshot.Comment ?? ""), snapshot.SnapshotXML ?? ""));
				}
				data.Save("snapshots");
			}
			return true;
		}

		/// <summary>
		/// The snapshots of the study, in the order of their places.
		/// </summary>
		public StudySnapshotInfo[] LoadSnapshots(GlobalStudyId gsid)
		{
			lock (data.SyncRoot)
				return data["snapshots"].Root.Elements("Snapshot").Where(s => (long)s.Attribute("studyRef") == gsid.StudyRef).OrderBy(s => (int)s.Attribute("index"))
					.Select(s => new StudySnapshotInfo((long)s.Attribute("ref"), gsid.StudyRef, (int)s.Attribute("index"), (string)s.Attribute("name"),
						(string)s.Attribute("creator"), (string)s.Attribute("comment"), s.Value, gsid)).ToArray();
		}

		public bool UpdateSnapshotName(StudySnapshotInfo studySnapshotInfo)
		{
			return Change(studySnapshotInfo.StudySnapshotRef, s => s.SetAttributeValue("name", studySnapshotInfo.Name ?? ""));
		}

		public bool UpdateSnapshotComment(StudySnapshotInfo studySnapshotInfo)
		{
			return Change(studySnapshotInfo.StudySnapshotRef, s => s.SetAttributeValue("comment", studySnapshotInfo.Comment ?? ""));
		}

		public bool UpdateSnapshotIndex(StudySnapshotInfo[] studySnapshotInfos)
		{
			return studySnapshotInfos.All(i => Change(i.StudySnapshotRef, s => s.SetAttributeValue("index", i.Index)));
		}

		public bool DeleteSnapshot(GlobalStudyId gsid, long studySnapshotRef)
		{
			return Change(studySnapshotRef, s => s.Remove());
		}

		/// <summary>
		/// Changes the snapshot of the ref and keeps the data; false when there is none.
		/// </summary>
		private bool Change(long studySnapshotRef, Action<XElement> change)
		{
			lock (data.SyncRoot)
			{
				XElement snapshot = data["snapshots"].Root.Elements("Snapshot").FirstOrDefault(s => (long)s.Attribute("ref") == studySnapshotRef);
				if (snapshot == null)
					return false;
				change(snapshot);
				data.Save("snapshots");
				return true;
			}
		}
	}
}
