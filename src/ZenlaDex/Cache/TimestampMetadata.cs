using System;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// The server's timestamp of cached data. It is sent with a request so the server can answer
    /// that the data is unchanged, and comes back updated with new data.
    /// </summary>
    [Serializable]
    public class TimestampMetadata : ICustomMetadata
    {
        public DateTime Timestamp { get; set; }
    }
}
