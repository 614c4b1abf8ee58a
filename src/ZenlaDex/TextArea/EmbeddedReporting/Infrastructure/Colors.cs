/*
 * Fixed colours for the edit, view, dictation and spelling modes. The view-mode colour comes from
 * the CooperControls palette; the others come from System.Drawing.
 */
using Quatenex.FentaRa.UI.WinForms.CooperControls;

namespace ZenlaDex.TextArea.EmbeddedReporting.Infrastructure
{
    public static class Colors
    {
        public static readonly System.Drawing.Color ColorEditMode = System.Drawing.Color.Green;
        public static readonly System.Drawing.Color ColorViewMode = CooperColors.Black;
        public static readonly System.Drawing.Color ColorDictationMode = System.Drawing.Color.Red;
        public static readonly System.Drawing.Color ColorSpellingMode = System.Drawing.Color.Yellow;
    }
}
