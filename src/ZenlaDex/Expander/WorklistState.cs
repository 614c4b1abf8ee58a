using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.Expander
{
    /// <summary> 
    /// This class is used to show the worklists stats
    /// </summary> 
    public class WorklistState
    {
        /// <summary>
        /// Reference of the worklist these stats belong to.
        /// </summary>
        public long ListRef { get; set; }

        public int StudyCount { get; set; }

        public PriorityGroupingCountStates PriorityGroupingCountStates { get; set; }

        /// <summary>
        /// Set when the worklist hit its result limit; the caption then shows the max-results text.
        /// </summary>
        public bool MaxResults { get; set; }

        /// <summary>
        /// Is worklist having error
        /// </summary>
        public bool ShowEmergencyButton { get; set; }

        /// <summary>
        /// Worklist updation is in Error
        /// </summary>
        public bool ShowErrorIcon { get; set; }
    }
}
