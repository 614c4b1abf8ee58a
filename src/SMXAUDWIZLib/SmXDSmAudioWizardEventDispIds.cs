/*
 * Holds dispatch id 1, the id of AudioWizardComplete on _DSmAudioWizardEvents.
 */
namespace SMXAUDWIZLib {

    public enum SmXDSmAudioWizardEventDispIds {
        
        DISPID_EVENT_AUDWD_AUDIOWIZARDCOMPLETE = 1,
    }
}
