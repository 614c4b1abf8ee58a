/*
 * Keeps cached values in a synchronized hashtable in process memory. CacheService reads and writes
 * them by key under its own lock. Add and Update both overwrite, so adding an existing key
 * replaces its value.
 */
using System.Collections;
using System.Xml;

namespace ZenlaDex.Cache
{
    /// <summary>
    /// Cache storage in the memory of the process.
    /// </summary>
    public class MemoryCacheStorage : ICacheStorage
    {
        private readonly Hashtable data = Hashtable.Synchronized(new Hashtable());

        public void Init(XmlNode config)
        {
        }

        public void Add(string key, object keyData)
        {
            data[key] = keyData;
        }

        public void Update(string key, object keyData)
        {
            data[key] = keyData;
        }

        public object GetData(string key)
        {
            // Returns null for a key that is not stored.
            return data[key];
        }

        public void Remove(string key)
        {
            // Removing a key that is not stored does nothing.
            data.Remove(key);
        }

        public void Flush()
        {
            data.Clear();
        }

        public int Size
        {
            get { return data.Count; }
        }
    }
}
