using System;
using System.Collections;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Controller of the study comments preferences among the preference details: reads the
    /// study comments configuration of the entity being configured. No screen of the client
    /// creates one yet; the preference details controller checks for null before each use.
    /// </summary>
    public class StudyCommentsConfigController : BaseConfigController
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StudyCommentsConfigController");

        private string entityKey;

        /// <summary>
        /// The DNs of the roles and users below the one being configured.
        /// </summary>
        public ArrayList ChildDNs { get; set; }

        /// <summary>
        /// True when there are changes not yet saved.
        /// </summary>
        public bool IsDirty { get; protected set; }

        public string EntityKey
        {
            set { entityKey = value; }
        }

        /// <summary>
        /// The study comments configuration read last, as its preference XML.
        /// </summary>
        public string PreferenceData { get; private set; }

        public void Retrieve()
        {
            try
            {
                PreferencesAgent agent = new PreferencesAgent(PreferenceTypes.StudyCommentsConfig);
                agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                agent.GetPreferences(entityKey, false);
                PreferenceData = agent.PreferenceData;
                IsDirty = false;
            }
            catch (Exception e)
            {
                log.Error("Retrieve(): Unable to retrieve study comments settings for " + entityKey, e);
            }
        }
    }
}
