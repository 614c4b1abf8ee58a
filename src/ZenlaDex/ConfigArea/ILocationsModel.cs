using System.Collections;
using System.Collections.Generic;
using ZenlaDex.ConfigArea.ServiceAgents;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// This is a general interface that supports both SEARCH and TRANSMIT (and VIRTUAL) locations.
    /// These two modes are basically identical in function and require only minor manipulation
    /// to work slightly differently, so a common controller was formed to support both modes.
    /// </summary>
    public interface ILocationsModel
    {
        List<ISearchLocation> Locations { get;}
        List<ISearchLocation> EnabledLocations { get; }
        IPreferenceType PreferenceType { get; }
        string EntityKey { get; set;}

        void Update (ISearchLocation location);
        void Remove (ISearchLocation location);
        /// <summary>
        /// childDNs is passed on to the store with the update, as in the store's update methods.
        /// </summary>
        void Save(ArrayList childDNs);
        void Retrieve();

        //typically called before we relinquish ownership of the controller
        void ShutDown();
		event System.EventHandler PreferencesRetrieved;
		event System.EventHandler LocationsRetrieved;

    }
}
