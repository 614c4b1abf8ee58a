/*
 * Work list controller for a RIS user list that accepts studies added directly. It forwards their
 * GlobalStudyIds to the work list model under this list's ListUid.
 */
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.WorkList
{
    public class RisUserWorkList : WorkListContentController
    {
        // CONSTRUCTOR ------------------------------------------
        // ------------------------------------------------------
        public RisUserWorkList(WorkListMetaData metaData,
                               IEventAggregator eventAggregator,
                               IWorkListModel workListModel,
                               IWorkListContentModel model,
                               WorkListContentView view)
            : base(metaData, eventAggregator, workListModel, model, view)
        {
            this.WorkListControllerType = WorkListControllerTypes.RisUser;
        }

        #region Static Studies.

        /// <inheritdoc />
        public override void AddStaticStudies(List<PacsStudy> studies)
        {
            // The filter is an OR: a RIS-only study passes even when not available, while a
            // non-RIS study must be available. For example, an unavailable RIS-only study is kept
            // and an unavailable normal study is dropped.
            this.workListModel.AddStudiesToUserWorkList(
                this.WorkListDefinition.ListUid,
                studies.Where(s => s.IsRisOnly || s.IsAvailable)
                       .Select(s => s.GlobalStudyId).ToList());
        }

        /// <inheritdoc />
        public override bool AllowStaticStudies { get { return true; } }

        #endregion
    }
}
