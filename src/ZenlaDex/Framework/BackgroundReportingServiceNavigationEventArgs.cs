using System.Collections.Generic;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public class BackgroundReportingServiceNavigationEventArgs : ApplicationEventArgs
    {

        /// <summary>
        /// Gets the workList item
        /// </summary>
        public List<PacsStudy> Items { get; set; }
      

        /// <summary>
        /// Gets the status
        /// </summary>
        public PacsStudyStatus Status { get; set; }


        #region constructor

        /// <summary>
        ///  Constructor builds and inits
        /// </summary>
        public BackgroundReportingServiceNavigationEventArgs(List<PacsStudy> items, PacsStudyStatus status)
            : base("BackgroundReportingServiceNavigation")
        {
            Items = items;
            Status = status;
        }

        #endregion

    }
}
