using ZenlaDex.TextArea.EmbeddedReporting.Licensing;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.Reporting
{
    /// <summary>
    /// The reporting licence heartbeat of a dictation, against the stand-in's licence server, which refuses.
    /// </summary>
    [Collection("Login session")]
    public class LicenseHeartbeatTests
    {
        [Fact]
        public void ADictationStartedWithTheLicenseRefusedShowsTheNoLicenseDialogAndStopsTheHeartbeat()
        {
            using (new AudioWizardTests.SpeechMagicStation())
            using (var area = new ReportJobTests.ReportingArea { Radio = "_digitalRadio" })
            {
                // The new report button: a digital dictation, whose state starts the licence heartbeat.
                area.NewReport();
                Assert.IsType<NewDigitalDictationState>(area.State);
                Client.Tests.ImageArea.DisplayTests.PumpUntil(() => area.Dialogs.Contains("LR_ERROR_NO_LICENSE"));

                Assert.Contains("LR_ERROR_NO_LICENSE", area.Dialogs);
                // The dialog stopped the heartbeat: no check runs until it is started again.
                Assert.Null(typeof(LicenseManager).GetField("heartBeatTimer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(LicenseManager.Instance));
            }
        }
    }
}
