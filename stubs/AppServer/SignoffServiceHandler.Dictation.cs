// Stand-in for the RIS sign-off service's dictation operations (SignoffService), as the client's digital or
// offline recorder saves a new dictation at the end of dictation: the dictation kept in data/reports.xml (its exams,
// author, reviewer, template, RIS action, mode, workstation, recognition context and its recordings; an addendum's report), the exams it was
// locked on freed, marked imported where the workstation handed it to recognition itself, or deleted again; and
// a dictation held for editing and saved again (its recordings replaced), its hold ended (its RIS action put back) or its
// properties changed from the report options (exams, template, priority, typist, RIS action); a report's reviewer changed
// from the finish-reporting dialog (to a physician of the RIS).
using System;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

namespace AppServer
{
	public partial class SignoffServiceHandler
	{
		/// <summary>
		/// A new dictation on exams the dictating workstation holds (refused where another workstation holds them).
		/// </summary>
		public ReportEditResult SaveNewDictation(int[] examKeys, DictationInfo dictationInfo, string newStatus, int authorKey, int templateKey, bool isPreliminary, int reviewerKey, string abnormalFlagCode)
		{
			lock (data.SyncRoot)
			{
				if (ExamsBusy(examKeys, dictationInfo.LastDictatingWorkstation))
					return new ReportEditResult { resultCode = ReportEditResultCode.ExamInUseForReporting };
				int key = Reports.Elements("Dictation").Select(d => (int)d.Attribute("Key")).DefaultIfEmpty(0).Max() + 1;
				string now = Now();
				// An addendum (type A): of the report on its exams that the dictating workstation holds for it.
				XElement original = dictationInfo.Type != "A" ? null : Reports.Elements("Report").FirstOrDefault(r => (string)r.Attribute("LockedBy") == dictationInfo.LastDictatingWorkstation
					&& ((string)r.Attribute("ExamKeys")).Split(';').Intersect(examKeys.Select(e => e.ToString(System.Globalization.CultureInfo.InvariantCulture))).Any());
				Reports.Add(new XElement("Dictation", new XAttribute("Key", key), new XAttribute("ExamKeys", string.Join(";", examKeys)),
					new XAttribute("Author", authorKey), new XAttribute("Reviewer", reviewerKey), new XAttribute("Template", templateKey),
					new XAttribute("Status", newStatus), new XAttribute("Mode", dictationInfo.DictationMode), new XAttribute("Workstation", dictationInfo.LastDictatingWorkstation ?? ""),
					dictationInfo.Context == null ? null : new XAttribute("Context", dictationInfo.Context),
					new XAttribute("LastChange", now),
					original == null ? null : new XAttribute("Type", "A"), original == null ? null : new XAttribute("Report", (string)original.Attribute("Key")),
					(dictationInfo.DictationBodies ?? new DictationBody[0]).Select(b => new XElement("Body", new XAttribute("Format", b.Format), Convert.ToBase64String(b.Value ?? new byte[0])))));
				FreeExams(examKeys);
				data.Save("reports");
				// The dictation created, with its key.
				return new ReportEditResult { key = key, resultCode = ReportEditResultCode.DictationCreatedSuccess, LastChangeDateTime = now };
			}
		}

		/// <summary>
		/// A dictation the workstation handed to speech recognition itself (offline recognition): marked imported, when.
		/// </summary>
		public ReportEditResultCode MarkDictationImportedForRecognition(int DictationKey)
		{
			lock (data.SyncRoot)
			{
				XElement dictation = Reports.Elements("Dictation").FirstOrDefault(d => (int)d.Attribute("Key") == DictationKey);
				if (dictation == null)
					return ReportEditResultCode.ReportOrDictationDeleted;
				dictation.SetAttributeValue("ImportedForRecognition", Now());
				data.Save("reports");
				return ReportEditResultCode.DictationStatusUpdated;
			}
		}

		/// <summary>
		/// A dictation deleted (its recordings with it).
		/// </summary>
		public ReportEditResult DeleteDictation(int DictationKey)
		{
			lock (data.SyncRoot)
			{
				XElement dictation = Reports.Elements("Dictation").FirstOrDefault(d => (int)d.Attribute("Key") == DictationKey);
				if (dictation == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
				dictation.Remove();
				data.Save("reports");
				return new ReportEditResult { key = DictationKey, resultCode = ReportEditResultCode.DictationDeletedSuccess };
			}
		}

		/// <summary>
		/// Why the workstation may not change the dictation: gone, held by another workstation, or changed since the caller read it
		/// (when it says when); null where it may.
		/// </summary>
		private static ReportEditResult Refusal(XElement dictation, int key, string workStation, string lastChange)
		{
			if (dictation == null)
				return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
			if (((string)dictation.Attribute("LockedBy") ?? "") != "" && (string)dictation.Attribute("LockedBy") != workStation)
				return new ReportEditResult { key = key, resultCode = ReportEditResultCode.ReportLocked };
			if (!string.IsNullOrEmpty(lastChange) && lastChange != (string)dictation.Attribute("LastChange"))
				return new ReportEditResult { key = key, resultCode = ReportEditResultCode.DictationWasChanged };
			return null;
		}

		/// <summary>
		/// A dictation held for editing by the workstation (refused where another one holds it or it changed since the caller read it).
		/// </summary>
		public ReportEditResult LockDictationAndExams(int DictationKey, string WorkStation, string Application, string LastChangeDateTime)
		{
			lock (data.SyncRoot)
			{
				XElement dictation = Reports.Elements("Dictation").FirstOrDefault(d => (int)d.Attribute("Key") == DictationKey);
				ReportEditResult refused = Refusal(dictation, DictationKey, WorkStation, LastChangeDateTime);
				if (refused != null)
					return refused;
				dictation.SetAttributeValue("LockedBy", WorkStation);
				data.Save("reports");
				return new ReportEditResult { key = DictationKey, resultCode = ReportEditResultCode.Locked, LastChangeDateTime = (string)dictation.Attribute("LastChange") };
			}
		}

		/// <summary>
		/// A dictation saved again: its RIS action (when given), priority, typist, reviewer (when not -1) and mode, its recordings (when
		/// given); its hold ends.
		/// </summary>
		public ReportEditResult EditDictation(int DictationKey, string NewStatus, int Priority, int Typist, DictationBody[] DictationBodies, bool isPreliminary, string workstation, int reviewerKey, DictationMode dictMode, DateTime recogDate, int waveLength)
		{
			lock (data.SyncRoot)
			{
				XElement dictation = Reports.Elements("Dictation").FirstOrDefault(d => (int)d.Attribute("Key") == DictationKey);
				ReportEditResult refused = Refusal(dictation, DictationKey, workstation, null);
				if (refused != null)
					return refused;
				if (!string.IsNullOrEmpty(NewStatus))
					dictation.SetAttributeValue("Status", NewStatus);
				dictation.SetAttributeValue("Priority", Priority);
				dictation.SetAttributeValue("Typist", Typist);
				if (reviewerKey != -1)
					dictation.SetAttributeValue("Reviewer", reviewerKey);
				dictation.SetAttributeValue("Mode", dictMode);
				dictation.SetAttributeValue("Workstation", workstation);
				dictation.SetAttributeValue("LockedBy", null);
				if (DictationBodies != null)
				{
					dictation.Elements("Body").Remove();
					dictation.Add(DictationBodies.Select(b => new XElement("Body", new XAttribute("Format", b.Format), Convert.ToBase64String(b.Value ?? new byte[0]))));
				}
				dictation.SetAttributeValue("LastChange", Now());
				data.Save("reports");
				return new ReportEditResult { key = DictationKey, resultCode = ReportEditResultCode.DictationEditedSuccess, LastChangeDateTime = (string)dictation.Attribute("LastChange") };
			}
		}

		/// <summary>
		/// A dictation's hold ended: its RIS action put back (when given), the exams held for it freed.
		/// </summary>
		public void UnlockDictationAndExams(int DictationKey, string PreviousStatus)
		{
			lock (data.SyncRoot)
			{
				XElement dictation = Reports.Elements("Dictation").FirstOrDefault(d => (int)d.Attribute("Key") == DictationKey);
				if (dictation == null)
					return;
				if (!string.IsNullOrEmpty(PreviousStatus))
					dictation.SetAttributeValue("Status", PreviousStatus);
				dictation.SetAttributeValue("LockedBy", null);
				FreeExams(((string)dictation.Attribute("ExamKeys")).Split(';').Select(e => int.Parse(e, System.Globalization.CultureInfo.InvariantCulture)));
				data.Save("reports");
			}
		}

		/// <summary>
		/// A dictation's editing ended without a save: its hold ends (ChangedStatus).
		/// </summary>
		public ReportEditResult CancelEditDictation(int DictationKey)
		{
			lock (data.SyncRoot)
			{
				XElement dictation = Reports.Elements("Dictation").FirstOrDefault(d => (int)d.Attribute("Key") == DictationKey);
				if (dictation == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
				dictation.SetAttributeValue("LockedBy", null);
				data.Save("reports");
				return new ReportEditResult { key = DictationKey, resultCode = ReportEditResultCode.ChangedStatus, LastChangeDateTime = (string)dictation.Attribute("LastChange") };
			}
		}

		/// <summary>
		/// A dictation's properties from the report options: its exams, template, priority, typist and RIS action (refused where
		/// another workstation holds it or it changed since the caller read it).
		/// </summary>
		public ReportEditResult EditDictationProperties(int DictationKey, int[] ExamKeys, DictationInfo DictationInfo, string WorkStation, string Application, string LastChangeDateTime)
		{
			lock (data.SyncRoot)
			{
				XElement dictation = Reports.Elements("Dictation").FirstOrDefault(d => (int)d.Attribute("Key") == DictationKey);
				ReportEditResult refused = Refusal(dictation, DictationKey, WorkStation, LastChangeDateTime);
				if (refused != null)
					return refused;
				if (ExamKeys != null && ExamKeys.Length > 0)
					dictation.SetAttributeValue("ExamKeys", string.Join(";", ExamKeys));
				dictation.SetAttributeValue("Template", DictationInfo.ReportTemplateKey);
				dictation.SetAttributeValue("Priority", DictationInfo.DictationPriority);
				dictation.SetAttributeValue("Typist", DictationInfo.DictationTypist);
				if (!string.IsNullOrEmpty(DictationInfo.RisStatus))
					dictation.SetAttributeValue("Status", DictationInfo.RisStatus);
				dictation.SetAttributeValue("LastChange", Now());
				data.Save("reports");
				return new ReportEditResult { key = DictationKey, resultCode = ReportEditResultCode.DictationEditedSuccess, LastChangeDateTime = (string)dictation.Attribute("LastChange") };
			}
		}

		/// <summary>
		/// A report's reviewer changed (refused where the key is no physician of the RIS, e.g. none chosen: 0).
		/// </summary>
		public ReportEditResult ChangeReportReviewer(int ReportKey, int reviewerKey, string WorkStation, string LastChangeDateTime)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
				if (!data["ris"].Root.Elements("Physician").Any(p => (int)p.Attribute("Key") == reviewerKey))
					return new ReportEditResult { key = ReportKey, resultCode = ReportEditResultCode.NoValidReviewer };
				ReportEditResultCode refused = Refused(report, WorkStation, LastChangeDateTime);
				if (refused == ReportEditResultCode.OK)
				{
					report.SetAttributeValue("Reviewer", reviewerKey);
					report.SetAttributeValue("LastChange", Now());
					data.Save("reports");
				}
				return new ReportEditResult { key = ReportKey, resultCode = refused, LastChangeDateTime = (string)report.Attribute("LastChange") };
			}
		}
	}
}
