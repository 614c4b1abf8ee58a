/*
 * Combines the work list configuration, creation, loading, import and study management contracts
 * into one model, and exposes the metadata and asynchronous work list services.
 */
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Interface for the WorkList model
    /// </summary>
    public interface IWorkListModel : IWorkListConfiguration, IWorkListCreator, IWorkListLoader, IWorkListImporter, IWorkListStudyManager
    {
        IWorklistMetaDataService WorklistMetaDataService { get; }
        IAsyncWorkListService AsyncWorkListService { get; }
    }
}
