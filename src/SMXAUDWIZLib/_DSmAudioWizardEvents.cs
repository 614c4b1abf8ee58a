/*
 * Declares the IDispatch-only event interface through which the COM wizard calls back. Its one
 * method, AudioWizardComplete with dispatch id 1, receives an SmXAudioWizardError result, which
 * _DSmAudioWizardEvents_SinkHelper forwards to a delegate.
 */
namespace SMXAUDWIZLib {
    using System.Runtime.InteropServices;

    [System.Runtime.InteropServices.GuidAttribute("F7D5B272-AE31-11D4-88B0-0008C7691C18")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DSmAudioWizardEvents {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void AudioWizardComplete(SmXAudioWizardError Result);
    }
}
