/*
 * Plain settable values for the at-a-glance section: license message flags, days left on the
 * license and password, and the requested license type, plus two empty classes.
 */
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using log4net;

namespace ZenlaDex.AtAGlance
{
    /// <summary>  
    /// Contains parameters of the At at glance section </summary>
    public class AtAGlanceOptions
    {
        public bool ShowDemoLicenseMessage { get; set; }
        public bool ShowTimeBombedLicenseMessage { get; set; }
        public int DaysToLicenseExpiry { get; set; }
        public int DaysToPasswordExpiry { get; set; }
        public string RequestedLicenseType { get; set; }
    }

    /// <summary>
    /// Has no members, so an instance carries nothing but its type.
    /// </summary>
    public class AtAGlanceDrawerOpenedEvent { }

    public class AtAGlanceDrawerClosedEvent { }
}
