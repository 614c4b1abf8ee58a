/*
 * Content controller for standard-signature worklists. It adds no behaviour to the base controller
 * beyond setting its controller type to StandardSignature.
 */
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.WorkList
{
  public class StandardSignatureWorkList : WorkListContentController
  {
    public StandardSignatureWorkList(WorkListMetaData metaData, IEventAggregator eventAggregator, IWorkListModel workListModel, WorkListContentModel model, WorkListContentView view)
      : base(metaData, eventAggregator, workListModel, model, view)
    {
      WorkListControllerType = WorkListControllerTypes.StandardSignature;
    }
  }
}
