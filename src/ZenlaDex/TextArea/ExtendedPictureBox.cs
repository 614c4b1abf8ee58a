using System;
using System.Drawing;
using System.Drawing.Imaging;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.LanguageResources;
using log4net;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// This control is the report representation area which shows the images.
    /// This control has:
    /// - delete context menu
    /// - scrollbars
    /// - the image
    /// If the image is too big to show, it is scaled (by ReportUtils) first
    /// Include within creation of compiled helpfile
    /// </summary>
    public class ExtendedPictureBox : UserControl
    {
        #region Logging

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.ExtendedPictureBox");

        #endregion Logging

        #region Member Variables

        private bool _invertColors;

        /// <summary>
        /// The control owns this image. Assigning a new one through Image disposes the previous
        /// one.
        /// </summary>
        private Image image;

        #endregion Member Variables

        #region Properties

        /// <summary>
        /// The readUI image can be displayed with colors inverted.
        /// </summary>
        public bool ColorsInverted
        {
            get { return _invertColors; }

            set
            {
                _invertColors = value;
                Invalidate();
            }
        }

        /// <summary>
        /// We use an image resizing script: if the image is not readUI the image cannot be found
        /// or if not enough memory is available to load the scanned request (a message is shown)
        /// If something goes wrong the readUI image will not be loaded.
        /// </summary>
        public bool ImageNotLoaded
        {
            get;
            set;
        }

        public bool ImageOutOfMemory
        {
            get;
            set;
        }

        public Image Image
        {
            get { return image; }
            set
            {
                // Disposing the old image before swapping in the new one means callers must not
                // keep using an image they handed in earlier. Assigning the same instance again
                // disposes it.
                if (image != null)
                {
                    image.Dispose();
                }
                image = value;
                // In case if no image try to place control on the parent
                if (image == null && Parent != null)
                {
                    ClientSize = new Size(Parent.Width, Parent.Height);
                    AutoScroll = false; // autoscroll is not wanted when image==null 
                }

                Invalidate();             
            }
        }

        #endregion Properties

        #region OnPaint

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // don't paint a background when we have an image - will flicker
            if (image != null)
            {
                return;
            }
            base.OnPaintBackground(pevent);
        }

        #endregion OnPaint

        #region Method OnPaint

        /// <summary>
        /// Inverts the colors of the given image and returns it
        /// </summary>
        /// <param name="img">Image to be inverted</param>
        /// <returns>Resulting image with inverted colors</returns>
        public Image InvertImage(Image img)
        {
            if (img == null) return null;
            Bitmap bmp = null;
            try
            {
                bmp = new Bitmap(img);
                // Locking as 24bpp converts any source format, so every byte is one colour
                // channel. Alpha is lost, and the stride padding bytes are inverted too, with no
                // visible effect.
                BitmapData bmpData = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
                IntPtr Scan0 = bmpData.Scan0;
                int unSize = bmpData.Stride * bmp.Height;

                byte[] pixels = new byte[unSize];
                Marshal.Copy(Scan0, pixels, 0, unSize);
                for (int i = 0; i < pixels.Length; i++)
                {
                    // Each channel becomes 255 minus itself. For example, the pixel (10, 200, 255)
                    // becomes (245, 55, 0).
                    pixels[i] = (byte)(255 - pixels[i]);
                }
                Marshal.Copy(pixels, 0, Scan0, unSize);
                bmp.UnlockBits(bmpData);
                return bmp;
            }
            catch (Exception e)
            {
                log.Error("ExtendedPictureBox.InvertImage: ", e);
                if (bmp != null)
                {
                    bmp.Dispose();
                }
                return null;
            }

        }
       
        /// <summary>
        /// Draws the report images onto the control.
        /// Note: the standard dispose with pevent causes black rectangles
        /// to appear in pictures on the titlebar at a repaint (bug in .NET)
        /// </summary>
        /// <param name="e">Include within creation of compiled helpfile </param>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                Graphics dc = e.Graphics;

                if (image != null)
                {
                    dc.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bilinear;

                    // if image is defined then the picturebox is cleared
                    // => clearing background will also work
                    Rectangle full = new Rectangle(0, 0, Width, Height);
                    // The whole source image is stretched to the control size, so its aspect ratio
                    // follows the control, not the image.
                    dc.DrawImage(image, full, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);                   
                }
                else if (ImageNotLoaded && Parent != null)
                {   
                    using (Font font = new Font("Arial", 16f))
                    {
                        using (Brush foreBrush = new SolidBrush(CooperColors.Grey4))
                        {
                            using (StringFormat stringFormat = new StringFormat())
                            {
                                stringFormat.Alignment = StringAlignment.Center;
                                stringFormat.LineAlignment = StringAlignment.Center;
                                // The text is centred in the client rectangle of the control.
                                Rectangle area = ClientRectangle;
                                dc.DrawString(LR.GetString(ImageOutOfMemory ? "LR_SCANNED_REQUEST_IMAGE_TOO_LARGE" : "LR_FAILED_TO_LOAD_SCANNED_REQUEST"), font, foreBrush, area, stringFormat);
                            }
                        }
                    }
                }                   
            }                
            catch (Exception ex)
            {                    
                log.Error(ex.ToString());                
            }
        }

        #endregion OnPaint

    } // AV ExtendedPictureBox

}// AV namespace
