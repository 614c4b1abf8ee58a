using System;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
    /// <summary>
    /// A control that holds Word: the Word application and the document shown in the control.
    /// </summary>
    public partial class WinWordControl : UserControl
    {
        public static object oMissing = System.Reflection.Missing.Value;
        public static object oTrue = true;
        public static object oFalse = false;
    }
}
