// Stand-in for the RIS document distribution service (RisDistributionService.asmx), the operation of the client's
// proxy DocDistributionService that the text area's send on demand calls: the carriers it offers, and a report sent
// to an address by a carrier (fax, e-mail, printer...), kept as a distribution request in data/distributions.xml.
using System;
using System.Linq;
using System.Xml.Linq;

namespace AppServer
{
	public class DocDistributionServiceHandler
	{
		private readonly DataStore data;

		public DocDistributionServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>
		/// The carriers a report can be sent by (Carrier elements of data/distributions.xml: code, name).
		/// </summary>
		public System.Collections.DictionaryEntry[] GetAvailableCarriers()
		{
			lock (data.SyncRoot)
				return data["distributions"].Root.Elements("Carrier").Select(c => new System.Collections.DictionaryEntry((string)c.Attribute("Code"), (string)c.Attribute("Name"))).ToArray();
		}

		/// <summary>
		/// Keeps the request (the report, the carrier, the address and when); false without a report or address.
		/// </summary>
		public bool DistributeOnDemand(string reportUID, string carrierType, string destination)
		{
			if (string.IsNullOrEmpty(reportUID) || string.IsNullOrEmpty(destination))
				return false;
			lock (data.SyncRoot)
			{
				data["distributions"].Root.Add(new XElement("Distribution", new XAttribute("ReportUID", reportUID), new XAttribute("Carrier", carrierType ?? ""),
					new XAttribute("Destination", destination), new XAttribute("Requested", DateTime.Now)));
				data.Save("distributions");
			}
			return true;
		}
	}
}
