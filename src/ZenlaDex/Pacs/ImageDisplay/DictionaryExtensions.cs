using System.Collections.Generic;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Dictionary helpers of the image display.
    /// </summary>
    internal static class DictionaryExtensions
    {
        /// <summary>
        /// The value stored under the key; a new one is stored and returned when there is none.
        /// </summary>
        public static TValue GetOrCreate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key) where TValue : new()
        {
            TValue value;
            if (!dictionary.TryGetValue(key, out value))
            {
                value = new TValue();
                dictionary[key] = value;
            }
            return value;
        }
    }
}
