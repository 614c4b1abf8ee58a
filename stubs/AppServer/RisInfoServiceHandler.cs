// Stand-in for the RIS information service (RisGenericInfoService.asmx), the operations of the client's proxy
// RisInfoService (030) that embedded reporting calls: RIS parameters, the calling user as report author,
// reviewers, templates and standard reports, all from data/ris.xml.
using System;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

namespace AppServer
{
	public class RisInfoServiceHandler
	{
		private readonly DataStore data;

		public RisInfoServiceHandler(DataStore data)
		{
			this.data = data;
		}

		private XElement Ris
		{
			get { return data["ris"].Root; }
		}

		/// <summary>
		/// The value of each topic and item pair (null where the RIS has none).
		/// </summary>
		public string[] GetParameterValues(string[] topic, string[] item, string workstation)
		{
			return topic.Select((t, i) => Ris.Elements("Parameter").Where(p => (string)p.Attribute("Topic") == t && (string)p.Attribute("Item") == item[i])
				.Select(p => (string)p.Attribute("Value")).FirstOrDefault()).ToArray();
		}

		public string[][] GetRisServerParameterValues(string workstation)
		{
			return Ris.Elements("ServerParameter").Select(p => new[] { (string)p.Attribute("Name"), (string)p.Attribute("Value") }).ToArray();
		}

		/// <summary>
		/// The physician the caller logs in as; false when the caller is no physician of the RIS.
		/// </summary>
		public bool GetUserAsAuthor(out PersonInfoType author, out bool IsResident, out string[] DepartmentCodes, out int[] proxyFromList)
		{
			XElement physician = Ris.Elements("Physician").FirstOrDefault(p => string.Equals((string)p.Attribute("Login"), RequestContext.Current.UserName, StringComparison.OrdinalIgnoreCase));
			author = physician == null ? null : Person(physician);
			IsResident = physician != null && (bool)physician.Attribute("Resident");
			DepartmentCodes = physician == null ? new string[0] : ((string)physician.Attribute("Departments")).Split(';');
			proxyFromList = new int[0];
			return physician != null;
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

		private static PersonInfoType Person(XElement physician)
		{
			return new PersonInfoType
			{
				Id = new IdType { IdText = (string)physician.Attribute("Key"), IdDomain = "KEY" },
				Name = new PersonNameType { SingleByteName = new NameType { FirstName = (string)physician.Attribute("FirstName"), LastName = (string)physician.Attribute("LastName") } }
			};
		}
	}
}
