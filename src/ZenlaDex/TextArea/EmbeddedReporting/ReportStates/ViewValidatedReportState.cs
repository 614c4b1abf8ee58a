/*
 * Shows a validated report read-only and decides which follow-up actions are offered: an addendum,
 * unvalidating, printing, viewing the linked dictation and cycling the worklist. Enter refreshes
 * study info and sets the controls. It reloads and protects the document only when the controller
 * flags a reload, and fires the status-changed event unless the previous state was an addendum
 * state. IsAllowedToSwitchToDictation and IsAllowedToUnvalidate set the buttons in Enter and are
 * evaluated again in the matching handlers, so each action is rechecked when invoked. The
 * dictationVisible field carries the toggle between ViewDictation calls.
 */
using System.Data;
using System.Text;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Viewing a finalized report.
    /// Next step could be:
    /// * Editing this report as an additional Addendum. Go to AddendumReportState.
    /// </summary>
    public class ViewValidatedReportState : StudyState, IReadonlyMode
    {
        /// <summary>
        /// Toggle for ViewDictation; it starts false on each new state instance, so the first
        /// ViewDictation call shows the dictation.
        /// </summary>
        private bool dictationVisible = false;

        public ViewValidatedReportState(AbstractContext context) : base(context) { }

        public override void Enter()
        {
            AbstractApplicationState.TypedOrOnlineController.RefillStudyReportInfosOnView();
            AbstractApplicationState.TypedOrOnlineController.NewMode = false;
            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
            // The edit button is relabelled for addenda; whether it is enabled is decided later by
            // IsAllowedToCreateNewAddendum.
            AbstractApplicationState.TypedOrOnlineController.EditReportText = LR.GetString("LR_ADDENDUM");
            AbstractApplicationState.TypedOrOnlineController.VolumeIndicatorVisible = false;
            AbstractApplicationState.TypedOrOnlineController.IsSpeechGUIVisible = false;
            AbstractApplicationState.TypedOrOnlineController.DeleteReportVisible = AbstractApplicationState.TypedOrOnlineController.PostStudyModel.DeleteReportEnabled;
            AbstractApplicationState.TypedOrOnlineController.UnvalidateReportVisible = AbstractApplicationState.TypedOrOnlineController.PostStudyModel.UnvalidateReportEnabled;
            AbstractApplicationState.TypedOrOnlineController.StandardTextVisible = false;
            // Visibility follows PostStudyModel alone, but enabling also needs
            // IsAllowedToUnvalidate, so the button can be visible yet disabled.
            AbstractApplicationState.TypedOrOnlineController.UnvalidateReportEnabled = IsAllowedToUnvalidate();
           
            // do not allow view dictation if not update mode
            if (IsAllowedToSwitchToDictation())
            {
                // The dictation toggle is offered only for a single Text or Word body. Its content
                // is loaded here so that ViewDictation only has to switch the display mode.
                AbstractApplicationState.TypedOrOnlineController.ViewDictationEnabled = true;
                AbstractApplicationState.TypedOrOnlineController.ViewDictationVisible = true;
                ControllerRegistry.Instance.DigitalOrOfflineController.DisplayDigitalOrOfflineDictationFromModel();
            }
            else
            {
                AbstractApplicationState.TypedOrOnlineController.ViewDictationEnabled = false;
                AbstractApplicationState.TypedOrOnlineController.ViewDictationVisible = false;
                // only when it is possible to edit the current report the Audio must be cleared
                if (AbstractApplicationState.ReportingModel.UseSpeechMagic)
                {
                    ControllerRegistry.Instance.DigitalOrOfflineController.ClearDigitalOrOfflineDictation();
                }
            }

            AbstractApplicationState.TypedOrOnlineController.EOLEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.SignReportEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.SaveReportEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.SubmitCorrectionEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.SuspendDictationEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.CancelReportEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.ReportAttributesEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.PriorityEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.RecordButtonEnabled = false;
            AbstractApplicationState.TypedOrOnlineController.DeleteReportEnabled = false;

            // The document is reloaded and re-protected only when the controller flags a reload;
            // otherwise the content already displayed is kept.
            if (AbstractApplicationState.TypedOrOnlineController.IsReportReloadNeeded ||
                AbstractApplicationState.TypedOrOnlineController.IsReloadOfDocumentRequired)
            {
                ControllerRegistry.Instance.ReportDisplayController.DisplayReportFromModel(true);
                AbstractApplicationState.TypedOrOnlineController.ProtectWord();
            }
            
            // Unlike the locked state, remark, print, views and font buttons stay enabled here.
            AbstractApplicationState.TypedOrOnlineController.ReportRemarkEnabled = true;
            AbstractApplicationState.TypedOrOnlineController.PrintEnabled = true;
            AbstractApplicationState.TypedOrOnlineController.ReportViewsEnabled = true;
            AbstractApplicationState.TypedOrOnlineController.FontButtonsEnabled = true;
            AbstractApplicationState.TypedOrOnlineController.SetViewMode();
            // Set after SetViewMode, so this value is the one left on the edit button.
            AbstractApplicationState.TypedOrOnlineController.EditReportEnabled =
                AbstractApplicationState.TypedOrOnlineController.IsAllowedToCreateNewAddendum();
            AbstractApplicationState.TypedOrOnlineController.HidePreliminaryButton();
            ControllerRegistry.Instance.PreliminaryAndWatermarkController.ManageWatermark();

            if (ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
            {
                AbstractApplicationState.TypedOrOnlineController.NewOrEditReporButtonVisible = false;
            }
            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, false);
            AbstractApplicationState.TypedOrOnlineController.UpdateDescriptionSubmitButton();

            // fire changed event
            // there's no need to fire if came from addendum report state
            if (!(AbstractApplicationState.CurrentState.PreviousState is AddendumBaseState))
            {
                ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
            }

            ViewRegistry.Instance.EmbeddedReportingView.ChangReviewerEnabled = false;

            // When abnormal flags are in use the combo is hidden in this view; with mode Disabled
            // its visibility is left untouched.
            if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.AbnormalFlagMode !=
                AbnormalFlagMode.Disabled)
            {
                ViewRegistry.Instance.EmbeddedReportingView.AbnormalFlagComboVisible = false;
            }

            // Same worklist rule as in the locked state: only items that are not PacsStudy get
            // sign-off buttons and previous/next cycling.
            if (AbstractApplicationState.ReportingModel.WorkListItem != null &&
                !(AbstractApplicationState.ReportingModel.WorkListItem is PacsStudy))
            {
                AbstractApplicationState.TypedOrOnlineController.ShowSignOffButtons();
                AbstractApplicationState.TypedOrOnlineController.NextButtonEnabled = true;
                AbstractApplicationState.TypedOrOnlineController.PreviousButtonEnabled = true;
                AbstractApplicationState.TypedOrOnlineController.SubmitCorrectionVisible = false;
                AbstractApplicationState.TypedOrOnlineController.SuspendDictationVisible = false;
            }
            else
            {
                AbstractApplicationState.TypedOrOnlineController.HideSignOffButtons();
                AbstractApplicationState.TypedOrOnlineController.NextButtonEnabled = false;
            }
        }

        /// <summary>
        /// Example: a nonzero DictationKey with one Text body gives true, while two bodies, no
        /// bodies, a zero key or any format other than Text or WORD give false. The body count is
        /// checked before the first body's format is read.
        /// </summary>
        private bool IsAllowedToSwitchToDictation() {
            bool isAllowedToSwitchToDictation = AbstractApplicationState.ReportingModel.DictationKey != 0
                                                && AbstractApplicationState.ReportingModel.Dictation.DictationBodies !=
                                                    null
                                                && AbstractApplicationState.ReportingModel.Dictation.DictationBodies.
                                                    Length == 1;

            isAllowedToSwitchToDictation = isAllowedToSwitchToDictation &&
                        (AbstractApplicationState.ReportingModel.Dictation.DictationBodies[0].Format ==
                         DictationBodyFormat.Text
                         || AbstractApplicationState.ReportingModel.Dictation.DictationBodies[0].Format ==
                         DictationBodyFormat.WORD);
            return isAllowedToSwitchToDictation;
        }
        
        /// <summary>
        /// The request department is checked only when the first two checks pass, because
        /// &amp;&amp; short-circuits; a request without one may not be unvalidated.
        /// </summary>
        private bool IsAllowedToUnvalidate()
        {
            return TaskData.Instance.IsUserActiveInHospital()
                && AbstractApplicationState.TypedOrOnlineController.PostStudyModel.UnvalidateReportEnabled
                && AuthorizationManager.Instance.IsUserAllowedToReportOnRequestDepartment;
        }

        public override void EditReport(EditReportEvent @event)
        {
            LogEvent(@event);

            // Speech users who still need the audio wizard are moved to AudioWizardState instead
            // of getting an addendum. The flag is read again after the state change, but either
            // way this call creates no addendum on that path.
            if (AbstractApplicationState.ReportingModel.UseSpeechMagic &&
                AbstractApplicationState.ReportingModel.NeedToRunAudioWizard)
            {
                AbstractApplicationState.CurrentState = new AudioWizardState(Context, false);

                if (AbstractApplicationState.ReportingModel.NeedToRunAudioWizard)
                    return;
            }
            else
            {
                // Everyone else goes straight to addendum creation.
                ControllerRegistry.Instance.TypedOrOnlineController.CreateAddendum(@event);
            }
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);

            // from within this state there wil no transition, user must first enter creating mode
            // thus the audio wizard will appear in different states
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ToggleReportRemark();
        }

        public override void PrintReport(PrintReportEvent @event)
        {
            LogEvent(@event);
            // PrintReport and PrintReportDirect differ only in the flag passed to Print.
            ControllerRegistry.Instance.ReportPrintController.Print(true);
        }

        public override void UnvalidateReport(UnvalidateReport @event) {
            LogEvent(@event);

            // Permission is checked again when the event arrives, and the user must answer Yes.
            // Report info is refilled for editing before UnvalidateReport is called.
            if (IsAllowedToUnvalidate())
            {
                GenericDialog.GenericDialogResult result = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                                                LR.GetString(
                                                                    "LR_UNVALIDATE_CHECK"),
                                                                LR.GetString(
                                                                    "LR_WARNING"),
                                                                GenericDialog.GenericDialogButtons.YesNo);

                if (result == GenericDialog.GenericDialogResult.Yes)
                {
                    AbstractApplicationState.TypedOrOnlineController.RefillStudyReportInfosOnEdit();
                    AbstractApplicationState.TypedOrOnlineController.UnvalidateReport(false);
                }
            }
        }

        public override void PrintReportDirect(PrintReportDirectEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportPrintController.Print(false);
        }

        public override void ViewConclusion(ViewConclusionEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBookMark(WordReportControl.CONCLUSION_BOOKMARK);
        }

        public override void ViewBody(ViewBodyEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBookMark(WordReportControl.BODY_BOOKMARK);
        }

        public override void ViewFullReport(ViewFullReportEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.NavigateToBegin();
        }

        public override void ViewDictation(ViewDictationEvent @event)
        {
            LogEvent(@event);
            if (IsAllowedToSwitchToDictation())
            {
                // Each call flips between dictation and report display, but only while a single
                // Text or Word body exists; otherwise the event is only logged and the toggle
                // keeps its value. Showing the dictation hides the protection form, and returning
                // to the report hands it back to ManageProtectionForm.
                dictationVisible = !dictationVisible;
                if (dictationVisible)
                {
                    AbstractApplicationState.TypedOrOnlineController.ShowViewReportOrDictation = true;
                    ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Dictation;
                    AbstractApplicationState.TypedOrOnlineController.HideDictationProtectionForm();
                }
                else
                {
                    AbstractApplicationState.TypedOrOnlineController.ShowViewReportOrDictation = false;
                    ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;
                    AbstractApplicationState.TypedOrOnlineController.ManageProtectionForm();
                }
            }
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ChangeFont(@event.fontChange);
        }

		public override void CyclePrevious(CyclePreviousEvent @event)
        {
            LogEvent(@event);
            // Cycling is skipped for PacsStudy items, consistent with Next being disabled for them
            // in Enter.
            if (!(AbstractApplicationState.ReportingModel.WorkListItem is PacsStudy))
            {
                AbstractApplicationState.TypedOrOnlineController.CallCyclePreviousReport();
            }
        }

        public override void CycleNext(CycleNextEvent @event)
        {
            LogEvent(@event);
            if (!(AbstractApplicationState.ReportingModel.WorkListItem is PacsStudy))
            {
                AbstractApplicationState.TypedOrOnlineController.CallCycleNextReport();
            }
        }
    }
}
