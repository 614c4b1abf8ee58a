/*
 * Declares lookup of named bitmaps, optionally resized, scaled by a factor, or with one colour
 * made transparent, given as separate red, green and blue ints; it also reports the scale factor
 * and scaled size.
 */
using System.Drawing;

namespace ZenlaDex.Pacs.ImageDisplay
{
    //
    // Interface for the BitmapResourceProvider Class
    //
    public interface IBitmapResourceProvider
    {
        Bitmap GetBitmap(string bitmapName, int bitmapWidth, int bitmapHeight, int transparentColor_r, int transparentColor_g, int transparentColor_b);
        Bitmap GetBitmap(string bitmapName, int transparentColor_r, int transparentColor_g, int transparentColor_b);
        Bitmap GetBitmap(string bitmapName, int bitmapWidth, int bitmapHeight);
        Bitmap GetBitmap(string bitmapName);
        Bitmap GetScaledBitmap(string bitmapName, double ScaleFactor, int transparentColor_r, int transparentColor_g, int transparentColor_b);
        float GetBitmapScaleFactor();
        int GetScaledBitmapSize();
    }
}
