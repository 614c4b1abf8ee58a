using System;
using System.Collections.Generic;

namespace ZenlaDex.Framework {
    /// <summary>
    /// Holds info about the columns for a spesific user
    /// </summary>
    internal class UserListColumn {
        /// <summary>
        /// The UiD of the cached list, so we can detect if the list has been changed
        /// </summary>
        public string ListUid { get; set; }
        /// <summary>
        /// Last updated
        /// </summary>
        public DateTime LastUpdated { get; set; }
        /// <summary>
        /// The list ref of the list
        /// </summary>
        public long ListRef { get; set; }
        /// <summary>
        /// IsScheduled
        /// </summary>
        public bool IsScheduled { get; set; }
        /// <summary>
        /// The columns of the list
        /// </summary>
        public List<string> Columns { get; set; }
        /// <summary>
        /// The levelIdentifier for the column
        /// </summary>
        public string LevelId { get; set; }
    }
}
