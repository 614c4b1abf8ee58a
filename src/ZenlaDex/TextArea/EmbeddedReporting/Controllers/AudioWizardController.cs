/*
 * Runs the speech audio wizard: it starts the wizard through the interactive speech facade, asks
 * for confirmation when the user did not start it, and finishes it by reactivating the microphone
 * device, hiding the wizard window and telling the current report state. The facade reports back
 * later through the observer callbacks. A results callback stores the reported silence-detection
 * level in the recorder and the reporting model and then completes the wizard. A failure callback
 * completes it as unsuccessful, and a bad-quality callback completes it as successful.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    #region

    using System;
    using System.Diagnostics;

    using Quatenex.FentaRa.UI.WinForms.CooperControls;

    using ZenlaDex.Framework.Extensions;
    using ZenlaDex.Instrumentation;
    using ZenlaDex.TextArea.EmbeddedReporting.AudioVORLevel;
    using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
    using ZenlaDex.TextArea.EmbeddedReporting.Models;
    using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
    using ZenlaDex.TextArea.EmbeddedReporting.SpeechControl;
    using ZenlaDex.TextArea.Views;

    using Interactive;
    #endregion

    //Logic for starting, ending and completing the Audio Wizard.
    public class AudioWizardController : AbstractEmbeddedReportingController, IObserver
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(AudioWizardController));
        
        #region Public Methods

        /// <summary>
        /// Does nothing unless the model uses the interactive speech layer. It stops the current
        /// report state first and then replaces it with a new audio wizard state.
        /// </summary>
        public void LaunchAudioWizard()
        {
            if (Model.UseInteractive)
            {
                CurrentState.Stop(new StopEvent(this, null));
                CurrentState = new AudioWizardState(EmbeddedReportingContext.Instance, true);
            }
        }

        public ISpeechMike SpeechMike
        {
            get
            {
                return ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike;
            }
        }

        //Check if Speech Audio Wizard should be invoked and start or skip AW.        
        public bool RunAudioWizard(bool isInvokedByUser)
        {
            // If the facade is idle, the wizard is not started and the method returns false.
            var facadeInteractive = FacadeInteractive.Instance();
            if (facadeInteractive.IsIdle)
                return false;

            // A wizard started automatically needs the user's consent first. If the user declines,
            // the wizard is completed as successful and true is returned, as if it had run.
            if (!isInvokedByUser)
            {
                var confirmRunAudioWizardDialog = new ConfirmRunAudioWizardDialog();
                if (!confirmRunAudioWizardDialog.DoShow())
                {
                    CompleteAudioWizard(true);
                    return true;
                }
            }

            try
            {
                // Its results and failure reach this controller as an observer of the speech layer.
                facadeInteractive.RegisterObserver(this);
                // Returning true here only means the wizard was started. Its outcome arrives later
                // through UpdateObserverAudioWizardResults, UpdateObserverAudioWizardFailed or
                // UpdateObserverBadQuality.
                facadeInteractive.StartAudioWizard();
            }
            catch (Exception ex)
            {
                // A failure to register or start is logged and reported as false, so the caller
                // treats the wizard as not run.
                log.Error(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return false;
            }
            
            return true;
        }

        public void CompleteAudioWizard(bool success)
        {
            SpeechMike.ActivateControlDevice();
            // ShowWindow with 0 hides the main window of every running process named SmSndWiz. The
            // report state is told about completion only after the device is reactivated and the
            // windows are hidden.
            Process.GetProcessesByName("SmSndWiz").Each(audioWizardProcess => Win32Utilities.ShowWindow(audioWizardProcess.MainWindowHandle, 0));
            CurrentState.AudioWizardCompleted(new AudioWizardCompletedEvent(this, EventArgs.Empty, success));
        }

        #endregion

        #region IObserver Members

        public void UpdateObserverAudioWizardFailed()
        {
            ControllerRegistry.Instance.AudioWizardController.CompleteAudioWizard(false);
            ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike.ActivateControlDevice();
        }

        public void UpdateObserverRecognitionModeChanged()
        {
        }

        public void UpdateObserverNavigationCommand(int ID)
        {
        }

        /// <summary>
        /// Bad recording quality still completes the wizard as successful, and no VOR level is
        /// stored.
        /// </summary>
        public void UpdateObserverBadQuality()
        {
            ControllerRegistry.Instance.AudioWizardController.CompleteAudioWizard(true);
        }

        public void UpdateObserverStandardText(int semanticValue)
        {
        }

        public void UpdateObserverCustomCommand(int ID)
        {
        }

        public void UpdateObserverStateChanged(String newState)
        {
        }

        public void UpdateObserverError()
        {
        }

        /// <summary>
        /// The level goes to three places: the recorder control's audio object, the model's
        /// VorLevel property and the model's SetVorLevel. The model is also marked so the wizard is
        /// not needed again.
        /// </summary>
        public void UpdateObserverAudioWizardResults(int silenceDetectionLevel)
        {
            // If any step throws, the error is logged and swallowed. The later steps, including
            // completing the wizard, are then skipped.
            try
            {
                ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl.SmAudio.VORLevel = silenceDetectionLevel;
                EmbeddedReportingModel model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;

                model.VorLevel = silenceDetectionLevel;
                model.NeedToRunAudioWizard = false;
                model.SetVorLevel(silenceDetectionLevel);

                ControllerRegistry.Instance.AudioWizardController.CompleteAudioWizard(true);
                ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike.ActivateControlDevice();
            }
            catch (Exception ex)
            {
                log.Error("SmRecorderController.UpdateObserverAudioWizardResults(int silenceDetectionLevel)", ex);
            }
        }

        #endregion
    }
}
