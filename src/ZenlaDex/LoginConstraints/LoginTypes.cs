/*
 * Declares two enumerations that XmlSerializer writes under one XML namespace: the kind of license
 * held and the outcome of trying to check one out.
 */
using System.Xml;
using System.Xml.Serialization;
namespace ZenlaDex.LoginConstraints {
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quatenex.com/hc")]
    public enum LicenseTypeType {
        Full,
        
        Demo,
        
        Lab,
        
        Service,
    }
    
    /// <summary>
    /// With no XmlEnum attributes, each member is written to XML as its own identifier, so renaming
    /// a member changes the serialized text that readers expect.
    /// </summary>
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.quatenex.com/hc")]
    public enum LicenseCheckoutStatusType {
        LicenseObtained,
        
        LicenseNotObtained,
        
        ProductCodeMismatch,
        
        ProductVersionMismatch,
        
        FloatingLicenseNotAvailable,
        
        LicenseExpired,
        
        InvalidLicense,
        
        InvalidLicensePool,
        
        LicensePoolNotActive,
        
        LicenseNotActive,
        
        LicenseCancelled,
        
        GracePeriodExpired,
        
        HwKeyNotPresent,
        NotValidRecently,
    }
}
