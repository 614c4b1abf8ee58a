// Stand-in for the RIS sign-off service's background reporting operations (SignoffService), as the client hands a
// report to its background reporting service and that service signs it: the report locked for the service, the
// progress of the work per report and workstation (kept on the report in data/reports.xml: BrsWorkstation,
// BrsProgress, BrsFailed), and a station's failed reports listed with their study for the failed-reports dialog.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

namespace AppServer
{
	public partial class SignoffServiceHandler
	{
		/// <summary>
		/// The report held for the station's background reporting service; refused where another station holds it or it
		/// changed since the caller's last change.
		/// </summary>
		public ReportEditResult LockBackgroundReportingServiceReportAndExams(int ReportKey, string WorkStation, string Application, string LastChangeDateTime, ValidationMode validationMode, string studyUid, int examKey)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(ReportKey);
				if (report == null)
					return new ReportEditResult { resultCode = ReportEditResultCode.ReportDeletedOnServer };
				ReportEditResultCode refused = Refused(report, WorkStation, LastChangeDateTime);
				if (refused != ReportEditResultCode.OK)
					return new ReportEditResult { key = ReportKey, resultCode = refused, LastChangeDateTime = (string)report.Attribute("LastChange") };
				report.SetAttributeValue("LockedBy", WorkStation);
				SetProgress(report, WorkStation, BackgroundReportingProgress.Locked);
				data.Save("reports");
				return new ReportEditResult { key = ReportKey, resultCode = ReportEditResultCode.ReportAvailable, LastChangeDateTime = (string)report.Attribute("LastChange") };
			}
		}

		public void UnlockBackgroundReportingServiceReportsAndExams(string[] ReportUID)
		{
			UnlockReports(ReportUID);
		}

		public int[] UpdateBackgroundReportingProgress(string workStation, int[] reportKeys, BackgroundReportingProgress newStatus)
		{
			lock (data.SyncRoot)
			{
				XElement[] reports = reportKeys.Select(Report).Where(r => r != null).ToArray();
				foreach (XElement report in reports)
					SetProgress(report, workStation, newStatus);
				data.Save("reports");
				return reports.Select(r => (int)r.Attribute("Key")).ToArray();
			}
		}

		public BackgroundReportingStatus UpdateSingleBackgroundReportingProgress(string workStation, int reportKey, BackgroundReportingProgress newStatus)
		{
			lock (data.SyncRoot)
			{
				XElement report = Report(reportKey);
				if (report == null)
					return null;
				SetProgress(report, workStation, newStatus);
				data.Save("reports");
				return Status(report);
			}
		}

		/// <summary>The progress of the given reports; no reports given: the station's reports whose work failed.</summary>
		public BackgroundReportingStatus[] GetBackgroundReportingProgress(string workStation, int[] reportKeys)
		{
			lock (data.SyncRoot)
			{
				var reports = reportKeys == null || reportKeys.Length == 0
					? Reports.Elements("Report").Where(r => (string)r.Attribute("BrsWorkstation") == workStation && (string)r.Attribute("BrsProgress") == BackgroundReportingProgress.Failed.ToString())
					: reportKeys.Select(Report).Where(r => r != null && r.Attribute("BrsProgress") != null);
				return reports.Select(Status).ToArray();
			}
		}

		private static void SetProgress(XElement report, string workStation, BackgroundReportingProgress progress)
		{
			report.SetAttributeValue("BrsWorkstation", workStation);
			report.SetAttributeValue("BrsProgress", progress);
			if (progress == BackgroundReportingProgress.Failed)
				report.SetAttributeValue("BrsFailed", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture));
		}

		/// <summary>The report's background progress with its study (of its first exam) as the dialog lists it.</summary>
		private BackgroundReportingStatus Status(XElement report)
		{
			string exam = ((string)report.Attribute("ExamKeys")).Split(';')[0];
			XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("RisStudyKey") == exam) ?? new XElement("Study");
			return new BackgroundReportingStatus
			{
				Key = (int)report.Attribute("Key"),
				ReportKey = (int)report.Attribute("Key"),
				Progress = (BackgroundReportingProgress)Enum.Parse(typeof(BackgroundReportingProgress), (string)report.Attribute("BrsProgress")),
				Workstation = (string)report.Attribute("BrsWorkstation"),
				RISReportStatus = (string)report.Attribute("Status"),
				ChangeDate = DateTime.Parse((string)report.Attribute("LastChange"), CultureInfo.InvariantCulture),
				FailedDate = report.Attribute("BrsFailed") == null ? DateTime.MinValue : DateTime.Parse((string)report.Attribute("BrsFailed"), CultureInfo.InvariantCulture),
				StudyUid = (string)study.Attribute("study.study_instance_uid"),
				PatientName = (string)study.Attribute("patient.patient_name"),
				PatientId = (string)study.Attribute("patient.patient_id"),
				AccessionNumber = (string)study.Attribute("study.accession_number"),
				ExamName = (string)study.Attribute("study.study_description"),
				ExamType = (string)study.Attribute("study.modality")
			};
		}
	}
}
