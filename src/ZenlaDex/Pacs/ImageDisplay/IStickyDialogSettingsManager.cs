/*
 * Declares storage for remembered dialog settings keyed by window name: a window rectangle per
 * screen, a slider position and a report state. Each getter hands back its value through an out
 * parameter, and each method reports success as a bool.
 */
using System.Runtime.InteropServices;
using System.Drawing;


namespace ZenlaDex.Pacs.ImageDisplay
{
    public interface IStickyDialogSettingsManager
    {
        [return: MarshalAs(UnmanagedType.U1)] bool GetWindowPosition(string inWindowName, int inScreen, out Rectangle outWindowPosition);
        [return: MarshalAs(UnmanagedType.U1)] bool SetWindowPosition(string inWindowName, int inScreen, Rectangle inWindowPosition);
        [return: MarshalAs(UnmanagedType.U1)] bool GetSliderPosition(string inWindowName, out int outSliderPosition);
        [return: MarshalAs(UnmanagedType.U1)] bool SetSliderPosition(string inWindowName, int inSliderPosition);
        [return: MarshalAs(UnmanagedType.U1)] bool GetReportState(string inWindowName, out int outReportState);
        [return: MarshalAs(UnmanagedType.U1)] bool SetReportState(string inWindowName, int inReportState);
    }
}
