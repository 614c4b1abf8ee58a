/*
 * Wraps the generated network management web service proxy for the default login session, pointing
 * it at the endpoint configured under its service name, and exposes the search location query
 * through INetworkManagementService.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.DirectoryServices;
using ZenlaDex.User;
using ZenlaDex.Framework.Services;
using ZenlaDex.Licensing;
using ZenlaDex.Messaging;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Cache;

namespace ZenlaDex.Framework.Services
{
    /// <summary>
    /// This proxy class provides access to the ZenlaDex.Pacs.Web.Services.Proxy.NetworkManagementWebService.
    /// </summary>
    public class NetworkManagementService : ZenlaDex.Pacs.Web.Services.Proxy.NetworkManagementWebService, INetworkManagementService, IDisposable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkManagementService() : base(LoginSessionManager.GetDefaultSession())
        {
            // The base constructor has already bound the default session; only the endpoint URL is
            // set here, from configuration.
            Uri uri = ZenlaDex.Pacs.Framework.ApplicationConfiguration.GetServiceUri("NetworkManagementWebService");
            this.Url = uri.ToString();
        }
        /// <summary>
        /// Get the available search locations.
        /// </summary>
        SearchLocationsData INetworkManagementService.GetAvailableSearchLocations()
        {            
            // This explicit implementation is reached only through an INetworkManagementService
            // reference and forwards the call unchanged to the inherited proxy method.
            return base.GetAvailableSearchLocations();
        }
    }
}
