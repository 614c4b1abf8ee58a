/*
 * Signs reports and addenda. Sign chooses a report status from the validation mode and the user's
 * right to fully validate. It then stops or finishes the edit and any dictation, and sends the
 * report and dictation in a single TaskData.EditReportAndDictation call. Its result code becomes a
 * SignResult, a study status or a dialog. SignAddendum either hands the addendum to the background
 * reporting service or saves it locally; on a local full sign it merges the addendum into the
 * parent report through two temporary files and saves the merged body. Both methods share Model,
 * TaskData.Instance and the context captured at construction, and both write begin and end
 * performance entries around their work.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Word;
using ZenlaDex.TextArea.Views;
using Interactive;
using ZenlaDex.LanguageResources;
namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using log4net;
    using ZenlaDex.Pacs.Instrumentation;
    using ZenlaDex.Pacs.Framework;
    using ReportingComponentInterfaces;

    /// <summary>
    /// This class controls the signing (the dictating is stopped) and validating of a report.
    /// </summary>
    public class ReportSigningController : AbstractEmbeddedReportingController
    {
        /// <summary>
        /// Used only by MergeExtendedAddendumInParentReport, to record the exception it swallows.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof (ReportSigningController));
        /// <summary>
        /// Captured once in the constructor. SaveReport reads its CurrentState to set NewReport,
        /// and SignAddendum reads RisParameters and AddendumController from it and sets its
        /// NextState.
        /// </summary>
        private readonly EmbeddedReportingContext context;

        /// <summary>
        /// Constructor
        /// </summary>
        public ReportSigningController()
        {
            context = EmbeddedReportingContext.Instance;
        }

        /// <summary>
        /// Sign a report
        /// </summary>
        /// <param name="validationMode"></param>
        /// <returns></returns>
        public SignResult Sign(ValidationMode validationMode)
        {
            // Foreground signing: passing false lets Sign suspend view updates and drive the edit
            // control.
            return Sign(validationMode, false);
        }

        /// <summary>
        /// Sign a report
        /// </summary>
        /// <param name="validationMode"></param>
        /// <param name="backgroundReporting"></param>
        /// <returns></returns>
        public SignResult Sign(ValidationMode validationMode, bool backgroundReporting)
        {
            // The begin entry is built only when performance logging is enabled. The description
            // falls back to fixed text when the study is not cached; a cached study yields
            // "modality=...;numberOfImagesInStudy=...;study_uid=..." from three cache attributes.
            if (ClientPerformanceLogger.IsEnabled())
            {
                string description = "Not available, study not in cache";
                GlobalStudyId globalStudyId = new GlobalStudyId();
                globalStudyId.StudyUid = TaskData.Instance.ShownStudyUid;

                if (PacsStudyCache.GetInstance().Contains(globalStudyId))
                {
                    PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                    description =
                        "modality=" + pacsStudy.Modality + ";" +
                        "numberOfImagesInStudy=" + pacsStudy.Attributes["study.num_images"] + ";" +
                        "study_uid=" + pacsStudy.Attributes["study.study_uid"];
                }

                ClientPerformanceLogger.TextAreaValidateReportBegin(new Timestamp(), description);
            }

            // The finally block runs on every exit, including the early NoAction returns and
            // exceptions, so the refresh and the status combo enable always happen.
            try
            {
                if (!backgroundReporting)
                {
                    // Only foreground signing touches the view; background reporting skips both
                    // this and the dictation display below.
                    View.UpdateUserInterface = false;

                    // All four conditions must hold: interactive POC dictation, an existing
                    // dictation key, an author other than the current physician, and a state that
                    // is not new or editable.
                    if (Model.UseInteractiveForCurrent && Model.CurrentDictationMode == DictationMode.POC &&
                        Model.DictationKey != 0 && Model.AuthorKey != Model.CurrentPhysicianKey &&
                        !(CurrentState is INewOrEditable))
                    {
                        // ----- Display the report and the dictation: is required for typed and online dictation, not for interactive dictation reports

                        // A start dictation is colling an EventAddendumDictationStart that will do calling refreshwithoutceck, the reportwindow will be updated
                        // A end dictation of online reporting is calling EventSignoffStop that doesn't call a refreshwitoutceck. the reportwindow will not be updated.
                        // If you want to have the same behaviour we do a displayDictation from the Model.
                        ControllerRegistry.Instance.ReportDisplayController.DisplayDictationFromModel();
                    }
                }


                // These locals are filled by the branches below and all go into
                // EditReportAndDictationParams. dictationInfo and reportOutOfSyncReason stay null
                // on the plain typed path, and risStatus stays null unless a dictation status was
                // read.
                ReportDetailsContainerReportBody rdcBody = null;
                DictationInfo dictationInfo = null;
                string reportOutOfSyncReason = null;
                string risStatus = null;
                ReportEditResult editResult;
                bool isFullySigned = false;

                string newReportStatus = null;

                // Full or Auto with the full-validation right gives "VL", Finalized and
                // isFullySigned. Full or Auto without that right, or any other mode, gives "PV"
                // and PartiallyValidated. For example, Auto for a user without the right ends as a
                // partial sign.
                if (validationMode == ValidationMode.Full || validationMode == ValidationMode.Auto)
                {
                    if (AuthorizationManager.Instance.FullyValidateAllowed())
                    {
                        // With a mandatory abnormal flag and none selected, the method returns
                        // NoAction before any model value has changed; the finally block still
                        // refreshes and re-enables the combo.
                        if (PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Mandatory &&
                            string.IsNullOrEmpty(View.SelectedAbnormalFlagValue))
                        {
                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                               LR.GetString("LR_ABNORMAL_FLAG_WARNING"), LR.GetString("LR_SIGN_OFF"),
                                               GenericDialog.GenericDialogButtons.OK);
                            return SignResult.NoAction;
                        }

                        // isFullySigned later selects the validated watermark, is passed to
                        // FinishDictation and chooses the Approved study status.
                        newReportStatus = "VL";
                        isFullySigned = true;
                        Model.ReportStatus = ReportStatusCode.Finalized;
                        // if validated fully it cannot be a preliminary report anymore
                        Model.IsPreliminary = false;
                    }
                    else
                    {
                        // Signed can only be done in combination with a valid dictation key
                        newReportStatus = "PV";
                        Model.ReportStatus = ReportStatusCode.PartiallyValidated;
                    }
                }
                else
                {
                    newReportStatus = "PV";
                    Model.ReportStatus = ReportStatusCode.PartiallyValidated;
                }

                if (!backgroundReporting)
                {
                    // Runs after the status is set on the model and before the status line is
                    // inserted; background signing skips it.
                    TypedOrOnlineController.ReportEditControl.EditReport();
                }

                // In most cases the watermark is removed during preview. There are also cases where the user directly goes to the sign & validate dialog. In such a case the watermark will have to be removed.
                if (TaskData.Instance.RisParameters.UseWatermark)
                {
                    // Only a full sign changes the watermark; a partial sign leaves it as it is.
                    if (isFullySigned)
                    {
                        ControllerRegistry.Instance.PreliminaryAndWatermarkController.ChangeWatermark(
                            (int) WatermarkIndexes.WatermarkValidated);
                    }
                }

                // newReportStatus is always "VL" or "PV" at this point, since every branch above
                // that continues sets it.
                ControllerRegistry.Instance.StatusTableController.InsertStatusLineAndTable(newReportStatus);
                TypedOrOnlineController.UpdateAbnormalFlagIfChanged();
                // Auto texts are refreshed after the status line and abnormal flag update, using
                // the current patient and report keys.
                TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(Model.PatientKey, Model.ReportKey);

                if (Model.UseInteractiveForCurrent && Model.CurrentDictationMode == DictationMode.POC)
                {
                    // ----- The report is dictated interactive: The dictation body must be set to an empty string and dictation
                    // ----- must be marked as 'forcedDone'. Also a flag must be set that marks the report as 'out of sync', as
                    // ----- to make sure the dictation is removed from the file system upon saving.

                    dictationInfo = Model.Dictation;

                    // With a dictation key, FinishDictation fills rdcBody and the dictation bodies
                    // by ref. The dictation's RIS status is kept for the unlock in the
                    // size-exceeded case.
                    if (Model.DictationKey != 0)
                    {
                        TypedOrOnlineController.InitializeExistingDictation(false);
                        TypedOrOnlineController.IAReportEditControl.FinishDictation(true, false, isFullySigned, ref dictationInfo.DictationBodies,
                                                                          ref rdcBody, false);
                        risStatus = Model.Dictation.RisStatus;
                    }
                    else
                    {
                        // Without a dictation key there is nothing to finish: the report is marked
                        // "OUTOFSYNC" and the body comes from StopReport, while dictationInfo
                        // still holds Model.Dictation.
                        reportOutOfSyncReason = "OUTOFSYNC";
                        rdcBody = TypedOrOnlineController.ReportEditControl.StopReport(true, false);
                    }
                }
                else if (Model.DictationKey != 0 && Model.Dictation.DictationBodies != null && Model.Dictation.DictationBodies.Length == 3)
                {
                    // ----- The report has been dictated in an external way so we are out of sync, BUT all three voice bodies are there so we
                    // ----- can safely send it back to the server.

                    dictationInfo = new DictationInfo();
                    // Only mode, key, priority, version and server root are set on this new
                    // DictationInfo; the branch is taken only when exactly three dictation bodies
                    // exist.
                    dictationInfo.DictationMode = Model.CurrentDictationMode;
                    dictationInfo.DictationKey = Model.DictationKey;
                    dictationInfo.DictationPriority = Model.Dictation.DictationPriority;
                    dictationInfo.SpeechMagicVersion = FacadeInteractive.Instance().SpeechMagicVersion;
                    dictationInfo.SpeechMagicServer = ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                    reportOutOfSyncReason = "OUTOFSYNC";

                    // The body comes from StopReport as on the default path, but risStatus is
                    // captured so the size-exceeded branch can unlock the dictation with it.
                    rdcBody = TypedOrOnlineController.ReportEditControl.StopReport(true, false);
                    risStatus = Model.Dictation.RisStatus;
                }
                else
                {
                    // Default path, for example a typed report or a dictation without three
                    // bodies: only the report body is sent, with no dictation info and no
                    // out-of-sync reason.
                    rdcBody = TypedOrOnlineController.ReportEditControl.StopReport(true, false);
                }

                EditReportAndDictationParams editReportAndDictationParams =
                    new EditReportAndDictationParams(Model.ReportKey, newReportStatus, Model.ReviewerKey, rdcBody,
                                                     dictationInfo, reportOutOfSyncReason,
                                                     Model.LastChangeDateTime, Model.IsPreliminary, Model.SignOffDictationPutToOutOfSync);
                // Set after construction, so the selected abnormal flag value is sent even when it
                // is empty.
                editReportAndDictationParams.AbnormalFlagCode = View.SelectedAbnormalFlagValue;

                // One call saves the report and the dictation together; its resultCode alone
                // decides the outcome below.
                editResult = TaskData.Instance.EditReportAndDictation(editReportAndDictationParams);

                // Mirrors the begin entry and is written after the save whatever its result, but
                // not when an exception leaves the try block.
                if (ClientPerformanceLogger.IsEnabled())
                {
                    string description = "Not available, study not in cache";
                    GlobalStudyId globalStudyId = new GlobalStudyId();
                    globalStudyId.StudyUid = TaskData.Instance.ShownStudyUid;

                    if (PacsStudyCache.GetInstance().Contains(globalStudyId))
                    {
                        PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                        description =
                            "modality=" + pacsStudy.Modality + ";" +
                            "numberOfImagesInStudy=" + pacsStudy.Attributes["study.num_images"] + ";" +
                            "study_uid=" + pacsStudy.Attributes["study.study_uid"];
                    }

                    ClientPerformanceLogger.TextAreaValidateReportEnd(new Timestamp(), description);
                }

                // The study status is set only on a successful save: approved for a full sign,
                // reported (partially validated) otherwise.
                if (editResult.resultCode == ReportEditResultCode.OK)
                {
                    // Full sign sets the study status to Approved and returns Validated; otherwise
                    // the study becomes Reported and the result is PartialyValidated.
                    if (isFullySigned)
                    {
                        ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Approved);
                        return SignResult.Validated;
                    }
                    ControllerRegistry.Instance.StudyStatusController.SetStudyStatusInImpax(PacsStudyStatus.Reported);
                    return SignResult.PartialyValidated;
                }
                // ReportWasChanged means the report changed elsewhere; the user is warned and nothing
                // further happens.
                if (editResult.resultCode == ReportEditResultCode.ReportWasChanged)
                {
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                       LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"),
                                       GenericDialog.GenericDialogButtons.OK);
                    return SignResult.NoAction;
                }

                if (editResult.resultCode == ReportEditResultCode.ReportSizeExceededLimitation)
                {
                    // Dictation and exams are unlocked only for a non-typed dictation with a key,
                    // passing the RIS status captured earlier (null on the default path). The
                    // report itself is unlocked in every size-exceeded case.
                    if (Model.DictationKey != 0 && Model.Dictation.DictationMode != DictationMode.Typed)
                    {
                        ControllerRegistry.Instance.LockingController.UnlockDictationAndExams(Model.Dictation.DictationKey, risStatus);
                    }

                    PostStudyModel.TaskData.UnlockReport(Model.ReportKey);
                    // The limit is appended to the message: a BlobBufferSizeMax of 10 shows
                    // "<message> ( 10 MB )".
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                       string.Format("{0} ( {1} MB )", LR.GetString("LR_REPORT_SIZE_EXCEEDED_ERROR"),
                                                     TaskData.Instance.RisServerParameters.BlobBufferSizeMax),
                                       LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK);
                    return SignResult.NoAction;
                }
                // Any other result code ends with NoAction and no message.
                return SignResult.NoAction;
            }
            finally
            {
                // #11752: no force refresh of report and dictation when reviewing a worklist
                if (!AreWeCyclingTheSignoffList())
                {
                    // The forced refresh is skipped while a sign-off work list is being cycled,
                    // that is when the work list item is set and is not a PacsStudy.
                    PostStudyModel.TaskData.ForceRefreshOfShownReportInfo();
                }
                // The status combo is re-enabled on every exit from Sign.
                ViewRegistry.Instance.StudyView.ComboStudyStatus.Enabled = true;
            }
        }

        /// <summary>
        /// Sign an Addendum
        /// </summary>
        public void SignAddendum(AbstractApplicationEvent @event)
        {
            // The study id comes from ShownStudyInfo and is reused for both the begin and the end
            // performance entries.
            GlobalStudyId globalStudyId = new GlobalStudyId();
            globalStudyId.StudyUid = TaskData.Instance.ShownStudyInfo.ID.IdText;


            // Unlike Sign, the begin entry is written without checking whether performance logging
            // is enabled.
            using (Timestamp timestampStart = new Timestamp())
            {
                string description = "Not available, study not in cache";
                if (PacsStudyCache.GetInstance().Contains(globalStudyId))
                {
                    PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                    description =
                        "modality=" + pacsStudy.Modality + ";" +
                        "numberOfImagesInStudy=" + pacsStudy.Attributes["study.num_images"] + ";" +
                        "study_uid=" + pacsStudy.Attributes["study.study_uid"];
                }

                ClientPerformanceLogger.TextAreaValidateReportBegin(timestampStart, description);
            }

            // Without the validation right the method returns at once; the begin entry has been
            // written, but no end entry is.
            if (!AuthorizationManager.Instance.ValidationAllowed())
            {
                return;
            }

            // for signing addendum unprotect
            ReportingComponentResolver.ImpaxSpecific.UnprotectDocumentForEdit(TaskData.Instance.RisParameters.ProtectDocument);

            // This default result is what the final cycling check reads when no local save runs:
            // background service, out of sync, or empty content.
            SaveResult saveResult = new SaveResult();

            // The mode is derived from the triggering event, then normalized further down.
            ValidationMode validationMode = TypedOrOnlineController.GetReportValidationMode(@event);

            // The abnormal flag block applies only to users allowed to fully validate; a partial
            // sign is never stopped by it.
            if (validationMode == ValidationMode.Full || validationMode == ValidationMode.Auto)
            {
                // check for abnormal flag warning
                if (AuthorizationManager.Instance.FullyValidateAllowed() &&
                    PostStudyModel.AbnormalFlagMode == AbnormalFlagMode.Mandatory &&
                    string.IsNullOrEmpty(View.SelectedAbnormalFlagValue))
                {
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                       LR.GetString("LR_ABNORMAL_FLAG_WARNING"), LR.GetString("LR_SIGN_OFF"),
                                       GenericDialog.GenericDialogButtons.OK);
                    return;
                }
            }

            // Auto texts are refreshed only when the abnormal flag actually changed.
            if (ControllerRegistry.Instance.TypedOrOnlineController.UpdateAbnormalFlagIfChanged())
            {
                ControllerRegistry.Instance.TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(
                    ControllerRegistry.Instance.TypedOrOnlineController.Model.PatientKey,
                    ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportKey);
            }

            // Background path: Full or Auto with the right becomes Full, and everything else
            // becomes Partial, so Auto never reaches the service.
            if (ControllerRegistry.Instance.BackgroundServiceClientController.UseBackgroundReportingService)
            {
                validationMode = IsFullSignAllowed(validationMode) ? ValidationMode.Full : ValidationMode.Partial;

                // New or DecisionPending Report
                if (CurrentState is INewOrEditable)
                {
                    // After normalization the status is "PV" for Partial and "VL" for Full; for
                    // example, Auto with the right gives "VL".
                    string newReportStatus = validationMode == ValidationMode.Partial ? "PV" : "VL";
                    // when CHAT ReportStatus will not be set to PV as the signing.xml is already updated before so we ignore this. See #13471
                    SaveReportParams saveReportParams = new SaveReportParams()
                        {
                            SignDuringSave = false, NewReport = CurrentState is NewTypedReportState || CurrentState is NewTypedAddendumState,
                            UnsignDuringSave = false,
                            ValidationMode = validationMode,
                            IsAddendum = true,
                            NewReportStatus = newReportStatus
                        };
                    // The abnormal flag is forwarded only when abnormal flags are not disabled.
                    if (PostStudyModel.AbnormalFlagMode != AbnormalFlagMode.Disabled)
                    {
                        saveReportParams.AbnormalFlagCode = ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                    }
                    // New or editable states go through the save-parameters overload; other states
                    // pass the shown report info, which had the flag written into it above.
                    ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(saveReportParams, validationMode);
                }
                else
                {
                    if (PostStudyModel.AbnormalFlagMode != AbnormalFlagMode.Disabled)
                    {
                        TaskData.Instance.ShownReportInfo.AbnormalFlagCode =
                            ViewRegistry.Instance.EmbeddedReportingView.SelectedAbnormalFlagValue;
                    }

                    ControllerRegistry.Instance.BackgroundServiceClientController.ProcessByBRS(validationMode, null, TaskData.Instance.ShownReportInfo);
                }
            }
            else
            {
                // The local save runs only when the report is not out of sync with the interactive
                // dictation and the empty-report confirmation has not already been shown;
                // otherwise nothing is saved.
                if (!ControllerRegistry.Instance.PhilipsController.IsOutOfSyncWithInteractive(@event) &&
                    !TypedOrOnlineController.ConfirmationEmptyReportShown)
                {
                    // Check if report has any content at all - if not -> Cancel
                    if (TypedOrOnlineController.CheckContent())
                    {
                        // Same normalization as on the background path: Full or Auto with the
                        // right becomes Full, anything else becomes Partial.
                        validationMode = IsFullSignAllowed(validationMode) ? ValidationMode.Full : ValidationMode.Partial;

                        // The extended addendum is put into edit before the status table and auto
                        // texts are applied to it.
                        TypedOrOnlineController.ReportEditControl.EditExtendedAddendum();

                        // Hide status line and add Note date - see #TA8463, don't hide if prelim addendum
                        if (validationMode == ValidationMode.Full ||
                            (context.RisParameters.StatusLineNeed == InsertStatusLine.Always &&
                             validationMode != ValidationMode.Partial))
                        {
                            // The status table is inserted as for a new, signed-during-save
                            // report.
                            InsertStatusTableForSignReportParams
                                insertStatusTableForSignReportParams = new InsertStatusTableForSignReportParams()
                                    {
                                        NewReport = true, SignDuringSave = true, UnsignDuringSave = false,
                                        ValidationMode = validationMode
                                    };
                            ControllerRegistry.Instance.StatusTableController.InsertStatusTableForSignReport(
                                insertStatusTableForSignReportParams);
                        }

                        // Auto texts are refreshed after the status table insert, with the current
                        // patient and report keys.
                        TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(TypedOrOnlineController.Model.PatientKey, TypedOrOnlineController.Model.ReportKey);

                        // Add body if full sign and not resuming an interactive addendum
                        ReportDetailsContainerReportBody rdcReportBody = null;
                        // A body is fetched only for a full sign outside POC dictation when the
                        // report has not changed since LastChangeDateTime. Otherwise null is
                        // passed, and the save result's body later serves as merge input.
                        if (validationMode == ValidationMode.Full &&
                            Model.CurrentDictationMode != DictationMode.POC &&
                            !TaskData.Instance.ReportWasChanged(Model.ReportKey, Model.LastChangeDateTime))
                        {
                            rdcReportBody = TypedOrOnlineController.ReportEditControl.GetReportBody(true, true);
                        }

                        // Partial saves with "PV" and reloads; Full saves with "DL" and no reload.
                        saveResult = SaveExtendedAddendumOnSign(rdcReportBody, validationMode);

                        // The size dialog is shown here, but whether to continue depends only on
                        // saveResult.Failed.
                        if (saveResult.SizeExceededMax)
                        {
                            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm,
                                               string.Format(
                                                   "{0} ( {1} MB )",
                                                   LR.GetString("LR_REPORT_SIZE_EXCEEDED_ERROR"),
                                                   TaskData.Instance.RisServerParameters.BlobBufferSizeMax
                                                   ),
                                               LR.GetString("LR_ERROR"),
                                               GenericDialog.GenericDialogButtons.OK);
                        }

                        // After a successful save the report and exams are unlocked. Full then
                        // merges into the parent report, while Partial switches to the addendum
                        // view state.
                        if (!saveResult.Failed)
                        {
                            // Unlock report and exams
                            ControllerRegistry.Instance.LockingController.UnlockReportAndAssociatedExamsForAddendum();

                            // Merging the modified extended addendum with the original report if we make a full sign (saveResult.OK == true)
                            if (validationMode == ValidationMode.Full)
                            {
                                // first concatenate extended addendum with the parent report
                                ReportDetailsContainerReportBody mergedReport =
                                    MergeExtendedAddendumInParentReport(rdcReportBody ??
                                                                        saveResult.
                                                                            ReportDetailsContainerReportBody);
                                // save the merged report
                                saveResult = mergedReport != null ? SaveMergedReportOnFullSign(mergedReport) : saveResult;
                                // setting the controller state depending on saveResult.OK == true
                                // and additionally setting a a flag
                                // which is evaluated by the methode
                                // BookmarkAddendum, which will be invoked
                                // most probably 
                                // after the EventSignoffStop has been returned by the SignoffDialog
                                if (mergedReport != null && !saveResult.SizeExceededMax)
                                {
                                    // The state changes only when a merged body existed, the
                                    // merged save did not exceed the size limit and it reports
                                    // FullyValidated. If the merge returned null, saveResult keeps
                                    // the addendum save's result.
                                    if (saveResult.FullyValidated)
                                    {
                                        // The controller first returns to the original report,
                                        // then the flyweight validated-report view is set as the
                                        // next state.
                                        context.AddendumController.ReturnFromExtendedAddendum2OriginalReport();
                                        context.CurrentState.NextState = FlyweightStateFactory<ViewValidatedReportState>.GetFlyweight(context);
                                    }
                                }
                            }
                            else
                            {
                                // A partial sign leaves the controller in a new addendum view
                                // state.
                                CurrentState = new ViewAddendumState(context);
                            }
                        }
                    }
                    else
                    {
                        // Always enable Events, see TA7187 [NB this only applies to SpeechMikeEvents as these are identified by '@event.DeviceOrigin == DeviceOriginEnum.SpeechMike'], should always work
                        ControllerRegistry.Instance.AddendumController.IgnoreSpeechMikeEvents = false;
                    }
                }
            }

            // Written after every path that passed the authorization check, again without checking
            // whether logging is enabled.
            using (Timestamp timestampStop = new Timestamp())
            {
                string description = "Not available, study not in cache";
                if (PacsStudyCache.GetInstance().Contains(globalStudyId))
                {
                    PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);
                    description =
                        "modality=" + pacsStudy.Modality + ";" +
                        "numberOfImagesInStudy=" + pacsStudy.Attributes["study.num_images"] + ";" +
                        "study_uid=" + pacsStudy.Attributes["study.study_uid"];
                }

                ClientPerformanceLogger.TextAreaValidateReportEnd(timestampStop, description);
            }

            // Same test as AreWeCyclingTheSignoffList: in a sign-off work list, any outcome except
            // a failed save moves on to the next report.
            if (Model.WorkListItem != null && !(Model.WorkListItem is PacsStudy) && !saveResult.Failed)
            {
                TypedOrOnlineController.CallCycleNextReport();
            }
        }

        private bool AreWeCyclingTheSignoffList()
        {
            // True only when a work list item is set and it is not a PacsStudy.
            return Model.WorkListItem != null && !(Model.WorkListItem is PacsStudy);
        }

        /// <summary>
        /// Never signs during save. Only Partial counts as preliminary, so any other mode, Auto
        /// included, saves as "DL" without a reload.
        /// </summary>
        internal SaveResult SaveExtendedAddendumOnSign(ReportDetailsContainerReportBody reportBody,
                                                        ValidationMode reportValidationMode)
        {
            // Example: ValidationMode.Partial gives isPreliminary true, status "PV" and a reload;
            // ValidationMode.Full gives false, status "DL" and no reload.
            bool isPreliminary = (reportValidationMode == ValidationMode.Partial);
            bool reloadReportFromDatabase = (isPreliminary);
            return SaveReport(reportBody, reportValidationMode,
                              isPreliminary ? "PV" : "DL", false, reloadReportFromDatabase, false);
        }

        /// <summary>
        /// Wraps the body, which may be null, in a new container. NewReport is true only while the
        /// context is in NewTypedAddendumState. After the save, whatever body the params then hold
        /// is copied into the result.
        /// </summary>
        private SaveResult SaveReport(ReportDetailsContainerReportBody reportBody, ValidationMode reportValidationMode,
                                       string newReportStatus,
                                       bool doSignOnSave, bool reloadReportFromDatabase, bool isAddendumMerging)
        {
            ReportDetailsContainer reportDetailsContainer = new ReportDetailsContainer();
            reportDetailsContainer.ReportBody = reportBody;
            SaveReportParams saveReportParams = new SaveReportParams()
                {
                    NewReport = (context.CurrentState is NewTypedAddendumState),
                    SignDuringSave = doSignOnSave,
                    UnsignDuringSave = false,
                    ValidationMode = reportValidationMode,
                    ReportDetailsContainer = reportDetailsContainer,
                    IsAddendum = true,
                    ReloadReportFromDatabase = reloadReportFromDatabase,
                    NewReportStatus = newReportStatus,
                    IsAddendumMerging = isAddendumMerging
                };
            SaveResult saveResult = ControllerRegistry.Instance.ReportSaveController.SaveReport(saveReportParams);
            saveResult.ReportDetailsContainerReportBody = saveReportParams.ReportDetailsContainer.ReportBody;
            return saveResult;
        }

        internal bool IsFullSignAllowed(ValidationMode validationMode)
        {
            // Auto with the full-validation right gives true; Partial gives false whatever the
            // rights.
            return ((validationMode == ValidationMode.Full) ||
                    (validationMode == ValidationMode.Auto)) &&
                   (AuthorizationManager.Instance.FullyValidateAllowed());
        }

        internal SaveResult SaveMergedReportOnFullSign(ReportDetailsContainerReportBody reportBody)
        {
            // The merged save is the only caller that signs during save; it uses status "AV",
            // reloads from the database and flags the save as a merge.
            return SaveReport(reportBody, ValidationMode.Full, "AV", true, true, true);
        }

        /// <summary>
        /// Opens the original report file Word and concatenates the extended addendum
        /// after the current Report.
        /// </summary>
        /// <param name="addendumBody">The extended addendum body.</param>
        /// <returns>The body of the merged report</returns>
        internal ReportDetailsContainerReportBody MergeExtendedAddendumInParentReport(
            ReportDetailsContainerReportBody addendumBody)
        {
            // Stays null if any step below throws, and the exception is logged, not rethrown.
            ReportDetailsContainerReportBody mergedBody = null;

            // Two distinct names from fresh GUIDs under the RIS temp path, one for the addendum
            // and one for the parent.
            string tempAddendumWordFileName = CreateNewUniqueTempWordFileName();
            string tempParentWordFileName = CreateNewUniqueTempWordFileName();

            try
            {
                // preparation of saving the temporary word file locally
                WordReportControl.SaveFileToTempFolder(tempAddendumWordFileName, addendumBody.format,
                    addendumBody.Value);

                // first opening the parent report, because it can be that we have maximized the extended addendum
                // and because the usercontrol Document doesn't know anything about the parent report
                // But the TaskData knows which report is shown
                bool isShownReportBodyFilledWith = TaskData.Instance.ShownReportInfo != null &&
                        TaskData.Instance.ShownReportInfo.OriginalReportDetails != null;

                // The parent body comes from the shown report's original details when present,
                // else from Model.OriginalReportInfo.
                string reportBodyValue;
                ReportBodyFormat reportBodyFormat;
                
                if (isShownReportBodyFilledWith)
                {
                    reportBodyValue = TaskData.Instance.ShownReportInfo.OriginalReportDetails.ReportBody.Value;
                    reportBodyFormat = TaskData.Instance.ShownReportInfo.OriginalReportDetails.ReportBody.format;
                } else
                {
                    reportBodyValue = Model.OriginalReportInfo.ReportBody.Value;
                    reportBodyFormat = Model.OriginalReportInfo.ReportBody.format;
                }

                // MergeAddendum gets the storage format ("RTF" or "DOC") and the InsertAddendum
                // setting as strings. The merged result is then read back from the parent file.
                WordReportControl.SaveFileToTempFolder(tempParentWordFileName, reportBodyFormat,
                    reportBodyValue);

                ReportingComponentResolver.BasicReporting.MergeAddendum(
                        (EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF
                                    ? ReportBodyFormat.RTF
                                    : ReportBodyFormat.DOC).ToString(),
                        TaskData.Instance.RisParameters.InsertAddendum.ToString(), tempAddendumWordFileName,
                        tempParentWordFileName);

                // When no original report info exists, one is created with the parent's format so
                // the read below has a body to fill.
                if (Model.OriginalReportInfo == null)
                {
                    Model.OriginalReportInfo = new ReportInfo {ReportBody = new ReportDetailsContainerReportBody()};
                    Model.OriginalReportInfo.ReportBody.format = reportBodyFormat;
                }

                // read the new value from the file
                using (FileStream fileStream = new FileStream(tempParentWordFileName, FileMode.Open))
                {
                    // The whole file is read into a buffer of its length. RTF storage keeps it as
                    // UTF-8 text; otherwise the bytes are stored as Base64.
                    byte[] binData = new byte[fileStream.Length];
                    fileStream.Read(binData, 0, (int) fileStream.Length);

                    Model.OriginalReportInfo.ReportBody.Value = EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF
                                                                    ? Encoding.UTF8.GetString(binData)
                                                                    : Convert.ToBase64String(binData);
                }

                // mergedBody is the same object as Model.OriginalReportInfo.ReportBody, so setting
                // its format also changes the model; non-RTF storage becomes WordCompressedB64.
                mergedBody = Model.OriginalReportInfo.ReportBody;
                mergedBody.format = EmbeddedReportingContext.Instance.EmbeddedReportingModel.StorageFormatIsRTF
                                        ? ReportBodyFormat.RTF
                                        : ReportBodyFormat.WordCompressedB64;

                // The merged value is copied into Model.Report and, when used, into the shown
                // report's original details, so both hold the merged content.
                Model.Report.Value = Model.OriginalReportInfo.ReportBody.Value;

                if (isShownReportBodyFilledWith)
                {
                    TaskData.Instance.ShownReportInfo.OriginalReportDetails.ReportBody.Value = Model.OriginalReportInfo.ReportBody.Value;
                }
                
                // The merged parent file becomes the file to print, and neither temp file is
                // deleted in this method.
                TypedOrOnlineController.ReportEditControl.SetToBePrintedFileName(tempParentWordFileName);
            }
            catch (Exception exc)
            {
                // Any failure during the merge is logged and swallowed, so the method then returns
                // null and the caller does not save a merged report.
                log.Error(MethodBase.GetCurrentMethod().Name, exc);
            }
            return mergedBody;
        }

        private string CreateNewUniqueTempWordFileName()
        {
            // Names look like "<guid>.doc" under TempPath; the extension is ".doc" even when
            // storage is RTF.
            return Path.Combine(TaskData.Instance.RisParameters.TempPath, String.Format("{0}.doc", Guid.NewGuid()));
        }
    }
}
