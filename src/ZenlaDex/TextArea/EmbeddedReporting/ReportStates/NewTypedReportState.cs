/*
 * Handles a typed report that is still new, passing each user event to the reporting controllers.
 * Entering prepares the typed view and, when the model wants interactive mode for the current
 * report, switches straight to the new online dictation state. Save and the three sign or validate
 * events share one guard chain: in sync with the interactive side, no empty-report confirmation
 * showing, and a passing content check. Signing also needs validation rights and an abnormal flag
 * accepted for the chosen mode. Saves go either to the background reporting service client or to
 * the report save controller, whose result picks the next view state.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;
using ReportingComponentInterfaces;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Encapsulates the functionalities that are unique for reports
    /// that are beeing created (as opposed to online dictations), ie. the
    /// Dictation Status is new or incomplete dictation
    /// </summary>
    public class NewTypedReportState : StudyState, ISaveable, INewOrEditable
    {
        public NewTypedReportState(AbstractContext context) : base(context) {}

        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterTypedNewState();

            // NewOnlineDictationState inherits this class but overrides Enter, so the switch does
            // not loop; the type test keeps it from replacing a state that already is the online
            // one.
            if (AbstractApplicationState.ReportingModel.UseInteractiveForCurrent && !(AbstractApplicationState.CurrentState is NewOnlineDictationState))
            {
                AbstractApplicationState.CurrentState = FlyweightStateFactory<NewOnlineDictationState>.GetFlyweight(Context);
            }
            
        }

        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // Speech-mike input is ignored only while the claim is released and the cancel
                // runs, then handled again; when out of sync, nothing is cancelled.
                IgnoreSpeechMike = true;
                ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.UnclaimForReporting();
                AbstractApplicationState.TypedOrOnlineController.IsCancelling = true;
                AbstractApplicationState.TypedOrOnlineController.CancelNewReport();
                IgnoreSpeechMike = false;
            }
        }

        public override void SaveReport(SaveReportEvent @event)
        {
            LogEvent(@event);
            // These two steps run before the guard below, whatever its outcome.
            ControllerRegistry.Instance.TypedOrOnlineController.View.UpdateUserInterface = false;
            ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event) && !AbstractApplicationState.TypedOrOnlineController.ConfirmationEmptyReportShown)
            {
                if (AbstractApplicationState.TypedOrOnlineController.CheckContent())
                {
                    // When the abnormal flag changed, the auto texts are refreshed for the model's
                    // patient and report keys before the report is saved.
                    if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
                    {
                        ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
                    }

                    // A plain save: marked as new, neither signing nor unsigning; ValidationMode
                    // is not set on the params here.
                    SaveReportParams saveReportParams = new SaveReportParams();
                    saveReportParams.NewReport = true;
                    saveReportParams.SignDuringSave = false;
                    saveReportParams.UnsignDuringSave = false;
                    saveReportParams.AbnormalFlagCode = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                    if(ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                    {
                        // The background service gets ValidationMode.Validation explicitly, and
                        // the method returns, leaving the current state unchanged.
                        ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(saveReportParams, ValidationMode.Validation);
                        return;
                    }
                    SaveResult saveResult = ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams);
                    // A normal save moves to ViewReportState; if SizeExceededMax is true, it moves
                    // to NoReportState instead.
                    if (!saveResult.SizeExceededMax)
                    {
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);

                    }
                    else
                    {
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<NoReportState>.GetFlyweight(Context);

                    }
                }
                else
                {
                    // On a failed content check, nothing is saved, the state stays and speech-mike
                    // input is handled again.
                    IgnoreSpeechMike = false;
                }
               
            }
        }

        public override void SignReport(SignReportEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event);
        }

        public override void ValidatePartially(PartialValidationEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event);
        }

        public override void ValidateFully(FullValidationEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event);
        }
        
        /// <summary>
        /// Shared by SignReport, ValidatePartially and ValidateFully; the event passed in lets
        /// GetReportValidationMode pick the mode, so one body serves all three.
        /// </summary>
        void InternalSign(AbstractApplicationEvent @event)
        {
            // Besides the save guards, signing needs AuthorizationManager to allow validation;
            // when any of these fail nothing happens, not even clearing IgnoreSpeechMike.
            if (AuthorizationManager.Instance.ValidationAllowed() && !ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event) && !AbstractApplicationState.TypedOrOnlineController.ConfirmationEmptyReportShown)
            {
                if (AbstractApplicationState.TypedOrOnlineController.CheckContent())
                {
                    string abnormalFlag = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                    ValidationMode validationMode = AbstractApplicationState.TypedOrOnlineController.GetReportValidationMode(@event);
                    // When the abnormal-flag check fails for this mode, a warning dialog is shown
                    // and the method returns before any save or flag update.
                    if (!CheckIfAbnormalFlagSetForFullValidationInMandatoryMode(abnormalFlag,
                                                                 validationMode))
                    {
                        var result = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ABNORMAL_FLAG_WARNING"), LR.GetString("LR_SIGN_OFF"), GenericDialog.GenericDialogButtons.OK);
                        return;
                    }
                    if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
                    {
                        ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
                    }

                    // Unlike SaveReport, UI updates are turned off and the document unprotected
                    // only after all checks and the dialog have passed.
                    ControllerRegistry.Instance.TypedOrOnlineController.View.UpdateUserInterface = false;
                    ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);
                                        
                    SaveReportParams saveReportParams = new SaveReportParams();
                    saveReportParams.NewReport = true;
                    // SignDuringSave set to true is what separates this from a plain save; the
                    // chosen ValidationMode and the abnormal flag read before the dialog go with
                    // it.
                    saveReportParams.SignDuringSave = true;
                    saveReportParams.UnsignDuringSave = false;
                    saveReportParams.ValidationMode = validationMode;
                    saveReportParams.AbnormalFlagCode = abnormalFlag;
                    if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                    {
                        ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(saveReportParams, AbstractApplicationState.TypedOrOnlineController.GetReportValidationMode(@event));
                        return;
                    }
                    
                    SaveResult saveResult = ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams);

                    // For example, SizeExceededMax false with FullyValidated true gives
                    // ViewValidatedReportState, and false with false gives ViewReportState.
                    // SizeExceededMax true gives NoReportState whatever FullyValidated is.
                    if (!saveResult.SizeExceededMax && saveResult.FullyValidated)
                    {
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(Context);
                    }
                    else if (!saveResult.SizeExceededMax && !saveResult.FullyValidated)
                    {
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
                    }
                    else
                    {
                        AbstractApplicationState.CurrentState = FlyweightStateFactory<NoReportState>.GetFlyweight(Context);

                    }
                    
                }
                else
                {
                    IgnoreSpeechMike = false;
                }
            }
        }

        public override void InsertStandardText(InsertStandardTextEvent @event)
        {
            LogEvent(@event);
            // Passes the event's code to the standard text controller; InsertStandardTextUser
            // below does the same with the event's key.
            ControllerRegistry.Instance.StandardTextController.InsertStandartText(@event.code);
        }

        public override void InsertStandardTextUser(InsertStandardTextUserEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.StandardTextController.InsertStandartTextUser(@event.key);           
        }

        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ToggleReportRemark();
        }

        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ShowFinishReportingDialog();
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            // The font change carried by the event is handed to the typed-or-online controller
            // unchanged.
            AbstractApplicationState.TypedOrOnlineController.ChangeFont(@event.fontChange);
        }
    }
}
