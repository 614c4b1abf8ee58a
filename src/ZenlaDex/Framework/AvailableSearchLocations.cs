/*
 * Fetches the search locations from a network management service and keeps them in two lookup
 * tables, one from AeRef to AeTitle and one from AeTitle to AeRef. The shared instance comes from
 * Current, which builds it under a lock. The constructor loads at once. A load failure is logged
 * and leaves the instance unloaded, so the next Current access builds and loads a fresh one. After
 * a successful load the tables are only read.
 */
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using log4net;
using System;
using System.Collections;

namespace ZenlaDex.Framework
{
    /// <summary>
    ///  Provides access to available search locations that can be queried by the IP/IA (main/other) -
    ///  cached from previous messaging
    /// </summary>
    public class AvailableSearchLocations
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object sync = new object();
        readonly INetworkManagementService networkManagementWebService;
        readonly Hashtable aeRefToAeTitleMap;
        readonly Hashtable aeTitleToAeRefMap;
        /// <summary>
        /// Starts as an empty data set, so GetAvailableSearchLocations still returns this empty set
        /// when the service call throws before the assignment.
        /// </summary>
        private SearchLocationsData locations = new SearchLocationsData();
        /// <summary>
        /// Created lazily by Current. An instance whose load failed is replaced on the next
        /// access to Current.
        /// </summary>
        private static AvailableSearchLocations current;
        /// <summary>
        /// Set only after every row has been added to both tables; Current uses it to decide
        /// whether to rebuild.
        /// </summary>
        private bool loaded;

        internal AvailableSearchLocations(INetworkManagementService networkManagementService)
        {
            if (networkManagementService == null)
            {
                throw new System.ArgumentNullException("networkManagementService");
            }

            networkManagementWebService = networkManagementService;
            aeRefToAeTitleMap = new Hashtable();
            aeTitleToAeRefMap = new Hashtable();

            LoadSearchLocations();
        }

        public static AvailableSearchLocations Current
        {
            get
            {
                lock (sync)
                {
                    // While loads keep failing, each access builds a new instance and calls the
                    // service again. That call runs inside the lock, so other callers wait for it.
                    if (current == null || !current.loaded)
                    {
                        current = new AvailableSearchLocations(new NetworkManagementService());
                    }

                    return current;
                }
            }
        }

        /// <summary>
        /// Populates hashtables with available search locations
        /// </summary>
        private void LoadSearchLocations()
        {
            log.Debug("LoadSearchLocations: top of method");
            try
            {
                log.Debug("LoadSearchLocations: about to call GetAvailableSearchLocations()");
                locations = networkManagementWebService.GetAvailableSearchLocations();

                foreach (SearchLocationData dataRow in locations.Sources)
                {
                    // Hashtable.Add throws on a repeated key. Two rows with the same AeRef or the
                    // same AeTitle therefore end the load in the catch below, with loaded still
                    // false.
                    aeRefToAeTitleMap.Add(dataRow.AeRef, dataRow.AeTitle);
                    aeTitleToAeRefMap.Add(dataRow.AeTitle, dataRow.AeRef);
                }
                loaded = true;
            }
            catch (Exception exception)
            {
                log.Error("LoadSearchLocations: The following error occured while getting available search locations - " + exception.Message);
                ExceptionLogger.LogException(exception, true);
            }
        }

        /// <summary>
        /// Returns available search locations
        /// </summary>
        /// <returns><see cref="SearchLocationsData"/></returns>
        public SearchLocationsData GetAvailableSearchLocations()
        {
            return locations;
        }

        public string getAETitle(long aeRef)
        {
            if (aeRefToAeTitleMap.ContainsKey(aeRef))
            {
                string aeTitle = (string)aeRefToAeTitleMap[aeRef];
                return aeTitle;
            }
            // An unknown ref gives an empty string rather than an error, unlike getAERef.
            return string.Empty;
        }

        public long getAERef(string aeTitle)
        {
            if (aeTitle != null)
            {
                if (aeTitleToAeRefMap.ContainsKey(aeTitle))
                {
                    long aeRef = (long)aeTitleToAeRefMap[aeTitle];
                    return aeRef;
                }
            }

            // Reached for a null title as well as for an unknown one.
            throw new ArgumentOutOfRangeException("aeTitle", aeTitle, "AE Title is not known as a search location");
        }
    }
}
