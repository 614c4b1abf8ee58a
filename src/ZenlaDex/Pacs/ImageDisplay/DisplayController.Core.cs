using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Members of the display controller that its other parts use and none of them declares.
    /// </summary>
    public partial class DisplayController
    {
        public delegate void RemovedLastItemHandler(object sender);

        /// <summary>
        /// Raised when the last item of the cycle and tab lists is removed (the series tray and patient toolbar hide).
        /// </summary>
        public event RemovedLastItemHandler RemovedLastItemEvent;

        private static StudyImageViewerWindowPositions studyImageViewerWindowManager;

        /// <summary>
        /// The sticky positions of the image area's dialogs, relative to the display window; made (and loaded) once
        /// the display window exists.
        /// </summary>
        public static StudyImageViewerWindowPositions StudyImageViewerWindowManager
        {
            get
            {
                if (studyImageViewerWindowManager == null && DisplayViewControl != null)
                {
                    studyImageViewerWindowManager = new StudyImageViewerWindowPositions(DisplayViewControl);
                    studyImageViewerWindowManager.LoadAllWindowPositions();
                }
                return studyImageViewerWindowManager;
            }
        }
    }
}
