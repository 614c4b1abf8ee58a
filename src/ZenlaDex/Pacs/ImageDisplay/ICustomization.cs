/*
 * Declares a customization dialog that is shown and hidden, raises CustomizationComplete, returns
 * its settings as one string, and keeps an updated flag for callers to read and reset.
 */
using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void CustomizationEventHandler();

    //
    // Interface class for the CustomizationWindow Class
    //

    public interface ICustomization
    {
        event CustomizationEventHandler CustomizationComplete;

        void ShowCustomizationDialog();
        void HideCustomizationDialog();

        string GetSettings();
        [return: MarshalAs(UnmanagedType.U1)] bool IsUpdated();
        void ResetUpdated();
    }
}
