// Stand-in for the RIS sign-off service (RisSignoffService.asmx), the operations of the client's proxy
// SignoffService that embedded reporting calls: exams locked for dictation, reports created, saved (a new
// RIS status and body), their properties changed (exams, author, reviewer, template), signed, locked and unlocked, deleted, their remarks; kept in data/reports.xml. A report or exam locked by
// another workstation is refused; a save or lock that names an older last change than the report's is refused.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

namespace AppServer
{
	public partial class SignoffServiceHandler
	{
		private readonly DataStore data;
		private readonly LoginServiceHandler login;

		public SignoffServiceHandler(DataStore data, LoginServiceHandler login)
		{
			this.data = data;
			this.login = login;
		}

		private XElement Reports
		{
			get { return data["reports"].Root; }
		}

		public ReportEditResult LockExamsForDictation(int[] examKeys, string workstation)
		{
			lock (data.SyncRoot)
			{
				if (ExamsBusy(examKeys, workstation))
					return new ReportEditResult { resultCode = ReportEditResultCode.ExamInUseForReporting };
				foreach (int exam in examKeys.Where(e => Lock(e) == null))
					Reports.Add(new XElement("ExamLock", new XAttribute("ExamKey", exam), new XAttribute("Workstation", workstation)));
				data.Save("reports");
			}
			return new ReportEditResult { resultCode = ReportEditResultCode.ExamsLockedForDictation };
		}

		public ReportEditResult UnlockExamsForDictation(int[] examKeys)
		{
			lock (data.SyncRoot)
			{
				FreeExams(examKeys);
				data.Save("reports");
			}
			return new ReportEditResult { resultCode = ReportEditResultCode.ExamsUnlockedSuccess };
		}

		/// <summary>
		/// A new report on exams the caller's workstation locked for dictation; it keeps their lock.
		/// </summary>
		public ReportEditResult MakeNewReport(int[] ExamKeys, ReportDetailsContainer ReportDetails, string Workstation, string Application)
		{
			lock (data.SyncRoot)
			{
				if (ExamsBusy(ExamKeys, Workstation))
					return new ReportEditResult { resultCode = ReportEditResultCode.ExamInUseForReporting };
				int key = Reports.Elements("Report").Select(r => (int)r.Attribute("Key")).DefaultIfEmpty(0).Max() + 1;
				string now = Now();
				Reports.Add(new XElement("Report", new XAttribute("Key", key), new XAttribute("ExamKeys", string.Join(";", ExamKeys)),
					new XAttribute("Author", KeyOf(ReportDetails.ReportAuthor)), new XAttribute("Reviewer", KeyOf(ReportDetails.ReportResponsible)),
					new XAttribute("Template", ReportDetails.Template == null ? 0 : ReportDetails.Template.ReportTemplateRef),
					new XAttribute("TemplateType", ReportDetails.TemplateType == null ? 0 : ReportDetails.TemplateType.ReportTemplateTypeRef),
					new XAttribute("Status", "LS"), new XAttribute("LockedBy", Workstation ?? ""), new XAttribute("LastChange", now),
					new XAttribute("ChangedBy", User()), new XElement("Body")));
				FreeExams(ExamKeys);
				data.Save("reports");
				return new ReportEditResult { key = key, resultCode = ReportEditResultCode.OK, LastChangeDateTime = now };
			}
		}

		/// <summary>
		/// Saves the report: its new RIS status (when given), reviewer (when not -1) and body (when given).
		/// A report created, saved (NL) or signed (PV partly, VL fully validated) is no longer held.
		/// </summary>
		public ReportEditResult EditReportAndDictation(int ReportKey, string NewReportStatus, int ReviewerKey, ReportDetailsContainerReportBody ReportBody, DictationInfo DictationInfo, string NewDictationStatus, string WorkStation, string Application, string LastChangeDateTime, bool IsPreliminary, bool signOffDictationPutToOutOfSync, bool isCancelExtendedAddendum, string abnormalFlagCode)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
				ReportEditResultCode refused = Refused(report, WorkStation, LastChangeDateTime);
				if (refused != ReportEditResultCode.OK)
					return new ReportEditResult { key = ReportKey, resultCode = refused, LastChangeDateTime = (string)report.Attribute("LastChange") };
				if (!string.IsNullOrEmpty(NewReportStatus))
				{
					// LB (letter busy) holds the report for the workstation (its status before kept for an unlock); any
					// other status ends its editing there.
					if (NewReportStatus == "LB" && (string)report.Attribute("Status") != "LB")
						report.SetAttributeValue("StatusBeforeLock", (string)report.Attribute("Status"));
					report.SetAttributeValue("Status", NewReportStatus);
					report.SetAttributeValue("LockedBy", NewReportStatus == "LB" ? WorkStation : "");
				}
				if (ReviewerKey != -1)
					report.SetAttributeValue("Reviewer", ReviewerKey);
				if (ReportBody != null)
					report.Element("Body").ReplaceWith(new XElement("Body", new XAttribute("Format", ReportBody.format), ReportBody.Value));
				report.SetAttributeValue("Preliminary", IsPreliminary);
				// Holding the report (LB) does not change it: the holder's next save names the last change it read.
				if (NewReportStatus != "LB")
					report.SetAttributeValue("LastChange", Now());
				report.SetAttributeValue("ChangedBy", User());
				data.Save("reports");
				return new ReportEditResult { key = ReportKey, resultCode = ReportEditResultCode.OK, LastChangeDateTime = (string)report.Attribute("LastChange") };
			}
		}

		public ReportEditResult LockReportAndExams(int ReportKey, string WorkStation, string Application, string LastChangeDateTime)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
				ReportEditResultCode refused = Refused(report, WorkStation, LastChangeDateTime);
				if (refused == ReportEditResultCode.OK)
				{
					report.SetAttributeValue("LockedBy", WorkStation);
					data.Save("reports");
				}
				return new ReportEditResult { key = ReportKey, resultCode = refused, LastChangeDateTime = (string)report.Attribute("LastChange") };
			}
		}

		/// <summary>
		/// The report's properties as the report options dialog changed them: its exams, author, reviewer, template and type.
		/// </summary>
		public ReportEditResult EditReportProperties(int ReportKey, int[] ExamKeys, ReportDetailsContainer ReportDetails, string WorkStation, string Application, string LastChangeDateTime)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
				ReportEditResultCode refused = Refused(report, WorkStation, LastChangeDateTime);
				if (refused == ReportEditResultCode.OK)
				{
					if (ExamKeys != null && ExamKeys.Length > 0)
						report.SetAttributeValue("ExamKeys", string.Join(";", ExamKeys));
					report.SetAttributeValue("Author", ReportDetails.ReportAuthor[0].OtherIds[0].IdText);
					report.SetAttributeValue("Reviewer", ReportDetails.ReportResponsible[0].OtherIds[0].IdText);
					report.SetAttributeValue("Template", ReportDetails.Template.ReportTemplateRef);
					report.SetAttributeValue("TemplateType", ReportDetails.TemplateType.ReportTemplateTypeRef);
					report.SetAttributeValue("LastChange", Now());
					report.SetAttributeValue("ChangedBy", User());
					data.Save("reports");
				}
				return new ReportEditResult { key = ReportKey, resultCode = refused, LastChangeDateTime = (string)report.Attribute("LastChange") };
			}
		}

		/// <summary>
		/// An addendum to a report: the report and its exams held for the workstation, refused where another one holds
		/// either or the report changed since the caller read it.
		/// </summary>
		public AddendumLock LockReportAndAssociatedExamsForAddendum(int ReportKey, string workstation, string application, string lastChangeDateTime, DictationMode dictationMode)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return new AddendumLock { key = ReportKey, resultCode = AddendumLockResultCode.LockedFailedUnknownReason };
				ReportEditResultCode refused = Refused(report, workstation, lastChangeDateTime);
				if (refused != ReportEditResultCode.OK)
					return new AddendumLock { key = ReportKey, resultCode = refused == ReportEditResultCode.ReportLocked ? AddendumLockResultCode.AddendumAlreadyLocked : AddendumLockResultCode.ReportWasChanged };
				if (ExamsBusy(((string)report.Attribute("ExamKeys")).Split(';').Select(int.Parse).ToArray(), workstation))
					return new AddendumLock { key = ReportKey, resultCode = AddendumLockResultCode.RelatedExamsAlreadyLocked };
				report.SetAttributeValue("LockedBy", workstation);
				data.Save("reports");
				return new AddendumLock { key = ReportKey, resultCode = AddendumLockResultCode.ReportAndRelatedExamsLocked };
			}
		}

		/// <summary>
		/// The addendum's hold ended (AddendumNotSet: the report no longer marked for an addendum), the report freed.
		/// </summary>
		public AddendumLock UnlockReportAndAssociatedExamsForAddendum(int ReportKey, string workStation, string application, DictationMode dictationMode)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null || ((string)report.Attribute("LockedBy") != "" && (string)report.Attribute("LockedBy") != workStation))
					return new AddendumLock { key = ReportKey, resultCode = AddendumLockResultCode.UnlockedFailedUnknownReason };
				// Freed as any report (held as letter busy while an addendum dictation was edited: its status back).
				UnlockReports(new[] { (string)report.Attribute("Key") });
				return new AddendumLock { key = ReportKey, resultCode = AddendumLockResultCode.AddendumNotSet };
			}
		}

		public void UnlockReportsAndExams(string[] ReportUID)
		{
			UnlockReports(ReportUID);
		}

		public string[] UnlockReports(string[] ReportUID)
		{
			lock (data.SyncRoot)
			{
				XElement[] reports = ReportUID.Select(uid => Report(int.Parse(uid, CultureInfo.InvariantCulture))).Where(r => r != null).ToArray();
				foreach (XElement report in reports)
				{
					// A report held as letter busy gets its status back.
					if ((string)report.Attribute("Status") == "LB")
						report.SetAttributeValue("Status", (string)report.Attribute("StatusBeforeLock"));
					report.SetAttributeValue("StatusBeforeLock", null);
					report.SetAttributeValue("LockedBy", "");
				}
				data.Save("reports");
				return reports.Select(r => (string)r.Attribute("Key")).ToArray();
			}
		}

		/// <summary>
		/// The report's remark (comment), as the report remark and send-back (correction) dialogs keep it.
		/// </summary>
		public bool SetReportComment(int ReportKey, string NewComment)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return false;
				report.SetAttributeValue("Comment", NewComment);
				data.Save("reports");
				return true;
			}
		}

		/// <summary>
		/// The report's abnormal flag (its code), as the finish reporting dialog and a save change it.
		/// </summary>
		public ReportEditResult ChangeReportAbnormalFlag(int reportKey, string abnormalFlagCode, string workStation, string lastChangeDateTime)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(reportKey);
				if (report == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportOrDictationDeleted };
				report.SetAttributeValue("AbnormalFlag", abnormalFlagCode ?? "");
				data.Save("reports");
				return new ReportEditResult { key = reportKey, resultCode = ReportEditResultCode.ReportEditedSuccess, LastChangeDateTime = (string)report.Attribute("LastChange") };
			}
		}

		public bool IsDictationOrReportLocked(int dictationKey, int reportKey)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(reportKey);
				return report != null && (string)report.Attribute("LockedBy") != "";
			}
		}

		public bool ReportWasChanged(int reportKey, string workStation, string lastChangeDateTime)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(reportKey);
				return report == null || (string)report.Attribute("LastChange") != lastChangeDateTime;
			}
		}

		/// <summary>
		/// Deletes a report not yet signed (its exams free again).
		/// </summary>
		public ReportEditResult DeleteReport(int ReportKey, string Workstation, string Application, bool AbortOnReportOrDict)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportNotDeleted };
				if ((string)report.Attribute("Status") == "Signed")
					return new ReportEditResult { resultCode = ReportEditResultCode.TryToDeleteValidatedReport };
				report.Remove();
				data.Save("reports");
				return new ReportEditResult { key = ReportKey, resultCode = ReportEditResultCode.ReportDeletedSuccess };
			}
		}

		/// <summary>
		/// OK, or why the workstation may not change the report: another workstation holds it, or it changed
		/// since the caller's last change.
		/// </summary>
		private static ReportEditResultCode Refused(XElement report, string workstation, string lastChange)
		{
			string lockedBy = (string)report.Attribute("LockedBy");
			if (lockedBy != "" && lockedBy != workstation)
				return ReportEditResultCode.ReportLocked;
			if (!string.IsNullOrEmpty(lastChange) && lastChange != (string)report.Attribute("LastChange"))
				return ReportEditResultCode.ReportWasChanged;
			return ReportEditResultCode.OK;
		}

		private bool ExamsBusy(int[] examKeys, string workstation)
		{
			return examKeys.Any(e => Lock(e) != null && (string)Lock(e).Attribute("Workstation") != workstation
				|| Reports.Elements("Report").Any(r => (string)r.Attribute("LockedBy") != "" && (string)r.Attribute("LockedBy") != workstation && ((string)r.Attribute("ExamKeys")).Split(';').Contains(e.ToString(CultureInfo.InvariantCulture))));
		}

		/// <summary>
		/// The exams' locks (for dictation) ended.
		/// </summary>
		private void FreeExams(IEnumerable<int> examKeys)
		{
			foreach (int exam in examKeys)
				Lock(exam)?.Remove();
		}

		private XElement Lock(int exam)
		{
			return Reports.Elements("ExamLock").FirstOrDefault(l => (int)l.Attribute("ExamKey") == exam);
		}

		private XElement Report(int key)
		{
			return Reports.Elements("Report").FirstOrDefault(r => (int)r.Attribute("Key") == key);
		}

		private static int KeyOf(PersonInfoType[] people)
		{
			return people == null || people.Length == 0 || people[0].OtherIds == null ? 0
				: people[0].OtherIds.Where(i => i.IdDomain == "KEY").Select(i => int.Parse(i.IdText, CultureInfo.InvariantCulture)).FirstOrDefault();
		}

		/// <summary>
		/// The user the caller's ticket logged in as.
		/// </summary>
		private string User()
		{
			return login.UserOfTicket(RequestContext.Current.Ticket) ?? "";
		}

		private static string Now()
		{
			return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
		}
	}
}
