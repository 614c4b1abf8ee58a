/*
 * Holds a station list fetched through a StationConfigAgent. Initialize creates and initializes
 * the agent, and UpdateStationList refills the list; each method logs and returns false on
 * failure.
 */
using ZenlaDex.Framework;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class NoConfigurationModel : BaseModel
    {
        public NoConfigurationModel()
        {
        }

        public StationListData StationList
        {
            get { return stationList; }
        }

        public bool Initialize()
        {
            stationConfigAgent = new ServiceAgents.StationConfigAgent();
            if (!stationConfigAgent.Initialize())
            {
                log.Error("Initialize(): initialization failed");
                return false;
            }
            return true;
        }

        public bool UpdateStationList()
        {
            // Initialize must have succeeded first, because the agent is created there. The list
            // is passed by ref, so the agent can replace the instance that StationList returns.
            if (!stationConfigAgent.GetStationList(ref stationList))
            {
                log.Error("UpdateStationList(): call get station list failed");
                return false;
            }
            return true;
        }


        private ServiceAgents.StationConfigAgent stationConfigAgent;
        private StationListData stationList;

        #region Logging

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.NoConfigurationModel");

        #endregion 
    }
}
