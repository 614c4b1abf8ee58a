using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.Xml
{
    /// <summary>
    /// Hands out XmlSerializers, one per type (and extra types or default namespace). Each new
    /// XmlSerializer built with more than a type generates an assembly that is never unloaded, so
    /// they are made once and reused.
    /// </summary>
    public static class SerializerFactory
    {
        private static readonly Dictionary<string, XmlSerializer> serializers = new Dictionary<string, XmlSerializer>();

        public static XmlSerializer Create(Type type)
        {
            return Create(type, (Type[])null);
        }

        public static XmlSerializer Create(Type type, Type[] extraTypes)
        {
            string key = type.AssemblyQualifiedName;
            if (extraTypes != null)
            {
                foreach (Type extraType in extraTypes)
                {
                    key += "|" + extraType.AssemblyQualifiedName;
                }
            }
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(key, out serializer))
                {
                    serializer = extraTypes == null ? new XmlSerializer(type) : new XmlSerializer(type, extraTypes);
                    serializers.Add(key, serializer);
                }
                return serializer;
            }
        }

        public static XmlSerializer Create(Type type, string defaultNamespace)
        {
            string key = type.AssemblyQualifiedName + "#" + defaultNamespace;
            lock (serializers)
            {
                XmlSerializer serializer;
                if (!serializers.TryGetValue(key, out serializer))
                {
                    serializer = new XmlSerializer(type, defaultNamespace);
                    serializers.Add(key, serializer);
                }
                return serializer;
            }
        }
    }
}
