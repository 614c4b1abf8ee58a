using System;
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.User.Web.Services.Proxy;
using log4net;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// The station configuration's calls to the application server: the tree of station
    /// containers and stations and the storage groups and services (user administration
    /// service), the stations themselves (station service), global AE ids (administration
    /// configuration service) and cache and modality work list locations (network management
    /// service). Initialize must run first.
    /// </summary>
    public class StationConfigAgent : ServiceAgentBase, IStationConfigAgent
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StationConfigAgent");

        private SecureUserAdminWebService userAdminWebService;
        private StationWebService stationWebService;
        private SecureAdminConfigWebService adminConfigService;
        private NetworkManagementWebService networkManagementService;

        /// <summary>
        /// Sets up the service proxies at the addresses of the application configuration; false
        /// when the user administration service is unknown.
        /// </summary>
        public bool Initialize()
        {
            LoginSession session = LoginSessionManager.GetDefaultSession();
            Uri userAdminUri = ApplicationConfiguration.GetServiceUri("UserAdminWebService");
            if (userAdminUri == null)
            {
                log.Error("Initialize(): no address for the user administration service");
                return false;
            }
            userAdminWebService = new SecureUserAdminWebService(session) { Url = userAdminUri.ToString() };
            stationWebService = new StationWebService(session);
            Uri stationUri = ApplicationConfiguration.GetServiceUri("StationWebService");
            if (stationUri != null)
            {
                stationWebService.Url = stationUri.ToString();
            }
            adminConfigService = new SecureAdminConfigWebService(session);
            Uri adminConfigUri = ApplicationConfiguration.GetServiceUri("AdminConfigService");
            if (adminConfigUri != null)
            {
                adminConfigService.Url = adminConfigUri.ToString();
            }
            networkManagementService = new NetworkManagementWebService(session);
            Uri networkUri = ApplicationConfiguration.GetServiceUri("NetworkManagementWebService");
            if (networkUri != null)
            {
                networkManagementService.Url = networkUri.ToString();
            }
            return true;
        }

        public bool GetStationList(ref StationListData stationListData)
        {
            try
            {
                stationListData = userAdminWebService.GetStationList();
                return stationListData != null;
            }
            catch (Exception e)
            {
                log.Error("GetStationList(): " + e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// The part of the tree below the given node.
        /// </summary>
        public bool GetStationList(ref StationListData stationListData, string nodeID)
        {
            try
            {
                stationListData = userAdminWebService.GetStationList(nodeID);
                return stationListData != null;
            }
            catch (Exception e)
            {
                log.Error("GetStationList(" + nodeID + "): " + e.Message, e);
                return false;
            }
        }

        /// <summary>
        /// Stores the changed rows of the tree; the rows come back as stored.
        /// </summary>
        public void UpdateStationList(ref StationListData changes)
        {
            changes = userAdminWebService.UpdateStationList(changes);
        }

        public void GetStorageGroup(ref StorageGroupData storageGroupData)
        {
            storageGroupData = userAdminWebService.GetStorageGroup();
        }

        public void UpdateStorageGroup(ref StorageGroupData storageGroupData)
        {
            storageGroupData = userAdminWebService.UpdateStorageGroup(storageGroupData);
        }

        public void GetServiceList(ref ServiceListEntity[] serviceListEntityArray)
        {
            serviceListEntityArray = userAdminWebService.GetServiceList();
        }

        public StationEntity GetStation(string nodeID)
        {
            return stationWebService.GetStation(nodeID);
        }

        public StationContainerData GetStations()
        {
            return stationWebService.GetStations();
        }

        public int UpdateStation(StationEntity stationEntity)
        {
            return stationWebService.UpdateStation(stationEntity);
        }

        public bool UpdateStations(List<StationEntity> stationEntities)
        {
            return stationWebService.UpdateStations(stationEntities);
        }

        /// <summary>
        /// The global AE id of a station container's AE title; the server creates it when it is new.
        /// </summary>
        public GlobalAeId GetGlobalAeIdForStationContainer(string aeTitle)
        {
            return adminConfigService.CreateGlobalAeId(aeTitle);
        }

        public void GetAvailableCacheLocations(ref CacheLocationData[] cacheLocationData)
        {
            cacheLocationData = networkManagementService.GetAvailableCacheLocations();
        }

        public ArrayList GetAvailableModalityWorklistLocations()
        {
            return networkManagementService.GetAvailableModalityWorklistLocations();
        }
    }
}
