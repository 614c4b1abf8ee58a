/*
 * Lets the user change a report's template, type, reviewer, priority, typist, exams and dictation
 * mode, and saves the changes. ChangeReportOptions locks report and exams through
 * LockingController and shows the options dialog while IsReportOptionsDialogOpen is set. It then
 * either unlocks or calls ChangeOptions. ChangeOptions copies the dialog model into the shared
 * Model, builds a ReportDetailsContainer, releases the lock and saves the properties. On success
 * it also re-saves the body and dictation, updates study statuses and refreshes the shown report
 * info.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;
using ZenlaDex.Framework;
using System.Windows.Forms;

namespace ZenlaDex.TextArea
{
    public class ReportingOptionsController : AbstractEmbeddedReportingController
    {
        /// <summary>
        /// LockingController.UnlockDictationOrReportAndExams reads this to decide whether to unlock
        /// the report and exams. It is true only while ShowDialog runs.
        /// </summary>
        public bool IsReportOptionsDialogOpen { get; set; }

        /// <summary>
        /// Does nothing without a ReportEditControl. With openReportOptionsDialog false the dialog
        /// is skipped: dialogResult stays Default and the options are applied straight from the
        /// freshly initialized dialog model.
        /// </summary>
        public void ChangeReportOptions(bool openReportOptionsDialog)
        {
            if (TypedOrOnlineController.ReportEditControl != null)
            {
                Boolean lockedForReport = ControllerRegistry.Instance.LockingController.SetReportAndExamsoLetterBusy();

                if (lockedForReport)
                {
                    // The protection form is hidden while the dialog is up and restored by
                    // ManageProtectionForm afterwards, whatever the dialog returned.
                    TypedOrOnlineController.ReportEditControl.HideProtectionForm();

                    var reportOptionsDialogController = ControllerRegistry.Instance.ReportOptionsDialogController;
                    // The second argument tells the dialog controller whether the current state is
                    // an addendum state.
                    reportOptionsDialogController.Initialize(true, CurrentState is AddendumBaseState);

                    ReportOptionsDialogResult dialogResult = ReportOptionsDialogResult.Default;

                    if (openReportOptionsDialog)
                    {
                        IsReportOptionsDialogOpen = true;
                        dialogResult = reportOptionsDialogController.ShowDialog();
                    }

                    // Cleared even when the dialog was not shown.
                    IsReportOptionsDialogOpen = false;

                    TypedOrOnlineController.ReportEditControl.ManageProtectionForm();
                    // Options are applied for Ok, or for Default when no dialog was opened. Any
                    // other result, including Default from an opened dialog, only releases the
                    // lock. ChangeOptions releases the lock itself, so every path that locked also
                    // unlocks.
                    if (dialogResult == ReportOptionsDialogResult.Ok)
                    {
                        ChangeOptions(reportOptionsDialogController);
                        return;
                    }
                    if (dialogResult == ReportOptionsDialogResult.Default && !openReportOptionsDialog)
                    {
                        ChangeOptions(reportOptionsDialogController);
                        return;
                    }
                    ControllerRegistry.Instance.LockingController.UnlockReportAndExams();
                }
                else
                {
                    // The lock failed, so nothing needs unlocking. Only the shown report info is
                    // refreshed.
                    TaskData.Instance.ForceRefreshOfShownReportInfo();
                }
            }
        }

        private void ChangeOptions(EmbeddedReporting.ReportOptionsDialog.ReportOptionsDialogController reportOptionsDialogController)
        {
            // Lets pending window messages be handled before the server calls that follow.
            Application.DoEvents();
            // For an interactive dictation that already exists, the dictation is first redisplayed
            // from the model when its author is not the current physician. It is then
            // re-initialized.
            if (Model.UseInteractiveForCurrent && Model.CurrentDictationMode == DictationMode.Interactive && Model.DictationKey != 0)
            {
                if (Model.AuthorKey != Model.CurrentPhysicianKey)
                {
                    ControllerRegistry.Instance.ReportDisplayController.DisplayDictationFromModel();
                }

                TypedOrOnlineController.InitializeExistingDictation(false);
            }

            Model.TemplateKey = reportOptionsDialogController.ReportOptionsDialogModel.ReportTemplate;
            Model.TemplateName = reportOptionsDialogController.ReportOptionsDialogModel.ReportTemplateCode;
            // In an addendum the report type is kept, not taken from the dialog.
            if (!(CurrentState is AddendumBaseState))
            {
                Model.ReportTypeKey = reportOptionsDialogController.ReportOptionsDialogModel.ReportType;
            }
            Model.ReviewerKey = reportOptionsDialogController.ReportOptionsDialogModel.ReportReviewerKey;

            TypedOrOnlineController.CheckSameAuthorDoneByAndSameReviewerBillingDoc(reportOptionsDialogController.ReportOptionsDialogModel.StudyReportInfos, true);
            Model.DictationPriority = reportOptionsDialogController.ReportOptionsDialogModel.DictationPriority;
            Model.Typist = reportOptionsDialogController.ReportOptionsDialogModel.Typist;
            if (Model.Dictation != null)
            {
                Model.Dictation.DictationPriority = reportOptionsDialogController.ReportOptionsDialogModel.DictationPriority;
            }

            // Author and reviewer are each sent as a single IdType with domain "KEY" holding the
            // model's numeric key as text.
            ReportDetailsContainer editReportProperties = new ReportDetailsContainer();
            editReportProperties.ReportAuthor = new PersonInfoType[1];
            editReportProperties.ReportAuthor[0] = new PersonInfoType();
            editReportProperties.ReportAuthor[0].OtherIds = new IdType[1];
            editReportProperties.ReportAuthor[0].OtherIds[0] = new IdType();
            editReportProperties.ReportAuthor[0].OtherIds[0].IdDomain = "KEY";
            editReportProperties.ReportAuthor[0].OtherIds[0].IdText = Model.AuthorKey.ToString();
            editReportProperties.ReportResponsible = new PersonInfoType[1];
            editReportProperties.ReportResponsible[0] = new PersonInfoType();
            editReportProperties.ReportResponsible[0].OtherIds = new IdType[1];
            editReportProperties.ReportResponsible[0].OtherIds[0] = new IdType();
            editReportProperties.ReportResponsible[0].OtherIds[0].IdDomain = "KEY";
            editReportProperties.ReportResponsible[0].OtherIds[0].IdText = Model.ReviewerKey.ToString();
            editReportProperties.Template = new ReportTemplate();
            editReportProperties.Template.ReportTemplateRef = Model.TemplateKey;
            editReportProperties.TemplateType = new ReportTemplateType();
            editReportProperties.TemplateType.ReportTemplateTypeRef = Model.ReportTypeKey;
            editReportProperties.DictationMode = reportOptionsDialogController.ReportOptionsDialogModel.DictationMode;

            // Dictation details are attached only for interactive dictation with a loaded
            // dictation.
            if (Model.UseInteractiveForCurrent && Model.CurrentDictationMode == DictationMode.Interactive && Model.Dictation != null)
            {
                editReportProperties.DictationDetails = new DictationInfo();
                editReportProperties.DictationDetails.DictationKey = Model.DictationKey;
                editReportProperties.DictationDetails.DictationMode = Model.Dictation.DictationMode;
            }

            int reportKey = Model.ReportKey;
            int[] examKeys = reportOptionsDialogController.ReportOptionsDialogModel.EditReportExamKeys;

            // The array has the same length as the request list, and entries are copied in order.
            // Entries without a StudyUID are still copied; they just skip the cache clear.
            Model.EditStudyReportInfo = new StudyReportInfo[reportOptionsDialogController.ReportOptionsDialogModel.StudyReportInfosForRequest.Length];
            int index = 0;
            foreach (StudyReportInfo studyReportInfo in reportOptionsDialogController.ReportOptionsDialogModel.StudyReportInfosForRequest)
            {
                if (studyReportInfo.StudyUID != null)
                {
                    // Verwijder gecachte (includes current) report info van studies.
                    PostStudyModel.TaskData.ClearCacheOfReportInfoForStudy(studyReportInfo.StudyUID);

                }
                Model.EditStudyReportInfo[index++] = studyReportInfo;
            }

            ControllerRegistry.Instance.ClaimOrUnclaimStudiesController.ClaimForReporting();

            // Releases the lock taken in ChangeReportOptions. This happens before the properties
            // edit, so the lock is gone whether or not the edit succeeds.
            PostStudyModel.TaskData.UnLockReportAndExams(new[] { Model.ReportKey.ToString() });

            ReportEditResult reportEditResult = PostStudyModel.TaskData.EditReportProperties(reportKey, examKeys, editReportProperties, null);

            if (reportEditResult.resultCode == ReportEditResultCode.OK)
            {
                DictationInfo dictationInfo = null;
                // dictationInfo stays null when the model has no dictation key. Its mode falls
                // back to OriginalDictationMode when no dictation is loaded.
                if (Model.DictationKey != 0)
                {
                    dictationInfo = new DictationInfo();
                    dictationInfo.DictationKey = Model.DictationKey;
                    dictationInfo.DictationPriority = Model.DictationPriority;
                    dictationInfo.DictationMode = Model.Dictation == null ? Model.OriginalDictationMode : Model.Dictation.DictationMode;
                    dictationInfo.SpeechMagicVersion = Interactive.FacadeInteractive.Instance().SpeechMagicVersion;
                    dictationInfo.SpeechMagicServer = ControllerRegistry.Instance.PhilipsController.GetSpeechMagicSystemRoot();
                }

                View.UpdateUserInterface = false;
                TypedOrOnlineController.ReportEditControl.UpdateAutoTexts(Model.PatientKey, Model.ReportKey);
                ReportDetailsContainerReportBody bodies = null;
                // FinishDictation fills dictationInfo.DictationBodies and bodies by ref.
                // dictationInfo is non-null here because this condition includes DictationKey !=
                // 0, the same test that created it.
                if (Model.UseInteractiveForCurrent && Model.CurrentDictationMode == DictationMode.Interactive && Model.DictationKey != 0)
                {
                    TypedOrOnlineController.ReportDictationEditControl.FinishDictation(true, false, false, ref dictationInfo.DictationBodies, ref bodies, false);
                }
                else
                {
                    TypedOrOnlineController.ReportEditControl.EditReport();
                    bodies = TypedOrOnlineController.ReportEditControl.StopReport(true, false);
                }
                // With a report, the body and dictation are saved with the mapped status and the
                // reviewer. Without a report, the dictation alone is saved, and only if it has
                // exactly three bodies and dictationInfo exists; it then gets the chosen template
                // key.
                if (Model.Report != null)
                {
                    PostStudyModel.TaskData.EditReportAndDictation(
                        new EditReportAndDictationParams(reportKey
                            , GetRISReportStatus(Model.ReportStatus)
                            , Model.ReviewerKey
                            , bodies
                            , dictationInfo
                            , null
                            , null
                            , Model.IsPreliminary
                            , false
                            ));
                }
                if (Model.Report == null && Model.Dictation != null && Model.Dictation.DictationBodies.Length == 3 && dictationInfo != null)
                {
                    dictationInfo.ReportTemplateKey = Model.TemplateKey;
                    PostStudyModel.TaskData.EditDictation(dictationInfo.DictationKey, null, dictationInfo.DictationPriority, Model.Typist, dictationInfo.DictationBodies, Model.IsPreliminary, Model.ReviewerKey, dictationInfo.DictationMode, DateTime.MinValue, Model.Dictation.WaveLength);
                }

                // TYPED is used when no dictation is loaded.
                var dictationStatus = DictationStatus.TYPED;
                if (Model.Dictation != null)
                {
                    dictationStatus = Model.Dictation.DictationStatus;
                }
                ControllerRegistry.Instance.StudyStatusController.SetStudyStatussesForEdit(
                    reportOptionsDialogController.ReportOptionsDialogModel.StudyReportInfosForRequest,
                    reportOptionsDialogController.ReportOptionsDialogModel.StudyReportInfos,
                    Model.ReportStatus,
                    dictationStatus);

                // Study data is cleared and the shown report info is refreshed only after the
                // study statuses are set.
                Model.CleanStudyData();

                PostStudyModel.GetTaskData().ForceRefreshOfShownReportInfo();
            }
            else
                if (reportEditResult.resultCode == ReportEditResultCode.ReportWasChanged)
                    GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"));

            // Runs on every outcome of the edit. A ReportWasChanged result gets a warning above,
            // and other failure codes show nothing.
            TypedOrOnlineController.SignReportEnabled = true;
            ControllerRegistry.Instance.PanelBehaviourController.ManagePanelBehaviour(false, true);
        }

        /// <summary>
        /// Maps a report status to the string sent with the re-save. DISAPPROVED gives "PV",
        /// APPROVED gives null, and any other status, such as a preliminary one, gives "ML".
        /// </summary>
        private string GetRISReportStatus(Clinical.Data.Report.ReportStatusCode reportStatus)
        {
            switch (reportStatus)
            {
                case ReportStatusCode.DISAPPROVED:
                    return "PV";
                case ReportStatusCode.APPROVED:
                    return null;
                default:
                    return "ML";
            }
        }


    }
}
