using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public class TransmitStudyForMediaExportEventArgs : ApplicationEventArgs
    {
        /// <summary>
        /// The Study selected for transmittal
        /// </summary>
        public IWorkListItem Item { get; set; }

        /// <summary>
        /// Destination selected for the transmitted Study
        /// </summary>
        public string AETitle { get; set; }

        /// <summary>
        /// System.Xml serialized object of class ZenlaDex.Client.Core.Data.MediaWithExportStudyParameters
        /// </summary>
        public string MediaParams { get; set; }

        /// <summary>
        /// The TransmitStudyForMediaExportEventArgs constructor
        /// </summary>
        /// <param name="item"> the worklist item</param>
        /// <param name="aeTitle">the Application Entity title</param>
        /// <param name="mediaParams">the serialized media export parameters</param>
        public TransmitStudyForMediaExportEventArgs(IWorkListItem item, string aeTitle, string mediaParams)
            : base("TransmitStudyForMediaExport")
        {
            Item = item;
            AETitle = aeTitle;
            MediaParams = mediaParams;
        }
    }
}
