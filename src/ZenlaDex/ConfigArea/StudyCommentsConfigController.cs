using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Controller of the study comments preferences among the preference details: reads the
    /// study comments configuration (the StudyCommentsConfig key: PlayReviewClips,
    /// ReviewClipSeconds) of the entity being configured into its view and saves it when changed.
    /// </summary>
    public class StudyCommentsConfigController : BaseConfigController
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.StudyCommentsConfigController");

        private string entityKey;
        private PreferencesAgent agent;
        private StudyCommentsConfigView view;
        private string saved;

        /// <summary>
        /// The DNs of the roles and users below the one being configured.
        /// </summary>
        public ArrayList ChildDNs { get; set; }

        /// <summary>
        /// True when the view differs from the configuration read last (false before any read).
        /// </summary>
        public bool IsDirty
        {
            get { return view != null && saved != null && Serialize(view.PlayReviewClips, view.ReviewClipSeconds) != saved; }
        }

        public string EntityKey
        {
            set { entityKey = value; }
        }

        /// <summary>
        /// The study comments configuration read last, as its preference XML.
        /// </summary>
        public string PreferenceData { get; private set; }

        public override bool Initialize()
        {
            agent = new PreferencesAgent(PreferenceTypes.StudyCommentsConfig);
            agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
            view = new StudyCommentsConfigView();
            view.Parent = ComponentContainer;
            view.Dock = DockStyle.Fill;
            return true;
        }

        public override void ShutDown()
        {
            base.ShutDown();
            if (view != null)
                view.ShutDown();
            view = null;
        }

        /// <summary>
        /// Without a stored configuration, clips are played and last one second (the text area's
        /// defaults).
        /// </summary>
        public void Retrieve()
        {
            try
            {
                agent.GetPreferences(entityKey, false);
                PreferenceData = agent.PreferenceData;
                XElement config = XElement.Parse("<main>" + PreferenceData + "</main>").Descendants(UserPreferences.VoiceClips).FirstOrDefault();
                XElement play = config == null ? null : config.Element(UserPreferences.PlayReviewClips);
                XElement seconds = config == null ? null : config.Element(UserPreferences.ReviewClipSeconds);
                view.PlayReviewClips = play == null || Convert.ToBoolean(play.Value);
                view.ReviewClipSeconds = seconds == null ? 1 : Convert.ToDouble(seconds.Value);
                saved = Serialize(view.PlayReviewClips, view.ReviewClipSeconds);
            }
            catch (Exception e)
            {
                log.Error("Retrieve(): Unable to retrieve study comments settings for " + entityKey, e);
            }
        }

        public override void DiscardChanges()
        {
            Retrieve();
        }

        /// <summary>
        /// Saves the configuration when it differs from the one read; a failure is logged and
        /// reported as false.
        /// </summary>
        public override bool ValidateAndSave()
        {
            if (!IsDirty)
                return true;
            string xml = Serialize(view.PlayReviewClips, view.ReviewClipSeconds);
            agent.PreferenceData = xml;
            if (!agent.SetPreferences(entityKey, UserPreferences.VoiceClips, ChildDNs))
            {
                log.Error("ValidateAndSave(): Unable to save study comments settings (" + xml + ") for " + entityKey);
                return false;
            }
            saved = xml;
            return true;
        }

        private static string Serialize(bool playReviewClips, double reviewClipSeconds)
        {
            return new XElement(UserPreferences.PlayReviewClips, playReviewClips.ToString()).ToString() + new XElement(UserPreferences.ReviewClipSeconds, reviewClipSeconds.ToString());
        }
    }
}
