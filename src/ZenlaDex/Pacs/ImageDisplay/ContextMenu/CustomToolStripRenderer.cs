using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
    /// <summary>
    /// Renderer of the context menu's button strips (scope and feature buttons): the client's button colour, no borders.
    /// </summary>
    public class CustomToolStripRenderer : ToolStripProfessionalRenderer
    {
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            using (Brush brush = new SolidBrush(GuiColors.ButtonBackColor))
            {
                e.Graphics.FillRectangle(brush, e.AffectedBounds);
            }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
