/*
 * Holds the display text, node id, parent node id and type of one presets tree item, and can write
 * these values to the debug log.
 */
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class PresetsNodeItemArgs
    {
        // log4net logging framework instance
        private static readonly ILog
            log = LogManager.GetLogger(typeof(PresetsNodeItemArgs));

        /// <summary>
        /// Container is 0 and Printer 1, so a new instance's nodeItemType defaults to Container.
        /// </summary>
        public enum ENodeItemType 
        { 
            Container = 0, 
            Printer
        };

        private string itemDisplayText;
        /// <summary>
        /// Both ids stay at -1 until set.
        /// </summary>
        private int nodeID = -1;
        private int parentNodeID = -1;
        private ENodeItemType nodeItemType;

        public string ItemDisplayText
        {
            get { return itemDisplayText; }
            set { itemDisplayText = value; }
        }

        public int NodeID
        {
            get { return this.nodeID; }
            set { this.nodeID = value; }
        }

        public int ParentNodeID
        {
            get { return this.parentNodeID; }
            set { this.parentNodeID = value; }
        }

        public ENodeItemType NodeItemType
        {
            get { return this.nodeItemType; }
            set { this.nodeItemType = value; }
        }

        /// <summary>
        /// Builds and writes the four messages only when debug logging is enabled, so nothing is
        /// concatenated otherwise.
        /// </summary>
        public void LogDebug()
        {
            // verify that the logger is enabled to log debug statements
            if (true == log.IsDebugEnabled)
            {

                log.Debug("LogDebug(): itemDisplayText: '" + this.itemDisplayText + "'");

                log.Debug("LogDebug(): nodeID: '" + this.nodeID + "'");
                log.Debug("LogDebug(): parentNodeID: '" + this.parentNodeID + "'");
                log.Debug("LogDebug(): nodeItemType: '" + this.nodeItemType + "'");
            }
        }
    }
}
