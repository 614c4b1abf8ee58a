// Stand-in for the native image engine behind 066's StudyImageViewer (the control window that loads, lays out and draws the
// studies): the viewer members whose code sits in the engine, not in the part. It holds no images: selections are empty,
// exports and thumbnails have nothing to give, customization has no settings.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Quatenex.Healthcare.Impax.Integrations.GenericImaging;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public partial class StudyImageViewer
    {
        #region ISelection

        public virtual void StartSelectionMode()
        {
        }

        public virtual void EndSelectionMode()
        {
            raise_SelectionComplete();
        }

        public virtual string GetActiveImageUID()
        {
            return string.Empty;
        }

        public virtual string[] GetSelectedImagesUIDs()
        {
            return new string[0];
        }

        public virtual byte[] GetHeader(string ImageUID)
        {
            return new byte[0];
        }

        public virtual byte[] GetPixelData(string ImageUID)
        {
            return new byte[0];
        }

        /// <summary>
        /// The user draws the region on the screen; the stand-in takes the whole picture as drawn and completes at once.
        /// </summary>
        public virtual void StartRegionSelectionMode()
        {
            BeginInvoke((MethodInvoker)raise_SelectionComplete);
        }

        /// <summary>
        /// The histogram of the selected region: the grey levels (0-255) of the engine's own picture.
        /// </summary>
        public virtual IHistogram GetHistogram()
        {
            int[] counts = new int[256];
            using (Bitmap picture = new Bitmap(Math.Max(1, ClientSize.Width), Math.Max(1, ClientSize.Height)))
            {
                DrawToBitmap(picture, new Rectangle(Point.Empty, picture.Size));
                for (int y = 0; y < picture.Height; y++)
                {
                    for (int x = 0; x < picture.Width; x++)
                    {
                        Color pixel = picture.GetPixel(x, y);
                        counts[(pixel.R + pixel.G + pixel.B) / 3]++;
                    }
                }
            }
            return Module1.NewHistogram("", counts);
        }

        public virtual string getSelectionXML()
        {
            return getSelectionXML(SelectionMode);
        }

        public virtual string getSelectionXML(SelectionModeEnum mode)
        {
            return string.Empty;
        }

        public virtual string getSelectionDescriptionXML(SelectionModeEnum mode)
        {
            return string.Empty;
        }

        public virtual string getSelectionDescriptionXML()
        {
            return getSelectionDescriptionXML(SelectionMode);
        }

        public virtual void ExportSelectionToJpeg(string JpegPath, int iScalingPercentage, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
        }

        public virtual void ExportKeyImageToJpeg(GlobalStudyId globalStudyId, long keyObjectRef, string JpegPath, int iScalingPercentage, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
        }

        public virtual void ExportSelectionToAvi(string AviPath, int iFrameWidth, int iFrameHeight, int iFrameRate)
        {
        }

        public virtual bool ExportSelectionToClipboard()
        {
            return false;
        }

        public virtual bool HighlightSelectedWidget()
        {
            return false;
        }

        #endregion

        #region IThumbnail, IThumbnailAffineTransform

        public virtual Image GetKeyImageBitmap(GlobalStudyId globalStudyId, long koRef, int width, int height)
        {
            return null;
        }

        public virtual Image GetCompletedBitmapRequest(string identifier, int width, int height)
        {
            return null;
        }

        public virtual void getImageXML(string objectUid, int frameNumber, GlobalStudyId globalStudyId, ref string selectionXML, ref string descriptionXML)
        {
        }

        public virtual bool AddScalingCrop(string identifier, Rectangle originalRoam, Rectangle viewportDimensions, ref Point scaledDimensions, ref Point scaledOffset)
        {
            return false;
        }

        public virtual bool AddTrueSizeCrop(string identifier, double originalPixelSpacing, double pagePixelSpacing, Rectangle originalRoam, Rectangle viewportDimensions, ref Point scaledDimensions, ref Point scaledOffset)
        {
            return false;
        }

        public virtual bool AddTranslation(string identifier, Rectangle scaledRoamBox, Point scaledImageDimensions, ref Rectangle originalRoamBox)
        {
            return false;
        }

        #endregion

        #region ICustomization

        public virtual void ShowCustomizationDialog()
        {
        }

        public virtual void HideCustomizationDialog()
        {
            raise_CustomizationComplete();
        }

        public virtual string GetSettings()
        {
            return string.Empty;
        }

        public virtual bool IsUpdated()
        {
            return false;
        }

        public virtual void ResetUpdated()
        {
        }

        #endregion

        #region IExportFactory

        public virtual IGetExport CreateExport(ExportType exportType)
        {
            return new NoExport();
        }

        /// <summary>An export with nothing to write: the engine holds no images.</summary>
        private sealed class NoExport : IGetExport
        {
            public void Start(Quatenex.Healthcare.Impax.Integrations.IWriter writer, Quatenex.Healthcare.Impax.Integrations.ObjectIdentifiers[] objectIdentifiers, bool strictReturnOrder)
            {
            }

            public void Cancel()
            {
            }
        }

        #endregion

        #region Memory

        /// <summary>
        /// The engine's MAX_MEM_PROCESS_MB: the most memory (MB) the display may take. The stand-in has no
        /// engine setting to read it from and answers -1 (not readable), so callers use their own default.
        /// </summary>
        public static double GetMaxSafeMemory()
        {
            return -1;
        }

        #endregion
    }
}
