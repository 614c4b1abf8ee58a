using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.WorkList
{
    /// <summary>
    /// Handles all events and model changes that happen to the RIS Standard Interpretation list.
    /// </summary>
    public class RisStandardInterpretationWorkList : WorkListContentController
    {
        public RisStandardInterpretationWorkList(WorkListMetaData metaData,
                                                 IEventAggregator eventAggregator,
                                                 IWorkListModel workListModel,
                                                 WorkListContentModel model,
                                                 WorkListContentView view) :
           base(metaData, eventAggregator, workListModel, model, view)
        {
           // This list adds no behaviour beyond the base controller; it only marks itself with the
           // RIS standard interpretation controller type.
           WorkListControllerType = WorkListControllerTypes.RisStandardInterpretation;
        }
    }
}
