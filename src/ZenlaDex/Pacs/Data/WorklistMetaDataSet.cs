using System;
using System.Collections.Generic;


namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Contains lists of worklist meta information
    /// </summary>
    public class WorklistMetaDataSet
    {
        /// <summary>
        /// Gets or sets the list uids.
        /// </summary>
        /// <value>
        /// The list uids.
        /// </value>
        public List<String> ListUids { get; set; }
        /// <summary>
        /// Gets or sets the non scheduled list refs.
        /// </summary>
        /// <value>
        /// The non scheduled list string.
        /// </value>
        public List<Int64> NonScheduledListRefs { get; set; }
        /// <summary>
        /// Gets or sets the scheduled list refs.
        /// </summary>
        /// <value>
        /// The scheduled list string.
        /// </value>
        public List<Int64> ScheduledListRefs { get; set; }
    }
}
