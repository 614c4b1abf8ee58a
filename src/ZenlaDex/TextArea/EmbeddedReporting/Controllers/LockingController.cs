/*
 * Locks and unlocks a report's dictation, report and exams on the server through the task data,
 * and turns each result code into a boolean for the caller. When a lock attempt fails, the method
 * shows a warning dialog or updates the typed/online controller. Parameterless overloads read keys
 * from the shared Model and forward to the overload that takes them. For an addendum, the original
 * report is locked or unlocked together with the dictation. ReportingOptionsController locks with
 * SetReportAndExamsoLetterBusy before its options dialog and unlocks with UnlockReportAndExams
 * when the dialog is not accepted.
 */
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Clinical.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;
using log4net;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class LockingController : AbstractEmbeddedReportingController
    {
        internal void UnlockDictationAndExams()
        {
            UnlockDictationAndExams(Model.DictationKey, Model.Dictation.RisStatus);
        }

        /// <summary>
        /// In an addendum the original report is unlocked as well. That undoes the
        /// SetReportToLetterBusy(Model.OriginalReportKey) call made by SetDictationAndExamsToBusy.
        /// </summary>
        internal void UnlockDictationAndExams(int dictationKey, string status)
        {
            PostStudyModel.TaskData.UnLockDictationAndExams(dictationKey, status);

            if (TypedOrOnlineController.IsAddendum)
            {
                PostStudyModel.TaskData.UnlockReport(Model.OriginalReportKey);
            }
        }

        internal void UnlockReportAndExams()
        {
            var reportKeys = new[] { Model.ReportKey.ToString() };
            PostStudyModel.TaskData.UnLockReportAndExams(reportKeys);
        }

        /// <summary>
        /// Each dialog flag is checked on its own. If both are set, both unlocks run; if neither is
        /// set, nothing is unlocked.
        /// </summary>
        public void UnlockDictationOrReportAndExams()
        {

            if (ControllerRegistry.Instance.DigitalOrOfflineController.IsSmReportOptionsDialogOpen)
            {
                UnlockDictationAndExams();
            }
            if (ControllerRegistry.Instance.ReportingOptionsController.IsReportOptionsDialogOpen)
            {
                UnlockReportAndExams();
            }
        }

        public bool LockReportAndAssociatedExamsForAddendum()
        {
            return LockReportAndAssociatedExamsForAddendum(Model.CurrentDictationMode);
        }

        /// <summary>
        /// Succeeds only when the result code is ReportAndRelatedExamsLocked. Any other code passes
        /// the whole AddendumLock to WarnUserAfterReportEditFailure and returns false.
        /// </summary>
        public bool LockReportAndAssociatedExamsForAddendum(DictationMode dictationMode)
        {
            AddendumLock addendumLock = TaskData.Instance.LockReportAndAssociatedExamsForAddendum(Model.ReportKey, Model.LastChangeDateTime, dictationMode);
            if (addendumLock.resultCode != AddendumLockResultCode.ReportAndRelatedExamsLocked)
            {
                TypedOrOnlineController.WarnUserAfterReportEditFailure(addendumLock);
            }
            return addendumLock.resultCode == AddendumLockResultCode.ReportAndRelatedExamsLocked;
        }

        public bool UnlockReportAndAssociatedExamsForAddendum()
        {
            return UnlockReportAndAssociatedExamsForAddendum(false);
        }

        /// <summary>
        /// Digital or offline dictation unlocks by OriginalReportKey, and any other case unlocks by
        /// ReportKey. Success is the code AddendumNotSet. Any other code shows an error dialog,
        /// flags the report for reload and returns false.
        /// </summary>
        public bool UnlockReportAndAssociatedExamsForAddendum(bool forDigitalOrOfflineDictation)
        {
            AddendumLock addendumLock = TaskData.Instance.UnlockReportAndAssociatedExamsForAddendum(forDigitalOrOfflineDictation ? Model.OriginalReportKey : Model.ReportKey, Model.CurrentDictationMode);
            if (addendumLock.resultCode != AddendumLockResultCode.AddendumNotSet)
            {
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_FAILED_UNLOCK_REPORT_ADDENDUM"), LR.GetString("LR_ERROR"));
                TypedOrOnlineController.IsReportReloadNeeded = true;
            }
            return addendumLock.resultCode == AddendumLockResultCode.AddendumNotSet;
        }

        public bool SetDictationAndExamsToBusy()
        {
            // The default is ExamsAreBusy, so with no dictation none of the checks below match, no
            // server call is made and false is returned.
            ReportEditResult reportEditResult = new ReportEditResult { resultCode = ReportEditResultCode.ExamsAreBusy };
            if (Model.Dictation != null)
            {
                reportEditResult = PostStudyModel.TaskData.LockDictationAndExams(Model.DictationKey, Model.Dictation.LastChangeDateString);
            }

            if (reportEditResult.resultCode == ReportEditResultCode.ReportWasChanged
                || reportEditResult.resultCode == ReportEditResultCode.DictationWasChanged)
            {
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"));
                return false;
            }

            // In an addendum with the dictation locked, the original report must also be set busy.
            // If that fails, the dictation lock just taken is released so nothing stays half
            // locked. Model.Dictation is non-null here, because Locked can only come from the
            // server call above.
            if (TypedOrOnlineController.IsAddendum && reportEditResult.resultCode == ReportEditResultCode.Locked
                && !SetReportToLetterBusy(Model.OriginalReportKey))
            {
                PostStudyModel.TaskData.UnLockDictationAndExams(Model.DictationKey, Model.Dictation.RisStatus);
                return false;
            }

            if (reportEditResult.resultCode == ReportEditResultCode.ReportOrDictationDeleted)
            {
                TypedOrOnlineController.UpdateUIAndModelAfterReportDeletion();
                return false;
            }

            return reportEditResult.resultCode == ReportEditResultCode.Locked;
        }

        public bool SetReportToLetterBusy()
        {
            return SetReportToLetterBusy(Model.ReportKey);
        }

        /// <summary>
        /// Sends an edit with status "LB", -1 and null body, dictation and text, together with the
        /// model's last change time. Only OK counts as success. ReportWasChanged also warns the
        /// user, and other codes return false without a message.
        /// </summary>
        public bool SetReportToLetterBusy(int reportKey)
        {
            ReportEditResult reportEditResult = PostStudyModel.TaskData.EditReportAndDictation(new EditReportAndDictationParams(reportKey, "LB",
                            -1, (ReportDetailsContainerReportBody)null, (DictationInfo)null, (string)null, Model.LastChangeDateTime, Model.IsPreliminary, false));
            if (reportEditResult.resultCode == ReportEditResultCode.ReportWasChanged)
            {
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"));
            }
            return reportEditResult.resultCode == ReportEditResultCode.OK;
        }

        /// <summary>
        /// Locks the report and its exams in one call, passing Model.LastChangeDateTime. The result
        /// is handled like SetReportToLetterBusy: true only on OK, with a warning on
        /// ReportWasChanged.
        /// </summary>
        public bool SetReportAndExamsoLetterBusy()
        {
            ReportEditResult reportEditResult = PostStudyModel.TaskData.LockReportAndExams(Model.ReportKey, Model.LastChangeDateTime);
            if (reportEditResult.resultCode == ReportEditResultCode.ReportWasChanged)
            {
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_REPORT_EDITED_WARNING"), LR.GetString("LR_WARNING"));
            }
            return reportEditResult.resultCode == ReportEditResultCode.OK;
        }
    }
}
