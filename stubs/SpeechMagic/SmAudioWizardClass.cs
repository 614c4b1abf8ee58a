// Stand-in for the SpeechMagic audio wizard (COM coclass SmAudioWizardClass of SMXAUDWIZLib, 028), the dialog
// that tunes microphone and speaker levels. Mono creates a [ComImport] class through ole32's CoCreateInstance and
// no SpeechMagic is installed here, so this plain class keeps the levels the SpeechMagic layer (061) reads and
// completes at once: StartAudioWizard raises AudioWizardComplete with smxaudwdOK.
namespace SMXAUDWIZLib
{
    public class SmAudioWizardClass
    {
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
            LastError = SmXAudioWizardError.smxaudwdOK;
            if (AudioWizardComplete != null) AudioWizardComplete(LastError);
        }
    }
}
