/*
 * Holds one configuration entry, a required key name and an optional current flag, which the
 * second constructor sets through the element's indexer.
 */
using System.Configuration;

namespace lanrovel
{
    public class AppServerElement : ConfigurationElement
    {
        public AppServerElement()
        { }

        public AppServerElement(string name, bool current)
        {
            this["name"] = name;
            this["current"] = current;
        }

        /// <summary>
        /// Name has no setter, so only the constructor or loaded configuration supplies it.
        /// </summary>
        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return (string)this["name"]; }
        }


        [ConfigurationProperty("current", IsRequired = false)]
        public bool Current
        {
            get { return (bool)this["current"]; }
            set { this["current"] = value; }
        }
    }
}
