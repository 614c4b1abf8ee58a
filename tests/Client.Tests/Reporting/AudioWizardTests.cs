using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Interactive;
using ZenlaDex.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using Xunit;

namespace Client.Tests.Reporting
{
    /// <summary>
    /// The audio wizard of a SpeechMagic 6.1 station, run from embedded reporting before the station's first dictation.
    /// </summary>
    [Collection("Login session")]
    public class AudioWizardTests
    {
        [Fact]
        public void TheAudioWizardRunBeforeAStationsFirstDictationKeepsTheMicrophoneLevelItFound()
        {
            using (new SpeechMagicStation())
            using (var area = new ReportJobTests.ReportingArea { Radio = "_digitalRadio" })
            {
                var model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                Assert.True(model.NeedToRunAudioWizard);
                // The new report button: the audio wizard first (finished in its window), then the digital dictation.
                area.NewReport();

                Assert.IsType<NewDigitalDictationState>(area.State);
                Assert.Equal(37, model.VorLevel);
                Assert.False(model.NeedToRunAudioWizard);
                Assert.Equal(37, ControllerRegistry.Instance.DigitalOrOfflineController.DigitalOrOfflineRecorderControl.SmAudio.VORLevel);
                Assert.Equal("Microphone", FacadeInteractive.Instance().RecordingDevice);
                // Kept for the station's default recording device, and by the RIS for the physician.
                Func<string, string> sticky = name => UserPreferences.Get("zenlaDex-PreferencesImpaxTextAreaSticky", name, true).InnerText;
                Assert.Equal(new[] { "Microphone", "37" }, new[] { sticky("SpeechGeneralRecordingDevice"), sticky("SpeechGeneralSilenceDetectionLevel") });
                XElement physician = XDocument.Load(Path.Combine(area.Login.DataFolder, "ris.xml")).Root.Elements("Physician").Single(p => (string)p.Attribute("Login") == "radiologist");
                Assert.Equal("37", (string)physician.Attribute("VorLevel"));
            }
        }

        /// <summary>
        /// A SpeechMagic station (README): SpeechMagic 6.1's system folder (its version file) named by SMSystemRoot, with the
        /// radiologist's speech user's context (USERS/ABERG/RADIOLOGY), its API smapi.dll (the stand-in's library under that
        /// name) on the Path; put back at the end, its speech layer closed.
        /// </summary>
        internal sealed class SpeechMagicStation : IDisposable
        {
            private readonly string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            private readonly string installed = Environment.GetEnvironmentVariable("SMSystemRoot");
            private readonly string path = Environment.GetEnvironmentVariable("Path");

            public SpeechMagicStation()
            {
                Directory.CreateDirectory(Path.Combine(root, "DATA"));
                Directory.CreateDirectory(Path.Combine(root, "BIN"));
                Directory.CreateDirectory(Path.Combine(root, "USERS", "ABERG", "RADIOLOGY"));
                File.WriteAllText(Path.Combine(root, "DATA", "SMVERSION.INI"), "MAJOR=6.1\r\n");
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "libsmapi.so"), Path.Combine(root, "BIN", "smapi.dll"));
                // The layer of a station before this one goes (it knows the SpeechMagic version it was made with).
                FacadeInteractive.Instance().DisposeInstance();
                Environment.SetEnvironmentVariable("SMSystemRoot", root);
                Environment.SetEnvironmentVariable("Path", Path.Combine(root, "BIN"));
            }

            public void Dispose()
            {
                FacadeInteractive.Instance().DisposeInstance();
                Environment.SetEnvironmentVariable("SMSystemRoot", installed);
                Environment.SetEnvironmentVariable("Path", path);
                Directory.Delete(root, true);
            }
        }
    }
}
