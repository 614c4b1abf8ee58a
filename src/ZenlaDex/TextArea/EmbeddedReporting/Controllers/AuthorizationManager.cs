using ZenlaDex.Clinical.Data;
using Report = ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using System;
using System.Linq;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    /// <summary>
    /// Singleton that answers report permission questions from the shared reporting model and the
    /// current state.
    /// </summary>
    internal class AuthorizationManager
    {
        public static readonly AuthorizationManager Instance = new AuthorizationManager();

        private AuthorizationManager()
        {
        }

        private EmbeddedReportingModel Model { get { return EmbeddedReportingContext.Instance.EmbeddedReportingModel; } }
        private IPostStudyModel PostStudyModel { get { return Model.PostStudyModel; } }

        private AbstractApplicationState CurrentState { get { return EmbeddedReportingContext.Instance.CurrentState; } set { EmbeddedReportingContext.Instance.CurrentState = value; } }

        /// <summary>
        /// if report was validated and is allowed to unvalidate
        /// </summary>
        public bool IsAllowedToUnvalidate()
        {
            return TaskData.Instance.IsUserActiveInHospital() &&
                PostStudyModel.UnvalidateReportEnabled &&
                Model.ReportStatus == Report.ReportStatusCode.Finalized &&
                IsUserAllowedToReportOnRequestDepartment;
        }

        /// <summary>
        /// if is allowed to send back a report(normaly by a resident)
        /// </summary>
        public bool IsAllowedToSendBack()
        {
            // A physician can never send back their own report; otherwise the report must be
            // validated or written by a resident.
            return TaskData.Instance.IsUserActiveInHospital() &&
                Model.AuthorKey != Model.CurrentPhysicianKey &&
                (Model.ReportStatus == Report.ReportStatusCode.Finalized || Model.AuthorIsResident);
        }

        /// <summary>
        /// if is allowed to add voic edit
        /// </summary>
        public bool IsAllowAdditionalVoiceEdit()
        {
            // Without a shown study there is nothing to dictate on.
            if (TaskData.Instance.ShownStudyInfo == null) return false;

            // Starts true so that a study missing from the PACS cache is decided by the department
            // check alone.
            bool isAllowedToDictate = true;

            var pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(TaskData.Instance.ShownStudyInfo.GlobalStudyId);
            if (pacsStudy != null)
            {
                isAllowedToDictate = LoginSessionManager.IsAuthorizedForStudyAnyStatus("ZENLADEX.PACS_CLIENT.RADIOLOGIST_DICTATE", TaskData.Instance.ShownStudyInfo.GlobalStudyId)
                    || LoginSessionManager.IsAuthorizedForStudyAnyStatus("ZENLADEX.PACS_CLIENT.RESIDENT_DICTATE", TaskData.Instance.ShownStudyInfo.GlobalStudyId);
            }

            // The department rule applies whether or not the study was found in the cache.
            isAllowedToDictate &= IsUserAllowedToReportOnRequestDepartment;

            return isAllowedToDictate;
        }

        /// <summary>
        /// if is allowed to edit the report
        /// </summary>
        public bool IsAllowedToEdit()
        {
            // Any one of these grants editing; being active in the hospital is then still
            // required.
            var result =
                (TaskData.Instance.RisParameters.ProxySignOffEnabled && (Model.IsUserInSignOffProxyListOfAuthor || Model.IsUserInSignOffProxyListOfReviewer))
                || Model.IsCurrentUserReportAuthor
                || (Model.AuthorIsResident && Model.IsCurrentUserReportAuthorOrReviewer)
                || (Model.ReportStatus == Report.ReportStatusCode.Finalized && Model.IsCurrentUserReportAuthorOrReviewer)
                || TaskData.Instance.RisParameters.ExtendedSignoffAndEditRights;

            if (!result) return false;

            return TaskData.Instance.IsUserActiveInHospital();
        }

        /// <summary>
        /// if the report is a offline or a digital report and the user is allowed to edit
        /// </summary>
        public bool IsAllowedToEditForDigitalOrOffline()
        {
            return Model.IsCurrentUserReportAuthor;
        }

        /// <summary>
        /// if is allowed to switch to a dictation
        /// </summary>
        public bool IsAllowedToSwitchToDictation()
        {
            // A zero dictation key blocks switching, but the checks below still run and return
            // false early on missing bodies.
            bool isAllowed = Model.DictationKey != 0;

            if (Model.Dictation == null) return false;

            DictationBody[] dictationBodies = Model.Dictation.DictationBodies;

            if (dictationBodies == null || dictationBodies.Length == 0)
                return false;

            // Only a single body in RTF or OffsetPen format can be switched.
            isAllowed &= dictationBodies.Length == 1;

            isAllowed &=
                dictationBodies[0].Format == DictationBodyFormat.Rtf ||
                dictationBodies[0].Format == DictationBodyFormat.OffsetPen;

            return isAllowed;
        }

        /// <summary>
        /// if is allowed to delete the report
        /// </summary>
        public bool IsAllowedToDelete()
        {
            return TaskData.Instance.IsUserActiveInHospital() && PostStudyModel.DeleteReportEnabled && IsUserAllowedToReportOnRequestDepartment;
        }

        /// <summary>
        /// if is allowed to delete the report for a offlone mode
        /// </summary>
        public bool IsAllowedToDeleteForOffline()
        {
            // Unlike the online variant, this does not require the user to be active in the
            // hospital.
            return PostStudyModel.DeleteReportEnabled && IsUserAllowedToReportOnRequestDepartment;
        }

        /// <summary>
        /// if is allowed to edit for a online and existing report
        /// </summary>
        public bool IsAllowedToEditForOnlineExisting()
        {
            return Model.UseInteractive && Model.IsCurrentUserReportAuthor;
        }

        /// <summary>
        /// if it is allowed to suspend a report
        /// </summary>
        public bool IsAllowedToSuspend()
        {
            // Only reports not yet stored, with a key below one, can be suspended.
            return PostStudyModel.SuspendEnabled && Model.ReportKey < 1;
        }


        /// <summary>
        /// if user is allowed to report on the current requestDepartment
        /// </summary>
        internal bool IsUserAllowedToReportOnRequestDepartment
        {
            get
            {
                // Without a request department no one may report on it.
                if (PostStudyModel.RequestDepartment == null) return false;
                return IsUserAllowedToReportOnDepartment(PostStudyModel.RequestDepartment.Code);
            }
        }

        /// <summary>
        /// if is allowed to fully validate
        /// </summary>
        public bool FullyValidateAllowed()
        {
            return FullyValidateAllowed(Model.ReviewerKey);
        }

        public bool FullyValidateAllowed(int reviewerKey)
        {
            if (!TaskData.Instance.IsUserActiveInHospital()) return false;

            // allow validation for inline addendum
            if (EmbeddedReportingContext.Instance.CurrentState is AbstractNewInlineAddendumState) return true;

            // prohibit validation for cosigned report addendum
            if ((EmbeddedReportingContext.Instance.CurrentState is Addendum.AddendumBaseState) == false)
            {
                if (Model.ReportStatus == Report.ReportStatusCode.Signed)
                {
                    if ((EmbeddedReportingContext.Instance.CurrentState is AbstractNewInlineAddendumState) == false)
                    {
                        return false;
                    }
                }
            }

            // With extended rights, only a single-button setup where the user is not the reviewer
            // of an unvalidated report is refused.
            if (TaskData.Instance.RisParameters.ExtendedSignoffAndEditRights)
            {
                if (!TaskData.Instance.RisParameters.EnableTwoValidationButtons && reviewerKey != Model.CurrentPhysicianKey && Model.ReportStatus != Report.ReportStatusCode.Finalized)
                {
                    return false;
                }
                return true;
            }

            // For a resident's report only the reviewer or someone proxying for the reviewer may
            // fully validate.
            if (Model.AuthorIsResident)
            {
                if (Model.CurrentPhysicianKey == reviewerKey)
                    return true;
                if (Model.ProxyFromList.Contains(reviewerKey))
                    return true;
            }
            //case of normal report
            else
            {
                // For a normal report the user must be both author and reviewer, or the report
                // must already be validated and the user the reviewer or that reviewer's proxy.
                if (Model.CurrentPhysicianKey == Model.AuthorKey && Model.CurrentPhysicianKey == reviewerKey)
                    return true;
                if (Model.AuthorKey == reviewerKey && Model.ProxyFromList.Contains(Model.AuthorKey))
                    return true;
                if (Model.CurrentPhysicianKey == reviewerKey && Model.ReportStatus == Report.ReportStatusCode.Finalized)
                    return true;
                if (Model.ProxyFromList.Contains(reviewerKey) && Model.ReportStatus == Report.ReportStatusCode.Finalized)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// if is allowed to validate
        /// </summary>
        public bool ValidationAllowed()
        {
            return ValidationAllowed(Model.ReviewerKey);
        }

        public bool ValidationAllowed(int reviewerKey)
        {
            if (!TaskData.Instance.IsUserActiveInHospital()) return false;

            if (EmbeddedReportingContext.Instance.CurrentState is AbstractNewInlineAddendumState) return true;

            // Order matters: inline addenda pass before the signed check, and signed reports are
            // refused even with extended rights.
            if (Model.ReportStatus == Report.ReportStatusCode.Signed) return false;

            if (TaskData.Instance.RisParameters.ExtendedSignoffAndEditRights) return true;

            // A validated report may only be validated again by the reviewer or a listed proxy.
            if (Model.ReportStatus == Report.ReportStatusCode.Finalized)
            {
                if ((reviewerKey == Model.CurrentPhysicianKey)
                    || Model.ProxyFromList.Contains(Model.CurrentPhysicianKey)
                    || Model.ProxyFromList.Contains(reviewerKey))
                    return true;

                return false;
            }

            // Before validation the author, or anyone the author is listed as proxy for, may
            // validate.
            if (Model.AuthorKey == Model.CurrentPhysicianKey
                || Model.ProxyFromList.Contains(Model.AuthorKey))
                return true;

            if (Model.AuthorIsResident)
            {
                if ((reviewerKey == Model.CurrentPhysicianKey)
                    || Model.ProxyFromList.Contains(reviewerKey))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// if user is allowed to report on the given department
        /// </summary>
        /// <param name="departmentCode"></param>
        /// <returns></returns>
        public bool IsUserAllowedToReportOnDepartment(string departmentCode)
        {
            // A missing department list denies every department; codes are compared exactly.
            if (Model.ActiveDepartmentCodes == null) return false;
            var res = from code in Model.ActiveDepartmentCodes
                      where code == departmentCode
                      select code;
            return res.Count() > 0;
        }

        /// <summary>
        /// If report is partially validate-able in the sense of if the partial validate functionality is activated 
        /// </summary>
        public bool IsPartiallyValidateAllowed()
        {
            // Inline addenda never get partial validation, even when the server option is on.
            if (TaskData.Instance.RisServerParameters.PartialValidationEnabled && CurrentState is AbstractNewInlineAddendumState == false)
            {
                // One validated report can't be changed to partially validated(now validated) but an addendum can be partially validated. 
                // So check on ReportStatusCode is important. 
                if (Model.ReportStatus != Report.ReportStatusCode.Finalized || (CurrentState is ViewReportState == false && CurrentState is Addendum.ViewAddendumState == false))
                {
                    return Instance.ValidationAllowed();
                }
            }
            return false;
        }
    }
}
