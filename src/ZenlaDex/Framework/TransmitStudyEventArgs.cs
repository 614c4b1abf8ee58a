using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public class TransmitStudyEventArgs : ApplicationEventArgs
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
        /// The TransmitStudyEventArgs constructor
        /// </summary>
        /// <param name="item"> the worklist item</param>
        /// <param name="aeTitle">the Application Entity title</param>
        public TransmitStudyEventArgs(IWorkListItem item, string aeTitle)
            : base("TransmitStudy")
        {
            Item = item;
            AETitle = aeTitle;
        }
    }
}
