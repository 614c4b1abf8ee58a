/*
 * Loads the finish-report dialog's choices when constructed and writes the sticky ones back as
 * user preferences when PersistModel is called. The key for the default action depends on the
 * controller's current dictation mode and on whether the current state is an addendum state, and
 * PersistModel repeats that choice so a saved value is found again. The reviewer and abnormal flag
 * come from the controller's reporting model and view, and PersistModel never stores them. Every
 * setter notifies through RaiseModelChanged, and BeginEditModel and EndEditModel turn a run of
 * edits into one notification.
 */
using System;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using log4net;
using ZenlaDex.TextArea.Addendum;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Holds the finish-report dialog choices and loads and saves the sticky ones (default action
    /// and auto-print flags) as user preferences.
    /// </summary>
    public class FinishReportingDialogModel : BaseTaModel
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(FinishReportingDialogModel));

        private string defaultActionName;
        private bool automaticallyPrintReportForSave;
        /// <summary>
        /// Shared by AutomaticallyPrintReportForPartialValidation and
        /// AutomaticallyPrintReportForFullValidation, which combine it with the default action
        /// name.
        /// </summary>
        private bool automaticallyPrintReportForValidation;

        /// <summary>
        /// Set by BeginEditModel and cleared by EndEditModel; while true, RaiseModelChanged sends
        /// nothing.
        /// </summary>
        private bool isInEditMode;
        /// <summary>
        /// Never assigned in this class, so it stays false and every preference read and write here
        /// passes false.
        /// </summary>
        private bool isStationSpecific;

        /// <summary>
        /// Refreshed from the reporting model's reviewer key on each InitializeData, and never
        /// written to preferences.
        /// </summary>
        private int currentSelectedReportReviewer;
        private string selectedAbnormalFlag;

        /// <summary>
        /// Supplies the context (dictation mode, current state, reviewer key) and the view. Every
        /// fill method and PersistModel read it at call time, so results follow the state the
        /// controller is in at that moment.
        /// </summary>
        private TypedOrOnlineController typedOrOnlineController;

        public FinishReportingDialogModel(TypedOrOnlineController typedOrOnlineController)
        {
            this.typedOrOnlineController = typedOrOnlineController;
            // Runs the fill methods, which read the controller's context, so the controller must
            // be non-null and have a context. The fill methods assign fields directly, so loading
            // raises no change notification.
            this.InitializeData();
        }

        /// <summary>
        /// A default action counts as remembered only when its name is non-empty.
        /// </summary>
        public bool IsStickySettingPresent
        {
            get { return !string.IsNullOrEmpty(this.DefaultActionName); }
        }

        /// <summary>
        /// Inside this class, setters call the hiding RaiseModelChanged below, so edit mode
        /// suppresses their notifications.
        /// </summary>
        public bool AutomaticallyPrintReportForValidation
        {
            get { return this.automaticallyPrintReportForValidation; }
            set { this.automaticallyPrintReportForValidation = value; this.RaiseModelChanged(); }
        }

        /// <summary>
        /// True only when validation printing is on and the remembered default action is partial
        /// validation.
        /// </summary>
        public bool AutomaticallyPrintReportForPartialValidation
        {
            get { return this.automaticallyPrintReportForValidation && this.DefaultActionName == SelectedRadioButton.radioButtonPartiallyValidateReport.ToString(); }
        }

        public bool AutomaticallyPrintReportForFullValidation
        {
            // The two derived flags compare the same name against different button names, so at
            // most one of them is true at a time.
            get { return this.automaticallyPrintReportForValidation && this.DefaultActionName == SelectedRadioButton.radioButtonFullyValidateReport.ToString(); }
        }

        public bool AutomaticallyPrintReportForSave
        {
            get { return this.automaticallyPrintReportForSave; }
            set { this.automaticallyPrintReportForSave = value; this.RaiseModelChanged(); }
        }

        public string DefaultActionName 
        { 
            get 
            { 
                return this.defaultActionName; 
            } 
            set 
            { 
                this.defaultActionName = value; 
                this.RaiseModelChanged(); 
            } 
        }

        public int CurrentSelectedReportReviewer
        {
            get 
            { 
                return this.currentSelectedReportReviewer; 
            }
            set 
            { 
                this.currentSelectedReportReviewer = value; 
                this.RaiseModelChanged(); 
            }
        }

        public string SelectedAbnormalFlag
        {
            get
            {
                return this.selectedAbnormalFlag;
            }
            set 
            { 
                this.selectedAbnormalFlag = value; 
                this.RaiseModelChanged(); 
            }
        }

        public bool IsExtendedAddendum
        {
            get
            {
                // Uses the same AddendumBaseState test that selects the addendum preference keys.
                return (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState);                    
            }
        }

        /// <summary>
        /// Order matters: FillDefaultRadioButtonName clears the default action first, so a missing
        /// preference leaves it empty rather than stale.
        /// </summary>
        public void InitializeData()
        {
            this.FillDefaultRadioButtonName();
            this.FillAutomaticallyPrintReportForSave();
            this.FillAutomaticallyPrintReportForValidation();
            this.FillSelectedReportReviewer();
            this.FillSelectedAbnomalFlag();
        }

        /// <summary>
        /// Each dictation mode, with and without addendum, has its own preference key; PersistModel
        /// must use the same key choice so a saved value is read back.
        /// </summary>
        private void FillDefaultRadioButtonName()
        {
            log.Info("FillDefaultRadioButtonName");

            string config = string.Empty;
            this.ClearDefaultAction();

            XmlElement elementPresent;
            // For example, Digital mode in an addendum state reads
            // FinishReportDialogActionAddendumDigitalSticky. The online non-addendum key has no
            // mode in its name, and any mode not listed uses the Typed keys.
            switch (typedOrOnlineController.Context.EmbeddedReportingModel.CurrentDictationMode)
            {
                case DictationMode.Online:
            	    config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumOnlineSticky" : "FinishReportDialogActionSticky";
                    elementPresent = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", config, isStationSpecific);
                    break;
                case DictationMode.Digital:
                    config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumDigitalSticky" : "FinishReportDialogActionDigitalSticky";
                    elementPresent = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", config, isStationSpecific);
                    break;
                case DictationMode.Offline:
                    config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumOfflineSticky" : "FinishReportDialogActionOfflineSticky";
                    elementPresent = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", config, isStationSpecific);
                    break;
                case DictationMode.Typed:
				default:
                    config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumTypedSticky" : "FinishReportDialogActionTypedSticky";
                    elementPresent = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", config, isStationSpecific);
                    break;
            }

            // The state is read once here and used both for the fixed default below and for the
            // submit and suspend filter.
            AbstractApplicationState state = this.typedOrOnlineController.Context.CurrentState;
            // For this state the stored preference is ignored and the validate button is always
            // the default, the fully-validate one when two validation buttons are enabled.
            if (state is NewInlineAddendumOnOnlineEnabledStationState)
            {
                if (TaskData.Instance.RisParameters.EnableTwoValidationButtons)
                {
                    this.defaultActionName = SelectedRadioButton.radioButtonFullyValidateReport.ToString();
                    // The element read above is ignored on this path.
                    return;
                }
                this.defaultActionName = SelectedRadioButton.radioButtonValidateReport.ToString();
                return;
            }

            // A null element is treated as no stored preference, so the default action stays empty
            // from the clear at the start.
            if (elementPresent != null)
            {
            	this.defaultActionName = elementPresent.InnerText;
                // With no current state, the stored name is kept unchanged.
                if (state != null)
                { 
                    // Submit and suspend as defaults are kept only in the listed dictation states;
                    // in any other state such a stored choice is cleared.
                    if (!(state is EditOnlineDictationOnOnlineEnabledStationState) && 
                        !(state is NewOnlineDictationState) && 
                        !(state is AbstractEditDigitalOrOfflineDictationState) && 
                        !(state is AbstractNewDigitalOrOfflineDictationState) && 
                        !(state is NewOnlineAddendumDictationState) && 
                        !(state is AbstractEditOnlineAddendumDictationState) && 
                        !(state is AbstractNewDigitalOrOfllineAddendumDictationState) && 
                        !(state is AbstractEditDigitalOrOfllineAddendumDictationState))
                    {
                        // DefaultActionName is not applicable for the current state. In that case the config settings are cleared.
                        if (this.DefaultActionName == SelectedRadioButton.radioButtonSubmitReport.ToString() ||
                            this.DefaultActionName == SelectedRadioButton.radioButtonSuspendReport.ToString())
                        {
                            // For example, a stored submit choice read while a non-dictation state
                            // is current is cleared here. Only the in-memory value is cleared; the
                            // stored preference changes only if PersistModel later writes the
                            // empty name.
                            this.ClearDefaultAction();
                        }
                    }
                }    
            }
        }

        /// <summary>
        /// Writes the field directly, so clearing raises no notification.
        /// </summary>
        private void ClearDefaultAction()
        {
            this.defaultActionName = string.Empty;
        }

        private void FillAutomaticallyPrintReportForSave()
        {
            log.Info("FillAutomaticallyPrintReportForSave");

            XmlElement elementPresent = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                     "FinishReportDialogAutomaticallyPrintReportForSave", isStationSpecific);

            // Without the element the field keeps its value: false on first construction, or the
            // earlier value when InitializeData runs again.
            if (elementPresent != null)
            {
                // Boolean.Parse throws on text other than true or false (case-insensitive,
                // surrounding whitespace allowed).
                this.automaticallyPrintReportForSave = Boolean.Parse(elementPresent.InnerText);
            }
        }

        private void FillAutomaticallyPrintReportForValidation()
        {
            log.Info("FillAutomaticallyPrintReportForValidation");

            XmlElement elementPresent = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                     "FinishReportDialogAutomaticallyPrintReportForValidation", isStationSpecific);

            if (elementPresent != null)
            {
                // A parse failure propagates out of InitializeData, and out of the constructor
                // when it happens there.
                this.automaticallyPrintReportForValidation = Boolean.Parse(elementPresent.InnerText);
            }
        }

        private void FillSelectedReportReviewer()
        {
            // Copied without notification, and the value read back later is not written back to
            // the reporting model here.
            this.currentSelectedReportReviewer = typedOrOnlineController.Context.EmbeddedReportingModel.ReviewerKey;
        }

        /// <summary>
        /// Without a view the previous abnormal flag is kept.
        /// </summary>
        private void FillSelectedAbnomalFlag()
        {
            if (typedOrOnlineController.View != null)
            {
                // Read from the view's current selection and, like the reviewer, not persisted.
                this.selectedAbnormalFlag = this.typedOrOnlineController.View.SelectedAbnormalFlagValue;
            }
        }

        /// <summary>
        /// Writes the default action under the key matching the current mode and addendum state,
        /// then both print flags; an empty default action is written as is.
        /// </summary>
        public void PersistModel()
        {
            log.Info("PersistModel");

            // This switch must match the one in FillDefaultRadioButtonName key for key. Otherwise
            // a value saved under one key is read from another and the default action comes back
            // empty.
            switch (typedOrOnlineController.Context.EmbeddedReportingModel.CurrentDictationMode)
            {
                case DictationMode.Online:
					// The config variable declared here is in scope for the whole switch and is
					// reused by the later cases.
					string config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumOnlineSticky" : "FinishReportDialogActionSticky";
					UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", config, this.DefaultActionName, this.isStationSpecific);
                    break;
                case DictationMode.Digital:
                    config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumDigitalSticky" : "FinishReportDialogActionDigitalSticky";
                    UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", config, this.DefaultActionName, this.isStationSpecific);
                    break;
                case DictationMode.Offline:
                    config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumOfflineSticky" : "FinishReportDialogActionOfflineSticky";
                    UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", config, this.DefaultActionName, this.isStationSpecific);
                    break;
                case DictationMode.Typed:
				default:
					config = (this.typedOrOnlineController.Context.CurrentState is AddendumBaseState) ? "FinishReportDialogActionAddendumTypedSticky" : "FinishReportDialogActionTypedSticky";
                    UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", config, this.DefaultActionName, this.isStationSpecific);
                    break;
            }

            // bool.ToString writes True or False, which Boolean.Parse in the fill methods reads
            // back.
            UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                "FinishReportDialogAutomaticallyPrintReportForSave", this.AutomaticallyPrintReportForSave.ToString(), isStationSpecific);
            UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                "FinishReportDialogAutomaticallyPrintReportForValidation", this.AutomaticallyPrintReportForValidation.ToString(), isStationSpecific);
            
        }

        /// <summary>
        /// Hides the base method so every setter here respects edit mode; while editing,
        /// notifications are suppressed.
        /// </summary>
        internal new void RaiseModelChanged()
        {
            log.Info("RaiseModelChanged");

            // Only the flag is checked. Changes made while editing are not queued; EndEditModel
            // sends a single notification instead.
            if (!isInEditMode)
            {
                base.OnModelChanged(false);
            }
        }

        public void BeginEditModel()
        {
            // Edit mode does not nest: two BeginEditModel calls are ended by one EndEditModel.
            this.isInEditMode = true;
        }

        /// <summary>
        /// Sends one change notification for all edits made since BeginEditModel, even if nothing
        /// changed.
        /// </summary>
        public void EndEditModel()
        {
            this.isInEditMode = false;
            // The flag must be cleared before this call, because otherwise RaiseModelChanged would
            // still suppress the notification.
            this.RaiseModelChanged();
        }
    }
}
