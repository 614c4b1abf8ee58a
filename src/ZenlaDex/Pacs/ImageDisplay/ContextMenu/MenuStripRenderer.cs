/*
 * Overrides of the professional renderer paint the strips in the client's colours: the whole strip
 * is filled with the button colour, then each item gets its own background and text colour from
 * its selected and enabled state.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay.ContextMenu
{
    /// <summary>
    /// Renderer of the display context menu's strips: the menu colours of the client, a highlighted item in the active
    /// button colour, no borders.
    /// </summary>
    public class MenuStripRenderer : ToolStripProfessionalRenderer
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

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            // Only an item that is both selected and enabled is highlighted, so a disabled item
            // under the pointer keeps the plain button colour.
            Color color = e.Item.Selected && e.Item.Enabled ? GuiColors.ActiveButtonBackColor : GuiColors.ButtonBackColor;
            using (Brush brush = new SolidBrush(color))
            {
                // Item backgrounds are drawn in the item's own coordinates, so the rectangle
                // starts at Point.Empty and takes the item's size.
                e.Graphics.FillRectangle(brush, new Rectangle(Point.Empty, e.Item.Size));
            }
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            // The colour is set before the base call, because the base draws the text with
            // e.TextColor.
            e.TextColor = e.Item.Enabled ? GuiColors.ButtonForeColor : SystemColors.GrayText;
            base.OnRenderItemText(e);
        }
    }
}
