// Stand-in for the application server's network management service (NetworkManagementWebService.asmx), the
// operation of the client's proxy NetworkManagementWebService (014) that the list area (051's
// AvailableSearchLocations, the search status of a query), transmit and the disc export dialog call: the
// archives a search can query (sources) and the stations a study can be sent to (destinations), from
// data/searchlocations.xml.
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class SearchLocationsHandler
	{
		private readonly DataStore data;

		public SearchLocationsHandler(DataStore data)
		{
			this.data = data;
		}

		public SearchLocationsData GetAvailableSearchLocations()
		{
			lock (data.SyncRoot)
				return data.Read<SearchLocationsData>("searchlocations");
		}
	}
}
