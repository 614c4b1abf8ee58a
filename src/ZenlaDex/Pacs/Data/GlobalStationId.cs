using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// do not change auto-generated serializable annotation to custom defined serializable one. It would cause DTO deserializaton error when passing over webservice
    /// </summary>
    [Serializable]
    public class GlobalStationId
    {
        /// <summary>
        /// The plain Serializable attribute must stay, since a custom one breaks DTO
        /// deserialization across the web service.
        /// </summary>
        private long stationRef = 0;

        public long StationRef
        {
            get { return stationRef; }
            set { stationRef = value; }
        }
        private string clusterId;

        public string ClusterId
        {
            get { return clusterId; }
            set { clusterId = value; }
        }

    }
}
