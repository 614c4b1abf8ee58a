using System;
using System.Collections;
using System.Xml;
using System.Xml.Serialization;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

using log4net;

namespace ZenlaDex.Enterprise
{
    #region Class EnterpriseUtilities
    /// <summary>
    /// A single shared instance keeps the search locations taken from preferences, plus the fixed
    /// SYSTEM entry that is used as the fallback.
    /// </summary>
    public class EnterpriseUtilities
    {
        #region Constants

        /// <summary>
        /// The enterprise ae ref.
        /// </summary>
        public const Int64 ENTERPRISE_AE_REF = -2;

        /// <summary>
        /// The system ae ref.
        /// </summary>
        public const Int64 SYSTEM_AE_REF = 0;

        #endregion

        #region Fields

        /// <summary>
        /// The current.
        /// </summary>
        private static EnterpriseUtilities current = new EnterpriseUtilities();

        /// <summary>
        /// The enterprise search locations.
        /// </summary>
        private ArrayList enterpriseSearchLocations;

        /// <summary>
        /// The log.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.EnterpriseUtilities");

        /// <summary>
        /// The system global ae id.
        /// </summary>
        private GlobalAeId systemGlobalAeId;

        /// <summary>
        /// The is enterprise configured.
        /// </summary>
        private bool isEnterpriseConfigured = false;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// The static constructor runs before Current is first used, so systemGlobalAeId is always
        /// set before any lookup adds it to a list.
        /// </summary>
        static EnterpriseUtilities()
        {
            current.InitializeSystemGlobalAeId();
        }

        private EnterpriseUtilities()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets Current.
        /// </summary>
        public static EnterpriseUtilities Current { get { return current; } }

        /// <summary>
        /// Gets a value indicating whether IsEnterpriseConfigured.
        /// </summary>
        public static bool IsEnterpriseConfigured { get { return current.isEnterpriseConfigured; } }

        /// <summary>
        /// Gets EnterpriseSearchLocations.
        /// </summary>
        public ArrayList EnterpriseSearchLocations { get { return this.enterpriseSearchLocations; } }

        #endregion

        #region Methods

        /// <summary>
        /// The refresh enterprise search locations from preferences.
        /// </summary>
        public static void RefreshEnterpriseSearchLocationsFromPreferences()
        {
            // EnterpriseSearchLocations stays null until this has run once. Each call replaces the
            // whole list.
            current.enterpriseSearchLocations = GetEnterpriseSearchLocationsFromPreferences();
        }

        /// <summary>
        /// The get enterprise search locations from preferences.
        /// </summary>
        /// <returns>A collection containing the search locations configured in the user's preferences.</returns>
        private static ArrayList GetEnterpriseSearchLocationsFromPreferences()
        {
            // The returned list always holds at least one entry: SYSTEM is added when the
            // preferences don't include it, and on any exception the list becomes just SYSTEM.
            ArrayList searchLocations = new ArrayList();
            ArrayList availableSearchLocations = new ArrayList();
            bool containsSystemLocation = false;

            try
            {
                XmlNode virtualSearchLocationsNode = UserPreferences.Get("zenlaDex-PreferencesImpaxVirtualSearchLocations", "VirtualSearchLocations", false);

                AvailableSearchLocations availableSearchLocationsFromGateway = AvailableSearchLocations.Current;
                SearchLocationsData availableSearchLocationsFromGatewayUpdated = availableSearchLocationsFromGateway.GetAvailableSearchLocations();

                if (availableSearchLocationsFromGatewayUpdated.Sources != null)
                {
                    foreach (SearchLocationData availableSearchLocation in availableSearchLocationsFromGatewayUpdated.Sources)
                    {
                        // A gateway location is offered only if it is linked, unless the site
                        // allows non-linked stations. Only the AeRef is kept, for the Contains
                        // check below.
                        if (availableSearchLocation.IsLinked || ApplicationConfiguration.Current.SiteInformation.AllowNonLinkedEnterpriseStations)
                            availableSearchLocations.Add(availableSearchLocation.AeRef);
                    }
                }

                if (virtualSearchLocationsNode == null)
                {
                    log.Debug("GetEnterpriseSearchLocations(): could not load enterprise search locations from user preferences. Returning 'SYSTEM'.");
                    current.isEnterpriseConfigured = false;
                }
                else
                {
                    // Only locations under the virtual location with ref -2, which equals
                    // ENTERPRISE_AE_REF, are read.
                    XmlNodeList searchLocationNodes = virtualSearchLocationsNode.SelectNodes("VirtualLocations/VirtualLocation[VirtualLocationRef=-2]/Location");

                    if (searchLocationNodes != null)
                    {
                        if (searchLocationNodes.Count > 0)
                        {
                            foreach (XmlNode searchLocationNode in searchLocationNodes)
                            {
                                GlobalAeId searchLocation = new GlobalAeId();

                                foreach (XmlAttribute attribute in searchLocationNode.Attributes)
                                {
                                    // Attribute names are matched case-insensitively, so aeRef,
                                    // AEREF and so on all work. Unknown attributes are ignored,
                                    // and a non-numeric AeRef throws into the catch below.
                                    switch (attribute.Name.ToUpper())
                                    {
                                        case "AEREF":
                                            searchLocation.AeRef = Convert.ToInt64(attribute.Value);
                                            break;

                                        case "AETITLE":
                                            searchLocation.AeTitle = attribute.Value;
                                            break;

                                        case "CLUSTERID":
                                            // Crucially, the case of clusterId is different between local and enterprise station selector so uppercase
                                            searchLocation.ClusterId = attribute.Value;
                                            break;
                                    }
                                }


                                // If we have SYSTEM defined, we need to make sure we use the locale cluster ID
                                if (searchLocation.AeRef == SYSTEM_AE_REF)
                                {
                                    searchLocation.ClusterId = current.systemGlobalAeId.ClusterId;
                                    containsSystemLocation = true;
                                }

                                // A configured location is kept only if the gateway currently
                                // offers it. SYSTEM (ref 0) is always kept.
                                if (availableSearchLocations.Contains(searchLocation.AeRef) || searchLocation.AeRef == SYSTEM_AE_REF)
                                {
                                    searchLocations.Add(searchLocation);
                                }
                            }

                            // IPOC 28-11-2016 AW3.0 no dependency on 3-way virtual config, not used anymore in workflow
                            current.isEnterpriseConfigured = false;
                        }
                        else
                        {
                            log.Debug("GetEnterpriseSearchLocations(): no locations defined for enterprise in user preferences. Returning 'SYSTEM'.");
                            current.isEnterpriseConfigured = false;
                        }
                    }
                }

                // When SYSTEM came from preferences, that entry is kept with the local cluster ID, so the shared
                // instance is not added a second time.
                if (!(containsSystemLocation))
                {
                    searchLocations.Add(current.systemGlobalAeId);
                }

                //Size checking 
                foreach (GlobalAeId aetLocale in searchLocations)
                {
                    // Enterprise counts as configured only when some kept location differs from
                    // SYSTEM's AeRef. The flag values set above are overridden here.
                    if (!(aetLocale.AeRef.Equals(current.systemGlobalAeId.AeRef)))
                    {
                        current.isEnterpriseConfigured = true;
                        break;
                    }
                }

            }
            catch (Exception e)
            {
                // Any failure, including a bad number in preferences or an unreachable gateway,
                // resets the list to SYSTEM alone and clears the flag.
                log.Error("GetEnterpriseSearchLocations(): could not get enterprise search locations. Error is: " + e.Message);
                current.isEnterpriseConfigured = false;
                searchLocations.Clear();
                searchLocations.Add(current.systemGlobalAeId);
                return searchLocations;
            }

            return searchLocations;
        }

        /// <summary>
        /// The initialize system global ae id.
        /// </summary>
        private void InitializeSystemGlobalAeId()
        {
            this.systemGlobalAeId = new GlobalAeId();
            this.systemGlobalAeId.AeRef = 0;
            this.systemGlobalAeId.AeTitle = "SYSTEM";
            this.systemGlobalAeId.ClusterId = "LOCALCLUSTER";
        }

        #endregion
    }
    #endregion // Class EnterpriseUtilities
}
