// Stand-in for the application server's report service (ReportService.asmx), the operation the text area calls for
// the report of a shown study: the RIS report (data/reports.xml) on the study's exam (RisStudyKey of studies.xml),
// as a DIAGRAD report (the client's DiagnosticRadiologyReport as XML: author and reviewer named from ris.xml, template and type) with its lock (status, workstation, last changed by),
// and a dictation recorded on the exam with its priority, typist and recordings (an addendum's dictation in place of the report
// it amends, which goes with it); no report: an empty list.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

namespace AppServer
{
	public class ReportServiceHandler
	{
		private readonly DataStore data;

		public ReportServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public bool QueryReport(StudyInfo studyInfo, out ReportType returnedReportType, out string[] xmlReport)
		{
			returnedReportType = ReportType.DIAGRAD;
			lock (data.SyncRoot)
			{
				string uid = studyInfo.ID.IdText;
				XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_instance_uid") == uid);
				string exam = study == null ? null : (string)study.Attribute("RisStudyKey");
				long key = exam == null ? 0 : long.Parse(exam, CultureInfo.InvariantCulture);
				XElement root = data["reports"].Root;
				System.Func<XElement, bool> onExam = e => exam != null && ((string)e.Attribute("ExamKeys")).Split(';').Contains(exam);
				// An addendum dictation is the exam's report, with the report it amends (which is not served apart).
				XElement[] addenda = root.Elements("Dictation").Where(d => onExam(d) && d.Attribute("Report") != null).ToArray();
				xmlReport = addenda.Select(d => Xml(Dictation(d, uid, key, Report(root.Elements("Report").Single(r => (string)r.Attribute("Key") == (string)d.Attribute("Report")), uid, key).ReportDetails)))
					.Concat(root.Elements("Report").Where(r => onExam(r) && !addenda.Any(d => (string)d.Attribute("Report") == (string)r.Attribute("Key"))).Select(r => Xml(Report(r, uid, key))))
					.Concat(root.Elements("Dictation").Where(d => onExam(d) && d.Attribute("Report") == null).Select(d => Xml(Dictation(d, uid, key, null)))).ToArray();
			}
			return true;
		}

		private DiagnosticRadiologyReport Report(XElement report, string uid, long exam)
		{
			XElement body = report.Element("Body");
			return new DiagnosticRadiologyReport
			{
				OrderDetails = new[] { new OrderDetailsContainer { StudyDetails = new[] { new StudyDetailsContainer { StudyInstanceUID = uid, StudyRef = exam, StudyRefSpecified = true } } } },
				ReportDetails = new ReportDetailsContainer
				{
					ReportRef = (long)report.Attribute("Key"),
					ReportRefSpecified = true,
					ReportUID = (string)report.Attribute("Key"),
					// The RIS status as the client's model names it (NL new, PV partly, VL fully validated, AV validated with an addendum).
					ReportStatus = StatusOf((string)report.Attribute("Status"), (string)report.Attribute("LockedBy")),
					// The workstation holding its lock and the user who last changed it.
					LastReportingWorkstation = (string)report.Attribute("LockedBy"),
					LastChangedBy = (string)report.Attribute("ChangedBy"),
					// Its RIS status line (no background reporting action on it).
					ReportingStatusInfo = new ReportingStatusInfo { Code = (string)report.Attribute("Status"), Owner = (string)report.Attribute("ChangedBy"), Date = (System.DateTime)report.Attribute("LastChange") },
					// Author and reviewer by their physician keys, among their other ids as the client reads them, with their names (ris.xml).
					ReportAuthor = new[] { new PersonInfoType { Id = new IdType { IdText = (string)report.Attribute("Author"), IdDomain = "KEY" }, OtherIds = new[] { new IdType { IdText = (string)report.Attribute("Author"), IdDomain = "KEY" } }, Name = NameOf((string)report.Attribute("Author")) } },
					ReportResponsible = new[] { new PersonInfoType { OtherIds = new[] { new IdType { IdText = (string)report.Attribute("Reviewer"), IdDomain = "KEY" } }, Name = NameOf((string)report.Attribute("Reviewer")) } },
					// Its template and template type by their keys, as the client sends them.
					Template = new ReportTemplate { ReportTemplateRef = (long)report.Attribute("Template") },
					TemplateType = new ReportTemplateType { ReportTemplateTypeRef = (long)report.Attribute("TemplateType") },
					ReportBody = (string)body.Attribute("Format") == null ? null
						: new ReportDetailsContainerReportBody { format = (ReportBodyFormat)System.Enum.Parse(typeof(ReportBodyFormat), (string)body.Attribute("Format")), Value = body.Value },
					LastChangeDateTime = (string)report.Attribute("LastChange"),
					// Its remark, and whether its author is a resident (a resident's report can be sent back to them).
					Comment = (string)report.Attribute("Comment"),
					AbnormalFlagCode = (string)report.Attribute("AbnormalFlag"),
					AuthorIsResident = data["ris"].Root.Elements("Physician").Any(p => (string)p.Attribute("Key") == (string)report.Attribute("Author") && (bool)p.Attribute("Resident"))
				}
			};
		}

		private PersonNameType NameOf(string physicianKey)
		{
			XElement physician = data["ris"].Root.Elements("Physician").FirstOrDefault(p => (string)p.Attribute("Key") == physicianKey);
			return physician == null ? null : RisInfoServiceHandler.Person(physician).Name;
		}

		/// <summary>
		/// A recorded dictation with no report yet, as the report of its exam: its RIS action as status, its recognition context, its recordings; an
		/// addendum's with the report it amends (original).
		/// </summary>
		private static DiagnosticRadiologyReport Dictation(XElement dictation, string uid, long exam, ReportDetailsContainer original)
		{
			string status = (string)dictation.Attribute("Status");
			var mode = (DictationMode)System.Enum.Parse(typeof(DictationMode), (string)dictation.Attribute("Mode"));
			ReportDetailsContainer details = original == null ? new ReportDetailsContainer() : new ExtendedAddendumInfo { OriginalReport = original };
			details.DictationMode = mode;
			details.DictationRisStatus = status;
			details.ReportResponsible = new[] { new PersonInfoType { OtherIds = new[] { new IdType { IdText = (string)dictation.Attribute("Reviewer"), IdDomain = "KEY" } } } };
			details.ReportingStatusInfo = new ReportingStatusInfo { Code = status, Date = (System.DateTime)dictation.Attribute("LastChange") };
			details.DictationDetails = new DictationInfo
			{
				DictationKey = (int)dictation.Attribute("Key"),
				RisStatus = status,
				// Saved by its author (DICT_SVD), else sent on for correction.
				DictationStatus = status == "DICT_SVD" ? DictationStatus.Suspend : DictationStatus.PendingCorrection,
				DictationMode = mode,
				Context = (string)dictation.Attribute("Context"),
				DictationAuthorKey = (int)dictation.Attribute("Author"),
				ReportTemplateKey = (int)dictation.Attribute("Template"),
				DictationPriority = (int?)dictation.Attribute("Priority") ?? 0,
				DictationTypist = (int?)dictation.Attribute("Typist") ?? 0,
				LastChangeDateString = (string)dictation.Attribute("LastChange"),
				LastDictatingWorkstation = (string)dictation.Attribute("Workstation"),
				DictationBodies = dictation.Elements("Body").Select(b => new DictationBody
				{
					Format = (DictationBodyFormat)System.Enum.Parse(typeof(DictationBodyFormat), (string)b.Attribute("Format")),
					Value = System.Convert.FromBase64String(b.Value)
				}).ToArray()
			};
			return new DiagnosticRadiologyReport
			{
				OrderDetails = new[] { new OrderDetailsContainer { StudyDetails = new[] { new StudyDetailsContainer { StudyInstanceUID = uid, StudyRef = exam, StudyRefSpecified = true } } } },
				ReportDetails = details
			};
		}

		private static ReportStatusCode StatusOf(string risStatus, string lockedBy)
		{
			switch (risStatus)
			{
				// Held for editing (LB); a new report started (LS) not yet saved, held by the workstation that created it.
				case "LB": return ReportStatusCode.Locked;
				case "LS": return lockedBy != "" ? ReportStatusCode.NewReportLocked : ReportStatusCode.Created;
				case "PV": return ReportStatusCode.PartiallyValidated;
				case "VL":
				case "AV": return ReportStatusCode.Finalized;
				case "NL":
				case "ML": return ReportStatusCode.NW;
				default: return ReportStatusCode.Created;
			}
		}

		private static string Xml(DiagnosticRadiologyReport report)
		{
			var writer = new StringWriter(CultureInfo.InvariantCulture);
			new XmlSerializer(typeof(DiagnosticRadiologyReport), new[] { typeof(ExtendedAddendumInfo) }).Serialize(writer, report);
			return writer.ToString();
		}
	}
}
