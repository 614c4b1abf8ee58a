using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Instrumentation;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.Views;
using ZenlaDex.LanguageResources;
using ReportingComponentInterfaces;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Provides methods for the Embedded Reporting View to access its controls and its model.
    /// </summary>
    public class ReportSaveController : AbstractEmbeddedReportingController
    {
        /// <summary>
        /// Save the report. 
        /// </summary>
        public SaveResult SaveReport(SaveReportParams saveReportParams)
        {
            // The ReportInfo filled here is discarded; the interactive save path always hands back
            // null for it anyway.
            ReportInfo reportInfo;
            return SaveReport(saveReportParams, false, out reportInfo);
        }

        /// <summary>
        /// Save the report.
        /// </summary>
        public SaveResult SaveReport(SaveReportParams saveReportParams, bool forBackgroundService, out ReportInfo reportInfo)
        {
            // The RIS status meant for the background service is dropped, because an interactive
            // caller never reads it.
            string newRisStatus4BackgroundService;
            return SaveReport(saveReportParams, forBackgroundService, out reportInfo, out newRisStatus4BackgroundService);
        }

        /// <summary>
        /// Save the report.
        /// </summary>
        public SaveResult SaveReport(SaveReportParams saveReportParams, bool forBackgroundService, out ReportInfo reportInfo, out string newRisStatus4BackgroundService)
        {
            using (Timestamp timestamp = new Timestamp())
            {
                if (ClientPerformanceLogger.IsEnabled())
                {
                    string instrumentationInfo = "Not available, study not in cache";
                    GlobalStudyId globalStudyId = new GlobalStudyId { StudyUid = TaskData.Instance.ShownStudyUid };
                    if (PacsStudyCache.GetInstance().Contains(globalStudyId))
                    {
                        PacsStudy _study = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                        instrumentationInfo = "modality=" + _study.Modality + ";" +
                            "numberOfImagesInStudy=" + _study.Attributes["study.num_images"] + ";" +
                            "study_uid=" + _study.Attributes["study.study_uid"];
                    }
                    if (saveReportParams.SignDuringSave)
                    {
                        timestamp.Reset();
                        ClientPerformanceLogger.TextAreaValidateReportBegin(timestamp, instrumentationInfo);
                    }
                    else
                    {
                        timestamp.Reset();
                        ClientPerformanceLogger.TextAreaSaveReportBegin(timestamp, instrumentationInfo);
                    }
                }
                // avoid updating the user interface unnecessarily.
                View.UpdateUserInterface = false;

                bool sizeExceededMax = false;
                reportInfo = new ReportInfo();
                // Set the report status to report progress in the background service.
                if (forBackgroundService)
                {
                    reportInfo.ReportStatus = Model.ReportStatus;
                }

                TypedOrOnlineController.ReportEditControl.SaveCursorPosition();
                ReportingComponentResolver.ImpaxSpecific.RunMacroBeforeSave();


                bool isValidation = false;
                bool failed = false;
                string tempNewReportStatus;

                // An unsign request overrides both the sign flag and an existing DL status, so the
                // report drops to NL for a new report or ML otherwise.
                if (!saveReportParams.UnsignDuringSave && (saveReportParams.SignDuringSave || Model.ReportStatus == ReportStatusCode.DL))
                {
                    if (saveReportParams.SignDuringSave && (saveReportParams.ValidationMode == ValidationMode.Full ||
                        saveReportParams.ValidationMode == ValidationMode.SignAndVerify))
                    {
                        // Merging an addendum reaches full validation even when the user lacks
                        // full-validation rights.
                        if (AuthorizationManager.Instance.FullyValidateAllowed() || saveReportParams.IsAddendumMerging)
                        {
                            // Only this branch sets isValidation, which later decides the
                            // watermark, the SV study status and the FullyValidated result.
                            tempNewReportStatus = "VL";
                            isValidation = true;

                            Model.ReportStatus = ReportStatusCode.AV;
                            Model.IsPreliminary = false;
                        }
                        else
                        {
                            tempNewReportStatus = "PV";
                            Model.ReportStatus = ReportStatusCode.DL;
                        }
                    }
                    else
                    {
                        tempNewReportStatus = "PV";
                        Model.ReportStatus = ReportStatusCode.DL;
                    }
                }
                else
                {
                    if (saveReportParams.NewReport)
                    {
                        tempNewReportStatus = "NL";
                        Model.ReportStatus = ReportStatusCode.NW;
                    }
                    else
                    {
                        // An ordinary save of an existing report leaves Model.ReportStatus
                        // unchanged and only sends ML.
                        tempNewReportStatus = "ML";
                    }
                }

                // An explicit NewReportStatus from the caller wins over the status derived above,
                // but the model status and isValidation set above stay as they were.
                if (!string.IsNullOrEmpty(saveReportParams.NewReportStatus))
                {
                    tempNewReportStatus = saveReportParams.NewReportStatus;
                }

                if (TaskData.Instance.RisParameters.UseWatermark)
                {
                    if (isValidation)
                    {
                        ControllerRegistry.Instance.PreliminaryAndWatermarkController.ChangeWatermark((int)WatermarkIndexes.WatermarkValidated);
                    }
                }

                // add status change - except for background service
                if (!forBackgroundService)
                {
                    // The background service skips the status line, since the interactive save
                    // that queued it has presumably already added one.
                    ControllerRegistry.Instance.StatusTableController.InsertStatusLineAndTable(tempNewReportStatus);
                }

                DictationBody[] dictationTexts = null; // texts of the dictation
                ReportDetailsContainerReportBody rtfReportText = null; // text of current report
                // int.MinValue marks "no adaptation result", so the ">= -2" check further down
                // fails unless FinishDictation produced a value.
                int adaptationResult = int.MinValue;
                bool dictationFinished = false;

                // Save the dictation with observations if wanted.
                // If any dictation parameters have changed then re-save       
                if (Model.UseInteractiveForCurrent)
                {
                    // The dictation is finished only when the state and the key agree: a new
                    // online dictation state with no key yet, or any other state with an existing
                    // key.
                    if ((((CurrentState is Addendum.NewOnlineAddendumDictationState) || (CurrentState is ReportStates.NewOnlineDictationState)) && Model.DictationKey == 0)
                        || (!(CurrentState is Addendum.NewOnlineAddendumDictationState) && !(CurrentState is ReportStates.NewOnlineDictationState) && Model.DictationKey != 0))
                    {
                        if (TypedOrOnlineController.ReportEditControl.HasActiveDocument) // fail-safety only for Rum
                        {
                            if (TypedOrOnlineController.IsEditableAddendumState ||
                                (saveReportParams.IsAddendum && Model.OriginalDictationMode == DictationMode.Online && saveReportParams.NewReportStatus == "PV"))
                            {
                                // An addendum moving to AR is not finished here, so its dictation
                                // is left untouched.
                                if (!saveReportParams.IsAddendum || (saveReportParams.IsAddendum && saveReportParams.NewReportStatus != "AR"))
                                {
                                    bool onlySaveDictation = TypedOrOnlineController.IsForPrint(saveReportParams);

                                    if (Model.OriginalDictationMode == DictationMode.Online || Model.OriginalDictationMode == DictationMode.Philips)
                                    {
                                        // This recreates the audio link for an inline addendum in
                                        // PV that is not in the new-addendum state, before
                                        // FinishDictation runs.
                                        if (!(CurrentState is Addendum.NewOnlineAddendumDictationState) && saveReportParams.IsAddendum && saveReportParams.NewReportStatus == "PV")
                                        {
                                            // This code solves the problem if the reportingServer crashed or the reporting client was unconventionally closed during
                                            // editing an inline Addendum with normal workflow, i.e. its report status are DL, the dictationStatu is PRELOAD and its
                                            // Adaptationstatus is null. This inline Addendum are invisible and can not be cycled to anymore, i.e. it'll be lost.
                                            // So we must create a new audio link and save the report status to HMG_DOC.hmgv_report_status: To save the report
                                            // status to the database, the unique parameter to call the Philips.SpeechMagic.SMLib.FacadeInteractive.Finish() is
                                            // isAddendum = true, the others like isPrimary, documentCount and blushOK are all NOT relevant.
                                            TypedOrOnlineController.InitializeExistingDictation(false);
                                        }
                                        // The second flag is true only when the current physician
                                        // is the author, so adaptation is tied to the author's own
                                        // dictation.
                                        TypedOrOnlineController.ReportDictationEditControl.FinishDictation(true, Model.AuthorKey == Model.CurrentPhysicianKey,
                                            isValidation, ref dictationTexts, ref rtfReportText, onlySaveDictation, out adaptationResult);
                                    }
                                    else
                                    {
                                        TypedOrOnlineController.ReportDictationEditControl.FinishDictation(true, false, isValidation,
                                            ref dictationTexts, ref rtfReportText, TypedOrOnlineController.IsForPrint(saveReportParams));
                                        // Dictation bodies from non-online modes are discarded, so
                                        // no DictationInfo is built from them below.
                                        dictationTexts = null;
                                    }
                                    // When this is set, the report text was already returned
                                    // through rtfReportText, so StopReport is not called again.
                                    dictationFinished = true;
                                }
                            }
                        }
                    }
                }

                // Get the text of the report, unless it was already returned when finishing the dictation.
                if (!dictationFinished)
                {
                    bool onlyStopReport = TypedOrOnlineController.IsForPrint(saveReportParams);
                    // Text supplied by the caller takes priority over stopping the editor.
                    if (saveReportParams.ReportDetailsContainer != null && saveReportParams.ReportDetailsContainer.ReportBody != null)
                    {
                        rtfReportText = saveReportParams.ReportDetailsContainer.ReportBody;
                    }
                    else
                    {
                        rtfReportText = onlyStopReport
                                        ? TypedOrOnlineController.ReportEditControl.StopReport(true, true, Model.ReportKey, Model.PatientKey, forBackgroundService)
                                        : TypedOrOnlineController.ReportEditControl.StopReport(true, false, forBackgroundService);
                    }
                }
                if (TypedOrOnlineController.IsAddendum)
                {
                    // For addenda the container is replaced with one that holds only the final
                    // text, so any other fields from the caller are lost.
                    saveReportParams.ReportDetailsContainer = new ReportDetailsContainer();
                    saveReportParams.ReportDetailsContainer.ReportBody = rtfReportText;
                }
                DictationInfo dictationInfo = null;
                string dictationRisStatus = null;
                string newDictationStatus = null;
                // A save straight to AV sends no dictation data and no dictation status change.
                if (saveReportParams.NewReportStatus != "AV")
                {
                    if (TypedOrOnlineController.IsEditableAddendumState ||
                        (saveReportParams.IsAddendum && saveReportParams.NewReportStatus == "PV"))
                    {
                        // create new dictationInfo, set dictation texts into it
                        if (saveReportParams.NewReport) // new online dictation
                        {
                            if (Model.UseInteractiveForCurrent) // only for sum
                            {
                                dictationInfo = new DictationInfo();
                                dictationInfo.DictationBodies = dictationTexts;
                                dictationInfo.DictationPriority = Model.DictationPriority;
                                // A new dictation starts in PreLoad and is moved to RDY_FIN
                                // through newDictationStatus.
                                dictationInfo.DictationStatus = DictationStatus.PreLoad;   // 0: preLoad
                                dictationInfo.DictationMode = Model.CurrentDictationMode;
                                dictationInfo.Context = Model.SpeechContext;
                                if (TypedOrOnlineController.IsAddendum)
                                {
                                    dictationInfo.Type = "A";
                                }
                                newDictationStatus = "RDY_FIN";
                                dictationInfo.SpeechMagicVersion = Interactive.FacadeInteractive.Instance().SpeechMagicVersion;
                                dictationInfo.SpeechMagicServer = ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                            }                            
                        }
                        else // existing dictation, not for typed only
                        {
                            // An existing dictation is sent again only when finishing returned
                            // bodies and a key exists; otherwise only its status may change.
                            if (Model.UseInteractiveForCurrent && dictationTexts != null && Model.DictationKey != 0)
                            {
                                dictationInfo = new DictationInfo();
                                dictationInfo.DictationKey = Model.DictationKey;
                                dictationInfo.DictationBodies = dictationTexts;
                                dictationInfo.DictationPriority = Model.Dictation.DictationPriority;
                                dictationInfo.DictationMode = Model.OriginalDictationMode;
                                if (TypedOrOnlineController.IsAddendum)
                                {
                                    dictationInfo.Type = "A";
                                }
                                dictationRisStatus = Model.Dictation.RisStatus;
                                newDictationStatus = "RDY_FIN";

                                Model.Dictation.DictationBodies = dictationTexts;

                                dictationInfo.SpeechMagicVersion = Interactive.FacadeInteractive.Instance().SpeechMagicVersion;
                                dictationInfo.SpeechMagicServer = ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                            }
                            else
                            {
                                // If the text changed without new bodies, an online dictation is
                                // flagged OUTOFSYNC unless its audio was already purged.
                                if (Model.OriginalDictationMode == DictationMode.Online && Model.DictationStatus != "PURGED")
                                {
                                    newDictationStatus = "OUTOFSYNC";
                                }
                                if (Model.DictationKey != 0)
                                {
                                    dictationRisStatus = Model.Dictation.RisStatus;
                                }
                            }
                        }
                    }
                }

                if (dictationInfo != null)
                {
                    // -3 is recorded whenever someone other than the author saves, whatever
                    // FinishDictation returned.
                    if (Model.AuthorKey != Model.CurrentPhysicianKey)
                    {
                        dictationInfo.AdaptationResult = -3;
                        dictationInfo.AdaptedDate = DateTime.Now;
                    }
                    else if (adaptationResult >= -2) // now the result is a valid one (not -99 or -3)
                    {
                        dictationInfo.AdaptationResult = adaptationResult;
                        dictationInfo.AdaptedDate = DateTime.Now;
                    }
                }

                int editReportKey;
                // Signing an addendum edits the original report, not the addendum's own key.
                if (saveReportParams.IsAddendum && saveReportParams.SignDuringSave)
                {
                    editReportKey = Model.OriginalReportKey;
                }
                else
                {
                    editReportKey = Model.ReportKey;
                }

                // Signing and verifying an addendum to DL always puts an existing or online
                // dictation out of sync, falling back to the model's dictation object when none
                // was built.
                if (saveReportParams.IsAddendum && saveReportParams.NewReportStatus == "DL" && saveReportParams.ValidationMode == ValidationMode.SignAndVerify)
                {
                    if (newDictationStatus != null || Model.OriginalDictationMode == DictationMode.Online)
                    {
                        if (dictationInfo == null)
                        {
                            dictationInfo = Model.Dictation;
                        }
                        newDictationStatus = "OUTOFSYNC";
                    }
                }

                int editReportReviewerKey = Model.ReviewerKey;
                if (saveReportParams.IsAddendumMerging)
                {
                    // A universal merge keeps the original report's responsible person as reviewer
                    // instead of the current one.
                    editReportReviewerKey = TypedOrOnlineController.GetUserKey(Model.OriginalReportInfo.ReportResponsible);
                }
                EditReportAndDictationParams editReportParams = new EditReportAndDictationParams(
                    editReportKey,
                    tempNewReportStatus,
                    editReportReviewerKey,
                    rtfReportText,
                    dictationInfo,
                    newDictationStatus,
                    Model.LastChangeDateTime,
                    Model.IsPreliminary,
                    Model.SignOffDictationPutToOutOfSync);
                editReportParams.AbnormalFlagCode = saveReportParams.AbnormalFlagCode;

                // For background service, we need this information to process the on-demand printing/distributing of the report
                newRisStatus4BackgroundService = tempNewReportStatus;

                // The background path returns before any database write, study status change or
                // print, and leaves the UI update flag switched off.
                if (forBackgroundService)
                {
                    // Return new report info for background service
                    // HACK: We do not call EditReportAndDictation here because the background service has to already
                    // return the map of settings for the background print task which includes some optional settings.
                    // Retrieving setting values (returning true/false for success) and returning the map object cannot
                    // be done in this function here. Therefore the background service has to return the information
                    // that needs to be sent with the background report editing (EditReportAndDictation) call.
                    // The EditReportAndDictation method is called in the ZenlaDex.TextArea.BackgroundService.BackgroundService.UpdateReportingInformation method.
                    PersonInfoType[] newPersonInfoType = new PersonInfoType[1];
                    newPersonInfoType[0] = new PersonInfoType();
                    newPersonInfoType[0].OtherIds = new IdType[1];
                    // The reviewer is passed as an id in the "KEY" domain, holding the numeric key
                    // as text.
                    newPersonInfoType[0].OtherIds[0] = new IdType
                    {
                        IdDomain = "KEY",
                        IdText = editReportParams.ReviewerKey.ToString()
                    };
                    if (reportInfo == null) reportInfo = new ReportInfo();
                    reportInfo.ReportRef = editReportParams.ReportKey;
                    reportInfo.ReportResponsible = newPersonInfoType;
                    reportInfo.ReportBody = rtfReportText;
                    reportInfo.DictationDetails = dictationInfo;
                    reportInfo.DictationMode = Model.CurrentDictationMode;
                    reportInfo.LastChangeDateTime = Model.LastChangeDateTime;
                    reportInfo.IsPreliminary = Model.IsPreliminary;

                    // HACK: Collect and prepare the OPTIONAL on-demand settings. These are returned in the ZenlaDex.TextArea.EmbeddedReporting.Addendum.SaveResult.
                    // They are needed in the ZenlaDex.TextArea.BackgroundService.BackgroundService.UpdateReportingInformation method.
                    SendOnDemandSettings sendOnDemandSettings = CollectSendOnDemandSettingsForBRS(saveReportParams);

                    return new SaveResult
                    {
                        SendOnDemandSettings = sendOnDemandSettings
                    };
                }
                else
                {
                    // Every outcome of the server call reaches the code below; several result
                    // codes can follow the common cleanup steps.
                    ReportEditResult reportEditResult = PostStudyModel.TaskData.EditReportAndDictation(editReportParams);

                    if (ClientPerformanceLogger.IsEnabled())
                    {
                        string instrumentationInfo = "Not available, study not in cache";
                        GlobalStudyId globalStudyId = new GlobalStudyId { StudyUid = TaskData.Instance.ShownStudyUid };
                        if (PacsStudyCache.GetInstance().Contains(globalStudyId))
                        {
                            PacsStudy _study = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                            instrumentationInfo = "modality=" + _study.Modality + ";" +
                                "numberOfImagesInStudy=" + _study.Attributes["study.num_images"] + ";" +
                                "study_uid=" + _study.Attributes["study.study_uid"];
                        }
                        timestamp.Reset();
                        if (saveReportParams.SignDuringSave)
                        {
                            ClientPerformanceLogger.TextAreaValidateReportEnd(timestamp, instrumentationInfo);
                        }
                        else
                        {
                            ClientPerformanceLogger.TextAreaSaveReportEnd(timestamp, instrumentationInfo);
                        }
                    }


                    // The timestamp and text are taken from the result even on failure, so the
                    // next save compares against the server's value.
                    Model.LastChangeDateTime = reportEditResult.LastChangeDateTime;
                    Model.Report = rtfReportText;

                    // A concurrent edit cancels the local report; the save result does not report
                    // it as failed.
                    if (reportEditResult.resultCode == ReportEditResultCode.ReportWasChanged)   // warn user that report was edited by other
                    {
                        // cancel report
                        CurrentState.CancelReport(new ReportStates.CancelReportEvent(null, null));
                    }
                    if (reportEditResult.resultCode == ReportEditResultCode.TableSpaceFullError)   // warn user about outOfSpace (i.e. Blob is too full)
                    {
                        // A new report's dictation is relocked elsewhere, so only an existing
                        // audio dictation is unlocked here before the report.
                        if (!saveReportParams.NewReport && // relocked in GetTextData of PostStudyModel
                            Model.Dictation != null &&
                            Model.Dictation.DictationMode != DictationMode.Typed)
                        {
                            // Unlock in GetTextData of PostStudyModel only handles the case DictationKey
                            ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(
                                Model.Dictation.DictationKey,
                                dictationRisStatus);
                        }
                        PostStudyModel.TaskData.UnlockReport(Model.ReportKey);
                        // The limit is shown as BlobBufferSizeMax with an "MB" label, for example
                        // "( 10 MB )".
                        GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                            string.Format("{0} ( {1} MB )", LR.GetString("LR_REPORT_SIZE_EXCEEDED_ERROR"), TaskData.Instance.RisServerParameters.BlobBufferSizeMax),
                            LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK);
                        // Study/Patient Report not changed, display the Message.
                        sizeExceededMax = true;
                        // cancel report
                        CurrentState.CancelReport(new ReportStates.CancelReportEvent(null, null));
                    }
                    if (reportEditResult.resultCode == ReportEditResultCode.OK) // reportKey is set by reportingbll, so it is known here
                    {
                        // set dictationKey in dictation structure in model
                        if (saveReportParams.NewReport && dictationInfo != null)
                        {
                            // For a new report the key the server returned becomes the dictation
                            // key, so later saves take the existing-dictation path.
                            dictationInfo.DictationKey = reportEditResult.key;
                            if (saveReportParams.NewReport)
                            {
                                Model.Dictation = dictationInfo;
                            }
                        }
                    }

                    // The study status is set only for non-addendum reports that saved
                    // successfully: approved (SV) after full validation, reported (SE) otherwise.
                    if (!TypedOrOnlineController.IsAddendum && reportEditResult.resultCode == ReportEditResultCode.OK)
                    {
                        if (isValidation)
                        {
                            // status in impax will get set to "SV" so that other clients request report status,
                            // grab finalized report from db and can update manual reports in fat client
                            ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Approved);
                        }
                        else
                        {
                            // status in impax will get set to "SE" so that other clients request report status,
                            // grab preliminary report from db and can update manual reports in fat client
                            ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Reported);
                        }
                    }
                    // Printing runs only after a successful save, never after a conflict or size
                    // error.
                    if (reportEditResult.resultCode == ReportEditResultCode.OK)
                    {
                        PrintReportAfterSave(saveReportParams);
                    }

                    // finalAddendumEdited turns the result into a failure and clears
                    // FullyValidated, even though the status was sent as validated.
                    if (reportEditResult.resultCode == ReportEditResultCode.finalAddendumEdited)
                    {
                        GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                            LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK);
                        PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
                        isValidation = false;
                        failed = true;
                    }

                    if (!ControllerRegistry.Instance.TextAreaController.RisThirdPartyDictation)
                    {
                        ControllerRegistry.Instance.StandardTextController.StandardTextControl.SetStandardTree(
                        ControllerRegistry.Instance.StandardTextController.StandardTextControl.CreateNodeInfo());
                        ControllerRegistry.Instance.StandardTextController.StandardTextControl.SetStandardTreeUser(
                        ControllerRegistry.Instance.StandardTextController.StandardTextControl.CreateNodeInfoUser());
                    }
                    if (saveReportParams.ReloadReportFromDatabase)
                    {
                        PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
                    }

                    Model.ClearEditStudyReportInfos();

                    // enable study status combo box
                    ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;

                    // Cycle to next Report as specified in user profile
                    Type applicationControllerType = ControllerRegistry.Instance.ApplicationController.GetType();
                    // The property is looked up by reflection because not every application
                    // controller type exposes HasItemsToCycle.
                    bool hasProperty = applicationControllerType.GetProperties().Where(property => property.Name == "HasItemsToCycle").Count() > 0;
                    bool hasStudiesToCycleTo = false;

                    if (hasProperty)
                    {
                        PropertyInfo propertyInfo = applicationControllerType.GetProperty("HasItemsToCycle");
                        hasStudiesToCycleTo = (bool)propertyInfo.GetValue(ControllerRegistry.Instance.ApplicationController, null);
                    }

                    if (EmbeddedReportingProfile.Instance.AutomaticCycleToNextReport)
                    {
                        if (hasStudiesToCycleTo)
                        {
                            // Only the timing of auto-navigation is logged here; the cycling
                            // itself is not started in this method.
                            ClientPerformanceLogger.TextAreaAutoNavigateToNextStudyBegin(new Timestamp());
                        }
                    }

                    // Interactive callers always get a null ReportInfo.
                    reportInfo = null;
                    return new SaveResult
                    {
                        Failed = failed,
                        FullyValidated = isValidation,
                        SizeExceededMax = sizeExceededMax
                    };
                }
            }
        }

        /// <summary>
        /// Prints the report after a report has been validated or saved.
        /// </summary>
        /// <param name="saveReportParams"></param>
        private void PrintReportAfterSave(SaveReportParams saveReportParams)
        {
            if (saveReportParams.SignDuringSave)
            {
                // With EOLPrintToDefault true printing is deferred, and with false the report
                // prints immediately.
                if (TypedOrOnlineController.IsPrintForValidation(saveReportParams))
                {
                    // auto validation
                    // Print the report, don't print right away if TaskData.Instance.RisParameters.EOLPrintToDefault == "APPROVED",
                    // - or - print immediately if TaskData.Instance.RisParameters.EOLPrintToDefault == "DEFAULT".
                    ControllerRegistry.Instance.ReportPrintController.Print(!TaskData.Instance.RisParameters.EOLPrintToDefault);
                }
                else
                {
                    // Universal merging:
                    // When we are merging an addendum and the new report status is final (i.e. finally validated),
                    // we need to clear the to-be-printed file name so that it will not print again later (even later on a different client).
                    if ( saveReportParams.IsAddendumMerging && saveReportParams.NewReportStatus == "AV" )
                    {
                        // Clearing the file name stops a finally validated merged addendum from
                        // printing again later, even on another client.
                        TypedOrOnlineController.ReportEditControl.ClearToBePrintedFileName();
                    }
                }
            }
            else
            {
                // auto save, only when this is no addendum
                if (Model.FinishReportingDialogModel.AutomaticallyPrintReportForSave && !TypedOrOnlineController.IsAddendum)
                {
                    // Print the report, don't print right away if TaskData.Instance.RisParameters.EOLPrintToDefault == "APPROVED",
                    // - or - print immediately if TaskData.Instance.RisParameters.EOLPrintToDefault == "DEFAULT".
                    ControllerRegistry.Instance.ReportPrintController.Print(!TaskData.Instance.RisParameters.EOLPrintToDefault);
                }
            }
        }

        /// <summary>
        /// Collect and return the map of settings for the background print task
        /// </summary>
        /// <param name="saveReportParams"></param>
        /// <returns></returns>
        private SendOnDemandSettings CollectSendOnDemandSettingsForBRS(SaveReportParams saveReportParams)
        {
            // Returns empty settings when no print condition matches.
            SendOnDemandSettings sendOnDemandSettings = new SendOnDemandSettings();
            if (saveReportParams.SignDuringSave)
            {
                if (TypedOrOnlineController.IsPrintForValidation(saveReportParams))
                {
                    // auto validation
                    // Collect on demand settings for background print.
                    // Don't print right away if TaskData.Instance.RisParameters.EOLPrintToDefault == "APPROVED",
                    // - or - print immediately if TaskData.Instance.RisParameters.EOLPrintToDefault == "DEFAULT".
                    sendOnDemandSettings = ControllerRegistry.Instance.ReportPrintController.CollectSendOnDemandValuesForBRS(!TaskData.Instance.RisParameters.EOLPrintToDefault);
                }
            }
            else
            {
                // auto save, only when this is no addendum
                if (Model.FinishReportingDialogModel.AutomaticallyPrintReportForSave && !TypedOrOnlineController.IsAddendum)
                {
                    // Collect on demand settings for background print.
                    // Don't print right away if TaskData.Instance.RisParameters.EOLPrintToDefault == "APPROVED",
                    // - or - print immediately if TaskData.Instance.RisParameters.EOLPrintToDefault == "DEFAULT".
                    sendOnDemandSettings = ControllerRegistry.Instance.ReportPrintController.CollectSendOnDemandValuesForBRS(!TaskData.Instance.RisParameters.EOLPrintToDefault);
                }
                else if ( TypedOrOnlineController.IsAddendum && 
                    Model.FinishReportingDialogModel.AutomaticallyPrintReportForValidation && 
                    saveReportParams.ValidationMode == ValidationMode.SignAndVerify )
                {
                    // Collect on demand settings for background print.
                    // Don't print right away if TaskData.Instance.RisParameters.EOLPrintToDefault == "APPROVED",
                    // - or - print immediately if TaskData.Instance.RisParameters.EOLPrintToDefault == "DEFAULT".
                    sendOnDemandSettings = ControllerRegistry.Instance.ReportPrintController.CollectSendOnDemandValuesForBRS(!TaskData.Instance.RisParameters.EOLPrintToDefault);
                }
            }
            // The to-be-printed file name is always cleared here, because printing is left to the
            // background service.
            TypedOrOnlineController.ReportEditControl.ClearToBePrintedFileName();
            return sendOnDemandSettings;
        }
    }
}
