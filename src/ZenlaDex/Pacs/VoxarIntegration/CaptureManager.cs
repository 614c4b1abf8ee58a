using System.Collections.Generic;
using log4net;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// Collects the images captured in Voxar 3D (DICOM images it hands back on OnCapture) for the session that made them.
    /// </summary>
    public class CaptureManager
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CaptureManager));

        private readonly List<byte[]> captures = new List<byte[]>();

        public void AddCapture(byte[] dicomImage)
        {
            log.Debug("AddCapture(): captured image of " + (dicomImage == null ? 0 : dicomImage.Length) + " bytes");
            if (dicomImage != null)
            {
                captures.Add(dicomImage);
            }
        }

        /// <summary>
        /// The captured images, oldest first.
        /// </summary>
        public IList<byte[]> Captures
        {
            get { return captures.AsReadOnly(); }
        }
    }
}
