/*
 * Owner-drawn menu item that paints its text in the system menu font and, when an image is set, a
 * 14-pixel icon after the text rather than in the usual left margin. OnMeasureItem sizes the item
 * from the same font and constants that OnDrawItem uses to place the text and icon, so the two
 * must change together. The enabled state picks both the text color and which of the two images is
 * drawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
    public class DeluxeMenuItem : MenuItem
    {

        #region Constants

        /// <summary>
        /// Left indent of the text in pixels; it is also part of the sum that places the icon.
        /// </summary>
        private const int INDENT_TEXT_LEVEL = 15;
        /// <summary>
        /// Extra pixels added to the font height to get the item height.
        /// </summary>
        private const int ITEM_HEIGHT_PADDING = 4;
        /// <summary>
        /// Gap in pixels between the end of the text and the icon.
        /// </summary>
        private const int TAB_SIZE = 21;

        #endregion

        #region Fields

        private Image image;
        private Image disabledImage;
        private Font font;

        #endregion

        #region Constructors

        /// <summary>
        /// Owner drawing must be on for Windows Forms to call OnMeasureItem and OnDrawItem; the
        /// cached menu font is used by both.
        /// </summary>
        public DeluxeMenuItem()
            : base()
        {
            OwnerDraw = true;
            font = SystemInformation.MenuFont;
            ShowShortcut = false;
        }

        /// <summary>
        /// Either image may be null; OnDrawItem then draws no icon while the item is in that
        /// enabled state.
        /// </summary>
        public DeluxeMenuItem(string itemText, EventHandler handler, Image enabledImage, Image disabledImage) : this()
        {
            Text = itemText;
            Click += handler;
            this.image = enabledImage;
            this.disabledImage = disabledImage;
        }

        #endregion

        #region Public Methods

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion

        #region Public Properties

        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        public Image DisabledImage
        {
            get { return disabledImage; }
            set { disabledImage = value; }
        }

        #endregion

        #region Private Methods (override)

        /// <summary>
        /// Calculates the size of the menu item.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            base.OnMeasureItem(e);

            // For example, a font 13 pixels high gives an item 17 pixels high, leaving room for
            // the text drawn 2 pixels below the top.
            e.ItemHeight = font.Height + ITEM_HEIGHT_PADDING;
            // Width covers the indented text plus, when an image is set, the tab gap and the
            // 14-pixel icon drawn after the text.
            bool hasImage = image != null || disabledImage != null;
            e.ItemWidth = (int)Math.Ceiling(e.Graphics.MeasureString(Text, font, 1000).Width) + INDENT_TEXT_LEVEL + 1 + (hasImage ? TAB_SIZE + 14 : 0);
        }

        /// <summary>
        /// Draws a Menu item.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);

            //Determine whether the item is selected
            bool selected = ((e.State & DrawItemState.Selected) > 0);

            if (selected)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Menu, e.Bounds);
            }

            //Set an appropriate brush and image depending
            Brush textBrush = null;
            Image currentImage = null;
            // A disabled item uses gray text and the disabled image; if that image is null, no
            // icon is drawn even when an enabled image exists.
            if (Enabled)
            {
                textBrush = new SolidBrush(SystemColors.WindowText);
                currentImage = image;
            }
            else
            {
                textBrush = new SolidBrush(SystemColors.GrayText);
                currentImage = disabledImage;
            }

            e.Graphics.DrawString(Text, font, textBrush, e.Bounds.Left + INDENT_TEXT_LEVEL,
                         e.Bounds.Top + 2);

            if (currentImage != null)
            {
                Rectangle r = e.Bounds;

                // Repeats the width sum from OnMeasureItem: left edge plus 1, text width and
                // indent. For example, with bounds X 0 and text 60 pixels wide, x is 76 and the
                // icon below starts at 97.
                int x = (int)Math.Round(r.X + 1 + e.Graphics.MeasureString(Text, this.font).Width + INDENT_TEXT_LEVEL);
                int size = 14;

                int cornerVertical = 1;

                // The icon sits 2 pixels below the item's top at a fixed 14 by 14 size, so a
                // larger or smaller image is scaled to fit.
                Rectangle imageBounds = new Rectangle(x + TAB_SIZE, e.Bounds.Y + 1 + cornerVertical, size, size);
                e.Graphics.DrawImage(currentImage, imageBounds);
            }
            // The brush is created on every paint call, so it is disposed here.
            textBrush.Dispose();
        }
        #endregion
    }

}
