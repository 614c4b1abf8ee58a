/*
 * Handles the user's commands while an existing report is edited. Save and sign follow one
 * pattern. Each stops when the out-of-sync check on the interactive dictation returns true,
 * switches off UI updates, unprotects the document, and refreshes auto texts if the abnormal flag
 * changed. It then either hands SaveReportParams to the background reporting service and returns
 * with the state unchanged, or saves synchronously and switches to a pooled view state from
 * FlyweightStateFactory. Signing, partial validation and full validation all go through
 * InternalSign and differ only in the validation mode derived from the event.
 */
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    using Infrastructure;

    public class EditReportState : StudyState, ISaveable, INewOrEditable
    {
        public EditReportState(AbstractContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterReportEditState();
        }

        /// <summary>
        /// One-shot handler: it switches to the view state and then unsubscribes itself from
        /// ReportInfoLoaded, so it reacts only to the first such event after it was attached.
        /// </summary>
        public void ReportInfoLoadedEventHandler(object obj, ReportInfoLoadedEventArgs args)
        {
            CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
            TaskData.Instance.TaskDataStore.ReportInfoLoaded -= ReportInfoLoadedEventHandler;
        }

        /// <summary>
        /// Determines whether the report may be sent back.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if the report may be sent back; otherwise, <c>false</c>.
        /// </returns>
        private bool IsAllowedToSendBack()
        {
            // Example: author key 5, current physician 7 and status Finalized gives true. Equal
            // keys give false whatever the status, and a different physician on a non-finalized
            // report needs AuthorIsResident.
            return (ReportingModel.AuthorKey != ReportingModel.CurrentPhysicianKey)
                && (ReportingModel.ReportStatus == ReportStatusCode.Finalized || ReportingModel.AuthorIsResident);
        }

        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // IsCancelling is raised and the sign-off out-of-sync flag is cleared before
                // CancelEditingReport runs. Nothing happens when the out-of-sync check returns
                // true.
                TypedOrOnlineController.IsCancelling = true;
                ReportingModel.SignOffDictationPutToOutOfSync = false;
                TypedOrOnlineController.CancelEditingReport();
            }
        }

        public override void SaveReport(SaveReportEvent @event)
        {
            LogEvent(@event);

            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // Updates are switched off on the save controller's view here, whereas
                // InternalSign switches them off on the typed-or-online controller's view.
                ControllerRegistry.Instance.ReportSaveController.View.UpdateUserInterface = false;
                // remove flip bit
                ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);

                if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
                {
                    ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
                }

                SaveReportParams srp = new SaveReportParams
                {
                    NewReport = false,
                    SignDuringSave = false,
                    UnsignDuringSave = false,
                    ValidationMode = TypedOrOnlineController.GetReportValidationMode(@event),
                    AbnormalFlagCode = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue
                };

                // The background service gets ValidationMode.Temporarily as its second argument
                // regardless of srp.ValidationMode, and the state is left unchanged.
                if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                {
                    ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(srp, ValidationMode.Temporarily);
                    return;
                }

                ControllerRegistry.Instance.ReportSaveController.SaveReport(srp);
                // The switch to the view state happens only after a synchronous save returns.
                CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
            }
        }

        public override void SignReport(SignReportEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event);
        }

        private void InternalSign(AbstractApplicationEvent @event)
        {
            // Short-circuit order: the out-of-sync check runs only when validation is authorised,
            // and CheckDictationModified only when both pass. Any false result ends the call
            // silently.
            if (AuthorizationManager.Instance.ValidationAllowed()
                && !ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event)
                && ReportingModel.CheckDictationModified())
            {
                string selectedAbnormalFlagValue = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                ValidationMode validationMode = TypedOrOnlineController.GetReportValidationMode(@event);
                // A failed mandatory abnormal-flag check shows a warning and returns before the
                // document is unprotected or anything is saved.
                if (!CheckIfAbnormalFlagSetForFullValidationInMandatoryMode(selectedAbnormalFlagValue, validationMode))
                {
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ABNORMAL_FLAG_WARNING"), LR.GetString("LR_SIGN_OFF"), GenericDialog.GenericDialogButtons.OK);
                    return;
                }

                ControllerRegistry.Instance.TypedOrOnlineController.View.UpdateUserInterface = false;
                // remove flip bit
                ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);

                // srp uses the flag value read before UpdateAbnormalFlagIfChanged, unlike
                // SaveReport, which builds its parameters after that call.
                SaveReportParams srp = new SaveReportParams
                {
                    NewReport = false,
                    SignDuringSave = true,
                    UnsignDuringSave = false,
                    ValidationMode = validationMode,
                    AbnormalFlagCode = selectedAbnormalFlagValue
                };

                if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
                {
                    ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
                }

                if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                {
                    // Here the background service gets the event's validation mode, not
                    // Temporarily as in SaveReport.
                    ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(srp, TypedOrOnlineController.GetReportValidationMode(@event));
                    return;
                }

                SaveResult res2 = ControllerRegistry.Instance.ReportSaveController.SaveReport(srp);

                // Only change state and call next study when report is not too large and fully verified
                if (!res2.SizeExceededMax && res2.FullyValidated)
                {
                    // Example: a save with SizeExceededMax false and FullyValidated true goes to
                    // the validated view. FullyValidated false or SizeExceededMax true leaves the
                    // plain view state.
                    CurrentState = FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(Context);
                }
                else
                {
                    CurrentState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
                }

                // Runs after either branch, so any work list item that is not a PacsStudy moves on
                // to the next report whatever the save result.
                if (!(ReportingModel.WorkListItem is PacsStudy))
                {
                    TypedOrOnlineController.CallCycleNextReport();
                }
            }
        }

        /// <summary>
        /// Partial and full validation differ from signing only through the mode
        /// GetReportValidationMode returns for this event.
        /// </summary>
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

        public override void InsertStandardText(InsertStandardTextEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.StandardTextController.InsertStandartText(@event.code);
        }

        public override void SendBackReport(SendBackReportEvent @event)
        {
            LogEvent(@event);

            if (IsAllowedToSendBack())
            {
                TypedOrOnlineController.SendReportBackWhileEdit();
                // Sets NextState on the current state rather than replacing CurrentState, unlike
                // the other transitions in this class. When sending back is not allowed, the event
                // is only logged.
                CurrentState.NextState = FlyweightStateFactory<ViewReportState>.GetFlyweight(Context);
            }
        }

        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ToggleReportRemark();
        }

        public override void InsertStandardTextUser(InsertStandardTextUserEvent @event)
        {
            LogEvent(@event);
            ControllerRegistry.Instance.StandardTextController.InsertStandartTextUser(@event.key);
        }

        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            TypedOrOnlineController.ShowFinishReportingDialog();
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);

            TypedOrOnlineController.ChangeFont(@event.fontChange);
        }
    }
}
