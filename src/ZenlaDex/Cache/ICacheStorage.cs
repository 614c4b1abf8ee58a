using System.Xml;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// Interface for cache storage providers.
    /// </summary>
    public interface ICacheStorage
    {
        /// <summary>
        /// Add an item to the cache
        /// </summary>
        /// <param name="key">Item key</param>
        /// <param name="keyData">Item object</param>
        void Add(string key, object keyData);

        /// <summary>
        /// Removes all items from the cache.
        /// </summary>
        void Flush();

        /// <summary>
        /// Retrieves an item from the cache
        /// </summary>
        /// <param name="key">Item key</param>
        /// <returns>Item object</returns>
        object GetData(string key);

        /// <summary>
        /// Initialize a storage provider
        /// </summary>
        /// <param name="config">Configuration information for initializing</param>
        void Init(XmlNode config);

        /// <summary>
        /// Delete an item from the cache
        /// </summary>
        /// <param name="key">Item key</param>
        void Remove(string key);

        /// <summary>
        /// Updates an item in the cache if it
        /// still exists, otherwise adds it to the
        /// cache.
        /// </summary>
        /// <param name="key">Item key</param>
        /// <param name="keyData">Item object</param>
        void Update(string key, object keyData);

        /// <summary>
        /// Cache storage size
        /// </summary>
        int Size { get; }
    }
}
