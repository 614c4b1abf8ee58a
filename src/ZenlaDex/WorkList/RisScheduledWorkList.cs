using System.Collections.Generic;
using System.Linq;

using ZenlaDex;
using ZenlaDex.Instrumentation;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.WorkList
{
  public class RisScheduledWorkList : WorkListContentController
  {
    #region Construction / Destruction

    /// <summary>
    /// Constructor. takes a metaData object that contains positional information
    /// </summary>
    public RisScheduledWorkList(WorkListMetaData metaData, IEventAggregator eventAggregator, IWorkListModel workListModel, IWorkListContentModel model, WorkListContentView view)
      : base(metaData, eventAggregator, workListModel, model, view)
    {
      this.WorkListControllerType = WorkListControllerTypes.RisScheduled;
    }

    #endregion

    /// <summary>
    /// Only RIS-only or available studies are added, each by its global study id.
    /// </summary>
    public override void AddStaticStudies(List<PacsStudy> studies)
    {
      // Scheduled worklist must add studies available in RIS db as well as dicom ones
      ((IWorkListStudyManager)workListModel).AddStudiesToScheduledWorkList(WorkListDefinition, studies.Where(s => s.IsRisOnly || s.IsAvailable).Select(s => ((WorkListItem)s).GlobalStudyId).ToList());
    }

    public override bool AllowStaticStudies
    {
      get { return true; }
    }
  }
}
