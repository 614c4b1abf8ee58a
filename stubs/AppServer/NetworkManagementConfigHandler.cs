// Stand-in for the application server's network management service (NetworkManagementWebService.asmx), the
// operations of the client's proxy NetworkManagementWebService that the config area's station configuration calls: the AE titles of
// the modality work list locations of data/networklocations.xml.
using System.Collections;
using System.Linq;

namespace AppServer
{
	public partial class NetworkManagementServiceHandler
	{
		public ArrayList GetAvailableModalityWorklistLocations()
		{
			lock (data.SyncRoot)
				return new ArrayList(data["networklocations"].Root.Elements("modalityworklist").Select(l => (string)l.Attribute("AeTitle")).ToArray());
		}
	}
}
