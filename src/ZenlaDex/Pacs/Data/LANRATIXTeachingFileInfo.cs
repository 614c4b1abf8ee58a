using System;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Wrapper class for the JPEG download XML
    /// </summary>
    public class LANRATIXTeachingFileInfo
    {
        /// <summary>
        /// Window width, center and rotation are taken as given and never range-checked. Width and
        /// center are strings and may be null.
        /// </summary>
        public string TFRef { get; set; }
        public int ObjectRef { get; set; }
        public int FrameNumber { get; set; }
        public string WinWidth { get; set; }
        public string WinCenter { get; set; }
        public int Rotation { get; set; }

        /// <summary>
        /// Empty default constructor (needed for serializing)
        /// </summary>
        public LANRATIXTeachingFileInfo()
        {
        }

        /// <summary>
        /// Create new LANRATIXTeachingFileInfo from parameters
        /// </summary>
        /// <param name="tfRef">Teaching file reference</param>
        /// <param name="objectRef">Object reference of image</param>
        /// <param name="frameNumber">Framenumber for multiframe images</param>
        /// <param name="winWidth">Window width of image</param>
        /// <param name="winCenter">Window center of image</param>
        /// <param name="rotation">Rotation of image</param>
        public LANRATIXTeachingFileInfo(String tfRef, int objectRef, int frameNumber, String winWidth, String winCenter, int rotation)
        {
            TFRef = tfRef;
            ObjectRef = objectRef;
            FrameNumber = frameNumber;
            WinWidth = winWidth;
            WinCenter = winCenter;
            Rotation = rotation;
        }
    }
}
