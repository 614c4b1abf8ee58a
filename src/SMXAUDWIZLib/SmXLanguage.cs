/*
 * Maps UI languages to the fixed numbers that ISmAudioWizard.UILanguage exchanges; the numbers are
 * not in order, and smxDefault is 0.
 */
namespace SMXAUDWIZLib {
    
    [System.Runtime.InteropServices.GuidAttribute("F7D5B26B-AE31-11D4-88B0-0008C7691C18")]
    public enum SmXLanguage {
        
        smxEnglish = 54,
        
        smxGerman = 22,
        
        smxFrench = 29,
        
        smxDutch = 12,
        
        smxFinnish = 40,
        
        smxNorwegian = 32,
        
        smxSwedish = 19,
        
        smxSpanish = 18,
        
        smxDefault = 0,
    }
}
