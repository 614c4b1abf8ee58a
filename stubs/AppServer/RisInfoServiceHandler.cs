// Stand-in for the RIS information service (RisGenericInfoService.asmx), the operations of the client's proxy
// RisInfoService that embedded reporting calls: RIS parameters, the calling user as report author,
// reviewers, physicians, templates and standard reports, all from data/ris.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

namespace AppServer
{
	public partial class RisInfoServiceHandler
	{
		private readonly DataStore data;
		private readonly LoginServiceHandler login;

		public RisInfoServiceHandler(DataStore data, LoginServiceHandler login)
		{
			this.data = data;
			this.login = login;
		}

		private XElement Ris
		{
			get { return data["ris"].Root; }
		}

		/// <summary>
		/// The value of each topic and item pair (null where the RIS has none); {temp}: the temporary folder.
		/// </summary>
		public string[] GetParameterValues(string[] topic, string[] item, string workstation)
		{
			return topic.Select((t, i) => Ris.Elements("Parameter").Where(p => (string)p.Attribute("Topic") == t && (string)p.Attribute("Item") == item[i])
				.Select(p => ((string)p.Attribute("Value")).Replace("{temp}", System.IO.Path.GetTempPath())).FirstOrDefault()).ToArray();
		}

		public string[][] GetRisServerParameterValues(string workstation)
		{
			return Ris.Elements("ServerParameter").Select(p => new[] { (string)p.Attribute("Name"), (string)p.Attribute("Value") }).ToArray();
		}

		/// <summary>
		/// The physician the caller's ticket logged in as; false when the caller is no physician of the RIS.
		/// </summary>
		public bool GetUserAsAuthor(out PersonInfoType author, out bool IsResident, out string[] DepartmentCodes, out int[] proxyFromList)
		{
			string user = login.UserOfTicket(RequestContext.Current.Ticket);
			XElement physician = Ris.Elements("Physician").FirstOrDefault(p => user != null && (string)p.Attribute("Login") == user);
			author = physician == null ? null : Person(physician);
			IsResident = physician != null && (bool)physician.Attribute("Resident");
			DepartmentCodes = physician == null ? new string[0] : ((string)physician.Attribute("Departments")).Split(';');
			proxyFromList = new int[0];
			return physician != null;
		}

		/// <summary>
		/// Keeps the silence detection (VOR) level the audio wizard found for the calling physician's microphone.
		/// </summary>
		public void SetVorLevel(int vorlevel)
		{
			string user = login.UserOfTicket(RequestContext.Current.Ticket);
			lock (data.SyncRoot)
			{
				Ris.Elements("Physician").Single(p => (string)p.Attribute("Login") == user).SetAttributeValue("VorLevel", vorlevel);
				data.Save("ris");
			}
		}

		public bool IsUserActiveInHospital()
		{
			PersonInfoType author;
			bool resident;
			string[] departments;
			int[] proxies;
			return GetUserAsAuthor(out author, out resident, out departments, out proxies);
		}

		/// <summary>
		/// The physicians (not residents) of the department, who may review a report.
		/// </summary>
		public bool GetReviewers(string DepartmentCode, out PersonInfoType[] reviewers)
		{
			reviewers = Ris.Elements("Physician").Where(p => !(bool)p.Attribute("Resident") && ((string)p.Attribute("Departments")).Split(';').Contains(DepartmentCode))
				.Select(Person).ToArray();
			return true;
		}

		/// <summary>
		/// The physicians of the RIS (a sign-off list's signature tab); the client asks with no filter or sorting.
		/// </summary>
		public PersonType[] GetPhysicians(string filter, string sorting)
		{
			return Ris.Elements("Physician").Select(p => new PersonType { Id = (string)p.Attribute("Key"), Name = Person(p).Name }).ToArray();
		}

		/// <summary>
		/// The studies (exams) of the order, each with the report and the dictation kept for it (data/reports.xml) and its performing and
		/// invoicing physicians.
		/// </summary>
		public bool GetProceduresForServiceRequest(int requestKey, out StudyReportInfo[] StudyReportInfos)
		{
			lock (data.SyncRoot)
				StudyReportInfos = (from s in data["studies"].Root.Elements("Study")
					where (int?)s.Attribute("RisOrderKey") == requestKey
					let dictation = OnExam("Dictation", s).FirstOrDefault()
					select new StudyReportInfo
				{
					StudyKey = (int)s.Attribute("RisStudyKey"),
					StudyUID = (string)s.Attribute("study.study_instance_uid"),
					StudyName = (string)s.Attribute("study.study_description"),
					AccessionNumber = (string)s.Attribute("study.accession_number"),
					ReportKey = OnExam("Report", s).Select(r => (int)r.Attribute("Key")).DefaultIfEmpty(0).Max(),
					DictationKey = dictation == null ? 0 : (int)dictation.Attribute("Key"),
					DictationStatus = dictation == null ? null : (string)dictation.Attribute("Status"),
					ExecutingPhysicianKey = (int?)s.Attribute("PerformingPhysician") ?? 0,
					InvoicingPhysicianKey = (int?)s.Attribute("InvoicingPhysician") ?? 0
				}).ToArray();
			return true;
		}

		/// <summary>
		/// The reports or dictations (element name) of data/reports.xml on the study's exam.
		/// </summary>
		private IEnumerable<XElement> OnExam(string name, XElement study)
		{
			return data["reports"].Root.Elements(name).Where(e => ((string)e.Attribute("ExamKeys")).Split(';').Contains((string)study.Attribute("RisStudyKey")));
		}

		/// <summary>
		/// The values of the auto-texts named (joined by ","), joined by "[/#]": each the patient's value of the study data
		/// column its AutoText entry of data/ris.xml names; empty for an auto-text the RIS does not know.
		/// </summary>
		public string GetAutoTexts(int patientKey, int reportKey, string extraParameters, string fields)
		{
			lock (data.SyncRoot)
			{
				XElement study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (int?)s.Attribute("RisPatientKey") == patientKey);
				return string.Join("[/#]", fields.Split(',').Select(name => Ris.Elements("AutoText").Where(a => (string)a.Attribute("Name") == name)
					.Select(a => study == null ? null : (string)study.Attribute((string)a.Attribute("Column"))).FirstOrDefault() ?? ""));
			}
		}

		/// <summary>
		/// The version of the RIS's auto-text package (AutoTextPackage Version of data/ris.xml).
		/// </summary>
		public string GetAtextgenVersion()
		{
			return (string)Ris.Elements("AutoTextPackage").Select(p => p.Attribute("Version")).FirstOrDefault();
		}

		/// <summary>
		/// The templates of the kind (Kinds: TemplateType names), the types, and per template its types
		/// ({ template }, { types... }).
		/// </summary>
		public bool GetTemplatesForTemplateType(TemplateType templateType, string DepartmentCode, out ReportTemplate[] templates, out ReportTemplateType[] templateTypes, out int[][][] allLinks)
		{
			XElement[] kept = Ris.Elements("Template").Where(t => ((string)t.Attribute("Kinds")).Split(';').Contains(templateType.ToString())).ToArray();
			templates = kept.Select(t => new ReportTemplate { ReportTemplateRef = (long)t.Attribute("Key"), Code = (string)t.Attribute("Code"), Description = (string)t.Attribute("Name") }).ToArray();
			templateTypes = Ris.Elements("TemplateType").Select(t => new ReportTemplateType { ReportTemplateTypeRef = (long)t.Attribute("Key"), Code = (string)t.Attribute("Code"), Description = (string)t.Attribute("Name") }).ToArray();
			allLinks = kept.Select(t => new[] { new[] { (int)t.Attribute("Key") }, ((string)t.Attribute("TypeKeys")).Split(';').Select(int.Parse).ToArray() }).ToArray();
			return true;
		}

		/// <summary>
		/// The name the RIS gives a status code of the type (L: a letter's status) in data/ris.xml; null for one it does not know.
		/// </summary>
		public string GetStatusName(string StatusCode, string Type)
		{
			return Ris.Elements("Status").Where(st => (string)st.Attribute("Code") == StatusCode && (string)st.Attribute("Type") == Type)
				.Select(st => (string)st.Attribute("Name")).FirstOrDefault();
		}

		/// <summary>
		/// The calling physician's SpeechMagic settings (the Speech of the physician in data/ris.xml: the speech user, its context,
		/// its resolution (1 high, 2 advanced), recognition on or not); none where the physician has no Speech (SpeechMagic not used).
		/// </summary>
		public SpeechInteractive GetSpeechSettingsForCurrentUser()
		{
			string user = login.UserOfTicket(RequestContext.Current.Ticket);
			XElement speech = Ris.Elements("Physician").Where(p => user != null && (string)p.Attribute("Login") == user).Elements("Speech").FirstOrDefault();
			return speech == null ? new SpeechInteractive() : new SpeechInteractive
			{
				UseSpeechMagic = true,
				SmUserName = (string)speech.Attribute("User"),
				SmContext = (string)speech.Attribute("Context"),
				SmResolution = (int)speech.Attribute("Resolution"),
				Recognition = (bool)speech.Attribute("Recognition")
			};
		}

		/// <summary>
		/// The standard reports (standard texts) of the department (data/ris.xml).
		/// </summary>
		public StandardReport[] GetStandardReportsForDepartment(string DepartmentCode)
		{
			return Ris.Elements("StandardReport").Where(r => (string)r.Attribute("Department") == DepartmentCode).Select(StandardReportOf).ToArray();
		}

		/// <summary>
		/// The caller's own standard reports (User: the physician key).
		/// </summary>
		public StandardReport[] GetStandardReportsForUser()
		{
			PersonInfoType author;
			bool resident;
			string[] departments;
			int[] proxies;
			GetUserAsAuthor(out author, out resident, out departments, out proxies);
			return Ris.Elements("StandardReport").Where(r => author != null && (string)r.Attribute("User") == author.Id.IdText).Select(StandardReportOf).ToArray();
		}

		public StandardReport GetStandardReportByCode(string Code, string DepartmentCode)
		{
			return GetStandardReportsForDepartment(DepartmentCode).FirstOrDefault(r => r.Code == Code);
		}

		public StandardReport GetStandardReportByKey(int key)
		{
			return Ris.Elements("StandardReport").Where(r => (int)r.Attribute("Key") == key).Select(StandardReportOf).FirstOrDefault();
		}

		private static StandardReport StandardReportOf(XElement report)
		{
			return new StandardReport
			{
				Key = (int)report.Attribute("Key"),
				Code = (string)report.Attribute("Code"),
				Name = (string)report.Attribute("Name"),
				DataType = (string)report.Attribute("DataType") ?? "TXT",
				Text = System.Text.Encoding.UTF8.GetBytes((string)report.Attribute("Text")),
				UserKey = (int?)report.Attribute("User") ?? 0,
				// A text or folder the caller saved: its folder (Parent), its voice command, phonetics and language.
				Parent = (int?)report.Attribute("Parent") ?? 0,
				IsGroup = (bool?)report.Attribute("IsGroup") ?? false,
				Spoken = (string)report.Attribute("Spoken"),
				Phonetic = (string)report.Attribute("Phonetic"),
				LanguageId = (int?)report.Attribute("LanguageId") ?? 0
			};
		}

		/// <summary>A physician of ris.xml as the client reads a person: by key, with the name.</summary>
		internal static PersonInfoType Person(XElement physician)
		{
			return new PersonInfoType
			{
				Id = new IdType { IdText = (string)physician.Attribute("Key"), IdDomain = "KEY" },
				Name = new PersonNameType { SingleByteName = new NameType { FirstName = (string)physician.Attribute("FirstName"), LastName = (string)physician.Attribute("LastName") } }
			};
		}
	}
}
