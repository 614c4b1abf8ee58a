using System;
using System.Linq;
using System.Text;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.Addendum;
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.Views;
using ZenlaDex.TextArea.EmbeddedReporting.SpeechControl;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Controller that handlers the digital or offline dictation mode for dictations and addendums
    /// </summary>
    public class DigitalOrOfflineController : AbstractEmbeddedReportingController
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(DigitalOrOfflineController));

        /// <summary> control for the digital or offline recording of the dictation </summary>
        public EmbeddedReporting.DigitalOrOfflineRecorder.DigitalOrOfflineRecorderController DigitalOrOfflineRecorderControl { get; private set; }
        public bool IsSmReportOptionsDialogOpen { get; set; }

        /// <summary>
        /// The recorder control of this reporting view (its SpeechMike and status label; its recorder view is shown in
        /// the view), registered in the digital or offline recorder context.
        /// </summary>
        internal void InitialiseDigitalOrOfflineRecorderControl()
        {
            DigitalOrOfflineRecorderControl = new EmbeddedReporting.DigitalOrOfflineRecorder.DigitalOrOfflineRecorderController { SpeechMike = View.SpeechController.Mike, StatusLabel = View.SpeechController.StatusLabel };
        }

        /// <summary>
        /// Initialize the dialog modelData based on the user's selections
        /// </summary>
        /// <returns></returns>
        internal InitializeReportResult InitializeNewDigitalOrOfflineDictate(ReportOptionsDialogController reportOptionsController, bool isAddendum)
        {
            //register the author
            Model.Author = Model.User;
            Model.AuthorKey = Model.CurrentPhysicianKey;

            //register the study infos
            Model.EditStudyReportInfo = reportOptionsController.ReportOptionsDialogModel.StudyReportInfos;

            // Get the template template used.			
            Model.TemplateKey = reportOptionsController.ReportOptionsDialogModel.ReportTemplate;
            Model.TemplateName = reportOptionsController.ReportOptionsDialogModel.ReportTemplateCode;

            // Get the priority that was selected
            Model.DictationPriority = reportOptionsController.ReportOptionsDialogModel.DictationPriority;
            View.PriorityValue = Model.DictationPriority;


            // Get the typist selected by the user
            if (reportOptionsController.ReportOptionsDialogModel.DictationMode == DictationMode.Offline)
            {
                Model.OfflineContext = reportOptionsController.ReportOptionsDialogModel.DictationContext;
                // A typist of 0 means no named typist, so an offline dictation is never assigned
                // to one person.
                Model.Typist = 0;
            }
            else
            {
                Model.Typist = reportOptionsController.ReportOptionsDialogModel.Typist;
            }

            // this only happens when reading a report and changing it to offline or digital
            if (Model.PatientKey == -1)
            {
                // A key of -1 means no patient is linked yet; the RIS lookup fills it in, and if
                // it is still -1 the dictation is not started.
                Model.PatientKey = PostStudyModel.getPatientRISKey();
            }

            // get the key for linking the new report to a patient
            int patientKey = Model.PatientKey;
            if (patientKey == -1)
            {
                return InitializeReportResult.Cancel;
            }

            DigitalOrOfflineRecorderControl.StartNewDictation();
            View.SpeechController.Mike.ActivateControlDevice();

            TypedOrOnlineController.ViewSelectedStudiesInImageArea();

            if (!isAddendum)
            {
                // Addenda leave the study status alone; a resident's new dictation marks the study
                // Preliminary, anyone else's marks it Final.
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(Model.UserIsResident ? PacsStudyStatus.Preliminary : PacsStudyStatus.Approved);
            }

            if (reportOptionsController.ReportOptionsDialogModel.DictationMode == DictationMode.Offline)
            {
                return InitializeReportResult.Offline;
            }
            else
            {
                return InitializeReportResult.Digital;
            }
        }



       /// <summary>
       /// Does nothing when no report is being edited; if the dictation and exams cannot be locked,
       /// only the shown report info is refreshed.
       /// </summary>
       public void ChangeDigitalOrOfflineReportOptions()
        {
            // If the user is editing the report.
            if (this.TypedOrOnlineController.ReportEditControl != null)
            {
                // Lock all the exams associated with this dictation
                if (ControllerRegistry.Instance.LockingController.SetDictationAndExamsToBusy())
                {
                    var reportOptions = ControllerRegistry.Instance.ReportOptionsDialogController;
                    reportOptions.Initialize(true, TypedOrOnlineController.IsAddendum);

                    IsSmReportOptionsDialogOpen = true;
                    // The flag stays true only while the modal dialog is open, so other code can
                    // see that it is showing.
                    ReportOptionsDialogResult result = reportOptions.ShowDialog();
                    IsSmReportOptionsDialogOpen = false;

                    // if the dialog is confirmed, update the dictation properties
                    if (result == ReportOptionsDialogResult.Ok)
                    {
                        Model.TemplateKey = reportOptions.ReportOptionsDialogModel.ReportTemplate;
                        Model.TemplateName = reportOptions.ReportOptionsDialogModel.ReportTemplateCode;

                        Model.DictationPriority = reportOptions.ReportOptionsDialogModel.DictationPriority;

                        Model.Typist = reportOptions.ReportOptionsDialogModel.Typist;

                        if (Model.Dictation != null)
                        {
                            Model.Dictation.DictationPriority = reportOptions.ReportOptionsDialogModel.DictationPriority;
                        }
                        int[] editReportExamKeys = reportOptions.ReportOptionsDialogModel.EditReportExamKeys;

                        // Mark all studies for which an assign has been done as PND, to clear cache.
                        foreach (StudyReportInfo studyRepInfo in reportOptions.ReportOptionsDialogModel.StudyReportInfosForRequest)
                        {
                            if (studyRepInfo.StudyUID != null)
                            {
                                // Studies with no UID are skipped, since the cache is cleared per
                                // study UID.
                                PostStudyModel.TaskData.ClearCacheOfReportInfoForStudy(studyRepInfo.StudyUID);
                            }
                        }

                        // Model.Dictation is read here without a null check, unlike the priority
                        // update above.
                        ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(Model.DictationKey, Model.Dictation.RisStatus);

                        DictationInfo dictationInfo = new DictationInfo();
                        dictationInfo.DictationPriority = Model.DictationPriority;
                        dictationInfo.ReportTemplateKey = Model.TemplateKey;
                        dictationInfo.DictationTypist = Model.Typist;

                        // The RIS status follows the typist: a typist of 0 turns PND_ASSIGN into
                        // PND_GROUP, a set typist turns PND_GROUP into PND_ASSIGN; any other
                        // status is kept.
                        if ((Model.Dictation.RisStatus == "PND_ASSIGN") && (Model.Typist == 0))
                        {
                            Model.Dictation.RisStatus = "PND_GROUP";
                        }
                        else if ((Model.Dictation.RisStatus == "PND_GROUP") && (Model.Typist != 0))
                        {
                            Model.Dictation.RisStatus = "PND_ASSIGN";
                        }
                        dictationInfo.RisStatus = Model.Dictation.RisStatus;

                        ReportEditResult editResult = PostStudyModel.TaskData.EditDictationProperties(Model.DictationKey, editReportExamKeys, dictationInfo, null);

                        if (editResult.resultCode == ReportEditResultCode.DictationEditedSuccess)
                        {
                            DictationStatus dictStatus = Model.Dictation.DictationStatus;
                            // Study statuses, the model cache and the shown info are only updated
                            // when the server reports the dictation as Edited.
                            ControllerRegistry.Instance.StudyStatusController.SetStudyStatussesForEdit(reportOptions.ReportOptionsDialogModel.StudyReportInfosForRequest, reportOptions.ReportOptionsDialogModel.StudyReportInfos, Model.ReportStatus, dictStatus);
                            Model.CleanStudyData();
                            PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
                        }

                    }
                    else
                    {
                        // Unlock the dictation and associated exams
                        ControllerRegistry.Instance.LockingController.UnlockDictationAndExams();
                        // On cancel the locks are released without a key, and the view is
                        // refreshed so the unchanged dictation shows again.
                        PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
                    }
                }
                else
                {
                    PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
                }
            }
        }


        /// <summary>
        /// Edit the existing digital or offline dictation
        /// </summary>
        public void EditDigitalOrOfflineDictation()
        {
            TypedOrOnlineController.RefillStudyReportInfosOnEdit();
            // The study status box stays disabled while a recording is being edited; the save and
            // cancel paths enable it again.
            TextArea.Views.ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = false;

            if (Model.Dictation != null)
            {
                View.PriorityValue = Model.Dictation.DictationPriority;
            }

            DigitalOrOfflineRecorderControl.EditDictation();

            // Editing sets the study to Preliminary for a resident and to Final for anyone else.
            if (Model.UserIsResident)
            {
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Preliminary);
            }
            else
            {
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Approved);
            }
        }

        public void ToggleInsertModeForDigitalOrOffline()
        {
            if (DigitalOrOfflineRecorderControl != null)
            {
                DigitalOrOfflineRecorderControl.ToggleInsertMode();
            }
        }

        public void UnwireSpeechMikeControlEventForDigitalOrOffline()
        {
            if (DigitalOrOfflineRecorderControl != null)
            {
                DigitalOrOfflineRecorderControl.UnWireSpeechMikeControlEvent();
            }
        }
        /// <summary>
        /// Works exactly as EditDictation except reads dictation into WordCapture from a file rather than from the model, and hence works for a report as well as a dictation
        /// </summary>
        public void EditDigitalOrOfflineDictationFromReport()
        {
            TypedOrOnlineController.RefillStudyReportInfosOnEdit();
            TextArea.Views.ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = false;

            // Uses the first dictation body only; this needs Model.Dictation and at least one body
            // to be there.
            DigitalOrOfflineRecorderControl.OpenDictation(Model.Dictation.DictationBodies[0].Value);
            View.ReportViewsVisible = false;
            DigitalOrOfflineRecorderControl.EditDictation();
        }

        /// <summary>
        /// Save the digital or offline dictation
        /// </summary>
        public bool SaveDigitalOrOfflineDictation(bool submitForCorrection, bool isAddendum)
        {
            // The length is read before FinishAndGetWave, and a length of 0 means nothing was
            // saved, so the user is warned and false is returned.
            int wavlength = DigitalOrOfflineRecorderControl.WaveLength;
            if (wavlength > 0) //test: accept the report if there is more than 0 miliseconds audio
            {
                //stop updating the user interface while doing the data request (requested by developer)
                View.UpdateUserInterface = false;

                // create the dictation body from the word-capture object
                DictationBody db = DigitalOrOfflineRecorderControl.FinishAndGetWave();

                // Create the dictation info object
                int authorKey = Model.AuthorKey;
                DictationInfo info = new DictationInfo()
                {
                    DictationMode = Model.CurrentDictationMode,
                    DictationBodies = new DictationBody[1]
                };
                info.DictationBodies[0] = db;
                info.DictationPriority = Model.DictationPriority;
                info.DictationTypist = Model.Typist;
                info.Application = System.Environment.MachineName;
                // MinValue for the date and result marks that no recognition has run yet.
                info.RecogDate = DateTime.MinValue;
                info.RecogResult = Int32.MinValue;
                info.WaveLength = wavlength;

                if (isAddendum)
                {
                    // "A" marks the dictation as an addendum; a normal dictation leaves Type
                    // unset.
                    info.Type = "A";
                }

                string actionName;
                if (submitForCorrection)
                {
                    if (Model.CurrentDictationMode == DictationMode.Digital)
                    {
                        info.DictationStatus = DictationStatus.Active;
                        // Action names: digital submit goes to PND_GROUP with no typist or
                        // PND_ASSIGN with one, offline submit goes to PND_RCG, and a plain save is
                        // DICT_SVD with status Recorded.
                        actionName = Model.Typist == 0 ? "PND_GROUP" : "PND_ASSIGN";
                    }
                    else
                    {
                        info.DictationStatus = DictationStatus.ReadyForExternalRecognition;
                        actionName = "PND_RCG";
                    }
                }
                else
                {
                    actionName = "DICT_SVD";
                    info.DictationStatus = DictationStatus.Recorded;
                }

                //add context
                if (Model.CurrentDictationMode == DictationMode.Offline)
                {
                    string context = Model.OfflineContext;
                    if (string.IsNullOrEmpty(context))
                    {
                        // An offline context chosen in the dialog wins; if it is null or empty the
                        // speech context is used.
                        context = Model.SpeechContext;
                    }
                    info.Context = context;
                    info.SpeechMagicVersion = Interactive.FacadeInteractive.Instance().SpeechMagicVersion;
                    info.SpeechMagicServer = ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                }

                // Action is not used in ReportsService.
                string temp = string.Empty;

                int TemplateKey = Model.TemplateKey;
                ReportEditResult saveDictationResult = PostStudyModel.TaskData.SaveNewDictation(Model.EditReportExamKeys,
                    info, actionName, authorKey, TemplateKey, Model.IsPreliminary, Model.ReviewerKey, temp);
                // Stays true unless a client-side offline submit, or marking the dictation as
                // imported, fails; a failed save returns false at once.
                bool tryingOffline = true;

                if (saveDictationResult.resultCode == ReportEditResultCode.DictationCreatedSuccess)
                {
                    // Cache the result
                    info.DictationKey = saveDictationResult.key;
                    Model.Dictation = info;

                    //DO NOT SET THESE IN FUTURE ON EDIT - WILL RESULT IN EDITED REPORT BEING
                    // SEND WITHOUT WAVE
                    if (submitForCorrection)
                    {
                        // Only in offline mode without server mode does the client send the wave
                        // itself; after that the record must be marked as imported for
                        // recognition, or it counts as failed.
                        if (Model.CurrentDictationMode == DictationMode.Offline && !PostStudyModel.TaskData.RisParameters.UseServerMode)
                        {
                            tryingOffline = ControllerRegistry.Instance.PhilipsController.SubmitOfflineToPhilips(saveDictationResult.key, db.Value);
                            if (tryingOffline)
                            {
                                ReportEditResultCode submitResult = PostStudyModel.TaskData.MarkDictationImportedForRecognition(info.DictationKey);
                                if (submitResult != ReportEditResultCode.DictationStatusUpdated)
                                {
                                    tryingOffline = false;
                                }
                            }
                        }

                        // This causes the report to be the preliminary or last one.
                        Model.ReportStatus = Clinical.Data.Report.ReportStatusCode.Preliminary;

                        if (!isAddendum)
                        {
                            if (Model.UserIsResident)
                            {
                                // Addenda leave the study status alone; a resident's submit gives
                                // Prebooked, anyone else's gives Dictated.
                                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Prebooked);
                            }
                            else
                            {
                                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Dictated);
                            }
                        }
                    }
                }
                else
                {
                    Log.Error("Failed to save new dictation");
                    // After a failed save the report is cancelled and false is returned.
                    CurrentState.CancelReport(new CancelReportEvent(null, null));
                    return false;
                }


                if (tryingOffline)
                {
                    Model.ClearEditStudyReportInfos();

                    TextArea.Views.ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
                    PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
                    return true;
                }
                else
                {
                    // When the offline hand-off fails, the dictation that was just saved is
                    // deleted again and the report is cancelled, so no record waits for
                    // recognition that never comes.
                    TypedOrOnlineController.DeleteDictation();
                    CurrentState.CancelReport(new CancelReportEvent(null, null));
                    return false;
                }
            }
            else
            {
                //ignore the report when no data is recorded
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_EMPTY_DICTATION"), LR.GetString("LR_WARNING"));
                // An empty recording leaves the study status as it was.
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Unchanged);
                return false;
            }
        }

        /// <summary>
        /// Save the digital or offline dictation
        /// </summary>
        public bool SaveEditedDigitalOrOfflineDictation(bool submitForCorrection)
        {
            // Only the wave and action are sent; priority, typist and mode come from the model.
            if (DigitalOrOfflineRecorderControl.WaveLength > 0)
            {
                //stop updating the user interface while doing the data request (requested by developer)
                View.UpdateUserInterface = false;

                int wavlength = DigitalOrOfflineRecorderControl.WaveLength;

                // create the dictation body from the word-capture object
                var db = DigitalOrOfflineRecorderControl.FinishAndGetWave();
                var body = new DictationBody[1];
                body[0] = db;
                string actionName;
                {
                    if (submitForCorrection)
                    {
                        if (Model.Dictation.DictationMode == DictationMode.Digital)
                        {
                            actionName = Model.Typist == 0 ? "PND_GROUP" : "PND_ASSIGN";
                        }
                        else
                        {
                            actionName = "PND_RCG";
                        }
                    }
                    else
                    {
                        actionName = "DICT_SVD";
                    }
                }

                bool tryingOffline = true;
                // MinValue means no offline submit happened; it is set to the current time only
                // when the client sent the wave.
                var submitTime = DateTime.MinValue;

                // Check if results has to be offline submitted
                if (submitForCorrection && Model.Dictation.DictationMode == DictationMode.Offline && !PostStudyModel.TaskData.RisParameters.UseServerMode)
                {
                    tryingOffline = ControllerRegistry.Instance.PhilipsController.SubmitOfflineToPhilips(Model.DictationKey, db.Value);
                    if (tryingOffline)
                    {
                        submitTime = DateTime.Now;
                    }
                }

                // Check if submitting was not successfull. 
                if (!tryingOffline)
                {
                    CurrentState.CancelReport(new CancelReportEvent(null, null));
                    return false;
                }

                // ok - we can save to the database because we are not trying to send it offline or we can, in the case we send it offline.
                var saveDictationResult = PostStudyModel.TaskData.EditDictation(Model.DictationKey, actionName, Model.DictationPriority, Model.Typist, body,
                      Model.IsPreliminary, Model.ReviewerKey, Model.Dictation.DictationMode, submitTime, wavlength);
                if (saveDictationResult.resultCode == ReportEditResultCode.DictationEditedSuccess)
                {
                    if (submitForCorrection)
                    {
                        // This causes the report to be the preliminary or last one.
                        Model.ReportStatus = Clinical.Data.Report.ReportStatusCode.Preliminary;

                        // When the report does not exist yet on the database, then this is the first one.
                        // and then we need to set all the underlying study status'es.
                        if (Model.ReportKey < 1)
                        {
                            if (Model.UserIsResident)
                            {
                                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Prebooked);
                            }
                            else
                            {
                                ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Dictated);
                            }
                        }
                    }
                }
                else
                {
                    // A failed edit is logged and false is returned, leaving the state as it is.
                    Log.Error("Failed to save edit dictation");
                    return false;
                }

                Model.ClearEditStudyReportInfos();

                TextArea.Views.ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
                PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
                return true;
            }
            else
            {
                //ignore the report when no data is recorded
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_EMPTY_DICTATION"), LR.GetString("LR_WARNING"));
                return false;
            }
        }

        private void VolumeChanged(int NewLevel)
        {
            View.SpeechVolume = NewLevel;
        }

        public void DisplayDigitalOrOfflineDictationFromModel()
        {
            // Does nothing unless the recorder, the dictation and its first body are all there.
            if (DigitalOrOfflineRecorderControl != null && Model.Dictation != null && Model.Dictation.DictationBodies != null && Model.Dictation.DictationBodies.Length > 0 && Model.Dictation.DictationBodies[0] != null)
                DigitalOrOfflineRecorderControl.OpenDictation(Model.Dictation.DictationBodies[0].Value);
        }
        public void ClearDigitalOrOfflineDictation()
        {
            if (DigitalOrOfflineRecorderControl != null)
            {
                DigitalOrOfflineRecorderControl.CloseFile();
            }
        }

        public void CancelNewDigitalOrOfflineDictation(bool isAddendum)
        {
            if (isAddendum)
            {
                ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum(true);
            }
            else
            {
                // An addendum unlocks the report and its exams; a new dictation was never saved,
                // so only its exams are unlocked.
                PostStudyModel.TaskData.UnlockExamsForDictation(Model.EditReportExamKeys);
            }
            TextArea.Views.ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
            DigitalOrOfflineRecorderControl.CancelDictation();
            ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Unchanged);

            // No need to call UnlockDictationAndExams, since the dictation hasn't been saved, and therefore can't be locked
            // Make call to refresh report info, so that dictation can be edited. Need to do this because we haven't saved => no change event from TaskData where cache would normally be cleared
            PostStudyModel.TaskData.ForceRefreshOfShownReportInfo();
        }

        public void CancelEditDigitalOrOfflineDictation()
        {
            TextArea.Views.ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
            DigitalOrOfflineRecorderControl.CancelDictation();
            ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(
                Model.DictationKey, Model.Dictation.RisStatus);

            // Anything but ChangedStatus is only logged; the study status and refresh below still
            // run.
            ReportEditResult result = TaskData.Instance.CancelEditDictation(Model.DictationKey);
            if (result.resultCode != ReportEditResultCode.ChangedStatus)
            {
                Log.Error(string.Format(
                    "{0}: Could not set the log dictation job to REVIEW for dictation with Key: {1}, result is: {2}",
                    System.Reflection.MethodBase.GetCurrentMethod().Name, result.key, result.resultCode));
            }
            // A Recorded (only saved) dictation sets the status back to Preliminary or Final; a
            // submitted one sets Prebooked or Dictated only when no report exists yet. Resident
            // user or resident author both count as resident.
            if (Model.Dictation.DictationStatus == DictationStatus.Recorded)
            {
                if (Model.UserIsResident || Model.AuthorIsResident)
                {
                    ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Preliminary);
                }
                else
                {
                    ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Approved);
                }
            }
            else if (Model.Report == null)
            {
                // set study status only when there is no report yet
                if (Model.UserIsResident || Model.AuthorIsResident)
                {
                    ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Prebooked);
                }
                else
                {
                    ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Dictated);
                }
            }

            // Make call to refresh report info, in case dictation was locked and refreshing of info during edit was blocked. 
            PostStudyModel.TaskData.ForceRefreshOfShownReportInfo();
        }

        internal void EditOfflineOrDigitalExisting(EmbeddedReporting.ReportStates.EditReportEvent @event)
        {
            // The wizard state is set first; if the flag is still set after that, the wizard was
            // cancelled and editing does not go on.
            if (Model.UseSpeechMagic && Model.NeedToRunAudioWizard)
            {
                // display audio wizard first
                CurrentState = new EmbeddedReporting.ReportStates.AudioWizardState(EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance, false);
                if (Model.NeedToRunAudioWizard)
                {
                    return;//audio wizard has been cancelled
                }
            }

            // When clicking edit or add all report views should be hidden.
            this.View.UpdateUserInterface = false;

            if (AuthorizationManager.Instance.IsAllowedToEditForDigitalOrOffline())
            {
                if (ControllerRegistry.Instance.LockingController.SetDictationAndExamsToBusy())
                {
                    // Start the edit
                    ControllerRegistry.Instance.DigitalOrOfflineController.EditDigitalOrOfflineDictation();
                    // Change the current state of the statemachine to the editing state.
                    if (CurrentState is EmbeddedReporting.Addendum.ViewDigitalAddendumDictationState)
                    {
                        CurrentState = new EmbeddedReporting.Addendum.EditDigitalAddendumDictationState(EmbeddedReporting.ReportStates.EmbeddedReportingContext.Instance);
                    }
                    else
                    {
                        // Any state other than the digital addendum view moves to the state the
                        // factory builds from these two types.
                        CurrentState = NextStateFactory<EditOfflineAddendumDictationState, EmbeddedReporting.ReportStates.AbstractEditDigitalOrOfflineDictationState>.NewState();
                    }


                    // Pressing edit on the SpeechMike also toggles insert and overwrite mode.
                    if (@event.Sender is SpeechMike)
                    {
                        // switch in-/overr mode
                        ControllerRegistry.Instance.DigitalOrOfflineController.ToggleInsertModeForDigitalOrOffline();
                    }
                }
                else
                {
                    TaskData.Instance.ForceRefreshOfShownReportInfo();
                }

                // Make sure red dot is drawn, since the DrawRedDot method is only called when there's a change event from TaskData.
                // Otherwise if you press edit and then cancel, the red dot may not appear until something else triggers a change event from TaskData resulting
                // in the red dot is shown/removed. Now you'll always see the red dot, because we call this event regardless of whether editing proceeded.
                ControllerRegistry.Instance.RedDotController.DrawRedDot();
            }


            // Unhide the report's views after editing.
            View.UpdateUserInterface = true;
        }

    }
}
