/*
 * Shows warning dialogs for the background reporting service and tells the sign-off service when a
 * report's background job has ended. ShowServiceNotResponding returns the user's abort, retry or
 * ignore choice for the caller to act on. ShowServiceException moves to the owner form's thread,
 * shows an OK dialog, then marks the report Completed for this machine. The sign-off client is
 * built on first use and shared by all later calls.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Ris.Web.Services.Proxy;
using ZenlaDex.User.Security.Web.Services.Proxy;
using log4net;
using ZenlaDex.Clinical.Data.Report;

namespace ZenlaDex.TextArea.Services.BackgroundService
{
    public class BackgroundServiceProgressService
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(BackgroundServiceProgressService));
        
        public enum ShowProgressReason { ServiceNotResponding, ServiceCompleted, ServiceException, ImpaxClientStartup, ImpaxClientLogout, ViewProgress }

        /// <summary>
        /// Set on the first read of ReportSignOffService and reused for the rest of the process.
        /// </summary>
        private static SignoffService _reportSignOffService;

        public static GenericDialog.GenericDialogResult ShowServiceNotResponding(Form owner)
        {
            return GenericDialog.Show(owner,
                            LR.GetString("LR_BRS_NOT_RESPONDING"),
                            LR.GetString("LR_BACKGROUND_REPORTING_SERVICE"),
                            GenericDialog.GenericDialogButtons.AbortRetryIgnore,
                            MessageBoxIcon.Warning, true);
        }

        public static void ShowServiceException(Form owner, int reportKey)
        {
            // Called from another thread, the method re-runs itself on the owner's thread; Invoke
            // blocks until the dialog is closed and the update sent.
            if (owner.InvokeRequired)
            {
                owner.Invoke(new MethodInvoker(() => ShowServiceException(owner, reportKey)));
                return;
            }

            GenericDialog.Show(owner,
                            LR.GetString("LR_BRS_EXCEPTION"),
                            LR.GetString("LR_BACKGROUND_REPORTING_SERVICE"),
                            GenericDialog.GenericDialogButtons.OK,
                            MessageBoxIcon.Warning, true);

            // Runs only after the dialog call returns, and marks just this one report key.
            ReportSignOffService.UpdateBackgroundReportingProgress(Environment.MachineName, new[] { reportKey }, BackgroundReportingProgress.Completed);
        }

        public static SignoffService ReportSignOffService
        {
            get
            {
                if (_reportSignOffService == null)
                {
                    // The URI is read only when the client is first built, so later configuration
                    // changes do not reach it.
                    var uri = ApplicationConfiguration.Current.GetUri("RisSignoffService");
                    _reportSignOffService = new SignoffService(LoginSessionManager.GetDefaultSession()) { Url = uri.ToString() };
                }
                return _reportSignOffService;
            }
        }
    }
}
