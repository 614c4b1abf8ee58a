/*
 * Abstract study state for writing an addendum inline on an already validated report. Enter fills
 * the standard text trees, sets the button flags, puts the controller in edit mode with the report
 * shown, and announces a study status change. SignReport and ValidateFully both run InternalSign,
 * which checks the abnormal flag, refreshes auto texts, unlocks the report and its exams, saves
 * the addendum and moves to the validated view state. CancelReport unlocks through TaskData
 * instead and lets the controller cancel the addendum. Cancelling and signing are skipped while
 * out of sync with the interactive dictation system.
 */
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    using Infrastructure;

    /// <summary>
    /// Inline addendum on a validated report. Signing unlocks the report and saves the addendum.
    /// </summary>
    public abstract class AbstractNewInlineAddendumState : StudyState, INewOrEditable
    {
        protected AbstractNewInlineAddendumState(AbstractContext context)
            : base(context)
        {
        }

        public override void Enter()
        {
            // Standard text trees are filled before the buttons are set, since the standard text
            // visibility depends on them.
            ControllerRegistry.Instance.StandardTextController.FillStandardTextTrees();
            ToggleButtonsOnAndOff();

            // The volume indicator is hidden and the caption shows the addendum label before edit
            // mode is set.
            TypedOrOnlineController.VolumeIndicatorVisible = false;
            TypedOrOnlineController.EditReportText = LR.GetString("LR_ADDENDUM");
            TypedOrOnlineController.SetEditMode();
            // The display is forced to the report, not the dictation, since the addendum is
            // written into the report text.
            ControllerRegistry.Instance.ReportDisplayController.ReportDisplayMode = ReportDisplayMode.Report;

            // The submit button description is refreshed after the mode and display change, and
            // only then are status listeners told.
            TypedOrOnlineController.UpdateDescriptionSubmitButton();
            ControllerRegistry.Instance.StudyStatusController.FireStudyStatusChangedEvent();
        }

        /// <summary>
        /// Protected so derived states can reapply it. Only cancel, sign, end of letter, remarks
        /// and font buttons stay enabled. Saving, submitting, suspending, printing, editing,
        /// attributes, views and next are all switched off.
        /// </summary>
        protected void ToggleButtonsOnAndOff()
        {
            // Delete and unvalidate stay visible per the post-study settings but are disabled
            // below.
            TypedOrOnlineController.DeleteReportVisible = TypedOrOnlineController.PostStudyModel.DeleteReportEnabled;
            TypedOrOnlineController.UnvalidateReportVisible = TypedOrOnlineController.PostStudyModel.UnvalidateReportEnabled;

            TypedOrOnlineController.StandardTextVisible = ReportingModel.ShowStandardTexts;
            TypedOrOnlineController.CancelReportEnabled = true;
            TypedOrOnlineController.EditReportEnabled = false;
            TypedOrOnlineController.PrintEnabled = false;
            TypedOrOnlineController.SignReportEnabled = true;
            TypedOrOnlineController.EOLEnabled = true;
            TypedOrOnlineController.SaveReportEnabled = false;
            TypedOrOnlineController.SubmitCorrectionEnabled = false;
            TypedOrOnlineController.SuspendDictationEnabled = false;
            TypedOrOnlineController.ReportRemarkEnabled = true;
            TypedOrOnlineController.ReportAttributesEnabled = false;
            // The priority and view dictation controls are hidden, not just disabled.
            TypedOrOnlineController.PriorityVisible = false;
            TypedOrOnlineController.ReportViewsEnabled = false;
            TypedOrOnlineController.FontButtonsEnabled = true;
            TypedOrOnlineController.NextButtonEnabled = false;
            TypedOrOnlineController.DeleteReportEnabled = false;
            TypedOrOnlineController.UnvalidateReportEnabled = false;
            TypedOrOnlineController.ViewDictationVisible = false;
        }

        public void ReportInfoLoadedEventHandler(object obj, ReportInfoLoadedEventArgs args)
        {
            // Once report info is loaded, the state moves to the validated view and the handler
            // unsubscribes so it runs once.
            CurrentState = FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(Context);
            TaskData.Instance.TaskDataStore.ReportInfoLoaded -= ReportInfoLoadedEventHandler;
        }

        public override void CancelReport(CancelReportEvent @event)
        {
            LogEvent(@event);
            // While out of sync, the cancel is only logged and the state stays as it is.
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // The report and its exams are unlocked before the cancel so the addendum lock is
                // released.
                TaskData.Instance.UnlockReportAndAssociatedExamsForAddendum(ReportingModel.ReportKey, ReportingModel.CurrentDictationMode);
                // The cancelling flag is set before CancelAddendum so the controller can see a
                // cancel is under way.
                TypedOrOnlineController.IsCancelling = true;
                TypedOrOnlineController.CancelAddendum();
            }
        }

        /// <summary>
        /// Signing and full validation follow the same path through InternalSign.
        /// </summary>
        public override void SignReport(SignReportEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event);
        }

        private void InternalSign(AbstractApplicationEvent @event)
        {
            // While out of sync, the whole sign is skipped, including the abnormal flag check.
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                string selectedAbnormalFlagValue = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                // The abnormal flag is always checked in Addendum mode, whatever the event.
                if (!CheckIfAbnormalFlagSetForFullValidationInMandatoryMode(selectedAbnormalFlagValue, Clinical.Data.Report.ValidationMode.Addendum))
                {
                    // After the warning, the return leaves the addendum unsaved and the state
                    // unchanged.
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ABNORMAL_FLAG_WARNING"), LR.GetString("LR_SIGN_OFF"), GenericDialog.GenericDialogButtons.OK);
                    return;
                }

                // Auto texts are refreshed for the current patient and report keys only when the
                // abnormal flag changed.
                if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
                {
                    ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey, ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
                }

                // The speech mike is ignored from here on, even if unlocking fails below.
                IgnoreSpeechMike = true;

                // The addendum is saved and the state changed only when unlocking succeeds.
                if (ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum())
                {
                    // The addendum is saved before the state moves to the validated view.
                    TypedOrOnlineController.SaveAddendum();
                    CurrentState = FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(Context);
                    // Cycling to the next report is skipped for PACS studies.
                    if (!(ReportingModel.WorkListItem is PacsStudy))
                    {
                        TypedOrOnlineController.CallCycleNextReport();
                    }
                }
            }
        }

        public override void ValidateFully(FullValidationEvent @event)
        {
            LogEvent(@event);
            InternalSign(@event);
        }

        public override void InsertStandardText(InsertStandardTextEvent @event)
        {
            LogEvent(@event);
            // Inserts a standard text by its code. The user variant below uses a key instead.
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
            TypedOrOnlineController.ToggleReportRemark();
        }

        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            LogEvent(@event);
            // End of letter only opens the finish reporting dialog and does not change state.
            TypedOrOnlineController.ShowFinishReportingDialog();
        }

        public override void ChangeFont(ChangeFontEvent @event)
        {
            LogEvent(@event);
            // The font change carried by the event is passed on unchanged.
            TypedOrOnlineController.ChangeFont(@event.fontChange);
        }
    }
}
