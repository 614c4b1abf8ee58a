/*
 * Holds the description of one node in a printer tree: its display text, its own ID, its parent's
 * ID, and whether it is a container or a printer. The properties are plain get/set pairs with no
 * checks. LogDebug writes all four values to the class logger.
 */
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class PrinterNodeItemArgs
    {
        #region Enumerator

        /// <summary>
        /// New instances start as Container, because it is the enum's first member and therefore
        /// the field's default value.
        /// </summary>
        public enum ENodeItemType
        {
            Container,
            Printer
        };
        
        #endregion
        
        #region Fields

        private string itemDisplayText;
        /// <summary>
        /// Both IDs stay -1 until they are set, so a caller that reads -1 sees an ID that was never
        /// assigned.
        /// </summary>
        private long nodeID = -1;
        private long parentNodeID = -1;
        private ENodeItemType nodeItemType;
        
        #endregion

        #region Public Methods

        public void LogDebug()
        {
            // Checking IsDebugEnabled first skips building the four messages when debug logging is
            // off.
            if (log.IsDebugEnabled)
            {
                log.Debug("LogDebug(): itemDisplayText: '" + ItemDisplayText + "'");
                log.Debug("LogDebug(): nodeID: '" + nodeID + "'");
                log.Debug("LogDebug(): parentNodeID: '" + parentNodeID + "'");
                log.Debug("LogDebug(): nodeItemType: '" + nodeItemType + "'");
            }
        }
        
        #endregion
        
        #region  Properties

        public string ItemDisplayText
        {
            get
            {
                return itemDisplayText;
            }
            set
            {
                itemDisplayText = value;
            }
        }
        public long NodeID
        {
            get
            {
                return nodeID;
            }
            set
            {
                nodeID = value;
            }
        }
        public long ParentNodeID
        {
            get
            {
                return parentNodeID;
            }
            set
            {
                parentNodeID = value;
            }
        }
        public ENodeItemType NodeItemType
        {
            get
            {
                return nodeItemType;
            }
            set
            {
                nodeItemType = value;
            }
        } 
        #endregion

        #region Construction  and Logger
        public PrinterNodeItemArgs()
	    {
	    }

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterNodeItemArgs");
        #endregion
    }
}
