/*
 * A User-type worklist controller that accepts statically added studies. AddStaticStudies passes
 * the model the ids of the studies that are RIS-only or available, keyed by this list's UID.
 */
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.WorkList
{
    public class UserWorkList : WorkListContentController
    {
        public UserWorkList(WorkListMetaData metaData, ZenlaDex.Framework.IEventAggregator eventAggregator, IWorkListModel workListModel, IWorkListContentModel model, WorkListContentView view)
            : base(metaData, eventAggregator, workListModel, model, view)
        {
            WorkListControllerType = WorkListControllerTypes.User;
        }

        public override bool AllowStaticStudies
        {
            get
            {
                return true;
            }
        }

        public override void AddStaticStudies(List<PacsStudy> studies)
        {
            // Example: three studies, one neither RIS-only nor available, add two ids. An empty
            // input passes an empty list.
            workListModel.AddStudiesToUserWorkList(WorkListDefinition.ListUid,
                studies.Where(s => s.IsRisOnly || s.IsAvailable).Select(s => s.GlobalStudyId).ToList());            
        }
    }
}
