/*
 * Maps an "appServers" configuration section that holds an authenticationMethod attribute, which
 * defaults to "Basic", and a collection of appServer entries keyed by name. The collection's Add
 * ignores duplicate names, and SetCurrent clears every flag, adds the name if it is missing, and
 * then flags that entry. GetCurrent returns the first flagged name, or null if no entry is
 * flagged.
 */
namespace lanrovel
{
    using System;
    using System.Configuration;

    
    public class AppServersSection : ConfigurationSection
    {
        [ConfigurationProperty("authenticationMethod", DefaultValue = "Basic", IsRequired = false, IsKey = false)]
        public string AuthenticationMethod {
            get { return (string)this["authenticationMethod"]; }
            set { this["authenticationMethod"] = value; }
        }


        /// <summary>
        /// The empty name together with IsDefaultCollection lets the appServer entries sit directly
        /// under the section element instead of inside a nested element.
        /// </summary>
        [ConfigurationProperty("", IsRequired = true, IsDefaultCollection = true)]
        public AppServerElementCollection AppServers
        {
            get { return (AppServerElementCollection) (this[""]); }
        }
    }


    [ConfigurationCollection(typeof(AppServerElement), CollectionType = ConfigurationElementCollectionType.BasicMap, AddItemName = "appServer")]
    public class AppServerElementCollection : ConfigurationElementCollection
    {
        #region implementation

        protected override ConfigurationElement CreateNewElement()
        {
            return new AppServerElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            // Name is the key, so BaseGet and BaseRemove look entries up by name, and two entries
            // with the same name cannot coexist.
            return ((AppServerElement) element).Name;
        }

        #endregion

        public void Add(String name)
        {
            if (Contains(name)) {
                return;
            }

            // The second constructor argument is true only for the first entry added to an empty
            // collection.
            if (Count == 0) {
                BaseAdd(new AppServerElement(name, true));
            } else {
                BaseAdd(new AppServerElement(name, false));
            }

        }

        public void SetCurrent(String name)
        {
            // Clearing every flag first means the named entry is the only one left flagged.
            foreach (AppServerElement appServer in this) {
                appServer.Current = false;
            }

            // Adding first lets SetCurrent take a name that is not yet listed, so BaseGet then
            // finds it.
            Add(name);
            var appServerElement = (AppServerElement)BaseGet(name);
            if (appServerElement != null) {
                appServerElement.Current = true;
            }
        }

        public string GetCurrent()
        {
            foreach (AppServerElement appServer in this) {
                if (appServer.Current) {
                    return appServer.Name;
                }
            }

            return null;
        }

        private Boolean Contains(String name)
        {
            return (BaseGet(name) != null);
        }

        /// <summary>
        /// Removing a name that is not listed does nothing. Removing the flagged entry leaves
        /// GetCurrent returning null.
        /// </summary>
        public void Remove(String name)
        {
            if (Contains(name)) {
                BaseRemove(name);
            }
        }
    }
}
