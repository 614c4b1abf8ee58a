/*
 * Pairs a static data type with the time it was last updated, as a serializable, settable record.
 */
using System;

namespace ZenlaDex.Client.Core.Data
{
    [Serializable]
    public class LastUpdatedDataItem
    {
        public StaticDataTypes Type { get; set; }
        public DateTime LastUpdated { get; set; }

        public LastUpdatedDataItem(StaticDataTypes type, DateTime lastUpdated)
        {
            this.Type = type;
            this.LastUpdated = lastUpdated;
        }
        /// <summary>
        /// Leaves Type at the enum's default value and LastUpdated at DateTime.MinValue.
        /// </summary>
        public LastUpdatedDataItem()
        {  }
    }
}
