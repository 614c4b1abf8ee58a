/*
 * Holds a worklist metadata service together with the worklist type it applies to, as one object
 * filled through the constructor.
 */
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1FlexGrid.Util;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework.Services;
using ZenlaDex.WorkListSelector;

namespace ZenlaDex.WorkListSelector
{
    #region Helper hContain
    /// <summary>
    /// To Load the Async data
    /// </summary>
    class LoadAsyncResult
    {
        /// <summary>
        /// Publicly settable, so the service can be swapped after construction, unlike
        /// WorkListType, which only the constructor sets.
        /// </summary>
        public IWorklistMetaDataService ThisService { get; set; }
        /// <summary>
        /// one of the worklist type
        /// </summary>
        public WorkListTypes WorkListType { get; private set; }     

        public LoadAsyncResult(IWorklistMetaDataService thisService, WorkListTypes workListType)
        {
            ThisService = thisService;
            WorkListType = workListType;
        }
    }
    #endregion
}
