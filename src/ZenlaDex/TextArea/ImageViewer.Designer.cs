namespace ZenlaDex.TextArea
{
    using System;

    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Printing;

    public class ImageViewer : UserControl
    {
        private PictureBoxPanel pictureBoxPanel;

        public ImageViewer()
        {
            InitializeComponent();

            zoomFactor = 1.0;
            extPictureBox = new ExtendedPictureBox();
            extPictureBox.AutoScroll = true;
        }

        public void Initialise()
        {
            Cursor = Cursors.Hand;
            extPictureBox.ColorsInverted = ImageInverted;
            pictureBoxPanel.Controls.Add(extPictureBox);

            extPictureBox.MouseDown += new MouseEventHandler(extPictureBox_MouseDown);
            extPictureBox.MouseUp += new MouseEventHandler(extPictureBox_MouseUp);
            extPictureBox.MouseMove += new MouseEventHandler(extPictureBox_MouseMove);

            pictureBoxPanel.OnScrollPositionChanged += new PictureBoxPanel.ScrollPositionChanged(OnScrollPositionChanged);
            _filters = ImageFilters.Invert;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (extPictureBox != null))
            {
                pictureBoxPanel.OnScrollPositionChanged -= new PictureBoxPanel.ScrollPositionChanged(OnScrollPositionChanged);

                extPictureBox.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();

            this.pictureBoxPanel = new ZenlaDex.TextArea.PictureBoxPanel();
            this.pictureBoxPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBoxPanel.AutoScroll = true;
            this.pictureBoxPanel.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxPanel.Name = "pictureBoxPanel";
            this.pictureBoxPanel.Size = new System.Drawing.Size(588, 215);
            this.pictureBoxPanel.TabIndex = 3;

            this.Controls.Add(this.pictureBoxPanel);
            this.Name = "ImageViewer";
            this.Size = new System.Drawing.Size(588, 244);

            this.ResumeLayout(false);
        }



        private Size _imageSize;

        #region Properties

        public bool ImageInverted { get; private set; }

        readonly ExtendedPictureBox extPictureBox;
        private ImageFilters _filters;
        [Flags]
        public enum ImageFilters
        {
            Invert = 0,
            Greyscale = 1
        }
        #endregion


        public bool ImageNotLoaded
        {
            get
            {
                return this.extPictureBox.ImageNotLoaded;
            }
            set
            {
                this.extPictureBox.ImageNotLoaded = value;
            }
        }

        public bool ImageOutOfMemory
        {
            get
            {
                return this.extPictureBox.ImageOutOfMemory;
            }
            set
            {
                this.extPictureBox.ImageOutOfMemory = value;
            }
        }


        private Image orgImage;

        public Image Image
        {
            get
            {
                return this.extPictureBox.Image;
            }
            set
            {
                if (this.extPictureBox.Image != null)
                {
                    this.extPictureBox.Image.Dispose();
                }
                this.extPictureBox.Image = value;
                if (this.extPictureBox != null)
                {
                    if (this.extPictureBox.Image != null)
                    {
                        _imageSize = value.Size;
                        this.pictureBoxPanel.AutoScroll = true;
                        ApplyStickySettings();
                    }
                    else
                    {
                        pictureBoxPanel.AutoScroll = false;

                    }

                }
            }
        }

        private int rotation;


        #region Image viewer methods

        private void ApplyStickySettings()
        {
            log.Debug("ApplyStickySettings(): applying sticky settings for rotation, inversion and zoomage");

            rotation = ZenlaDex.Framework.UserPreferences.GetInt("zenlaDex-PreferencesImpaxTextAreaSticky", "ScannedImageRotation", true, 0);
            if (rotation > 0)
            {
                try
                {
                    for (int count = 0; count < rotation; count++)
                    {
                        extPictureBox.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate90FlipNone);
                    }
                }
                catch (Exception ex)
                {
                    log.Error("ApplyStickySettings(): could not rotate", ex);
                }
            }

            string zoomfact = ZenlaDex.Framework.UserPreferences.GetString("zenlaDex-PreferencesImpaxTextAreaSticky", "ScannedImageZoomFactor", true, "1.0");
            try
            {
                zoomFactor = double.Parse(zoomfact, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo);
                ApplyZooming();
            }
            catch (Exception ex)
            {
                log.Error("ApplyStickySettings(): could not parse zoom factor: " + zoomfact, ex);
            }

            ImageInverted = ZenlaDex.Framework.UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxTextAreaSticky", "ScannedImageInvert", true, true);
            this.FilterStatusInvert = ImageInverted;
            if (ImageInverted)
            {
                extPictureBox.Image = extPictureBox.InvertImage(this.Image); //process inverted filter on scanned image, other types just filter the preview image
            }
        }

        public byte[] ImageBytes { private get; set; }

        static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.TextArea.ImageViewer");

        /// <summary>
        /// Attempts to print the scanned image
        /// </summary>
        /// <remarks>Using this method to send the image to the printer does not resolve the graphics limitation
        /// of not printing images larger than 65k x 65k</remarks>
        public void Print()
        {
            log.Debug("Print(): Printing");

            try
            {
                pages = 0;
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(PrintPageHandler);
                pd.Print();
            }
            catch (Exception ex)
            {
                log.Error("Print(): could not print", ex);
            }


        }

        private int pages;
        private void PrintPageHandler(Object o, PrintPageEventArgs e)
        {
            try
            {
                if (orgImage != null) orgImage.Dispose();
                orgImage = Image.FromStream(new System.IO.MemoryStream(ImageBytes));
                orgImage.SelectActiveFrame(System.Drawing.Imaging.FrameDimension.Page, pages);

                Bitmap tmpBitmap = new System.Drawing.Bitmap(orgImage, orgImage.Width, orgImage.Height);

                int A4width2 = Convert.ToInt32(Math.Round(793.7007874015749));
                int A4height2 = Convert.ToInt32(Math.Round(1122.5196850393702));
                Image fixedImage = FixedSize(tmpBitmap, A4width2, A4height2);
                tmpBitmap.Dispose();

                e.Graphics.DrawImage(fixedImage, new Point(10, 10));
                fixedImage.Dispose();

                if (pages < orgImage.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page) - 1)
                {
                    pages++;
                    e.HasMorePages = true;
                }
                else
                {
                    e.HasMorePages = false;
                }
            }
            catch (Exception ex)
            {
                log.Error("PrintPageHandler: Exception caught printing page.", ex);
            }
        }

        public Image FixedSize(Image imgPhoto, int newWidth, int newHeight)
        {
            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;

            int destWidth = 0;
            int destHeight = 0;

            try
            {
                float nPercentW = ((float)newWidth / (float)sourceWidth);
                float nPercentH = ((float)newHeight / (float)sourceHeight);
                float nPercent;
                if (nPercentH < nPercentW)
                {
                    nPercent = nPercentH;
                    destWidth = System.Convert.ToInt16((newWidth - (sourceWidth * nPercent)) / 2);
                }
                else
                {
                    nPercent = nPercentW;
                    destHeight = System.Convert.ToInt16((newHeight - (sourceHeight * nPercent)) / 2);
                }
                int width = (int)(sourceWidth * nPercent);
                int height = (int)(sourceHeight * nPercent);
                Bitmap newImage = new System.Drawing.Bitmap(newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                newImage.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);

                Graphics graph = System.Drawing.Graphics.FromImage((System.Drawing.Image)newImage);
                graph.Clear(System.Drawing.Color.White);
                graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graph.DrawImage(imgPhoto, new System.Drawing.Rectangle(destWidth, destHeight, width, height), new System.Drawing.Rectangle(0, 0, sourceWidth, sourceHeight), System.Drawing.GraphicsUnit.Pixel);
                graph.Dispose();
                return newImage;
            }
            catch (Exception ex)
            {
                log.Error("FixedSize: " + ex);
            }
            return null;
        }

        public Image ScaleByPercent(Image imgPhoto, int percent)
        {
            float nPercent = ((float)percent / 100);

            int sourceWidth = imgPhoto.Width;
            int sourceHeight = imgPhoto.Height;
            int sourceX = 0;
            int sourceY = 0;

            int destX = 0;
            int destY = 0;
            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            Bitmap newImage = new System.Drawing.Bitmap(destWidth, destHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            newImage.SetResolution(imgPhoto.HorizontalResolution, imgPhoto.VerticalResolution);

            Graphics grPhoto = System.Drawing.Graphics.FromImage((System.Drawing.Image)newImage);
            grPhoto.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            grPhoto.DrawImage(imgPhoto, new System.Drawing.Rectangle(destX, destY, destWidth, destHeight), new System.Drawing.Rectangle(sourceX, sourceY, sourceWidth, sourceHeight), System.Drawing.GraphicsUnit.Pixel);
            grPhoto.Dispose();
            return newImage;
        }

        /// <summary>
        /// Changes the size of the image to the new specified dimensions
        /// </summary>
        /// <remarks>X and Y ratio are kept, so to stretch anything, always apply rotate first. </remarks>
        /// <param name="newWidth">Size</param>
        /// <param name="maxHeight"></param>
        /// <param name="onlyResizeIfWider"></param>
        /// <returns>Image resized according to parameters</returns>
        /// <remarks>Beware of placing this method in a draw loop, since the image is disposed and re-created. This will have an impact on performance</remarks>
        public Image ResizeImage(int newWidth, int maxHeight, bool onlyResizeIfWider)
        {
            Image image = extPictureBox.Image;
            // aanpassing ivm gdi+ fouten
            image.RotateFlip(RotateFlipType.Rotate180FlipNone);
            image.RotateFlip(RotateFlipType.Rotate180FlipNone);

            if (onlyResizeIfWider)
            {
                if (image.Width <= newWidth)
                {
                    // no resize, keep original
                    newWidth = image.Width;
                }
            }

            int newHeight = image.Height * newWidth / image.Width;

            if (newHeight > maxHeight)
            {
                // Resize with height instead
                newWidth = image.Width * maxHeight / image.Height;
                newHeight = maxHeight;
            }

            Image resizedImage = image.GetThumbnailImage(newWidth, newHeight, null, IntPtr.Zero);
            image.Dispose();
            return resizedImage;
        }

        public void ZoomIn()
        {
            log.Debug("ZoomIn(): zooming in");

            try
            {
                double newZoomFactor = zoomFactor * Math.Sqrt(2); // 41% increment (twice 20%)
                if (newZoomFactor < 10) // JAVA: max 1000%
                {
                    zoomFactor = newZoomFactor;
                    ApplyZooming();
                } // if
            }
            catch (Exception ex)
            {
                log.Error("ZoomIn(): could not zoom in", ex);
            }

        }

        public void ZoomOut()
        {
            log.Debug("ZoomOut(): zooming out");

            try
            {
                double newZoomFactor = zoomFactor / Math.Sqrt(2); // sqrt(2): 41% increment (twice 20%)
                if (newZoomFactor > 0.01)
                {
                    zoomFactor = newZoomFactor;
                    ApplyZooming();
                } // if
            }
            catch (Exception ex)
            {
                log.Error("ZoomOut(): could not zoom out", ex);
            }
        }

        private double zoomFactor = 1.0;

        public void Zoom1To1()
        {
            log.Debug("Zoom1To1(): zooming 1 to 1");

            try
            {
                ResetScrollPosition();
                zoomFactor = 1.0;
                ApplyZooming();
            }
            catch (Exception ex)
            {
                log.Error("Zoom1To1(): could not zoom 1 to 1", ex);
            }
        }

        public void ZoomToFitWidth()
        {
            log.Debug("ZoomToFitWidth(): zooming to fit width");

            try
            {
                ResetScrollPosition();

                if (extPictureBox.Image != null)
                {
                    int targetWidth = pictureBoxPanel.ClientSize.Width - 2;
                    if (targetWidth < 1) targetWidth = 1;

                    // assume no rotation or 0 or 180 deg rotation
                    int sourceWidth = _imageSize.Width;

                    // if the rotation is 90 or 270 deg rotation we take the height now
                    if (rotation % 2 == 1) sourceWidth = _imageSize.Height;

                    zoomFactor = (Convert.ToDouble(targetWidth) / Convert.ToDouble(sourceWidth));
                    ApplyZooming();
                } // if
            }
            catch (Exception ex)
            {
                log.Error("ZoomToFitWidth(): could not zoom to fit width", ex);
            }
        }

        public void ZoomToFitHeight()
        {
            log.Debug("ZoomToFitHeight(): zooming to fit height");

            try
            {
                ResetScrollPosition();

                if (extPictureBox.Image != null)
                {
                    int targetHeight = pictureBoxPanel.ClientSize.Height - 1;
                    if (targetHeight < 1) targetHeight = 1;

                    int sourceHeight = _imageSize.Height;

                    // if the rotation is 90 or 270 deg rotation we take the width now
                    if (rotation % 2 == 1) sourceHeight = _imageSize.Width;

                    zoomFactor = (Convert.ToDouble(targetHeight) / Convert.ToDouble(sourceHeight));
                    ApplyZooming();
                } // if
            }
            catch (Exception ex)
            {
                log.Error("ZoomToFitHeight(): could not zoom to fit height", ex);
            }
        }

        /// <summary>
        /// Rotate the image 90 deg right or left
        /// </summary>
        /// <param name="right">True rotates 90 degrees right, false rotates 90 deg left</param>
        public void RotateImage(bool right)
        {
            log.Debug("RotateImage(): rotating");

            try
            {
                if (right)
                {
                    extPictureBox.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    rotation++;
                }
                else
                {
                    extPictureBox.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    rotation--;
                }

                extPictureBox.Size = new Size(extPictureBox.Height, extPictureBox.Width);
                extPictureBox.Invalidate();

                if (rotation < 0) rotation = 4 + rotation;
                rotation = rotation % 4;

                ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ScannedImageRotation", rotation.ToString(System.Globalization.NumberFormatInfo.InvariantInfo), true, false);
            }
            catch (Exception ex)
            {
                log.Error("RotateImage(): could not rotate", ex);
            }
        }

        public void InvertImage()
        {
            log.Debug("InvertImage(): inverting");

            try
            {
                extPictureBox.Image = extPictureBox.InvertImage(this.Image);
                ImageInverted = !ImageInverted;
                extPictureBox.ColorsInverted = ImageInverted;
                ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ScannedImageInvert", System.Xml.XmlConvert.ToString(extPictureBox.ColorsInverted), true, false);
            }
            catch (Exception ex)
            {
                log.Error("InvertImage(): could not invert", ex);
            }
        }

        public int GetPreferedHeight()
        {
            // picturebox + scrollbar
            return extPictureBox.Height + 32;
        }

        #endregion

        #region Filters
        [DefaultValue(ImageFilters.Invert)]
        public ImageFilters Filters
        {
            get
            {
                return _filters;
            }
            set
            {
                _filters = value;
            }
        }

        public bool FilterStatusInvert
        {
            get
            {
                return ImageInverted;
            }
            set
            {
                ImageInverted = value;
                extPictureBox.ColorsInverted = ImageInverted;
            }
        }

        #endregion

        #region Drag stuff

        private void ApplyZooming()
        {
            log.Debug("ApplyZooming(): applying zooming");

            try
            {
                if (extPictureBox.Image != null)
                {
                    int newImageWidth = Convert.ToInt32(_imageSize.Width * zoomFactor);
                    int newImageHeight = Convert.ToInt32(_imageSize.Height * zoomFactor);

                    if (newImageWidth < 16383 && newImageHeight < 16383)
                    {
                        extPictureBox.Size = (rotation % 2 == 1) ? new Size(newImageHeight, newImageWidth) : new Size(newImageWidth, newImageHeight);
                        extPictureBox.Invalidate();
                    }
                    else //If the image is larger than the max size (16383 * 16383) the zoom factor is resized.
                    {
                        zoomFactor = zoomFactor / Math.Sqrt(2);
                    }

                    string zoomAsString = zoomFactor.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
                    ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky", "ScannedImageZoomFactor", zoomAsString, true, false);
                }
            }
            catch (Exception ex)
            {
                log.Error("ApplyZooming(): could not apply zooming", ex);
            }

        }

        bool _dragging = false;
        int _mouseXOnStartDragging = 0;
        int _mouseYOnStartDragging = 0;
        Point _scrollPosOnStartDragging = new Point(0, 0);

        /// <summary>
        /// Start of the dragging = get the mouse coordinates
        /// </summary>
        private void extPictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            _dragging = true;

            // Absolute MOUSE coordinates
            _mouseXOnStartDragging = MousePosition.X;
            _mouseYOnStartDragging = MousePosition.Y;
        }

        /// <summary>
        /// End of dragging = remember scroll position
        /// </summary>
        private void extPictureBox_MouseUp(object sender, MouseEventArgs e)
        {
            _dragging = false;

            _scrollPosOnStartDragging = pictureBoxPanel.AutoScrollPosition;
        }

        /// <summary>
        /// Dragging
        /// </summary>
        private void extPictureBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (_dragging)
            {
                // Absolute MOUSE coordinates
                Point absoluteMousePoint = MousePosition;

                // Mouse delta
                int mouseDeltaX = absoluteMousePoint.X - _mouseXOnStartDragging;
                int mouseDeltaY = MousePosition.Y - _mouseYOnStartDragging;

                // Sofar known scroll position
                Point scrollPos = new Point(-_scrollPosOnStartDragging.X - mouseDeltaX, -_scrollPosOnStartDragging.Y - mouseDeltaY);

                // Apply scroll position
                pictureBoxPanel.AutoScrollPosition = scrollPos;
            }
        }

        private void ResetScrollPosition()
        {
            _scrollPosOnStartDragging = new Point(0, 0);
            pictureBoxPanel.AutoScrollPosition = _scrollPosOnStartDragging;
        }

        private void OnScrollPositionChanged(object sender)
        {
            _scrollPosOnStartDragging = pictureBoxPanel.AutoScrollPosition;
        }
        #endregion


    }
}
