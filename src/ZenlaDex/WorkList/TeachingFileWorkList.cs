/*
 * Work list controller for teaching file lists. It passes every dependency to
 * WorkListContentController unchanged and only sets its controller type.
 */
using ZenlaDex.Framework;

namespace ZenlaDex.WorkList
{
    public class TeachingFileWorkList : WorkListContentController
    {
        // CONSTRUCTOR ------------------------------------------
        // ------------------------------------------------------
        public TeachingFileWorkList(WorkListMetaData metaData,
                                    IEventAggregator eventAggregator,
                                    IWorkListModel workListModel,
                                    WorkListContentModel model,
                                    WorkListContentView view)
            : base(
            metaData,
            eventAggregator,
            workListModel,
            model,
            view)
        {
            // Set once the base constructor has finished, tagging the controller as the teaching
            // file kind.
            this.WorkListControllerType = WorkListControllerTypes.TeachingFile;
        }
    }
}
