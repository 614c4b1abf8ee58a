/*
 * A delegate type matching AudioWizardComplete, used by _DSmAudioWizardEvents_SinkHelper and
 * hidden from COM.
 */
namespace SMXAUDWIZLib {
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSmAudioWizardEvents_AudioWizardCompleteEventHandler(SmXAudioWizardError Result);
}
