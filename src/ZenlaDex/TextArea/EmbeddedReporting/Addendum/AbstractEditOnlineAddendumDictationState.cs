using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
	/// <summary>
	/// The abstract state regarding editing an online addendum
	/// </summary>
    public abstract class AbstractEditOnlineAddendumDictationState : AddendumBaseState, ISaveable, INewOrEditable, IDictatable
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        protected AbstractEditOnlineAddendumDictationState(Infrastructure.AbstractContext context, DictationMode dictationMode)
            : base(context, dictationMode)
        {
        }

        /// <summary>
        /// Event handler when report information is loaded.
        /// </summary>
        public void ReportInfoLoadedEventHandler(object anObject, ReportInfoLoadedEventArgs args)
        {
            // A fresh state instance is created here, unlike the flyweight instances used after a
            // save or a submit.
            this.Context.CurrentState = new ViewOnlineAddendumDictationState(this.Context);
            // The handler removes itself after switching state, so one subscription causes only
            // one switch to the view state; later report-info loads leave the state unchanged.
            TaskData.Instance.TaskDataStore.ReportInfoLoaded -= new ReportInfoLoadedEventHandler(this.ReportInfoLoadedEventHandler);
        }
        
        /// <summary>
        /// Sets the control states.
        /// </summary>
        public override void Enter()
        {
            ControllerRegistry.Instance.CommonReportAndAddendumController.EnterOnlineEditDictationState();
        }

        /// <summary>
        /// Event handler for signing a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void SignReport(SignReportEvent @event)
        {
            this.LogEvent(@event);
            this.AddendumController.Sign(@event);
        }

        /// <summary>
        /// Event handler for fully validating a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void ValidateFully(FullValidationEvent @event)
        {
            this.LogEvent(@event);
            // Full validation goes through the same Sign call as signing, carrying the validation
            // event.
            this.AddendumController.Sign(@event);
        }

        /// <summary>
        /// Event handler for partial validation of a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void ValidatePartially(PartialValidationEvent @event)
        {
            this.LogEvent(@event);
            // Partial validation also goes through Sign, carrying the partial validation event.
            this.AddendumController.Sign(@event);
        }

        /// <summary>
        /// Event handler for saving a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void SaveReport(SaveReportEvent @event)
        {
            this.LogEvent(@event);
            // When the addendum is out of sync with the interactive session, the save is dropped
            // after logging, with no state change.
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // The document must be unprotected before saving; the protection setting comes
                // from the RIS parameters.
                ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);

                // This is a plain save of an existing addendum that neither signs nor unsigns it.
                SaveReportParams saveReportParams = new SaveReportParams
                                                        {
                                                            NewReport = false, SignDuringSave = false, UnsignDuringSave = false
                                                        };

                // Only the background service path marks the save as an addendum and leaves the
                // state unchanged here. The direct path saves synchronously and then moves to the
                // view addendum state.
                if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
                {
                    saveReportParams.IsAddendum = true;
                    ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(saveReportParams, Clinical.Data.Report.ValidationMode.Save);
                }
                else
                {
                    ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams);
                    CurrentState = FlyweightStateFactory<ViewAddendumState>.GetFlyweight(this.Context);
                }
            }
        }

        /// <summary>
        /// Event handler for cancelling a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void CancelReport(CancelReportEvent @event)
        {
            this.LogEvent(@event);
            if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                // The cancelling flag is set before the cancel call so the controller sees it
                // during cancellation. It is not reset in this state.
                TypedOrOnlineController.IsCancelling = true;
                TypedOrOnlineController.CancelEditingReport();
            }
        }

        /// <summary>
        /// Launches the audio wizard.
        /// </summary>
        /// <param name="ignoreEvent">the request to launch audio wizard</param>
        public override void LaunchAudioWizard(LaunchAudioWizardEvent ignoreEvent)
        {
            this.LogEvent(ignoreEvent);
            ControllerRegistry.Instance.AudioWizardController.LaunchAudioWizard();
        }

        /// <summary>
        /// Performs an online submit request.
        /// </summary>
        /// <param name="event">the request for submitting an report</param>
        public override void SubmitForCorrection(SubmitForCorrectionEvent @event)
        {
            this.LogEvent(@event);

            // Submitting requires IA submit to be enabled. When it is disabled, the sync check is
            // skipped and nothing else happens.
            if (TypedOrOnlineController.PostStudyModel.IASubmitEnabled && !ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event))
            {
                TypedOrOnlineController.SaveOnlineDictation(true);
                // After the online dictation is saved, the addendum becomes view-only.
                CurrentState = FlyweightStateFactory<ViewOnlineAddendumDictationState>.GetFlyweight(this.Context);
            }
        }

        /// <summary>
        /// Event handler for inserting a standard text into a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void InsertStandardText(InsertStandardTextEvent @event)
        {
            this.LogEvent(@event);
            ControllerRegistry.Instance.StandardTextController.InsertStandartText(@event.code);
        }

        /// <summary>
        /// Event handler for inserting a standard user text into a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void InsertStandardTextUser(InsertStandardTextUserEvent @event)
        {
            this.LogEvent(@event);
            ControllerRegistry.Instance.StandardTextController.InsertStandartTextUser(@event.key);
        }

        /// <summary>
        /// Event handler for toggling remarks within a report.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void ToggleReportRemark(ToggleReportRemarkEvent @event)
        {
            this.LogEvent(@event);
            TypedOrOnlineController.ToggleReportRemark();
        }

        /// <summary>
        /// Event handler for entering the end of letter.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void EndOfLetter(EndOfLetterEvent @event)
        {
            this.LogEvent(@event);
            TypedOrOnlineController.ShowFinishReportingDialog();
        }

        /// <summary>
        /// Event handler for changing a report's font.
        /// </summary>
        /// <param name="event">the request event</param>
        public override void ChangeFont(ChangeFontEvent @event)
        {
            this.LogEvent(@event);
            TypedOrOnlineController.ChangeFont(@event.fontChange);
        }

        /// <summary>
        /// Exit the state.
        /// </summary>
        public override void Exit()
        {
            // Speech control is disabled before the base exit runs, so dictation stops as the
            // editing state is left.
            this.DisableSpeechControl();
            base.Exit();
        }
    }
}
