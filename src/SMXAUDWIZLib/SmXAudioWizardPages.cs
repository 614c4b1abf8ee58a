/*
 * Names wizard pages as the single bits 1, 2, 4 and 8; smxaudwdAll is their OR, 15.
 */
namespace SMXAUDWIZLib {
    
    [System.Runtime.InteropServices.GuidAttribute("F7D5B276-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXAudioWizardPages {
        
        smxaudwdWelcome = 1,
        
        smxaudwdVolume = 2,
        
        smxaudwdCalibrate = 4,
        
        smxaudwdSummary = 8,
        
        smxaudwdAll = 15,
    }
}
