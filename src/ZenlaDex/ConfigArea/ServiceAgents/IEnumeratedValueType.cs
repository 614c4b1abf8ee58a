using System;

namespace ZenlaDex.ConfigArea.ServiceAgents
{
    /// <summary>
    /// An interface containing the information necessary to access an enumerated value list.
    /// </summary>
    public interface IEnumeratedValueType
    {
        /// <summary>
        /// Attribute class describing the list accessed (typically patient, study, or series).
        /// </summary>
        /// <returns>
        /// An attribute class name.
        /// </returns>
        string AttributeClass { get; }

        /// <summary>
        /// Attribute name describing the list accessed (e.g. modalty, specialty, protocol).
        /// </summary>
        /// <returns>
        /// An attribute name.
        /// </returns>
        string AttributeName { get; }

        /// <summary>
        /// Key used to access cached information about this enumerated value list.
        /// </summary>
        /// <returns>
        /// A key.
        /// </returns>
        string CacheKey { get; }

        /// <summary>
        /// Indicator of whether the enumerated value is to be retrieved asynchronously.
        /// </summary>
        /// <returns>
        /// True if the information is to be fetched asynchronously
        /// </returns>
        bool AsynchronousFetch { get; }

        /// <summary>
        /// Amount of time in hours that the fetched enumerated value is to be retained in active sessions.
        /// </summary>
        /// <returns>
        /// A number of hours.
        /// </returns>
        int ExpireCacheInHours { get; }

        /// <summary>
        /// Indicator of whether the fetched enumerated value array is to be cached.
        /// </summary>
        /// <returns>
        /// True if the enumerated value array is to be cached.
        /// </returns>
        bool Cacheable { get; }
    }
}
