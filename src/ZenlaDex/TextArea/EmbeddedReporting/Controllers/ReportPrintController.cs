/*
 * Prints the report shown in the embedded-reporting view and then marks it with status "PL". It
 * prints either directly or, when OMS is installed and a printer choice is requested, through a
 * send-on-demand dialog. The dialog reports the user's choice through events: a printer carrier
 * prints locally, other carriers are passed to the embedded-reporting user control, and closing
 * disposes the dialog. A separate path gathers the same choices as SendOnDemandSettings without
 * printing, for background reporting. Both paths share one dialog field.
 */
using System;
using System.Text;

using ZenlaDex.Instrumentation;
using System.Drawing;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using System.Windows.Forms;
using ZenlaDex.TextArea.Views;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.TextArea.EmbeddedReporting.BackgroundReporting;
using System.Xml.Serialization;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public class ReportPrintController : AbstractEmbeddedReportingController
    {
        /// <summary>
        /// The currently open send-on-demand dialog, or null when none is open. Print leaves
        /// clearing it to the Closed handler; the settings-collecting path clears it itself once
        /// the dialog returns.
        /// </summary>
        private SendOnDemand sendOnDemand;

        #region Public Methods

        public void Print(bool askForPrinter)
        {
            // Check if SendOnDemand and OMS are enabled.
            if (askForPrinter && PostStudyModel.OMSInstalled)
            {
                // When a dialog already exists, the OMS branch does nothing and no printing
                // happens.
                if (sendOnDemand == null)
                {
                    sendOnDemand = new SendOnDemand(true);
                    sendOnDemand.OnDemandSend += new SendOnDemand.SendOnDemandEventHandler(SendOnDemandCall);
                    sendOnDemand.OnDistributionRequestInitiate += new SendOnDemand.DistributionRequestInitiateEventHandler(ShowCarrierMessageBox);
                    sendOnDemand.Closed += new EventHandler(SendOnDemand_Closed);
                    sendOnDemand.Owner = ViewRegistry.Instance.EmbeddedReportingUserControl.ParentForm;

                    if (ViewRegistry.Instance.EmbeddedReportingView.ParentForm != null)
                    {
                        Form parent = ViewRegistry.Instance.EmbeddedReportingView.ParentForm;
                        // Centres the dialog within the parent's size, e.g. parent 1000 wide and
                        // dialog 400 wide gives X = 300 from the parent's left edge, so the
                        // dialog sits over the parent.
                        sendOnDemand.Location = new Point(
                        parent.Left + (parent.Right - parent.Left - sendOnDemand.Width) / 2,
                        parent.Top + (parent.Bottom - parent.Top - sendOnDemand.Height) / 2);
                    }

                    ViewRegistry.Instance.TextAreaView.BringToFront();
                    // ShowDialog blocks until the dialog closes. Printing, if the user chooses it,
                    // is done by SendOnDemandCall and not here, and SendOnDemand_Closed disposes
                    // the dialog.
                    sendOnDemand.ShowDialog(ViewRegistry.Instance.ApplicationForm);
                    return;
                }
            }
            else
            {
                // Determine which key to use for printing, according to currently shown tab
                int reportKey = EmbeddedReportingContext.Instance.CurrentState is ViewPriorState
                                    ? Model.PriorReportKey
                                    : (Model.OriginalReportKey > 0 ? Model.OriginalReportKey : Model.ReportKey);

                // Key choice, for example: on the prior tab PriorReportKey is printed. Otherwise
                // an OriginalReportKey of 42 is used over a ReportKey of 57, and ReportKey is used
                // only when OriginalReportKey is 0 or less. The status update runs only when Print
                // returns true.
                if (TypedOrOnlineController.ReportEditControl.Print(askForPrinter, reportKey, Model.PatientKey))
                {
                    // The status update uses the same key as the printed report.
                    int reportKeyToUseForUpdate = reportKey;
                    // The preliminary flag comes from the prior when the state is a
                    // view-original-or-prior tab state, which is a different test from the
                    // ViewPriorState check used to pick the key.
                    bool reportPrelimStatusToUse = CurrentState is AbstractViewOriginalReportTabOrPriorState
                                                       ? Model.PriorIsPriliminary
                                                       : Model.IsPreliminary;
                    UpdateReportStatusAfterPrint(reportPrelimStatusToUse, reportKeyToUseForUpdate);
                }
            }
        }
        #endregion

        #region Private Methods

        private static void ShowCarrierMessageBox(object sender, DistributionRequestInitiateEventArgs e)
        {
            // Any carrier except the printer carrier "P" gets an information box saying the
            // distribution request was started.
            if (e.Carrier != "P")
            {
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_DISTRIBUTION_REQUEST_INIT"), LR.GetString("LR_SEND_ON_DEMAND"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void SendOnDemandCall(object sender, SendOnDemandEventArgs e)
        {
            // Printer carrier: prints with a printer prompt, using the same key rule as Print,
            // then sets status "PL" with reviewer -1 and the model's preliminary flag. Other
            // carriers go to the user control.
            if (e.Carrier == "P")
            {
                // Determine which key to use for printing, according to currently shown tab
                int reportKey = EmbeddedReportingContext.Instance.CurrentState is ViewPriorState
                                    ? Model.PriorReportKey
                                    : (Model.OriginalReportKey > 0 ? Model.OriginalReportKey : Model.ReportKey);

                if (TypedOrOnlineController.ReportEditControl.Print(true, reportKey, Model.PatientKey))
                {
                    // Update through regular webservice call
                    PostStudyModel.TaskData.EditReportAndDictation(
                        new EditReportAndDictationParams(
                            reportKey,
                            "PL",
                            -1,
                            null,
                            null,
                            null,
                            null,
                            Model.IsPreliminary,
                            Model.SignOffDictationPutToOutOfSync));
                }
            }
            else
            {
                ViewRegistry.Instance.EmbeddedReportingUserControl.CallOnDemandSend(sender, e);
            }
        }

        private void SendOnDemand_Closed(object sender, EventArgs e)
        {
            // Disposing the dialog and clearing the field lets the next Print call build a fresh
            // dialog.
            if (sendOnDemand != null)
            {
                sendOnDemand.Dispose();
                sendOnDemand = null;
            }            
        }

        /// <summary>
        /// Returns the print or distribution choice as SendOnDemandSettings without printing. With
        /// OMS installed and a printer choice requested, it shows the BRS dialog; without OMS it
        /// shows a print dialog. When no choice is requested, or a dialog already exists on the OMS
        /// path, it returns carrier "P" with PrintToDefault set.
        /// </summary>
        public SendOnDemandSettings CollectSendOnDemandValuesForBRS(bool askForPrinter)
        {
            // "P" is text carrier for printer.
            if (askForPrinter && PostStudyModel.OMSInstalled)
            {
                if (sendOnDemand == null)
                {
                    sendOnDemand = new SendOnDemandForBRS(true);
                    sendOnDemand.Owner = ViewRegistry.Instance.EmbeddedReportingUserControl.ParentForm;

                    if (ViewRegistry.Instance.EmbeddedReportingView.ParentForm != null)
                    {
                        Form parent = ViewRegistry.Instance.EmbeddedReportingView.ParentForm;
                        sendOnDemand.Location = new Point(
                        (parent.Right - parent.Left - sendOnDemand.Width) / 2,
                        (parent.Bottom - parent.Top - sendOnDemand.Height) / 2);
                    }

                    ViewRegistry.Instance.TextAreaView.BringToFront();
                    sendOnDemand.ShowDialog(ViewRegistry.Instance.ApplicationForm);
                    // Was OK pressed:
                    SendOnDemandSettings settings = (sendOnDemand as SendOnDemandForBRS).SendOnDemandSettings;
                    if (sendOnDemand != null)
                    {
                        sendOnDemand.Dispose();
                        sendOnDemand = null;
                    }
                    return settings;
                }
            }
            else if (askForPrinter)
            {
                // Show printer dialog
                SendOnDemandSettings settings = new SendOnDemandSettings { Carrier = "P" };
                // A new PrintDocument gives the dialog PrinterSettings to fill in. Selection
                // printing is turned off and the dialog stays on top.
                PrintDialogEx printDialog = new PrintDialogEx
                {
                    AllowSelection = false,
                    TopMost = true,
                    Document = new System.Drawing.Printing.PrintDocument(),
                    HandlePrintEvent = null
                };

                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    // Stores the chosen printer settings in the returned object in serialized
                    // form.
                    settings.SerializePrinterSettings(printDialog.Document.PrinterSettings);
                    
                }
                else
                {
                    // Cancelling still returns the printer carrier, but with PrintCancelled set,
                    // so callers can tell a cancel from a choice.
                    settings.PrintCancelled = true;
                }

                if (sendOnDemand != null)
                {
                    sendOnDemand.Dispose();
                    sendOnDemand = null;
                }
                return settings;
            }            

            return new SendOnDemandSettings
            {
                Carrier = "P",
                PrintToDefault = true
            };
        }

        /// <summary>
        /// Sets the printed report's status to "PL" through the task data web call, with reviewer
        /// key -1, the given preliminary flag and the model's out-of-sync sign-off flag.
        /// </summary>
        private void UpdateReportStatusAfterPrint(bool printedReportIsPreliminary, int printedReportKey)
        {
            EditReportAndDictationParams param = new EditReportAndDictationParams();
            param.ReportKey = printedReportKey;
            param.NewReportStatus = "PL";
            param.ReviewerKey = -1;
            param.IsPreliminary = printedReportIsPreliminary;
            param.SignOffDictationPutToOutOfSync = Model.SignOffDictationPutToOutOfSync;

            PostStudyModel.TaskData.EditReportAndDictation(param);
        }
        #endregion
    }
}
