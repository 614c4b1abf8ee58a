/*
 * Converts a Dictionary<K, V> to and from XML through XmlSerializer, which cannot handle
 * dictionaries directly: each Serialize overload copies the entries into a list of public-field
 * pair structs and writes that list, and each Deserialize overload reads such a list back and
 * rebuilds the dictionary from it. One XmlSerializer for the list type is created per instance and
 * shared by all six methods.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Wrapper around XmlSerializer to serialize a Dictionary. 
    /// NOTE: K must implement Object.ToString() and be value type.    
    /// The ValueType must be serializable.
    /// </summary>
    public class DictionarySerializer<K, V>
    {
        public void Serialize(Dictionary<K, V> dictionary, XmlWriter serializationStream)
        {
            Serializer.Serialize(serializationStream, BuildItemList(dictionary));
        }

        public void Serialize(Dictionary<K, V> dictionary, TextWriter serializationStream)
        {
            Serializer.Serialize(serializationStream, BuildItemList(dictionary)); 
        }

        public void Serialize(Dictionary<K, V> dictionary, Stream serializationStream)
        {
            Serializer.Serialize(serializationStream, BuildItemList(dictionary));
        }

        /// <summary>
        /// Items follow the dictionary's enumeration order; an empty dictionary yields an empty
        /// list.
        /// </summary>
        private List<SerializableKeyValuePair<K, V>> BuildItemList(Dictionary<K, V> dictionary)
        {
            List<SerializableKeyValuePair<K, V>> itemList = new List<SerializableKeyValuePair<K, V>>();

            foreach (KeyValuePair<K, V> kvp in dictionary)
            {
                itemList.Add(new SerializableKeyValuePair<K, V>(kvp));
            }

            return itemList;
        }

        public Dictionary<K, V> Deserialize(XmlReader serializationStream)
        {
            List<SerializableKeyValuePair<K, V>> itemList = Serializer.Deserialize(serializationStream) as List<SerializableKeyValuePair<K, V>>;

            return BuildDictionary(itemList);
        }

        public Dictionary<K, V> Deserialize(TextReader serializationStream)
        {
            List<SerializableKeyValuePair<K, V>> itemList = Serializer.Deserialize(serializationStream) as List<SerializableKeyValuePair<K, V>>;

            return BuildDictionary(itemList);
        }

        public Dictionary<K, V> Deserialize(Stream serializationStream)
        {
            List<SerializableKeyValuePair<K, V>> itemList = Serializer.Deserialize(serializationStream) as List<SerializableKeyValuePair<K, V>>;

            return BuildDictionary(itemList);
        }

        private Dictionary<K, V> BuildDictionary(List<SerializableKeyValuePair<K, V>> dictionaryItems)
        {
            // Add throws ArgumentException on a repeated key, so XML with two items keyed 5 fails
            // as a whole instead of keeping one.
            Dictionary<K, V> dictionary = new Dictionary    <K,V>(dictionaryItems.Count);

            foreach (SerializableKeyValuePair<K, V> item in dictionaryItems)
            {
                dictionary.Add(item.Key, item.Value);
            }

            return dictionary;
        }

        /// <summary>
        /// Built once per serializer instance for the list type, so every call reads and writes the
        /// same root shape.
        /// </summary>
        private System.Xml.Serialization.XmlSerializer Serializer = new System.Xml.Serialization.XmlSerializer(typeof(List<SerializableKeyValuePair<K, V>>));

        /// <summary>
        /// Public fields because XmlSerializer writes only public read/write members, and
        /// KeyValuePair exposes read-only properties, so its contents would be lost.
        /// </summary>
        public struct SerializableKeyValuePair<TKey, TValue>
        {
            public TKey Key;
            public TValue Value;

            public SerializableKeyValuePair(KeyValuePair<TKey, TValue> kvp)
            {
                Key = kvp.Key;
                Value = kvp.Value;
            }
        }

    }
}
