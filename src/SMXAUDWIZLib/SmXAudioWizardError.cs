/*
 * Lists the result codes that LastError returns and AudioWizardComplete delivers, laid out as
 * HRESULTs. smxaudwdOK (0) and smxaudwdFALSE (1) are success values, and every other member is
 * negative, so it has the failure bit set. The last member aliases smxaudwdOK, so ToString on 0
 * may give either name.
 */
namespace SMXAUDWIZLib {
    
    [System.Runtime.InteropServices.GuidAttribute("F7D5B274-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioWizardError {
        
        smxaudwdOK = 0,
        
        smxaudwdPOINTER = -2147467261,
        
        smxaudwdNOTIMPL = -2147467263,
        
        smxaudwdINVALIDARG = -2147024809,

        smxaudwdFAIL = -2147467259,

        smxaudwdFALSE = 1,

        smxaudwdNotPersistent = -2147211263,

        smxaudwdAudioSystemNotUseable = -2147211262,

        smxaudwdUserAborted = -2147211261,

        smxaudwdAudioBadUsable = -2147211259,

        smxaudwdAudioNotTested = -2147211258,

        smxaudwdNoInputSignal = -2147211257,

        smxaudwdCalculationCanceled = -2147211256,

        smxaudwdDataNotUsable = -2147211255,

        smxaudwdDistortion = -2147211254,

        smxaudwdBadUsableDistortion = -2147211253,

        smxaudwdUnknown = -2147211252,

        smxaudwdUIAlreadyRunning = -2147211251,

        smxaudwdInternal = -2147209266,

        smxaudwdUnexpected = -2147209265,

        smxaudwdNotPersistentInputChannel = -2147211250,

        smxaudwdNotPersistentRecordingDevice = -2147211249,
        // The name the SpeechMagic layer (061) uses.
        SmXaudWizardErrorSuccessful = smxaudwdOK,
    }
}
