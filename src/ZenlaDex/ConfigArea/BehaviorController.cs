/*
 * Holds a set of worklist behaviour flags and a controller that loads, edits and stores behaviour
 * settings as one preference per entity, through a PreferencesAgent. Initialize must run first: it
 * creates the agent, points it at the "UserAdminWebService" address and builds a BehaviorView
 * bound to a default configuration. Retrieve fetches the "BehaviorPreferences" data for EntityKey
 * and rebinds the view, and DiscardChanges simply calls it. ValidateAndSave serializes the view's
 * settings and writes them only when they differ from the serialized form of the agent's cached
 * data. If the write fails, the cached data is put back.
 */
#region Using ...
using System;
using System.Collections;
using System.IO;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Reporting;
using ZenlaDex.LanguageResources;
using System.Windows.Forms;
using System.Xml;
using log4net;
#endregion

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Defines the structure of the worklist behavior options.
    /// </summary>
    public class ConfigurationOptions
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ConfigurationOptions()
        {
            // These three options start as true. Every other flag keeps the bool default of false.
            PopReportRemark = true;
            WordViewWeb = true;
            SyncOnce = true;
        }

        /// <summary>
        /// Web.
        /// </summary>
        public bool WordViewWeb { get; set; }
        /// <summary>
        /// Print.
        /// </summary>
        public bool WordViewPrint { get; set; }
        /// <summary>
        /// Assign to reporting radiologist.
        /// </summary>
        public bool AssignToReportingRadiologist { get; set; }
        /// <summary>
        /// Pop report remark.
        /// </summary>
        public bool PopReportRemark { get; set; }
        /// <summary>
        /// Insert report remark at top of new remark on send back.
        /// </summary>
        public bool ReportRemarkOnSendBack { get; set; }
        /// <summary>
        /// Insert new addendum above existing previous addendum.
        /// </summary>
        public bool InsertAddendumAbovePreviousAddendum { get; set; }
        /// <summary>
        /// Insert addendum status line at top of new Addendum.
        /// </summary>
        public bool InsertAddendumStatusLineAtTop { get; set; }
        /// <summary>
        /// Never
        /// </summary>
        public bool SyncNever { get; set; }
        /// <summary>
        /// Logon
        /// </summary>
        public bool SyncAtLogon { get; set; }
        /// <summary>
        /// Once
        /// </summary>
        public bool SyncOnce { get; set; }
    }

    public class BehaviorController : BaseConfigController
    {
        [ThrowableCallWrapperMethodAttribute]
        private delegate bool DelegateViewInitialize();
        /// <summary>
        /// Created in Initialize. Its PreferenceData holds the last XML read or saved, and
        /// SelectionsChanged treats that XML as the stored state.
        /// </summary>
        private ZenlaDex.ConfigArea.ServiceAgents.PreferencesAgent agent;
        /// <summary>
        /// A local copy that is rebuilt after each retrieve and save. Save reads the view's own
        /// Configuration, not this field.
        /// </summary>
        private BehaviorConfiguration configuration;
        private BehaviorView behaviorView;
        private static readonly ILog log = LogManager.GetLogger(typeof(BehaviorController));
        /// <summary>
        /// Write-only key for the preference. It must be set before Retrieve or ValidateAndSave,
        /// because both pass it to the agent.
        /// </summary>
        private string entityKey;
        /// <summary>
        /// Passed unchanged to SetPreferences on each save that actually writes.
        /// </summary>
        private ArrayList childDNs;
        private ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();

        /// <summary>
        /// Reading this property reparses the agent's data and serializes two configurations each
        /// time; nothing is cached.
        /// </summary>
        public bool IsDirty
        {
            get { return SelectionsChanged(); }
        }

        public string EntityKey
        {
            set { this.entityKey = value; }
        }

        public ArrayList ChildDNs
        {
            set { childDNs = value; }
            get { return childDNs; }
        }

        public override bool Initialize()
        {
            // Gives the view a default configuration to show before any Retrieve.
            configuration = BehaviorConfiguration.Create();

            agent = new PreferencesAgent(PreferenceTypes.Reporting);
            agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");

            // This check runs after the agent is created, so a failure here leaves the agent set
            // but no view.
            if (ComponentContainer == null)
            {
                throw new NullReferenceException("Controllers ComponentContainer is null");
            }

            behaviorView = new BehaviorView();
            behaviorView.Parent = ComponentContainer;
            behaviorView.Dock = DockStyle.Fill;

            // set data for the view

            behaviorView.Configuration = configuration;

            // Setup the areaView in this view so that it can fill itself with the necessary user controls
            return behaviorView.Initialize();
        }

        public void Retrieve()
        {
            try
            {

                // The agent keeps the fetched XML in PreferenceData. A failure in the fetch or the
                // parse is only logged, and the view keeps showing its previous configuration.
                agent.GetPreferences(entityKey, "BehaviorPreferences", false);
                configuration = BehaviorConfiguration.Create(agent.PreferenceData);
                behaviorView.Configuration = configuration;
                behaviorView.Refresh();
            }
            catch (Exception e)
            {
                log.Error("Retrieve(): Unable to retrieve worklist behaviour settings for " + entityKey, e);
            }

        }

        public override void DiscardChanges()
        {
            // Reloads from the service rather than from the agent's cache, so the stored settings
            // replace unsaved edits in the view.
            Retrieve();
        }

        private bool Save()
        {
            // Serialized before the try block. A serialization failure is logged inside
            // SerializeConfiguration and yields "".
            string configXml = SerializeConfiguration(behaviorView.Configuration);
            // Kept so the agent's cache can be rolled back. Without the rollback,
            // SelectionsChanged would treat the unsaved XML as stored and report no changes.
            string previousData = agent.PreferenceData;
            try
            {
                // When nothing differs, no call is made and Save returns true.
                if (SelectionsChanged())
                {
                    agent.PreferenceData = configXml;
                    // This overload reports a failed save by returning false, not by throwing.
                    if (!agent.SetPreferences(entityKey, "BehaviorPreferences", childDNs))
                    {
                        agent.PreferenceData = previousData;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                // Restores the cache on any exception from the write path, keeping it in line with
                // what is stored.
                agent.PreferenceData = previousData;
                log.Error("Save(): Unable to save reporting (" + configXml + ") settings for " + entityKey, e);
                return false;
            }
            return true;


        }

        /// <summary>
        /// Writes four sibling elements with no enclosing root, so the result is a fragment such as
        /// "&lt;studyHasAReport&gt;…&lt;/studyHasAReport&gt;&lt;studyHasNoReport&gt;…&lt;/studyHasNoReport&gt;…".
        /// Each element holds that option's ToString text. Only these four options take part in
        /// saving and in change detection.
        /// </summary>
        private string SerializeConfiguration(BehaviorConfiguration config)
        {

            string studyHasReportChecked = config.StudyHasReportOption.ToString();
            string studyHasNoReportChecked = config.StudyHasNoReportOption.ToString();
            string noScanOrQandAChecked = config.NoScanOrQandAOption.ToString();
            string defaultStudyLockLocked = config.DefaultStudyLockLocked.ToString();
            string sConfigXML = "";

            StringWriter stringWriter = null;
            try
            {
                stringWriter = new StringWriter();
                XmlTextWriter xml = new XmlTextWriter(stringWriter);

                xml.WriteStartElement("studyHasAReport");
                xml.WriteString(studyHasReportChecked);
                xml.WriteEndElement();

                xml.WriteStartElement("studyHasNoReport");
                xml.WriteString(studyHasNoReportChecked);
                xml.WriteEndElement();

                xml.WriteStartElement("noScanOrQA");
                xml.WriteString(noScanOrQandAChecked);
                xml.WriteEndElement();

                xml.WriteStartElement("defaultStudyLockLocked");
                xml.WriteString(defaultStudyLockLocked);
                xml.WriteEndElement();

                sConfigXML = stringWriter.ToString();
            }
            catch (Exception e)
            {
                // sConfigXML is assigned only after all four elements are written, so any
                // exception makes the method return "".
                ExceptionLogger.LogException(e, "SerializeConfiguration(): could not serialize behaviour config", true, true);
            }
            finally
            {
                if (null != stringWriter)
                {
                    stringWriter.Close();
                }
            }

            return sConfigXML;
        }

        private bool SelectionsChanged()
        {
            // Runs the stored XML through Create and the same serializer, so both sides are
            // compared as text in one format. For example, a difference in any of the four
            // elements gives true. If both serializations fail, both strings are "" and the result
            // is false.
            BehaviorConfiguration cfg = BehaviorConfiguration.Create(agent.PreferenceData);
            string savedCfg = SerializeConfiguration(cfg);
            string current = SerializeConfiguration(behaviorView.Configuration);

            if (savedCfg != current)
            {
                return true;
            }

            return false;
        }

        public override bool ValidateAndSave()
        {
            bool saved = Save();
            // Rebuilt from the agent's data, which holds the new XML only if the save went
            // through; a failed save is logged and reported as false.
            configuration = BehaviorConfiguration.Create(agent.PreferenceData);
            return saved;

        }


    }
}
