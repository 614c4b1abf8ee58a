using System;
using System.Xml;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;
using ZenlaDex.Reporting;


namespace ZenlaDex.TextArea
{
    /// <summary>
    /// This class describes the TheTextAreaModel.
    /// </summary>
    public class TextAreaModel : BaseTaModel, ITextAreaModel
    {
        
        /// <summary>
        /// Named logger rather than typeof-based so the log category stays fixed if the type is
        /// renamed or moved.
        /// </summary>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.TextArea.TextAreaModel");


        #region PRIVATE
        private readonly TextAreaDefaultSettings defaultSettings;
        private TaLayoutDescrSet layoutDescrSet;
        private readonly TaFormDefinitions formDefinitions;
        // formDefintionIgnoreDate - used to ignore formDefintion settings from preferences which were stored earlier than this date
        private DateTime formDefinitionIgnoreDate = new DateTime(2004, 12, 22);

        //Preferences Impax behaivor when study has report
        private BehaviorConfiguration.StudyHasReportOptions studyHasReport;

        //Preferences Impax behaivor when study has no report
        private BehaviorConfiguration.StudyHasNoReportOptions studyHasNoReport;

        //Preferences Impax behaivor when there is no Exam and No Q&A
        private BehaviorConfiguration.NoScanOrQandAOptions noScanOrQA;
        #endregion


        #region EVENTS
        public event System.EventHandler ApplyLayoutSettings;
        #endregion
        

        #region PUBLIC PROPERTIES
        public TextAreaDefaultSettings DefaultSettings
        {
            get { return defaultSettings; }
        }


        /// <summary>
        /// Gets the current TaskData-instance.
        /// </summary>
        public TaskData TaskDataContainer { get; private set; }


        ///<summary>Gets the form Definitions.</summary>
        public TaFormDefinitions FormDefinitions
        {
            get { return formDefinitions; }
        }


        /// <summary>
        /// Gets an indicator wether data for quadrat RIS is present.
        /// </summary>
        public TaskData.PresenceValues QuadratRisIsPresent
        {
            get
            {
                return (TaskDataContainer == null ? TaskData.PresenceValues.unknown : TaskDataContainer.QuadratRisIsPresent);
            }
        }


        /// <summary>
        /// Gets a value indicator wether data is loaded in read-mode.
        /// </summary>
        public bool DataLoaded
        {
            get
            {
                // A study counts as loaded only when its UID is non-empty; a null container reads
                // as not loaded.
                return (TaskDataContainer == null ? false : TaskDataContainer.ShownStudyUid.Length > 0);
            }
        }


        /// <summary>
        /// Gets a value indicator wether study-data are loaded in read-mode.
        /// </summary>
        public bool StudyDataLoaded
        {
            get
            {
                return (TaskDataContainer == null ? false : TaskDataContainer.ShownStudyInfo != null);
            }
        }

        /// <summary>
        /// Gets the currently shown StudyInfo object or null.
        /// </summary>
        public StudyInfo ShownStudyInfo
        {
            get{
                return TaskDataContainer == null ? null : TaskDataContainer.ShownStudyInfo;
            }
        }
        

        /// <summary>
        /// Gets the current use context.
        /// </summary>
        public TaUseContexts UseContext{
            // Unlike the other accessors there is no null check, so this throws once ShutDown has
            // cleared TaskDataContainer.
            get { return TaskDataContainer.GetUseContextForShownStudy(true); }
        }
        #endregion PUBLIC PROPERTIES

        //Gets the Impax preferences StudyHasReport options enumerator
        public BehaviorConfiguration.StudyHasReportOptions StudyHasReport
        {
            get { return studyHasReport; }
        }


        //Gets the Impax preferences StudyHasNoReport options enumerator
        public BehaviorConfiguration.StudyHasNoReportOptions StudyHasNoReport
        {
            get { return studyHasNoReport; }
        }


        //Gets the Impax preferences NoScanOrQA options enumerator
        public BehaviorConfiguration.NoScanOrQandAOptions NoScanOrQA
        {
            get { return noScanOrQA; }
        }


        /// <summary>
        /// Has study comments attached
        /// </summary>
        public bool StudyHasStudyComments
        {
            get
            {
                bool result = false;

                // Each link is checked for null so the property reads false instead of throwing
                // before data arrives.
                if (TaskDataContainer != null
                    && TaskDataContainer.ShownStudyInfo != null
                    && TaskDataContainer.ShownStudyInfo.PacsStudyComments != null)
                    result = TaskDataContainer.ShownStudyInfo.PacsStudyComments.Length > 0;

                return result;
            }
        }


        /// <summary>
        /// Determine whether to allow review clips from attachments grid
        /// </summary>
        private bool allowReviewClips = true;
        public bool AllowReviewClips
        {
            get { return allowReviewClips; }
        }


        /// <summary>
        /// Length in seconds of each review clip
        /// </summary>
        private double reviewClipSeconds = 1;
        public double ReviewClipSeconds
        {
            get { return reviewClipSeconds; }
        }


        #region Xml File Operation Methodes

        /// <summary>
        /// Loads the default-layouts which were previously stored in the user-preferences or application defaults.
        /// </summary>
        public TextAreaModel()
        {
            // layout fields processing
            this.defaultSettings = new TextAreaDefaultSettings();
            // The layout set is built on a clone of the defaults, so edits to it never alter
            // DefaultLayouts until LoadDefaultLayouts swaps the reference.
            this.layoutDescrSet = this.InitialiseLayoutDefinitions(this.defaultSettings.DefaultLayouts);

            // form definitions processing
            this.formDefinitions = this.InitialiseFormDefinitions(this.defaultSettings.DefaultFormDefinitions);

            // form definitions for form viewer processing
            ZenlaDex.TextArea.FormViewer.ControlDefinitionsFactory.CreateControlDefinitions(this.defaultSettings.FormViewerControlDefinitions);

            // essential data
            this.TaskDataContainer = TaskData.Instance;
            // The handler holds this model alive through the shared TaskData instance until
            // ShutDown clears DataRetrieved.
            this.TaskDataContainer.DataRetrieved += new TaskData.DataRetrievedDelegate(_taskData_DataRetrieved);

            // set preferences for panel behavior
            InitializePreferences();
        }


        #region Shutdown and cleanup

        /// <summary>
        /// Persists all setting-xml's for later reloading on another system (only those which have changed).
        /// </summary>
        public override void ShutDown()
        {
            // Only changed sets are written, so an untouched session leaves stored preferences as
            // they were.
            if (this.layoutDescrSet.Changed)
            {
                this.PersistLayoutDescrs();
            }

            if (this.formDefinitions.Changed)
            {
                this.PersistFormDefinitions();
            }

            // clear fields
            if (TaskDataContainer != null)
            {
                // Clearing the whole invocation list detaches every subscriber, not just this
                // model's handler.
                TaskDataContainer.DataRetrieved = null;
            }
            TaskDataContainer = null;
            // Must follow the persist calls and the unhook; after the flush, TaskData.Instance no
            // longer refers to the data this model held.
            TaskData.FlushInstance(); // release all retained data.

            base.ShutDown();
        }

        #endregion Shutdown and cleanup


        #region Layouts

        /// <summary>
        /// Replaces only those parameters in the model-settings which differ in the specified layoutDescr.
        /// </summary>
        /// <param name="currentLayout">The current layout used by the TA UI.</param>
        /// <param name="selectedLayout">The layout that has previously been selected by menu-choice.</param>
        public void NormalizeLayoutDescrs(TaLayoutDescr currentLayout, TextAreaLayout.TextAreaLayouts selectedLayout)
        {
            //currentLayout is only used from within this function
            this.layoutDescrSet.NormalizeLayouts(currentLayout, selectedLayout);
        }

        /// <summary>
        /// Returns true when the caller must apply a new layout: if layoutDescr is null or differs
        /// from the stored one for useContext, it is replaced by the stored descriptor.
        /// </summary>
        public bool GetLayoutDescr(TaUseContexts useContext, ref TaLayoutDescr layoutDescr)
        {
            // returns true if all values were equal!
            TaLayoutDescr tmpLayoutDescr = this.layoutDescrSet.GetLayoutDescr(useContext);
            bool result = ((layoutDescr == null) ? false : tmpLayoutDescr.HasEqualValuesAs(layoutDescr));

            if (result == false)
            {
                layoutDescr = tmpLayoutDescr;
            }

            // The comparison result is inverted, so "equal" yields false, meaning nothing to
            // apply.
            return (! result);
        }


        /// <summary>
        /// Stores specified setting values into the internal settings
        /// </summary>
        /// <param name="layoutDescr"></param>
        /// <param name="useContext"></param>
        public void StoreLayoutDescr(TaLayoutDescr layoutDescr, TaUseContexts useContext)
        {
            this.layoutDescrSet.SetLayoutDescr(useContext, layoutDescr);
        }


        /// <summary>
        /// Updates the private settings to reflect the given use context. The settings of the use context are therefor switched.
        /// </summary>
        /// <param name="layoutDescr">Contains the current user-settings for the use context.</param>
        /// <param name="useContext">The use context whose settings need persisting.</param>
        public void UpdateVisiblePanelSettings(TaLayoutDescr layoutDescr, TaUseContexts useContext)
        {
            if (this.layoutDescrSet != null)
                this.layoutDescrSet.UpdateVisiblePanelSettings(useContext, layoutDescr);
        }

        /// <summary>
        /// Loads the default layouts of the chosen predefined layout. This method is invoked when the user choses one of the predefined layouts.
        /// </summary>
        /// <param name="whichlayout">One of the predefined layouts</param>
        public void LoadDefaultLayouts(TextAreaLayout.TextAreaLayouts whichlayout)
        {
            // load all layout descriptions of the selected predefined layout into the private variable

            this.defaultSettings.LoadDefaultLayoutDescrs(whichlayout.ToString());
            // After this the model works on the defaults object itself, not a copy, so later edits
            // also change DefaultLayouts.
            this.layoutDescrSet = this.defaultSettings.DefaultLayouts;

        }

        /// <summary>
        /// Persists all relevant layout setting-xml's for later reloading on another system. 
        /// </summary>
        public void PersistLayoutDescrs()
        {
            // The set is serialised to a string and parsed back into an XElement, so a malformed
            // result throws here before anything is stored.
            string xmlString = this.layoutDescrSet.SaveToXmlString(true);
            // save new preferences...
            ZenlaDex.Framework.UserPreferences.Set(
                "zenlaDex-PreferencesImpaxTextAreaSticky", 
                "TextAreaLayout", 
                XElement.Parse(xmlString),
                false,
                false);
        }


        #endregion


        #region form definitions

        /// <summary>
        /// Persists all form-definitions for later reloading on another system. 
        /// </summary>
        public void PersistFormDefinitions()
        {
            string xmlString;
            
            // Each view is saved under its own key and only when changed, so one view's edits
            // never overwrite the others.
            if (this.formDefinitions.HighlightsView.Changed)
            {
                xmlString = this.formDefinitions.HighlightsView.SaveToXmlString(true);
                ZenlaDex.Framework.UserPreferences.Set(
                    "zenlaDex-PreferencesImpaxTextAreaSticky",
                    "TextAreaFormDefinitionSetHighlightsView",
                    XElement.Parse(xmlString),
                    false,
                    false);
            }

            if (this.formDefinitions.OrderDescriptionView.Changed)
            {
                xmlString = this.formDefinitions.OrderDescriptionView.SaveToXmlString(true);
                ZenlaDex.Framework.UserPreferences.Set(
                    "zenlaDex-PreferencesImpaxTextAreaSticky",
                    "TextAreaFormDefinitionSetOrderDescrView",
                    XElement.Parse(xmlString),
                    false,
                    false);
            }

            if (this.formDefinitions.StudyDescriptionView.Changed)
            {
                xmlString = this.formDefinitions.StudyDescriptionView.SaveToXmlString(true);
                ZenlaDex.Framework.UserPreferences.Set(
                    "zenlaDex-PreferencesImpaxTextAreaSticky", 
                    "TextAreaFormDefinitionSetStudyDescrView",
                    XElement.Parse(xmlString),
                    false,
                    false);
            }

            if (this.formDefinitions.PatientInfoView.Changed)
            {
                xmlString = this.formDefinitions.PatientInfoView.SaveToXmlString(true);
                ZenlaDex.Framework.UserPreferences.Set(
                    "zenlaDex-PreferencesImpaxTextAreaSticky", 
                    "TextAreaFormDefinitionSetPatientInfView",
                    XElement.Parse(xmlString),
                    false,
                    false);
            }
        }

        #endregion form definitions

        #endregion Xml File Operation Methodes

        /// <summary>
        /// Updates accelerate attribute when switching to a priors
        /// </summary>
        public bool AccelerateViewing
        {get;set;}


        /// <summary>
        /// Updates a new instance of the dataobject in the model.
        /// </summary>
        /// <param name="newTaskData"></param>
        public void UpdateData(TaskData newTaskData)
        {
            TaskDataContainer = newTaskData;
            // Listeners are told of the new data at once; the argument passed is false.
            OnModelChanged(false);
        }


        #region #### private methodes ####

        #region event handlers

        /// <summary>
        /// Event-handler for retrieved data. Forwards the broadcast.
        /// </summary>
        private void _taskData_DataRetrieved()
        {
            // forward event
            if (this.ApplyLayoutSettings != null)
            {
                // ApplyLayoutSettings is raised with null event args, so handlers must not rely on
                // them.
                this.ApplyLayoutSettings(this, null);
            }
        }
        #endregion event handlers


        #region layouts

        /// <summary>
        /// Initialises the layout definitions from stored preferences only taking default values into account.
        /// </summary>
        /// <param name="defaultLayouts">Reference to the set of default layouts of the application.</param>
        /// <returns>The initiialised TaLayoutDescrSet of this model.</returns>
        private TaLayoutDescrSet InitialiseLayoutDefinitions(TaLayoutDescrSet defaultLayouts)
        {
            TaLayoutDescrSet localLayoutDescrSet = defaultLayouts.Clone();
            // read settings that were saved at the preferences
            XmlNode settings = ZenlaDex.Framework.UserPreferences.Get(
                "zenlaDex-PreferencesImpaxTextAreaSticky",
                "TextAreaLayout",
                false);
            if (settings == null)
            {
                // With no stored layouts the clone of the defaults is returned unchanged.
                TextAreaModel.log.Warn("InitialiseLayoutDefinitions: No TextArea-Layouts found in the user preferences. Using application defaults.");
                // We do not need to apply any xml, as we use the layoutDescrSet that was previously passed, which is the master.
            }
            else
            {
                try
                {
                    // checks the storage format. New format starts with system-tag, old one's are stored directly (xml again!)
                    if (settings.InnerText.Length > 0 && settings.InnerText[0] == '<')
                    {
                        localLayoutDescrSet.LoadFromXmlString(settings.InnerText);
                    }
                    else
                    {
                        localLayoutDescrSet.LoadFromXmlString(settings.InnerXml);
                    }
                }
                catch
                {
                    TextAreaModel.log.Error("InitialiseLayoutDefinitions: Failed to parse the TextArea-Form-Definitions found in the user preferences. Reverting to application defaults.");
                    // A fresh clone is taken because the failed load may have left the first clone
                    // partly overwritten.
                    localLayoutDescrSet = defaultLayouts.Clone();
                }
            }

            return localLayoutDescrSet;
        }


        #endregion layouts


        #region form definitions

        /// <summary>
        /// Initialises the layout definitions from stored preferences only taking default values into account.
        /// </summary>
        /// <param name="defaultFormDefinitions">Reference to the set of default layouts of the application.</param>
        /// <returns>The initiialised TaFormDefinitions of this model.</returns>
        private TaFormDefinitions InitialiseFormDefinitions(TaFormDefinitions defaultFormDefinitions)
        {
            // A new set is filled view by view; each view falls back to its defaults on its own,
            // so one bad stored view does not affect the others.
            TaFormDefinitions localFormDefinitions = new TaFormDefinitions();
            XElement preference;

            preference = ZenlaDex.Framework.UserPreferences.Get(
                "zenlaDex-PreferencesImpaxTextAreaSticky", 
                "TextAreaFormDefinitionSetHighlightsView");
            InitialiseFormDefinitionSet(
                localFormDefinitions.HighlightsView, 
                GetXmlString(preference),
                defaultFormDefinitions.HighlightsView);

            preference = ZenlaDex.Framework.UserPreferences.Get(
                "zenlaDex-PreferencesImpaxTextAreaSticky", 
                "TextAreaFormDefinitionSetOrderDescrView");
            InitialiseFormDefinitionSet(
                localFormDefinitions.OrderDescriptionView, GetXmlString(preference),
                defaultFormDefinitions.OrderDescriptionView);

            preference = ZenlaDex.Framework.UserPreferences.Get(
                "zenlaDex-PreferencesImpaxTextAreaSticky", 
                "TextAreaFormDefinitionSetStudyDescrView");
            InitialiseFormDefinitionSet(
                localFormDefinitions.StudyDescriptionView, 
                GetXmlString(preference),
                defaultFormDefinitions.StudyDescriptionView);

            preference = ZenlaDex.Framework.UserPreferences.Get(
                "zenlaDex-PreferencesImpaxTextAreaSticky", 
                "TextAreaFormDefinitionSetPatientInfView");
            InitialiseFormDefinitionSet(
                localFormDefinitions.PatientInfoView,
                GetXmlString(preference), 
                defaultFormDefinitions.PatientInfoView);

            return localFormDefinitions;
        }

        static string GetXmlString(XElement xElement)
        {
            // Only the "View" child is used; a missing preference or a missing child both give an
            // empty string, which the caller treats as "no stored definitions".
            return
               xElement ==
               null
                   ? string.Empty
                   : xElement.Element("View") == null
                         ? string.Empty
                         : xElement.Element("View").ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Initialises a FormDefinitonSet taking the defaults into account.
        /// </summary>
        /// <param name="fds">FormDefinitionSet to be initialized.</param>
        /// <param name="preference">String containing the xml of previously stored settings.</param>
        /// <param name="fdsDefaults">FormDefinitionSet containing the default values.</param>
        private void InitialiseFormDefinitionSet(
            FormDefinitionSet fds, 
            string preference, 
            FormDefinitionSet fdsDefaults)
        {
            // pre-populate the parameters from the defaults
            fds.CopyFormDefinitionsFrom(fdsDefaults, false);
            

            if (preference.Length == 0)
            {
                TextAreaModel.log.Warn("InitialiseFormDefinitionSet: No TextArea-Form-Definitions found in the user preferences. Using application defaults.");
                return;
            }


            // Parsing into a scratch set keeps a failed or partial load from touching fds.
            FormDefinitionSet fdsLocal = new FormDefinitionSet(fds.View);
            bool successfullyLoaded = false;
            try
            {
                fdsLocal.LoadFromXmlString(preference);
                successfullyLoaded = true;
            }
            catch
            {
                TextAreaModel.log.Error("InitialiseFormDefinitionSet: Failed to parse the TextArea-Form-Definitions found in the user preferences. Reverting to application defaults.");
            }

            if (successfullyLoaded)
            {
                // Definitions not more recent than formDefinitionIgnoreDate are discarded even
                // when they parse, and the defaults stay in place.
                if (fdsLocal.IsMoreRecentThen(this.formDefinitionIgnoreDate))
                {
                    fds.CopyFormDefinitionsFrom(fdsLocal, false);
                }
                else
                {
                    TextAreaModel.log.Warn("InitialiseFormDefinitionSet: The TextArea-Form-Definitions for view " +
                        fds.View +
                        ", that are found in the user preferences, are older than " +
                        this.formDefinitionIgnoreDate.ToShortDateString() + 
                        ". These are no longer compatibel. Reverting to application defaults.");
                }
            }
        }


        //Obtain and set  preferences for panel behavior
        private void InitializePreferences()
        {
            try
            {
                TextAreaModel.log.Debug("InitializePreferences(): Setting preferences for panel behavior");

                // The three options are reset first so a failure partway through leaves zero
                // values instead of those from an earlier call.
                this.studyHasReport = 0;
                this.studyHasNoReport = 0;
                this.noScanOrQA = 0;

                XmlNode zBehaviorNode = ZenlaDex.Framework.UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "BehaviorPreferences", false);

                // With no stored behaviour node, BehaviorConfiguration.Create() supplies its own
                // defaults.
                BehaviorConfiguration behaviorConf = zBehaviorNode != null ? BehaviorConfiguration.Create(zBehaviorNode.OuterXml) : BehaviorConfiguration.Create();

                this.studyHasReport = behaviorConf.StudyHasReportOption;
                this.studyHasNoReport = behaviorConf.StudyHasNoReportOption;
                this.noScanOrQA = behaviorConf.NoScanOrQandAOption;

                TextAreaModel.log.Debug("InitializePreferences(): Setting preferences for study comments configuration");

                // Defaults are restored before reading, so absent elements keep clip review on
                // with one-second clips.
                allowReviewClips = true;
                reviewClipSeconds = 1;

                // review clips
                zBehaviorNode = ZenlaDex.Framework.UserPreferences.Get("zenlaDex-PreferencesImpaxStudyCommentsConfig",
                                                                     "StudyCommentsConfig", false);
                if (zBehaviorNode != null)
                {
                    // Unknown element names are ignored; if a name repeats, the last one wins.
                    foreach (XmlNode zNode in zBehaviorNode)
                    {
                        switch (zNode.Name)
                        {
                            case "PlayReviewClips":
                                // A value Convert cannot parse throws and jumps to the catch, so
                                // any later element is not read and the behaviour options already
                                // set are kept.
                                allowReviewClips = System.Convert.ToBoolean(zNode.InnerText);
                                break;
                            case "ReviewClipSeconds":
                                reviewClipSeconds = System.Convert.ToDouble(zNode.InnerText);
                                break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // All errors are logged and swallowed, so construction of the model never fails
                // because of bad behaviour preferences.
                ExceptionLogger.LogException(e, "InitializePreferences(): ", true, true);
            }
        }

        #endregion form definitions
        #endregion private methodes
    }
}
