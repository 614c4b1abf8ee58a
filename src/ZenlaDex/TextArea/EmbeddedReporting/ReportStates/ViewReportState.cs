/*
 * Handles events while an existing report is shown. Most events are logged and passed straight to
 * a controller. Editing, deleting, sending back and unvalidating go to the common report and
 * addendum controller, printing goes to the print controller, and navigation and font events go to
 * the typed-or-online controller. Signing, partial validation and full validation share
 * InternalSign. It either hands the report to the background reporting service or signs it
 * directly and picks the next state from the sign result. Entering resets the dictation-visible
 * flag.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    public class ViewReportState : StudyState, IReadonlyMode, IIsDictationVisible
    {
        public ViewReportState(AbstractContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Public setter; Enter resets it to false each time the state is entered.
        /// </summary>
        public bool IsDictationVisible { get; set; }

        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterViewReportOrAddendumState();
            IsDictationVisible = false;
        }

        public override void EditReport(EditReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.EditExisting(@event);
        }

        public override void SignReport(SignReportEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event, ValidationMode.Default);
        }

        public override void ValidatePartially(PartialValidationEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event, ValidationMode.Partial);
        }

        public override void ValidateFully(FullValidationEvent @event)
        {
            // Unlike SignReport and ValidatePartially, this logs the event only after InternalSign
            // returns, including after early returns.
            InternalSign(@event, ValidationMode.Full);
            LogEvent(@event);
        }

        /// <summary>
        /// Does nothing unless validation is allowed and CheckDictationModified returns true; both
        /// checks run before any report data is refilled.
        /// </summary>
        private void InternalSign(AbstractApplicationEvent @event, ValidationMode validationMode)
        {
            if (AuthorizationManager.Instance.ValidationAllowed())
            {
                if (AbstractApplicationState.ReportingModel.CheckDictationModified())
                {
                    // Refills the study report infos before either signing path runs.
                    AbstractApplicationState.TypedOrOnlineController.RefillStudyReportInfosOnEdit();

                    if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                    {
                        // When the abnormal flag check for this validation mode fails, a warning
                        // dialog is shown and signing stops before anything is sent to the
                        // service.
                        if (!CheckIfAbnormalFlagSetForFullValidationInMandatoryMode(ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue, validationMode))
                        {
                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ABNORMAL_FLAG_WARNING"), LR.GetString("LR_SIGN_OFF"), GenericDialog.GenericDialogButtons.OK);
                            return;
                        }

                        // Auto texts are refreshed with the model's patient and report keys only
                        // when the abnormal flag update reports a change.
                        if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
                        {
                            ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
                        }

                        // The selected flag is copied into ShownReportInfo before ProcessByBRS
                        // receives that object, and only when the flag mode is not Disabled.
                        if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.AbnormalFlagMode != AbnormalFlagMode.Disabled)
                            TaskData.Instance.ShownReportInfo.AbnormalFlagCode = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;

                        // This path neither changes the state nor cycles to the next report.
                        ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(validationMode, null, TaskData.Instance.ShownReportInfo);
                    }
                    else
                    {
                        // The direct path takes its validation mode from the event through
                        // GetReportValidationMode, not from the validationMode argument.
                        SignResult signResult = ControllerRegistry.Instance.ReportSigningController.Sign(AbstractApplicationState.TypedOrOnlineController.GetReportValidationMode(@event));

                        if (signResult == SignResult.Validated)
                        {
                            AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(Context);
                        }
                        else if (signResult == SignResult.PartialyValidated)
                        {
                            // Partial validation moves to ViewReportState again through the
                            // flyweight factory.
                            AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
                        }
                        else if (signResult == SignResult.NoAction)
                        {
                            // NoAction keeps the state and forces the shown report info to
                            // refresh; other results change nothing before the cycling step below.
                            TaskData.Instance.ForceRefreshOfShownReportInfo();
                        }

                        // Whatever the sign result, a non-null work list item that is not a
                        // PacsStudy makes the view cycle to the next report.
                        if (AbstractApplicationState.ReportingModel.WorkListItem != null
                            && !(AbstractApplicationState.ReportingModel.WorkListItem is PacsStudy))
                        {
                            AbstractApplicationState.TypedOrOnlineController.CallCycleNextReport();
                        }
                    }
                }
            }
        }

        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        public override void ViewDictation(ViewDictationEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.ViewDictation(@event, AuthorizationManager.Instance.IsAllowedToSwitchToDictation);
        }

        public override void DeleteReport(DeleteReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.Delete(@event);
        }

        public override void SendBackReport(SendBackReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.SendBack(@event);
        }

        public override void UnvalidateReport(UnvalidateReport @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.CommonReportAndAddendumController.UnvalidateReportEvent(@event);
        }

        public override void PrintReportDirect(PrintReportDirectEvent @event)
        {
            LogEvent(@event);
            // PrintReport passes true to the same Print call; here false is passed.
            ControllerRegistry.Instance.ReportPrintController.Print(false);
        }

        public override void CyclePrevious(CyclePreviousEvent @event)
        {
            LogEvent(@event);
            // A null work list item also passes this test, since is returns false for null; only
            // PacsStudy items block cycling.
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
                // Same rule as CyclePrevious.
                AbstractApplicationState.TypedOrOnlineController.CallCycleNextReport();
            }
        }

        public override void ViewConclusion(ViewConclusionEvent @event)
        {
            LogEvent(@event);
            // Conclusion and body views jump to bookmarks in the Word report control; the full
            // view goes to the document start.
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

        public override void ChangeReportAttributes(ReportAttributesEvent @event)
        {
            LogEvent(@event);
            // Passes true to the general reporting options controller, whereas the
            // digital-or-offline states call their own options method.
            ControllerRegistry.Instance.ReportingOptionsController.ChangeReportOptions(true);
        }

        public override void PrintReport(PrintReportEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.ReportPrintController.Print(true);
        }

        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ToggleReportRemark();
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ChangeFont(@event.fontChange);
        }
    }
}
