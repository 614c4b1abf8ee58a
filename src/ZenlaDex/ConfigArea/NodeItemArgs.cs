// log4net
using log4net;

namespace ZenlaDex.ConfigArea
{
	//===========================================================================
	/// <summary>
	/// A class that object's of will be passed to the
	/// NodeItemChanged callback delegate.
	/// This will tell which item as changed, so the callback can do its work
	/// </summary>
    public class NodeItemArgs
    {
        private string itemName;
        private string nodeID;
        private string parentNodeID;
        private bool isDefaultStationContainer;
        private bool isItemConfigured;
        private bool isConfigOverriden;
        private ENodeItemType nodeItemType;
        /// <summary>
        /// Kept in step with nodeItemType by both setters; the string getter recomputes from the
        /// enum and does not read this field.
        /// </summary>
        private string nodeItemTypeString;

        #region trace messages

        //---------------------------------------------------------------
        public void LogDebug()
        {
			// The guard avoids building the concatenated strings when debug logging is off.
			if (log.IsDebugEnabled)
			{
				log.Debug("LogDebug(): itemName: '" + this.itemName + "'");
				log.Debug("LogDebug(): nodeID: '" + this.nodeID + "'");
				log.Debug("LogDebug(): parentNodeID: '" + this.parentNodeID + "'");
				log.Debug("LogDebug(): nodeItemTypeString: '" + this.nodeItemTypeString + "'");
			}
        }

        #endregion trace messages

        /// <summary>
        /// Describes the node item type
        /// This is of same values as the values stored in the dixcm_container.node_item_type column
        /// </summary>
        public enum ENodeItemType
        {
            Container = 0,
            StationContainer,
            Station,
            CONTAINER = Container,
            // No node selected yet.
            None = -1
        }


        // ItemName
        //---------------------------------------------------------------
        public string ItemName
        {
            get
            {
                return this.itemName;
            }
            set
            {
                this.itemName = value;
            }
        }

        // NodeID
        //---------------------------------------------------------------
        public string NodeID
        {
            get
            {
                return this.nodeID;
            }
            set
            {
                this.nodeID = value;
            }
        }

        // ParentNodeID
        //---------------------------------------------------------------
        public string ParentNodeID
        {
            get
            {
                return this.parentNodeID;
            }
            set
            {
                this.parentNodeID = value;
            }
        }

        /// <summary>
        /// IsDefaultStationContainer
        /// </summary>
        /// <remarks>
        /// 
        /// Valid for nodeitem of type 'zenlaDex-Workstations',
        /// ie. indeicate if that's a default station container.
        /// 
        /// Like when it represents the container 'Workstation DEF', or 'Notification DEF'
        /// </remarks>
        //---------------------------------------------------------------
        public bool IsDefaultStationContainer	// default station container
        {
            get
            {
                return this.isDefaultStationContainer;
            }
            set
            {
                this.isDefaultStationContainer = value;
            }
        }
        /// <summary>
        /// Backed by a field initialised to the literal "stationDescription", which is what callers
        /// get until it is set.
        /// </summary>
        public string StationDescription 
        {
            get
            {
                return stationDescription;
            }
            set
            {
                stationDescription = value;
            }
        }

        /// <summary>
        /// IsItemConfigured
        /// </summary>
        /// <remarks>
        /// 
        /// Valid for nodeitem of type 'zenlaDex-WorkstationProfile',
        /// ie. indeicate if that profile has a configured environment associated to it 
		///		the workstation.
        /// 
        /// </remarks>
        //---------------------------------------------------------------
        public bool IsItemConfigured // the workstation has an environment mapping (is enabled since it has a config env linked with it)
        {
            get
            {
                return this.isItemConfigured;
            }
            set
            {
                this.isItemConfigured = value;
            }
        }

        /// <summary>
        /// IsConfigOverriden
        /// </summary>
        /// <remarks>
        /// Valid for nodeitem of type zenlaDex-WorkstationProfile
        /// If a profile has its own environment, so the config is not inherited from parent 'Workstations' container
        /// </remarks>
        //---------------------------------------------------------------
        public bool IsConfigOverriden	// the workstation has an environment mapping which is different then the one inherited from parent 'Workstations' container, ie the local enviroonment for the profile is overriden
        {
            get
            {
                return this.isConfigOverriden;
            }
            set
            {
                this.isConfigOverriden = value;
            }
        }

        // NodeItemType
        //---------------------------------------------------------------
        public ENodeItemType NodeItemType
        {
            get
            {
                return this.nodeItemType;
            }
            set
            {
                this.nodeItemType = value;

                // Any value other than the two container types, including an out-of-range cast,
                // maps to the profile string.
                switch (value)
                {
                    case ENodeItemType.Container:
                        this.nodeItemTypeString = "zenlaDex-WorkstationContainer";
                        break;

                    case ENodeItemType.StationContainer:
                        this.nodeItemTypeString = "zenlaDex-Workstations";
                        break;

                    default:
                        this.nodeItemTypeString = "zenlaDex-WorkstationProfile";
                        break;

                }
            }
        }

        public string NodeItemTypeString
        {
            get
            {
                // The getter derives the string from the enum, so after an unknown string is set
                // it returns the profile string rather than the value given.
                switch (this.nodeItemType)
                {
                    case ENodeItemType.Container:
                        return "zenlaDex-WorkstationContainer";

                    case ENodeItemType.StationContainer:
                        return "zenlaDex-Workstations";

                    default:
                        return "zenlaDex-WorkstationProfile";

                }
            }
            set
            {
                // Matching is exact and case-sensitive; an unknown string sets the type to Station
                // but leaves the stored string field unchanged.
                switch (value)
                {
                    case "zenlaDex-WorkstationContainer":
                        this.nodeItemType = NodeItemArgs.ENodeItemType.Container;
                        this.nodeItemTypeString = value;
                        break;

                    case "zenlaDex-Workstations":
                        this.nodeItemType = NodeItemArgs.ENodeItemType.StationContainer;
                        this.nodeItemTypeString = value;
                        break;

                    case "zenlaDex-WorkstationProfile":
                        this.nodeItemType = NodeItemArgs.ENodeItemType.Station;
                        this.nodeItemTypeString = value;
                        break;

                    // set default type
                    default:
                        // Unrecognised strings fall back to Station, so a profile is assumed
                        // whenever the type cannot be identified.
                        this.nodeItemType = NodeItemArgs.ENodeItemType.Station;
                        break;
                }
            }
        }

        /// <summary>
        /// logger variable
        /// </summary>
		private static readonly ILog log = LogManager.GetLogger(typeof(NodeItemArgs));
		/// <summary>
		/// Declared here but used by StationDescription above; field position does not affect
		/// initialisation order relative to use.
		/// </summary>
		private string stationDescription = "stationDescription";

		public NodeItemArgs()
        {
        }

    }
	//===========================================================================

}
