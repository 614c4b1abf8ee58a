/*
 * A work list controller of the scheduled type. It accepts static studies and passes the
 * identifiers of the studies it adds to the work list model.
 */
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.WorkList
{
    public class ScheduledWorkList : WorkListContentController
    {
        public ScheduledWorkList(WorkListMetaData metaData, IEventAggregator eventAggregator, IWorkListModel workListModel, IWorkListContentModel model, WorkListContentView view)
            : base(metaData, eventAggregator, workListModel, model, view)
        {
            WorkListControllerType = WorkListControllerTypes.Scheduled;
        }

        public override bool AllowStaticStudies { get { return true; } }

        public override void AddStaticStudies(List<PacsStudy> studies)
        {
            // Only studies that are RIS-only or available are kept, and their global IDs go to
            // this list's definition. Other studies are dropped without notice, and an empty
            // result still calls the model.
            workListModel.AddStudiesToScheduledWorkList(WorkListDefinition,
                studies.Where(s => s.IsRisOnly || s.IsAvailable).Select(s => s.GlobalStudyId).ToList());
        }
    }
}
