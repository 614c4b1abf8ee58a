/*
 * Handles user events while an existing online dictation is being edited, passing each one to a
 * controller from ControllerRegistry and then switching AbstractApplicationState.CurrentState to a
 * flyweight view state. Save and sign follow the same pattern. Out-of-sync events are dropped, UI
 * updates are turned off, the document is unprotected and SaveReportParams is built with NewReport
 * false. The work then goes either to the background reporting service, which returns with no
 * state change, or to a direct save whose result picks the next state. Sign, partial validation
 * and full validation all run through InternalSign, which takes the validation mode from the
 * event.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// This is the base for editing an existing online dictation. Saves here pass NewReport =
    /// false.
    /// </summary>
    public abstract class AbstractEditOnlineDictationState : StudyState, ISaveable, INewOrEditable
    {
        /// <summary>
        /// The context is only passed to StudyState and is later given to FlyweightStateFactory to
        /// get the next state instances.
        /// </summary>
        protected AbstractEditOnlineDictationState(AbstractContext context) : base(context) {}

        public override void Enter() {
            // EditOnlineDictationOnOnlineEnabledStationState overrides this and calls
            // EnterOnlineEditState instead, so this setup runs only for subclasses that keep it.
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineEditDictationState();
        }

        /// <summary>
        /// After the report info is loaded, a dictation that is InProgressLocked goes to the
        /// suspended view and any other goes to the pending-correction view. The handler
        /// unsubscribes itself so that it fires only once.
        /// </summary>
        public void ReportInfoLoadedEventHandler(object obj, ReportInfoLoadedEventArgs args) {
            // The status is read from the shared ReportingModel when the event fires, not when the
            // state was entered.
            if (AbstractApplicationState.ReportingModel.Dictation.
                DictationStatus == DictationStatus.InProgressLocked) {
                AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewSuspendedOnlineDictationState>.GetFlyweight(Context);
            } else {
                AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewPendingCorrectionOnlineDictationState>.GetFlyweight(Context);
            }
            TaskData.Instance.TaskDataStore.ReportInfoLoaded -= ReportInfoLoadedEventHandler;
        }

        /// <summary>
        /// Unlike a new report, cancelling an edit does not unclaim the study.
        /// </summary>
        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            // An out-of-sync event is logged and goes no further, so the report stays open for
            // editing.
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // IsCancelling is set before CancelEditingReport runs and is not reset in this
                // method.
                AbstractApplicationState.TypedOrOnlineController.IsCancelling = true;
                AbstractApplicationState.TypedOrOnlineController.CancelEditingReport();
            }
        }

        /// <summary>
        /// There is no content check here. A direct save always moves to ViewReportState, and a
        /// size limit result is not inspected.
        /// </summary>
        public override void SaveReport(SaveReportEvent @event)
        {
            LogEvent(@event);
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // UI updates are turned off here and are not turned back on anywhere in this
                // method, whichever branch is taken.
                ControllerRegistry.Instance.TypedOrOnlineController.View.UpdateUserInterface = false;
                ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);
                SaveReportParams saveReportParams = new SaveReportParams();
                saveReportParams.NewReport = false;
                saveReportParams.SignDuringSave = false;
                saveReportParams.UnsignDuringSave = false;
                // The ValidationMode is set to Submitted here. The background service is passed
                // Validation instead.
                saveReportParams.ValidationMode = ValidationMode.Submitted;
                // The abnormal flag is taken from the view when the save runs, and no
                // mandatory-flag check is made on this path.
                saveReportParams.AbnormalFlagCode = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                {
                    // When the background service handles the save, the method returns while the
                    // edit state is still current.
                    ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(saveReportParams, ValidationMode.Validation);
                    return;
                }
                ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams);
                AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
            }
        }


        /// <summary>
        /// Sign, partial validation and full validation behave the same here. Only the event type
        /// differs, and GetReportValidationMode maps that type to the mode saved.
        /// </summary>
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
        /// Unlike the new-report path, there is no content check or empty-report guard here. A
        /// result that exceeds the size limit but is not fully validated still ends in
        /// ViewReportState.
        /// </summary>
        private void InternalSign(AbstractApplicationEvent @event)
        {
            // If authorization fails or the event is out of sync, nothing happens: no dialog, no
            // save and no state change.
            if (AuthorizationManager.Instance.ValidationAllowed() && !ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                string abnormalFlag = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                ValidationMode validationMode = AbstractApplicationState.TypedOrOnlineController.GetReportValidationMode(@event);
                // Saving is blocked when the abnormal flag is mandatory for this mode and no flag
                // is selected.
                if (!CheckIfAbnormalFlagSetForFullValidationInMandatoryMode(abnormalFlag,
                                                             validationMode))
                {
                    // The dialog result is not used. Because this return comes before UI updates
                    // are turned off and the document is unprotected, both stay as they were.
                    var result = GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ABNORMAL_FLAG_WARNING"), LR.GetString("LR_SIGN_OFF"), GenericDialog.GenericDialogButtons.OK);
                    return;
                }

                // These preparation steps run only after the abnormal-flag check has passed.
                ControllerRegistry.Instance.TypedOrOnlineController.View.UpdateUserInterface = false;
                ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);
                SaveReportParams saveReportParams = new SaveReportParams();
                saveReportParams.NewReport = false;
                saveReportParams.SignDuringSave = true;
                saveReportParams.UnsignDuringSave = false;
                // The validation mode is computed again from the same event and should equal
                // validationMode.
                saveReportParams.ValidationMode = AbstractApplicationState.TypedOrOnlineController.GetReportValidationMode(@event);
                saveReportParams.AbnormalFlagCode = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;

                // Auto texts are refreshed with the model's patient and report keys only when
                // UpdateAbnormalFlagIfChanged reports a change. This happens after the params are
                // built, so AbnormalFlagCode holds the value read from the view before the update.
                if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
                {
                    ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
                }

                if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                {
                    // The background service gets the mode stored in the params. SaveReport passes
                    // Validation instead.
                    ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(saveReportParams, saveReportParams.ValidationMode);
                    return;
                }
                
                SaveResult saveResult = ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams);

                // For example, FullyValidated true with SizeExceededMax false leads to
                // ViewValidatedReportState. FullyValidated true with SizeExceededMax true leads to
                // ViewReportState.
                if (!saveResult.SizeExceededMax && saveResult.FullyValidated)
                {
                    AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(Context);
                }
                else
                {
                    AbstractApplicationState.CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
                }
                
            }
        }

        /// <summary>
        /// Standard text is inserted by the event's code here and by the event's key in
        /// InsertStandardTextUser. The controller method names are spelled as they stand.
        /// </summary>
        public override void InsertStandardText(InsertStandardTextEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.StandardTextController.InsertStandartText(@event.code);
        }

        public override void InsertStandardTextUser(InsertStandardTextUserEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.StandardTextController.InsertStandartTextUser(@event.key);
        }

        /// <summary>
        /// The remark toggle, the finish dialog and the font change are passed straight to the
        /// typed-or-online controller without a sync check, so they act even when save and sign
        /// would ignore the event.
        /// </summary>
        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            LogEvent(@event);
            AbstractApplicationState.TypedOrOnlineController.ToggleReportRemark();
        }

        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            // End of letter only opens the finish reporting dialog and does not save or change
            // state here.
            AbstractApplicationState.TypedOrOnlineController.ShowFinishReportingDialog();
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            // The font change carried by the event is passed on unchanged.
            AbstractApplicationState.TypedOrOnlineController.ChangeFont(@event.fontChange);
        }
    }
}
