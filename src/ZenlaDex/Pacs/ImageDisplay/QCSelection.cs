using System.Collections.Generic;
using System.Xml;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// The QC tools' (fix-up, split) selection of objects in the viewer: the user marks objects in the viewer under a
    /// marker number; the selected object references are read from the viewer's selection.
    /// </summary>
    public class QCSelection : IQCSelection
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(QCSelection));

        private readonly StudyImageViewer viewer;
        private int marker;

        public QCSelection(StudyImageViewer viewer)
        {
            this.viewer = viewer;
        }

        public void SetMultiselectMarker(int markerNumber)
        {
            marker = markerNumber;
        }

        /// <summary>
        /// The object references (IMAGE ref attributes) of the viewer's selected images.
        /// </summary>
        public long[] GetSelectedObjectRefs(int markerNumber, int addScoutsFlag)
        {
            List<long> refs = new List<long>();
            if (viewer == null)
            {
                return refs.ToArray();
            }
            string selectionXml = viewer.getSelectionXML(SelectionModeEnum.SelectedImages);
            if (string.IsNullOrEmpty(selectionXml))
            {
                return refs.ToArray();
            }
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            document.LoadXml(selectionXml);
            foreach (XmlNode node in document.SelectNodes("//IMAGE[@ref]"))
            {
                long objectRef;
                if (long.TryParse(node.Attributes["ref"].Value, out objectRef))
                {
                    refs.Add(objectRef);
                }
            }
            log.Debug("GetSelectedObjectRefs: marker " + markerNumber + ", " + refs.Count + " objects");
            return refs.ToArray();
        }

        public bool StartSelection()
        {
            if (viewer == null)
            {
                return false;
            }
            viewer.StartSelectionMode();
            return true;
        }
    }
}
