// Stand-in for the native image engine behind the client's StudyImageViewer (the control window that loads, lays out and draws the
// studies): the viewer members whose code sits in the engine, not in the part. It holds no images:
// a selection is the studies shown on a screen, exported as the pictures the engine draws of them, as is a key image's
// thumbnail (other thumbnails have nothing to give); its settings are the display preferences it was given.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Text;
using System.Windows.Forms;
using Quatenex.Healthcare.Impax.Integrations.GenericImaging;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public partial class StudyImageViewer
    {
        #region ISelection

        /// <summary>
        /// Starts a selection, no image marked: a left click on a screen marks the image it shows (the QC tools' selection).
        /// </summary>
        public virtual void StartSelectionMode()
        {
            selecting = true;
            shownStudies.ForEach(study => study.Marked = false);
            Invalidate();
        }

        public virtual void EndSelectionMode()
        {
            selecting = false;
            raise_SelectionComplete();
        }

        public virtual string GetActiveImageUID()
        {
            return string.Empty;
        }

        /// <summary>
        /// The images of the studies shown on a screen (the engine's picture of a study stands for its image: the study UID).
        /// </summary>
        public virtual string[] GetSelectedImagesUIDs()
        {
            return SelectedStudies().ConvertAll(study => study.Gsid.StudyUid).ToArray();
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

        /// <summary>
        /// The studies shown on a screen, each with its uid and its one image (the engine's picture, 512 pixels square as
        /// its JPEG export writes it at 100%) in the series of the image the engine shows of it (refs 0 and no series when
        /// it shows none; no key image series), as the export dialogs read it; in the selected images mode only the image
        /// marked on a study, also by its object reference (IMAGE ref).
        /// </summary>
        public virtual string getSelectionXML(SelectionModeEnum mode)
        {
            return SelectionXml("IMAGE_SELECTION", mode, study => " study_uid=\"" + Escape(study.Gsid.StudyUid) + "\"", study =>
            {
                if (mode == SelectionModeEnum.SelectedImages && !study.Marked)
                    return "";
                System.Xml.XmlElement image = ShownImage(study);
                string objectRef = image?.GetAttribute("ObjectRef"), seriesUid = Escape(image?.GetAttribute("SeriesUid"));
                return "<SERIES series_uid=\"" + seriesUid + "\" kosd_ref=\"-1\"><IMAGE_ELEMENT object_ref=\"" + Escape(objectRef ?? "0") + "\" series_uid=\"" + seriesUid
                    + "\" sop_instance_uid=\"" + Escape(image?.GetAttribute("SopInstanceUid")) + "\" image_type=\"\" image_width=\"512\" image_height=\"512\"/></SERIES>"
                    + (mode != SelectionModeEnum.SelectedImages ? "" : "<IMAGE ref=\"" + Escape(objectRef) + "\"/>");
            });
        }

        /// <summary>
        /// The selection in the mode asked for, each study with its id, description, modality, date and its one image (the
        /// engine's picture); by the mode, the series of the image the engine shows of it (no key image series) and, in the
        /// image modes, that image (in the selected images mode only a marked one).
        /// </summary>
        public virtual string getSelectionDescriptionXML(SelectionModeEnum mode)
        {
            return SelectionXml("IMAGE_SELECTION_DESCRIPTION", mode, study => string.Format(" study_ref=\"{0}\" study_uid=\"{1}\" cluster_id=\"{2}\" capability=\"{3}\" signature=\"{4}\""
                + " study_description=\"{5}\" modality_type=\"{6}\" study_date=\"{7}\" number_of_grayscale_images=\"1\"", study.Gsid.StudyRef, Escape(study.Gsid.StudyUid),
                Escape(study.Gsid.ClusterId), Escape(study.Gsid.Capability), Escape(study.Gsid.Signature), Escape(StudyColumn(study, "study.study_description")),
                Escape(StudyColumn(study, "study.modality")), Escape(study.Date)), study =>
                {
                    System.Xml.XmlElement image = mode == SelectionModeEnum.STUDY || (mode == SelectionModeEnum.SelectedImages && !study.Marked) ? null : ShownImage(study);
                    return image == null ? "" : "<SERIES series_uid=\"" + Escape(image.GetAttribute("SeriesUid")) + "\" kosd_ref=\"-1\">" + (mode == SelectionModeEnum.SERIES ? ""
                        : "<IMAGE_ELEMENT sop_instance_uid=\"" + Escape(image.GetAttribute("SopInstanceUid")) + "\"/>") + "</SERIES>";
                });
        }

        private string SelectionXml(string root, SelectionModeEnum mode, Func<ShownStudy, string> details, Func<ShownStudy, string> images)
        {
            string modeName = Array.Find(new[] { "IMAGE", "SERIES", "SELECTED_IMAGES", "KEY_IMAGES" }, name => Enum.Parse(typeof(SelectionModeEnum), name).Equals(mode)) ?? "STUDY";
            StringBuilder xml = new StringBuilder("<" + root + " mode=\"" + modeName + "\">");
            foreach (ShownStudy s in SelectedStudies())
                xml.AppendFormat("<STUDY gsid_study_uid=\"{0}\" gsid_capability=\"{1}\" gsid_cluster_id=\"{2}\" gsid_signature=\"{3}\" gsid_study_ref=\"{4}\"{5}>{6}</STUDY>",
                    Escape(s.Gsid.StudyUid), Escape(s.Gsid.Capability), Escape(s.Gsid.ClusterId), Escape(s.Gsid.Signature), s.Gsid.StudyRef, details(s), images(s));
            return xml.Append("</" + root + ">").ToString();
        }

        private static string Escape(string value)
        {
            return System.Security.SecurityElement.Escape(value ?? "");
        }

        public virtual string getSelectionDescriptionXML()
        {
            return getSelectionDescriptionXML(SelectionMode);
        }

        /// <summary>
        /// Writes the engine's picture of each selected study (512 pixels square at 100%) as JpegPath/STUDYUID.jpg
        /// (through a stream: the path may hold the client's backslashes, which only Mono's file classes map).
        /// </summary>
        public virtual void ExportSelectionToJpeg(string JpegPath, int iScalingPercentage, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
            int size = 512 * iScalingPercentage / 100;
            foreach (ShownStudy study in SelectedStudies())
                using (Bitmap picture = DrawStudy(study, size, size))
                using (var file = System.IO.File.Create(System.IO.Path.Combine(JpegPath, study.Gsid.StudyUid + ".jpg")))
                    picture.Save(file, encoder, encoderParams);
        }

        public virtual void ExportKeyImageToJpeg(GlobalStudyId globalStudyId, long keyObjectRef, string JpegPath, int iScalingPercentage, ImageCodecInfo encoder, EncoderParameters encoderParams)
        {
        }

        /// <summary>
        /// Writes an uncompressed AVI with one frame per selected study (its picture at the frame size).
        /// </summary>
        public virtual void ExportSelectionToAvi(string AviPath, int iFrameWidth, int iFrameHeight, int iFrameRate)
        {
            List<ShownStudy> studies = SelectedStudies();
            int frameSize = iFrameWidth * iFrameHeight * 4, frames = studies.Count;
            using (var avi = new System.IO.BinaryWriter(System.IO.File.Create(AviPath)))
            {
                Action<string> fourCc = text => avi.Write(Encoding.ASCII.GetBytes(text));
                fourCc("RIFF"); avi.Write(4 + 8 + 192 + 8 + 4 + frames * (8 + frameSize) + 8 + 16 * frames); fourCc("AVI ");
                fourCc("LIST"); avi.Write(192); fourCc("hdrl");
                fourCc("avih"); avi.Write(56);
                foreach (int value in new[] { 1000000 / Math.Max(1, iFrameRate), frameSize * iFrameRate, 0, 0x10, frames, 0, 1, frameSize, iFrameWidth, iFrameHeight, 0, 0, 0, 0 })
                    avi.Write(value);
                fourCc("LIST"); avi.Write(4 + 64 + 48); fourCc("strl");
                fourCc("strh"); avi.Write(56); fourCc("vids"); fourCc("DIB ");
                foreach (int value in new[] { 0, 0, 0, 1, iFrameRate, 0, frames, frameSize, -1, 0 })
                    avi.Write(value);
                foreach (short value in new short[] { 0, 0, (short)iFrameWidth, (short)iFrameHeight })
                    avi.Write(value);
                fourCc("strf"); avi.Write(40); avi.Write(40); avi.Write(iFrameWidth); avi.Write(iFrameHeight); avi.Write((short)1); avi.Write((short)32);
                foreach (int value in new[] { 0, frameSize, 0, 0, 0, 0 })
                    avi.Write(value);
                fourCc("LIST"); avi.Write(4 + frames * (8 + frameSize)); fourCc("movi");
                foreach (ShownStudy study in studies)
                    using (Bitmap picture = DrawStudy(study, iFrameWidth, iFrameHeight))
                    {
                        fourCc("00db"); avi.Write(frameSize);
                        // Bottom-up rows of blue, green, red, unused bytes.
                        for (int y = iFrameHeight - 1; y >= 0; y--)
                            for (int x = 0; x < iFrameWidth; x++)
                                avi.Write(picture.GetPixel(x, y).ToArgb());
                    }
                fourCc("idx1"); avi.Write(16 * frames);
                for (int i = 0; i < frames; i++)
                {
                    fourCc("00db"); avi.Write(0x10); avi.Write(4 + i * (8 + frameSize)); avi.Write(frameSize);
                }
            }
        }

        /// <summary>
        /// Puts the picture of the first selected study on the clipboard; false when no study is shown.
        /// </summary>
        public virtual bool ExportSelectionToClipboard()
        {
            List<ShownStudy> studies = SelectedStudies();
            if (studies.Count == 0)
                return false;
            // Not disposed: the clipboard hands the picture out when asked, after this call.
            System.Windows.Forms.Clipboard.SetImage(DrawStudy(studies[0], 512, 512));
            return true;
        }

        public virtual bool HighlightSelectedWidget()
        {
            return false;
        }

        #endregion

        #region IThumbnail, IThumbnailAffineTransform

        /// <summary>
        /// A key image's thumbnail (the key image list's): the engine's picture of the shown study that holds it.
        /// </summary>
        public virtual Image GetKeyImageBitmap(GlobalStudyId globalStudyId, long koRef, int width, int height)
        {
            ShownStudy study = shownStudies.Find(s => s.Gsid.StudyUid == globalStudyId.StudyUid);
            return study == null ? null : DrawStudy(study, width, height);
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

        /// <summary>
        /// The engine's settings: the display's preference groups it was given (SetUserPreferences), under groups.
        /// </summary>
        public virtual string GetSettings()
        {
            StringBuilder groups = new StringBuilder();
            try
            {
                System.Xml.XmlDocument preferences = new System.Xml.XmlDocument();
                preferences.LoadXml(userPreferences);
                foreach (System.Xml.XmlNode group in preferences.DocumentElement.SelectNodes("group"))
                    groups.Append(group.OuterXml);
            }
            catch (System.Xml.XmlException)
            {
            }
            return "<settings><groups>" + groups + "</groups></settings>";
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
