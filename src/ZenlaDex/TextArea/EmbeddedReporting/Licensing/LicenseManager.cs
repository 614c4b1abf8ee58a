/*
 * Checks the license once a minute on a thread-pool timer while heartbeats are on. Each tick
 * pauses the timer and calls TaskData.Instance.CheckLicense. It restarts the timer only if this
 * check or an earlier one succeeded. If a check fails before any success, a no-license dialog is
 * shown on the GUI thread and the heartbeats stop until EnsureLicenseHeartbeats is called again.
 */
using System;
using System.Threading;
using log4net;
using ZenlaDex.TextArea.Views;
using ZenlaDex.LanguageResources;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.Licensing
{
    
    public class LicenseManager
    {
        public static readonly LicenseManager Instance = new LicenseManager();

        private static readonly ILog log = LogManager.GetLogger(typeof(LicenseManager));
        /// <summary>
        /// Milliseconds, as System.Threading.Timer takes them: 60 * 1000 = 60000.
        /// </summary>
        private const int OneMinute = 60 * 1000;

        private Timer heartBeatTimer;
        /// <summary>
        /// Set on the first successful check and reset only when heartbeats start again; once set,
        /// failures are logged and checks go on.
        /// </summary>
        private bool hasLicenseAlreadyBeenAcquired;

        private LicenseManager() {
        }

        public void EnsureLicenseHeartbeats() {
            // Nothing happens while a timer exists, so repeated calls start no second timer.
            if (heartBeatTimer == null) {
                hasLicenseAlreadyBeenAcquired = false;

                if (log.IsInfoEnabled) {
                    log.InfoFormat("Checking license.");
                }

                // Started once held: its first check runs at once and pauses it through heartBeatTimer.
                heartBeatTimer = new Timer(state => ManageLicenses(), null, Timeout.Infinite, OneMinute);
                heartBeatTimer.Change(0, OneMinute);
            }
        }

        public void StopLicenseHeartbeats() {
            if (heartBeatTimer != null) {
                if (log.IsInfoEnabled) {
                    log.InfoFormat("Stopping license checks.");
                }

                // Disposed and nulled, so a later EnsureLicenseHeartbeats builds a new timer.
                heartBeatTimer.Dispose();
                heartBeatTimer = null;
            }
        }

        private void ManageLicenses() {
            bool result = false;
            try {
                // Paused during the check, so a slow check is not overlapped by the next tick.
                DisableTimerWhileHandlingTimerEvents();
                try {
                    result = TaskData.Instance.CheckLicense();
                    if (!result) {
                        log.Error("LicenseManager.ManageLicenses: QDictate License check failed!");
                    }
                    if (result && !hasLicenseAlreadyBeenAcquired) {
                        hasLicenseAlreadyBeenAcquired = true;
                    }
                }
                catch (Exception exc) {
                    log.ErrorFormat("Exception while checking license : {0}.", exc);
                    // An exception leaves result false: no dialog is shown, and the timer restarts
                    // only if a license was acquired before.
                    return;
                }
                finally {
                    if (log.IsDebugEnabled) {
                        log.DebugFormat("CheckLicense returned {0}.", result);
                    }
                }
                try {
                    if (!result && !hasLicenseAlreadyBeenAcquired) {
                        ShowNoLicenseDialog();
                        log.Error("LicenseManager.ManageLicenses: QDictate License check failed, license has never been acquired!");
                    }
                }catch(Exception e) {
                    log.Error(e);
                }
            }
            finally {
                if (result || hasLicenseAlreadyBeenAcquired) {
                    // The next check comes one minute after this one finishes.
                    RestartTimer();
                }
            }
        }

        private void RestartTimer() {
            heartBeatTimer.Change(OneMinute, OneMinute);
        }

        private void DisableTimerWhileHandlingTimerEvents() {
            heartBeatTimer.Change(-1, -1);
        }

        private void CancelReport() {
            EmbeddedReportingContext.Instance.CurrentState.CancelReport(new CancelReportEvent(this, EventArgs.Empty));
        }

        private void ShowNoLicenseDialog() {
            // Called from the timer thread, it re-enters itself on the GUI thread, so the stop and
            // the dialog always run there.
            if (!ThreadHelper.RunsOnGuiThread) {
                ThreadHelper.ExecuteOnGuiThread(ShowNoLicenseDialog);
                return;
            }
            
            StopLicenseHeartbeats();
            GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LR.GetString("LR_ERROR_NO_LICENSE"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK);
        }
    }
}
