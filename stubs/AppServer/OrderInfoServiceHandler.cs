// Stand-in for the application server's order info service (OrderInfoService.asmx), the operation of the
// client's proxy OrderInfoService that the text area calls: the order of a study of data/studies.xml
// (one order per study, named by its accession number), with its patient.
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public class OrderInfoServiceHandler
	{
		private readonly DataStore data;

		public OrderInfoServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public OrderInfo GetOrderForStudyPartially(IdType orderId, IdType studyId, OrderProperty[] requestedProperties)
		{
			XElement study;
			lock (data.SyncRoot)
				study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("study.study_instance_uid") == studyId.IdText
					|| (!string.IsNullOrEmpty(orderId.IdText) && (string)s.Attribute("study.accession_number") == orderId.IdText));
			return study == null ? null : OrderOf(study);
		}

		/// <summary>
		/// The order of the study: its accession number, and the patient by id.
		/// </summary>
		public static OrderInfo OrderOf(XElement study)
		{
			return new OrderInfo
			{
				ID = new IdType { IdText = (string)study.Attribute("study.accession_number"), IdDomain = "" },
				AccessionNumber = (string)study.Attribute("study.accession_number"),
				Identifiers = RisKey(study, "RisOrderKey"),
				Patient = new Patient { Id = new IdType { IdText = (string)study.Attribute("patient.patient_id"), IdDomain = "" },
					Name = new PersonNameType { SingleByteName = new NameType { LastName = ((string)study.Attribute("patient.patient_name")).Split('^')[0], FirstName = ((string)study.Attribute("patient.patient_name")).Split('^').Last() } },
					Identifiers = RisKey(study, "RisPatientKey") }
			};
		}

		/// <summary>
		/// The RIS key of the study's attribute (its order, patient or exam in ris.xml) as its identifier; none for a study the RIS does not hold (A1008).
		/// </summary>
		public static InternalIdType[] RisKey(XElement study, string attribute)
		{
			return study.Attribute(attribute) == null ? new InternalIdType[0] : new[] { new InternalIdType { Type = "QuadratRIS_Key", Value = (string)study.Attribute(attribute) } };
		}
	}
}
