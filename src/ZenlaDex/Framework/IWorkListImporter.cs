using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Imports worklists from files and adds them through the supplied container controller; parent
    /// is the owner window for any UI.
    /// </summary>
    public interface IWorkListImporter
    {
        /// <summary>
        /// Imports a set of WorkLists defined in a WorkList file. 
        /// </summary>
        /// <param name="files">The array of WorkListFiles to import.</param>
        /// <param name="parent">The parent control.</param>
        /// <param name="workListContainerController">The container to use to add the imported worklist too</param>
        void ImportWorkLists( string[] files, System.Windows.Forms.IWin32Window parent , IWorkListContainerController workListContainerController);
    }

}
