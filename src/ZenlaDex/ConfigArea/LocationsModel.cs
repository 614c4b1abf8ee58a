/*
 * Keeps the locations a role or user may use and moves that choice between two web services.
 * Retrieve fills Locations from the network management service and raises LocationsRetrieved. It
 * then reads the saved preference XML for EntityKey, rebuilds EnabledLocations from it and raises
 * PreferencesRetrieved. Update and Remove change EnabledLocations in memory only, and Save writes
 * it back as preference XML, so EntityKey must be set before Retrieve or Save.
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
    /// <summary>
    /// The search or transmit locations of a role or user for the locations controller: all
    /// locations from the network management service, the enabled ones from the preferences.
    /// </summary>
    public class LocationsModel : BaseModel, ILocationsModel
    {
        private readonly LocationType locationType;

        public LocationsModel(LocationType type)
        {
            locationType = type;
            // Both lists start empty, so views bound before Retrieve see no rows rather than null.
            Locations = new List<ISearchLocation>();
            EnabledLocations = new List<ISearchLocation>();
        }

        public event EventHandler PreferencesRetrieved;
        public event EventHandler LocationsRetrieved;

        public List<ISearchLocation> Locations { get; private set; }

        public List<ISearchLocation> EnabledLocations { get; private set; }

        public IPreferenceType PreferenceType
        {
            // Only Search maps to the search preference; any other LocationType value picks the
            // transmit one.
            get { return locationType == LocationType.Search ? PreferenceTypes.SearchLocations : PreferenceTypes.TransmitLocations; }
        }

        public string EntityKey { get; set; }

        /// <summary>
        /// Enables the location, or keeps its changed constraint when it is enabled already.
        /// </summary>
        public void Update(ISearchLocation location)
        {
            // Matching is by LocationKey, so adding a location twice leaves a single entry, and
            // the instance already in the list stays there.
            if (!EnabledLocations.Any(l => l.LocationKey == location.LocationKey))
            {
                EnabledLocations.Add(location);
            }
        }

        public void Remove(ISearchLocation location)
        {
            // Removes every entry with that key; a location that is not enabled leaves the list
            // unchanged.
            EnabledLocations.RemoveAll(l => l.LocationKey == location.LocationKey);
        }

        public void Save(ArrayList childDNs)
        {
            var agent = new PreferencesAgent(PreferenceType) { LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService") };
            // Null text values become empty attributes; of all these attributes, Retrieve reads
            // back only aeRef and isConstrained.
            agent.PreferenceData = new XElement("Locations", EnabledLocations.Select(l => new XElement("Location",
                new XAttribute("aeRef", l.AeRef), new XAttribute("aeTitle", l.AeTitle ?? ""), new XAttribute("alias", l.Alias ?? ""),
                new XAttribute("clusterID", l.ClusterID ?? ""), new XAttribute("serviceRef", l.ServiceRef),
                new XAttribute("isConstrained", l.IsConstrained), new XAttribute("isInCluster", l.IsInCluster),
                new XAttribute("isLinked", l.IsLinked)))).ToString();
            agent.SetPreferences(EntityKey, childDNs);
        }

        public void Retrieve()
        {
            var locationAgent = new SearchTransmitLocationAgent { LocationUri = ApplicationConfiguration.Current.GetUri("NetworkManagementWebService") };
            locationAgent.GetLocations();
            // Replaces the list object, so a reference taken earlier to Locations no longer
            // follows this property.
            Locations = locationType == LocationType.Search ? locationAgent.SearchLocations : locationAgent.TransmitLocations;
            // Raised before the preferences are read, so handlers see the new Locations while
            // EnabledLocations still holds the previous entries.
            if (LocationsRetrieved != null)
            {
                LocationsRetrieved(this, null);
            }

            var agent = new PreferencesAgent(PreferenceType) { LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService") };
            agent.GetPreferences(EntityKey, false);
            EnabledLocations = new List<ISearchLocation>();
            if (!string.IsNullOrEmpty(agent.PreferenceData))
            {
                foreach (XElement saved in XElement.Parse(agent.PreferenceData).Descendants("Location"))
                {
                    // Saved entries are matched to the fresh Locations by aeRef, and the enabled
                    // entry is that same object, so setting IsConstrained here also changes it in
                    // Locations; a saved location the service no longer offers is dropped.
                    ISearchLocation location = Locations.FirstOrDefault(l => l.AeRef == (long?)saved.Attribute("aeRef"));
                    if (location != null)
                    {
                        // A missing isConstrained attribute counts as false.
                        location.IsConstrained = (bool?)saved.Attribute("isConstrained") ?? false;
                        EnabledLocations.Add(location);
                    }
                }
            }
            if (PreferencesRetrieved != null)
            {
                PreferencesRetrieved(this, null);
            }
        }
    }
}
