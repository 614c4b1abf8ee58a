using System;
using System.Xml.Serialization;
using System.Web.Services.Protocols;
using System.Web.Services.Description;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// Disposable, so release it after querying the search locations.
    /// </summary>
    public interface INetworkManagementService : IDisposable
    {

        /// <summary>
        /// Get the configuration of available search locations.
        /// </summary>
        /// <returns>the configuration of available search locations</returns>
        SearchLocationsData GetAvailableSearchLocations();

    }
}
