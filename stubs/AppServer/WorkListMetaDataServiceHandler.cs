// Stand-in for the application server's work list metadata service (WorkListMetaDataWebService.asmx), the
// operations of the client's proxy WorkListMetaDataService (014) that the local CD query and the CD import
// call: the data dictionary entries of attributes ("class.name") or of whole classes, from data/DataDictionary.xml.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class WorkListMetaDataServiceHandler
	{
		private readonly DataStore data;

		public WorkListMetaDataServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>
		/// One data dictionary per named attribute ("class.name") that the dictionary knows, in the order asked.
		/// </summary>
		public DataDictionaryData[] GetEntityInformation(string[] attributeClassNames)
		{
			var answer = new List<DataDictionaryData>();
			foreach (string name in attributeClassNames)
			{
				XElement[] rows = Attributes().Where(a => string.Equals((string)a.Attribute("Class") + "." + (string)a.Attribute("Name"), name, StringComparison.OrdinalIgnoreCase)).ToArray();
				if (rows.Length > 0)
					answer.Add(Dictionary(rows));
			}
			return answer.ToArray();
		}

		/// <summary>
		/// One data dictionary per class asked, with all of its attributes.
		/// </summary>
		public DataDictionaryData[] GetEntityInformationByClass(string[] attributeClasses)
		{
			return attributeClasses
				.Select(c => Dictionary(Attributes().Where(a => string.Equals((string)a.Attribute("Class"), c, StringComparison.OrdinalIgnoreCase))))
				.ToArray();
		}

		private IEnumerable<XElement> Attributes()
		{
			lock (data.SyncRoot)
				return data["DataDictionary"].Root.Elements("Attribute").ToArray();
		}

		private static DataDictionaryData Dictionary(IEnumerable<XElement> attributes)
		{
			var dictionary = new DataDictionaryData();
			foreach (XElement attribute in attributes)
			{
				DataDictionaryData.DataDictionaryRow row = dictionary.DataDictionary.NewDataDictionaryRow();
				row.Class = (string)attribute.Attribute("Class");
				row.Name = (string)attribute.Attribute("Name");
				row.DataFormat = (string)attribute.Attribute("DataFormat");
				row.Type = (string)attribute.Attribute("Type");
				row.DicomTag = (int)attribute.Attribute("DicomTag");
				dictionary.DataDictionary.AddDataDictionaryRow(row);
			}
			return dictionary;
		}
	}
}
