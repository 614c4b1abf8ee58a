/*
 * Runs the screen-side work for the embedded reporting state machine: the Enter and Exit handlers
 * update buttons, Word protection, display mode, watermark and panels when a report or addendum
 * state becomes current, and the event handlers (edit, send back, view dictation, delete,
 * unvalidate) check rights and locks, then move the machine to its next state. All of them share
 * EmbeddedReportingContext.Instance and its CurrentState with the Model, View,
 * TypedOrOnlineController and the sibling controllers reached through ControllerRegistry.Instance.
 * Many Enter handlers branch on CurrentState.PreviousState, mostly to skip Word re-initialisation
 * when returning from the original-report or prior tab. Most Enter handlers end by firing the
 * study status changed event, so listeners see the final button and display setup.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Views;
using ZenlaDex.Framework.Extensions;
using Microsoft.Office.Interop.Word;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.Addendum;


namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class CommonReportAndAddendumController : AbstractEmbeddedReportingController
    {
        /// <summary>
        /// Read and written through the current state rather than a field, so the value changes
        /// whenever CurrentState is replaced.
        /// </summary>
        public bool IsDictationVisible
        {
            get { return CurrentStateAsIDicationVisible.IsDictationVisible; }
            set { CurrentStateAsIDicationVisible.IsDictationVisible = value; }
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if the current state does not implement
        /// IIsDictationVisible, so IsDictationVisible may only be used while such a state is
        /// current.
        /// </summary>
        private IIsDictationVisible CurrentStateAsIDicationVisible
        {
            get { return (IIsDictationVisible)(object) Context.CurrentState; }
        }

        /// <summary>
        /// Returns the shared singleton on every call, so each read sees the state last assigned by
        /// any controller.
        /// </summary>
        public EmbeddedReportingContext Context
        {
            get
            {
                return EmbeddedReportingContext.Instance;
            }
        }

        /// <summary>
        /// Both the report wrapper and its Value must be non-null. The short-circuit keeps Value
        /// from being read when Report is null.
        /// </summary>
        internal bool IsReportAvailable()
        {
            return Model.Report != null && Model.Report.Value != null;
        }

        /// <summary>
        /// Entered for a new digital dictation: the display switches to dictation mode and the
        /// report views are hidden before the buttons and panel are set up. UpdateUserInterface is
        /// turned on only after these changes, and the red dot and status event follow it.
        /// </summary>
        internal void EnterDigitalNewState()
        {
            View.PriorityInFront = true;

            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Dictation;
            View.ReportViewsVisible = false;
            TypedOrOnlineController.ManageButtonsForDigitalNewState();
            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(true, true);
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            View.UpdateUserInterface = true;
            ControllerRegistry.Instance.RedDotController.DrawRedDot();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Entered when a report or addendum goes into editing. It may first swap CurrentState for
        /// an online-enabled or typed-only edit variant, then prepares Word unless the edit is
        /// returning from the original-report or prior tab.
        /// </summary>
        internal void EnterReportEditState()
        {
            TypedOrOnlineController.ManageButtonsForEditState();

            if (!ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
            {
                ControllerRegistry.Instance.StandardTextController.FillStandardTextTrees();
            }

            TypedOrOnlineController.VolumeIndicatorVisible = false;

            // The check matches the current state against the edit state for the same kind of
            // document, addendum or report, that the transition below would create.
            bool voiceEditInOnlineEnabledMode;
            if (TypedOrOnlineController.IsAddendum)
            {
                voiceEditInOnlineEnabledMode = CurrentState is EditAddendumOnOnlineEnabledStationState;
            }
            else
            {
                voiceEditInOnlineEnabledMode = CurrentState is EditReportOnOnlineEnabledStationState;
            }

            // Switches to the online-enabled edit state only when the user may voice-edit (author
            // or allowed additional voice edit), interactive dictation is used, and that state is
            // not already current. Otherwise it moves to the typed-only edit state when the
            // current state is neither typed-only variant and the report was originally dictated.
            // In any other case CurrentState stays as it was.
            if ((Model.IsCurrentUserReportAuthor || AuthorizationManager.Instance.IsAllowAdditionalVoiceEdit()) &&
            Model.UseInteractiveForCurrent && !voiceEditInOnlineEnabledMode)
            {
                CurrentState = NextStateFactory<EditAddendumOnOnlineEnabledStationState,
                    EditReportOnOnlineEnabledStationState>.NewState();
            }
            else if (!(CurrentState is EditReportOnTypedOnlyStationState) && !(CurrentState is EditAddendumOnTypedOnlyStationState) && Model.OriginalDictationMode != DictationMode.NoDictation)
            {
                CurrentState = NextStateFactory<EditAddendumOnTypedOnlyStationState, EditReportOnTypedOnlyStationState>.NewState();
            }

            // From here on, code reads CurrentState, which may be the state assigned just above,
            // so its PreviousState decides the next branch.
            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;

            // Coming back from the original-report or prior tab, Word already holds the edited
            // text, so only the reviewer and abnormal flag selections are restored on the view.
            // Otherwise the document is refreshed and re-initialised for editing.
            if (!(CurrentState.PreviousState is AbstractViewOriginalReportTabOrPriorState))
            {
                // Auto texts are refreshed for the current patient and report keys before Word is
                // unprotected and switched to edit mode. The document is protected for editing
                // again a few steps later, after the watermark is handled.
                TypedOrOnlineController.WordReportEditControl.UpdateAutoTexts(Model.PatientKey, Model.ReportKey);
                TypedOrOnlineController.WordReportEditControl.UnprotectWord(true);
                TypedOrOnlineController.SetEditMode();

                // When someone enters the report editor without using "Edit", but instead using dictation via SM or other 3rd party,
                // it can occur that the cursor is not behind the dictation text. So we force it in this case.
                if (Model.CurrentDictationMode == DictationMode.NoDictation)
                {
                    TypedOrOnlineController.SetWordFocus();
                    TypedOrOnlineController.SetCursorAtTheEndOfDocument();
                };

                // The remaining steps run in this order: statistics, then watermark, then
                // protection for edit, then the submit button label.
                TypedOrOnlineController.KeepStatistics();
                ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
                ControllerRegistry.Instance.TypedOrOnlineController.ProtectDocumentForEdit();
                TypedOrOnlineController.UpdateDescriptionSubmitButton();
            }
            else if (CurrentState.PreviousState is AbstractViewOriginalReportTabOrPriorState)
            {
                View.SetReviewer(Model.ReviewerKey);
                View.SelectedAbnormalFlagValue = Model.AbnormalFlagCode;
            }

            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, false);

            // The cursor is moved to the end on both branches, after the panel behaviour is set,
            // and focus then goes to the stop or font-up button.
            TypedOrOnlineController.SetCursorAtTheEndOfDocument();
            View.SetFocusOnStopOrFontUpButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Entered when a new typed report or addendum starts.
        /// </summary>
        internal void EnterTypedNewState()
        {
            TypedOrOnlineController.ManageButtonsForOnlineOrTypedNewState();
            // A typed report with no dictation mode clears any digital or offline dictation, but
            // only when the UseSpeechMagic flag is set.
            if (Model.CurrentDictationMode == DictationMode.NoDictation && Model.UseSpeechMagic)
            {
                ControllerRegistry.Instance.DigitalOrOfflineController.ClearDigitalOrOfflineDictation();
            }

            // On a fresh entry Word is unprotected, put in edit mode and the cursor placed at the
            // end. On a return from the original-report tab only the reviewer selection is
            // resynchronised with the model.
            if (!(CurrentState.PreviousState is AbstractViewOriginalReportTabOrPriorState))
            {
                TypedOrOnlineController.WordReportEditControl.UnprotectWord(true);
                TypedOrOnlineController.SetEditMode();
                TypedOrOnlineController.KeepStatistics();
                TypedOrOnlineController.SetCursorAtTheEndOfDocument();
            }
            else
            {
                // Useful when physician is creating a report in the preliminary tab while another physician signs the report
                if (Model.ReviewerKey != View.SelectedReportReviewerValue)
                {
                    View.SelectedReportReviewerValue = Model.ReviewerKey;
                }
            }

            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
            // Watermark and edit protection are applied here only for non-interactive reports.
            if (!Model.UseInteractiveForCurrent)
            {
                ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
                ControllerRegistry.Instance.TypedOrOnlineController.ProtectDocumentForEdit();
            }

            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.RedDotController.DrawRedDot();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Entered when a new online (interactive) dictation starts. The dictation is initialised
        /// only on a fresh entry, not when returning from the event-pending-while-stopping state or
        /// the original-report tab.
        /// </summary>
        internal void EnterOnlineNewState()
        {
            var previousState = CurrentState.PreviousState;
            if (!(previousState is EventPendingWhilePhilipsIsStoppingState) && !(previousState is AbstractViewOriginalReportTabOrPriorState))
            {
                // InitializeNewDictation is attempted only for interactive reports. A false result
                // opens a Yes/No retry dialog.
                if (Model.UseInteractiveForCurrent && !TypedOrOnlineController.InitializeNewDictation())
                {
                    const string MESSAGE = "LR_RETRY_DICTATION_WARNING";
                    const string MESSAGE_IN_USE = "LR_RETRY_DICTATION_WARNING_KILL_WORD";

                    string caption = LR.GetString("LR_WARNING");
                    // The warning text depends on the number of running processes named "Winword".
                    // Two or more selects the variant that asks to close Word, while zero or one
                    // selects the plain retry message.
                    string message = System.Diagnostics.Process.GetProcessesByName("Winword").Length > 1
                                         ? LR.GetString(MESSAGE_IN_USE)
                                         : LR.GetString(MESSAGE);

                    var result = GenericDialog.Show(
                        ViewRegistry.Instance.ApplicationForm,
                        message,
                        caption,
                        GenericDialog.GenericDialogButtons.YesNo);

                    // Yes cancels the report through the current state, restarts Word and returns
                    // before any button or display setup. No marks the dictation as corrupt and
                    // the entry continues normally.
                    if (result == GenericDialog.GenericDialogResult.Yes)
                    {
                        CurrentState.CancelReport(new CancelReportEvent(this, null));
                        TypedOrOnlineController.RestartWord();
                        return;
                    }
                    else
                    {
                        TypedOrOnlineController.ForceCorrupt();
                    }
                }
            }

            TypedOrOnlineController.ManageButtonsForOnlineOrTypedNewState();

            TypedOrOnlineController.IsSpeechGUIVisible = true;

            // The microphone control device is activated only when coming from a typed new state
            // or from the original-report tab.
            if (previousState is NewTypedAddendumState || previousState is NewTypedReportState || previousState is AbstractViewOriginalReportTabOrPriorState)
            {
                View.SpeechController.Mike.ActivateControlDevice();
            }

            // Record standby is set for every entry except a return from the original-report tab.
            if (!(previousState is AbstractViewOriginalReportTabOrPriorState))
            {
                TypedOrOnlineController.RecordStandy();
            }

            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;

            // On a return from the tab, the reviewer selection is resynchronised. For addenda the
            // protection form is managed again and the post-study view height is reduced by one.
            if ((previousState is AbstractViewOriginalReportTabOrPriorState))
            {
                // Useful when physician is creating a report in the preliminary tab while another physician signs the report 
                if (Model.ReviewerKey != View.SelectedReportReviewerValue)
                {
                    View.SelectedReportReviewerValue = Model.ReviewerKey;
                }

                if (TypedOrOnlineController.IsAddendum)
                {
                    TypedOrOnlineController.ReportEditControl.ManageProtectionForm();
                    ViewRegistry.Instance.PostStudyView.Height--;
                }
            }

            ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
            ControllerRegistry.Instance.TypedOrOnlineController.ProtectDocumentForEdit();
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.RedDotController.DrawRedDot();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();

            // Performance logging only. The extra data stays as the fallback text unless the shown
            // study is in the PACS study cache. Example: a CT study with 120 images gives
            // "modality=CT;numberOfImagesInStudy=120;study_uid=" followed by the study UID.
            if (ClientPerformanceLogger.IsEnabled())
            {
                string extraData = "Not available, study not in cache";
                var studyId = new GlobalStudyId { StudyUid = TaskData.Instance.ShownStudyUid };
                if (PacsStudyCache.GetInstance().Contains(studyId))
                {
                    var pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(studyId);
                    extraData = string.Format("modality={0};numberOfImagesInStudy={1};study_uid={2}", pacsStudy.Modality, pacsStudy.Attributes["study.num_images"], pacsStudy.Attributes["study.study_uid"]);
                }

                // The Timestamp is disposed right after the log call by the using block.
                using (var timeStamp = new Timestamp())
                {
                    ClientPerformanceLogger.TextAreaOnlineDictationEnd(timeStamp, extraData);
                }
            }
        }

        /// <summary>
        /// Entered when an existing online dictation is edited. Coming from the
        /// event-pending-while-stopping state returns at once, leaving buttons, speech UI and
        /// panels unchanged.
        /// </summary>
        internal void EnterOnlineEditState()
        {
            if (CurrentState.PreviousState is EventPendingWhilePhilipsIsStoppingState)
            {
                return;
            }

            TypedOrOnlineController.ManageButtonsForEditState();

            TypedOrOnlineController.IsSpeechGUIVisible = true;
            TypedOrOnlineController.VolumeIndicatorVisible = true;
            TypedOrOnlineController.RecordStandy();

            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;

            // Auto texts, cursor, submit button, status event, watermark and edit protection are
            // skipped on a return from the original-report tab. Panel behaviour is set in both
            // cases.
            if (!(CurrentState.PreviousState is AbstractViewOriginalReportTabOrPriorState))
            {
                TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(Model.PatientKey, Model.ReportKey);
                TypedOrOnlineController.SetCursorAtTheEndOfDocument();
                TypedOrOnlineController.UpdateDescriptionSubmitButton();
                ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
                ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
                ControllerRegistry.Instance.TypedOrOnlineController.ProtectDocumentForEdit();
            }

            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, false);
        }

        /// <summary>
        /// Entered when online dictation is added to an existing document. Reports and addenda take
        /// different paths before both protect the document for edit.
        /// </summary>
        internal void EnterOnlineEditDictationState()
        {
            TypedOrOnlineController.ManageButtonsForEditOnlineState();
            // For reports, edit mode and report display are set. When not returning from the tab,
            // auto texts are refreshed, then Word is unprotected, put in edit mode again and the
            // cursor moved to the end, and the watermark is managed. Addenda instead show the
            // speech UI and go to record standby.
            if (!TypedOrOnlineController.IsAddendum)
            {
                TypedOrOnlineController.SetEditMode();
                ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
                if (!(Context.CurrentState.PreviousState is AbstractViewOriginalReportTabOrPriorState))
                {
                    TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(Model.PatientKey,
                        Model.ReportKey);
                    TypedOrOnlineController.UnProtectWord();
                    TypedOrOnlineController.SetEditMode();
                    TypedOrOnlineController.SetCursorAtTheEndOfDocument();
                }
                ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
            }
            else
            {
                TypedOrOnlineController.IsSpeechGUIVisible = true;
                TypedOrOnlineController.RecordStandy();
                TypedOrOnlineController.SetCursorAtTheEndOfDocument();
            }

            ControllerRegistry.Instance.TypedOrOnlineController.ProtectDocumentForEdit();
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Entered when an existing digital or offline dictation is shown. Report infos are
        /// refilled before the buttons are set and the dictation is displayed from the model.
        /// </summary>
        internal void EnterDigitalOrOfflineExistingState()
        {
            TypedOrOnlineController.RefillStudyReportInfosOnView();
            TypedOrOnlineController.ManageButtonsForDigitalOrOfflineExistingState();
            ControllerRegistry.Instance.DigitalOrOfflineController.DisplayDigitalOrOfflineDictationFromModel();

            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(true, true);
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            // Sign-off buttons are hidden after the submit button is updated.
            TypedOrOnlineController.HideSignOffButtons();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Same setup as EnterDigitalNewState, but with the buttons for editing, and the exam list
        /// in the study list view is refreshed at the end.
        /// </summary>
        internal void EnterDigitalOrOfflineEditState()
        {
            View.PriorityInFront = true;

            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Dictation;
            View.ReportViewsVisible = false;
            ControllerRegistry.Instance.TypedOrOnlineController.ManageButtonsForDigitalOrOfflineEditState();
            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(true, true);
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();

            ViewRegistry.Instance.StudyListView.ExamListControl.Refresh();
        }

        /// <summary>
        /// Entered when an existing online dictation is shown. Coming from the new or edit online
        /// dictation states returns at once, leaving the view as those states left it.
        /// </summary>
        internal void EnterOnlineExistingState()
        {
            if (CurrentState.PreviousState is NewOnlineDictationState || CurrentState.PreviousState is EditOnlineDictationOnOnlineEnabledStationState)
            {
                return;
            }
            
            TypedOrOnlineController.RefillStudyReportInfosOnView();
            TypedOrOnlineController.ManageButtonsForOnlineExistingState();

            // The dictation is reloaded into the display only for interactive reports that need a
            // document reload and have a dictation in the model.
            if (Model.UseInteractive && TypedOrOnlineController.IsReloadOfDocumentRequired && Model.Dictation != null)
            {
                ControllerRegistry.Instance.ReportDisplayController.DisplayDictationFromModel();
            }

            // Interactive reports are switched to view mode and protected. View mode is then set
            // again for every report, so non-interactive reports also end up in view mode.
            if (Model.UseInteractive)
            {
                TypedOrOnlineController.SetViewMode();
                TypedOrOnlineController.ProtectWord();
            }
            TypedOrOnlineController.SetViewMode();

            // The watermark is managed only when the current dictation mode is VoiceWP or
            // NoDictation.
            List<DictationMode> displayPreliminaryOrWatermark = new List<DictationMode>(){DictationMode.VoiceWP, DictationMode.NoDictation};
            if (displayPreliminaryOrWatermark.Contains(Model.CurrentDictationMode))
            {
                ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
            }
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Entered when a reported or existing document, report or addendum, is viewed. It reloads
        /// the display only when a reload flag is set, then protects Word for viewing.
        /// </summary>
        internal void EnterViewReportOrAddendumState()
        {
            TypedOrOnlineController.RefillStudyReportInfosOnView();
            
            TypedOrOnlineController.ManageButtonsForReportedOrExistingState();

            // The dictation is shown instead of the report only when all of these hold:
            // interactive use, the user may voice-edit, a dictation exists, it is not Corrupted,
            // and it has exactly three bodies. For example, a dictation with two bodies, or a null
            // body array, takes the report path.
            if (Model.UseInteractiveForCurrent && (Model.IsCurrentUserReportAuthor || AuthorizationManager.Instance.IsAllowAdditionalVoiceEdit())
                && Model.Dictation != null && Model.Dictation.DictationStatus != DictationStatus.Corrupted && Model.Dictation.DictationBodies != null && Model.Dictation.DictationBodies.Length == 3)
            {
                if (TypedOrOnlineController.IsReportReloadNeeded || TypedOrOnlineController.IsReloadOfDocumentRequired)
                {
                    ControllerRegistry.Instance.ReportDisplayController.DisplayDictationFromModel();
                    // Only IsReportReloadNeeded is cleared after the reload.
                    // IsReloadOfDocumentRequired is left as it was.
                    TypedOrOnlineController.IsReportReloadNeeded = false;
                } // end if
            }
            else
            {
                if (TypedOrOnlineController.IsReportReloadNeeded || TypedOrOnlineController.IsReloadOfDocumentRequired)
                {
                    ControllerRegistry.Instance.ReportDisplayController.DisplayReportFromModel(true);
                    TypedOrOnlineController.IsReportReloadNeeded = false;
                } // end if
            }

            ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();

            // For addenda Word is unprotected and the document sections are marked
            // ProtectedForForms through the Each extension before ProtectWord runs.
            if (TypedOrOnlineController.IsAddendum)
            {
                TypedOrOnlineController.ReportEditControl.UnprotectWord(true);
                TypedOrOnlineController.ReportEditControl.Sections.Each(docsection => { docsection.ProtectedForForms = true; });
            }

            TypedOrOnlineController.ProtectWord();
            TypedOrOnlineController.ShowViewReportOrDictation = false;
            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, false);
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Entered for the original-report or prior tab. It turns off editing and signing controls
        /// while leaving report remarks enabled.
        /// </summary>
        internal void EnterAbstractViewOriginalReportTabOrPriorState()
        {
            // Delete and unvalidate buttons stay visible according to PostStudyModel, but both are
            // disabled a few lines below.
            TypedOrOnlineController.DeleteReportVisible = PostStudyModel.DeleteReportEnabled;
            TypedOrOnlineController.UnvalidateReportVisible = PostStudyModel.UnvalidateReportEnabled;

            TypedOrOnlineController.StandardTextVisible = false;
            TypedOrOnlineController.NewMode = false;

            TypedOrOnlineController.EditReportEnabled = false;
            TypedOrOnlineController.SignReportEnabled = false;
            TypedOrOnlineController.EOLEnabled = false;
            TypedOrOnlineController.SaveReportEnabled = false;
            TypedOrOnlineController.SubmitCorrectionEnabled = false;
            TypedOrOnlineController.SuspendDictationEnabled = false;
            TypedOrOnlineController.CancelReportEnabled = false;
            TypedOrOnlineController.ReportRemarkEnabled = true;
            
            TypedOrOnlineController.PrintEnabled = false;
            TypedOrOnlineController.ReportAttributesEnabled = false;
            TypedOrOnlineController.PriorityEnabled = false;
            TypedOrOnlineController.ReportViewsEnabled = false;
            TypedOrOnlineController.FontButtonsEnabled = false;
            TypedOrOnlineController.DeleteReportEnabled = false;
            TypedOrOnlineController.UnvalidateReportEnabled = false;

            // Prior study data is reset: the key goes to zero and the prior report and dictation
            // to null.
            Model.PriorStudyKey = 0;
            Model.PriorReport = null;
            Model.PriorDictation = null;

            TypedOrOnlineController.SetViewMode();

            // The dictation protection form is hidden only while recording is in progress.
            if (TypedOrOnlineController.IsRecording)
            {
                TypedOrOnlineController.HideDictationProtectionForm();
            }

            ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();
            // The preliminary button is shown when preliminary is enabled, and it can be pressed
            // only for reports, not addenda.
            View.PreliminaryButtonVisible = TypedOrOnlineController.EnablePreliminary;
            View.PreliminaryButtonEnabled = !TypedOrOnlineController.IsAddendum;

            View.PriorityVisible = false;
            TypedOrOnlineController.ChangeReviewerEnabled = false;

            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Leaving the offline existing state: the chained assignment sets both the
        /// submit-correction and the suspend-dictation visibility to the UseInteractive flag.
        /// </summary>
        internal void ExitOfflineExistingState()
        {
            View.PriorityInFront = false;
            View.SubmitCorrectionVisible =
                View.SuspendDictationVisible = Model.UseInteractive;
        }

        /// <summary>
        /// Handles Edit on an existing document. While the dictation is shown it edits the digital
        /// or offline dictation; otherwise it edits the report text through EditExistingReport.
        /// </summary>
        internal void EditExisting(EditReportEvent @event)
        {
            // Captured first, before later steps change the dictation mode, so the decisions below
            // use the mode the document had when Edit was pressed.
            var backUpDictationMode = Model.CurrentDictationMode;

            View.UpdateUserInterface = false;
            if (IsDictationVisible)
            {
                // When the UseSpeechMagic flag is set and the audio wizard is needed, the wizard
                // state is assigned. The flag is then read again, and the edit stops only if it is
                // still set.
                if (Model.UseSpeechMagic)
                {
                    if (Model.NeedToRunAudioWizard)
                    {
                        Context.CurrentState = new AudioWizardState(Context, false);
                        if (Model.NeedToRunAudioWizard)
                        {
                            return;
                        }
                    }
                }

                // The dictation and its exams must be set busy before editing. A VoiceMSWord
                // dictation edited by someone other than its author is changed to Digital in both
                // the model and the dictation object.
                if (ControllerRegistry.Instance.LockingController.SetDictationAndExamsToBusy())
                {
                    ControllerRegistry.Instance.DigitalOrOfflineController.EditDigitalOrOfflineDictationFromReport();
                    if (backUpDictationMode == DictationMode.VoiceMSWord && Model.AuthorKey != Model.CurrentPhysicianKey)
                    {
                        Model.CurrentDictationMode = DictationMode.Digital;
                        Model.Dictation.DictationMode = DictationMode.Digital;
                    }

                    Context.CurrentState =
                        NextStateFactory<AbstractEditDigitalOrOfllineAddendumDictationState,
                            AbstractEditDigitalOrOfflineDictationState>.NewState();
                }
                else if (TypedOrOnlineController.IsAddendum && ControllerRegistry.Instance.LockingController.SetDictationAndExamsToBusy() && backUpDictationMode == DictationMode.VoiceMSWord)
                {
                    ControllerRegistry.Instance.DigitalOrOfflineController.EditDigitalOrOfflineDictationFromReport();
                    Context.CurrentState = new EditOfflineAddendumDictationState(Context);
                }
                else
                {
                    TaskData.Instance.ForceRefreshOfShownReportInfo();
                }
            }
            else
            {
                // Interactive users who still need the audio wizard are sent to it and the report
                // edit is not started. Unlike the dictation branch, the flag is not re-checked
                // here.
                if (Model.UseInteractive && Model.NeedToRunAudioWizard)
                {
                    Context.CurrentState = new AudioWizardState(Context, false);
                    return;
                }
                EditExistingReport(backUpDictationMode);
            }
        }

        /// <summary>
        /// Edit an existing report.
        /// </summary>
        public void EditExistingReport(DictationMode dictationMode)
        {
            // Check if allowed to edit
            if (AuthorizationManager.Instance.IsAllowedToEdit())
            {
                // Try to set a lock on the report. Returns false, when no lock could be got.
                if (ControllerRegistry.Instance.LockingController.SetReportToLetterBusy())
                {
                    // Runs only after the report lock is obtained. The report infos are refreshed
                    // before any dictation setup.
                    TypedOrOnlineController.RefillStudyReportInfosOnEdit();

                    // An existing VoiceWP dictation (non-zero key) is reused when the author or an
                    // allowed additional voice editor edits an interactive report.
                    if (Model.UseInteractiveForCurrent && dictationMode == DictationMode.VoiceWP && Model.DictationKey != 0
                        && (Model.AuthorKey == Model.CurrentPhysicianKey || AuthorizationManager.Instance.IsAllowAdditionalVoiceEdit()))
                    {
                        TypedOrOnlineController.InitializeExistingDictation(true);
                    }
                    else
                    {
                        // Otherwise an interactive user who needs no wizard gets a new VoiceWP
                        // dictation on top of the report, and the old mode is recorded. Example: a
                        // typed report in NoDictation mode stores NoDictation as the mode before
                        // additional voice edit and switches to VoiceWP. Everyone else edits with
                        // no dictation.
                        if (Model.UseInteractive && !Model.NeedToRunAudioWizard)
                        {
                            Model.DictationModeChangedForAdditionalVoiceEdit = true;
                            Model.DictationModeBeforeAdditionalVoiceEdit = dictationMode;
                            Model.CurrentDictationMode = DictationMode.VoiceWP;
                            TypedOrOnlineController.ProtectWord();
                            TypedOrOnlineController.InitializeNewDictationOnReport();
                        }
                        else
                        {
                            Model.CurrentDictationMode = DictationMode.NoDictation;
                        }
                    }

                    TypedOrOnlineController.InitializeExistingReport();

                    // Word gets focus only when editing without dictation.
                    if (Model.CurrentDictationMode == DictationMode.NoDictation)
                    {
                        ControllerRegistry.Instance.TypedOrOnlineController.SetWordFocus();
                    };

                    Context.CurrentState = NextStateFactory<EditAddendumState, EditReportState>.NewState();
                }
                else //no lock (other user has taken it in the meantime)
                {
                    // Lock not obtained: a reload is requested. An interactive VoiceWP edit
                    // control of type IAReportEditControl is emptied, and a pending audio wizard
                    // state is replaced by its previous state before the shown report info is
                    // refreshed.
                    TypedOrOnlineController.IsReportReloadNeeded = true;
                    if (Model.UseInteractiveForCurrent && dictationMode == DictationMode.VoiceWP && ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl is IAReportEditControl)
                    {
                        (ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl as IAReportEditControl).ClearContents();
                    }
                    if (Context.CurrentState is AudioWizardState)
                    {
                        Context.CurrentState = Context.CurrentState.PreviousState;
                    }
                    ControllerRegistry.Instance.TypedOrOnlineController.IsForceToRefresh = true;
                    TaskData.Instance.ForceRefreshOfShownReportInfo();
                }
            }
            // The red dot is redrawn on every path, including when editing is not allowed.
            ControllerRegistry.Instance.RedDotController.DrawRedDot();
        }

        /// <summary>
        /// After sending the report back, the next report is cycled to only when the work list item
        /// is not a PACS study.
        /// </summary>
        internal void SendBack(SendBackReportEvent @event)
        {
            if (AuthorizationManager.Instance.IsAllowedToSendBack())
            {
                TypedOrOnlineController.SendReportBack();

                if (!(Model.WorkListItem is PacsStudy))
                {
                    TypedOrOnlineController.CallCycleNextReport();
                }
            }
        }

        /// <summary>
        /// Toggles between showing the dictation and the report. The permission check is passed in
        /// by the caller, so the same toggle serves different rights.
        /// </summary>
        internal void ViewDictation(ViewDictationEvent @event, IsAllowedCheck isAllowedCheck)
        {
            if (isAllowedCheck())
            {
                // The flag is written to the current state first. The branch below then reads the
                // new value back.
                IsDictationVisible = !IsDictationVisible;

                if (IsDictationVisible)
                {
                    TypedOrOnlineController.ShowViewReportOrDictation = true;
                    ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Dictation;
                    TypedOrOnlineController.HideDictationProtectionForm();

                    // While the dictation is shown, the edit button reads as edit dictation and is
                    // disabled for addenda. When switching back, the label follows addendum or
                    // report, and addenda re-enable editing only if editing is allowed. For
                    // reports the enabled flag is left untouched.
                    TypedOrOnlineController.EditReportText = LR.GetString("LR_EDIT_DICTATION");

                    if (TypedOrOnlineController.IsAddendum)
                    {
                        TypedOrOnlineController.EditReportEnabled = false;
                    } // end if
                }
                else
                {
                    TypedOrOnlineController.ShowViewReportOrDictation = false;
                    ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
                    TypedOrOnlineController.ManageProtectionForm();

                    TypedOrOnlineController.EditReportText = LR.GetString(TypedOrOnlineController.IsAddendum ? "LR_EDIT_ADDENDUM" : "LR_EDIT_REPORT");

                    if (TypedOrOnlineController.IsAddendum)
                    {
                        TypedOrOnlineController.EditReportEnabled = AuthorizationManager.Instance.IsAllowedToEdit();
                    } // end if
                } // end else
            } // end if
        }

        /// <summary>
        /// Deleting requires the delete right, no lock on the dictation or report, and a Yes in the
        /// confirmation dialog. A locked report only shows a warning.
        /// </summary>
        internal void Delete(DeleteReportEvent @event)
        {
            if (AuthorizationManager.Instance.IsAllowedToDelete())
            {
                if (!TaskData.Instance.IsDictationOrReportLocked(Model.DictationKey, Model.ReportKey))
                {
                    string deleteQuestion = TypedOrOnlineController.IsAddendum ? LR.GetString("LR_DELETE_CHECK_ADDENDUM") : LR.GetString("LR_DELETE_CHECK");

                    var deleteResult = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, deleteQuestion,
                                                          LR.GetString("LR_WARNING"),
                                                          GenericDialog.GenericDialogButtons.YesNo);

                    if (deleteResult == GenericDialog.GenericDialogResult.Yes)
                    {
                        TypedOrOnlineController.RefillStudyReportInfosOnEdit();

                        // do not unclaim on addenda
                        if (!TypedOrOnlineController.IsAddendum)
                        {
                            ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.UnclaimForReporting();
                        }

                        // For addenda, screen updates are turned off before deletion unless the
                        // view-online-addendum-dictation state is current.
                        if (TypedOrOnlineController.IsAddendum && !(Context.CurrentState is ViewOnlineAddendumDictationState))
                        {
                            View.UpdateUserInterface = false;
                        }

                        TypedOrOnlineController.DeleteReport(false);
                    } // end if
                }
                else
                {
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_CANNOT_DELETE_LOCKED_REPORT"),
                                       LR.GetString("LR_WARNING"),
                                       GenericDialog.GenericDialogButtons.OK);
                } // end else
            } // end if
        }

        /// <summary>
        /// Same flow as Delete, for digital or offline dictations: it uses its own permission,
        /// messages and DeleteDictation, and does not touch screen updates.
        /// </summary>
        internal void DeleteForDigitalOrOffline(DeleteReportEvent @event)
        {
            if (AuthorizationManager.Instance.IsAllowedToDeleteForOffline())
            {
                if (!TaskData.Instance.IsDictationOrReportLocked(Model.DictationKey, Model.ReportKey))
                {
                    var deleteResult = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_DELETE_DICTATION_CHECK"),
                                                          LR.GetString("LR_WARNING"),
                                                          GenericDialog.GenericDialogButtons.YesNo);

                    if (deleteResult == GenericDialog.GenericDialogResult.Yes)
                    {
                        TypedOrOnlineController.RefillStudyReportInfosOnEdit();

                        // do not unclaim on addenda
                        if (!TypedOrOnlineController.IsAddendum)
                        {
                            ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.UnclaimForReporting();
                        }

                        TypedOrOnlineController.DeleteDictation();
                    } // end if
                }
                else
                {
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_CANNOT_DELETE_LOCKED_DICTATION"),
                                       LR.GetString("LR_WARNING"),
                                       GenericDialog.GenericDialogButtons.OK);
                } // end else
            } // end if
        }

        /// <summary>
        /// Unvalidating needs the right and a Yes in the confirmation, whose text depends on
        /// addendum or report. No lock check is made here, unlike the delete handlers. Report infos
        /// are refreshed before UnvalidateReport runs.
        /// </summary>
        internal void UnvalidateReportEvent(UnvalidateReport @event)
        {
            if (AuthorizationManager.Instance.IsAllowedToUnvalidate())
            {
                var result = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString(TypedOrOnlineController.IsAddendum ? "LR_UNVALIDATE_ADDENDUM_CHECK" : "LR_UNVALIDATE_CHECK"), LR.GetString("LR_WARNING"),
                                               GenericDialog.GenericDialogButtons.YesNo);

                if (result == GenericDialog.GenericDialogResult.Yes)
                {
                    TypedOrOnlineController.RefillStudyReportInfosOnEdit();
                    TypedOrOnlineController.UnvalidateReport(true);
                } // end if
            } // end if
        }


        /// <summary>
        /// Handles Edit on an existing online dictation. Screen updates are off while the lock and
        /// state change happen and are turned back on at the end.
        /// </summary>
        internal void EditOnlineExistingDictation(EditReportEvent @event)
        {
            View.UpdateUserInterface = false;

            if (Model.UseSpeechMagic)
            {
                // As in EditExisting, the audio wizard state is assigned and the edit stops only
                // if the wizard is still needed afterwards.
                if (Model.NeedToRunAudioWizard)
                {
                    Context.CurrentState = new AudioWizardState(Context, false);
                    if (Model.NeedToRunAudioWizard)
                    {
                        return;
                    }
                }
            }

            // Check if allowed to edit
            if (AuthorizationManager.Instance.IsAllowedToEdit())
            {
                // Try to set a lock on the report. Returns false, when no lock could be got.
                if (ControllerRegistry.Instance.LockingController.SetReportToLetterBusy())
                {
                    TypedOrOnlineController.RefillStudyReportInfosOnEdit();

                    // The new edit state is assigned before the study status is set. The status is
                    // Reading for residents and ReadingAndDictating for everyone else.
                    Context.CurrentState = NextStateFactory<AbstractEditOnlineAddendumDictationState, AbstractEditOnlineDictationState>.NewState();

                    if (Model.UserIsResident)
                    {
                        ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Reading);
                    }
                    else
                    {
                        ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.ReadingAndDictating);
                    }
                }
                else //no lock (other user has taken it in the meantime)
                {
                    // Lock not obtained: this report key is removed from the edit control's cache
                    // table and a reload is requested before the shown report info is refreshed.
                    ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.RemoveReportFromCacheTable(Model.ReportKey);
                    TypedOrOnlineController.IsReportReloadNeeded = true;

                    TaskData.Instance.ForceRefreshOfShownReportInfo();
                }
                ControllerRegistry.Instance.RedDotController.DrawRedDot();
            }
            View.UpdateUserInterface = true;
        }

        /// <summary>
        /// A parameterless check passed to ViewDictation. It returns true when the toggle may run.
        /// </summary>
        internal delegate bool IsAllowedCheck();
    }
}
