/*
 * Connects the embedded reporting workflow to the speech facade returned by
 * FacadeInteractive.Instance(). It submits offline dictation jobs and lets the user retry failed
 * submissions, deletes dictations, and closes the interactive document. It also switches speech
 * features off after a failure, and when an event arrives during recording it stops the recording
 * and parks that event in a pending state. It prepares process-level and machine-level PATH
 * entries from SMSYSTEMROOT, then copies sound levels and speech user settings from the facade
 * onto Model. Its methods share the Model, View, CurrentState and TypedOrOnlineController members
 * rather than holding state of their own.
 */
using System;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using log4net;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Interactive;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class PhilipsController : AbstractEmbeddedReportingController
    {
        private static readonly ILog log = LogManager.GetLogger(typeof (PhilipsController));
        /// <summary>
        /// Names the variable that both the process-level and machine-level PATH reads and writes
        /// in InitializeEnvironmentVariables use.
        /// </summary>
        private const String pathEnvironmentVariable = "PATH";

        /// <summary>
        /// Returns true once the facade accepts the job, or false if the user cancels. There is no
        /// limit on attempts: the loop ends only on success or Cancel. The context is chosen once,
        /// before the first attempt, but the priority, adaptation flags and user are read again
        /// from the models on every retry.
        /// </summary>
        public bool SubmitOfflineToPhilips(int dictationKey, byte[] wave)
        {
            string offlineContext = Model.OfflineContext;
            // Falls back to the online speech context when no separate offline context is set,
            // whether it is null or empty.
            if (String.IsNullOrEmpty(offlineContext))
            {
                offlineContext = Model.SpeechContext;
            }


            bool retry = true;

            bool offlineJobSubmitted = FacadeInteractive.Instance().SubmitOfflineJob(dictationKey, wave,
                Model.DictationPriority, PostStudyModel.UseAcousticAdaptation, PostStudyModel.UseContextAdaptation,
                Model.SpeechUser, offlineContext);

            // Each failure shows a Retry/Cancel dialog on the application form, and any result
            // other than Cancel triggers another submission.
            while (retry && !offlineJobSubmitted)
            {
                if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                    LR.GetString("LR_SUBMIT_DICTATION_FAILED"),
                    LR.GetString("LR_WARNING"),
                    GenericDialog.GenericDialogButtons.RetryCancel) == GenericDialog.GenericDialogResult.Cancel)
                {
                    retry = false;
                }
                else
                {
                    // try again to send it
                    offlineJobSubmitted = FacadeInteractive.Instance().SubmitOfflineJob(dictationKey, wave,
                                                                                     Model.DictationPriority,
                        PostStudyModel.UseAcousticAdaptation,
                        PostStudyModel.UseContextAdaptation,
                        Model.SpeechUser, offlineContext);
                }
            }

            return offlineJobSubmitted;
        }

        public bool DeleteDictationInPhilips(int dictationKey)
        {
            return FacadeInteractive.Instance().DeleteDictationInPhilips(dictationKey);
        }

        public void EnsureIADocumentIsClosed()
        {
            // Cleared unconditionally, even when interactive use is off or no dictation document
            // is open and nothing gets closed.
            Model.IsInteractiveInitialised = false;
            if (Model.UseInteractive && FacadeInteractive.Instance().CurrentDictationWordDoc != null)
            {
                FacadeInteractive.Instance().CloseDictationDocument();
            }
        }

        /// <summary>
        /// Switches off interactive and recognition use and hides the speech UI. It then swaps in a
        /// null-object edit control, so later calls through ReportDictationEditControl, such as
        /// ForceCorrupt, reach that object instead of the previous control.
        /// </summary>
        public void HandlePhilipsFailed()
        {
            Model.UseInteractive = false;
            Model.UseRecognition = false;
            View.SpeechGUIVisible = false;
            TypedOrOnlineController.ReportDictationEditControl = new IReportDictationEditControlNullObject();
        }

        /// <summary>
        /// Returns true only while recording. In that case it stops the current state and replaces
        /// it with a pending state that holds the incoming event. When not recording it returns
        /// false and leaves CurrentState as it was.
        /// </summary>
        public bool IsOutOfSyncWithInteractive(AbstractApplicationEvent @event)
        {
            // the RecordingState's Stop() behaviour would translate IsOutOfSync to PHILIPSFAILED so avoid that here:
            if (CurrentState is StudyState)
            {
                (CurrentState as StudyState).IgnoreSpeechMike = true;
            }

            if (TypedOrOnlineController.IsRecording)
            {
                CurrentState.Stop(new StopEvent(this, null));
                CurrentState = new EventPendingWhilePhilipsIsStoppingState(@event, EmbeddedReportingContext.Instance);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// If SMSYSTEMROOT is unset, GetEnvironmentVariable returns null, so the caller gets null
        /// rather than the empty default. The empty string comes back only when reading the
        /// variable throws.
        /// </summary>
        internal string GetSpeechMagicSystemRoot()
        {
            string systemRoot = string.Empty;

            try
            {
                systemRoot = Environment.GetEnvironmentVariable("SMSYSTEMROOT");
            }
            catch (Exception e)
            {
                log.Error(MethodInfo.GetCurrentMethod().Name, e);
            }
            return systemRoot;
        }

        public void ForceCorrupt()
        {
            TypedOrOnlineController.ReportDictationEditControl.ForceCorrupt();
        }

        /// <summary>
        /// Acts only when SMSYSTEMROOT is set and SpeechPATH is not. It sets SpeechPATH, adds a
        /// %SpeechPATH% reference to PATH for the process and then for the machine, and finally
        /// sets SpeechPATH at machine level. Each value is stored literally with its % tokens
        /// unexpanded. Every exception is caught and logged, so the method never throws to its
        /// caller.
        /// </summary>
        public void InitializeEnvironmentVariables()
        {
            string methodName = MethodInfo.GetCurrentMethod().Name;
            try
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(methodName + " : Entering SpeechPATH configuration.");
                }

                string SpeechMagicSystemroot = Environment.GetEnvironmentVariable("SMSYSTEMROOT");
                if (log.IsDebugEnabled)
                {
                    log.Debug(methodName + " : value of SMSYSTEMROOT: " + SpeechMagicSystemroot);
                }
                if (!string.IsNullOrEmpty(SpeechMagicSystemroot))
                {
                    string SpeechPATH = Environment.GetEnvironmentVariable("SpeechPATH");
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(methodName + " : value of SpeechPATH: " + SpeechPATH);
                    }
                    if (string.IsNullOrEmpty(SpeechPATH))
                    {
                        // This first set is what the later PATH reference relies on being defined
                        // in this process.
                        Environment.SetEnvironmentVariable("SpeechPATH", "%SMLOCALROOT%\\BIN\\;%SMSYSTEMROOT%",
                            EnvironmentVariableTarget.Process);
                        string previousPath = Environment.GetEnvironmentVariable(pathEnvironmentVariable);
                        string currentPath;
                        // A plain substring test, so a PATH that already mentions %SpeechPATH%
                        // anywhere is left unchanged.
                        if (!previousPath.Contains("%SpeechPATH%"))
                        {
                            currentPath = Environment.GetEnvironmentVariable(pathEnvironmentVariable);
                            // Example: a process PATH of "C:\Windows" becomes
                            // "C:\Windows;%SpeechPATH%;".
                            currentPath += ";%SpeechPATH%;";

                            if (log.IsDebugEnabled)
                            {
                                log.Debug(methodName + string.Format(" : SpeechPATH appended to path! ({0})", currentPath));
                            }
                        }
                        else
                        {
                            currentPath = previousPath;

                            if (log.IsDebugEnabled)
                            {
                                log.Debug(methodName + " : SpeechPATH not appended to path! It was already available.");
                            }    
                        }

                        Environment.SetEnvironmentVariable(pathEnvironmentVariable, currentPath,
                            EnvironmentVariableTarget.Process);

                        Environment.SetEnvironmentVariable("SpeechPATH", "%SMLOCALROOT%\\BIN\\;%SMSYSTEMROOT%",
                                                           EnvironmentVariableTarget.Process);
                        // Reads the machine-wide PATH separately, since it can differ from the
                        // process PATH edited above.
                        string machinePath = Environment.GetEnvironmentVariable(pathEnvironmentVariable,
                            EnvironmentVariableTarget.Machine);
                        if (machinePath == null || !machinePath.Contains("%SpeechPATH%"))
                        {
                            // If the machine PATH is null, string concatenation treats it as
                            // empty, so the written value is ";%SpeechPATH%;".
                            machinePath += ";%SpeechPATH%;";
                        }
                        // Machine-level writes need elevated rights. A denied write lands in the
                        // SecurityException handler, but the process-level changes above remain in
                        // place.
                        Environment.SetEnvironmentVariable(pathEnvironmentVariable, machinePath,
                            EnvironmentVariableTarget.Machine);

                        Environment.SetEnvironmentVariable("SpeechPATH", "%SMLOCALROOT%\\BIN\\;%SMSYSTEMROOT%",
                                                           EnvironmentVariableTarget.Machine);
                        if (log.IsDebugEnabled)
                        {
                            log.Debug(methodName + " : SpeechPATH added!");
                        }

                        if (log.IsDebugEnabled)
                        {
                            log.Debug(methodName + " : Exiting SpeechPATH configuration.");
                        }
                    }
                    else
                    {
                        if (log.IsDebugEnabled)
                        {
                            log.Debug(methodName + " : Speechpath not created because it already exists.");
                        }
                    }
                }
            }
            catch (SecurityException e)
            {
                // Logged rather than rethrown, so startup continues without the SpeechPATH setup.
                log.Error(methodName + ": Not enough permissions to alter environment variables.", e);
            }
            catch (Exception ee)
            {
                log.Error(methodName + ": Exception. ", ee);
            }
        }

        /// <summary>
        /// On success it copies the five levels and clears NeedToRunAudioWizard. On failure it
        /// zeroes all five and sets NeedToRunAudioWizard, so a failed load always means the audio
        /// wizard is needed.
        /// </summary>
        public void LoadSoundSettings()
        {
            int vorLevel;
            int outVolumeMaster;
            int outVolumeChannel;
            int inVolumeChannel;
            int inVolumeMaster;
            if (FacadeInteractive.Instance().LoadSoundSettings(out vorLevel, out outVolumeMaster,
                                                               out outVolumeChannel, out inVolumeChannel,
                                                               out inVolumeMaster))
            {
                Model.VorLevel = vorLevel;
                Model.OutVolumeMaster = outVolumeMaster;
                Model.OutVolumeChannel = outVolumeChannel;
                Model.InVolumeChannel = inVolumeChannel;
                Model.InVolumeMaster = inVolumeMaster;
                Model.NeedToRunAudioWizard = false;
            }
            else
            {
                Model.VorLevel = 0;
                Model.OutVolumeMaster = 0;
                Model.OutVolumeChannel = 0;
                Model.InVolumeChannel = 0;
                Model.InVolumeMaster = 0;
                Model.NeedToRunAudioWizard = true;
            }
        }

        /// <summary>
        /// A null settings object leaves the current transcriptionists on Model untouched.
        /// </summary>
        public void SetTranscriptionistsOnModel(SpeechInteractive settings)
        {
            if (settings != null)
            {
                Model.Transcriptionists = settings.Transcriptionists;
            }
        }
        
        
        /// <summary>
        /// Does nothing for null settings. Otherwise it copies the user, context and
        /// transcriptionists onto Model and pushes the resolution to the facade. If the facade then
        /// reports idle, all three speech flags are turned off. The temp path is handed to the
        /// facade whether or not it is idle.
        /// </summary>
        public void SetSpeechUserSettingsOnModel(SpeechInteractive settings)
        {
            if (settings != null)
            {
                Model.SpeechUser = settings.SmUserName;
                Model.SpeechContext = settings.SmContext;
                SetTranscriptionistsOnModel(settings);
                FacadeInteractive.Instance().SetUserResolution(settings.SmResolution);

                // disable speech when philips status applications are idle:
                if (FacadeInteractive.Instance().IsIdle)
                {
                    Model.UseSpeechMagic = false;
                    Model.UseInteractive = false;
                    Model.UseRecognition = false;
                }

                FacadeInteractive.Instance().TempLocation = Model.TempPath;
            }
        }

        /// <summary>
        /// Write-only property: setting it does nothing unless interactive use applies to the
        /// current report. In that case true activates the mike's control device and false
        /// deactivates it.
        /// </summary>
        public bool SpeechMikeEnabled
        {
            set
            {
                if (Model.UseInteractiveForCurrent)
                {
                    if (value)
                    {
                       ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike.ActivateControlDevice();
                    }
                    else
                    {
                        ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike.DeActivateControlDevice();
                    }
                }
            }
        }
    }
}
