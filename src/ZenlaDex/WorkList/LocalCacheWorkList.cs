/*
 * Work list controller for the local cache list that accepts studies added directly. It passes
 * only the GlobalStudyIds of qualifying studies to the work list model under this list's ListUid.
 * For example, given an available normal study, an available RIS-only study and an unavailable
 * normal study, only the first study's id is sent.
 */
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.WorkList
{
    public class LocalCacheWorkList : WorkListContentController
    {
        // CONSTRUCTOR ------------------------------------------
        // ------------------------------------------------------
        public LocalCacheWorkList(WorkListMetaData metaData,
                               IEventAggregator eventAggregator,
                               IWorkListModel workListModel,
                               IWorkListContentModel model,
                               WorkListContentView view)
            : base(metaData, eventAggregator, workListModel, model, view)
        {
            // The type tag is set after the base constructor has run, marking this controller as
            // the local cache kind.
            this.WorkListControllerType = WorkListControllerTypes.LocalCache;
        }

        #region Static Studies.

        /// <inheritdoc />
        public override bool AllowStaticStudies { get { return true; } }

        /// <inheritdoc />
        public override void AddStaticStudies(List<PacsStudy> studies)
        {
            // Only studies that are available and not RIS-only are added to the local cache work list
            this.workListModel.AddStudiesToLocalCacheWorkList(
                this.WorkListDefinition.ListUid,
                studies.Where(s => s.IsAvailable && !s.IsRisOnly)
                       .Select(s => s.GlobalStudyId).ToList());
        }

        #endregion
    }
}
