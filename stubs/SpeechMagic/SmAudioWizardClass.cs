// Stand-in for the SpeechMagic audio wizard (COM coclass SmAudioWizardClass of SMXAUDWIZLib), the dialog
// that tunes microphone and speaker levels. Mono creates a [ComImport] class through ole32's CoCreateInstance and
// no SpeechMagic is installed here, so this plain class keeps the levels the SpeechMagic layer reads.
// Like the wizard's own window it opens after StartAudioWizard returns, on the caller's message loop: it names the
// station's microphone (winmm's one wave-in device) and the silence level it finds there (the microphone hears
// silence, stubs/DirectX, so always the same level). Finish keeps that level and raises AudioWizardComplete with
// smxaudwdOK; Cancel (or closing the window) raises it with smxaudwdUserAborted and keeps no level.
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SMXAUDWIZLib
{
    public class SmAudioWizardClass
    {
        /// <summary>The silence level the wizard finds for the station's microphone.</summary>
        private const int MicrophoneSilenceLevel = 37;

        public event _DSmAudioWizardEvents_AudioWizardCompleteEventHandler AudioWizardComplete;

        public int InVolumeChannel { get; set; }
        public int InVolumeMaster { get; set; }
        public int OutVolumeChannel { get; set; }
        public int OutVolumeMaster { get; set; }
        public int SilenceDetectionLevel { get; set; }
        public SmXLanguage UILanguage { get; set; }
        public string RecordingDevice { get; set; } = "Microphone";
        public SmXAudioWizardError LastError { get; private set; }

        public void StartAudioWizard(SmXAudioWizardPages pages)
        {
            (SynchronizationContext.Current ?? new SynchronizationContext()).Post(state =>
            {
                using (var window = new Form { Name = "SmAudioWizard", Text = "SpeechMagic Audio Wizard", FormBorderStyle = FormBorderStyle.FixedDialog,
                    StartPosition = FormStartPosition.CenterScreen, ClientSize = new Size(340, 110), MaximizeBox = false, MinimizeBox = false })
                {
                    var found = new Label { Location = new Point(12, 12), Size = new Size(316, 50),
                        Text = "Recording device: " + RecordingDevice + "\r\nSilence level found: " + MicrophoneSilenceLevel };
                    var finish = new Button { Name = "finishButton", Text = "Finish", DialogResult = DialogResult.OK, Location = new Point(172, 72) };
                    var cancel = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(253, 72) };
                    window.Controls.AddRange(new Control[] { found, finish, cancel });
                    window.AcceptButton = finish;
                    window.CancelButton = cancel;
                    if (window.ShowDialog() == DialogResult.OK)
                    {
                        SilenceDetectionLevel = MicrophoneSilenceLevel;
                        LastError = SmXAudioWizardError.smxaudwdOK;
                    }
                    else
                        LastError = SmXAudioWizardError.smxaudwdUserAborted;
                }
                if (AudioWizardComplete != null) AudioWizardComplete(LastError);
            }, null);
        }
    }
}
