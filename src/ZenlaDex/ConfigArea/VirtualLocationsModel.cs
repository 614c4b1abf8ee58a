/*
 * Tracks a user's virtual search locations as three collections: every known location, the
 * locations saved in the user's preferences, and the saved locations that are enabled for this
 * site's cluster. Retrieve fills the full set from the network management service and adds a
 * synthetic system entry. It then reads the preference XML and rebuilds the saved and enabled
 * sets, each seeded with that system entry. Add and Remove edit the enabled and saved sets
 * together. Save writes the saved set back as preference XML for EntityKey. The two events fire
 * once locations are loaded and once preferences are applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.ConfigArea
{
    public class VirtualLocationsModel : BaseModel
    {
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.SearchLocationsModel");

        /// <summary>
        /// Its string form "0" is the key under which AddSystemLocation stores the system entry and
        /// under which Retrieve looks it up again.
        /// </summary>
        private const long SYSTEM_SERVICE_REF = 0;

        public VirtualLocationsModel()
        {
            Locations = new VirtualSearchLocationCollection("LR_ENTERPRISE", -2);
            EnabledLocations = new VirtualSearchLocationCollection("LR_ENTERPRISE", -2);
            SavedLocations = new VirtualSearchLocationCollection("LR_ENTERPRISE", -2);
        }

        public event EventHandler PreferencesRetrieved;
        public event EventHandler LocationsRetrieved;

        /// <summary>
        /// Removes from both sets, so the location disappears from the enabled view and is left out
        /// of the next Save.
        /// </summary>
        public void Remove(ISearchLocation location)
        {            
            EnabledLocations.Remove(location);
            SavedLocations.Remove(location);
        }

        /// <summary>
        /// Adds to both sets, so the location is enabled at once and is persisted by the next Save.
        /// </summary>
        public void Add(ISearchLocation location)
        {
            EnabledLocations.Add(location);
            SavedLocations.Add(location);
        }

        /// <summary>
        /// Does nothing when EntityKey is null; childDNs is handed to the agent unchanged.
        /// </summary>
        public void Save(ArrayList childDNs)
        {
            if (this.EntityKey != null)
            {
                var preferencesAgent = new PreferencesAgent(PreferenceTypes.VirtualLocations);
                if (EnabledLocations == null)
                {
                    preferencesAgent.PreferenceData = "";
                }
                else
                {
                    // Wraps the saved set's XML in the two root elements that Retrieve later
                    // searches for "Location" descendants.
                    preferencesAgent.PreferenceData = String.Concat("<VirtualSearchLocations><VirtualLocations>", SavedLocations.ToXml(), "</VirtualLocations></VirtualSearchLocations>");
                }
                preferencesAgent.LocationUri = UserAdminServiceUrl;
                preferencesAgent.SetPreferences(this.EntityKey, childDNs);
            }
        }

        /// <summary>
        /// Order matters: GetSearchLocations replaces Locations, AddSystemLocation must follow it,
        /// and only then can the saved and enabled sets be rebuilt, because both index Locations by
        /// the system key.
        /// </summary>
        public void Retrieve()
        {
            GetSearchLocations();
            AddSystemLocation();
            log.Debug("Locations retrieved");
            if (LocationsRetrieved != null)
            {
                LocationsRetrieved(this, null);
            }

            string prefsInfo = GetPreferences();
            // Both sets are rebuilt from scratch, discarding earlier Add and Remove calls; each
            // starts with the system entry taken from Locations.
            EnabledLocations = new VirtualSearchLocationCollection("LR_ENTERPRISE", -2)
                               	{
                               		Locations[SYSTEM_SERVICE_REF.ToString()]
                               	};
	        SavedLocations = new VirtualSearchLocationCollection("LR_ENTERPRISE", -2)
                             {
                             	Locations[SYSTEM_SERVICE_REF.ToString()]
                             };
	        if (!string.IsNullOrEmpty(prefsInfo))
            {
                var prefs = XElement.Parse(prefsInfo);
                // Missing attributes fall back as follows: aeRef and serviceRef become 0,
                // isConstrained and isInCluster become false, and isLinked becomes true, while
                // alias, clusterID and aeTitle stay null. Text that is not numeric or boolean
                // makes Convert throw a FormatException.
                var locs = from loc in prefs.Descendants("Location")
                           let aeRef = (string) loc.Attribute("aeRef") ?? "0"
                           let constrained = (string) loc.Attribute("isConstrained") ?? "false"
                           let inCluster = (string) loc.Attribute("isInCluster") ?? "false"
                           let isLinked = (string) loc.Attribute("isLinked") ?? "true"
                           let serviceRef = (string) loc.Attribute("serviceRef") ?? "0"
                           select new SearchLocation()
                                  	{
                                  		Alias = (string) loc.Attribute("alias"),
                                  		ClusterID = (string) loc.Attribute("clusterID"),
                                  		AeTitle = (string) loc.Attribute("aeTitle"),
                                  		IsConstrained = Convert.ToBoolean(constrained),
                                  		AeRef = Convert.ToInt64(aeRef),
                                  		IsInCluster = Convert.ToBoolean(inCluster),
                                  		IsLinked = Convert.ToBoolean(isLinked),
                                  		ServiceRef = Convert.ToInt64(serviceRef)
                                  	};
                // Every parsed location is saved, whatever its cluster. One is enabled only if its
                // ClusterID equals the site's cluster and its key exists in Locations; the
                // instance taken from Locations is used rather than the parsed copy, and the
                // Contains check keeps it from being added twice.
                foreach (SearchLocation location in locs)
                {
                    SavedLocations.Add(location);
                    if (location.ClusterID == ApplicationConfiguration.Current.SiteInformation.ClusterId)
                    {
                        if (Locations.Contains(location.LocationKey))
                        {
                            if (!EnabledLocations.Contains(Locations[location.LocationKey]))
                            {
                                EnabledLocations.Add(Locations[location.LocationKey]);
                            }
                        }
                    }
                }
            }
            log.Debug("Enabled locations retrieved");
            if (PreferencesRetrieved != null)
            {
                PreferencesRetrieved(this, null);
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply locations without calling the service.
        /// </summary>
        protected virtual void GetSearchLocations()
        {
            var agent = new SearchTransmitLocationAgent {LocationUri = NetworkManagementServiceUrl};
        	agent.GetLocations();
            Locations = agent.VirtualSearchLocations;
            log.Debug("Locations retrieved");
            if (LocationsRetrieved != null)
            {
                LocationsRetrieved(this, null);
            }
        }

        /// <summary>
        /// Returns the raw preference XML for EntityKey; Retrieve treats null or empty as having no
        /// saved locations.
        /// </summary>
        protected virtual string GetPreferences()
        {
            var preferencesAgent = new PreferencesAgent(PreferenceTypes.VirtualLocations) {LocationUri = UserAdminServiceUrl};
        	preferencesAgent.GetPreferences(this.EntityKey);
            log.Debug("Preferences retrieved from agent");
            return preferencesAgent.PreferenceData;
        }

        public VirtualSearchLocationCollection Locations { get; protected set; }

        /// <summary>
        /// Returns null when no application configuration is loaded.
        /// </summary>
        public Uri NetworkManagementServiceUrl
        {
            get
            {
                if (ApplicationConfiguration.Current != null)
                {
                    return ApplicationConfiguration.Current.GetUri("NetworkManagementWebService");
                }
                return null;
            }
        }

        public String EntityKey { get; set; }

        public VirtualSearchLocationCollection EnabledLocations { get; protected set; }

        public VirtualSearchLocationCollection SavedLocations { get; protected set; }

        /// <summary>
        /// Returns null when no application configuration is loaded.
        /// </summary>
        public Uri UserAdminServiceUrl
        {
            get
            {
                if (ApplicationConfiguration.Current != null)
                {
                    return ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                }
                return null;
            }
        }

        /// <summary>
        /// ClusterID is set to the site's cluster, matching the cluster test Retrieve applies to
        /// saved entries. This needs ApplicationConfiguration.Current to be non-null.
        /// </summary>
        private void AddSystemLocation()
        {
            var systemLocation = new SearchLocation
                                 	{
                                 		AeRef = SYSTEM_SERVICE_REF,
                                 		AeTitle = "SYSTEM",
                                 		Alias = "LR_SYSTEM",
                                 		ClusterID = ApplicationConfiguration.Current.SiteInformation.ClusterId,
                                 		IsInCluster = false,
                                 		ServiceRef = SYSTEM_SERVICE_REF
                                 	};
        	Locations.Add(SYSTEM_SERVICE_REF.ToString(), systemLocation);
        }

    }
}
