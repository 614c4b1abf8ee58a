/*
 * Fetches the available search locations from the network management service and sorts them into
 * lists for the configuration area. Sources go into both SearchLocations and
 * VirtualSearchLocations, and destinations go into TransmitLocations. LocationUri must be set
 * before GetLocations runs, because the service address is taken from it. The three lists are
 * created once and refilled in place on each call.
 */
using System;
using System.Collections.Generic;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Web.Services.Proxy;
using log4net;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// Reads the locations studies can be searched at (sources) and sent to (destinations) from
    /// the network management service at LocationUri; VirtualSearchLocations holds the search
    /// locations as the enterprise virtual location.
    /// </summary>
    public class SearchTransmitLocationAgent : ISearchTransmitLocationAgent
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.SearchTransmitLocationAgent");

        public SearchTransmitLocationAgent()
        {
            SearchLocations = new List<ISearchLocation>();
            TransmitLocations = new List<ISearchLocation>();
            // The collections are only created here; GetLocations clears and refills them, so
            // references handed out earlier stay valid.
            VirtualSearchLocations = new VirtualSearchLocationCollection("LR_ENTERPRISE", -2);
        }

        public Uri LocationUri { get; set; }

        public List<ISearchLocation> SearchLocations { get; private set; }

        public List<ISearchLocation> TransmitLocations { get; private set; }

        public VirtualSearchLocationCollection VirtualSearchLocations { get; private set; }

        public void GetLocations()
        {
            NetworkManagementWebService service = new NetworkManagementWebService(LoginSessionManager.GetDefaultSession());
            // LocationUri must be set first; a null value throws here, before any list is cleared,
            // so the previous contents stay.
            service.Url = LocationUri.ToString();
            SearchLocationsData data = service.GetAvailableSearchLocations();
            // Clearing happens only after the service call returns, so an exception from the call
            // leaves the earlier locations in place, while a null reply leaves all three empty.
            SearchLocations.Clear();
            TransmitLocations.Clear();
            VirtualSearchLocations.Clear();
            if (data == null)
            {
                log.Debug("GetLocations(): the service returned no locations");
                return;
            }
            if (data.Sources != null)
            {
                foreach (SearchLocationData source in data.Sources)
                {
                    // One SearchLocation object goes into both SearchLocations and the virtual
                    // collection, so a change to it shows in both.
                    SearchLocation location = new SearchLocation(source);
                    SearchLocations.Add(location);
                    VirtualSearchLocations.Add(location);
                }
            }
            if (data.Destinations != null)
            {
                foreach (SearchLocationData destination in data.Destinations)
                {
                    TransmitLocations.Add(new SearchLocation(destination));
                }
            }
        }
    }
}
