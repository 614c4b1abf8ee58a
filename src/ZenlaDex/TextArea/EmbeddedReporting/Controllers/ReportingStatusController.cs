/*
 * Turns a report's status record into display text. A static table maps each status code to a
 * localised message fetched once at first use. GetReportingStatusInfo picks which record to show
 * for an addendum by looking at its original report, and GetReportingStatusText formats a record
 * into owner, date and time. Both methods remap AD, AP and AR to ADD_LB while the shared
 * TypedOrOnlineController model is Locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    #region Class ReportingStatusController

    public class ReportingStatusController
    {
        private static readonly log4net.ILog Log = log4net.LogManager.GetLogger(typeof(ReportingStatusController));
        /// <summary>
        /// Filled only in the static constructor, so the text keeps the strings fetched at first
        /// use; codes missing from it make the formatting method return an empty string.
        /// </summary>
        private static readonly Dictionary<string, string> statusCodeMessageMap = new Dictionary<string, string>();

        /// <summary>
        /// Several codes share one message; for example, PND_RCG, PND_RCGONL, PND_CORR and
        /// PND_CORONL all use the sent-for-correction text. Dictionary.Add throws on a repeated
        /// key, so each new code must be unique.
        /// </summary>
        static ReportingStatusController()
        {
            statusCodeMessageMap.Add("DICT_SVD", LR.GetString("LR_REPORTING_STATUS_DICTATION_SUSPEND"));
            statusCodeMessageMap.Add("IA_SUSPEND", LR.GetString("LR_REPORTING_STATUS_DICTATION_SUSPEND"));
            statusCodeMessageMap.Add("PND_GROUP", LR.GetString("LR_REPORTING_STATUS_SENT_FOR_TRANSCRIPTION"));
            statusCodeMessageMap.Add("PND_ASSIGN", LR.GetString("LR_REPORTING_STATUS_SENT_FOR_TRANSCRIPTION"));
            statusCodeMessageMap.Add("PND_RCG", LR.GetString("LR_REPORTING_STATUS_SENT_FOR_CORRECTION"));
            statusCodeMessageMap.Add("PND_RCGONL", LR.GetString("LR_REPORTING_STATUS_SENT_FOR_CORRECTION"));
            statusCodeMessageMap.Add("PND_CORR", LR.GetString("LR_REPORTING_STATUS_SENT_FOR_CORRECTION"));
            statusCodeMessageMap.Add("PND_CORONL", LR.GetString("LR_REPORTING_STATUS_SENT_FOR_CORRECTION"));
            statusCodeMessageMap.Add("IN_DICT", LR.GetString("LR_REPORTING_STATUS_DICTATION_IN_MODIFICATION"));
            statusCodeMessageMap.Add("IN_RCG", LR.GetString("LR_REPORTING_STATUS_DICTATION_IN_RECOGNITION"));
            statusCodeMessageMap.Add("IN_TRAN", LR.GetString("LR_REPORTING_STATUS_DICTATION_IN_TRANSCRIPTION"));
            statusCodeMessageMap.Add("IN_CORR", LR.GetString("LR_REPORTING_STATUS_DICTATION_IN_CORRECTION"));
            statusCodeMessageMap.Add("IA_INEDIT", LR.GetString("LR_REPORTING_STATUS_DICTATION_IN_MODIFICATION"));
            statusCodeMessageMap.Add("LS", LR.GetString("LR_REPORTING_STATUS_REPORT_STARTED"));
            statusCodeMessageMap.Add("NL", LR.GetString("LR_REPORTING_STATUS_REPORT_CREATED"));
            statusCodeMessageMap.Add("LR", LR.GetString("LR_REPORTING_STATUS_REPORT_IN_MODIFICATION"));
            statusCodeMessageMap.Add("NL_ML_IL_LB", LR.GetString("LR_REPORTING_STATUS_REPORT_IN_MODIFICATION"));
            statusCodeMessageMap.Add("ML", LR.GetString("LR_REPORTING_STATUS_REPORT_MODIFIED"));
            statusCodeMessageMap.Add("PV", LR.GetString("LR_REPORTING_STATUS_REPORT_PARTIALLY_VALIDATED"));
            statusCodeMessageMap.Add("VL", LR.GetString("LR_REPORTING_STATUS_REPORT_VALIDATED"));
            statusCodeMessageMap.Add("AS", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_STARTED"));
            statusCodeMessageMap.Add("AD", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_DICTATED"));
            statusCodeMessageMap.Add("AP", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_CREATED"));
            statusCodeMessageMap.Add("ADD_LB", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_IN_MODIFICATION"));
            statusCodeMessageMap.Add("ADD_ML", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_MODIFIED"));
            statusCodeMessageMap.Add("AR", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_PARTIALLY_VALIDATED"));
            statusCodeMessageMap.Add("AV", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_VALIDATED"));
            statusCodeMessageMap.Add("IL", LR.GetString("LR_REPORTING_STATUS_UNVALIDATED"));
            statusCodeMessageMap.Add("LX", LR.GetString("LR_REPORTING_STATUS_REJECTED"));
            statusCodeMessageMap.Add("LB", LR.GetString("LR_REPORTING_STATUS_LOCKED"));
            statusCodeMessageMap.Add("AL", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_VALIDATED"));
            statusCodeMessageMap.Add("CL", LR.GetString("LR_REPORTING_STATUS_LOCKED"));
            statusCodeMessageMap.Add("ADD_DICT_IN_MOD", LR.GetString("LR_REPORTING_STATUS_ADDENDUM_DICTATION_IN_MODIFICATION"));
            statusCodeMessageMap.Add("UL", LR.GetString("LR_REPORTING_STATUS_UNLOCKED"));
        }

        #region Public Methods

        /// <summary>
        /// Format report status string
        /// </summary>
        public string GetReportingStatusText(ReportingStatusInfo statusInfo)
        {
            try
            {
                string statusCode = string.Empty;
                string ownerMessage = string.Empty;

                // A null record gives an empty string without logging.
                if (statusInfo == null)
                    return string.Empty;

                statusCode = statusInfo.Code;

                // Physician opens addendum and exits without saving - status list data in MSG is not updated by IAServices
                // we need to display correct status to user
                if (new[] { "AD", "AP", "AR" }.Contains(statusCode) && ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportStatus == ReportStatusCode.Locked)
                {
                    // For example, code AP with the model Locked is shown with the
                    // addendum-in-modification message instead of addendum-created.
                    statusCode = "ADD_LB";
                }

                // The <%1>, <%2> and <%3> placeholders become the {0}, {1} and {2} of
                // string.Format. An unknown code makes the indexer throw KeyNotFoundException,
                // which the catch logs and turns into an empty string.
                ownerMessage = statusCodeMessageMap[statusCode]
                    .Replace("<%1>", "{0}")
                    .Replace("<%2>", "{1}")
                    .Replace("<%3>", "{2}");

                // Physician owners get the localised doctor abbreviation and a space before the
                // name.
                string owner =
                    statusInfo.IsOwnerPhysician
                        ? string.Format("{0} {1}", LR.GetString("LR_DOCTOR_ABBREVIATION"), statusInfo.Owner)
                        : statusInfo.Owner;

                // This message gets only date and time, so its {0} is the short date and {1} the
                // long time; every other message gets owner, date and time in that order.
                if (statusCode == "IN_RCG")    // do not write user name if in recognition
                    return string.Format(ownerMessage, statusInfo.Date.ToShortDateString(), statusInfo.Date.ToLongTimeString());

                return string.Format(ownerMessage, owner, statusInfo.Date.ToShortDateString(), statusInfo.Date.ToLongTimeString());
            }
            catch (Exception exc)
            {
                Log.Error("ReportingStatusController.GetReportingStatusText()", exc);
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the report's own record when it has no original. For an addendum it returns the
        /// original's record, a new ADD_LB record, or the report's own record with its Code
        /// rewritten in place, so the caller's report.ReportingStatusInfo can change. A null report
        /// or a null status record throws, and nothing here catches it.
        /// </summary>
        public ReportingStatusInfo GetReportingStatusInfo(ReportInfo report)
        {
            ReportingStatusInfo tempMsgStatus = new ReportingStatusInfo();
            if (report.OriginalReportDetails != null)
            {
                // This is the same object as the original's status info; the branches below set
                // their own object before changing a code or date.
                tempMsgStatus = report.OriginalReportDetails.ReportingStatusInfo;
                if (new[] { "AD", "AP", "AR" }.Contains(report.OriginalReportDetails.ReportingStatusInfo.Code) && ControllerRegistry.Instance.TypedOrOnlineController.Model.ReportStatus == ReportStatusCode.Locked)
                {
                    // A fresh record keeps the original's code untouched; date and owner come from
                    // the addendum's own status.
                    tempMsgStatus = new ReportingStatusInfo();
                    tempMsgStatus.Code = "ADD_LB";
                    tempMsgStatus.Date = report.ReportingStatusInfo.Date;
                    tempMsgStatus.Owner = report.ReportingStatusInfo.Owner;
                    return tempMsgStatus;
                }
                else if (report.ReportingStatusInfo.Code == "ML")
                {
                    // The object is the report's own status, so changing its code to ADD_ML
                    // changes report.ReportingStatusInfo too.
                    tempMsgStatus = report.ReportingStatusInfo;
                    tempMsgStatus.Code = "ADD_ML";
                    return tempMsgStatus;
                }
                else if (report.OriginalReportDetails.ReportingStatusInfo.Code == "LB")
                {
                    // Reached when the original's code is LB and the addendum's code is not ML;
                    // codes below are rewritten on the report's own record.
                    tempMsgStatus = report.ReportingStatusInfo;
                    if (report.DictationMode != DictationMode.SpeechMicrophone)
                    {
                        // Outside speech-microphone mode, a null ReportBody or code NL becomes
                        // ADD_DICT_IN_MOD.
                        if (report.ReportBody == null || (tempMsgStatus.Code == "NL" || tempMsgStatus.Code == "ML"))
                        {
                            tempMsgStatus.Code = "ADD_DICT_IN_MOD";
                        }
                    }

                    // This runs after the step above in any dictation mode: report-started LS is
                    // shown as addendum-started AS.
                    if (tempMsgStatus.Code == "LS")
                        tempMsgStatus.Code = "AS";
                }
            }
            else
            {
                return report.ReportingStatusInfo;
            }
            // After the LB branch this is the report's own record; when no branch applied, it is
            // still the original's record.
            return tempMsgStatus;
        }
        #endregion
    }
    #endregion Class ReportingStatusController
}
