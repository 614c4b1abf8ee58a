// Stand-in for the application server's two plain-POST services of static data: ImageMetaDataService.asmx answers
// the GetDataDictionary request with the server's data dictionary (data/DataDictionary.xml), LastUpdatedService.asmx
// answers when each kind of static data last changed (the modification time of the data file that holds it).
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace AppServer
{
	public class StaticDataServiceHandler
	{
		private readonly string dataFolder;

		public StaticDataServiceHandler(string dataFolder)
		{
			this.dataFolder = dataFolder;
		}

		public string DataDictionary(Stream body)
		{
			return File.ReadAllText(Path.Combine(dataFolder, "DataDictionary.xml"));
		}

		public string LastUpdated(Stream body)
		{
			var files = new[] { "AVAILABLECOLUMNS:availablecolumns.xml", "BANNEDSTATION:stations.xml", "DATADICTIONARY:DataDictionary.xml", "DISPLAY:displayconfig.xml", "ENUMERATEDVALUES:enumeratedvalues.xml" };
			return new XElement("LastUpdated", files.Select(f => f.Split(':')).Select(f => new XElement("Item",
				new XAttribute(f[0], XmlConvert.ToString(File.GetLastWriteTime(Path.Combine(dataFolder, f[1])), XmlDateTimeSerializationMode.Local))))).ToString();
		}
	}
}
