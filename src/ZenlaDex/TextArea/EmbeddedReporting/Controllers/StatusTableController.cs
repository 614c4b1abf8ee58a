/*
 * Chooses a status sign for a report being saved and writes the matching status line into the text
 * document. InsertStatusTableForSignReport maps the save parameters and the model's current
 * ReportStatus to "VL", "PV", "NL" or "ML". It updates Model.ReportStatus along the way and
 * switches the watermark when the report became fully validated. It then hands the sign to
 * InsertStatusLineAndTable, which uses the PostStudyModel setting and the sign to decide whether a
 * line is inserted. If one is, it looks up the localized status name and line text and passes them
 * to the report edit control.
 */
using ZenlaDex.Pacs.Data.Task;
using ZenlaDex.User.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.Instrumentation;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
	/// <summary>
	/// This class handles:
	///     -Inserting a new statusTable
	///     -Inserting the statusLine
	/// </summary>
	public class StatusTableController : AbstractEmbeddedReportingController
	{
        /// <summary>
        /// Inserts a statusTable in the Textdoc with corresponding text and data based on the save and validation parameters.
        /// </summary>
        /// <param name="insertStatusTableForSignReportParams"></param>
        public void InsertStatusTableForSignReport(InsertStatusTableForSignReportParams insertStatusTableForSignReportParams)
        {
            // Only the "VL" branch sets this, and it later gates the validated watermark.
            bool fullyValidated = false;
            string statusSign;
            // Example: with SignDuringSave true, Manual mode and the right to fully validate, the
            // result is "VL" and a Finalized report. The same save without that right gives "PV"
            // and a Preliminary report.
            if (insertStatusTableForSignReportParams.UnsignDuringSave == false) //New or Modified
            {
                // A report that is already Preliminary gets "PV" again even when this save does
                // not sign it.
                if (insertStatusTableForSignReportParams.SignDuringSave || (Model.ReportStatus == ReportStatusCode.Preliminary))
                {
                    if (insertStatusTableForSignReportParams.SignDuringSave)
                    {
                        // When signing in any other validation mode, the result is "PV" and not
                        // "VL".
                        if ((insertStatusTableForSignReportParams.ValidationMode == ValidationMode.SemiAutomatic || insertStatusTableForSignReportParams.ValidationMode == ValidationMode.Manual))
                        {
                            if (AuthorizationManager.Instance.FullyValidateAllowed())
                            {
                                statusSign = "VL";
                                fullyValidated = true;
                                Model.ReportStatus = ReportStatusCode.Finalized;
                                Model.IsPreliminary = false;
                            }
                            else //User has no fully validate rights
                            {
                                statusSign = "PV";
                                Model.ReportStatus = ReportStatusCode.Preliminary;
                            }
                        }
                        else
                        {
                            statusSign = "PV";
                            Model.ReportStatus = ReportStatusCode.Preliminary;
                        }
                    }
                    else
                    {
                        statusSign = "PV";
                        Model.ReportStatus = ReportStatusCode.Preliminary;
                    }
                }
                else
                {
                    // Neither signing nor Preliminary: a new report gets "NL" and status New. An
                    // existing one gets "ML" and keeps its current ReportStatus.
                    if (insertStatusTableForSignReportParams.NewReport)
                    {
                        statusSign = "NL";
                        Model.ReportStatus = ReportStatusCode.New;
                    }
                    else
                    {
                        statusSign = "ML";
                    }
                }
            }
            else //De-validate
            {
                // Unsigning ignores SignDuringSave and ValidationMode, and only NewReport chooses
                // between "NL" and "ML".
                if (insertStatusTableForSignReportParams.NewReport)
                {
                    statusSign = "NL";
                    Model.ReportStatus = ReportStatusCode.New;
                }
                else
                {
                    statusSign = "ML";
                }
            }
            // Turned off before the watermark and status line edits below, and this method does
            // not turn it back on.
            this.View.UpdateUserInterface = false;
            //Insert a validated MR watermark for a fully validated report, if needed
            if (TaskData.Instance.RisParameters.UseWatermark)
            {
                // The watermark changes only when the RIS parameter is on and this save fully
                // validated the report.
                if (fullyValidated)
                {
                    ControllerRegistry.Instance.PreliminaryAndWatermarkController.ChangeWatermark((int)WatermarkIndexes.WatermarkValidated);
                }
            }
            // The bool result is not used here.
            InsertStatusLineAndTable(statusSign);
        }

        /// <summary>
        /// Inserts the StatusLine text based on a statusSign.
        /// </summary>
        /// <param name="status"></param>
        /// <returns>true when a status line was inserted or none should be shown</returns>
        public bool InsertStatusLineAndTable(string status)
        {
            // "DL" returns false at once, without consulting PostStudyModel.
            if (status == "DL")
            {
                return false;
            }

            bool inserted = false;
            // A line is written for "IL", for the Always setting, or for ValidationChange with
            // "PV" or "VL". For example, ValidationChange with "NL" inserts nothing and returns
            // false.
            if (status == "IL" || (this.PostStudyModel.StatusLineNeedNeeded == InsertStatusLine.Always || (this.PostStudyModel.StatusLineNeedNeeded == InsertStatusLine.ValidationChange && (status == "PV" || status == "VL"))))
            {
                string statusName;
                // These signs look up their own name, and only the remaining ones can be renamed
                // to "AV".
                if (status == "PV" || status == "NL" || status == "IL" || status == "ML")
                {
                    statusName = this.PostStudyModel.GetStatusName(status, "L");
                }
                else // partially of fully validated
                {
                    // In an addendum state a validated sign is named through "AV" instead of its
                    // own code.
                    if (this.CurrentState is AddendumBaseState)
                    {
                        statusName = this.PostStudyModel.GetStatusName("AV", "L");
                    }
                    else
                    {
                        statusName = this.PostStudyModel.GetStatusName(status, "L");
                    }
                }
                string userName = this.Model.UserName;
                string text = this.CurrentState is AddendumBaseState ? this.PostStudyModel.StatuslineAddendumText : this.PostStudyModel.StatusLineText; // Localized statusline with Date and Time. as it is shown in the textarea
                string textStatusSign = this.PostStudyModel.TextDocVal;
                // Returns true, so callers see a suppressed line the same way as an inserted one.
                if (text == "-") // No statusline should be shown.
                {
                    return true;
                }
                this.TypedOrOnlineController.ReportEditControl.InsertStatusLine(userName, textStatusSign, statusName, text);
                inserted = true;
            }
            // False only when the condition above chose not to insert a line.
            return inserted;
        }
    }
}
