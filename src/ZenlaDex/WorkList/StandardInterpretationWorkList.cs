/*
 * Work list controller for standard interpretation lists. It only tags its controller type and
 * leaves all other behaviour to WorkListContentController.
 */
using ZenlaDex.Framework;

namespace ZenlaDex.WorkList
{
    public class StandardInterpretationWorkList : WorkListContentController
    {
        // CONSTRUCTOR ------------------------------------------
        // ------------------------------------------------------
        public StandardInterpretationWorkList(WorkListMetaData metaData,
                                              IEventAggregator eventAggregator,
                                              IWorkListModel workListModel,
                                              WorkListContentModel model,
                                              WorkListContentView view)
        : base(metaData, eventAggregator, workListModel, model, view)
        {
            // The tag is set after the base constructor; this class takes the concrete
            // WorkListContentModel rather than the interface.
            this.WorkListControllerType = WorkListControllerTypes.StandardInterpretation;
        }
    }
}
