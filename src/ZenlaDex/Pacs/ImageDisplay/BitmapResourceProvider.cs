/*
 * Hands out bitmaps by name through one shared instance, passing each request to ImpaxGraphics and
 * building the transparent color from separate red, green and blue values. It also holds a scale
 * factor and a scaled size, which Initialize sets and the two getters return; the GetBitmap
 * overloads do not use them.
 */
using System.Drawing;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// The bitmaps of the image display's buttons and menus (from the client's graphics resources), scaled by the
    /// display's bitmap scale. One instance serves the display and the viewer.
    /// </summary>
    public sealed class BitmapResourceProvider : IBitmapResourceProvider
    {
        private static readonly BitmapResourceProvider instance = new BitmapResourceProvider();

        /// <summary>
        /// Stays 1.0, and scaledBitmapSize stays 0, until Initialize is called.
        /// </summary>
        private float bitmapScale = 1.0f;
        private int scaledBitmapSize;

        /// <summary>
        /// Private, so Instance is the only way to reach this class.
        /// </summary>
        private BitmapResourceProvider()
        {
        }

        public static BitmapResourceProvider Instance
        {
            get { return instance; }
        }

        public void Initialize(double scale, int scaledSize)
        {
            // Narrowed to float; a later call to Initialize replaces both values.
            bitmapScale = (float)scale;
            scaledBitmapSize = scaledSize;
        }

        public Bitmap GetBitmap(string bitmapName, int bitmapWidth, int bitmapHeight, int transparentColor_r, int transparentColor_g, int transparentColor_b)
        {
            // The three-argument FromArgb gives an opaque color and throws ArgumentException if a
            // component is outside 0 to 255.
            return ImpaxGraphics.GetBitmap(bitmapName, bitmapWidth, bitmapHeight, Color.FromArgb(transparentColor_r, transparentColor_g, transparentColor_b));
        }

        public Bitmap GetBitmap(string bitmapName, int transparentColor_r, int transparentColor_g, int transparentColor_b)
        {
            return ImpaxGraphics.GetBitmap(bitmapName, Color.FromArgb(transparentColor_r, transparentColor_g, transparentColor_b));
        }

        public Bitmap GetBitmap(string bitmapName, int bitmapWidth, int bitmapHeight)
        {
            return ImpaxGraphics.GetBitmap(bitmapName, bitmapWidth, bitmapHeight);
        }

        public Bitmap GetBitmap(string bitmapName)
        {
            return ImpaxGraphics.GetBitmap(bitmapName);
        }

        /// <summary>
        /// ScaleFactor is passed on as given and does not depend on bitmapScale.
        /// </summary>
        public Bitmap GetScaledBitmap(string bitmapName, double ScaleFactor, int transparentColor_r, int transparentColor_g, int transparentColor_b)
        {
            return ImpaxGraphics.GetScaledBitmap(bitmapName, ScaleFactor, Color.FromArgb(transparentColor_r, transparentColor_g, transparentColor_b));
        }

        public float GetBitmapScaleFactor()
        {
            return bitmapScale;
        }

        public int GetScaledBitmapSize()
        {
            return scaledBitmapSize;
        }
    }
}
