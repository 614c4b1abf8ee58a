// Stand-in for the application server's two plain-POST services of static data: ImageMetaDataService.asmx answers
// the GetDataDictionary request with the server's data dictionary (data/DataDictionary.xml) and the image engine's
// GetStudyImages request with the images of a study (its Object elements in data/studies.xml the viewer shows), LastUpdatedService.asmx
// answers when each kind of static data last changed (the modification time of the data file that holds it).
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace AppServer
{
	public class StaticDataServiceHandler
	{
		private readonly DataStore data;
		private readonly string dataFolder;

		public StaticDataServiceHandler(DataStore data, string dataFolder)
		{
			this.data = data;
			this.dataFolder = dataFolder;
		}

		public string DataDictionary(Stream body)
		{
			XElement request = XElement.Load(body);
			XElement studyImages = request.Element(request.Name.Namespace + "GetStudyImages");
			if (studyImages != null)
				lock (data.SyncRoot)
					return new XElement("Images", data["studies"].Root.Elements("Study").Where(s => (string)s.Attribute("study.study_instance_uid") == (string)studyImages.Attribute("study_uid"))
						.Elements("Object").Where(o => (string)o.Attribute("Displayable") != "N")).ToString();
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
