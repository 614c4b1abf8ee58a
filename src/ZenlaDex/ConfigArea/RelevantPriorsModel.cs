/*
 * Loads, saves and clears relevancy-rule preferences for one entity through a PreferencesAgent
 * pointed at the UserAdminWebService address. Retrieve fetches the stored XML, takes the level
 * name into RelevancyRulesFrom, narrows RelevancyRulesData to the RelevantPriorRules element, and
 * then raises PriorsDataReceived. Save, Clear and ClearAll each send the current
 * RelevancyRulesData with EntityID and the given child list, so callers set those properties
 * first. GetEnumeratedList builds a pipe-separated option string for a value type.
 */
using System;
using System.Collections;
using System.Text;
using System.Xml;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea {
    /// <summary>
    /// This class provides the interface used to manage relevant prior preference rules
    /// </summary>
    class RelevantPriorsModel : BaseModel {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.RelevantPriorsModel");

        public delegate void PriorsDataReceivedHandler(object sender, EventArgs e);

        public event EventHandler PriorsDataReceived;

        public RelevantPriorsModel(string entityID) {
            EntityID = entityID;
        }

        public bool Initialize() {
            return true;
        }


        public string RelevancyRulesData { get; set; }


        public string RelevancyRulesFrom { get; private set; }


        public object CurrentDataRow { private get; set; }

        /// <summary>
        /// True only when CurrentDataRow is a RoleData.RoleRow; a null row gives false.
        /// </summary>
        public bool IsRole {
            get { return CurrentDataRow is RoleData.RoleRow; }
        }

        public string EntityID { get; set; }


        /// <summary>
        /// Returns null when no application configuration is loaded, and that null becomes the
        /// LocationUri of every agent created below.
        /// </summary>
        public Uri AdminServiceUrl {
            get {
                return ApplicationConfiguration.Current != null ?
                                                                    ApplicationConfiguration.Current.GetUri("UserAdminWebService") : null;
            }
        }

        public void Retrieve() {
            var pref = new PreferencesAgent(PreferenceTypes.RelevancyRules) { LocationUri = AdminServiceUrl };
            var servicerUrl = ApplicationConfiguration.GetServiceUri("UserAdminWebService");
            log.Debug("PreferencesAgent created");
            pref.GetPreferences(EntityID, false);
            log.Debug("Preferences retrieved");
            RelevancyRulesData = pref.PreferenceData;
            var xmlRuleData = new XmlDocument();
            // Null or empty data leaves the document empty, so both XPath lookups below return
            // null.
            if (!String.IsNullOrEmpty(RelevancyRulesData)) {
                xmlRuleData.LoadXml(RelevancyRulesData);

            }

            log.Debug("Xml document created");
            var node = xmlRuleData.SelectSingleNode("//item/@levelName");
            if (node == null) {
                // Without a levelName attribute the name comes from EntityID: if the first comma
                // sits past index 3, the text from index 3 up to that comma is used, e.g.
                // "cn=Radiology,ou=x" gives "Radiology"; otherwise the whole EntityID is kept,
                // even if null.
                if (EntityID != null && EntityID.IndexOf(",", StringComparison.Ordinal) > 3) {
                    RelevancyRulesFrom = EntityID.Substring(3, EntityID.IndexOf(",", StringComparison.Ordinal) - 3);
                } else {
                    RelevancyRulesFrom = EntityID;
                }
            } else {
                RelevancyRulesFrom = node.Value;

            }
            log.Debug("levelName retrieved");
            node = xmlRuleData.SelectSingleNode("//item/RelevantPriorRules");
            // Replaces the fetched data with only the RelevantPriorRules element, or an empty
            // string if it is absent, so a later Save sends this narrowed form.
            RelevancyRulesData = node == null ? "" : node.OuterXml;
            log.Debug("Firing data retrieved event");
            if (PriorsDataReceived != null) {
                // Subscribers receive null event arguments.
                PriorsDataReceived(this, null);
            }
        }

        public void Save(ArrayList childDNs) {
            var pref = new PreferencesAgent(PreferenceTypes.RelevancyRules) { LocationUri = AdminServiceUrl };
            log.Debug("PreferencesAgent created");
            pref.PreferenceData = RelevancyRulesData;
            pref.SetPreferences(EntityID, childDNs);
        }

        public void Clear(ArrayList childDNs) {
            var pref = new PreferencesAgent(PreferenceTypes.RelevancyRules) { LocationUri = AdminServiceUrl};
            log.Debug("PreferencesAgent created");
            pref.PreferenceData = RelevancyRulesData;
            pref.ClearPreferences(EntityID, childDNs);
        }

        public void ClearAll(ArrayList childDNs) {
            var pref = new PreferencesAgent(PreferenceTypes.RelevancyRules) { LocationUri = AdminServiceUrl};
            log.Debug("PreferencesAgent created");
            pref.PreferenceData = RelevancyRulesData;
            pref.ClearAllPreferences(EntityID, childDNs);
        }

        /// <summary>
        /// Starts with the localized "any" label, then adds each item after a '|', e.g.
        /// "Any|CT|MR"; with no items only the label is returned.
        /// </summary>
        public string GetEnumeratedList(EnumeratedValueType type) {
            var agent = new EnumeratedValuesAgent(StaticDataCache.Instance, type);
            var sb = new StringBuilder();
            sb.Append(LR.GetString(type.AnyLabel));
            foreach (string item in agent.GetData()) {
                sb.Append('|');
                sb.Append(item);
            }
            return sb.ToString();
        }
    }
}
