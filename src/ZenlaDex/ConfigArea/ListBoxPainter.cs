using System;
using System.Drawing;


namespace ZenlaDex.ConfigArea
{
    public class ListBoxPainter
    {
        /// <summary>
        /// Indicates how much to shift image paints to the right to indent.
        /// </summary>
        public const int LISTBOX_IMAGE_TAB_SIZE = 12;

        /// <summary>
        /// Indicates the height of the image for the list box tag.
        /// </summary>
        public const int LISTBOX_IMAGE_DIMENSION = 14;

        private Graphics graphics;

        private Rectangle rectangle;

        /// <summary>
        /// Constructor
        /// </summary>
        public ListBoxPainter( Graphics graphics, Rectangle rectangle)
        {
            this.graphics = graphics;
            this.rectangle = rectangle;
        }

        /// <summary>
        /// Draw tah text.
        /// </summary>
        /// <param name="text">String to draw</param>
        /// <param name="font">Font of tah</param>
        /// <param name="brush">Brush used for painting tag area.</param>
        public void DrawText(string text, Font font, Brush brush)
        {
            graphics.DrawString(
                text, 
                font, 
                brush, 
                new Point(rectangle.X, rectangle.Y)
                );
        }

        public void DrawBackground(Brush brush)
        {
            graphics.FillRectangle(brush, rectangle);
        }

        /// <summary>
        /// Each image is preceded by a tab gap of LISTBOX_IMAGE_TAB_SIZE and drawn in a square of
        /// LISTBOX_IMAGE_DIMENSION. With startPos 100, the first image lands at x=112 and the
        /// second at 112+14+12=138.
        /// </summary>
        public void DrawImages(int startPos, params Image[] images)
        {
            int imageLeftPos = startPos;
            int imageIndentWidthy;
            Rectangle imageRect;

            foreach(Image image in images)
            {
                // The image is scaled into the square, so the vertical offset centres that square
                // in the row. A 16-pixel-high row shifts it down (16-14)/2 = 1 pixel.
                imageIndentWidthy = (this.rectangle.Height - ListBoxPainter.LISTBOX_IMAGE_DIMENSION)/2;
                imageLeftPos += LISTBOX_IMAGE_TAB_SIZE;
                imageRect = new Rectangle(
                    imageLeftPos, 
                    this.rectangle.Y + 1 + imageIndentWidthy,
                    ListBoxPainter.LISTBOX_IMAGE_DIMENSION,
                    ListBoxPainter.LISTBOX_IMAGE_DIMENSION
                    );
                graphics.DrawImage(image, imageRect);
                imageLeftPos += ListBoxPainter.LISTBOX_IMAGE_DIMENSION;
            }
        }

        /// <summary>
        /// Examines string length and font and returns where the text ends.
        /// </summary>
        /// <param name="text">String to examine</param>
        /// <param name="font">Font to calculate size.</param>
        /// <returns>x coordinate at end of text</returns>
        public int DetermineTextEndpoint(string text, Font font)
        {
            // Adds a 1-pixel margin and rounds the measured float width. With X=10 and a measured
            // width of 40.6, the result is 52.
            return (int)Math.Round(
                rectangle.X + 1 + graphics.MeasureString(text, font).Width
                );
        }
    }
}
