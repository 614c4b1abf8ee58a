/*
 * Drives the embedded reporting panel for typed and interactive (speech) reports, and hands
 * digital and offline dictation to the registry's DigitalOrOfflineController. The constructor
 * registers the controller, builds the model and view, and picks the edit control. State objects
 * then call the ManageButtonsFor… methods and the create, edit, cancel, save and delete methods.
 * Those methods work through TaskData for server locks, creation, edits, deletion and unlocking,
 * and most end with ForceRefreshOfShownReportInfo so the panel reloads from fresh report info.
 * Model, CurrentState, the registry singletons and the static IsInitializing flag are shared with
 * the state classes and other controllers. SetStudyDataOnModel must run for the shown study before
 * the remark and button logic reads the model.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Xml;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical.Data;
using Report = ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Instrumentation;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Views;
using ZenlaDex.ConfigArea;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog;
using ZenlaDex.TextArea.Views;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.ReportRemark;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.Addendum;
using Microsoft.Win32;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Other controllers are reached through ControllerRegistry and the view through ViewRegistry,
    /// not through fields, so each call uses whichever instance the registries hold at that moment.
    /// </summary>
    public class TypedOrOnlineController : AbstractEmbeddedReportingController, IEmbeddedReportingController
    {
        #region Constructor

        private static readonly ILog log = LogManager.GetLogger(typeof(TypedOrOnlineController));

        /// <summary>
        /// The steps run in a fixed order. The controller is registered first, so code reached
        /// during construction that looks it up in ControllerRegistry finds this instance. The
        /// state starts as the uninitialised flyweight and is advanced inside
        /// InitialiseReportEditControl. Any exception is logged in full and rethrown to the caller.
        /// </summary>
        public TypedOrOnlineController(bool useInteractive, SpeechInteractive settings, IPostStudyModel postStudyModel, OnPatientKeyMismatch patientKeyMismatch)
        {
            try
            {
                //Register this instance
                ControllerRegistry.Instance.TypedOrOnlineController = this;
                // Flyweight states are shared instances created per type; the argument array
                // passes the singleton EmbeddedReportingContext that Context returns.
                CurrentState = Infrastructure.FlyweightStateFactory<UnInitializedState>.GetFlyweight(new object[] { Context });
                // UseInteractive decides later whether InitialiseReportEditControl tries the
                // interactive edit control at all; the speech flags come straight from the passed
                // settings.
                Model = new EmbeddedReportingModel { UseSpeechMagic = settings.UseSpeechMagic, UseRecognition = settings.Recognition, UseInteractive = useInteractive, PostStudyModel = postStudyModel };
                Model.FinishReportingDialogModel = new FinishReportingDialogModel(this);
                taskData = TaskData.Instance;
                // Assigning the property stores the new view in ViewRegistry, so other code sees
                // it from here on. The lambda lets the view ask TaskData for a forced refresh of
                // the shown report info.
                EmbeddedReportingView = new EmbeddedReportingView(taskData.RisParameters.EnableTwoValidationButtons, taskData.RisParameters.EnablePreliminary, 
                    () => taskData.ForceRefreshOfShownReportInfo()) { 
                    Name = "EmbeddedReportingView" };
                // When the preference node or its ShowCorrectionRemark element is missing,
                // showCorrectionRemark keeps its default of true. Text that is not a boolean
                // string ("true"/"false", any case) makes Convert.ToBoolean throw, and the catch
                // below logs and rethrows that.
                XmlNode node = UserPreferences.Get("zenlaDex-PreferencesImpaxReports", "ReportingPreferences", false);
                if (node != null)
                {
                    XmlElement element = node["ShowCorrectionRemark"];
                    if (element != null)
                    {
                        showCorrectionRemark = Convert.ToBoolean(element.InnerText);
                    }
                }

                //Initialise the onPatientKeyMismatch delegate object.
                ViewRegistry.Instance.EmbeddedReportingUserControl.OnPatientKeyMismatch = patientKeyMismatch;
                // Sound settings are loaded only when the speech setting is on; typed-only setups
                // skip it.
                if (Model.UseSpeechMagic)
                {
                    ControllerRegistry.Instance.PhilipsController.LoadSoundSettings();
                }
                // The edit control must exist before the digital/offline recorder control and the
                // standard-text control are initialised, so this call comes first.
                InitialiseReportEditControl();
                ControllerRegistry.Instance.DigitalOrOfflineController.InitialiseDigitalOrOfflineRecorderControl();
                // With third-party dictation on the RIS side, the standard-text control is never
                // initialised here; InitializeExistingReport applies the same test before filling
                // its trees.
                if (!ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
                {
                    ControllerRegistry.Instance.StandardTextController.InitialiseStandardTextControl();
                }
            }
            catch (Exception exception)
            {
                log.Error(exception.ToString());
                throw;
            }
        }

        #endregion

        #region Private properties
        /// <summary>
        /// Runs between the state's StartInitialisation and SetInitialisationComplete calls. It
        /// uses the interactive control when UseInteractive is set and that control initialises;
        /// otherwise it falls back to the plain Word control. Either way ReportEditControl is
        /// non-null when it returns. Word settings and the view assignment come after the state is
        /// told initialisation is done.
        /// </summary>
        private void InitialiseReportEditControl()
        {
            CurrentState.StartInitialisation(new InitialisedStartEvent(this, null));

            if (Model.UseSpeechMagic)
            {
                // Speech user settings are pushed onto the model before any edit control is
                // created. Transcriptionists are always set; recognition settings only when
                // UseRecognition is on.
                SpeechInteractive settings = PostStudyModel.getSpeechUserSettings();
                ControllerRegistry.Instance.PhilipsController.SetTranscriptionistsOnModel(settings);
                if (Model.UseRecognition)
                {
                    ControllerRegistry.Instance.PhilipsController.SetSpeechUserSettingsOnModel(settings);
                }
            }

            if (Model.UseInteractive)
            {
                // Storing an IAReportEditControl in the WordReportEditControl-typed property means
                // it is a Word control subtype. The IAReportEditControl getter later gets it back
                // by cast and yields null for the plain Word control.
                ReportEditControl = new IAReportEditControl();
                IAReportEditControl wrec = ReportEditControl as IAReportEditControl;
                // On a failed init the failure handler is told, and the control is disposed and
                // cleared, so the null check below installs the plain Word control instead.
                if (wrec.InitIAReportEditControl())
                {
                    // Dictation calls then go to the same object that edits the report text.
                    ReportDictationEditControl = wrec;
                }
                else
                {
                    ControllerRegistry.Instance.PhilipsController.HandlePhilipsFailed();
                    ReportEditControl.Dispose();
                    ReportEditControl = null;
                }
            }

            // Reached both when interactive use is off and when the interactive control failed to
            // initialise.
            if (ReportEditControl == null)
            {
                ReportEditControl = new WordReportEditControl();
                // Typed or digital reporting: dictation calls go to the null object, and the speech control starts stopped.
                ReportDictationEditControl = ReportDictationEditControl ?? new IReportDictationEditControlNullObject();
                EmbeddedReportingView.SpeechController.State = Interactive.ControlState.Stop;
            }

            //Check if enhanced editing should be enabled and apply respectively
            ControllerRegistry.Instance.PhilipsController.InitializeEnvironmentVariables();

            // Copies the mismatch callback that the constructor put on the user control just
            // before this call, so the constructor must set it first.
            ReportEditControl.onPatientKeyMismatch = ViewRegistry.Instance.EmbeddedReportingUserControl.OnPatientKeyMismatch;
            // Speech, submit-correction and suspend controls start hidden; the ManageButtonsFor…
            // methods show them again for the states that need them.
            EmbeddedReportingView.SpeechGUIVisible = EmbeddedReportingView.SubmitCorrectionVisible = EmbeddedReportingView.SuspendDictationVisible = false;
            // The RIS's abnormal flags in the view's list, where a report's flag is chosen and shown.
            if (PostStudyModel.AbnormalFlagMode != AbnormalFlagMode.Disabled)
                FillAbnormalFlags(EmbeddedReportingView.AbnormalFlagCombo);

            // The state is told initialisation is done before Word settings are fetched and the
            // control is handed to the view, so those two steps run with the state already
            // initialised.
            CurrentState.SetInitialisationComplete(new InitialisationCompleteEvent(this, null));

            //Retrieve Word Settings from Backend
            EmbeddedReportingProfile.Instance.RetrieveWordEmbeddedSettings();

            //Assign the Views Report Control
            EmbeddedReportingView.AssignReportEditControl(ReportEditControl);
        }

        /// <summary>
        /// Set during construction and never null afterwards unless replaced; it holds either the
        /// plain Word control or its interactive subtype.
        /// </summary>
        public WordReportEditControl ReportEditControl { get; set; }

        /// <summary>
        /// Either the interactive edit control or, on the fallback path, a null object, so typed
        /// and digital reporting can issue dictation calls without branching.
        /// </summary>
        public IReportDicationEditControl ReportDictationEditControl { get; set; }

        private PostStudyView PostStudyView
        {
            get { return ViewRegistry.Instance.PostStudyView; }
        }

        public WordReportEditControl WordReportEditControl
        {
            get { return ReportEditControl; }
        }

        #endregion

        #region Private Fields
        /// <summary>
        /// Cached TaskData singleton. Most server calls here go through PostStudyModel.TaskData
        /// instead, while refreshes and locks use this field.
        /// </summary>
        private readonly TaskData taskData;
        /// <summary>
        /// Used only by SaveReportingConfiguration, to invoke the preferences agent's
        /// SetPreferences through the DelegateAgentSetPreferences delegate.
        /// </summary>
        readonly ThrowableCallWrapper _callWrapper = new ThrowableCallWrapper();
        /// <summary>
        /// Starts true so the first study shown counts as new. SetStudyDataOnModel sets it from a
        /// change of study key, and ShowReportRemarkIfRemarkExists reads it to decide whether to
        /// reuse the current remark.
        /// </summary>
        private bool hasModelChanged = true;
        /// <summary>
        /// True by default, then taken from the user's reporting preferences in the constructor.
        /// HandleDoNotShowCorrectionRemark clears it, and CheckAcceptWarning shows its dialog only
        /// while it is true.
        /// </summary>
        private bool showCorrectionRemark = true;
        /// <summary>
        /// Matches the SetPreferences signature (entity key, preferences key, child list) so the
        /// call wrapper can invoke it.
        /// </summary>
        delegate Boolean DelegateAgentSetPreferences(string entityKey, string preferencesKey, ArrayList childDNs);
        /// <summary>
        /// True only while the report options dialog opened by InitializeNewReport is showing;
        /// IsReportOptionsDialogOpen folds it in with the other controllers' dialogs.
        /// </summary>
        private bool isReportOptionsDialogOpen;
        /// <summary>
        /// True while the addendum confirmation from ProgressWithAddendum is open; CreateAddendum
        /// checks it so a second request during that dialog does not open another one.
        /// </summary>
        private bool ConfirmationAddendumShown { get; set; }

        /// <summary>
        /// True only while the empty-report question in CheckContent is on screen.
        /// </summary>
        public bool ConfirmationEmptyReportShown { get; private set; }
        #endregion

        #region Public Properties
        /// <summary>
        /// Read live from the RIS parameters, so it always reflects the current TaskData.
        /// </summary>
        public bool EnablePreliminary
        {
            get
            {
                return this.taskData.RisParameters.EnablePreliminary;
            }
        }

        /// <summary>
        /// This write-only property and those like it forward one flag to the view. The
        /// ManageButtonsFor… methods set them as a group for each state.
        /// </summary>
        public bool EnablePreliminaryButton
        {
            set { EmbeddedReportingView.PreliminaryButtonEnabled = value; }
        }

        private ReportRemarkController ReportRemarkController
        {
            get
            {
                return ControllerRegistry.Instance.ReportRemarkController;
            }
        }

        public bool InInit
        {
            set { EmbeddedReportingView.InInit = value; }
        }

        public EmbeddedReportingContext Context
        {
            get { return EmbeddedReportingContext.Instance; }
        }

        /// <summary>
        /// True when any of three dialogs is open: the reporting options dialog, the
        /// digital/offline options dialog, or this controller's own report options dialog. A
        /// controller the registry does not hold counts as closed.
        /// </summary>
        public bool IsReportOptionsDialogOpen
        {
            get
            {
                ReportingOptionsController reportingOptionsController = ControllerRegistry.Instance.ReportingOptionsController;
                DigitalOrOfflineController digOfflController = ControllerRegistry.Instance.DigitalOrOfflineController;
                return (reportingOptionsController != null && reportingOptionsController.IsReportOptionsDialogOpen) ||
                    (digOfflController != null && digOfflController.IsSmReportOptionsDialogOpen) ||
                    isReportOptionsDialogOpen;
            }
        }

        public bool NewOrEditReporButtonVisible
        {
            set
            {
                EmbeddedReportingView.NewOrEditReporButtonVisible = value;
            }
        }

        /// <summary>
        /// Backed by ViewRegistry, so the constructor's assignment publishes the view and later
        /// reads return whatever view the registry holds.
        /// </summary>
        private EmbeddedReportingView EmbeddedReportingView
        {
            get { return ViewRegistry.Instance.EmbeddedReportingView; }
            set { ViewRegistry.Instance.EmbeddedReportingView = value; }
        }

        /// <summary>
        /// true if current state is editingDictationState
        /// </summary>
        public bool IsInDictationMode
        {
            get
            {
                // Always false with the plain Word control, because the IAReportEditControl cast
                // then yields null.
                return IAReportEditControl != null && IAReportEditControl.IsInDictationMode;
            }
        }

        public IAReportEditControl IAReportEditControl
        {
            get
            {
                return ReportEditControl as IAReportEditControl;
            }
        }

        /// <summary>
        /// Static, so the guard is shared by every instance; reads and writes go through
        /// IsInitializing, which locks on the type.
        /// </summary>
        private static bool isInitializing;

        /// <summary>
        /// InitializeNewReport sets this for the length of a new-report attempt and clears it in a
        /// finally block; a second call while it is set returns Cancel at once.
        /// </summary>
        public static bool IsInitializing
        {
            get
            {
                lock (typeof(TypedOrOnlineController))
                {
                    return isInitializing;
                }
            }
            set
            {
                lock (typeof(TypedOrOnlineController))
                {
                    isInitializing = value;
                }
            }
        }

        public bool IsCancelling { get; set; }

        /// <summary>
        /// Set when an addendum lock fails because the report was changed on the server (see the
        /// AddendumLock overload of WarnUserAfterReportEditFailure).
        /// </summary>
        public bool IsReportReloadNeeded { get; set; }

        public bool IsRecording
        {
            get { return IAReportEditControl != null && IAReportEditControl.IsRecording; }
        }

        /// <summary>
        /// Set after an unvalidate attempt, just before the forced refresh of the shown report
        /// info.
        /// </summary>
        public bool IsForceToRefresh { get; set; }

        public bool EditReportEnabled
        {
            set { EmbeddedReportingView.EditReportEnabled = value; }
        }

        public string EditReportText
        {
            set { EmbeddedReportingView.EditReportName = value; }
        }

        public bool NewMode
        {
            set { EmbeddedReportingView.NewMode = value; }
        }

        public bool IsSpeechGUIVisible
        {
            set
            {
                EmbeddedReportingView.SpeechGUIVisible = value;
            }
        }

        /// <summary>
        /// With one validation button, the button is enabled only when the caller allows it and the
        /// user may either partially validate or use full validation. Example: value true, partial
        /// not allowed, full validation on for the server and allowed for the user, so enabled.
        /// With two buttons, the same value goes to both setters below, and each applies its own
        /// right.
        /// </summary>
        public bool SignReportEnabled
        {
            set
            {
                if (!Context.RisParameters.EnableTwoValidationButtons)
                {
                    EmbeddedReportingView.SignReportEnabled = value && (AuthorizationManager.Instance.IsPartiallyValidateAllowed() || IsFullyValidateReportEnabled());
                }
                else
                {
                    // Due to 2 buttons same enable flag
                    FullyValidateReportEnabled = PartiallyValidateReportEnabled = value; 
                }
            }
        }
        
        private bool PartiallyValidateReportEnabled
        {
            set
            {
                EmbeddedReportingView.PartiallyValidateReportEnabled = value && AuthorizationManager.Instance.IsPartiallyValidateAllowed();
            }
        }

        private bool FullyValidateReportEnabled
        {
            set
            {
                // Full validation needs both the server's FullValidationEnabled and the user's
                // right; see IsFullyValidateReportEnabled.
                EmbeddedReportingView.FullyValidateReportEnabled = value && IsFullyValidateReportEnabled();
            }
        }

        public bool EOLEnabled
        {
            set { EmbeddedReportingView.EOLEnabled = value; }
        }

        public bool SaveReportEnabled
        {
            set { EmbeddedReportingView.SaveReportEnabled = value; }
        }

        public bool DeleteReportEnabled
        {
            set { EmbeddedReportingView.DeleteReportEnabled = value; }
        }

        public bool AudioWizardButtonEnabled
        {
            set
            {
                // beacause only available with speechmagic
                EmbeddedReportingView.AudioWizardButtonEnabled = value && Model.UseSpeechMagic;
            }
        }

        public bool UnvalidateReportEnabled
        {
            set { EmbeddedReportingView.InvalidateReportEnabled = value; }
        }

        public bool SubmitCorrectionEnabled
        {
            set { EmbeddedReportingView.SubmitCorrectionEnabled = value; }
        }

        public bool SuspendDictationEnabled
        {
            // In any addendum state, suspend stays disabled here and hidden in the setter below,
            // whatever value the caller passes.
            set { EmbeddedReportingView.SuspendDictationEnabled = value && !IsAddendum; }
        }

        public bool SubmitCorrectionVisible
        {
            set { EmbeddedReportingView.SubmitCorrectionVisible = value; }
        }

        public bool SuspendDictationVisible
        {
            set { EmbeddedReportingView.SuspendDictationVisible = value && !IsAddendum; }
        }

        public bool CancelReportEnabled
        {
            set { EmbeddedReportingView.CancelReportEnabled = value; }
        }

        public bool DeleteReportVisible
        {
            set { EmbeddedReportingView.DeleteReportVisible = value; }
        }

        public bool UnvalidateReportVisible
        {
            set { EmbeddedReportingView.InvalidateReportVisible = value; }
        }

        public bool ReportRemarkEnabled
        {
            set { EmbeddedReportingView.ReportRemarkEnabled = value; }
        }

        public bool ReportRemarkVisible
        {
            set { EmbeddedReportingView.ReportRemarkVisible = value; }
        }

        public bool PrintEnabled
        {
            set { EmbeddedReportingView.PrintEnabled = value; }
        }

        public bool PrintVisible
        {
            set { EmbeddedReportingView.PrintVisible = value; }
        }

        public bool ReportAttributesEnabled
        {
            set { EmbeddedReportingView.ReportAttributesEnabled = value; }
        }

        public bool RecordButtonEnabled
        {
            set { EmbeddedReportingView.RecordButtonEnabled = value; }
        }

        public bool PriorityEnabled
        {
            set { EmbeddedReportingView.PriorityEnabled = value; }
        }

        public bool PriorityVisible
        {
            set { EmbeddedReportingView.PriorityVisible = value; }
        }

        public bool ReportViewsEnabled
        {
            set { EmbeddedReportingView.ReportViewsEnabled = value; }
        }

        public bool ReportViewsVisible
        {
            set { EmbeddedReportingView.ReportViewsVisible = value; }
        }

        public bool ViewDictationEnabled
        {
            set { EmbeddedReportingView.ViewDictationEnabled = value; }
        }

        public bool ViewDictationVisible
        {
            set { EmbeddedReportingView.ViewDictationVisible = value; }
        }

        public bool ShowViewReportOrDictation
        {
            set { EmbeddedReportingView.ShowViewReportOrDictation = value; }
        }

        public bool FontButtonsEnabled
        {
            set { EmbeddedReportingView.FontButtonsEnabled = value; }
        }

        public bool FontButtonsVisible
        {
            set { EmbeddedReportingView.FontButtonsVisible = value; }
        }

        public bool VolumeIndicatorVisible
        {
            set { EmbeddedReportingView.VolumeIndicatorVisible = value; }
        }

        public bool PreviousButtonEnabled
        {
            set { EmbeddedReportingView.PreviousButtonEnabled = value; }
        }

        private bool PreviousButtonVisible
        {
            set { EmbeddedReportingView.PreviousButtonVisible = value; }
        }

        private bool NextButtonVisible
        {
            set { EmbeddedReportingView.NextButtonVisible = value; }
        }

        private bool ProgressTextBoxVisible
        {
            set { EmbeddedReportingView.ProgressTextBoxVisible = value; }
        }

        public bool ChangeReviewerEnabled
        {
            set { EmbeddedReportingView.ChangReviewerEnabled = value; }
        }

        public bool NextButtonEnabled
        {
            set { EmbeddedReportingView.NextButtonEnabled = value; }
        }

        public bool SendBackButtonVisible
        {
            set { EmbeddedReportingView.SendBackButtonVisible = value; }
        }

        private bool SendBackButtonEnabled
        {
            set { EmbeddedReportingView.SendBackButtonEnabled = value; }
        }

        public bool StandardTextVisible
        {
            set
            {
                EmbeddedReportingView.StandardTextVisible = value;
            }
        }

        public bool IsAddendum
        {
            // Also true in the audio wizard when it was entered from an addendum state, so the
            // wizard keeps addendum button rules.
            get { return CurrentState is Addendum.AddendumBaseState || (CurrentState is AudioWizardState && CurrentState.PreviousState is AddendumBaseState); }
        }

        public bool IsEditableAddendumState
        {
            // True outside addendum states; inside one, only when the state also implements
            // INewOrEditable.
            get { return !IsAddendum || (IsAddendum && CurrentState is INewOrEditable); }
        }

        public bool IsReloadOfDocumentRequired
        {
            get
            {
                // The previous state is checked against the five listed types with
                // IsExactlyOneOfThese; CurrentState.PreviousState must be set when this is read.
                return CurrentState.PreviousState.IsExactlyOneOfThese(new[] {
                    typeof(StudyState),
                    typeof(ViewPriorState),
                    typeof(ViewOriginalReportTabState),
                    typeof(AddendumBaseState),
                    typeof(EditAddendumOnOnlineEnabledStationState) });
            }
        }

        /// <summary>
        /// Needs both the server setting and the user's authorisation; either one missing keeps the
        /// full-validation button disabled.
        /// </summary>
        private bool IsFullyValidateReportEnabled()
        {
            return taskData.RisServerParameters.FullValidationEnabled && AuthorizationManager.Instance.FullyValidateAllowed();
        }

        /// <summary>
        /// Returns true when the relevant status is neither Finalized nor APPROVED. While a prior
        /// is shown, the prior's status code is checked instead of the current report's.
        /// </summary>
        private bool IsReportValidated()
        {
            if (!(CurrentState is ViewPriorState))
            {
                return (Model.ReportStatus != Report.ReportStatusCode.Finalized) && (Model.ReportStatus != Report.ReportStatusCode.APPROVED);
            }
            else
            {
                return (Model.PriorReportStatusCode != Report.ReportStatusCode.Finalized) && (Model.PriorReportStatusCode != Report.ReportStatusCode.APPROVED);
            }
        }

        #endregion

        #region Public methods
        /// <summary>
        /// Each of three result codes has its own warning; any other code gets the generic
        /// failed-to-initialise error with the code's name appended after a colon.
        /// </summary>
        private void WarnUserAfterReportEditFailure(ReportEditResult result)
        {
            switch (result.resultCode)
            {
                case ReportEditResultCode.ExamInUseForReporting:
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_EXAM_IN_USE_FOR_REPORTING"), LR.GetString("LR_WARNING"));
                    break;
                case ReportEditResultCode.ReportExistsForExam:
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EXIST_FOR_EXAM"), LR.GetString("LR_WARNING"));
                    break;
                case ReportEditResultCode.DictationsExistForExam:
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_DICTATION_EXIST_FOR_EXAM"), LR.GetString("LR_WARNING"));
                    break;
                default:
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_FAILED_TO_INITIALIZE_REPORT") + ": " + result.resultCode, LR.GetString("LR_ERROR"));
                    break;
            }
        }
        /// <summary>
        /// Only three lock results show a message; any other code passes silently. ReportWasChanged
        /// also sets IsReportReloadNeeded so the caller can reload the changed report.
        /// </summary>
        internal void WarnUserAfterReportEditFailure(AddendumLock result)
        {
            switch (result.resultCode)
            {
                case AddendumLockResultCode.ReportWasChanged:
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
                    IsReportReloadNeeded = true;
                    break;
                case AddendumLockResultCode.ReportAlreadyValidated:
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_VALIDATED_REPORT_LOCKED"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
                    break;
                case AddendumLockResultCode.RelatedExamsAlreadyLocked:
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_VALIDATED_EXAMS_LOCKED"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
                    break;
            }
        }

        /// <summary>
        /// Fires one application event per editing study UID with MakeCurrentOnly, so the image
        /// area ends up on those studies.
        /// </summary>
        internal void ViewSelectedStudiesInImageArea()
        {
            if (Model.EditingStudyUIDs.Length > 0)
            {
                foreach (string studyUID in Model.EditingStudyUIDs)
                {
                    ControllerRegistry.Instance.ApplicationController.FireApplicationEvent(
                        ControllerRegistry.Instance.ApplicationController,
                        new AddToDisplayListWithStudyUidEventArgs(studyUID, Scripting.StudyOpenActions.MakeCurrentOnly));
                }
            }
        }

        /// <summary>
        /// Brings the performing ("done by") and invoicing physicians of the given studies in line
        /// with the author or reviewer, according to the two PostStudyModel parameters. A first
        /// pass decides whether any study differs. A validated linked request then blocks the
        /// change, and confirmation dialogs may drop it. One partial server update covers all
        /// studies, and the change is mirrored into the model's edit or view study infos depending
        /// on viewingMode.
        /// </summary>
        internal void CheckSameAuthorDoneByAndSameReviewerBillingDoc(StudyReportInfo[] studyReportInfo, bool viewingMode)
        {
            // A null array does nothing. An empty one runs no loop, leaves both flags false, and
            // also returns without change.
            if (studyReportInfo == null)
            {
                return;
            }
            int studyCount = studyReportInfo.Length;
            bool changeAuthorDoneBy = false;
            bool changeInvoicingPhys = false;
            // One mismatching study is enough to set a flag, and the update then covers every
            // study. Example: AlwaysChangeDoneByWithAuthor, current physician key 5, studies with
            // done-by 5 and 7; the second sets changeAuthorDoneBy and both are sent with 5.
            for (int i = 0; i < studyCount; i++)
            {
                // param SameAuthorDoneByWithAuthorOrReviewer
                switch (PostStudyModel.SameAuthorDoneByParam)
                {
                    case SameAuthorDoneBy.ChangeDoneByWithAuthorAfterConfirmation:
                    case SameAuthorDoneBy.AlwaysChangeDoneByWithAuthor:
                        if (studyReportInfo[i].ExecutingPhysicianKey != Model.CurrentPhysicianKey)
                        {
                            changeAuthorDoneBy = true;
                        }
                        break;

                    case SameAuthorDoneBy.ChangeDoneByWithReviewerAfterConfirmation:
                    case SameAuthorDoneBy.AlwaysChangeDoneByWithReviewer:
                        // Reviewer-based rules fire only when a reviewer key above zero is set;
                        // with no reviewer, neither physician is changed toward the reviewer.
                        if (Model.ReviewerKey > 0 && studyReportInfo[i].ExecutingPhysicianKey != Model.ReviewerKey)
                        {
                            changeAuthorDoneBy = true;
                        }
                        break;
                }

                // param SameReviewerInvoicingPhys
                if (PostStudyModel.SameReviewerInvoicingPhys == SameReviewerBillingDoc.ChangeWithoutWarning ||
                    PostStudyModel.SameReviewerInvoicingPhys == SameReviewerBillingDoc.UserConfirmation)
                {
                    if (Model.ReviewerKey > 0 && studyReportInfo[i].InvoicingPhysicianKey != Model.ReviewerKey)
                    {
                        changeInvoicingPhys = true;
                    }
                }
            }

            if (changeAuthorDoneBy || changeInvoicingPhys)
            {
                // Only the first study's LinkedRequestValidated is checked. When it is set, an
                // error is shown and nothing is updated.
                if (studyReportInfo.Length > 0 && studyReportInfo[0].LinkedRequestValidated)
                {
                    string msg = LR.GetString("LR_REQUEST_VALIDATED");
                    string capt = LR.GetString("LR_ERROR");
                    GenericDialog.Show(ViewRegistry.Instance.PostStudyView, msg, capt, GenericDialog.GenericDialogButtons.OK);
                    return;
                }
            }

            if (changeAuthorDoneBy)
            {
                // Only the two "AfterConfirmation" settings ask the user; the "Always" settings
                // change without a dialog.
                if (PostStudyModel.SameAuthorDoneByParam == SameAuthorDoneBy.ChangeDoneByWithAuthorAfterConfirmation ||
                    PostStudyModel.SameAuthorDoneByParam == SameAuthorDoneBy.ChangeDoneByWithReviewerAfterConfirmation)
                {
                    string msg = PostStudyModel.SameAuthorDoneByParam == SameAuthorDoneBy.ChangeDoneByWithAuthorAfterConfirmation ? "LR_CHANGE_AUTHOR_DONEBY" : "LR_CHANGE_REVIEWER_DONEBY";
                    string txt = LR.GetString(msg);
                    string capt = LR.GetString("LR_WARNING");
                    if (GenericDialog.Show(ViewRegistry.Instance.PostStudyView, txt, capt, GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Cancel)
                    {
                        changeAuthorDoneBy = false;
                    }
                }
            }

            if (changeInvoicingPhys)
            {
                if (PostStudyModel.SameReviewerInvoicingPhys == SameReviewerBillingDoc.UserConfirmation)
                {
                    string txt = LR.GetString("LR_CHANGE_INVOICING_PHYSICIAN");
                    string capt = LR.GetString("LR_WARNING");
                    if (GenericDialog.Show(ViewRegistry.Instance.PostStudyView, txt, capt, GenericDialog.GenericDialogButtons.YesNo) == GenericDialog.GenericDialogResult.Cancel)
                    {
                        changeInvoicingPhys = false;
                    }
                }
            }

            if (changeAuthorDoneBy || changeInvoicingPhys)  // dialog may have changed something, check again
            {
                ArrayList patientStudyInfoList = new ArrayList();
                // True for the two author-based settings. The performing physician then becomes
                // the current physician, and otherwise the reviewer.
                bool changeDoneBy = PostStudyModel.SameAuthorDoneByParam == SameAuthorDoneBy.AlwaysChangeDoneByWithAuthor ||
                                PostStudyModel.SameAuthorDoneByParam == SameAuthorDoneBy.ChangeDoneByWithAuthorAfterConfirmation
                                ? true : false;
                // Every study gets an entry, including those already matching, because the partial
                // update is sent for the whole list.
                for (int i = 0; i < studyCount; i++)
                {
                    StudyInfo sinfo = new StudyInfo();
                    if (changeAuthorDoneBy)
                    {
                        sinfo.PerformingPhysician = new PersonType() { Id = changeDoneBy ? Model.CurrentPhysicianKey.ToString(CultureInfo.InvariantCulture) : Model.ReviewerKey.ToString(CultureInfo.InvariantCulture) };
                    }
                    if (changeInvoicingPhys)
                    {
                        sinfo.InvoicingPhysician = new PersonType() { Id = Model.ReviewerKey.ToString(CultureInfo.InvariantCulture) };
                    }
                    // Keys are written with the invariant culture so the server gets plain digits
                    // whatever the UI culture is.
                    sinfo.ID = new IdType() { IdDomain = "QuadratRIS", IdText = studyReportInfo[i].StudyKey.ToString(CultureInfo.InvariantCulture) };
                    patientStudyInfoList.Add(sinfo);
                }
                StudyInfo[] studyinfos = (StudyInfo[])patientStudyInfoList.ToArray(typeof(StudyInfo));

                // Only the properties that are really changing are listed, so
                // UpdateStudiesPartially leaves the other fields of each study alone.
                ArrayList props = new ArrayList();
                if (changeAuthorDoneBy)
                {
                    props.Add(StudyProperty.PerformingPhysician);
                }
                if (changeInvoicingPhys)
                {
                    props.Add(StudyProperty.InvoicingPhysician);
                }

                StudyProperty[] changedProps = (StudyProperty[])props.ToArray(typeof(StudyProperty));
                PostStudyModel.TaskData.UpdateStudiesPartially(studyinfos, changedProps);

                // Local copies follow the server change. When editing (viewingMode false) the edit
                // infos are updated, and when viewing the view infos are. In edit mode with no
                // edit infos, nothing local is touched.
                if (changeAuthorDoneBy && Model.EditStudyReportInfo != null && !viewingMode)
                {
                    foreach (StudyReportInfo sri in Model.EditStudyReportInfo)
                    {
                        sri.ExecutingPhysicianKey = changeDoneBy ? Model.CurrentPhysicianKey : Model.ReviewerKey;
                    }
                }
                else if (changeAuthorDoneBy && Model.ViewStudyReportInfo != null)
                {
                    if (viewingMode)
                    {
                        foreach (StudyReportInfo sri in Model.ViewStudyReportInfo)
                        {
                            sri.ExecutingPhysicianKey = changeDoneBy ? Model.CurrentPhysicianKey : Model.ReviewerKey;
                        }
                    }
                }
                if (changeInvoicingPhys && Model.EditStudyReportInfo != null && !viewingMode)
                {
                    foreach (StudyReportInfo sri in Model.EditStudyReportInfo)
                    {
                        sri.InvoicingPhysicianKey = Model.ReviewerKey;
                    }
                }
                else if (changeInvoicingPhys && Model.ViewStudyReportInfo != null)
                {
                    if (viewingMode)
                    {
                        foreach (StudyReportInfo sri in Model.ViewStudyReportInfo)
                        {
                            sri.InvoicingPhysicianKey = Model.ReviewerKey;
                        }
                    }
                }

            }
        }

        #region Enhanced editing
        private void SetModelPriorDictationMode(DisplayStudyEvent displayEvent)
        {
            // The prior's dictation mode is kept only when the prior report has a non-empty body;
            // a missing report or an empty body gives Undefined.
            if (displayEvent.report != null && displayEvent.report.ReportBody != null && !String.IsNullOrEmpty(displayEvent.report.ReportBody.Value))
            {
                Model.PriorDictationMode = displayEvent.report.DictationMode;
            }
            else
            {
                Model.PriorDictationMode = DictationMode.Undefined;
            }
        }
        #endregion

        private void HandleDoNotShowCorrectionRemark()
        {
            // Turns the remark off for this session first, then does a read-modify-write of the
            // server preferences for the profile in use: the impersonated profile while
            // impersonating, otherwise the login session's own profile.
            showCorrectionRemark = false;
            string profile = LoginSessionManager.ImpersonationMode == ImpersonationModes.None
                                 ? LoginSessionManager.GetDefaultSession().LoginResult.ProfileDn
                                 : LoginSessionManager.ImpersonationUserProfileDN;
            ReportingConfiguration configuration = RetrieveReportingConfiguration(profile);
            configuration.ShowCorrectionRemark = false;
            SaveReportingConfiguration(profile, configuration);
        }

        /// <summary>
        /// Never throws. Any failure, including an empty entity key, is logged, and the new default
        /// configuration is returned instead.
        /// </summary>
        private ReportingConfiguration RetrieveReportingConfiguration(string entityKey)
        {
            ReportingConfiguration reportingConfiguration = new ReportingConfiguration();

            try
            {
                PreferencesAgent agent = new PreferencesAgent(PreferenceTypes.Reporting);
                agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                if (entityKey == "")
                    throw (new Exception("EntityKey not set"));
                agent.GetPreferences(entityKey, "ReportingPreferences", false);
                reportingConfiguration.LoadXml(agent.PreferenceData);
            }
            catch (Exception ex)
            {
                log.Error("Unable to retrieve worklist behaviour settings for " + entityKey + ".  Reason: " + ex.Message);
            }
            return reportingConfiguration;
        }

        private void SaveReportingConfiguration(string entityKey, ReportingConfiguration configuration)
        {
            // Serialised before the try so the error log can include the XML that failed to save.
            // Failures are logged and not rethrown.
            string xmlPreferences = configuration.ToXml();
            try
            {
                PreferencesAgent agent = new PreferencesAgent(PreferenceTypes.Reporting);
                agent.LocationUri = ApplicationConfiguration.Current.GetUri("UserAdminWebService");
                if (entityKey == "")
                    throw (new Exception("EntityKey not set"));
                agent.PreferenceData = xmlPreferences;
                // Sent through the call wrapper with an empty child list, under the same
                // "ReportingPreferences" key that RetrieveReportingConfiguration reads.
                _callWrapper.WrapCall(new DelegateAgentSetPreferences(agent.SetPreferences), entityKey, "ReportingPreferences", new ArrayList());
            }
            catch (Exception ex)
            {
                log.Error("Unable to save reporting (" + xmlPreferences + ") settings for " + entityKey + ".  Reason: " + ex.Message);
            }
        }

        #region Create Report/Dictation



        /// <summary>
        /// Creates a new typed or interactive report, or an addendum when isAddendum is set. It
        /// copies the options dialog's choices onto the model, creates the report on the server
        /// with MakeNewReport, then opens it in Word. Returns Cancel when no patient key is found,
        /// the server refuses, or Word fails. Otherwise it returns InterActive or Typed from the
        /// dialog's mode. SpeechMikeEnabled is turned off at the start and back on at each return.
        /// </summary>
        private InitializeReportResult InitializeOnlineReport(ReportOptionsDialogController reportOptionsController, bool isAddendum)
        {
            ControllerRegistry.Instance.PhilipsController.SpeechMikeEnabled = false;
            ControllerRegistry.Instance.StandardTextController.FillStandardTextTrees();
            EmbeddedReportingView.StandardTextVisible = Model.ShowStandardTexts;
            Model.Author = Model.User;

            DictationMode reportMode = reportOptionsController.ReportOptionsDialogModel.DictationMode;
            // Every mode except Typed is recorded as Interactive; InitializeNewReport sends only
            // Interactive and Typed here.
            if (reportMode == DictationMode.Typed)
            {
                Model.CurrentDictationMode = DictationMode.Typed;
            }
            else
            {
                Model.CurrentDictationMode = DictationMode.Interactive;
            }


            if (Model.UseInteractiveForCurrent)
            {
                // The speech engine is re-initialised only when the chosen dictation context
                // differs from the current one.
                if (Model.SpeechContext != reportOptionsController.ReportOptionsDialogModel.DictationContext)
                {
                    Interactive.FacadeInteractive.Instance().ReInitUserDependent(reportOptionsController.ReportOptionsDialogModel.DictationContext);
                    Model.SpeechContext = reportOptionsController.ReportOptionsDialogModel.DictationContext;
                }

                // A failed department grammar activation is only logged; report creation goes on.
                if (PostStudyModel.RequestDepartment != null && !Interactive.FacadeInteractive.Instance().ActivateDepartmentGrammarFile(PostStudyModel.RequestDepartment.Code))
                {
                    log.Error("Failed to activate the dependent grammar file for this department");
                }
            }

            Model.EditStudyReportInfo = reportOptionsController.ReportOptionsDialogModel.StudyReportInfos;
            Model.TemplateKey = reportOptionsController.ReportOptionsDialogModel.ReportTemplate;
            Model.TemplateName = reportOptionsController.ReportOptionsDialogModel.ReportTemplateCode;
            // An addendum keeps the report type of the report it extends.
            if (!isAddendum)
            {
                Model.ReportTypeKey = reportOptionsController.ReportOptionsDialogModel.ReportType;
            }
            Model.ReviewerKey = reportOptionsController.ReportOptionsDialogModel.ReportReviewerKey;
            Model.DictationPriority = reportOptionsController.ReportOptionsDialogModel.DictationPriority;
            Model.AuthorKey = Model.CurrentPhysicianKey;
            Model.Typist = 0;

            // The view's reviewer and abnormal flag selection follow the model values just set, so
            // the panel matches the new report.
            EmbeddedReportingView.SetReviewer(Model.ReviewerKey);

            EmbeddedReportingView.SelectedAbnormalFlagValue = Model.AbnormalFlagCode;

            // if qualifier (task param) is ChangeDoneByWithAuthorAfterConfirmation or ChangeDoneByWithReviewerAfterConfirmation then
            // ask the user if he wants the DoneBy changed to the current user or the reporting physician
            CheckSameAuthorDoneByAndSameReviewerBillingDoc(Model.EditStudyReportInfo, false);

            // A key of -1 triggers one lookup of the patient's RIS key; if that is also -1,
            // creation is cancelled before anything is created on the server.
            if (Model.PatientKey == -1)
            {
                Model.PatientKey = PostStudyModel.getPatientRISKey();
            }
            int patientKey = Model.PatientKey;
            if (patientKey == -1)
            {
                ControllerRegistry.Instance.PhilipsController.SpeechMikeEnabled = true;
                return InitializeReportResult.Cancel;
            }

            // Author and responsible person are each sent as a one-element array with a single id
            // in the "KEY" domain, the form GetUserKey reads back.
            ReportDetailsContainer report = new ReportDetailsContainer();
            report.ReportAuthor = new PersonInfoType[1];
            report.ReportAuthor[0] = new PersonInfoType();
            report.ReportAuthor[0].OtherIds = new IdType[1];
            report.ReportAuthor[0].OtherIds[0] = new IdType();
            report.ReportAuthor[0].OtherIds[0].IdDomain = "KEY";
            report.ReportAuthor[0].OtherIds[0].IdText = Model.CurrentPhysicianKey.ToString(CultureInfo.InvariantCulture);


            report.ReportResponsible = new PersonInfoType[1];
            report.ReportResponsible[0] = new PersonInfoType();
            report.ReportResponsible[0].OtherIds = new IdType[1];
            report.ReportResponsible[0].OtherIds[0] = new IdType();
            report.ReportResponsible[0].OtherIds[0].IdDomain = "KEY";
            report.ReportResponsible[0].OtherIds[0].IdText = Model.ReviewerKey.ToString(CultureInfo.InvariantCulture);

            report.Template = new Report.ReportTemplate() { ReportTemplateRef = Model.TemplateKey };
            report.TemplateType = new Report.ReportTemplateType() { ReportTemplateTypeRef = Model.ReportTypeKey };
            report.DictationMode = reportOptionsController.ReportOptionsDialogModel.DictationMode;


            // Model.ReportKey still holds the original report's key here, because it is replaced
            // only after MakeNewReport succeeds, so the addendum is linked to its parent.
            if (isAddendum)
            {
                report.ParentReportRef = Model.ReportKey;
            }

            //Create report
            ReportEditResult result = PostStudyModel.TaskData.MakeNewReport(Model.EditReportExamKeys, report);

            // On success the model switches to the new report's key, which InitializeNewReport on
            // the Word control and any later deletion use.
            if (result.resultCode == ReportEditResultCode.OK)
            {
                Model.ReportKey = result.key;
            }
            else
            {
                WarnUserAfterReportEditFailure(result);
                // The speech device is re-activated only for interactive reporting, since only
                // that mode uses it.
                if (Model.UseInteractiveForCurrent)
                {
                    EmbeddedReportingView.SpeechController.Mike.ActivateControlDevice();
                }
                ControllerRegistry.Instance.PhilipsController.SpeechMikeEnabled = true;

                return InitializeReportResult.Cancel;
            }


            //Create a new report inside opened word document..
            if (ReportEditControl.InitializeNewReport(Model.TemplateName, patientKey, Model.ReportKey))
            {
                ViewSelectedStudiesInImageArea();
                // New reports mark the PACS study dictated (the trainee variant for residents);
                // addenda leave the study status alone.
                if (!isAddendum)
                {
                    ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(Model.UserIsResident ? PacsStudyStatus.TraineeDictated : PacsStudyStatus.Dictated);
                }

                ControllerRegistry.Instance.PhilipsController.SpeechMikeEnabled = true;
                // Any mode other than Typed returns InterActive, matching the model mode chosen
                // above.
                if (reportOptionsController.ReportOptionsDialogModel.DictationMode != DictationMode.Typed)
                {
                    return InitializeReportResult.InterActive;
                }
                else
                {
                    return InitializeReportResult.Typed;
                }
            }
            else
            {
                // When Word cannot open the report, the view goes back to view mode and the server
                // report created above is deleted, so no empty report is left behind.
                EmbeddedReportingView.SetFocusOnNewOrEditButton();
                // init of report failed
                SetViewMode();
                // delete unlocked report
                PostStudyModel.TaskData.DeleteReport(Model.ReportKey, false); // delete report linked to studies locked

                ControllerRegistry.Instance.PhilipsController.SpeechMikeEnabled = true;

                return InitializeReportResult.Cancel;
            }
        }

        public void HideSignOffButtons()
        {
            // The four sign-off controls and the info bar cycle count are always hidden or shown
            // together.
            SendBackButtonVisible = NextButtonVisible = PreviousButtonVisible = ProgressTextBoxVisible = false;
            ControllerRegistry.Instance.TextAreaController.HideInfoBarCycleCount();
        }

        public void ShowSignOffButtons()
        {
            SendBackButtonVisible = NextButtonVisible = PreviousButtonVisible = ProgressTextBoxVisible = true;
            ControllerRegistry.Instance.TextAreaController.ShowInfoBarCycleCount();
        }

        /// <summary>
        /// Sets the study data on the model.
        /// Also, takes into account the Exam Reporting Status tag if present.
        /// </summary>
        /// <param name="displayEvent">Contains the study data.</param>
        public void SetStudyDataOnModel(DisplayStudyEvent displayEvent)
        {
            // -1 stands for "no key found"; the report fills these first, then the dictation may
            // supply the author.
            int authorKey = -1;
            int reviewerKey = -1;

            // Check whether the study has changed. Due to unpredictable events, for instance HideEditReportingUserControlEvent,
            // reload of this data is needed to assure the model is always correct
            hasModelChanged = Model.CurrentStudyKey != displayEvent.StudyKey;
            // hasModelChanged is computed just before CurrentStudyKey is overwritten. The model's
            // study data is then cleared so nothing from the previous study remains.
            Model.CleanStudyData();
            Model.CurrentStudyKey = displayEvent.StudyKey;
            Model.EmptyReportChecked = false;

            // When model has changed then hidden text (if any) must be restored. 
            // However, this flag also needs re-initialising for every study. When the user could not pass the Empty Report check, removing hidden text is aborted.
            // This flag is used to remember this without the hidden text actually being removed.
            if (hasModelChanged)
                Model.RemoveHiddenText = true;

            Model.OriginalDictationMode = DictationMode.Undefined;

            if (displayEvent.report != null)
            {
                if (displayEvent.report.ReportAuthor != null && displayEvent.report.ReportAuthor.Length > 0)
                {
                    Model.Author = displayEvent.report.ReportAuthor[0];
                }
                Model.Report = displayEvent.report.ReportBody;
                Model.ReportKey = (int)displayEvent.report.ReportRef;
                Model.AuthorIsResident = displayEvent.report.AuthorIsResident;
                Model.ReportRemark = displayEvent.report.Comment;
                Model.ReportStatus = displayEvent.report.ReportStatus;
                Model.LastChangeDateTime = displayEvent.report.LastChangeDateTime;
                Model.IsPreliminary = displayEvent.report.IsPreliminary;

                PersonInfoType[] reportAuthor = displayEvent.report.ReportAuthor;

                // The reviewer falls back to the author. Example: no "KEY" id for the responsible
                // person gives -1, and an author key of 42 makes the reviewer 42 as well.
                authorKey = GetUserKey(reportAuthor);

                reviewerKey = GetUserKey(displayEvent.report.ReportResponsible);
                if (reviewerKey == -1 && authorKey != -1)
                {
                    reviewerKey = authorKey;
                }

                if (displayEvent.report.Template != null)
                {
                    Model.TemplateKey = (int)displayEvent.report.Template.ReportTemplateRef;
                }

                if( displayEvent.report.TemplateType != null )
                    Model.ReportTypeKey = (int)displayEvent.report.TemplateType.ReportTemplateTypeRef;

                // The report's dictation mode sets both original and current mode; the dictation
                // block below may replace them only when this is Undefined.
                Model.OriginalDictationMode = Model.CurrentDictationMode = displayEvent.report.DictationMode;
                Model.PatientKey = (int)displayEvent.report.PatientRef;

                if (displayEvent.report.LastReportStatusDoneBy != null && displayEvent.report.LastReportStatusDoneBy.Length > 0)
                {
                    Model.LastReportStatusDoneBy = displayEvent.report.LastReportStatusDoneBy[0];
                }

                Model.LastReportingWorkstation = displayEvent.report.LastReportingWorkstation;
                Model.ReportLastChangedBy = displayEvent.report.LastChangedBy;
                Model.DictationStatus = displayEvent.report.DictationRisStatus;

                // When original report details are present, the model gets an original ReportInfo
                // and key, and the remark comes from the original, replacing the report's comment
                // set above.
                if (displayEvent.report.OriginalReportDetails != null)
                {
                    DiagnosticRadiologyReport original = new DiagnosticRadiologyReport();
                    original.ReportDetails = displayEvent.report.OriginalReportDetails;
                    Model.OriginalReportInfo = new ReportInfo(original, displayEvent.studyUID, displayEvent.report.LinkedStudies);
                    Model.OriginalReportKey = (int)Model.OriginalReportInfo.ReportRef;
                    Model.ReportRemark = displayEvent.report.OriginalReportDetails.Comment;
                }

                // The remark controller gets whichever remark the model ended with.
                ReportRemarkController.Remark = Model.ReportRemark;

                Model.ReportingStatusInfo = ControllerRegistry.Instance.ReportingStatusController.GetReportingStatusInfo(displayEvent.report);
                if (PostStudyModel.AbnormalFlagMode != AbnormalFlagMode.Disabled)
                    Model.AbnormalFlagCode = displayEvent.report.AbnormalFlagCode;
            }
            else
            {
                // With no report, PatientKey is set to 0. That is at most zero, so the lookup
                // further down fetches the patient's RIS key.
                Model.Report = null;
                Model.ReportKey = -1;
                Model.AuthorIsResident = false;
                ReportRemarkController.Remark = null;
                Model.ReportStatus = Report.ReportStatusCode.NoReport;
                Model.PatientKey = 0; // it's null by default
            }
            // The panel shows the flag of the report shown (none for a study without one), not the one chosen before,
            // and its flag list again where a validated report shown before hid it (ViewValidatedReportState).
            View.SelectedAbnormalFlagValue = Model.AbnormalFlagCode;
            View.AbnormalFlagComboVisible = PostStudyModel.AbnormalFlagMode != AbnormalFlagMode.Disabled;

            // The dictation
            Model.Dictation = displayEvent.dictation;
            if (displayEvent.dictation != null)
            {
                // The dictation supplies the mode only when the report's mode is Undefined and the
                // dictation's mode value is not -1.
                if (displayEvent.report.DictationMode == DictationMode.Undefined && (int)displayEvent.dictation.DictationMode != -1)
                {
                    Model.OriginalDictationMode = Model.CurrentDictationMode = displayEvent.dictation.DictationMode;
                }
                // The dictation's context is stored under its mode; other modes clear both
                // contexts.
                switch (displayEvent.dictation.DictationMode)
                {
                    case DictationMode.Interactive:
                        Model.InteractiveContext = displayEvent.dictation.Context;
                        break;
                    case DictationMode.Offline:
                        Model.OfflineContext = displayEvent.dictation.Context;
                        break;
                    default:
                        //DictationModeTyped and DictationModeNotKnown.
                        Model.OfflineContext = null;
                        Model.InteractiveContext = null;
                        break;
                }
                Model.DictationPriority = displayEvent.dictation.DictationPriority;
                Model.TemplateKey = displayEvent.dictation.ReportTemplateKey;
                // The dictation's author is used only when the report gave no author key.
                if (authorKey == -1)
                {
                    authorKey = displayEvent.dictation.DictationAuthorKey;
                    Model.Author = displayEvent.dictation.DictationAuthor;
                }
                Model.LastDictationgWorkstation = displayEvent.dictation.LastDictatingWorkstation;
                Model.DictationLastChangedBy = displayEvent.dictation.LastChangedBy;
                // A dictation still in progress overrides the report status to NoReport.
                if (displayEvent.dictation.DictationStatus == DictationStatus.InDict)
                {
                    Model.ReportStatus = Report.ReportStatusCode.NoReport;
                }
            }
            Model.ViewReportPermitted = displayEvent.viewReportPermitted;
            Model.AuthorKey = authorKey;
            Model.ReviewerKey = reviewerKey;
            Model.LastRecievedStudyUid = displayEvent.studyUID;

            // Covers both 0 (no report) and the -1 or 0 a report may carry.
            if (Model.PatientKey <= 0)
            {
                Model.PatientKey = PostStudyModel.getPatientRISKey();
            }
            if (PostStudyModel.ShownStudyInfo != null && PostStudyModel.ShownStudyInfo.Order != null && PostStudyModel.ShownStudyInfo.Order.Patient != null)
                Model.PatientName = PostStudyModel.ShownStudyInfo.Order.Patient.Name.SingleByteName;
        }

        /// <summary>
        /// Reads only the first person in the array, and the last "KEY"-domain id wins. Example:
        /// ids [{KEY,"12"}] give 12. A null or empty array, no ids, or no "KEY" id gives -1.
        /// Non-numeric id text makes int.Parse throw.
        /// </summary>
        internal static int GetUserKey(PersonInfoType[] users)
        {
            int reportAuthorKey = -1;
            if (users != null && users.Length != 0)
            {
                if (users[0].OtherIds != null)
                {
                    foreach (IdType otherId in users[0].OtherIds.Where(otherId => otherId.IdDomain == "KEY"))
                    {
                        reportAuthorKey = int.Parse(otherId.IdText);
                    }
                }
            }
            return reportAuthorKey;
        }

        /// <summary>
        /// Fills only the prior-report fields, leaving the current report's fields untouched, but
        /// it points the remark controller at the prior's comment (null when there is no prior
        /// report).
        /// </summary>
        public void SetPriorStudyDataOnModel(DisplayStudyEvent displayEvent)
        {
            if (displayEvent.report != null)
            {
                Model.PriorReport = displayEvent.report.ReportBody;
                Model.PriorReportKey = (int)displayEvent.report.ReportRef;
                Model.PriorIsPriliminary = displayEvent.report.IsPreliminary;
                Model.PriorReportStatusCode = displayEvent.report.ReportStatus;
                ReportRemarkController.Remark = displayEvent.report.Comment;
                Model.PriorReportRemark = displayEvent.report.Comment;
                Model.PriorReportingStatusInfo = ControllerRegistry.Instance.ReportingStatusController.GetReportingStatusInfo(displayEvent.report);

                //report.ReportAuthor contains the Reviewer or if not present the author
                Model.PriorReviewerKey = GetPriorReviewerKey(displayEvent.report);
                Model.PriorAbnormalFlagCode= displayEvent.report.AbnormalFlagCode;
                if (displayEvent.report.OriginalReportDetails != null)
                {
                    Model.PriorOriginalReportAbnormalFlagCode = displayEvent.report.OriginalReportDetails.AbnormalFlagCode;
                }
            }
            else
            {
                Model.PriorReport = null;
                ReportRemarkController.Remark = null;
                Model.PriorReportingStatusInfo = null;
            }
            SetModelPriorDictationMode(displayEvent);

            Model.PriorDictation = displayEvent.dictation;
            Model.PriorStudyKey = displayEvent.StudyKey;
        }

        /// <summary>
        /// The responsible person wins; the author is used only when no reviewer key is found, and
        /// both missing gives -1.
        /// </summary>
        private int GetPriorReviewerKey(ReportInfo reportInfo)
        {
            int reviewerKey = GetUserKey(reportInfo.ReportResponsible);
            if (reviewerKey != -1)
            {
                return reviewerKey;
            }

            return GetUserKey(reportInfo.ReportAuthor);
        }

        public InitializeReportResult InitializeNewReport()
        {
            // Public entry for a normal new report; CreateAddendum calls the private overload with
            // true for an extended addendum.
            return InitializeNewReport(false);
        }

        /// <summary>
        /// Runs the whole new-report flow: guard, storage-format check, options dialog, locking,
        /// then routing by dictation mode. It returns Cancel when already initialising, when
        /// storage is not RTF, when there is no edit control, when the dialog is not confirmed, on
        /// lock failure, on any exception, or for a mode it does not route. IsInitializing is
        /// cleared in the finally on every path that set it.
        /// </summary>
        private InitializeReportResult InitializeNewReport(bool isExtendedAddendum)
        {
            if (!IsInitializing)
            {
                if (!Model.StorageFormatIsRTF)
                {
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LanguageResources.LR.GetString("LR_NO_DOC"), LanguageResources.LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
                    return InitializeReportResult.Cancel;
                }

                try
                {
                    IsInitializing = true;
                    // Only the unconfirmed-dialog path below re-enables the study status combo;
                    // the other exits leave that to later code.
                    ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = false;

                    XPanderSettings.Instance.MustResizePanes = false;
                    // The status is set to Created before the dialog opens, whatever the user then
                    // chooses.
                    Model.ReportStatus = Report.ReportStatusCode.Created;
                    if (ReportEditControl != null)
                    {
                        ReportOptionsDialogController reportOptionsController;
                        ReportOptionsDialogResult optionsResult;
                        // A failure while preparing or showing the dialog is reported as corrupted
                        // study data and cancels; the outer finally still clears IsInitializing.
                        try
                        {
                            reportOptionsController = ControllerRegistry.Instance.ReportOptionsDialogController;
                            reportOptionsController.Initialize(false, isExtendedAddendum);
                            isReportOptionsDialogOpen = true;
                            optionsResult = reportOptionsController.ShowDialog();
                            isReportOptionsDialogOpen = false;
                        }
                        catch (Exception exception)
                        {
                            log.Error("TypedOrOnlineController.InitializeNewReport: ", exception);
                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_STUDY_DATA_CORRUPTED_ERROR"), 
                                "IMPAX", GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
                            return InitializeReportResult.Cancel;
                        }

                        // Processes pending window messages after the modal dialog closes, before
                        // the slow locking and document work starts.
                        Application.DoEvents();
                        if (optionsResult == ReportOptionsDialogResult.Ok)
                        {
                            EmbeddedReportingView.UpdateUserInterface = false;

                            // An extended addendum locks the report and its exams with the chosen
                            // dictation mode and shows the addendum tab. A normal report locks the
                            // exams for dictation, and only ExamsLockedForDictation counts as
                            // success.
                            if (isExtendedAddendum)
                            {
                                if (!ControllerRegistry.Instance.LockingController.LockReportAndAssociatedExamsForAddendum(reportOptionsController.SelectedDictationMode))
                                {
                                    return InitializeReportResult.Cancel;
                                }
                                ControllerRegistry.Instance.OriginalReportTabController.ShowAddendumTabPage();
                                Model.OriginalDictationMode = DictationMode.Undefined;
                            }
                            else
                            {
                                ReportEditResult result = taskData.LockExamsForDictation(reportOptionsController.ReportOptionsDialogModel.EditReportExamKeys);
                                if (result.resultCode != ReportEditResultCode.ExamsLockedForDictation)
                                {
                                    WarnUserAfterReportEditFailure(result);
                                    return InitializeReportResult.Cancel;
                                }
                            }

                            PostStudyView.Focus();
                            {
                                // Bring up the papyrecord on top
                                PostStudyView.ForceReportOrAddendumTabOnTop(!isExtendedAddendum);
                                ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, true);

                                // The mode is stored before routing. Digital and Offline go to the
                                // digital/offline controller, while Interactive and Typed stay
                                // here; any other mode falls through to the Cancel at the end.
                                Model.CurrentDictationMode = reportOptionsController.ReportOptionsDialogModel.DictationMode;
                                switch (reportOptionsController.ReportOptionsDialogModel.DictationMode)
                                {
                                    case DictationMode.Digital:
                                    case DictationMode.Offline:
                                        return ControllerRegistry.Instance.DigitalOrOfflineController.InitializeNewDigitalOrOfflineDictate(reportOptionsController, isExtendedAddendum);
                                    case DictationMode.Interactive:
                                    case DictationMode.Typed:
                                        return InitializeOnlineReport(reportOptionsController, isExtendedAddendum);
                                }
                            }
                        }
                        else
                        {
                            PostStudyView.Focus();
                            // CancelAndForceRefresh also reloads the shown report info, so the
                            // panel picks up changes made while the dialog was open.
                            if (optionsResult == ReportOptionsDialogResult.CancelAndForceRefresh)
                            {
                                PostStudyModel.TaskData.ForceRefreshOfShownReportInfo();  
                            }                          
                            ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
                        }
                    }
                }
                catch (Exception exception) 
                {
                    // Exceptions outside the dialog step are only logged; the caller sees Cancel.
                    log.Error("InitializeNewReport: ", exception);
                }
                finally
                {
                    PostStudyView.Focus();
                    IsInitializing = false;
                }
            }
            return InitializeReportResult.Cancel;
        }

        /// <summary>
        /// Returns false, with no dictation started, when interactive use is off for the current
        /// report; the combo is disabled and the status set to Created either way.
        /// </summary>
        public bool InitializeNewDictation()
        {
            ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = false;
            Model.ReportStatus = Report.ReportStatusCode.Created;
            if (Model.UseInteractiveForCurrent)
            {
                EmbeddedReportingView.PriorityValue = Model.DictationPriority;
                return ReportDictationEditControl.InitializeNewDictation(false);
            }
            else
            {
                return false;
            }
        }

        public void InitializeExistingDictation(bool setStatusToInEdit)
        {
            ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = false;
            XPanderSettings.Instance.MustResizePanes = false;

            // Optionally moves the dictation to "IN_DICT" on the server. Priority, preliminary
            // flag, reviewer, mode and wave length are kept; a null body and DateTime.MinValue
            // leave the body and change time alone. Failure is only logged.
            if (setStatusToInEdit)
            {
                ReportEditResult result;
                result = PostStudyModel.TaskData.EditDictation(
                    Model.DictationKey,
                    "IN_DICT", // ris status
                    Model.Dictation.DictationPriority,
                    0,
                    null, // no dictation body update
                    Model.IsPreliminary,
                    Model.ReviewerKey,
                    Model.Dictation.DictationMode,
                    DateTime.MinValue, //no lastchangetime
                    Model.Dictation.WaveLength
                    );

                if (result.resultCode != ReportEditResultCode.DictationEditedSuccess)
                {
                    log.Error("Failed to set dictation to status 'IN_DICT'");
                }
            }
            // Interactive init needs an open Word document; without one only the standard-text
            // trees are filled.
            if (Model.UseInteractiveForCurrent && WordReportEditControl.HasActiveDocument)
            {
                //if spm-dictation is already initialised we don't need to init again
                if (!Model.IsInteractiveInitialised)
                {
                    ReportDictationEditControl.InitializeExistingDictation();
                    Model.IsInteractiveInitialised = true;
                }
                EmbeddedReportingView.SpeechController.Mike.ActivateControlDevice();
                EmbeddedReportingView.PriorityValue = Model.Dictation.DictationPriority;
            }
            
            // Filled in every case, unlike InitializeExistingReport, which skips this with
            // third-party dictation.
            ControllerRegistry.Instance.StandardTextController.FillStandardTextTrees();
        }

        public void InitializeExistingReport()
        {
            ReportEditControl.EditReport();
            if (!ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
            {
                ControllerRegistry.Instance.StandardTextController.FillStandardTextTrees();
            }
        }

        public bool ProgressWithAddendum()
        {
            // The flag is raised only for the time the modal question is open; the method returns
            // true only on Yes.
            ConfirmationAddendumShown = true;
            // don't send another addendum when there is a popup confirmation
            GenericDialog.GenericDialogResult respone = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                LanguageResources.LR.GetString("LR_CONFIRM_ADDENDUM"),
                LanguageResources.LR.GetString("LR_WARNING"),
                GenericDialog.GenericDialogButtons.YesNo);
            ConfirmationAddendumShown = false;
            Application.DoEvents();
            return (respone == GenericDialog.GenericDialogResult.Yes);
        }

        private void InitializeAddendum()
        {
            // The interactive path is tried at most once per document, because
            // IsInteractiveInitialised is set whether it succeeds or not. On success nothing else
            // runs; otherwise the Word control's addendum init runs, and its errors are only
            // logged.
            bool interactiveAddendumInitialized = false;
            ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = false;
            // Saved so CancelAddendum can restore the remark if the user changes it during the
            // addendum.
            Model.PreviousReportRemark = ReportRemarkController.Remark;
            if (Model.UseInteractive && !Model.IsInteractiveInitialised)
            {
                if (IAReportEditControl != null && IAReportEditControl.InitializeNewDictation(true, true))
                {
                    IAReportEditControl.InitializeNewAddendum();
                    interactiveAddendumInitialized = true;
                }
                Model.IsInteractiveInitialised = true;
            }

            if (interactiveAddendumInitialized)
            {
                return;
            }

            try
            {
                ReportEditControl.InitializeNewAddendum();
            }
            catch (Exception ex)
            {
                log.Error(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        public void InitializeNewDictationOnReport()
        {
            ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = false;
            Model.PreviousReportRemark = ReportRemarkController.Remark;
            // Same once-per-document rule as InitializeAddendum, but with no Word fallback and the
            // return value of the interactive init ignored.
            if (Model.UseInteractive && !Model.IsInteractiveInitialised)
            {
                if (IAReportEditControl != null)
                {
                    IAReportEditControl.InitializeNewDictation(true);
                }
                Model.IsInteractiveInitialised = true;
            }
        }

        public void CancelAddendum()
        {
            // The earlier remark is restored and persisted only when it was changed, to avoid a
            // needless server write.
            if (ReportRemarkController.Remark != Model.PreviousReportRemark)
            {
                ReportRemarkController.Remark = Model.PreviousReportRemark;
                ReportRemarkController.PersistRemark();
            }
            // The report is stopped without saving. The PACS status goes back to Approved,
            // automatic navigation is switched off, the report is unlocked (a failure is only
            // logged), and the document is reloaded.
            ReportEditControl.StopReport(false, false);
            ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
            ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Approved);
            Model.StatusUpdateEvent.DoAutoNavigation = false;
            if (!PostStudyModel.TaskData.UnlockReport(Model.ReportKey))
            {
                log.ErrorFormat("{0} : could not unlock validated report with key {1}", MethodBase.GetCurrentMethod().Name, Model.ReportKey);
            }
            ReloadCurrentDocument();
        }

        public void ChangeReportReviewer()
        {
            ReportOptionsDialogController reportOptionsController = ControllerRegistry.Instance.ReportOptionsDialogController;
            // The options dialog model is initialised with the current addendum flag and seeded
            // with the model's reviewer before ChangeReportOptions opens it, so it starts on the
            // current reviewer.
            reportOptionsController.Initialize(false, TypedOrOnlineController.IsAddendum);
            reportOptionsController.ReportOptionsDialogModel.ReportReviewerKey = Model.ReviewerKey;

            ControllerRegistry.Instance.ReportingOptionsController.ChangeReportOptions(false);
        }

        public bool SaveAddendum()
        {
            // Freeze UI
            EmbeddedReportingView.UpdateUserInterface = false;

            // Cursor position and the before-save macro come before the interactive files are
            // written and metadata removed; all of this runs before the addendum text is taken
            // from Word.
            ReportEditControl.SaveCursorPosition();
            ReportingComponentResolver.ImpaxSpecific.RunMacroBeforeSave();
            if (IAReportEditControl != null)
            {
                IAReportEditControl.SaveIADocsToFiles(); // save the document content into files before closing
                IAReportEditControl.RemoveInteractiveMetaData(); //remove metadata dictation in the rtf of the template first save.
            }

            ReportDetailsContainerReportBody report;
            // With two validation buttons, the full-validation print option decides; with one, the
            // plain validation print option.
            bool printAllowed = PostStudyModel.TaskData.RisParameters.EnableTwoValidationButtons ? Model.FinishReportingDialogModel.AutomaticallyPrintReportForFullValidation : Model.FinishReportingDialogModel.AutomaticallyPrintReportForValidation;
            if (printAllowed)
            {
                report = ReportEditControl.StopAddendum(true, Model.ReportKey, Model.PatientKey, false);
            }
            else
            {
                report = ReportEditControl.StopAddendum(false, false);
            }
            // edit the report
            ReportEditResult result = PostStudyModel.TaskData.EditReportAndDictation(new EditReportAndDictationParams(Model.ReportKey, "AV", -1,
                                                                                   report, null, null, null,
                                                                                   Model.IsPreliminary,
                                                                                   false));

            Model.Report = report;
            Model.ReportStatus = Report.ReportStatusCode.Finalized;
            Model.IsPreliminary = false;
            // When the report is too big, it is unlocked and the user sees the size limit from
            // BlobBufferSizeMax in MB. On OK the study becomes Approved and may print. Any other
            // code only gets the refresh below.
            if (result.resultCode == ReportEditResultCode.ReportSizeExceededLimitation)
            {
                // show failed dialog
                PostStudyModel.TaskData.UnlockReport(Model.ReportKey);
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, 
                    string.Format("{0} ({1} MB)", LR.GetString("LR_REPORT_SIZE_EXCEEDED_ERROR"), taskData.RisServerParameters.BlobBufferSizeMax), 
                    LR.GetString("LR_ERROR"), ZenlaDex.Framework.GenericDialog.GenericDialogButtons.OK);
            }
            else if (result.resultCode == ReportEditResultCode.OK)
            {
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Approved);
                if (printAllowed)
                {
                    // print report
                    ControllerRegistry.Instance.ReportPrintController.Print(!taskData.RisParameters.EOLPrintToDefault);
                }
            }

            PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
            Model.ClearEditStudyReportInfos();

            // True only when the server kept the addendum.
            return result.resultCode == ReportEditResultCode.OK;
        }

        public void CancelNewReport(PacsStudyStatus status)
        {
            // Interactive reports finish the dictation with no saving; other reports stop the Word
            // report without saving.
            if (Model.UseInteractiveForCurrent)
            {
                DictationBody[] dictationBodies = null;
                ReportDetailsContainerReportBody reportContainer = null;
                ReportDictationEditControl.FinishDictation(false, false, false, ref dictationBodies, ref reportContainer, false);
            }
            else //not interactive
            {
                ReportEditControl.StopReport(false, false); // also removes all metadata
            }
            ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();

            // delete the report object when interactive and the user did not record any dictation
            if (Model.CurrentDictationMode != DictationMode.Digital && Model.CurrentDictationMode != DictationMode.Offline)
            {
                ReportEditResult result = PostStudyModel.TaskData.DeleteReport(Model.ReportKey, false);
                if (result.resultCode != ReportEditResultCode.ReportDeletedSuccess)
                {
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LanguageResources.LR.GetString("LR_FAILED_TO_DELETE_REPORT"), LanguageResources.LR.GetString("LR_ERROR"));
                    log.Error("Failed to delete report with key : " + Model.ReportKey);
                }
            }

            ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(status);
            // The key is cleared and the document reloaded before the protection form is hidden,
            // and the combo is re-enabled last.
            Model.ReportKey = -1;
            ReloadCurrentDocument();

            if (Model.CurrentDictationMode != DictationMode.Digital && Model.CurrentDictationMode != DictationMode.Offline)
            {
                // report content was active when the user cancelled so hide the protection form
                ReportEditControl.HideProtectionForm();
            }
            ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
        }

        public void CancelNewReport()
        {
            // Cancelling without a status resets the study to New.
            CancelNewReport(PacsStudyStatus.New);
        }

        private void ReloadCurrentDocument()
        {
            // Also clears IsInteractiveInitialised, so the next edit of this document runs
            // interactive init again.
            XPanderSettings.Instance.MustResizePanes = false;
            Model.ClearEditStudyReportInfos();
            Model.IsInteractiveInitialised = false;
            taskData.ForceRefreshOfShownReportInfo();
        }

        public void CancelEditingReport()
        {
            // Ends editing without saving. The report is unlocked, and any dictation is unlocked
            // with its exams and its edit cancelled on the server. After the reload, the PACS
            // study status is set again from what the model still holds.
            if (Model.UseInteractiveForCurrent)
            {
                DictationBody[] dictationBodies = null;
                ReportDetailsContainerReportBody reportContainer = null;
                ReportDictationEditControl.FinishDictation(false, false, false, ref dictationBodies, ref reportContainer, false);
            }
            else //not interactive
            {
                ReportEditControl.StopReport(false, false);
            }

            ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
            if (!PostStudyModel.TaskData.UnlockReport(Model.ReportKey))
            {
                log.ErrorFormat("{0} : could not unlock validated report with key {1}", MethodBase.GetCurrentMethod().Name, Model.ReportKey);
            }

            // The dictation only has to be unlocked in this scenario
            if (Model.Dictation != null)
            {
                ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(Model.DictationKey, Model.Dictation.RisStatus);
                taskData.CancelEditDictation(Model.DictationKey);
            }

            ReloadCurrentDocument();
            // A non-empty report sets Reported. Otherwise the status follows the dictation; with
            // no dictation either, the status is left as it is.
            if (Model.Report != null && !String.IsNullOrEmpty(Model.Report.Value))
            {
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Reported);
            }
            else if (Model.Dictation != null)
            {
                // A parked dictation counts as dictated and any other as started; either becomes
                // the trainee variant when the user or the report author is a resident.
                if (Model.Dictation.DictationStatus == DictationStatus.Parked)
                {
                    if (Model.UserIsResident || Model.AuthorIsResident)
                    {
                        ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.TraineeDictated);
                    }
                    else
                    {
                        ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Dictated);
                    }
                }
                else
                {
                    if (Model.UserIsResident || Model.AuthorIsResident)
                    {
                        ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.TraineeDictationStarted);
                    }
                    else
                    {
                        ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.DictationStarted);
                    }
                }
            }

            ReportEditControl.HideProtectionForm();
            ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
        }

        /// <summary>
        /// Moves a validated report back to an editable state on the server with status "IL". It
        /// first restores interactive records when an interactive dictation exists, re-edits the
        /// document and adds a status line. It then updates the abnormal flag, autotexts and
        /// watermark, takes the body (and dictation) out of the editor, and sends them with the
        /// model's LastChangeDateTime.
        /// </summary>
        public void UnvalidateReport(bool cycleToNextWorkItem)
        {
            EmbeddedReportingView.UpdateUserInterface = false;

            if (Model.CurrentDictationMode == DictationMode.Interactive && Model.UseInteractive && Model.DictationKey != 0)
            {
                //When unvalidating, make sure we restore the Interactive records.
                ControllerRegistry.Instance.ReportDisplayController.DisplayDictationFromModel();
                InitializeExistingDictation(false);
            }

            ReportDetailsContainerReportBody reportContainer = null;
            DictationInfo dictationInfo = null;
            string ristatus = null;

            ReportEditControl.EditReport();

            ControllerRegistry.Instance.StatusTableController.InsertStatusLineAndTable("IL");

            // With abnormal flags disabled, the selection counts as empty and no flag update is
            // tried.
            string selectedAbnormalFlag = PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Disabled 
                ? String.Empty : View.SelectedAbnormalFlagValue; 
            if (!String.IsNullOrEmpty(selectedAbnormalFlag))
            {
                UpdateAbnormalFlagIfChanged();
            }

            ReportEditControl.UpdateAutoTexts(Model.PatientKey, Model.ReportKey);

            if (taskData.RisParameters.UseWatermark)
            {
                // The preliminary watermark wins only when preliminaries are enabled and this
                // report is preliminary; otherwise the unvalidated watermark is used.
                int watermarkId = (int)WatermarkIndexes.WatermarkUnvalidated;
                if (EnablePreliminary && Model.IsPreliminary)
                {
                    watermarkId = (int)WatermarkIndexes.WatermarkPreliminary;
                }
                ControllerRegistry.Instance.PreliminaryAndWatermarkController.ChangeWatermark(watermarkId);
            }

            // An interactive dictation is finished into its own bodies. A non-interactive
            // dictation gets the speech version and server recorded. Without a dictation, a report
            // that is or was interactive is sent with "OUTOFSYNC".
            if (Model.UseInteractiveForCurrent && Model.CurrentDictationMode == DictationMode.Interactive && Model.DictationKey != 0)
            {
                dictationInfo = Model.Dictation;
                IAReportEditControl.FinishDictation(true, false, false, ref dictationInfo.DictationBodies, ref reportContainer, false);
            }
            else
            {
                if (Model.DictationKey != 0)
                {
                    dictationInfo = Model.Dictation;
                    dictationInfo.SpeechMagicVersion = Interactive.FacadeInteractive.Instance().SpeechMagicVersion;
                	dictationInfo.SpeechMagicServer = ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                	reportContainer = ReportEditControl.StopReport(true, false);
                }
                else
                {
                    reportContainer = ReportEditControl.StopReport(true, false);
                    if (Model.CurrentDictationMode == DictationMode.Interactive || Model.OriginalDictationMode == DictationMode.Interactive)
                    {
                        ristatus = "OUTOFSYNC";
                    }
                }
            }

            // edit the report and dictation
            ReportEditResult result = PostStudyModel.TaskData.EditReportAndDictation(new EditReportAndDictationParams(Model.ReportKey, "IL", -1,
                                                                                   reportContainer, dictationInfo, ristatus, Model.LastChangeDateTime,
                                                                                   Model.IsPreliminary, Model.SignOffDictationPutToOutOfSync));

            // Success sets the study to Reported and passes the cycle wish to auto-navigation.
            // ReportWasChanged (the server copy changed since LastChangeDateTime) only warns.
            // Other codes are silent, and the refresh always runs.
            if (result.resultCode == ReportEditResultCode.ReportEditedSuccess)
            {
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Reported);
                if (Model.StatusUpdateEvent != null)
                    Model.StatusUpdateEvent.DoAutoNavigation = cycleToNextWorkItem;
            }
            else if (result.resultCode == ReportEditResultCode.ReportWasChanged)
            {
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
            }

            IsForceToRefresh = true;
            PostStudyModel.TaskData.ForceRefreshOfShownReportInfo();
        }

        public void SendReportBack()
        {
            // The remark popup is modal and always shown first; only a partially validated report
            // is then unvalidated, moving on to the next work item.
            ReportRemarkController.ShowModalReportRemarkPopup();
            if (Model.ReportStatus == Report.ReportStatusCode.PartiallyValidated)
            {
                UnvalidateReport(true);

                if (Model.CurrentDictationMode == DictationMode.Interactive)
                {
                    ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
                }
            }
        }

        public void SendReportBackWhileEdit()
        {
            ReportRemarkController.ShowModalReportRemarkPopup();
            // The abnormal flag is checked first, and autotexts are updated only when the server
            // accepted a changed flag.
            string selectedAbnormalFlag = PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Disabled
                ? String.Empty : View.SelectedAbnormalFlagValue; 
            if (!String.IsNullOrEmpty(selectedAbnormalFlag) && UpdateAbnormalFlagIfChanged())
            {
                WordReportEditControl.UpdateAutoTexts(Model.PatientKey, Model.ReportKey);
            }
            // The report is saved as existing and unsigned, and the selected flag code (empty when
            // flags are disabled) goes with it.
            SaveReportParams saveReportParams = new SaveReportParams
            {
                NewReport = false,
                SignDuringSave = false,
                UnsignDuringSave = true,
                ValidationMode = Report.ValidationMode.FullAndPartialValidation,
                AbnormalFlagCode = selectedAbnormalFlag
            };
            // The document is unprotected before saving. Afterwards the next report is cycled to
            // only when the worklist item is not a PACS study.
            ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);
            ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams);
            if (Model.CurrentDictationMode == DictationMode.Interactive)
            {
                ControllerRegistry.Instance.PhilipsController.EnsureIADocumentIsClosed();
            }
            if (!(Model.WorkListItem is PacsStudy))
            {
                CallCycleNextReport();
            }
        }

        /// <summary>
        /// Delete the dictation in Speechmagic and by setting the status value (of the dictation object instance) to DL. 
        /// Work list status is not changed. Only the caller side has this context, so only the caller side can change that status.
        /// </summary>
        public void DeleteDictation()
        {
            // delete the dictation
            ReportEditResult result = PostStudyModel.TaskData.DeleteDictation(Model.DictationKey);
            // On failure only a log entry is written; the model and UI keep the dictation.
            if (result.resultCode != ReportEditResultCode.DictationDeletedSuccess)
            {
                log.ErrorFormat("Failed to delete dictation with key {0}. ", Model.DictationKey);
                return;
            }
            UpdateUIAndModelAfterReportDeletion();
        }

        /// <summary>
        /// Updates the User Interface and Model after a Report Deletion.
        /// </summary>
        public void UpdateUIAndModelAfterReportDeletion()
        {
            ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.New);
            //Delete dictation in Philips
            if (Model.Dictation.DictationMode != DictationMode.Digital)
            {
                ControllerRegistry.Instance.PhilipsController.DeleteDictationInPhilips(Model.DictationKey);
            }
            Model.ReportKey = -1;
            Model.CurrentStudyKey = -1;
            Model.Dictation = null;
            // Because dictation is now always there, update has to be forced
            taskData.ForceRefreshOfShownReportInfo();
        }

        /// <summary>
        /// The flag adds log lines and is passed to the server delete. A validated report is
        /// refused with an error. Any other failure logs and refreshes. Success resets the study
        /// status to New and clears both keys.
        /// </summary>
        public void DeleteReport(Boolean CheckOnReportAndDictation)
        {
            // Freeze UI
            View.UpdateUserInterface = false;

            if (CheckOnReportAndDictation)
            {
                log.Error("DeleteCrashedReport: Attempting to delete report with key: " + Model.ReportKey);
            }

            // A key of 0 is only logged; the delete is still sent.
            if (Model.ReportKey == 0)
            {
                log.Error("IASpeechReportingController: Delete of Report with Key 0");
            }

            ReportEditResult result = taskData.DeleteReport(Model.ReportKey, CheckOnReportAndDictation);

            if (result.resultCode == ReportEditResultCode.TryToDeleteValidatedReport)
            {
                GenericDialog.Show(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm, LanguageResources.LR.GetString("LR_CANNOT_DELETE_VALIDATED_REPORT"), LanguageResources.LR.GetString("LR_ERROR"));
                return;
            }
            
            if (result.resultCode != ReportEditResultCode.ReportDeletedSuccess)
            {
                log.Error("Failed to delete report with key : " + Model.ReportKey);
                taskData.ForceRefreshOfShownReportInfo();
                return;
            }

            if (CheckOnReportAndDictation)
            {
                log.Error("Succesfully deleted report with key : " + Model.ReportKey);
            }

            ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.New);
            Model.ReportKey = -1;
            Model.CurrentStudyKey = 0;

            taskData.ForceRefreshOfShownReportInfo();
        }

        public void ToggleReportRemark()
        {
            ReportRemarkController.ToggleVisible();
            // Toggling the remark can change what the protection form must cover, so it is
            // recomputed straight away.
            ManageProtectionForm();
        }

        public void ToggleSkipReportOptions()
        {
            // Each toggle flips the model flag, mirrors it into the menu check mark and saves it
            // in the profile.
            Model.SkipReportingOptionsDialog = !Model.SkipReportingOptionsDialog;
            EmbeddedReportingView.SkipReportOptionsMenuChecked = Model.SkipReportingOptionsDialog;
            EmbeddedReportingProfile.Instance.SkipReportingOptionsDialog = Model.SkipReportingOptionsDialog;
        }

        public void ToggleSkipEOLDialog()
        {
            Model.SkipEolDialog = !Model.SkipEolDialog;
            EmbeddedReportingView.SkipEOLDialogMenuChecked = Model.SkipEolDialog;
            EmbeddedReportingProfile.Instance.SkipEOLDialog = Model.SkipEolDialog;
        }


        public void RestartWord()
        {
            ReportEditControl.RestartWord();
        }

        public bool CheckContent()
        {
            return CheckContent(ZenlaDex.TextArea.Views.ViewRegistry.Instance.ApplicationForm);
        }

        public bool CheckContent(Form parent)
        {
            // The check applies only right after a new typed report or a no-report state; every
            // other previous state passes. A model already marked EmptyReportChecked also passes.
            if (!(CurrentState.PreviousState is NewTypedReportState || CurrentState.PreviousState is NoReportState))
            {
                return true;
            }

            if (Model.EmptyReportChecked)
            {
                return true;
            }

            if (Model.UseInteractiveForCurrent)
            {
                // The dictation's emptiness is only logged; the decision rests on the Word report
                // alone.
                bool dictationEmpty = ReportDictationEditControl.DictationEmpty;
                if (log.IsDebugEnabled)
                {
                    log.Debug("Dictation empty?" + dictationEmpty);
                }
            }

            // An empty report while the application is exiting passes without a question.
            // Otherwise Yes passes, and No turns UI updates back on and returns false.
            if (ReportEditControl.ReportEmpty && !EndSessionDialogController.IsApplicationExiting)
            {

                ConfirmationEmptyReportShown = true;
                GenericDialog.GenericDialogResult respone = GenericDialog.Show(parent,
                    LanguageResources.LR.GetString("LR_REPORT_NO_CONTENT"),
                    LanguageResources.LR.GetString("LR_WARNING"),
                    GenericDialog.GenericDialogButtons.YesNo);
                ConfirmationEmptyReportShown = false;

                if (respone == GenericDialog.GenericDialogResult.Yes)
                {
                    return true;
                }
                EmbeddedReportingView.UpdateUserInterface = true;
                return false;
            }
            // Report not empty => continue //
            return true;
        }

        /// <summary>
        /// Unlocks the report, then saves the interactive dictation as a new or edited dictation:
        /// "PND_CORR" when submitting for correction, "IA_SUSPEND" otherwise. A failed unlock, or a
        /// report that is not interactive, ends early. The finally resets standard texts, clears
        /// edit infos, refreshes and re-enables the combo on every exit, early ones included.
        /// </summary>
        public void SaveOnlineDictation(bool submitForCorrection)
        {
            // Freeze UI
            EmbeddedReportingView.UpdateUserInterface = false;

            try
            {
                if (!PostStudyModel.TaskData.UnlockReport(Model.ReportKey))
                {
                    log.Error(string.Format("{0} : could not unlock report with key {1}", MethodBase.GetCurrentMethod().Name, Model.ReportKey));
                    return;
                }

                if (!Model.UseInteractiveForCurrent)
                    return;



                string selectedAbnormalFlag = PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Disabled
                    ? String.Empty : View.SelectedAbnormalFlagValue; 
                if (!string.IsNullOrEmpty(selectedAbnormalFlag) && UpdateAbnormalFlagIfChanged())
                {
                    WordReportEditControl.UpdateAutoTexts(Model.PatientKey, Model.ReportKey);
                }

                ReportEditControl.SaveCursorPosition();
                ReportingComponentResolver.ImpaxSpecific.RunMacroBeforeSave();
                int prio = Model.DictationPriority;
                string ristatus;

                DictationBody[] dictationBodies = null;
                ReportDetailsContainerReportBody reportContainer = null;

                // Finishing fills dictationBodies, which both the create and edit calls below send
                // to the server.
                ReportDictationEditControl.FinishDictation(true, false, false, ref dictationBodies, ref reportContainer, false);

                if (submitForCorrection)
                {
                    ristatus = "PND_CORR";
                    Model.ReportStatus = Report.ReportStatusCode.PendingCorrection;
                }
                else
                {
                    ristatus = "IA_SUSPEND";
                    Model.ReportStatus = Report.ReportStatusCode.Suspended;
                }

                // A key of 0 means no dictation is saved yet, so one is created. Type "A" marks an
                // addendum; otherwise Type is null.
                if (Model.DictationKey == 0)
                {
                    int authorKey = Model.AuthorKey;
                    DictationInfo dictationInfo = new DictationInfo
                    {
                        DictationMode = Model.CurrentDictationMode,
                        DictationBodies = dictationBodies,
                        DictationPriority = prio,
                        DictationStatus = submitForCorrection ? DictationStatus.PendingCorrection : DictationStatus.Parked,
                        Context = Model.SpeechContext,
                        Type = IsAddendum ? "A" : null
                    };
                    int templateKey = Model.TemplateKey;
                    dictationInfo.SpeechMagicVersion = Interactive.FacadeInteractive.Instance().SpeechMagicVersion;
                	dictationInfo.SpeechMagicServer = ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();

                    // Created with the model's author, template, preliminary flag, reviewer and
                    // selected abnormal flag (empty when flags are disabled).
                    ReportEditResult newDictResult = PostStudyModel.TaskData.SaveNewDictation(Model.EditReportExamKeys, dictationInfo, ristatus, authorKey, templateKey, Model.IsPreliminary, Model.ReviewerKey, selectedAbnormalFlag);

                    // A failed create is shown to the user and nothing more is saved or put on
                    // the model; the finally still restores the UI.
                    if (newDictResult.resultCode == ReportEditResultCode.DictationCreatedSuccess)
                        dictationInfo.DictationKey = newDictResult.key;
                    else
                    {
                        log.Error("Failed to save new dictation");
                        GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_SAVE_FAILED_TRY_AGAIN"), LR.GetString("LR_ERROR"));
                        return;
                    }

                    Model.Dictation = dictationInfo;
                }
                else
                {
                    ReportEditResult result;
                    result = PostStudyModel.TaskData.EditDictation(
                        Model.DictationKey,
                        ristatus,
                        prio,
                        0,
                        dictationBodies,
                        Model.IsPreliminary,
                        Model.ReviewerKey,
                        Model.Dictation.DictationMode,
                        DateTime.MinValue,
                        Model.Dictation.WaveLength);

                    if (result.resultCode != ReportEditResultCode.DictationEditedSuccess)
                    {
                        log.Error("Failed to edit dictation properties");
                        GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_SAVE_FAILED_TRY_AGAIN"), LR.GetString("LR_ERROR"));
                        return;
                    }
                    // The model takes the new bodies and priority only after the server accepted
                    // the edit.
                    Model.Dictation.DictationBodies = dictationBodies;
                    Model.DictationPriority = prio;
                    Model.Dictation.DictationPriority = prio;
                }

                // Submitting leaves the report PendingCorrection and marks dictation started
                // (trainee variant for residents). A suspend ends with the model status Created
                // and no study status change.
                if (submitForCorrection)
                {
                    Model.ReportStatus = Report.ReportStatusCode.PendingCorrection;
                    ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(
                        Model.UserIsResident ? PacsStudyStatus.TraineeDictationStarted : PacsStudyStatus.DictationStarted);
                }
                else
                    Model.ReportStatus = Report.ReportStatusCode.Created;
            }
            finally
            {
                // Restore previous standard text when dictation saved.
                ControllerRegistry.Instance.StandardTextController.StandardTextControl.SetStandardTree(ControllerRegistry.Instance.StandardTextController.StandardTextControl.CreateNodeInfo());
                ControllerRegistry.Instance.StandardTextController.StandardTextControl.SetStandardTreeUser(ControllerRegistry.Instance.StandardTextController.StandardTextControl.CreateNodeInfoUser());             

                Model.ClearEditStudyReportInfos();

                // Re-request view info so desired buttons are checked
                PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();

                ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
            }
        }

        public void SetEditMode()
        {
            // Each mode sets its own border colour. Edit mode hides the protection form, while the
            // other modes let the control decide whether to show it.
            EmbeddedReportingView.BorderColor = Infrastructure.Colors.ColorEditMode;
            ReportEditControl.HideProtectionForm();
        }

        public void SetViewMode()
        {
            EmbeddedReportingView.BorderColor = Infrastructure.Colors.ColorViewMode;
            ReportEditControl.ManageProtectionForm();
        }

        public void SetDictationMode()
        {
            EmbeddedReportingView.BorderColor = Infrastructure.Colors.ColorDictationMode;
            ReportEditControl.ManageProtectionForm();
        }

        public void SetSpellingMode()
        {
            EmbeddedReportingView.BorderColor = Infrastructure.Colors.ColorSpellingMode;
            ReportEditControl.ManageProtectionForm();
        }

        public void ShowReportRemarkIfRemarkExists(ReportInfo report)
        {
            // The popup is always hidden first. With a report, outside the prior view, coming back
            // from the prior view or staying on the same study only restores the model's remark.
            // Otherwise, when IsReportValidated holds and the remark popup is wanted, the popup is
            // managed.
            ReportRemarkController.HideReportRemarkPopup();

            if (report != null)
            {
                if (!(CurrentState is ViewPriorState))
                {
                    if (CurrentState.PreviousState is ViewPriorState || !hasModelChanged)
                    {
                        ReportRemarkController.Remark = Model.ReportRemark;
                        return;
                    }
                }

                if (IsReportValidated() && Model.PopupReportRemark && ReportRemarkController != null)
                {
                    ReportRemarkController.ManageReportRemarkPopup();
                }
            }
        }

        public void ResetReportRemark()
        {
            ReportRemarkController.Remark = null;
        }

        /// <summary>
        /// SpellChecker
        /// </summary>
        public void GetPrefixAndSuffix(out int currentLanguageId, out string prefix, out string prefixPhonetics, out string suffix, out string suffixPhonetics)
        {
            // Without a dictation control, the caller gets empty strings and language id 0.
            prefix = prefixPhonetics = suffix = suffixPhonetics = string.Empty;
            currentLanguageId = 0;
            if (ReportDictationEditControl != null)
            {
                ReportDictationEditControl.GetPrefixAndSuffix(out currentLanguageId, out prefix, out prefixPhonetics, out suffix, out suffixPhonetics);
            }
        }

        #endregion
        #endregion
        #region private methods

        public void ShowFinishReportingDialog()
        {
            new FinishReportingDialogController(ControllerRegistry.Instance.TypedOrOnlineController, Model.FinishReportingDialogModel).DoShow();
        }

        public void UpdateDescriptionSubmitButton()
        {
            // The submit button's text depends only on whether the current mode is Digital.
            bool inDigitalMode = Model.CurrentDictationMode == DictationMode.Digital;
            EmbeddedReportingView.UpdateDescriptionSubmitButton(inDigitalMode);
        }

        public void SetCursorAtTheEndOfDocument()
        {
            ReportEditControl.SetCursorAtLastSaveLocation();
        }

        public void ForceCorrupt()
        {
            ReportDictationEditControl.ForceCorrupt();
        }

        public void KeepStatistics()
        {
            ReportEditControl.KeepStatistics();
        }

        public void ViewSetRecognizerButton(bool inDictationMode)
        {
            // The recognizer button shows as checked when not in dictation mode.
            EmbeddedReportingView.RecognizerButtonChecked = !inDictationMode;
        }

        public void SetWordFocus()
        {
            ReportEditControl.SetWordToFront();
        }

        public void HidePreliminaryButton()
        {
            EmbeddedReportingView.PreliminaryButtonEnabled = EmbeddedReportingView.PreliminaryButtonVisible = false;
        }

        public void RecordStandy()
        {
            if (!(CurrentState.PreviousState is ViewPriorState)) // After the user clicks the prior history button a couple of states are entered, should not record standby.
            {
                ControllerRegistry.Instance.ReportSpeechController.RecordStandby();
            }
        }

        public void UnsubscribeObserverInteractive()
        {
            if (ReportDictationEditControl != null)
            {
                ReportDictationEditControl.UnsubscribeObserverInteractive();
            }
        }

        public void SubscribeObserverInteractive()
        {
            if (ReportDictationEditControl != null)
            {
                ReportDictationEditControl.SubscribeObserverInteractive();
            }
        }
        public Report.ValidationMode GetReportValidationMode(AbstractApplicationEvent @event)
        {
            // A partial-validation event maps to Partial and a full-validation event to Full; any
            // other event means both kinds of validation.
            if (@event is PartialValidationEvent)
            {
                return Report.ValidationMode.Partial;
            }
            else if (@event is FullValidationEvent)
            {
                return Report.ValidationMode.Full;
            }
            else
            {
                return Report.ValidationMode.FullAndPartialValidation;
            }
        }
        #endregion

        public void CallCyclePreviousReport()
        {
            ViewRegistry.Instance.EmbeddedReportingUserControl.CallCyclePreviousReport();
        }

        public void CallCycleNextReport()
        {
            ViewRegistry.Instance.EmbeddedReportingUserControl.CallCycleNextReport();
        }

        public void StartDictationFromImageArea()
        {
            CurrentState.EditReport(new EditReportEvent(null, null));
            EmbeddedReportingView.UpdateUserInterface = true;
        }

        public void HideDictationProtectionForm()
        {
            if (ReportEditControl != null)
            {
                ReportEditControl.HideProtectionForm();
            }
        }

        public void ManageProtectionForm()
        {
            if (ReportEditControl != null && !(CurrentState is AbstractViewOriginalReportTabOrPriorState))
            {
                ReportEditControl.ManageProtectionForm();
            }
        }

        public void NavigateToBookMark(string bookMark)
        {
            if (ReportEditControl != null)
            {
                ReportEditControl.NavigateToBookMark(bookMark);
            }
        }

        public void ChangeFont(ChangeFontEvent.FontChange fontChange)
        {
            // Each click changes zoom by 10 and stores the result in the profile. Example: zoom
            // 100 becomes 110 on increase and 90 on decrease.
            if (ReportEditControl != null)
            {
                if (fontChange == ChangeFontEvent.FontChange.IncreseFont)
                {
                    ReportEditControl.ZoomLevel += 10;
                }
                else
                {
                    ReportEditControl.ZoomLevel -= 10;
                }
                EmbeddedReportingProfile.Instance.ReportZoomSize = ReportEditControl.ZoomLevel;
            }
        }

        public void NavigateToBegin()
        {
            ReportEditControl.NavigateToBegin();
        }

        public void ProtectWord()
        {
            ReportEditControl.ProtectWord();
        }

        public void UnProtectWord()
        {
            ReportEditControl.UnprotectWord(false);
        }

        public int RetrieveSoundVolume()
        {
            int volume;
            // The volume comes from the dictation control through an out parameter.
            ReportDictationEditControl.RetrieveSoundVolume(out volume);
            return volume;
        }

        /// <summary>
        /// Both refills build the list from the same lookup and replace the whole array on the
        /// model.
        /// </summary>
        public void RefillStudyReportInfosOnEdit()
        {
            List<StudyReportInfo> studyReportInfos = GetStudyReportInfos();
            Model.EditStudyReportInfo = studyReportInfos.ToArray();
        }
        public void RefillStudyReportInfosOnView()
        {
            List<StudyReportInfo> studyReportInfos = GetStudyReportInfos();
            Model.ViewStudyReportInfo = studyReportInfos.ToArray();
        }

        /// <summary>
        /// Keeps the procedures of the service request that belong to this report or dictation,
        /// matching by report key or dictation key. In an addendum the original report's key is
        /// used, so the parent's procedures match. A zero model key turns that kind of match off.
        /// Entries without a StudyUID are skipped, and each kept study's cached report info is
        /// cleared.
        /// </summary>
        private List<StudyReportInfo> GetStudyReportInfos()
        {
            List<StudyReportInfo> studyReportInfos = new List<StudyReportInfo>();
            StudyReportInfo[] procedures;
            if (PostStudyModel.GetProceduresForServiceRequest(out procedures))
            {
                foreach (var procedure in procedures)
                {
                    bool reportHasSameKey = procedure.ReportKey == (IsAddendum ? Model.OriginalReportKey : Model.ReportKey);
                    if ((Model.ReportKey != 0 && reportHasSameKey) || (Model.DictationKey != 0 && procedure.DictationKey == Model.DictationKey)) // report with key, dictation with key
                    {
                        if (procedure.StudyUID != null)
                        {
                            PostStudyModel.TaskData.ClearCacheOfReportInfoForStudy(procedure.StudyUID);
                            studyReportInfos.Add(procedure);
                        }
                    }
                }
            }
            return studyReportInfos;
        }

        #region States

        #region Common State methods

        internal void ManageButtonsForDigitalOrOfflineEditState()
        {
            // State classes call these ManageButtonsFor… methods to set every panel control for
            // one state; several setters also apply rights or addendum rules of their own.
            EditReportText = LR.GetString(IsAddendum ? "LR_EDIT_ADDENDUM" : "LR_EDIT_REPORT");
            EditReportEnabled = false;
            SignReportEnabled = false;
            EOLEnabled = true;
            SaveReportEnabled = false;
            CancelReportEnabled = true;
            ReportRemarkEnabled = false;
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            StandardTextVisible = false;
            DeleteReportEnabled = false;
            UnvalidateReportEnabled = false;
            ReportAttributesEnabled = false;
            // The view-dictation control is shown and enabled together, only when the common
            // controller reports a report is available.
            ViewDictationVisible = ViewDictationEnabled = ControllerRegistry.Instance.CommonReportAndAddendumController.IsReportAvailable();
            PriorityVisible = true;
            PriorityEnabled = true;
            ReportRemarkVisible = false;
            ReportViewsEnabled = false;
            FontButtonsVisible = false;
            FontButtonsEnabled = false;
            HideSignOffButtons();
            ProgressTextBoxVisible = false;
            SendBackButtonVisible = false;
            SubmitCorrectionVisible = true;
            SubmitCorrectionEnabled = true;
            SuspendDictationVisible = !IsAddendum;
            // Visible outside addenda, but enabled only when the user may suspend.
            SuspendDictationEnabled = AuthorizationManager.Instance.IsAllowedToSuspend();
            VolumeIndicatorVisible = true;
            PrintVisible = false;
            PrintEnabled = false;
        }

        internal void ManageButtonsForDigitalNewState()
        {
            EditReportText = LR.GetString("LR_EDIT_DICTATION");
            EditReportEnabled = false;
            SignReportEnabled = false;
            // Standard texts are hidden only for addenda; for a new report their visibility is
            // left as it was.
            if (IsAddendum)
            {
                StandardTextVisible = false;
            }
            EOLEnabled = true;
            SaveReportEnabled = false;
            CancelReportEnabled = true;
            ReportRemarkVisible = false;
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            DeleteReportEnabled = false;
            UnvalidateReportEnabled = false;
            ReportRemarkEnabled = false;
            ReportAttributesEnabled = false;
            PriorityVisible = true;
            PriorityEnabled = true;
            ReportViewsEnabled = false;
            FontButtonsVisible = false;
            FontButtonsEnabled = false;
            HideSignOffButtons();
            ProgressTextBoxVisible = false;
            SendBackButtonVisible = false;
            SubmitCorrectionVisible = true;
            SubmitCorrectionEnabled = true;
            SuspendDictationVisible = PostStudyModel.SuspendEnabled;
            SuspendDictationEnabled = true;
            VolumeIndicatorVisible = true;
            PrintEnabled = false;
            PrintVisible = false;
        }


        internal void ManageButtonsForOnlineOrTypedNewState()
        {
            EditReportText = LR.GetString(IsAddendum ? "LR_EDIT_ADDENDUM" : "LR_EDIT_REPORT");
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            StandardTextVisible = Model.ShowStandardTexts;
            EditReportEnabled = false;
            SignReportEnabled = true;
            EOLEnabled = true;
            SaveReportEnabled = true;
            CancelReportEnabled = true;
            ReportRemarkEnabled = true;
            ReportAttributesEnabled = false;
            bool useInteractive = Model.UseInteractiveForCurrent;
            // Priority, submit, suspend and the volume indicator depend on interactive use for the
            // current report; submit and suspend also need their PostStudyModel switches.
            PriorityEnabled = PriorityVisible = useInteractive;
            ReportViewsEnabled = false;
            FontButtonsEnabled = true;
            HideSignOffButtons();
            ProgressTextBoxVisible = false;
            SendBackButtonVisible = false;
            SubmitCorrectionEnabled = useInteractive && PostStudyModel.IASubmitEnabled;
            SuspendDictationEnabled = useInteractive && PostStudyModel.SuspendEnabled;
            SuspendDictationVisible = true;
            VolumeIndicatorVisible = useInteractive;
            PrintEnabled = false;

            DeleteReportEnabled = false;
            UnvalidateReportEnabled = false;
            // The audio wizard is enabled only outside IDictatable states, and its setter also
            // requires the speech setting.
            AudioWizardButtonEnabled = !(Context.CurrentState is IDictatable);            
            EmbeddedReportingView.PreliminaryButtonVisible = EnablePreliminary;
            EmbeddedReportingView.PreliminaryButtonEnabled = !IsAddendum;
            View.ChangReviewerEnabled = false;
        }

        internal void ManageButtonsForEditState()
        {
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            StandardTextVisible = Model.ShowStandardTexts;
            CancelReportEnabled = true;
            EditReportEnabled = false;
            PrintEnabled = false;
            ReportRemarkEnabled = true;
            SignReportEnabled = true;
            EOLEnabled = true;
            SaveReportEnabled = true;
            // Both helpers read Model.Dictation, so a dictation must be loaded when this state's
            // buttons are set.
            SubmitCorrectionEnabled = IsAllowToSubmitCorrection();
            SuspendDictationEnabled = IsSuspendedInteractiveDictation() && CurrentState is EditOnlineDictationOnOnlineEnabledStationState;

            ReportAttributesEnabled = false;
            PriorityVisible = false;
            PriorityEnabled = IsPriorityForOnlineEditStateEnabled();
            ReportViewsEnabled = false;
            FontButtonsEnabled = true;
            NextButtonEnabled = false;
            PreviousButtonEnabled = false;
            DeleteReportEnabled = false;
            UnvalidateReportEnabled = false;
            ViewDictationEnabled = false;
            ViewDictationVisible = false;
            AudioWizardButtonEnabled = !(Context.CurrentState is IDictatable);
            EmbeddedReportingView.PreliminaryButtonVisible = EnablePreliminary;
            EmbeddedReportingView.PreliminaryButtonEnabled = !IsAddendum;
            View.ChangReviewerEnabled = false;
        }

        private bool IsAllowToSubmitCorrection()
        {
            // Needs no report, exactly three dictation bodies, and a parked or pending-correction
            // dictation; Model.Dictation must not be null.
            return Model.Report == null && Model.Dictation.DictationBodies.Length == 3 && 
                (Model.Dictation.DictationStatus == DictationStatus.Parked || Model.Dictation.DictationStatus == DictationStatus.PendingCorrection);
        }

        private bool IsSuspendedInteractiveDictation()
        {
            // Same body-count rule as above, but only for parked dictations.
            return Model.Report == null && Model.Dictation.DictationBodies.Length == 3 && Model.Dictation.DictationStatus == DictationStatus.Parked;
        }

        private bool IsPriorityForOnlineEditStateEnabled()
        {
            // Priority can be edited in three cases: a suspended online dictation opened for edit,
            // a pending-correction online dictation with status "PND_CORR", or a
            // pending-correction online addendum dictation from its view state.
            if (Context.CurrentState is EditOnlineDictationOnOnlineEnabledStationState &&
                Context.CurrentState.PreviousState is ViewSuspendedOnlineDictationState)
                return true;

            if (Context.CurrentState is EditOnlineDictationOnOnlineEnabledStationState &&
                Context.CurrentState.PreviousState is ViewPendingCorrectionOnlineDictationState && Model.DictationStatus == "PND_CORR")
                return true;

            return Context.CurrentState is EditOnlineAddendumDictationOnOnlineEnabledStationState
                   && Context.CurrentState.PreviousState is ViewOnlineAddendumDictationState && Model.DictationStatus == "PND_CORR";
        }
        
        internal void ManageButtonsForEditOnlineState()
        {
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            StandardTextVisible = false;
            EditReportEnabled = false;
            SignReportEnabled = true;
            EOLEnabled = true;
            SaveReportEnabled = true;
            CancelReportEnabled = true;
            ReportAttributesEnabled = false;
            // Same interactive-dependent setup as the new-report state, but with standard texts
            // hidden and priority visibility left unchanged.
            bool useInteractive = Model.UseInteractiveForCurrent;
            PriorityEnabled = useInteractive;
            ReportViewsEnabled = false;
            FontButtonsEnabled = true;
            HideSignOffButtons();
            ProgressTextBoxVisible = false;
            SendBackButtonVisible = false;
            PrintEnabled = false;
            SubmitCorrectionEnabled = useInteractive && PostStudyModel.IASubmitEnabled;
            SuspendDictationEnabled = useInteractive && PostStudyModel.SuspendEnabled;
            VolumeIndicatorVisible = useInteractive;

            DeleteReportEnabled = false;
            UnvalidateReportEnabled = false;
            AudioWizardButtonEnabled = !(Context.CurrentState is IDictatable);
            EmbeddedReportingView.PreliminaryButtonVisible = EnablePreliminary;
            EmbeddedReportingView.PreliminaryButtonEnabled = !IsAddendum;
        }

        internal void ManageButtonsForReportedOrExistingState()
        {
            AudioWizardButtonEnabled = !(Context.CurrentState is IDictatable);
            NewMode = false;
            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
            EditReportText = LR.GetString(IsAddendum ? "LR_EDIT_ADDENDUM" : "LR_EDIT_REPORT");
            IsSpeechGUIVisible = false;
            PriorityVisible = false;
            VolumeIndicatorVisible = false;
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            StandardTextVisible = false;
            EOLEnabled = false;
            SaveReportEnabled = false;
            CancelReportEnabled = false;
            SubmitCorrectionEnabled = false;
            SuspendDictationEnabled = false;
            PriorityEnabled = false;
            // For a worklist item that is not a PACS study, sign-off navigation is shown and
            // delete and unvalidate are disabled; otherwise those follow the user's rights and
            // sign-off is hidden.
            if (Model.WorkListItem != null && !(Model.WorkListItem is PacsStudy))
            {
                ShowSignOffButtons();
                NextButtonEnabled = true;
                PreviousButtonEnabled = true;
                SendBackButtonEnabled = AuthorizationManager.Instance.IsAllowedToSendBack();
                SubmitCorrectionVisible = false;
                SuspendDictationVisible = false;
                DeleteReportEnabled = false;
                UnvalidateReportEnabled = false;
            }
            else
            {
                DeleteReportEnabled = AuthorizationManager.Instance.IsAllowedToDelete();
                UnvalidateReportEnabled = AuthorizationManager.Instance.IsAllowedToUnvalidate();
                HideSignOffButtons();
                ProgressTextBoxVisible = false;
                SendBackButtonVisible = false;
                SubmitCorrectionVisible = Model.UseInteractive;
                SuspendDictationVisible = Model.UseInteractive;
            }
            SignReportEnabled = true;
            ReportRemarkEnabled = true;
            PrintEnabled = !(CurrentState is AddendumBaseState);
            FontButtonsEnabled = true;
            ReportAttributesEnabled = true;
            ReportViewsEnabled = true;

            // The dictation button may also load or clear the digital/offline dictation display,
            // so it runs before edit rights and view mode are set.
            ManageDictationButtonForReportedOrExisintgState();

            EditReportEnabled = AuthorizationManager.Instance.IsAllowedToEdit();
            // Edit follows the user's right, except that an addendum in digital or offline mode
            // whose dictation status is "RDY_FIN" cannot be edited.
            if (IsAddendum)
            {
                if (Model.CurrentDictationMode == DictationMode.Digital || Model.CurrentDictationMode == DictationMode.Offline)
                {
                    if (Model.DictationStatus == "RDY_FIN")
                    {
                        EditReportEnabled = false;
                    }
                }
            }
            SetViewMode();
            EmbeddedReportingView.PreliminaryButtonVisible = EnablePreliminary;
            EmbeddedReportingView.PreliminaryButtonEnabled = false;
            AudioWizardButtonEnabled = !(Context.CurrentState is IDictatable);
            ViewRegistry.Instance.EmbeddedReportingView.ChangReviewerEnabled = true;
        }

        private void ManageDictationButtonForReportedOrExisintgState()
        {
            // With speech enabled, the dictation view is offered only to users allowed to switch
            // to it; without the right, any shown digital/offline dictation is cleared.
            if (Model.UseSpeechMagic && AuthorizationManager.Instance.IsAllowedToSwitchToDictation())
            {
                ViewDictationEnabled = true;
                ViewDictationVisible = true;
                ControllerRegistry.Instance.DigitalOrOfflineController.DisplayDigitalOrOfflineDictationFromModel();
            }
            else
            {
                ViewDictationEnabled = false;
                ViewDictationVisible = false;
                if (Model.UseSpeechMagic)
                {
                    ControllerRegistry.Instance.DigitalOrOfflineController.ClearDigitalOrOfflineDictation();
                }
            }
        }

        internal void ManageButtonsForDigitalOrOfflineExistingState()
        {
            // The panel shows the dictation instead of the report, so report-only controls are
            // hidden and only edit, delete and attributes follow rights.
            IsSpeechGUIVisible = false;
            NewMode = false;
            EmbeddedReportingView.PriorityInFront = true;
            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Dictation;
            EditReportText = LR.GetString("LR_EDIT_DICTATION");
            ReportRemarkVisible = false;
            PrintVisible = false;
            FontButtonsVisible = false;
            ReportViewsVisible = false;
            ViewDictationVisible = false;
            SubmitCorrectionVisible = true;
            SuspendDictationVisible = !IsAddendum;
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            VolumeIndicatorVisible = false;
            StandardTextVisible = false;
            EditReportEnabled = AuthorizationManager.Instance.IsAllowedToEdit();
            SaveReportEnabled = false;
            SignReportEnabled = false;
            EOLEnabled = false;
            SubmitCorrectionEnabled = false;
            SuspendDictationEnabled = false;
            CancelReportEnabled = false;
            DeleteReportEnabled = AuthorizationManager.Instance.IsAllowedToDelete();
            UnvalidateReportEnabled = false;
            ReportAttributesEnabled = taskData.IsUserActiveInHospital();
        }

        internal void ManageButtonsForOnlineExistingState()
        {
            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
            NewMode = false;
            EditReportText = IsAddendum ? LR.GetString("LR_EDIT_ADDENDUM") : LR.GetString("LR_EDIT_REPORT");
            IsSpeechGUIVisible = false;
            VolumeIndicatorVisible = false;
            HideSignOffButtons();
            ProgressTextBoxVisible = false;
            SendBackButtonVisible = false;
            DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;
            EOLEnabled = false;
            SignReportEnabled = false;
            SaveReportEnabled = false;
            SubmitCorrectionEnabled = false;
            SuspendDictationEnabled = false;
            CancelReportEnabled = false;
            PrintEnabled = false;
            PriorityEnabled = false;
            UnvalidateReportEnabled = false;
            StandardTextVisible = false;

            // Delete, attributes, remark, views, fonts and reviewer change are offered only to the
            // report's author; several of these also need interactive use.
            if (Model.IsCurrentUserReportAuthor)
            {
                DeleteReportEnabled = AuthorizationManager.Instance.IsAllowedToDelete();
                ReportAttributesEnabled = taskData.IsUserActiveInHospital() && Model.UseInteractive;
                ReportRemarkEnabled = ReportViewsEnabled = FontButtonsEnabled = Model.UseInteractive;
                ChangeReviewerEnabled=true;
            }
            else
            {
                DeleteReportEnabled = false;
                ReportAttributesEnabled = false;
                ReportRemarkEnabled = false;
                ChangeReviewerEnabled = false;
            }
            // Addenda use the online-existing edit right; reports use the general edit right.
            EditReportEnabled = IsAddendum ? AuthorizationManager.Instance.IsAllowedToEditForOnlineExisting() : AuthorizationManager.Instance.IsAllowedToEdit(); 
            EmbeddedReportingView.PreliminaryButtonVisible = EnablePreliminary;
            EmbeddedReportingView.PreliminaryButtonEnabled = false;
        }

        public void CreateAddendum(EditReportEvent @event)
        {
            // With extended addenda, the addendum is a new report created through the options
            // dialog. Otherwise an inline addendum is added to the locked existing document after
            // confirmation.
            if (Context.RisServerParameters.UseExtendedAddendum)
            {
                // Captured before InitializeNewReport, because that call can replace the model's
                // report key and the shown report info.
                int reportkey = Model.ReportKey;
                ReportInfo reportInfo = taskData.ShownReportInfo;
                if (TypedOrOnlineController.InitializeNewReport(true) !=
                    InitializeReportResult.Cancel)
                {
                    // Online and Interactive share the same new-addendum state.
                    Dictionary<DictationMode, Type> mapping = new Dictionary<DictationMode, Type>
                        {
                            {DictationMode.Digital, typeof(NewDigitalAddendumDictationState)},
                            {DictationMode.Interactive, typeof(NewOnlineAddendumDictationState)},
                            {DictationMode.Offline, typeof(NewOfflineAddendumDictationState)},
                            {DictationMode.Online, typeof(NewOnlineAddendumDictationState)},
                            {DictationMode.Typed, typeof(NewTypedAddendumState)}
                        };

                    Model.OriginalReportKey = reportkey;
                    Model.OriginalReportInfo = reportInfo;

                    DictationMode currentDictationMode = Model.CurrentDictationMode;

                    // A mapped mode gets its new state, which runs EditReport here and again below
                    // on whatever CurrentState is then; an unmapped mode keeps the current state,
                    // and only the call below runs.
                    if (mapping.ContainsKey(currentDictationMode))
                    {
                        var state = Infrastructure.FlyweightStateFactory.GetFlyweight(mapping[currentDictationMode], new object[] { Context });
                        CurrentState = state;

                        CurrentState.EditReport(@event);
                        Model.CleanStudyDataForExtendedAddendum();
                        // This statement is used because InitializeNewReport can change the dictation mode of the report
                        // and this may not be changed for creating an addendum!
                        Model.CurrentDictationMode = currentDictationMode;
                    }

                    CurrentState.EditReport(@event);
                    ControllerRegistry.Instance.RedDotController.DrawRedDot();
                }
                else
                {
                    taskData.ForceRefreshOfShownReportInfo();
                }
            }
            else if (IsAllowedToCreateNewAddendum())
            {
                // No new confirmation is shown while one is already on screen; a No leaves
                // everything unchanged.
                if (!TypedOrOnlineController.ConfirmationAddendumShown && TypedOrOnlineController.ProgressWithAddendum())
                {
                    TypedOrOnlineController.View.UpdateUserInterface = false;

                    // Only after the lock succeeds is the report shown, protected, switched to
                    // Digital, refilled and initialised as an addendum; a failed lock only
                    // refreshes.
                    if (ControllerRegistry.Instance.LockingController.LockReportAndAssociatedExamsForAddendum())
                    {
                        ControllerRegistry.Instance.ReportDisplayController.DisplayReportFromModel(true); //Don't update the study view manually we are going to use the UpdateUserInterface after opening the document..

                        //We load a Report, but we should set it into protected mode to avoid un-wanted editing.
                        ProtectWord();
                        Model.CurrentDictationMode = DictationMode.Digital;
                        // Make CPR all visible and visible UI
                        RefillStudyReportInfosOnEdit();
                        InitializeAddendum();
                        NavigateToBookMark("ADDENDA_TEXTBEGIN");

                        ReportEditControl.Focus();
                        ReportEditControl.SetWordToFront();
                        // The state switch comes last, after the document and cursor are at the
                        // addendum bookmark.
                        CurrentState = NextStateFactory<AddendumBaseState, AbstractNewInlineAddendumState>.NewState();
                    }
                    else
                    {
                        taskData.ForceRefreshOfShownReportInfo();
                    }
                }
            }
        }

        public bool IsAllowedToCreateNewAddendum()
        {
            // Needs addendum support and the department right. When the study is in the PACS
            // cache, one of the two dictate rights for it is also needed; a study not in the cache
            // skips that check. The user must also be active in the hospital.
            bool result = PostStudyModel.AddendumEnabled;
            result = result && AuthorizationManager.Instance.IsUserAllowedToReportOnRequestDepartment;
            if (result)
            {
                var study = PacsStudyCache.GetInstance().GetPacsStudy(taskData.ShownStudyInfo.GlobalStudyId);
                if (study != null)
                {
                    result = result && (LoginSessionManager.IsAuthorizedForStudyAnyStatus
                                             ("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", taskData.ShownStudyInfo.GlobalStudyId) ||
                                        LoginSessionManager.IsAuthorizedForStudyAnyStatus
                                             ("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", taskData.ShownStudyInfo.GlobalStudyId));
                }
            }
            return result && taskData.IsUserActiveInHospital();
        }

        public bool IsForPrint(SaveReportParams saveReportParams)
        {
            // An addendum with no new status, or with "DL", never prints.
            if (saveReportParams.IsAddendum)
            {
                if (saveReportParams.NewReportStatus == null || saveReportParams.NewReportStatus == "DL")
                {
                    return false;
                }
            }

            // Unsigned saves use the save print option; signed saves choose by validation mode.
            // Example: SignDuringSave true with Partial reads
            // AutomaticallyPrintReportForPartialValidation.
            if (!saveReportParams.SignDuringSave)
            {
                return Model.FinishReportingDialogModel.AutomaticallyPrintReportForSave;
            }

            if (saveReportParams.ValidationMode == Report.ValidationMode.Full)
            {
                return Model.FinishReportingDialogModel.AutomaticallyPrintReportForFullValidation;
            }

            if (saveReportParams.ValidationMode == Report.ValidationMode.Partial)
            {
                return Model.FinishReportingDialogModel.AutomaticallyPrintReportForPartialValidation;
            }

            if (saveReportParams.ValidationMode == Report.ValidationMode.FullAndPartialValidation)
            {
                return Model.FinishReportingDialogModel.AutomaticallyPrintReportForValidation;
            }

            return false;
        }

        /// <summary>
        /// Unlike IsForPrint, this ignores SignDuringSave and the addendum status and checks only
        /// the validation mode's print option.
        /// </summary>
        public bool IsPrintForValidation(SaveReportParams saveReportParams)
        {
            if (saveReportParams.ValidationMode == Report.ValidationMode.FullAndPartialValidation && Model.FinishReportingDialogModel.AutomaticallyPrintReportForValidation)
                return true;

            if (saveReportParams.ValidationMode == Report.ValidationMode.Full &&
                Model.FinishReportingDialogModel.AutomaticallyPrintReportForFullValidation)
                return true;

            if (saveReportParams.ValidationMode == Report.ValidationMode.Partial &&
                Model.FinishReportingDialogModel.AutomaticallyPrintReportForPartialValidation)
                return true;
            return false;
        }

        #endregion

        #endregion

        public bool CheckAcceptWarning()
        {
            // With the remark turned off, acceptance is immediate. Otherwise OK accepts, and also
            // saves the do-not-show choice when ticked; any other dialog result declines. The
            // using block disposes the instance GetInstance returned.
            if (showCorrectionRemark)
            {
                using (SendCorrectionRemark confirmationDialog = SendCorrectionRemark.GetInstance())
                {
                    DialogResult result = confirmationDialog.ShowDialog();
                    if (result == DialogResult.OK)
                    {
                        if (confirmationDialog.DoNotShowAgain)
                        {
                            HandleDoNotShowCorrectionRemark();
                        }
                        return true;
                    }
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// Protects document, needs access to the model.
        /// </summary>
        public void ProtectDocumentForEdit()
        {
            // In print view with a pane not on the main document (such as a header), the pane is
            // moved back to the main document and print view is set again before protecting
            // between the begin and end bookmarks.
            if (Model.PrintViewMode && WordReportEditControl.ActiveDocument.ActiveWindow.View.Type ==
                Microsoft.Office.Interop.Word.WdViewType.wdPrintView && WordReportEditControl.ActiveDocument.ActiveWindow.ActivePane.View.SeekView != Microsoft.Office.Interop.Word.WdSeekView.wdSeekMainDocument)
            {
                WordReportEditControl.ActiveDocument.ActiveWindow.ActivePane.View.SeekView = Microsoft.Office.Interop.Word.WdSeekView.wdSeekMainDocument;
                WordReportEditControl.ActiveDocument.ActiveWindow.View.Type = Microsoft.Office.Interop.Word.WdViewType.wdPrintView;
            }
            ReportingComponentResolver.ImpaxSpecific.ProtectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument,
                                                          TaskData.Instance.RisParameters.BeginBookmark,
                                                          TaskData.Instance.RisParameters.EndBookmark);
        }


        /// <summary>
        /// The list starts with a placeholder item whose key is "0", then one item per flag with
        /// its description, code and key (invariant culture). When the flags cannot be read, the
        /// combo is left as it was.
        /// </summary>
        internal void FillAbnormalFlags(ComboBox abnormalFlagsCombo)
        {
            List<AbnormalFlag> abnormalFlags;
            if (PostStudyModel.GetAbnormalFlags(out abnormalFlags))
            {
                List<ToolTipComboItem> abnormalFlagsItems = new List<ToolTipComboItem>();
                abnormalFlagsItems.Insert(0, new ToolTipComboItem(LR.GetString("Set abnormal flag"), LR.GetString("Set abnormal flag"), "0"));
                string description;
                foreach (AbnormalFlag abnormalFlag in abnormalFlags)
                {
                    description = abnormalFlag.Description;
                    abnormalFlagsItems.Add(new ToolTipComboItem(description, abnormalFlag.Code, abnormalFlag.Key.ToString(CultureInfo.InvariantCulture)));
                }
                InitializeAbnormalFlags(abnormalFlagsItems, abnormalFlagsCombo);
            }
        }

        private void InitializeAbnormalFlags(List<ToolTipComboItem> abnormalFlags, ComboBox abnormalFlagsCombo)
        {
            // A null list throws at once, before the combo is bound.
            ZenlaDex.TextArea.EmbeddedReporting.Infrastructure.ArgumentValidation.ThrowIfNull("abnormalFlags", abnormalFlags);

            // DataSource binding shows each item's DisplayMember and returns its ValueMember as
            // the selected value.
            abnormalFlagsCombo.DataSource = abnormalFlags;
            abnormalFlagsCombo.DisplayMember = "DisplayMember";
            abnormalFlagsCombo.ValueMember = "ValueMember";
        }

        /// <summary>
        /// Returns true only when flags are enabled, the view's choice differs from the model, and
        /// the server accepts it. The model takes the new code before the server call and keeps it
        /// whatever result comes back.
        /// </summary>
        public bool UpdateAbnormalFlagIfChanged()
        {
            if (PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Disabled)
                return false;

            if (View.SelectedAbnormalFlagValue != Model.AbnormalFlagCode)
            {
                Model.AbnormalFlagCode = View.SelectedAbnormalFlagValue;
                ReportEditResult updateResult = PostStudyModel.TaskData.ChangeReportAbnormalFlag(Model.ReportKey, Model.AbnormalFlagCode);
                if (updateResult.resultCode == ReportEditResultCode.ReportEditedSuccess)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
