// Stand-in for the application server's RIS generic info service (RisGenericInfoService.asmx), the operations the
// text area's RIS parameters read: the values of data/risparameters.xml by topic and item (empty for a parameter
// not set), and the server parameters (those marked Server="true") as topic.item and value pairs.
using System.Linq;
using System.Xml.Linq;

namespace AppServer
{
	public class RisParametersHandler
	{
		private readonly DataStore data;

		public RisParametersHandler(DataStore data)
		{
			this.data = data;
		}

		public string[] GetParameterValues(string[] topic, string[] item, string workstation)
		{
			XElement[] parameters = Parameters();
			return topic.Select((t, i) => (string)parameters.FirstOrDefault(p => (string)p.Attribute("Topic") == t && (string)p.Attribute("Item") == item[i])?.Attribute("Value") ?? "").ToArray();
		}

		public string[][] GetRisServerParameterValues(string workstation)
		{
			return Parameters().Where(p => (bool?)p.Attribute("Server") == true)
				.Select(p => new[] { (string)p.Attribute("Topic") + "." + (string)p.Attribute("Item"), (string)p.Attribute("Value") }).ToArray();
		}

		private XElement[] Parameters()
		{
			lock (data.SyncRoot)
				return data["risparameters"].Root.Elements("Parameter").ToArray();
		}
	}
}
