// Stand-in for the application server's work list service (WorkListWebService.asmx), the operations of the
// client's proxy WorkListService that the list area calls: searches (ad hoc work lists) over the studies
// of data/studies.xml (one Study element per study, its attributes named as the client's columns, e.g.
// patient.patient_name, study.modality), filtered on the constraint the client sends; a sign-off list's reports, from
// data/reports.xml.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class WorkListServiceHandler
	{
		private readonly DataStore data;
		private readonly LoginServiceHandler login;

		/// <param name="login">Who holds the caller's ticket (the user the audit trail names); without it, the caller's credentials.</param>
		public WorkListServiceHandler(DataStore data, LoginServiceHandler login = null)
		{
			this.data = data;
			this.login = login;
		}

		/// <summary>
		/// The studies that meet the criteria (or, with no criteria, the studies of the ids), as the client reads a
		/// work list: a row with the list ref (0: no list), the time of the answer and whether studies withheld from
		/// the user (Restricted, unless their ids are given: emergency access) meet the criteria, a row of column
		/// names (the visible columns, what the client reads of every study it holds: its location, uid, image count, patient
		/// id and global patient id; and GSID), a
		/// row of their types, then one row per study. A search of the sign-off kind (StandardSignature, the new list dialog's) is answered as a sign-off list.
		/// </summary>
		public ArrayList GetAdhocWorklist(WorkListTypes workListType, string criteria, string[] visibleColumns, ZenlaDex.Pacs.Data.GlobalAeId location, GlobalStudyId[] globalStudyIds)
		{
			if (workListType == WorkListTypes.StandardSignature)
				return ReportRows(0L, criteria, visibleColumns);
			// No columns asked (the client's study cache fetching a study it does not hold): the studies' patient and study attributes.
			if (visibleColumns == null || visibleColumns.Length == 0)
				lock (data.SyncRoot)
					visibleColumns = data["studies"].Root.Elements("Study").Attributes().Select(a => a.Name.LocalName)
						.Where(n => n.StartsWith("patient.", StringComparison.Ordinal) || n.StartsWith("study.", StringComparison.Ordinal)).Distinct().ToArray();
			return Rows(0L, criteria, visibleColumns, globalStudyIds, location == null || location.AeRef == 0 ? null : location.AeRef.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// The studies of a work list: its criteria (as the client sends them, in constraint text), in its columns; a
		/// user's own list (user, personal cycle) shows the studies put on it (data/userworklists.xml) too.
		/// </summary>
		public ArrayList GetWorkList(ZenlaDex.Pacs.Data.WorkListMetaDataData workListMetaData, GlobalStudyId[] globalStudyIds)
		{
			System.Data.DataRow list = workListMetaData.WorkListMetaData.Rows[0];
			string[] columns = workListMetaData.UserListColumn.Rows.Cast<System.Data.DataRow>()
				.OrderBy(r => r["Ordinal"] as int? ?? 0).Select(r => r["AttributeClass"] + "." + r["AttributeName"]).ToArray();
			var type = (WorkListTypes)(list["ListType"] as int? ?? 0);
			if (type == WorkListTypes.StandardSignature)
				return ReportRows((long)list["ListRef"], list["Criteria"] as string, columns);
			bool own = type == WorkListTypes.User || type == WorkListTypes.PersonalCycle || type == WorkListTypes.RisUser;
			return Rows((long)list["ListRef"], list["Criteria"] as string, columns, globalStudyIds, null, own ? KeptStudies(list["ListUid"] as string) : null);
		}

		/// <param name="archive">The AE ref of the remote archive searched (null: this server); a study an archive
		/// holds names it in its Archive attribute.</param>
		/// <param name="kept">The uids of the studies put on a user's own list, which it shows besides those of its
		/// criteria (if it has any); null: a list of criteria only.</param>
		private ArrayList Rows(long listRef, string criteria, string[] visibleColumns, GlobalStudyId[] globalStudyIds, string archive, ICollection<string> kept = null)
		{
			var constraint = new Criteria(criteria);
			List<XElement> studies;
			lock (data.SyncRoot)
				studies = data["studies"].Root.Elements("Study").ToList();
			// The patient id goes with the global patient id: the client reads the two into one patient identifier, kept
			// under the patient id's column (a row with the global id alone would replace it), the patient of every study it holds.
			string[] always = { "study_location.best_location", "study.study_uid", "study.num_images", "patient.patient_id", "patient.global_patient_id" };
			// A column without a name (a QC dialog asks one for its grid's first and action columns when it reads its study
			// again through the client's study cache) is not answered: the cache then asks each time, for the study as it is now.
			string[] columns = (visibleColumns ?? new string[0]).Where(c => !string.IsNullOrEmpty(c) && c != "GSID" && !always.Contains(c))
				.Concat(always).ToArray();

			bool withheld = false;
			var rows = new ArrayList
			{
				new object[] { listRef, DateTime.Now, false },
				columns.Concat(new[] { "GSID" }).Cast<object>().ToArray(),
				columns.Select(c => (object)"string").Concat(new object[] { "ZenlaDex.Clinical.Data.GlobalStudyId" }).ToArray()
			};
			foreach (XElement study in studies)
			{
				GlobalStudyId gsid = GsidOf(study);
				if ((string)study.Attribute("Archive") != archive)
					continue;
				bool given = globalStudyIds != null && globalStudyIds.Any(g => g != null && g.StudyRef == gsid.StudyRef);
				bool put = kept != null && kept.Contains(gsid.StudyUid);
				if (!put && (kept != null && string.IsNullOrEmpty(criteria) || (string.IsNullOrEmpty(criteria) && globalStudyIds != null && globalStudyIds.Length > 0 ? !given : !MeetsCriteria(constraint, study))))
					continue;
				if (study.Attribute("Restricted") != null && !given)
				{
					withheld = true;
					continue;
				}
				// A column that names no attribute (not a name) has no value; the keywords column is its Keywords,
				// the image count the number of its objects, the patient's age its age at the study (in days).
				rows.Add(columns.Select(c => (object)(c == "study.num_images" ? StudyOpsServiceHandler.ImagesOf(study).ToString(System.Globalization.CultureInfo.InvariantCulture) : c == "study_location_view.age_at_study" ? AgeAtStudy(study) : System.Xml.XmlReader.IsName(c) ? (string)study.Attribute(c == "study_keyword.keywords" ? "Keywords" : c) : null)).Concat(new object[] { gsid }).ToArray());
			}
			((object[])rows[0])[2] = withheld;
			return rows;
		}

		/// <summary>
		/// A sign-off list's rows: the reports of data/reports.xml signed for sign-off (PV, partly validated) to the
		/// reviewer its criteria name (physician_id, a physician key of data/ris.xml), in its columns (report.report_status
		/// the report's status, report.patient_name and report.patient_id its patient's, other report.* and study.* of its
		/// exam's study, study_location_view.age_at_study its patient's age at that study), each with the report's uid (its
		/// key) and its study's uid, by which the client opens it.
		/// </summary>
		private ArrayList ReportRows(long listRef, string criteria, string[] visibleColumns)
		{
			var constraint = new Criteria(criteria);
			List<XElement> studies, reports;
			lock (data.SyncRoot)
			{
				studies = data["studies"].Root.Elements("Study").ToList();
				reports = data["reports"].Root.Elements("Report").ToList();
			}
			string[] columns = (visibleColumns ?? new string[0]).Where(c => c != "report.report_uid" && c != "report.study_instance_uid")
				.Concat(new[] { "report.report_uid", "report.study_instance_uid" }).ToArray();
			var rows = new ArrayList
			{
				new object[] { listRef, DateTime.Now, false },
				columns.Cast<object>().ToArray(),
				columns.Select(c => (object)"string").ToArray()
			};
			foreach (XElement report in reports.Where(r => (string)r.Attribute("Status") == "PV"))
			{
				string exam = ((string)report.Attribute("ExamKeys")).Split(';')[0];
				XElement study = studies.FirstOrDefault(s => (string)s.Attribute("RisStudyKey") == exam);
				if (study == null)
					continue;
				Func<string, string> value = c => c == "physician_id" ? (string)report.Attribute("Reviewer")
					: c == "report.report_uid" ? (string)report.Attribute("Key")
					: c == "report.report_status" ? (string)report.Attribute("Status")
					: c == "study_location_view.age_at_study" ? AgeAtStudy(study)
					: !System.Xml.XmlReader.IsName(c) ? null
					: (string)study.Attribute(c.StartsWith("report.", StringComparison.Ordinal) ? "study." + c.Substring(7) : c)
						?? (string)study.Attribute(c.StartsWith("report.", StringComparison.Ordinal) ? "patient." + c.Substring(7) : c);
				if (constraint.IsMetBy(value))
					rows.Add(columns.Select(c => (object)value(c)).ToArray());
			}
			return rows;
		}

		/// <summary>
		/// The id of the study of the accession number (or, with none, of the study UID); an empty id where data/studies.xml
		/// has no such study.
		/// </summary>
		public GlobalStudyId GetGlobalStudyId(string accessionNumber, string studyUid)
		{
			lock (data.SyncRoot)
			{
				XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => string.IsNullOrEmpty(accessionNumber)
					? (string)s.Attribute("study.study_instance_uid") == studyUid : (string)s.Attribute("study.accession_number") == accessionNumber);
				return study == null ? new GlobalStudyId() : GsidOf(study);
			}
		}

		/// <summary>
		/// Whether the study meets the criteria (study.study_ref: its StudyRef; study_location_view.age_at_study: its patient's age at
		/// the study, the days from the birth date to the study date): joined with each of its keywords (study_keyword.keywords: its Keywords,
		/// separated by ";"), as a search joins a study's keywords, it meets them when one of the joined rows does.
		/// </summary>
		private static bool MeetsCriteria(Criteria constraint, XElement study)
		{
			string[] keywords = ((string)study.Attribute("Keywords") ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(k => k.Trim()).ToArray();
			return keywords.DefaultIfEmpty(null).Any(keyword => constraint.IsMetBy(a => a == "study_keyword.keywords" ? keyword
				: a == "study_location_view.age_at_study" ? AgeAtStudy(study)
				: (string)study.Attribute(a == "study.study_ref" ? "StudyRef" : a)));
		}

		private static string AgeAtStudy(XElement study)
		{
			return (Date(study, "study.study_date") - Date(study, "patient.patient_birth_date")).Days.ToString(CultureInfo.InvariantCulture);
		}

		private static DateTime Date(XElement study, string attribute)
		{
			return DateTime.ParseExact((string)study.Attribute(attribute), "yyyyMMdd", CultureInfo.InvariantCulture);
		}

		private static GlobalStudyId GsidOf(XElement study)
		{
			return new GlobalStudyId
			{
				StudyRef = (long)study.Attribute("StudyRef"),
				StudyUid = (string)study.Attribute("study.study_instance_uid"),
				ClusterId = "1",
				Capability = StudyCapability()
			};
		}

		/// <summary>
		/// The work lists' priority grouping rules, as data/prioritygroupingrules.xml keeps them.
		/// </summary>
		public List<ZenlaDex.Pacs.Data.WorklistPriorityGroupingRule> GetAllPriorityGroupingRules()
		{
			lock (data.SyncRoot)
				return data.Read<List<ZenlaDex.Pacs.Data.WorklistPriorityGroupingRule>>("prioritygroupingrules");
		}

		/// <summary>
		/// The user's rights on a study, as the server signs them into its id: every study function of the preferences.
		/// </summary>
		internal static string StudyCapability()
		{
			var capability = new ZenlaDex.Security.Client.ClientCapability(65);
			for (int i = 0; i < 65; i++)
				capability[i] = true;
			return capability.Encode();
		}
	}
}
