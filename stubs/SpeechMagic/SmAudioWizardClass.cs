// Stand-in for the SpeechMagic audio wizard (COM coclass SmAudioWizardClass of SMXAUDWIZLib, 028), the dialog
// that tunes microphone and speaker levels. Mono creates a [ComImport] class through ole32's CoCreateInstance and
// no SpeechMagic is installed here, so this plain class keeps the levels the SpeechMagic layer (061) reads.
// Like the wizard's own window it runs after StartAudioWizard returns: on the caller's message loop the user goes
// through its pages (Started: the levels and device set there), then it raises AudioWizardComplete with smxaudwdOK.
using System;
using System.Threading;

namespace SMXAUDWIZLib
{
    public class SmAudioWizardClass
    {
        /// <summary>The user at the wizard's pages, setting its levels and recording device.</summary>
        public static event Action<SmAudioWizardClass> Started;

        public event _DSmAudioWizardEvents_AudioWizardCompleteEventHandler AudioWizardComplete;

        public int InVolumeChannel { get; set; }
        public int InVolumeMaster { get; set; }
        public int OutVolumeChannel { get; set; }
        public int OutVolumeMaster { get; set; }
        public int SilenceDetectionLevel { get; set; }
        public SmXLanguage UILanguage { get; set; }
        public string RecordingDevice { get; set; } = "default";
        public SmXAudioWizardError LastError { get; private set; }

        public void StartAudioWizard(SmXAudioWizardPages pages)
        {
            (SynchronizationContext.Current ?? new SynchronizationContext()).Post(state =>
            {
                if (Started != null) Started(this);
                LastError = SmXAudioWizardError.smxaudwdOK;
                if (AudioWizardComplete != null) AudioWizardComplete(LastError);
            }, null);
        }
    }
}
