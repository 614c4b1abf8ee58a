/*
 * Describes the plugin list as XML-serializable data: PluginSettings holds PluginInfo entries
 * written as Plugin elements inside a Plugins element. Its ToString returns that XML through
 * SerializationHelper.
 */
using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

using ZenlaDex.Configuration;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.Plugin
{
    [Serializable]
    public class PluginSettings
    {
        [XmlArray("Plugins"), XmlArrayItem(typeof(PluginInfo), ElementName = "Plugin")]
        public PluginInfo[] Plugins { get; set; }

        public override string ToString()
        {
            return SerializationHelper.ToXml(this);
        }
    }

	[Serializable]
	public class PluginInfo
	{
        /// <summary>
        /// A new entry starts enabled and not default, with every string property null.
        /// </summary>
        public PluginInfo()
        {
            Default = false;
            Name = null;
            Path = null;
            Class = null;
            Type = null;
            Enabled = true;
        }

		[XmlAttribute]
		public bool Default { get; set; }

		[XmlAttribute]
		public string Name { get; set; }

        [XmlAttribute]
        public string Path { get; set; }
		
        [XmlAttribute]
        public string Class { get; set; }
		
        [XmlAttribute]
        public string Type { get; set; }
		
        [XmlAttribute]
        public bool Enabled { get; set; }

        /// <summary>
        /// Unlike the other properties, this one carries no XmlAttribute marker, so it is not
        /// written as an attribute.
        /// </summary>
        public XmlNode Configuration { get; set; }
    }
}
