/*
 * Builds a worklist controller for a given type. Each call creates a new content model and view
 * for the controller and shares the parent's event aggregator, or makes a private one when there
 * is no parent. It then copies the metadata, picks the controller class from the type and links
 * the controller back to its parent.
 */
using System;

using ZenlaDex.Framework;
using ZenlaDex.AdvancedSearch;
using ZenlaDex.SimpleFinder;

namespace ZenlaDex.WorkList
{
  /// <summary>
  /// factory for creating worklist controllers based on their type 
  /// </summary>
  public class WorkListFactory
  {
    /// <summary>
    /// creates a WorkListController of the worklist type specified
    /// </summary>
    public static IWorkList CreateWorkList(IController parentController, WorkListControllerTypes worklistType, WorkListMetaData metaData, IWorkListModel workListModel)
    {
      IController result;

      // Without a parent, the worklist gets its own EventAggregator, separate from every other
      // controller created here without a parent.
      IEventAggregator eventAggregator = (parentController != null) ? parentController.EventAggregator : new EventAggregator();

      // workListModel must not be null, because its services are used to create the new content
      // model.
      WorkListContentModel workListContentModel = new WorkListContentModel(workListModel.WorklistMetaDataService, workListModel.AsyncWorkListService);
      WorkListContentView workListContentView = new WorkListContentView();

      // make a copy of the meta-data as it can be shared
      if (metaData != null) metaData = new WorkListMetaData(metaData);

      // Each supported type maps to one controller class, and all of them receive the same five
      // arguments. Any unlisted value throws an ApplicationException that names the type.
      switch (worklistType)
      {
      case WorkListControllerTypes.AdvancedFinder:
        result = new AdvancedSearchController(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.SimpleFinder:
        result = new FinderController(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.Scheduled:
        result = new ScheduledWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.StandardInterpretation:
        result = new StandardInterpretationWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.StandardSignature:
        result = new StandardSignatureWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.TeachingFile:
        result = new TeachingFileWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.User:
        result = new UserWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.LocalCache:
        result = new LocalCacheWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.PersonalCycle:
        result = new PersonalCycleWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.RisScheduled:
        result = new RisScheduledWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.RisStandardInterpretation:
        result = new RisStandardInterpretationWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      case WorkListControllerTypes.RisUser:
        result = new RisUserWorkList(metaData, eventAggregator, workListModel, workListContentModel, workListContentView);
        break;
      default:
        throw new ApplicationException("Unable to create Worklist for unknown type " + worklistType);
      }

      // Parent is set only after construction, so constructors cannot rely on it. A null
      // parentController leaves Parent null.
      result.Parent = parentController;
      // The cast assumes every controller created above also implements IWorkList.
      return (IWorkList)result;
    }
  }
}
