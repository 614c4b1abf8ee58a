/*
 * Loads the embedded Word preference settings for one entity key from a PreferencesAgent as XML,
 * turns them into a ConfigurationOptions object shown by a ConfigurationOptionsView, and writes
 * them back only when they differ from what was last fetched. Initialize must run first, because
 * it creates the agent, the starting configuration and the view that every other method uses. The
 * agent's PreferenceData string is the shared baseline. Retrieve refreshes it, SelectionsChanged
 * compares the current object against it, and Save replaces it on a successful write or restores
 * it on a failed one. Both sides of every comparison go through the same serializer, so a change
 * counts only when the written-out XML differs.
 */
namespace ZenlaDex.ConfigArea
{
    using System;
    using System.Collections;
    using System.IO;
    using System.Xml;
    using ZenlaDex.ConfigArea.ServiceAgents;
    using ZenlaDex.Framework;
    using log4net;
     
    /// <summary>
    /// Controller for the embedded word configuration options.
    /// </summary>
    public class ConfigurationOptionsController : BaseConfigController
    {
        /// <summary>
        /// Runs the view's Initialize so that an exception there becomes a wrapper result instead
        /// of escaping Initialize.
        /// </summary>
        private readonly ThrowableCallWrapper callWrapper = new ThrowableCallWrapper();

        /// <summary>
        /// Created in Initialize. Its PreferenceData holds the last fetched or saved preference
        /// XML, which SelectionsChanged treats as the unchanged state.
        /// </summary>
        private PreferencesAgent agent;

        /// <summary>
        /// Current settings; Retrieve hands this same instance to the view. It is null only before
        /// Initialize, and while null nothing counts as changed.
        /// </summary>
        private ConfigurationOptions configuration;

        private ConfigurationOptionsView configurationOptionsView;
        /// <summary>
        /// Passed to every get and set call on the agent. It has no default, so it must be set
        /// before Retrieve or Save.
        /// </summary>
        private string entityKey;
        private ArrayList childDNs;

        private static readonly ILog log = LogManager.GetLogger(typeof(ConfigurationOptionsController));

        /// <summary>
        /// Recomputed on each read with one XML parse and two serializations; reading it changes no
        /// state.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return this.SelectionsChanged();
            }
        }

        public string EntityKey
        {
            set { this.entityKey = value; }
        }

        public ArrayList ChildDNs
        {
            get { return this.childDNs; }
            set { this.childDNs = value; }
        }

        private delegate bool DelegateViewInitialize();

        /// <summary>
        /// Creates an agent for reporting preferences at the address configured under
        /// "UserAdminWebService". It builds a starting configuration from whatever data the new
        /// agent holds before any fetch, then creates the view inside ComponentContainer. Returns
        /// true only when the wrapped view Initialize reports Success.
        /// </summary>
        public override bool Initialize()
        {
            this.agent = new PreferencesAgent(PreferenceTypes.Reporting);
            this.agent.LocationUri = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.GetUri("UserAdminWebService");
            this.configuration = DeserializeConfiguration(this.agent.PreferenceData);
            this.configurationOptionsView = new ConfigurationOptionsView();
            this.configurationOptionsView.Parent = ComponentContainer;
            return this.callWrapper.WrapCall(new DelegateViewInitialize(this.configurationOptionsView.Initialize)) == ThrowableCallWrapperResult.Success;
        }

        public void Retrieve()
        {
            log.Debug("Entering Retrieve()");

            try
            {
                // Fetches the "EmbeddedWordPreferences" data for entityKey into
                // agent.PreferenceData. That data becomes the new baseline for change checks
                // before the configuration is rebuilt from it.
                this.agent.GetPreferences(this.entityKey, "EmbeddedWordPreferences", false);
                this.configuration = DeserializeConfiguration(this.agent.PreferenceData);

                this.configurationOptionsView.Configuration = configuration;
                configurationOptionsView.Refresh();
            }
            catch (Exception e)
            {
                // Any failure is only logged and not rethrown. If the fetch itself throws, the
                // previous configuration and view stay as they were.
                log.Error(
                    "Unable to retrieve embedded word preferences settings for " + this.entityKey + ".  Reason: " + e.Message);
            }
        }

        public override void DiscardChanges()
        {
            // Fetching the stored settings again replaces the configuration object, which drops
            // every unsaved edit.
            this.Retrieve();
        }

        /// <summary>
        /// Writes to the service only when the serialised form differs from what was last fetched.
        /// Failures are logged, not rethrown, and false is returned for them.
        /// </summary>
        private bool Save()
        {
            log.Debug("Entering Save()");

            // The XML is built before the try so the same text can appear in the error log. With
            // no configuration the string is empty and SelectionsChanged returns false, so nothing
            // is written and true is returned.
            string xml = this.configuration == null ? string.Empty : SerializeConfiguration(this.configuration);

            try
            {
                if (SelectionsChanged())
                {
                    // Kept so the baseline can be put back. On success PreferenceData keeps the
                    // newly written XML as the baseline.
                    string previousData = this.agent.PreferenceData;
                    this.agent.PreferenceData = xml;

                    // A failed save returns false; the last fetched data is put back so the
                    // unsaved edits still count as changes.
                    if (!this.agent.SetPreferences(this.entityKey, "EmbeddedWordPreferences", childDNs))
                    {
                        this.agent.PreferenceData = previousData;
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                log.Error(
                    "Unable to save reporting (" + xml + ") settings for " + this.entityKey + ".  Reason: " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes each setting as its own element whose text is bool.ToString(), that is "True" or
        /// "False". The word view is a single element in which WordViewWeb wins over WordViewPrint,
        /// and an empty element is written when neither is set. For example, WordViewWeb false with
        /// WordViewPrint true gives "viewEmbeddedWordPrint".
        /// </summary>
        private static string SerializeConfiguration(ConfigurationOptions config)
        {
            log.Debug("Entering SerializeConfiguration()");

            string wordView = string.Empty;

            if (config.WordViewWeb)
            {
                wordView = "viewEmbeddedWordWeb";
            }
            else if (config.WordViewPrint)
            {
                wordView = "viewEmbeddedWordPrint";
            }

            // ToString is read only after the inner using has flushed and closed the XML writer; a
            // StringWriter still returns its text after being closed.
            using (StringWriter writer = new StringWriter())
            {
                using (XmlTextWriter xmlWriter = new XmlTextWriter(writer))
                {
                    xmlWriter.WriteStartElement("viewEmbeddedWord");
                    xmlWriter.WriteString(wordView);
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("assignToReportingRadiologist");
                    xmlWriter.WriteString(config.AssignToReportingRadiologist.ToString());
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("popupReportRemark");
                    xmlWriter.WriteString(config.PopReportRemark.ToString());
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("reportRemarkOnSendBack");
                    xmlWriter.WriteString(config.ReportRemarkOnSendBack.ToString());
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("insertAddendumAbovePreviousAddendum");
                    xmlWriter.WriteString(config.InsertAddendumAbovePreviousAddendum.ToString());
                    xmlWriter.WriteEndElement();

                    xmlWriter.WriteStartElement("insertAddendumStatusLineAtTop");
                    xmlWriter.WriteString(config.InsertAddendumStatusLineAtTop.ToString());
                    xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("syncNever");
					xmlWriter.WriteString(config.SyncNever.ToString());
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("syncAtLogon");
					xmlWriter.WriteString(config.SyncAtLogon.ToString());
					xmlWriter.WriteEndElement();

					xmlWriter.WriteStartElement("syncOnce");
					xmlWriter.WriteString(config.SyncOnce.ToString());
					xmlWriter.WriteEndElement();

                }

                return writer.ToString();
            }
        }

        /// <summary>
        /// Never returns null. Empty input, unparsable XML or a missing EmbeddedWordPreferences
        /// element each yield a new ConfigurationOptions untouched by this method. When the element
        /// is found, a missing or unparsable setting keeps the default chosen here: web view,
        /// AssignToReportingRadiologist false, PopReportRemark true, ReportRemarkOnSendBack false,
        /// both addendum options true, SyncNever false, SyncAtLogon false and SyncOnce true.
        /// </summary>
        private static ConfigurationOptions DeserializeConfiguration(string xml)
        {
            log.Debug("Entering DeserializeConfiguration()");

            ConfigurationOptions config = new ConfigurationOptions();

            if (string.IsNullOrEmpty(xml))
            {
                return config;
            }

            XmlDocument xmldoc = new XmlDocument();
            // No resolver is set, so DTDs or external entities named in the stored text are not
            // fetched while loading.
            xmldoc.XmlResolver = null;
            try
            {
                xmldoc.LoadXml(xml);
            }
            catch (Exception exception)
            {
                log.Debug("DeserializeConfiguration()Error creating a Reporting configuration object from: " + xml, exception);
                return config;
            }

            // The "//" search finds the element at any depth, whether it is the document root or
            // nested inside another element.
            XmlNode reportingNode = xmldoc.SelectSingleNode("//EmbeddedWordPreferences");

            if (reportingNode == null)
            {
                return config;
            }

            string wordView = string.Empty;

            XmlNode node = reportingNode.SelectSingleNode("viewEmbeddedWord");

            if (node != null)
            {
                wordView = node.InnerText;
            }

            // Cleared so that only the switch below decides the web flag. Any text other than the
            // print name, including an empty or missing element, selects web. For example,
            // "viewEmbeddedWordPrint" sets WordViewPrint and leaves WordViewWeb false.
            config.WordViewWeb = false;

            switch (wordView)
            {
                case "viewEmbeddedWordWeb":
                    config.WordViewWeb = true;
                    break;

                case "viewEmbeddedWordPrint":
                    config.WordViewPrint = true;
                    break;

                default:
                    config.WordViewWeb = true;
                    break;
            }

            bool assignToReportingRadiologist = false;
            node = reportingNode.SelectSingleNode("assignToReportingRadiologist");

            if (node != null)
            {
                try
                {
                    // Boolean.Parse accepts "True" or "False" in any case with surrounding white
                    // space, which matches what SerializeConfiguration writes. Any other text
                    // throws, is logged here, and leaves the default in place; the settings below
                    // follow the same pattern.
                    assignToReportingRadiologist = Boolean.Parse(node.InnerText);
                }
                catch (Exception exc)
                {
                    log.Error("DeserializeConfiguration()", exc);
                }
            }

            config.AssignToReportingRadiologist = assignToReportingRadiologist;

            bool popReportRemark = true;
            node = reportingNode.SelectSingleNode("popupReportRemark");

            if (node != null)
            {
                try
                {
                    popReportRemark = Boolean.Parse(node.InnerText);
                }
                catch (Exception exc)
                {
                    log.Error("DeserializeConfiguration()", exc);
                }
            }

            config.PopReportRemark = popReportRemark;

            bool reportRemarkOnSendBack = false;
            node = reportingNode.SelectSingleNode("reportRemarkOnSendBack");

            if (node != null)
            {
                try
                {
                    reportRemarkOnSendBack = Boolean.Parse(node.InnerText);
                }
                catch (Exception exc)
                {
                    log.Error("DeserializeConfiguration()", exc);
                }
            }

            config.ReportRemarkOnSendBack = reportRemarkOnSendBack;

            bool insertAddendumAbovePreviousAddendum = true;
            node =
                reportingNode.SelectSingleNode(
                    "insertAddendumAbovePreviousAddendum");

            if (node != null)
            {
                try
                {
                    insertAddendumAbovePreviousAddendum = Boolean.Parse(node.InnerText);
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                }
            }

            config.InsertAddendumAbovePreviousAddendum =
                insertAddendumAbovePreviousAddendum;

            bool insertAddendumStatusLineAtTop = true;
            node =
                reportingNode.SelectSingleNode(
                    "insertAddendumStatusLineAtTop");

            if (node != null)
            {
                try
                {
                    insertAddendumStatusLineAtTop = Boolean.Parse(node.InnerText);
                }
                catch (Exception exc)
                {
                    log.Error(exc);
                }
            }

            config.InsertAddendumStatusLineAtTop =
                insertAddendumStatusLineAtTop;

			node =
				reportingNode.SelectSingleNode(
					"syncNever");
			bool syncNever = false;

			if (node != null)
			{
				try
				{
					syncNever = Boolean.Parse(node.InnerText);
				}
				catch (Exception exc)
				{
					log.Error(exc);
				}
			}

			config.SyncNever = syncNever;

			node =
				reportingNode.SelectSingleNode(
					"syncAtLogon");
			bool syncAtLogon = false;

			if (node != null)
			{
				try
				{
					syncAtLogon = Boolean.Parse(node.InnerText);
				}
				catch (Exception exc)
				{
					log.Error(exc);
				}
			}

			config.SyncAtLogon = syncAtLogon;

			node =
				reportingNode.SelectSingleNode(
					"syncOnce");
			bool syncOnce = true;

			if (node != null)
			{
				try
				{
					syncOnce = Boolean.Parse(node.InnerText);
				}
				catch (Exception exc)
				{
					log.Error(exc);
				}
			}
 
			config.SyncOnce = syncOnce;
			
            return config;
        }

        /// <summary>
        /// The baseline is deserialized and reserialized rather than compared as a raw string.
        /// Formatting differences in the stored XML therefore do not count as changes, because both
        /// sides end up with the same element order and value spelling.
        /// </summary>
        private bool SelectionsChanged()
        {
            if (this.configuration == null)
            {
                return false;
            }

            ConfigurationOptions prefConfig = DeserializeConfiguration(this.agent.PreferenceData);
            string xml = SerializeConfiguration(prefConfig);

            string thisXml = SerializeConfiguration(this.configuration);

            if (xml != thisXml)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Reports whether Save stored the settings; a failure inside Save is logged and false.
        /// </summary>
        public override bool ValidateAndSave()
        {
            return Save();
        }
    }
}
