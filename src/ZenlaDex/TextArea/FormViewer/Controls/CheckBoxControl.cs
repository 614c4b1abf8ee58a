/*
 * A check box implementing IHighlightable, which shows highlighting by swapping its text-area
 * foreground and background colours.
 */
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using Quatenex.FentaRa.UI.WinForms.CooperControls;

using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
    public class CheckBoxControl : CooperCheckBox, IHighlightable
    {
        private bool highlight;
        public bool Highlight
        {
            get { return highlight; }
            set
            {
                highlight = value;
                this.BackColor = value ? GuiColors.TextareaText : GuiColors.TextareaBackground;
                this.ForeColor = value ? GuiColors.TextareaBackground : GuiColors.TextareaText;
                // Invalidate(true) also repaints any child controls so they pick up the new
                // colours.
                Invalidate(true);
            }
        }
    }
}
