// Stand-in for the application server's patient info service (PatientInfoService.asmx), the operation of the
// client's proxy PatientInfoService that the text area calls: a patient of data/studies.xml by id.
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public class PatientInfoServiceHandler
	{
		private readonly DataStore data;

		public PatientInfoServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public Patient GetPatient(IdType patientId)
		{
			XElement study;
			lock (data.SyncRoot)
				study = data["studies"].Root.Elements("Study").FirstOrDefault(s => (string)s.Attribute("patient.patient_id") == patientId.IdText);
			if (study == null)
				return null;
			return new Patient
			{
				Id = new IdType { IdText = patientId.IdText, IdDomain = patientId.IdDomain },
				Name = OrderInfoServiceHandler.OrderOf(study).Patient.Name,
				Identifiers = OrderInfoServiceHandler.OrderOf(study).Patient.Identifiers,
				BirthDate = DateTime.ParseExact((string)study.Attribute("patient.patient_birth_date"), "yyyyMMdd", CultureInfo.InvariantCulture),
				BirthDateSpecified = true,
				Sex = (string)study.Attribute("patient.patient_sex") == "F" ? PatientSexCode.Female : PatientSexCode.Male,
				SexSpecified = true
			};
		}
	}
}
