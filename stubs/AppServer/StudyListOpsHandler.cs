// Stand-in for the application server's study operations service (StudyOpsService.asmx), the operations of the
// client's proxy StudyOpsWebService (014) that the list area calls on the studies of data/studies.xml: claim and
// unclaim (the reading physician), priority, the study's locations, delete with its reason (kept in
// data/audit.xml), merge and fix-up (QC). The server keeps each change.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class StudyOpsServiceHandler
	{
		/// <summary>
		/// Sets the reading physician of the studies (claim), or clears it (unclaim: an empty name).
		/// </summary>
		public bool BulkUpdatePhysician(GlobalStudyId[] bulkStudies, string radiologistName)
		{
			return Update(bulkStudies, "study.name_of_physicians_reading_study", string.IsNullOrEmpty(radiologistName) ? null : radiologistName) == bulkStudies.Length;
		}

		/// <summary>
		/// Sets the priority of the studies as the client reads it (HIGH, SLA, MED, LOW); the number of studies changed.
		/// </summary>
		public int UpdateStudyPriority(GlobalStudyId[] gsids, StudyPriority priority)
		{
			return Update(gsids, "study.study_priority_id", priority.ToString().ToUpperInvariant());
		}

		/// <summary>
		/// Where the study is: every study of the stand-in is on the server itself (L); none for an unknown study.
		/// </summary>
		public char[] GetStudyLocations(GlobalStudyId studyId)
		{
			lock (data.SyncRoot)
				return Studies(new[] { studyId }).Any() ? new[] { 'L' } : new char[0];
		}

		/// <summary>
		/// Deletes the study, keeping the reason in the audit trail; false for an unknown study or no reason.
		/// </summary>
		public bool DeleteStudy(GlobalStudyId studyToDelete, string auditMessage)
		{
			lock (data.SyncRoot)
			{
				XElement study = Studies(new[] { studyToDelete }).FirstOrDefault();
				if (study == null || string.IsNullOrEmpty(auditMessage))
					return false;
				study.Remove();
				data["audit"].Root.Add(new XElement("DeleteStudy", new XAttribute("StudyRef", (string)study.Attribute("StudyRef")), new XAttribute("User", RequestContext.Current.UserName ?? ""), new XAttribute("Reason", auditMessage)));
				data.Save("studies");
				data.Save("audit");
				return true;
			}
		}

		/// <summary>
		/// Merges the studies into the one kept (its id answers): the others, their images now the kept study's, go.
		/// </summary>
		public GlobalStudyId MergeStudies(GlobalStudyId[] studiesToMerge, GlobalStudyId studyForOverwrite)
		{
			lock (data.SyncRoot)
			{
				XElement kept = Studies(new[] { studyForOverwrite }).FirstOrDefault();
				if (kept == null)
					return null;
				Studies(studiesToMerge).Where(s => s != kept).Remove();
				data.Save("studies");
				return studyForOverwrite;
			}
		}

		/// <summary>
		/// Gives the study the patient and order of the fix-up (patient id and name, accession number).
		/// </summary>
		public FixUpStudyStatus FixUpStudy(GlobalStudyId studyID, FixUpStudyParams fixupParams)
		{
			lock (data.SyncRoot)
			{
				XElement study = Studies(new[] { studyID }).FirstOrDefault();
				if (study == null)
					return FixUpStudyStatus.Failed;
				study.SetAttributeValue("patient.patient_id", fixupParams.PatientID);
				study.SetAttributeValue("patient.patient_name", fixupParams.PatientName);
				study.SetAttributeValue("study.accession_number", fixupParams.AccessionNumber);
				data.Save("studies");
				return FixUpStudyStatus.Success;
			}
		}

		private int Update(GlobalStudyId[] studyIds, string attribute, string value)
		{
			lock (data.SyncRoot)
			{
				List<XElement> studies = Studies(studyIds).ToList();
				foreach (XElement study in studies)
					study.SetAttributeValue(attribute, value);
				data.Save("studies");
				return studies.Count;
			}
		}

		private IEnumerable<XElement> Studies(GlobalStudyId[] studyIds)
		{
			return data["studies"].Root.Elements("Study").Where(s => studyIds.Any(id => id != null && (long)s.Attribute("StudyRef") == id.StudyRef));
		}
	}
}
