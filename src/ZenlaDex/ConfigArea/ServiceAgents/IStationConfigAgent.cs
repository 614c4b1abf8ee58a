/*
 * Station configuration agent where most calls fill caller-supplied data through ref parameters
 * instead of returning it. Station lookup, station update and the AE ID lookup use ordinary return
 * values.
 */
using System.Diagnostics.CodeAnalysis;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Data;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
	public interface IStationConfigAgent
	{
		/// <summary>
		/// Of the ref-based calls, only this one also returns a bool.
		/// </summary>
		bool GetStationList(ref StationListData stationListData);
		void GetStorageGroup(ref StorageGroupData storageGroupData);
		void UpdateStorageGroup(ref StorageGroupData storageGroupData);
		void GetServiceList(ref ServiceListEntity[] serviceListEntityArray);
		StationEntity GetStation(string nodeID);
		int UpdateStation(StationEntity stationEntity);
		GlobalAeId GetGlobalAeIdForStationContainer(string aeTitle);
		void GetAvailableCacheLocations(ref CacheLocationData[] cacheLocationData);
	}
}
