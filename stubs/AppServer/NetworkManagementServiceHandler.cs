// Stand-in for the application server's network management service (NetworkManagementWebService.asmx), the
// operation of the client's proxy NetworkManagementWebService that transmit calls: the stations
// studies may be sent to, from data/searchlocations.xml; the remote caches of data/cachelocations.xml.
using System.Collections.Generic;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class NetworkManagementServiceHandler
	{
		private readonly DataStore data;

		public NetworkManagementServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public SearchLocationsData GetAvailableSearchLocations()
		{
			return data.Read<SearchLocationsData>("searchlocations");
		}

		/// <summary>
		/// The remote cache locations a local cache work list may name (the create-work-list dialog's location combo).
		/// </summary>
		public List<CacheLocationData> GetRemoteCacheLocations()
		{
			return data.Read<List<CacheLocationData>>("cachelocations");
		}
	}
}
