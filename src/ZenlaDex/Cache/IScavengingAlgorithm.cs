namespace ZenlaDex.Cache
{
    /// <summary>
    /// Interface for a custom scavenging algorithm that can be used by cache service
    /// </summary>
    public interface IScavengingAlgorithm
    {
        /// <summary>
        /// Initializes the scavenger.
        /// </summary>
        void Init(CacheService cacheService, ICacheStorage cacheStorage, ICacheMetadata cacheMetadata, System.Xml.XmlNode config);

        /// <summary>
        /// Notifies this algorithm that a key is used.
        /// </summary>
        /// <param name="key"></param>
        void Notify(string key);

        /// <summary>
        /// Executes this algorithm.
        /// Algorithm here
        /// </summary>
        void Execute();

        /// <summary>
        /// Adds the key to the tracking list.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="priority"></param>
        void Add(string key, CacheItemPriority priority);

        /// <summary>
        /// Removes the key from tracking list.
        /// </summary>
        /// <param name="key"></param>
        void Remove(string key);

        /// <summary>
        /// Removes every key from tracking, for use when the cache is flushed.
        /// </summary>
        void Flush();
    }
}
