/*
 * Controller for a personal cycle worklist. Studies added statically are published to subscribers
 * as a cycle event, and removals are published with the cycle-list flag set. Sort ordinals
 * reported by the view are kept on the worklist definition. At shutdown the stored list is emptied
 * and, when cycle-list saving is enabled, rebuilt from the ordinals and the studies still in the
 * grid.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZenlaDex.WorkList
{
    public class PersonalCycleWorkList : WorkListContentController
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PersonalCycleWorkList));

                public PersonalCycleWorkList(WorkListMetaData metaData, IEventAggregator eventAggregator, IWorkListModel worklistModel, IWorkListContentModel model, WorkListContentView view)
            : base(metaData, eventAggregator, worklistModel, model, view)
        {
            this.WorkListControllerType = WorkListControllerTypes.PersonalCycle;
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
            // Studies marked RIS-only are dropped here, so subscribers receive only studies that
            // are not RIS-only.
            Publish<CycleItemsEvent>(new CycleItemsEvent()
            {
                Studies = studies.Where(s => !s.IsRisOnly).ToList()
            });
        }

        protected override void RaiseStudiesRemovedEvent(List<PacsStudy> studies)
        {
            Publish<StudiesRemovedFromWorkListEvent>(new StudiesRemovedFromWorkListEvent()
            {
                Studies = studies,
                IsCycleList = true
            });
        }

        protected override void RemoveStaticStudies(List<GlobalStudyId> gsids)
        {
        }

        /// <summary>
        /// Keeping the ordinals on the definition lets ShutDown later persist them through
        /// SaveWorkListOrdinals.
        /// </summary>
        protected override void workListContentView_ActiveSortOrdinalsUpdate(Hashtable ordinals)
        {
            WorkListDefinition.ActiveSortOrdinals = ordinals;
        }

        public override void ShutDown()
        {
            var listUid = this.WorkListDefinition.ListUid;
            // The stored list is cleared first so that it can be rebuilt from what the grid
            // currently shows. If clearing fails, the whole save branch is skipped and only an
            // error is logged.
            if (!this.workListModel.RemoveAllStudiesFromWorkList(listUid))
            {
                log.ErrorFormat("{0}failed to remove all studies from cycle list: {1}. Will not attempt to save cycle list.", "ShutDown: ", listUid);
            }
            else if (GuiUtilities.SaveCycleList)
            {
                base.workListContentModel.SaveWorkListOrdinals(WorkListDefinition.ListRef, WorkListDefinition.ActiveSortOrdinals);

                var grid = base.WorkListContentView.Grid;
                // If the grid is null or already disposed, the ordinals are still saved but no
                // studies are added back.
                if (grid != null && grid.IsDisposed == false)
                {
                    var studies = new List<PacsStudy>(grid.GetAllStudies());
                    // An empty grid leaves the stored list empty after the clear above.
                    if (studies.Any())
                    {
                        var wasAdded = this.workListModel.AddStudiesToUserWorkList(listUid, studies.Select(s => s.GlobalStudyId).ToList());
                        if (wasAdded == false)
                        {
                            log.Error("ShutDown: failed to add studies to cycle list: " + listUid);
                        }
                    }
                }
            }

            // Base shutdown runs in every branch, including a failed clear.
            base.ShutDown();
        }
    }
}
