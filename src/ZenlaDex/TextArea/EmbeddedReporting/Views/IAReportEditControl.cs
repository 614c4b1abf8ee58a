using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.AudioQualityWarning;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Diagnostics;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.StandardText;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.SpeechControl;
using ZenlaDex.TextArea.Views;
using Interactive;
using log4net;
using Microsoft.Office.Interop.Word;
using Application=System.Windows.Forms.Application;
using Exception=System.Exception;

namespace ZenlaDex.TextArea.EmbeddedReporting.Views
{
    /// <summary>
    /// The IObserver methods below run only while the control is registered with the engine.
    /// InitSpeechCallBack registers it after a successful init, SubscribeObserverInteractive
    /// registers it again, and UnsubscribeObserverInteractive removes it.
    /// </summary>
    public sealed class IAReportEditControl : WordReportEditControl,IReportDicationEditControl, IObserver
    {        
        private static readonly ILog log = LogManager.GetLogger(typeof(IAReportEditControl));
        #region members

        /// <summary>
        /// Set by EnterRecordState and cleared by ExitRecordingState. FinishDictation reads it to
        /// decide whether to stop a live recording first, and InsertStandartTextNonVocal reads the
        /// backing field to decide whether to queue the text instead of inserting it.
        /// </summary>
        public bool IsRecording
        {
            get { return isRecording; }
            set { isRecording = value; }
        }

        /// <summary>
        /// Paths of the current dictation's document, recognition result and audio files. They are
        /// set together, either by MakeNewTempFileNames or from the cache tables, and
        /// FinishDictation sets all three to null together.
        /// </summary>
        private string tempIADocFileName;
        private string tempSrrFileName;
        private string tempWavFileName;
        private bool isRecording;

        /// <summary>
        /// Caches keyed by report key, each holding the temp path of one of the three dictation
        /// files. DisplayExistingDictation fills them, RemoveReportFromCacheTable drops a key's
        /// entries but leaves the files, and ClearContents deletes every listed file and then
        /// empties all three tables.
        /// </summary>
        private readonly Hashtable iaDocFileTable;
        private readonly Hashtable srrFileTable;
        private readonly Hashtable wavFileTable;

        /// <summary>
        /// Spoken command tables keyed by the engine's command ID. The macro and formatting names
        /// are used by UpdateObserverCustomCommand and the fill-in field names by
        /// UpdateObserverNavigationCommand. Each table stays null until StartInitThread finds at
        /// least one entry of its kind.
        /// </summary>
        private SortedList macroList;
        private SortedList formattingList;
        private SortedList fillInFieldsList;

        /// <summary>
        /// Prefix and suffix words for each interactive language ID, built during the
        /// user-dependent init step. GetPrefixAndSuffix looks up the engine's active language in
        /// it.
        /// </summary>
        private Dictionary<int, IANavigationCommand> navigationCommandDictionary;

        /// <summary>
        /// Starts true, so the first bad-quality report from the engine shows the warning dialog.
        /// It becomes false once the user ticks the box in that dialog.
        /// </summary>
        private bool askRunAudioWizard = true;
        #endregion members

        #region constructor
        /// <summary>
        /// Creates an instance of the IAReportEditControl
        /// </summary>
        public IAReportEditControl()
        {
            // The three tables are created before the task data call, so they exist even when that
            // call throws and the error is only logged.
            try
            {
                this.iaDocFileTable = new Hashtable();
                this.srrFileTable = new Hashtable();
                this.wavFileTable = new Hashtable();
                SizeChanged += OnSizeChanged;
                ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.retrieveTaskData();
            }
            catch (Exception ex)
            {
                log.Error("IAReportEditControl constructor ", ex);
            }

        }

        /// <summary>
        /// Passes false, the value the standard dispose pattern uses when cleanup is started by a
        /// finalizer and not by an explicit Dispose call.
        /// </summary>
        ~IAReportEditControl()
        {
            Dispose(false);
        }

        #endregion constructor

        #region interface
        /// <summary>
        /// Read from the engine on every access, and the control caches no copy of it.
        /// </summary>
        public bool IsInDictationMode
        {
            get
            {                
                return FacadeInteractive.Instance().IsInDictationMode;
            }
        }

        /// <summary>
        /// The whole speech login runs on the calling thread, and StartInitThread's bool result is
        /// returned here. The four ref arguments let the helper fill this control's command tables
        /// and navigation dictionary. Only an exception thrown before the helper returns leads to
        /// the false at the end. Failures inside the helper come back as its own false result.
        /// </summary>
        public bool InitIAReportEditControl()
        {
            try
            {
                UpdateProgressView(LR.GetString("LR_SPLASH_INIT_REPORTING"));
                if (log.IsInfoEnabled)
                {
                    log.Info(
                        "IAReportEditControl.InitIAReportEditControl()Start of initialisation of interactive");
                }
                // InitSpeechCallBack is passed as the completion callback. The three data
                // delegates are bound to post-study model methods, so the helper fetches grammars,
                // custom actions and prefix and suffix data only through them.
                InitSpeechThread initThread = new InitSpeechThread(
                    EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechUser,
                    EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechContext,
                    InitSpeechCallBack,
                    ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetAllGrammarFiles,
                    ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetIADataList,
                    ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.GetPrefixSuffixList);
                return initThread.StartInitThread(
                    ref macroList,
                    ref formattingList,
                    ref fillInFieldsList,
                    ref navigationCommandDictionary);     
            }
            catch (Exception ex)
            {
                
                log.Error("IAReportEditControl.InitIAReportEditControl()",ex);
            }
            return false;
        }


        /// <summary>
        /// Each view delegate is checked for null separately, so a view that sets only one of them
        /// still gets that call. The method is static because the nested InitSpeechThread calls it
        /// at each login step.
        /// </summary>
        private static void UpdateProgressView(string message)
        {
            //update the progress view
            //this will use the described delegate from the PostStudyView main control.        
            if (ViewRegistry.Instance.PostStudyView.ShowSubProgressLoginProgress != null)
            {
                ViewRegistry.Instance.PostStudyView.ShowSubProgressLoginProgress();
            }
            if (ViewRegistry.Instance.PostStudyView.UpdateLoginSubProgress != null)
            {
                ViewRegistry.Instance.PostStudyView.UpdateLoginSubProgress(message);
            }
        }

        /// <summary>
        /// Write-only. It must be set before InitIAReportEditControl, because InitSpeechCallBack
        /// invokes it once and then sets it to null, so a second init needs it set again.
        /// </summary>
        public InitIADelegate InitIACallback
        {
            set { initIACallback = value; }            
        }

        /// <summary>
        /// On success the control registers as the engine's observer and copies the audio quality
        /// threshold and the silence detection level from the model into the engine. On failure
        /// only an error is logged. In both cases the outer callback gets the same result and is
        /// then cleared.
        /// </summary>
        private void InitSpeechCallBack(bool succes)
        {
            if (succes)
            {
                if (log.IsInfoEnabled)
                {
                    log.Info("InitSpeechCallBack Init Speech successfull");
                }
                FacadeInteractive.Instance().RegisterObserver(this);
                FacadeInteractive.Instance().ThresholdAudioQuality = EmbeddedReportingContext.Instance.EmbeddedReportingModel.ThresholdAudioQuality;
                FacadeInteractive.Instance().SilenceDetectionLevel = EmbeddedReportingContext.Instance.EmbeddedReportingModel.VorLevel;
            }
            else
            {
                log.Error("InitSpeechCallBack Init Speech not successfull");
            }
            if (initIACallback != null)
            {
                initIACallback(succes);
            }
            initIACallback = null;
        }


        /// <summary>
        /// Stays null until the user-dependent init step runs. That step always replaces it with a
        /// new dictionary, which is empty if no prefix and suffix data could be fetched.
        /// </summary>
        public Dictionary<int, IANavigationCommand> NavigationCommandDictionary {
            get { return navigationCommandDictionary; }
        }

        /// <summary>
        /// Resolved through the view registry on each access and not stored in a field.
        /// </summary>
        private SpeechController speechController{
            get {return ViewRegistry.Instance.EmbeddedReportingView.SpeechController;}
        }

        /// <summary>
        /// Uses the speech API to start recording a dictation
        /// </summary>
        public void RecordDictation()
        {
            // The start beep plays only when the RIS parameters enable it. The engine's Record
            // call follows whether or not a beep played.
            if (TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayAsterisk();
            }
            FacadeInteractive.Instance().Record();
        }

        /// <summary>
        /// Works like the parameterless overload, but the event can suppress the beep with SkipBeep
        /// even when beeps are enabled.
        /// </summary>
        public void RecordDictation(RecordEvent @event)
        {
            if (TaskData.Instance.RisParameters.PlayBeep && !@event.SkipBeep)
            {
                Sounds.PlayAsterisk();
            }
            FacadeInteractive.Instance().Record();
        }

        /// <summary>
        /// Clears the standby flag so that the idle state after this stop is shown as Stop. The
        /// exclamation sound plays only when the engine's Stop returns true and beeps are enabled.
        /// </summary>
        public void StopDictation()
        {
            useRecordStandby = false;
            if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }

        /// <summary>
        /// Stops the engine like StopDictation, but sets useRecordStandby first so that
        /// UpdateObserverStateChanged shows the next idle state as RecordStandby instead of Stop.
        /// </summary>
        public void RecordStandbyDictation()
        {
            useRecordStandby = true;
            if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
        }

        /// <summary>
        /// Same as the parameterless standby method, except that the event's SkipBeep can suppress
        /// the sound.
        /// </summary>
        public void RecordStandbyDictation(RecordStandbyEvent recordStandbyEvent)
        {
            useRecordStandby = true;
            if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep && !recordStandbyEvent.SkipBeep)
            {
                Sounds.PlayExclamation();
            }
        }

        /// <summary>
        /// The mode is set before Play so that the playing state reported next by the engine is
        /// shown as normal play.
        /// </summary>
        public void PlayDictation()
        {
            currentPlayMode = PlayMode.Play;
            FacadeInteractive.Instance().Play();
        }

        /// <summary>
        /// The Wind mode is stored before the engine is stopped and wound, so the next playing
        /// state is shown as FastForward. The stop beep follows the same rule as in StopDictation.
        /// </summary>
        public void FastForwardDictation()
        {
            currentPlayMode = PlayMode.Wind;
            if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
            FacadeInteractive.Instance().FastForward();
        }

        /// <summary>
        /// Mirrors FastForwardDictation with the Rewind mode, so the next playing state is shown as
        /// FastRewind.
        /// </summary>
        public void FastRewindDictation()
        {
            currentPlayMode = PlayMode.Rewind;
            if (FacadeInteractive.Instance().Stop() && TaskData.Instance.RisParameters.PlayBeep)
            {
                Sounds.PlayExclamation();
            }
            FacadeInteractive.Instance().FastRewind();
        }

        /// <summary>
        /// Only the three named values are switched on in UpdateObserverStateChanged, and each one
        /// maps to one speech controller play state.
        /// </summary>
        internal enum PlayMode
        {
            Rewind = -1,
            Play = 0,
            Wind = 1
        }

        /// <summary>
        /// Guarded by IsRecording, so a repeated record state does not run the volume indicator and
        /// protection form setup again.
        /// </summary>
        public void EnterRecordState()
        {
            if (!IsRecording)
            {
                IsRecording = true;
                ViewRegistry.Instance.EmbeddedReportingView.VolumeIndicatorActivated = true;
                ManageProtectionForm();
            }
        }

        /// <summary>
        /// Stop and record standby leave recording the same way, through ExitRecordingState. A call
        /// made while not recording does nothing.
        /// </summary>
        public void EnterStopState()
        {
            if (IsRecording)
            {
                ExitRecordingState();
            }
        }

        public void EnterRecordStandbyState()
        {
            if (IsRecording)
            {
                ExitRecordingState();
            }
        }

        /// <summary>
        /// Undoes EnterRecordState by turning off the volume indicator and hiding the protection
        /// form, and also enables the preliminary button again.
        /// </summary>
        void ExitRecordingState()
        {
            IsRecording = false;
            ViewRegistry.Instance.EmbeddedReportingView.VolumeIndicatorActivated = false;
            HideProtectionForm();
            ControllerRegistry.Instance.TypedOrOnlineController.EnablePreliminaryButton = true;                    
        }

        /// <summary>
        /// Passes the literal string "next" to the same engine call that
        /// UpdateObserverNavigationCommand feeds with fill-in field names.
        /// </summary>
        public void NavigateNextField()
        {
            FacadeInteractive.Instance().HandleNavigation("next");
        }

        public void NavigatePreviousField()
        {
            FacadeInteractive.Instance().HandleNavigation("previous");
        }

        /// <summary>
        /// All four strings start empty and stay empty when the active language has no entry or a
        /// null entry. For example, if the active language ID is 3 and the dictionary has no key 3,
        /// the caller gets 3 and four empty strings.
        /// </summary>
        public void GetPrefixAndSuffix(out int currentLanguageId, out string prefix, out string prefixPhonetics, out string suffix, out string suffixPhonetics)
        {            
            prefix = string.Empty;
            prefixPhonetics = string.Empty;
            suffix = string.Empty;
            suffixPhonetics = string.Empty;
            currentLanguageId = FacadeInteractive.Instance().GetCurrentActiveInteractiveLanguageId();
            if (navigationCommandDictionary.ContainsKey(currentLanguageId))
            {
                IANavigationCommand ianc = navigationCommandDictionary[currentLanguageId];
                if (!object.Equals(ianc, null))
                {
                    prefix = ianc.Prefix;
                    prefixPhonetics = ianc.PrefixPhonetics;
                    suffix = ianc.Suffix;
                    suffixPhonetics = ianc.SuffixPhonetics;
                }
            }            
        }

        public void UnsubscribeObserverInteractive()
        {
            FacadeInteractive.Instance().UnregisterObserver(this);
        }

        public void SubscribeObserverInteractive()
        {
            FacadeInteractive.Instance().RegisterObserver(this);            
        }

        /// <summary>
        /// Sets the engine's corrupt flag. StartInitThread checks this flag first and fails
        /// initialisation while it is set.
        /// </summary>
        public void ForceCorrupt()
        {
            FacadeInteractive.Instance().IsCorrupt = true;
        }

        /// <summary>
        /// Convenience overload that runs the full FinishDictation and discards the adaptation
        /// result code.
        /// </summary>
        public void FinishDictation(bool getDictation, bool useAdaptation, bool isFullValidation, ref DictationBody[] dictationBodies, ref ReportDetailsContainerReportBody reportBody, bool forPrint)
        {
            int adaptationResultCode;            
            FinishDictation(getDictation, useAdaptation, isFullValidation, ref dictationBodies, ref reportBody, forPrint, out adaptationResultCode);
        }

        /// <summary>
        /// Hides the background fill and sets the watermark to washout before the engine saves, and
        /// shows the fill again after a successful save. If any step inside the try throws, the
        /// error is logged, the fill stays hidden, and the document is not closed.
        /// </summary>
        public void IASaveWordDocument(_Document activeDocument, string currentFileName, bool asRtf, bool close)
        {
            // Throws for a null document before any Word call is made.
            ArgumentValidation.ThrowIfNull("activeDocument", activeDocument);

            activeDocument.Application.ScreenUpdating = false;

            activeDocument.Activate();
            activeDocument.Background.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoFalse;
            WordDocumentPersister.SetWatermarkAsWashout(activeDocument);

            // In print view mode the current view type is left unchanged.
            if (!EmbeddedReportingContext.Instance.EmbeddedReportingModel.PrintViewMode)
            {
                // ensure the document is in Print Layout view
                activeDocument.ActiveWindow.ActivePane.View.Type = WdViewType.wdPrintView;
            }

            try
            {
                WordDocumentPersister.EnsureAttachedTemplate(activeDocument);

                // make sure the document does not appear saved anymore
                activeDocument.Saved = false;

                // The attached template is marked as saved, so only the document itself is treated
                // as having changes when it is saved or closed.
                Template attachedTemplate = activeDocument.AttachedTemplate as Template;
                if (attachedTemplate != null)
                {
                    attachedTemplate.Saved = true;
                }

                // The save to currentFileName is done by the engine and not by Word's own save.
                FacadeInteractive.Instance().SaveWordDocumentDictation(currentFileName);
                
                activeDocument.Background.Fill.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;

                // With close set, the document is closed without saving again, because the engine
                // has just written the file.
                if (close)
                {
                    object missing = Missing.Value;
                    object saveOption = WdSaveOptions.wdDoNotSaveChanges;
                    activeDocument.Close(ref saveOption, ref missing, ref missing);
                }
            }
            catch (Exception ex)
            {
                log.Error("IASaveWordDocument", ex);
            }
        }

        /// <summary>
        /// The steps run in this order: stop recording, write the engine files, save the Word
        /// document, strip the metadata, stop the report, read the bodies and maybe adapt, clear
        /// the temp names, switch the recognizer, and clear the contents. The bodies are read from
        /// the temp files, so they must be read before ClearContents deletes those files at the
        /// end.
        /// </summary>
        public void FinishDictation(bool getDictation, bool useAdaptation, bool isFullValidation, ref DictationBody[] dictationBodies, ref ReportDetailsContainerReportBody reportBody, bool forPrint, out int adaptationResultCode)
        {            
            // int.MinValue means adaptation was never attempted. It stays that way when
            // getDictation is false or when the adaptation checks are skipped.
            adaptationResultCode = int.MinValue;

            // A live recording is stopped first, so that the files written next hold the finished
            // dictation.
            if (IsRecording)
            {
                StopDictation();
            }

            if (getDictation)
            {
                // The recognition and audio files must be written before the interactive metadata
                // is removed and the temp names are cleared below.
                SaveIADocsToFiles();
            }

            // Save the word document before removing the interactive metadata
            if (activeReportedDocument != null)
            {
                IASaveWordDocument(activeReportedDocument, tempIADocFileName, false, false);
            }
                                    
            // The control is hidden while the metadata is stripped, and its earlier visibility is
            // restored afterwards.
            bool visible = Visible;
            Visible = false;            
            RemoveInteractiveMetaData();
            Visible = visible;
            // For printing, StopReport also gets the report and patient keys from the model and a
            // final false flag. Otherwise only the two flags are passed.
            if (forPrint)
            {
                reportBody = this.StopReport(
                    getDictation,
                    forPrint,
                    EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey,
                    EmbeddedReportingContext.Instance.EmbeddedReportingModel.PatientKey,
                    false);
            }
            else
            {
                reportBody = this.StopReport(
                    getDictation,
                    forPrint);
            }

            if (getDictation)
            {
                // All three switches come from the post-study model, and standalone mode means
                // that server mode is off.
                bool acousticAdaptationEnabled = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UseAcousticAdaptation;
                bool contextAdaptationEnabled = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UseContextAdaptation;
                bool standaloneMode = !ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UseServerMode;

                // dictationBodies is overwritten only when getDictation is true. Otherwise the
                // caller's array is left as it was passed in. A failed file read makes it null
                // here.
                dictationBodies = GetDictationBodies();

                // Adaptation is submitted only when the dictation has no earlier adaptation result
                // and no adapted date, so a report that was already adapted is never sent again.
                if ((EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation == null) || ((EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation != null) && (EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation.AdaptationResult == int.MinValue) && (EmbeddedReportingContext.Instance.EmbeddedReportingModel.Dictation.AdaptedDate == DateTime.MinValue)))
                {
                    // This client submits adaptation only in standalone mode, only when the caller
                    // asks for it, and only when acoustic adaptation is on and the bodies were
                    // read.
                    if (standaloneMode)
                    {
                        if (useAdaptation)
                        {                                                     
                            if (acousticAdaptationEnabled && dictationBodies != null)
                            {
                                // This value stays as the result only if the submit call sets no
                                // other code. It marks an attempted but unconfirmed adaptation, as
                                // opposed to int.MinValue (never attempted) and -1 (adaptation
                                // disabled).
                                adaptationResultCode = -2;
                                bool retry = true;
                                
                                // The loop repeats until the submit succeeds or the user answers
                                // No. It has no attempt limit, so a server that keeps failing
                                // keeps asking the user.
                                while (retry)
                                {
                                    // Indexes 0, 1 and 2 follow the DOC, SRR and WAV order that
                                    // GetDictationBodies fills in. If that method returned null
                                    // because a temp file was missing, this call is skipped.
                                    if (FacadeInteractive.Instance().SubmitDictationForAdaptation(
                                                            dictationBodies[0].Value,
                                                            dictationBodies[1].Value,
                                                            dictationBodies[2].Value,
                                                            "Dictation_IA_" + EmbeddedReportingContext.Instance.EmbeddedReportingModel.ReportKey,
                                                            acousticAdaptationEnabled,
                                                            contextAdaptationEnabled,
                                                            EmbeddedReportingContext.Instance.EmbeddedReportingModel.DictationPriority,
                                                            out adaptationResultCode))
                                    {
                                        retry = false;
                                    }
                                    else
                                    {
                                        // Answering Yes repeats the submit with the same bodies.
                                        // Until the next attempt, adaptationResultCode holds
                                        // whatever the failed call set.
                                        if (GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ERROR_ADAPT_DICTATION_FROM_CLIENT") + " " + LR.GetString("LR_ASK_RETRY"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.YesNo, true) == GenericDialog.GenericDialogResult.No)
                                        {
                                            retry = false;
                                        }
                                    }
                                }
                            }
                        }
                    }                    
                }

                // In standalone mode with both acoustic and context adaptation switched off, -1
                // replaces any earlier code.
                if (standaloneMode && (!acousticAdaptationEnabled && !contextAdaptationEnabled))
                {
                    // Example: in standalone mode with both switches off, the result is -1 even
                    // when the dictation was adapted before. In server mode nothing is submitted,
                    // so the result stays int.MinValue.
                    adaptationResultCode = -1;
                }
            }

            // The temp names are cleared so that a later GetDictationBodies returns null until a
            // new dictation sets fresh names. The files themselves stay in the cache tables until
            // ClearContents deletes them.
            tempIADocFileName = null;
            tempSrrFileName = null;
            tempWavFileName = null;

            if (!ControllerRegistry.Instance.TypedOrOnlineController.IsInDictationMode)
            {                
                ControllerRegistry.Instance.ReportSpeechController.SwitchRecognizer();
                ControllerRegistry.Instance.TypedOrOnlineController.ViewSetRecognizerButton(true);
            }

            // ClearContents deletes the cached files of every report in the tables, not only the
            // files of the report just finished.
            ClearContents();               
        }

        /// <summary>
        /// Passes false for the addendum flag.
        /// </summary>
        public bool InitializeNewDictation(bool corruptOnError)
        {
            return InitializeNewDictation(corruptOnError, false);
        }

        /// <summary>
        /// Fresh temp names are made before Word is unprotected, so even a failed start leaves new
        /// names in the fields. The engine then starts a new dictation in the active Word document.
        /// Any exception is logged and gives false.
        /// </summary>
        public bool InitializeNewDictation(bool corruptOnError, bool forInlineAddendm)
        {
            IAReportEditControl.MakeNewTempFileNames(out tempIADocFileName, out tempSrrFileName, out tempWavFileName);

            try
            {
                UnprotectWord(true);

                Document activeWordDocument = (Document)ActiveDocument;
                
                return FacadeInteractive.Instance().NewDictationDocument(ref activeWordDocument, corruptOnError);
            }
            catch (Exception ex)
            {
                log.Error("InitializeNewDictation(): ", ex);
                return false;
            }
        }

        /// <summary>
        /// Runs three phases: switch the patient cache, write or reuse the three temp files, and
        /// open the document with the control hidden. The recognition and audio file names set here
        /// are the ones that InitializeExistingDictation later passes to the engine.
        /// </summary>
        public void DisplayExistingDictation(DictationBody[] dictationBodies, int reportKey, int patientKey)
        {
            if (dictationBodies == null)
            {
                log.Error("function DisplayExistingDictation : dictationBodies is null");
                return;
            }

            // The keys 0 and -1 never switch patients. Switching from one real patient to another
            // first deletes every cached dictation file of the previous patient.
            if ((patientKey != 0) && (patientKey != -1) && (currentPatientReports != patientKey))
            {
                // A stored key of zero means no patient was seen yet, so the first real patient
                // clears nothing. Example: going from 0 to 17 only stores 17, going from 17 to 25
                // clears every cache and then stores 25, and going from 25 to -1 changes nothing.
                if (currentPatientReports != 0)
                {
                    ClearContents();
                }


                currentPatientReports = patientKey;
            }

            int i;
            string filename;

            // A cached copy is reused only when all three temp files for this report are still on
            // disk. Otherwise a new set is written, and it replaces any of the three entries that
            // are still in their tables.
            if (iaDocFileTable.ContainsKey(reportKey) && File.Exists((string)iaDocFileTable[reportKey]) && srrFileTable.ContainsKey(reportKey) && File.Exists((string)srrFileTable[reportKey]) && wavFileTable.ContainsKey(reportKey) && File.Exists((string)wavFileTable[reportKey]))
            {
                // Reusing the cached names makes later reads and saves work on the same files the
                // cache points to.
                tempIADocFileName = (string)iaDocFileTable[reportKey];
                tempSrrFileName = (string)srrFileTable[reportKey];
                tempWavFileName = (string)wavFileTable[reportKey];
            }
            else
            {
                IAReportEditControl.MakeNewTempFileNames(out tempIADocFileName, out tempSrrFileName, out tempWavFileName);
                // The loop assumes dictationBodies holds at least three entries. A format other
                // than DOC, SRR or WAV leaves filename null, so the FileStream constructor throws,
                // the error is logged and the loop goes on.
                for (i = 0; i < 3; i++)
                {
                    filename = null;
                    switch (dictationBodies[i].Format)
                    {
                        case DictationBodyFormat.WORD:
                            filename = tempIADocFileName;
                            break;
                        case DictationBodyFormat.SRR:
                            filename = tempSrrFileName;
                            break;
                        case DictationBodyFormat.WAV:
                            filename = tempWavFileName;
                            break;
                    }

                    try
                    {
                        // FileMode.Create overwrites any file already at the path, so an existing
                        // partial file is replaced.
                        using (FileStream fs = new FileStream(filename, FileMode.Create))
                        {
                            fs.Write(dictationBodies[i].Value, 0, dictationBodies[i].Value.Length);
                            fs.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Error("DisplayExistingDictation(): ", ex);
                    }
                }

                // The tables are updated even when some writes failed. A missing file then fails
                // the File.Exists check on the next call, and a new set is written.
                iaDocFileTable[reportKey] = tempIADocFileName;
                srrFileTable[reportKey] = tempSrrFileName;
                wavFileTable[reportKey] = tempWavFileName;
            }

            bool wordVisScreenStatus = Visible;
            // The visibility and screen-updating state are saved here so the finally block
            // restores them even if opening the document throws.
            bool wordAppScreenStatus = WordAppScreenUpdating;

            try
            {
                Visible = false;
                WordAppScreenUpdating = false;

                // The profile zoom level is applied only when OpenDocument returns false.
                if (!OpenDocument(tempIADocFileName, true))
                {
                    ZoomLevel = EmbeddedReportingProfile.Instance.ZoomLevel;
                }
            }
            finally
            {
                WordAppScreenUpdating = wordAppScreenStatus;
                Visible = wordVisScreenStatus;                
            }
        }

        /// <summary>
        /// Clears the base contents first, then closes the open .iadoc documents, then deletes all
        /// cached dictation files.
        /// </summary>
        public override void ClearContents()
        {
            base.ClearContents();

            // Word keeps the .iadoc files locked while they are open, so those documents are
            // closed without saving before the cached files are deleted.
            foreach (Document document in documents)
            {
                string fileName = document.FullName;
                // The full name is lowercased before the test, so the upper-case .IADOC extension
                // that MakeNewTempFileNames uses also matches.
                if (fileName.ToLower().EndsWith(".iadoc"))
                {
                    object saveOption = WdSaveOptions.wdDoNotSaveChanges;
                    document.Close(ref saveOption, ref WinWordControl.oMissing, ref WinWordControl.oMissing);
                }
            }

            // Each delete is tried on its own, so one locked or missing file does not stop the
            // others from being deleted. The tables are emptied even when a delete fails.
            IDictionaryEnumerator  iaDocFileEnumerator = iaDocFileTable.GetEnumerator();
            while(iaDocFileEnumerator.MoveNext())
            {
                try
                {
                    File.Delete((string) iaDocFileEnumerator.Value);
                }
                catch(Exception ex)
                {
                    log.Error("IAReportEditcontrol.cs::ClearContents", ex);
                }
            }
            iaDocFileTable.Clear();

            IDictionaryEnumerator srrFileEnumerator = srrFileTable.GetEnumerator();
            while (srrFileEnumerator.MoveNext())
            {
                try
                {
                    File.Delete((string)srrFileEnumerator.Value);
                }
                catch (Exception ex)
                {
                    log.Error("IAReportEditcontrol.cs::ClearContents", ex);
                }
            }
            srrFileTable.Clear();

            IDictionaryEnumerator wavFileEnumerator = wavFileTable.GetEnumerator();
            while (wavFileEnumerator.MoveNext())
            {
                try
                {
                    File.Delete((string)wavFileEnumerator.Value);
                }
                catch (Exception ex)
                {
                    log.Error("IAReportEditcontrol.cs::ClearContents", ex);
                }
            }
            wavFileTable.Clear();
        }

        /// <summary>
        /// Reads tempSrrFileName and tempWavFileName, which DisplayExistingDictation sets. It
        /// records the active document for FinishDictation, picks a new report temp name, may
        /// switch the context and the department grammar, and finally opens the dictation in the
        /// engine.
        /// </summary>
        public void InitializeExistingDictation()
        {            
            UnprotectWord(true);

            Document activeWordDocument = (Document)ActiveDocument;
            // Both fields refer to the same active document. activeReportedDocument is the one
            // that FinishDictation later saves through IASaveWordDocument.
            activeReportedDocument = (_Document) ActiveDocument;
            // Whether the report temp file gets an RTF or a DOCX name depends on the storage
            // format.
            activeReportedFileName = EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF ? MakeNewTempFileName(ReportBodyFormat.RTF) : MakeNewTempFileName(ReportBodyFormat.DOCX);
            
            // Check if we need to reinitialize with a user specific context
            string interactiveContext = EmbeddedReportingContext.Instance.EmbeddedReportingModel.InteractiveContext;            
            if (!string.IsNullOrEmpty(interactiveContext))
            {
                try
                {
                    // The engine is reinitialised only when a different context is requested and
                    // that context exists locally for the speech user. If the reinit fails, the
                    // default speech context is loaded again.
                    if (!interactiveContext.Equals(FacadeInteractive.Instance().ContextName))
                    {
                        string[] localContexts = FacadeInteractive.Instance().QueryContextsUserClient(EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechUser);
                        // Example: the local contexts are A and B, the current context is A, and B
                        // is requested. The engine is then reinitialised with B, and the model's
                        // speech context becomes B. If B were not local, nothing would change.
                        if (localContexts != null && localContexts.Length > 0 && new ArrayList(localContexts).Contains(interactiveContext))
                        {
                            if (!FacadeInteractive.Instance().ReInitUserDependent(interactiveContext))
                            {
                                FacadeInteractive.Instance().ReInitUserDependent(EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechContext);
                            }
                            else
                            {
                                // User has reinitialized with a user specific context
                                EmbeddedReportingContext.Instance.EmbeddedReportingModel.SpeechContext = interactiveContext;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure in the context switch is logged at debug level, and the grammar
                    // activation and the open below still run.
                    log.Debug("InitializeExistingDictation(): ",ex);
                }
            }            

            // The department grammar is activated only when the model has a request department. A
            // failed activation is logged and does not stop the open.
            if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.RequestDepartment != null)
            {
                if (!FacadeInteractive.Instance().ActivateDepartmentGrammarFile(ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.RequestDepartment.Code))
                {
                    log.Error("InitializeExistingDictation():  Failed to activate the dependent grammar file for this department");
                }
            }

            FacadeInteractive.Instance().OpenDictationDocument(ref activeWordDocument, tempSrrFileName, tempWavFileName);            
        }

        public void RetrieveSoundVolume(out int volume)
        {
            volume = FacadeInteractive.Instance().RetrieveSoundVolume();
        }

        /// <summary>
        /// Both paths take the same StandardReport. Only its key is passed when the text is queued
        /// during recording, and its text bytes are used when it is inserted at once.
        /// </summary>
        public void InsertStandartTextNonVocal(StandardReport stdText)
        {
            // While recording, the standard text is queued in the speech engine instead of being
            // inserted straight away, so it does not interrupt the live dictation.
            if (isRecording)
            {
                FacadeInteractive.Instance().QueueInsertAutoText(stdText.Key);
            }
            else
            {
                InsertStandartText(stdText);
            }
        }

        #endregion interface

        #region private methods
        /// <summary>
        /// Returns a three-element array in DOC, SRR and WAV order, and each body holds the whole
        /// bytes of one file. A failed read, such as a missing file, returns null instead of a
        /// partial array.
        /// </summary>
        private DictationBody[] GetDictationBodies()
        {
            // All three temp names must be set. They are null after FinishDictation or before a
            // dictation is started, and then the method returns null.
            if ((tempSrrFileName != null) && (tempWavFileName != null) && (tempIADocFileName != null))
            {
                DictationBody[] dictation;
                try
                {
                    dictation = new DictationBody[3];
                    for (int i = 0; i < 3; i++)
                    {
                        dictation[i] = new DictationBody();
                    }

                    dictation[0].Format = DictationBodyFormat.WORD;
                    using (FileStream fs = new FileStream(tempIADocFileName, FileMode.Open, FileAccess.Read))
                    {
                        dictation[0].Value = new byte[fs.Length];
                        // A single Read call is taken to fill the whole buffer, and the length is
                        // cast to int, so files of 2 GB or more are not supported.
                        fs.Read(dictation[0].Value, 0, (int)fs.Length);
                    }

                    dictation[1].Format = DictationBodyFormat.SRR;
                    using (FileStream fs = new FileStream(tempSrrFileName, FileMode.Open, FileAccess.Read))                    
                    {                        
                        dictation[1].Value = new byte[fs.Length];
                        fs.Read(dictation[1].Value, 0, (int) fs.Length);
                    }

                    dictation[2].Format = DictationBodyFormat.WAV;
                    using (FileStream fileStream = new FileStream(tempWavFileName, FileMode.Open, FileAccess.Read))
                    {
                        dictation[2].Value = new byte[fileStream.Length];
                        fileStream.Read(dictation[2].Value, 0, (int)fileStream.Length);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("IAReportEditControl GetDictationBodies ", ex);
                    dictation = null;
                }
                return dictation;
            }
            return null;
        }

        /// <summary>
        /// Uses the temp path from the RIS parameters and leaves the directory creation and naming
        /// to the overload below.
        /// </summary>
        public static void MakeNewTempFileNames(out string tempIADocFileName, out string tempSrrFileName, out string tempWavFileName)
        {
            string tempLocation = TaskData.Instance.RisParameters.TempPath;

            MakeNewTempFileNames(tempLocation, out tempIADocFileName, out tempSrrFileName, out tempWavFileName);
        }

        public static void MakeNewTempFileNames(string path, out string tempIADocFileName, out string tempSrrFileName, out string tempWavFileName)
        {
            string tempLocation = path;

            // If the directory cannot be created, only a log entry is written. The names are still
            // returned, and writing to them will fail later.
            try
            {
                if (!Directory.Exists(tempLocation))
                {
                    // Use .NET filesystem tools instead of win32 options (gives better exceptions)
                    Directory.CreateDirectory(tempLocation);
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to create the temp directory", ex);
            }

            // One GUID is shared by all three files, so a dictation's DOC, SRR and WAV files can
            // be matched by name. For example, "abc" gives abc.IADOC, abc.srr and abc.wav.
            string tempFile = Guid.NewGuid().ToString();

            tempIADocFileName = Path.Combine(tempLocation, tempFile + ".IADOC");
            tempSrrFileName = Path.Combine(tempLocation, tempFile + ".srr");
            tempWavFileName = Path.Combine(tempLocation, tempFile + ".wav");
        }

        /// <summary>
        /// Lets UpdateObserverStateChanged call itself again through the synchronizer with the
        /// state string as its only argument.
        /// </summary>
        delegate void StateChangedDelegate(string newState);

        /// <summary>
        /// The engine writes only the recognition and audio files here. The document file is
        /// written separately by IASaveWordDocument during FinishDictation.
        /// </summary>
        internal void SaveIADocsToFiles()
        {
            bool wordAppScreenStatus = WordAppScreenUpdating;
            WordAppScreenUpdating = false;
            // The zoom is forced to 100 while the engine saves the dictation, and the profile zoom
            // is restored afterwards. The screen-updating state is not restored if the save
            // throws.
            ZoomLevel = 100;
            FacadeInteractive.Instance().SaveDictationDocument(tempSrrFileName, tempWavFileName);            
            ZoomLevel = EmbeddedReportingProfile.Instance.ZoomLevel;
            WordAppScreenUpdating = wordAppScreenStatus;
        }
        #endregion private methods

        #region Interface_IObserver

#region standard text
        /// <summary>
        /// Looks up the standard text for the spoken semantic value. When the lookup gives null,
        /// nothing is inserted.
        /// </summary>
        private void StandardTextHandler(int semanticValue)
        {
            StandardReport standardReport = ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.getStandardReport(semanticValue);
            if (standardReport != null)
            {
                InsertStandartText(standardReport);
            }
        }

        private void InsertStandartText(StandardReport stdText)
        {
            // The standard text goes through a temp file because the engine inserts autotext from
            // a file. The text bytes are written, and the stream is closed before the insert call
            // runs.
            string file = Path.GetTempFileName();
            try
            {
                using (FileStream fs = new FileStream(file, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    fs.Write(stdText.Text, 0, stdText.Text.Length);
                }
                FacadeInteractive.Instance().InsertAutotextFromFile("", file);

                // With document protection on, the protect markers that came with the inserted
                // text are removed from the document.
                if (TaskData.Instance.RisParameters.ProtectDocument)
                {
                    FindAndReplace(ActiveDocument.Application, "/beginprotect", "");
                    FindAndReplace(ActiveDocument.Application, "/endprotect", "");
                }
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
                
                // The cursor position is saved only after a successful insert. If the insert
                // throws, the catch below runs instead.
                SaveCursorPosition();
            }
            catch (Exception ex)
            {
                log.Error("InsertStandartText(StandardReport stdText, bool speechCommand)", ex);
            }
        }
#endregion standard text

        /// <summary>
        /// Called when the audio quality reported by the speech engine is too low
        /// </summary>
        public void UpdateObserverBadQuality()
        {
            // Engine callbacks can arrive on another thread, so the call is sent to the GUI thread
            // before any UI is touched.
            if (!ThreadHelper.RunsOnGuiThread)
            {
                ThreadHelper.ExecuteOnGuiThread(new ThreadHelper.VoidAndNoArgsDelegate(UpdateObserverBadQuality), new object[0]);
                return;
            }
            // Once the user ticks the box to stop being asked, the warning is not shown again for
            // the life of this control.
            if (askRunAudioWizard)
            {
                // Recording is put on standby and the microphone control device is turned off
                // before the modal dialog is shown. The device is turned back on only if the audio
                // wizard is declined.
                EmbeddedReportingContext.Instance.CurrentState.RecordStandby(new RecordStandbyEvent(null, EventArgs.Empty));
                ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike.DeActivateControlDevice();

                var dialog = new AudioQualityWarningDialog();

                // The control is disabled while the modal dialog is open and enabled again once it
                // closes, whatever the user chose.
                this.Enabled = false;
                Win32Utilities.Beep(1000, 1000);
                if (dialog.DoShow())
                {
                    //if user wants to run audio wizard
                    FacadeInteractive.Instance().StartAudioWizard();
                }
                else
                {
                    ViewRegistry.Instance.EmbeddedReportingView.SpeechController.Mike.ActivateControlDevice();
                }
                askRunAudioWizard = !dialog.CheckBoxAskAgain;
                Enabled = true;
            }
        }
        /// <summary>
        /// Handles the standard text command
        /// </summary>
        /// <param name="semanticValue"></param>
        public void UpdateObserverStandardText(int semanticValue)
        {
            StandardTextHandler(semanticValue);
        }

        /// <summary>
        /// Engine errors are passed to the controller's failure handler, and this control does
        /// nothing else with them.
        /// </summary>
        public void UpdateObserverError()
        {
            ControllerRegistry.Instance.PhilipsController.HandlePhilipsFailed();
        }

        /// <summary>
        /// called with the appropriate silence detection level after audiowizard is run
        /// </summary>
        /// <param name="silenceDetectionLevel"></param>
        public void UpdateObserverAudioWizardResults(int silenceDetectionLevel)
        {
        }

        public void UpdateObserverAudioWizardFailed()
        {
        }

        public void UpdateObserverStateChanged(string newState)
        {
            // State changes are marshalled onto the synchronizer's thread before the speech
            // controller UI is updated.
            if (TaskData.Instance.Synchronizer.InvokeRequired)
            {                
                TaskData.Instance.Synchronizer.Invoke(new StateChangedDelegate(UpdateObserverStateChanged), new Object[] { newState });
                return;
            }
            if (log.IsInfoEnabled)
            {
                log.Info("STATE CHANGED: " + newState);
            }
            // Example: after FastRewindDictation the engine reports sstPlaying, which is shown as
            // FastRewind, and the mode goes back to Play. A state string that matches no case
            // changes nothing.
            switch (newState)
            {
                case "sstInvalid":
                    {
                        // Stopping is set to true only by sstStopping. Every other handled state
                        // clears it.
                        speechController.Stopping = false;
                        speechController.State = ControlState.Invalid;
                        break;
                    }
                case "sstRecording":
                    {
                        speechController.Stopping = false;
                        speechController.State = ControlState.Record;
                        break;
                    }
                case "sstPlaying":
                    {
                        speechController.Stopping = false;
                        switch (currentPlayMode)
                        {
                            case PlayMode.Wind:
                                speechController.State = ControlState.FastForward;
                                break;

                            case PlayMode.Rewind:
                                speechController.State = ControlState.FastRewind;
                                break;

                            case PlayMode.Play:
                                speechController.State = ControlState.Play;
                                break;
                        }
                        // Each play state uses the mode that was requested once, then the mode
                        // falls back to Play, so a later plain play is not shown as wind or
                        // rewind.
                        currentPlayMode = PlayMode.Play;
                        break;
                    }
                case "sstIdle":
                    {
                        speechController.Stopping = false;
                        // The standby flag set by RecordStandbyDictation turns the next idle state
                        // into RecordStandby, and it is used up here.
                        if (useRecordStandby)
                        {
                            useRecordStandby = false;
                            speechController.State = ControlState.RecordStandby;
                        }
                        else
                        {
                            speechController.State = ControlState.Stop;
                        }

                        // A state waiting for the engine to stop is released once the engine
                        // reports idle.
                        if (ControllerRegistry.Instance.TypedOrOnlineController.Context.CurrentState is EventPendingWhilePhilipsIsStoppingState)
                        {
                            ControllerRegistry.Instance.TypedOrOnlineController.Context.CurrentState.PhilipsIdle(new PhilipsIdleEvent(this, null));
                        }
                        // The volume display is reset to zero each time the engine reports idle.
                        ViewRegistry.Instance.EmbeddedReportingView.SpeechVolume = 0;
                        break;
                    }
                case "sstStopping":
                    {
                        speechController.Stopping = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// The recognizer button mirrors the engine's dictation mode flag each time the engine
        /// reports a mode change.
        /// </summary>
        public void UpdateObserverRecognitionModeChanged()
        {
            ControllerRegistry.Instance.TypedOrOnlineController.ViewSetRecognizerButton(FacadeInteractive.Instance().IsInDictationMode);
        }

        public void UpdateObserverNavigationCommand(int ID)
        {
            try
            {
                // The navigation ID is mapped to a fill-in field name. An unknown ID or an empty
                // name is ignored.
                if (!object.Equals(fillInFieldsList, null) && fillInFieldsList.ContainsKey(ID))
                {
                    // Example: if fillInFieldsList maps 7 to a field name, ID 7 passes that name
                    // to HandleNavigation, and an ID with no entry does nothing.
                    string FillInFieldValue = Convert.ToString(fillInFieldsList[ID]);
                    if (!string.IsNullOrEmpty(FillInFieldValue))
                    {
                        FacadeInteractive.Instance().HandleNavigation(FillInFieldValue);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("IAReportEditControl.UpdateObserverNavigationCommand(int ID)", ex);
            }
        }

        /// <summary>
        /// A spoken custom action: the Word macro ("M") or formatting command ("F") registered under the
        /// ID is run in the report document. An unknown ID is ignored.
        /// </summary>
        public void UpdateObserverCustomCommand(int ID)
        {
            try
            {
                // The macro list is checked first, so an ID found in both lists runs the macro
                // entry. Both kinds are run through the same ExecuteMacro call.
                SortedList actions = (!object.Equals(macroList, null) && macroList.ContainsKey(ID)) ? macroList
                    : (!object.Equals(formattingList, null) && formattingList.ContainsKey(ID)) ? formattingList : null;
                if (actions != null)
                {
                    string actionName = Convert.ToString(actions[ID]);
                    if (!string.IsNullOrEmpty(actionName))
                    {
                        ZenlaDex.TextArea.EmbeddedReporting.Word.ReportingComponentResolver.BasicReporting.ExecuteMacro(actionName);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("IAReportEditControl.UpdateObserverCustomCommand(int ID)", ex);
            }
        }

        /// <summary>
        /// A failed switch is only logged, and the idle state is forced in either case, so the
        /// speech controller shows Stop or RecordStandby afterwards.
        /// </summary>
        public void SwitchRecognizer()
        {
            if (!FacadeInteractive.Instance().SwitchRecognizer())
            {
                log.Debug("IAReportEditControl::SwitchRecognizer failed to switch recognizer");
            }
            // The standby state is kept across the recognizer switch, because the forced idle
            // state below would otherwise reset it to Idle.
            if (speechController.State == ControlState.RecordStandby)
            {
                useRecordStandby = true;
            }
            UpdateObserverStateChanged("sstIdle");
        } 
        #endregion Interface_IObserver
        #region initialization
        /// <summary>
        /// Holds the inputs for one login and the grammar file lists built while it runs.
        /// speechContext is writable because StartInitThread can replace it with the first
        /// available context. That new value is what InitUserDependent and the test result remark
        /// receive.
        /// </summary>
        internal class InitSpeechThread
        {
            private readonly string speechUser;
            private string speechContext;
            /// <summary>
            /// Both lists collect the paths of written grammar files and are passed together to
            /// InitUserDependent. The user-specific grammar is inserted at the front of the basic
            /// list.
            /// </summary>
            private readonly List<string> basicGrammars;
            private readonly List<string> standardTextGrammars;
            private readonly InitSpeechCallBackDelegate initSpeechCallBack;
            private readonly GetAllGrammarFilesDelegate getAllGrammarFilesDelegate;
            private readonly GetIADataListDelegate getIADataListDelegate;
            private readonly GetPrefixSuffixList getPrefixSuffixList;

            public InitSpeechThread(string speechUser, string speechContext, InitSpeechCallBackDelegate initSpeechCallBack, GetAllGrammarFilesDelegate getAllGrammarFilesDelegate, GetIADataListDelegate getIADataListDelegate, GetPrefixSuffixList getPrefixSuffixList)
            {
                this.speechUser = speechUser;
                this.speechContext = speechContext;
                this.initSpeechCallBack = initSpeechCallBack;
                this.getAllGrammarFilesDelegate = getAllGrammarFilesDelegate;
                this.getIADataListDelegate = getIADataListDelegate;
                this.getPrefixSuffixList = getPrefixSuffixList;
                this.basicGrammars = new List<string>();
                this.standardTextGrammars = new List<string>();
            }

            /// <summary>
            /// This method runs the login steps in order: sync the profile, check for smapi, check
            /// the context, load grammars, run the user-independent init, run the user-dependent
            /// init, then load the command lists. Each step runs only if the one before it
            /// succeeded. The callback is always invoked in finally with the final result.
            /// </summary>
            public bool StartInitThread(
                ref SortedList macroList,
                ref SortedList formattingList,
                ref SortedList fillInFieldsList,
                ref Dictionary<int, IANavigationCommand> navigationCommandDictionary
                )
            {
                //Asgin the intial value of this method
                bool retValue = false;
                try
                {
                    // Initialisation can start only when the engine instance exists and is not
                    // marked corrupt. Otherwise every later step is skipped and the callback gets
                    // false.
                    retValue = ((!FacadeInteractive.IsInstanceNull) && (!FacadeInteractive.Instance().IsCorrupt));
                    FacadeInteractive.Instance().CurrentDictationWordDoc = null;

                    if (retValue)
                    {
                        log.Info(string.Format("Speech user {0} is logging in.", speechUser));
                        
                        bool forceSync = false;
                        bool syncNeeded = true;
                        // Whether the default context is already on this machine decides two
                        // things. It decides whether the sync is forced, and, after a failed sync,
                        // whether start-up may continue.
                        bool defaultContextLocalFound = FacadeInteractive.Instance().UserContextAlreadyLocal(speechUser, speechContext);
                        // The sync date is written and read with en-US formatting, so machines
                        // with different regional settings parse the stored value the same way.
                        CultureInfo invCult = new CultureInfo("en-US"); // invariant format provider

                        // If the default context is not on this machine, a forced sync is required
                        // whatever the sync option says.
                        if (!defaultContextLocalFound)
                        {
                            log.Error(string.Format("Default Context assigned for user {0} has not been found, synchronization needed.", speechUser));
                            syncNeeded = true;
                            forceSync = true;
                        }
                        else
                        {
                            // Never skips the sync, EachLogin and any other value sync at every
                            // login, and OnceADay compares the stored date with today.
                            switch (EmbeddedReportingProfile.Instance.SynchronizeOption)
                            {
                                case SynchronizeOption.Never:
                                    syncNeeded = false;
                                    break;
                                case SynchronizeOption.OnceADay:
                                    {
                                        log.Debug(string.Format("Default context found for user {0}, check last sync date.", speechUser));

                                        bool doSync = false;
                                        try
                                        {
                                            // read from user preferences last sync date
                                            XmlElement node = UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", "LastSyncDate", true);
                                            string lastSyncDate = null;
                                            if (null != node)
                                            {
                                                lastSyncDate = Convert.ToString(node.InnerText);
                                                log.Debug(string.Format("Last sync date for user {0} on this machine: {1}.", speechUser, lastSyncDate));
                                            }
                                            if (!string.IsNullOrEmpty(lastSyncDate))
                                            {
                                                // Convert.ToDateTime throws on a value it cannot
                                                // parse, and the catch below turns that into a sync.
                                                DateTime last = Convert.ToDateTime(lastSyncDate, invCult); // use invariant format provider
                                                DateTime lastSync = last.Date;

                                                // The sync runs only when the last sync day was
                                                // before today. A missing or unreadable date also
                                                // triggers a sync.
                                                if (lastSync.CompareTo(DateTime.Today.Date) < 0)
                                                {
                                                    doSync = true;
                                                }
                                            }
                                            else
                                            {
                                                doSync = true;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            log.Error("InitSpeechThread.StartInitThread: ", ex);
                                            doSync = true;
                                        }
                                        syncNeeded = doSync;
                                        break;
                                    }
                                case SynchronizeOption.EachLogin:
                                default:
                                    syncNeeded = true;
                                    break;
                            }
                            log.Debug(string.Format("Synchronization needed: {0}", syncNeeded.ToString()));
                        }

                        if (syncNeeded)
                        {
                            bool syncResult = false;
                            try
                            {
                                UpdateProgressView(LR.GetString("LR_SPLASH_SYNC_USER", speechUser));

                                if (log.IsInfoEnabled)
                                {
                                    log.Info("InitSpeechThread.StartInitThread: Synchronizing SpeechUser");
                                }
                                // forceSync is true only when the default context was missing, and
                                // both flags are passed on to the engine's sync.
                                syncResult = FacadeInteractive.Instance().SyncUser(speechUser, defaultContextLocalFound, forceSync);

                                try
                                {
                                    // The date is stored only after a successful sync, so under
                                    // OnceADay a failed sync is tried again at the next login.
                                    if (syncResult)
                                    {
                                        // write to user preferences sticky last sync date
                                        string today = DateTime.Today.Date.ToString(invCult);
                                        UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "LastSyncDate", today, true);
                                    }
                                    else
                                    {
                                        // The missing-profile message is shown when the sync was
                                        // forced, and the offline warning when a local context
                                        // already existed.
                                        if (forceSync)
                                        {
                                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_SPEECH_OFFLINE_NO_LOCAL_PROFILE"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error, true);
                                        }
                                        else
                                        {
                                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_SPEECH_OFFLINE_WARNING"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error, true);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    log.Error("InitSpeechThread.StartInitThread: ", ex);
                                }
                            }
                            catch (Exception ex)
                            {
                                log.Error("InitSpeechThread.StartInitThread: ", ex);
                            }
                            finally
                            {
                                // The engine's synchronisation is uninitialised whether the sync
                                // succeeded, failed or threw.
                                FacadeInteractive.Instance().UninitSynchronization();
                                // Even when the sync fails, start-up can go on as long as a local
                                // context was already present.
                                retValue = ((syncResult) ? true : defaultContextLocalFound);
                            }
                        }
                    }
                    else
                    {
                        log.Error("InitSpeechThread.StartInitThread: initPhilipsFactory is null or corrupt");
                    }

                    // The next step is an installation check. If it fails, an error dialog is
                    // shown and every later step is skipped.
                    if (retValue)
                    {
                        // check if smapi.dll from philips speechtools is found                   
                        SmapiInstalledTest test = new SmapiInstalledTest(null);
                        TestResult result = test.Test();
                        retValue = (result.status == TestResultStatus.Passed);
                        if (!retValue)
                        {
                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_FAILED_SMAPI_FOUND"), LR.GetString("LR_TEST_FAILED_SMAPI_CONFIGURATION"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        log.Error("InitSpeechThread.StartInitThread: failed to sync user profile");
                    }

                    if (retValue)
                    {
                        // If the default context is no longer assigned to the user, the first
                        // available context is used instead. If there is none, initialisation
                        // fails.
                        if (!FacadeInteractive.Instance().UserContextAlreadyLocal(speechUser, speechContext))
                        {
                            if (log.IsInfoEnabled)
                            {
                                log.Info("InitSpeechThread.StartInitThread: Context: " + speechContext + " is not assigned to user anymore, please change the default context in Qmanager");
                            }

                            string newContext;
                            retValue = FacadeInteractive.Instance().GetFirstAvailableUserContext(speechUser, out newContext);
                            if (retValue && !string.IsNullOrEmpty(newContext))
                            {
                                speechContext = newContext;
                            }
                            else
                            {
                                retValue = false;
                            }
                        }
                        // Grammar files are written and the engine temp location is set before the
                        // user-independent init. If setting the temp location throws, that init is
                        // skipped.
                        if (retValue)
                        {
                            log.Info("InitSpeechThread.StartInitThread: Retrieving Grammar Files");
                            UpdateProgressView(LR.GetString("LR_SPLASH_DOWNLOADING_GRAMMAR"));
                            // This step cannot fail the chain, because errors inside
                            // RetrieveGrammarFiles are only logged.
                            RetrieveGrammarFiles();

                            if (log.IsInfoEnabled)
                            {
                                log.Info("InitSpeechThread.StartInitThread: Initializing User Independant Settings");
                            }
                            try
                            {
                                FacadeInteractive.Instance().TempLocation = EmbeddedReportingContext.Instance.EmbeddedReportingModel.TempPath;
                            }
                            catch (Exception ex)
                            {
                                log.Error("InitSpeechThread.StartInitThread: ", ex);
                                retValue = false;
                            }

                            if (retValue)
                            {
                                retValue = FacadeInteractive.Instance().InitUserIndependent();
                            }
                        }
                    }
                    else
                    {
                        log.Error("InitSpeechThread.StartInitThread: failed to find smapi.dll");
                    }

                    // The prefix and suffix dictionary is built first, because the user-specific
                    // grammar for each context's language reads its prefix and suffix from it.
                    if (retValue)
                    {
                        if (log.IsInfoEnabled)
                        {
                            log.Info("InitSpeechThread.StartInitThread: Initializing User Dependant Settings");
                        }
                        UpdateProgressView(LR.GetString("LR_SPLASH_INIT_USER_INTERACTIVE", speechUser));
                        RetrieveInteractivePrefixSuffixList(ref navigationCommandDictionary);

                        //Init the user dependent interactive settings.                    

                        string[] contexts = FacadeInteractive.Instance().QueryContextsUserClient(speechUser);
                        // contexts is iterated without a null check. The user-specific grammar is
                        // inserted once for each context.
                        foreach (string context in contexts)
                        {
                            // Example: contexts in languages 3 and 5, in that order, each insert a
                            // file at the front of basicGrammars, so the language 5 file ends up
                            // first.
                            int languageKey = FacadeInteractive.Instance().QueryContextLanguageClient(context);
                            AddUserSpecificGrammarFileToBasic(languageKey, navigationCommandDictionary);
                        }

                        retValue = FacadeInteractive.Instance().InitUserDependent(speechUser, speechContext, basicGrammars, standardTextGrammars);
                    }
                    else
                    {
                        log.Error("InitSpeechThread.StartInitThread: failed to init user independent interactive");                            
                    }

                    // The command lists are loaded last. A duplicate key there throws into the
                    // outer catch, which fails the whole init.
                    if (retValue)
                    {
                        if (log.IsInfoEnabled)
                        {
                            log.Info("InitSpeechThread.StartInitThread: Retrieving Interactive Data");
                        }
                        UpdateProgressView(LR.GetString("LR_SPLASH_DOWNLOADING_COMMAND"));
                        RetrieveInteractiveActionsList(ref macroList, ref formattingList, ref fillInFieldsList);
                    }
                    else
                    {
                        log.Error("InitSpeechThread.StartInitThread: failed to init user dependent interactive");                            
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the steps above makes the result false, including a
                    // grammar generation failure rethrown by GenerateUserSpecificGrammarFile.
                    retValue = false;
                    log.Error("InitSpeechThread.StartInitThread: Failed to initialise philips factory with error :", ex);
                }
                finally
                {
                    try
                    {
                        // The callback runs first in the finally, so the control registers as
                        // observer before the progress view and the static test result are
                        // updated. If the callback throws, this is logged and the result is still
                        // returned.
                        initSpeechCallBack(retValue);
                        TestResult testResult = new TestResult();
                        if (retValue)
                        {
                            UpdateProgressView(LR.GetString("LR_SPLASH_SPEECH_INITIALIZED"));
                            testResult.status = TestResultStatus.Passed;
                            // The remark records the context that was actually used, which may be
                            // the replacement found earlier.
                            testResult.remark = speechUser+" / "+speechContext;
                        }
                        else
                        {
                            UpdateProgressView(LR.GetString("LR_SPLASH_FAILED_INIT_INTERACTIVE"));
                            testResult.status = TestResultStatus.Failed;
                            testResult.remark = LR.GetString("LR_TEST_FAILED_INTERACTIVE_INIT");
                        }
                        InteractiveInitializeTest.SetStaticTestResult(testResult);
                    }
                    catch (Exception ex)
                    {
                        log.Error("InitSpeechThread.StartInitThread: Failed to finallize initialisation philips factory with error :", ex);
                    }
                }
                return retValue;
            }

            

            #region private methods

            /// <summary>
            /// Grammar blobs are written to an IAGrammarFiles folder beside the startup folder,
            /// which is created when missing. Entries that are null or have no bytes are skipped.
            /// </summary>
            private void RetrieveGrammarFiles()
            {
                try
                {
                    IAGrammar[] grammarFiles = getAllGrammarFilesDelegate();
                    
                    if ((grammarFiles != null) && (grammarFiles.Length > 0))
                    {                        
                        string grammarPath = System.Windows.Forms.Application.StartupPath + "\\..\\IAGrammarFiles";
                        if (!Directory.Exists(grammarPath))
                        {
                            Directory.CreateDirectory(grammarPath);
                        }

                        for (int i = 0; i < grammarFiles.Length; i++)
                        {
                            if ((grammarFiles[i] != null) && (grammarFiles[i].GrammarBlob != null) && (grammarFiles[i].GrammarBlob.Length > 0))
                            {                                
                                string filename;
                                switch (grammarFiles[i].TypeCode)
                                {
                                    // Type "D" grammars are written only for departments and go
                                    // into the standard text list. All other types go into the
                                    // basic list. The file names include the language ID and type
                                    // code, for example grammar3D.sgf or
                                    // grammar3DDepartment12.sgf.
                                    case "D":
                                        filename = grammarFiles[i].IsDepartment
                                                       ? string.Format("{0}\\grammar{1}{2}Department{3}.sgf", grammarPath,
                                                                       grammarFiles[i].InteractiveLanguage.Id,
                                                                       grammarFiles[i].TypeCode,
                                                                       grammarFiles[i].DepartmentKey)
                                                       : string.Empty;
                                        break;
                                    default:
                                        filename = string.Format("{0}\\grammar{1}{2}.sgf", grammarPath, grammarFiles[i].InteractiveLanguage.Id, grammarFiles[i].TypeCode);
                                        break;
                                }

                                if (!string.IsNullOrEmpty(filename))
                                {
                                    // FileMode.Create overwrites a grammar file with the same name
                                    // from an earlier login.
                                    using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                                    {
                                        fs.Write(grammarFiles[i].GrammarBlob, 0, grammarFiles[i].GrammarBlob.Length);
                                        fs.Close();
                                    }

                                    switch (grammarFiles[i].TypeCode)
                                    {
                                        case "D":
                                            standardTextGrammars.Add(filename);
                                            break;
                                        default:
                                            basicGrammars.Add(filename);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Grammar download failures are only logged, so initialisation goes on with
                    // whatever grammars were written.
                    log.Error(ex);
                }
            }

            /// <summary>
            /// When generation returns false because there are no suitable standard texts,
            /// basicGrammars is left unchanged.
            /// </summary>
            private void AddUserSpecificGrammarFileToBasic(int languageKey, Dictionary<int, IANavigationCommand> navigationCommandDictionary)
            {
                log.Debug("begin generate userspecific grammar file");                                               
                string path = string.Empty;
                if (GenerateUserSpecificGrammarFile(languageKey, navigationCommandDictionary, out path))
                {
                    log.Debug("userspecific grammar file generated succesfully");
                    //make sure it is added at the first point
                    basicGrammars.Insert(0, path);
                    log.Debug("userspecific grammar file added to basicGrammars " + path);
                }
                else
                {
                    log.Debug("userspecific grammar file generation failed");
                }
                log.Debug("end generate userspecific grammar file");
            }


            /// <summary>
            /// Converts the string to byte array
            /// </summary>
            /// <param name="str">The text to be converted</param>
            /// <returns>Byte array equivalent of the string</returns>
            private static byte[] StrToByteArray(string str) 
            {
                // ASCII encoding turns every non-ASCII character in the prefix or suffix into "?".
                System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
                return encoding.GetBytes(str);                
            }


            

            /// <summary>
            /// Returns false when the user has no standard texts, or none with both a spoken and a
            /// phonetic form. Otherwise it builds a grammar with the language's prefix and suffix,
            /// writes it, and returns true with the file's path. A standard text that the generator
            /// rejects is logged and left out.
            /// </summary>
            private bool GenerateUserSpecificGrammarFile(int languageKey, Dictionary<int, IANavigationCommand>navigationCommandDictionary, out string grammarUserSpecificPath)
            {
                try
                {
                    grammarUserSpecificPath = string.Empty;
                    
                    //get all the shotcuts for this user
                    List<StandardReport> standardReports = TaskData.Instance.GetStandardReportsForUser();
                    if (standardReports.Count == 0)
                    {
                        if (log.IsInfoEnabled)
                        {
                            log.Info("No personal standard texts found, generation not needed");
                        }
                        //if there is nothing to add, we shuld do nothing
                        return false;
                    }


                    // Only standard texts that have both a spoken form and a phonetic form can go
                    // into the grammar.
                    IEnumerable<StandardReport> standardReportsWithBoth = standardReports.Where(standardreport => !string.IsNullOrEmpty(standardreport.Spoken) && !string.IsNullOrEmpty(standardreport.Phonetic));
                    // The filtered sequence is evaluated here for the count and again in the loop
                    // below, each time over the same list.
                    if (standardReportsWithBoth.Count() == 0)
                    {
                        if (log.IsInfoEnabled)
                        {
                            log.Info("No personal standard texts with spoken and phonetics found, generation not needed");
                        }
                        //if there is nothing to add, we shuld do nothing
                        return false;
                    }

                    string prefix = string.Empty;
                    string suffix = string.Empty;

                    string prefixPhonetics = string.Empty;
                    string suffixPhonetics = string.Empty;
                    IANavigationCommand ianc;
                    // A language with no entry, or with a null entry, keeps the empty prefix and
                    // suffix, which become empty byte arrays.
                    if (navigationCommandDictionary.ContainsKey(languageKey))
                    {
                        ianc = navigationCommandDictionary[languageKey];
                        if (!object.Equals(ianc, null))
                        {
                            prefix = ianc.Prefix;
                            prefixPhonetics = ianc.PrefixPhonetics;
                            suffix = ianc.Suffix;
                            suffixPhonetics = ianc.SuffixPhonetics;
                        }
                    }

                    // The prefix and suffix reach the generator as ASCII bytes, while their
                    // phonetic forms stay as strings.
                    ReportStandartTextGenerator reportStandartTextGenerator = new ReportStandartTextGenerator(languageKey, StrToByteArray(prefix), StrToByteArray(suffix), prefixPhonetics, suffixPhonetics);
                    foreach (StandardReport sr in standardReportsWithBoth)
                    {
                        if (!reportStandartTextGenerator.AddWord(sr))
                        {
                            if (log.IsInfoEnabled)
                            {
                                log.Info(sr.ToString() + " is not added");
                            }
                        }
                    }
                    reportStandartTextGenerator.Finish();
                    reportStandartTextGenerator.WriteToFile(out grammarUserSpecificPath);
                }
                catch (Exception ex)
                {
                    log.Error("GenerateGrammarFile", ex);
                    // The exception is rethrown, so a generation failure ends the whole init
                    // attempt, unlike a plain false return.
                    throw;
                }
                return true;
            }

            /// <summary>
            /// Each table is created on the first matching entry, so a kind with no entries leaves
            /// its table null, which the observer methods check for. Custom actions of types other
            /// than M and F are kept in the model list but go into neither table.
            /// </summary>
            private void RetrieveInteractiveActionsList(ref SortedList macroList, ref SortedList formattingList, ref SortedList fillInFieldsList)
            {
                IADataLists iaDataLists;
                if (getIADataListDelegate(out iaDataLists))
                {
                    if (iaDataLists != null)
                    {
                        log.Debug("Retrieved interactive data");
                        if ((iaDataLists.AllCustomActions != null) && (iaDataLists.AllCustomActions.Length > 0))
                        {
                            EmbeddedReportingContext.Instance.EmbeddedReportingModel.CustomComandsList = new List<IACustomAction>(iaDataLists.AllCustomActions);
                            foreach (IACustomAction iaca in iaDataLists.AllCustomActions)
                            {
                                switch (iaca.Type)
                                {
                                    case "M":
                                        {
                                            if (Equals(macroList, null))
                                            {
                                                macroList = new SortedList();
                                            }
                                            // SortedList.Add throws on a duplicate key, so
                                            // duplicate action or field keys make the init fail.
                                            macroList.Add(iaca.Key, iaca.Name);
                                            break;
                                        }
                                    case "F":
                                        {
                                            if (Equals(formattingList, null))
                                            {
                                                formattingList = new SortedList();
                                            }
                                            formattingList.Add(iaca.Key, iaca.Name);
                                            break;
                                        }
                                }
                            }
                        }
                        if ((iaDataLists.AllNavigationFields != null) && (iaDataLists.AllNavigationFields.Length > 0))
                        {                            
                            EmbeddedReportingContext.Instance.EmbeddedReportingModel.FillInFieldsList = new List<IANavigationField>(iaDataLists.AllNavigationFields);
                            foreach (IANavigationField ianf in iaDataLists.AllNavigationFields)
                            {
                                if (Equals(fillInFieldsList, null))
                                {
                                    fillInFieldsList = new SortedList();
                                }
                                fillInFieldsList.Add(ianf.Key, ianf.Name);
                            }
                        }
                    }
                }
            }

            private void RetrieveInteractivePrefixSuffixList(ref Dictionary<int, IANavigationCommand> navigationCommandDictionary)
            {
                // The dictionary is always replaced, so it is empty rather than null when nothing
                // can be retrieved.
                navigationCommandDictionary = new Dictionary<int, IANavigationCommand>();
                IANavigationCommandList iaNavigationCommandList;                

                if (getPrefixSuffixList(out iaNavigationCommandList))
                {
                    if (iaNavigationCommandList != null)
                    {
                        log.Debug("Retrieved navigation prefix and suffix data");
                        foreach (IANavigationCommand navigationCommand in iaNavigationCommandList.NavigationCommands)
                        {       
                            // Dictionary.Add throws if two navigation commands share a language
                            // ID.
                            navigationCommandDictionary.Add(navigationCommand.InteractiveLanguage.Id, navigationCommand);
                        }
                    }                    
                }
                else
                {
                    log.Debug("Failed to retrieve navigation prefix and suffix data");                        
                }
            }
            #endregion private methods
        }
        /// <summary>
        /// Signatures of the post-study model methods that InitSpeechThread calls. The two
        /// bool-returning ones report success and return their data through the out argument.
        /// </summary>
        public delegate IAGrammar[] GetAllGrammarFilesDelegate();
        public delegate IAGrammar[] GetGrammarFilesForLanguageDelegate(string languageID);
        public delegate bool GetIADataListDelegate(out IADataLists dataList);
        public delegate bool GetPrefixSuffixList(out IANavigationCommandList iaNavigationCommandList);
        #endregion initialization

        #region interface
        /// <summary>
        /// InitSpeechThread calls InitSpeechCallBackDelegate. InitSpeechCallBack passes the same
        /// result on through InitIADelegate to whoever set InitIACallback.
        /// </summary>
        public delegate void InitSpeechCallBackDelegate(bool succes);

        public delegate void InitIADelegate(bool succes);

        private InitIADelegate initIACallback;

        /// <summary>
        /// Set by the standby methods and by SwitchRecognizer when standby is showing. Cleared by
        /// StopDictation and by the next idle state.
        /// </summary>
        private bool useRecordStandby = false;

        /// <summary>
        /// Set by the play, wind and rewind methods, and set back to Play after each playing state
        /// is shown.
        /// </summary>
        private PlayMode currentPlayMode = PlayMode.Play;

        /// <summary>
        /// Returns the result of the engine's ExportText. FinishDictation and InitializeNewAddendum
        /// both call it without checking that result.
        /// </summary>
        public bool RemoveInteractiveMetaData()
        {
            return FacadeInteractive.Instance().ExportText();
        }

        public override void RemoveReportFromCacheTable(int reportKey)
        {
            // Only the cache entries are removed here, and the files stay on disk.
            if (iaDocFileTable.Contains(reportKey))
            {
                // Hashtable.Contains and ContainsKey run the same key test, so each of the four
                // caches loses this key's entry only when it is present.
                iaDocFileTable.Remove(reportKey);
            }
            if (srrFileTable.Contains(reportKey))
            {
                srrFileTable.Remove(reportKey);
            }
            if (wavFileTable.ContainsKey(reportKey))
            {
                wavFileTable.Remove(reportKey);
            }
            if (reportFileTable.ContainsKey(reportKey))
            {
                reportFileTable.Remove(reportKey);
            }
        }


        #endregion interface

        /// <summary>
        /// Removes the engine metadata from the document first, then adds the inline addendum
        /// section.
        /// </summary>
        public override void InitializeNewAddendum()
        {
            RemoveInteractiveMetaData();
            CreateInlineAddendumSection();
        }

        public bool DictationEmpty
        {
            get
            {
                // A dictation counts as empty only when the engine reports an audio length of
                // zero.
                if (FacadeInteractive.Instance().AudioFileLength() == 0)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
