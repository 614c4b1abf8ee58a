using System;
using System.Linq;
using System.Windows.Forms;
using Client.Tests.ListArea;
using ZenlaDex.Framework;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.Licensing;
using Xunit;

namespace Client.Tests.Reporting
{
    [Collection("Login session")]
    public class LicenseHeartbeatTests
    {
        [Fact]
        public void TheReportingLicenseCheckReachesTheLicenseServerWhichRefuses()
        {
            using (new GrantedLogin())
            {
                TaskData.FlushInstance();
                try
                {
                    // An unreachable licence service would throw; the stand-in answers, and refuses.
                    Assert.False(TaskData.Instance.CheckLicense());
                }
                finally
                {
                    TaskData.FlushInstance();
                }
            }
        }

        [Fact]
        public void ARefusedLicenseNeverAcquiredShowsTheNoLicenseDialogAndStopsTheHeartbeat()
        {
            using (new GrantedLogin())
            using (var form = new Form())
            {
                TaskData.FlushInstance();
                // The text area as the text area controller sets it up: its view (registered as the text area's view)
                // in the main window, and the thread of the view as the one that shows dialogs.
                var view = new TextAreaView();
                form.Controls.Add(view);
                // The view's handle, as in the shown main window (CreateControl makes none for a hidden form): without it
                // InvokeRequired is false, and the dialog ran on the timer's pool thread, leaving it a WinForms context.
                IntPtr handle = view.Handle;
                TaskData.Instance.Synchronizer = view;
                string shown = null;
                var closer = new Timer { Interval = 50 };
                closer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "GenericDialogBox");
                    if (dialog != null)
                    {
                        shown = dialog.Text + "|" + string.Join("|", dialog.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(c.Controls.Cast<Control>())).Select(c => c.Text));
                        dialog.Close();
                    }
                };
                closer.Start();
                try
                {
                    LicenseManager.Instance.EnsureLicenseHeartbeats();
                    DateTime until = DateTime.Now.AddSeconds(20);
                    while (shown == null && DateTime.Now < until)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(20);
                    }
                    Assert.NotNull(shown);
                    Assert.Contains("LR_ERROR_NO_LICENSE", shown);
                    // The dialog stopped the heartbeat: no check runs until it is started again.
                    Assert.Null(typeof(LicenseManager).GetField("heartBeatTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(LicenseManager.Instance));
                }
                finally
                {
                    closer.Dispose();
                    LicenseManager.Instance.StopLicenseHeartbeats();
                    TaskData.FlushInstance();
                }
            }
        }
    }
}
