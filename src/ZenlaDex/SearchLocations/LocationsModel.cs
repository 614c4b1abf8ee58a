/*
 * Loads the search locations allowed for the current cluster from a user-preferences XML element,
 * caches them in a static list shared by every instance, and raises an event with that list and a
 * default selection. The static constructor builds two fixed locations, System and Enterprise,
 * from resource strings and site configuration. Initialize reads the preference element and hands
 * it to GetAvailableSearchLocations. The cache stays until ShutDown or EmptySearchLocations clears
 * it, and the next load then rebuilds it.
 */
namespace ZenlaDex.SearchLocations
{
    using ZenlaDex;
    using System;
    using System.Xml.Linq;
    using System.Linq;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    using System.Collections;
    using System.Collections.Generic;

    public class LocationsModel : BaseModel
    {
        //delegates
        public delegate void AvailableSearchLocationsUpdated(ArrayList availableLocations, ArrayList lastSelected);

        //events
        public event AvailableSearchLocationsUpdated availableSearchLocationsUpdated;

        public const string LocalCDLocation = "LOCAL_CD";
        //variables
        public static AdvancedSearchLocation SystemSearchLocation;
        public static AdvancedSearchLocation EnterpriseSearchLocation;
        /// <summary>
        /// Static, so one load serves all instances; null means not yet loaded, which differs from
        /// an empty list.
        /// </summary>
        private static ArrayList allowedLocations;

        static LocationsModel()
        {
            SystemSearchLocation = new AdvancedSearchLocation();
            SystemSearchLocation.IsSystemLocation = true;
            SystemSearchLocation.Alias = LanguageResources.LR.GetString("LR_SYSTEM");

            // The Enterprise entry takes its cluster from site configuration, read once when the
            // type is first used.
            EnterpriseSearchLocation = new AdvancedSearchLocation {
                IsSystemLocation = false,
                Alias = LanguageResources.LR.GetString("LR_ENTERPRISE"),
                ClusterId = ApplicationConfiguration.Current.SiteInformation.ClusterId,
                AeRef = -2,
                IsLinked = true,
                IsConstrained = false
            };
        }

        #region BaseModel Overridden Methods

        /// <summary>
        /// Clearing the static cache affects every instance, so the next load rebuilds it from XML;
        /// subscribers are dropped as well.
        /// </summary>
        public override void ShutDown()
        {
            allowedLocations = null;
            this.availableSearchLocationsUpdated = null;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// The XML argument is read only while the cache is null; later calls ignore it and
        /// re-raise the event with the cached list. A null argument stores an empty list, so no
        /// later call retries the load until the cache is cleared.
        /// </summary>
        protected void GetAvailableSearchLocations(XContainer allowedLocationsXml)
        {
            try
            {
                List<AdvancedSearchLocation> searchLocationsOnCluster;
                if (allowedLocations == null)
                {
                    ArrayList loadedLocations = new ArrayList();

                    if (allowedLocationsXml != null)
                    {
                        // Only Location elements whose clusterID attribute matches the configured
                        // cluster are kept, searched at any depth below the given container.
                        searchLocationsOnCluster = (from location in allowedLocationsXml.Descendants("Location")
                                                    where (string)location.Attribute("clusterID") == ApplicationConfiguration.Current.SiteInformation.ClusterId
                                                    select new AdvancedSearchLocation {
                                                        // A missing aeRef or serviceRef converts to 0 and
                                                        // missing boolean attributes take the defaults
                                                        // shown. A non-numeric or non-boolean value throws,
                                                        // the exception is logged below, the cache is left
                                                        // null and the event is not raised.
                                                        AeRef = Convert.ToInt64((string)location.Attribute("aeRef")),
                                                        AeTitle = (string)location.Attribute("aeTitle"),
                                                        Alias = (string)location.Attribute("alias"),
                                                        ClusterId = (string)location.Attribute("clusterID"),
                                                        IsConstrained = Convert.ToBoolean((string)location.Attribute("isConstrained") ?? "false"),
                                                        IsInsideCluster = Convert.ToBoolean((string)location.Attribute("isInCluster") ?? "true"),
                                                        IsLinked = Convert.ToBoolean((string)location.Attribute("isLinked") ?? "false"),
                                                        ServiceRef = Convert.ToInt64((string)location.Attribute("serviceRef"))
                                                    }).ToList();

                        loadedLocations.AddRange(searchLocationsOnCluster);
                    }

                    allowedLocations = loadedLocations;
                }
                // The default selection passed to subscribers holds only the System location.
                ArrayList lastSelected = new ArrayList { SystemSearchLocation };

                if (this.availableSearchLocationsUpdated != null)
                {
                    this.availableSearchLocationsUpdated(allowedLocations, lastSelected);
                }
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "GetAvailableSearchLocationsCallback(): ", true);
            }
        }

        /// <summary>
        /// Returns null before the first load or after the cache is cleared.
        /// </summary>
        protected ArrayList GetSearchLocations()
        {
            return allowedLocations;
        }

        protected void EmptySearchLocations()
        {
            allowedLocations = null;
        }
        #endregion
        
        #region Public Methods

        public void Initialize(Uri serviceLocation)
        {
            //read the search locations from the user preferences
            XElement locationsDataTask = UserPreferences.Get("zenlaDex-PreferencesImpaxSearchLocations", "Locations");

            GetAvailableSearchLocations(locationsDataTask);
        }
        #endregion
    }
}
