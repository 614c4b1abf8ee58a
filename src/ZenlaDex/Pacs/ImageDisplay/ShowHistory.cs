/*
 * Callback signature that passes the control asking for the history display.
 */
using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public delegate void ShowHistory(Control sender);
}
