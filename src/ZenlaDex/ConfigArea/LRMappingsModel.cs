/*
 * Reads, writes and clears the LR mappings preferences of one entity through a PreferencesAgent
 * aimed at the admin web service URL. LRMappingsData is the state shared by the methods: Retrieve
 * fills it, and Save, Clear and ClearAll send whatever it holds at that moment. Each call builds
 * its own agent.
 */
using System;
using System.Collections;
using System.Xml;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The labelling and reporting string mappings (LR mappings) of one role or user: read from
    /// and written to its LRMappings preferences. LRMappingsData holds the LRMappings data set
    /// XML the mappings worker reads.
    /// </summary>
    public class LRMappingsModel : BaseModel
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.LRMappingsModel");

        public LRMappingsModel(string entityID)
        {
            EntityID = entityID;
        }

        public string EntityID { get; set; }

        public string LRMappingsData { get; set; }

        public Uri AdminServiceUrl
        {
            get
            {
                // Without a current application configuration this gives null, and the agent gets
                // a null location.
                return ApplicationConfiguration.Current != null ?
                    ApplicationConfiguration.Current.GetUri("UserAdminWebService") : null;
            }
        }

        public void Retrieve()
        {
            var pref = new PreferencesAgent(PreferenceTypes.LRMappings) { LocationUri = AdminServiceUrl };
            pref.GetPreferences(EntityID, false);
            var preferences = new XmlDocument();
            // An empty or null preference string leaves the document empty, so the select below
            // finds nothing and LRMappingsData becomes "".
            if (!String.IsNullOrEmpty(pref.PreferenceData))
            {
                preferences.LoadXml(pref.PreferenceData);
            }
            // Matches the data set element under an item element at any depth; only the first
            // match is kept.
            XmlNode node = preferences.SelectSingleNode("//item/" + LRMappingsHelper.DG_DATASET_NAME);
            // OuterXml keeps the data set element's own tag, so the stored string is a whole data
            // set document.
            LRMappingsData = node == null ? "" : node.OuterXml;
            log.Debug("Retrieve(): LR mappings of " + EntityID + " read");
        }

        public void Save(ArrayList childDNs)
        {
            var pref = new PreferencesAgent(PreferenceTypes.LRMappings) { LocationUri = AdminServiceUrl };
            pref.PreferenceData = LRMappingsData;
            pref.SetPreferences(EntityID, childDNs);
        }

        public void Clear(ArrayList childDNs)
        {
            var pref = new PreferencesAgent(PreferenceTypes.LRMappings) { LocationUri = AdminServiceUrl };
            pref.PreferenceData = LRMappingsData;
            pref.ClearPreferences(EntityID, childDNs);
        }

        public void ClearAll(ArrayList childDNs)
        {
            var pref = new PreferencesAgent(PreferenceTypes.LRMappings) { LocationUri = AdminServiceUrl };
            pref.PreferenceData = LRMappingsData;
            pref.ClearAllPreferences(EntityID, childDNs);
        }
    }
}
