using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay.Menu
{
    /// <summary>
    /// A separator line between items of a display menu; it cannot be chosen.
    /// </summary>
    public class DisplayMenuItemSeparator : DisplayMenuItem
    {
        public DisplayMenuItemSeparator()
        {
            Enabled = false;
            Height = minHeight;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (Pen pen = new Pen(GuiColors.ButtonForeColor))
            {
                int y = Height / 2;
                e.Graphics.DrawLine(pen, 2, y, Width - 3, y);
            }
        }
    }
}
