using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

using ZenlaDex.Xml;

namespace ZenlaDex.Configuration
{
    /// <summary>
    /// Builds a settings object from a config section whose "type" attribute names the class to
    /// deserialize into.
    /// </summary>
    public class SimpleXmlSerializerSectionHandler : IConfigurationSectionHandler
    {
        /// <summary>
        /// Create the config section object.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="configContext"></param>
        /// <param name="section"></param>
        /// <returns></returns>
        public object Create(object parent, object configContext, XmlNode section)
        {
            // Get the type attribute.
            string typeName = section.Attributes["type"].Value;
            // Type.GetType returns null for an unresolved name instead of throwing; a missing
            // "type" attribute throws NullReferenceException one line earlier.
            Type t = Type.GetType(typeName);

            // Get the serializer for the settings; their root element is the section's own element.
            XmlSerializer s = new XmlSerializer(t, new XmlRootAttribute(section.Name));

            // Deserialize.
            return s.Deserialize(new XmlNodeReader(section));
        }
    }
}
