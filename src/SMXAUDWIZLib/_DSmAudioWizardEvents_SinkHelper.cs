/*
 * Receives AudioWizardComplete calls from the COM object by implementing _DSmAudioWizardEvents,
 * and passes each result to m_AudioWizardCompleteDelegate.
 */
namespace SMXAUDWIZLib {
    using System.Runtime.InteropServices;

    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _DSmAudioWizardEvents_SinkHelper : _DSmAudioWizardEvents {

        public _DSmAudioWizardEvents_AudioWizardCompleteEventHandler m_AudioWizardCompleteDelegate;

        public int m_dwCookie;

        internal _DSmAudioWizardEvents_SinkHelper() {
            this.m_dwCookie = 0;
            this.m_AudioWizardCompleteDelegate = null;
        }

        /// <summary>
        /// When no delegate is set, the result is dropped without notice; the constructor starts
        /// the delegate as null and m_dwCookie as 0.
        /// </summary>
        public void AudioWizardComplete(SmXAudioWizardError result) {
            if ((this.m_AudioWizardCompleteDelegate != null)) {
                this.m_AudioWizardCompleteDelegate(result);
                return;
            }
        }
    }
}
