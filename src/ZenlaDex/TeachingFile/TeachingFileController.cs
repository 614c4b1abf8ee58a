/*
 * Connects a TeachingFileModel to four views (folders tree, comments, summary and details) and
 * exposes them through this controller. User actions in the folders view and the comments view
 * come in as events, and the handlers pass them to the model. The model reports back through
 * callbacks, which may arrive off the UI thread; the handlers marshal them onto the folders view
 * with BeginInvoke when required. Some view events are raised again as this controller's own
 * public events for outside listeners. Initialize must run before any view or model member is
 * used, the container setters may be called before or after it, and ShutDown undoes the wiring.
 */
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Instrumentation;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using log4net;

namespace ZenlaDex.TeachingFile
{
  /// <summary>
	/// Summary description for the TeachingFile controller
	/// </summary>
	public class TeachingFileController : ZenlaDex.Framework.BaseController, ZenlaDex.Framework.IStation
	{
    /// <summary>
    /// Holds the arguments of one add that was requested before the folders tree was populated. It
    /// attaches a handler to the view's updateViewEvent, performs the add when that event fires,
    /// and then detaches so the add runs at most once per adder. Several adders can be pending at
    /// the same time, and each one fires on the next update.
    /// </summary>
    private class DeferredAdder
    {
      #region Class fields

      /// <summary>
      /// View whose update event triggers the add and which receives the item.
      /// </summary>
      private readonly TeachingFileView view;
      /// <summary>
      /// Set only by the description-XML constructor and null for a key-image adder.
      /// </summary>
      private readonly string descriptionXml;
      /// <summary>
      /// gsid and imageUidList are set only by the key-image constructor and stay null for a
      /// description-XML adder.
      /// </summary>
      private readonly GlobalStudyId gsid;
      private readonly ArrayList imageUidList;
      /// <summary>
      /// The delegate this adder attached, kept so the same handler can be removed from the view
      /// afterwards.
      /// </summary>
      private TeachingFileView.UpdateViewEvent updateViewEvent;

      #endregion Class fields

      #region Public class methods

      /// <summary>
      /// The new adder is referenced only from the view's event once it is subscribed, and that
      /// reference keeps it alive until the event fires and it detaches.
      /// </summary>
      public static void SubscribeToUpdateViewEvent(TeachingFileView view, string descriptionXml)
      {
        DeferredAdder adder = new DeferredAdder(view, descriptionXml);
        adder.SubscribeToEvent(adder.AddWhenViewHasBeenUpdated);
      }

      /// <summary>
      /// Key-image variant: when the view updates, it adds the given study with the listed image
      /// UIDs rather than an XML description.
      /// </summary>
      public static void SubscribeToUpdateViewEvent(TeachingFileView view, GlobalStudyId gsid, ArrayList imageUidList)
      {
        DeferredAdder adder = new DeferredAdder(view, gsid, imageUidList);
        adder.SubscribeToEvent(adder.AddKeyImageWhenViewHasBeenUpdated);
      }

      #endregion Public class methods

      #region Private class constructors

      /// <summary>
      /// Initializes a new instance of the <see cref="DeferredAdder"/> class.
      /// For add TF item
      /// </summary>
      /// <param name="view">The view.</param>
      /// <param name="descriptionXml">The description XML.</param>
      private DeferredAdder(TeachingFileView view, string descriptionXml)
      {
        this.view = view;
        this.descriptionXml = descriptionXml;
      }

      /// <summary>
      /// Initializes a new instance of the <see cref="DeferredAdder"/> class.
      /// For add TF key image
      /// </summary>
      /// <param name="view">The view.</param>
      /// <param name="gsid">The gsid.</param>
      /// <param name="imageUidList">The image uid list.</param>
      private DeferredAdder(TeachingFileView view, GlobalStudyId gsid, ArrayList imageUidList)
      {
        this.view = view;
        this.gsid = gsid;
        this.imageUidList = imageUidList;
      }

      #endregion Private class constructors

      #region Private class methods

      /// <summary>
      /// The handler is stored before it is attached, so the callback can remove exactly this
      /// delegate.
      /// </summary>
      private void SubscribeToEvent(TeachingFileView.UpdateViewEvent e)
      {
        this.updateViewEvent = e;
        view.updateViewEvent += updateViewEvent;
      }

      /// <summary>
      /// Shows the spinner, then adds the item and detaches. If AddTeachingFileItem throws, the
      /// detach line is not reached and the adder stays attached for the next update.
      /// </summary>
      private void AddWhenViewHasBeenUpdated()
      {
        view.ShowSpinner();
        view.AddTeachingFileItem(descriptionXml);
        view.updateViewEvent -= updateViewEvent;
      }

      /// <summary>
      /// Same sequence as AddWhenViewHasBeenUpdated, but it passes the study id and image UID list
      /// to the view.
      /// </summary>
      private void AddKeyImageWhenViewHasBeenUpdated()
      {
        view.ShowSpinner();
        view.AddTeachingFileItem(gsid, imageUidList);
        view.updateViewEvent -= updateViewEvent;
      }

      #endregion Private class methods
    }

    #region Delegates

    public delegate void OpenTextWithFoldersViewEvent();

    public delegate void ClearTeachingFileInfoEvent();

    /// <summary>
    /// Carries the clicked teaching file's active flag, its study id and the patient and study
    /// fields, as the folders view raises them.
    /// </summary>
    public delegate void TeachingFileClickedEvent(bool teachingFileActive, GlobalStudyId teachingGsid, string patientName, string patientAge,
                                                  string patientSex, string specialty, string bodyPart, string modality, string stationName, string studyUid);

    /// <summary>
    /// OpenInCurrentContextEvent, OpenAsNewTeachingFileEvent and RemoveItemsEvent pass lists of
    /// PacsStudy on to outside subscribers. SelectTeachingNode also raises
    /// openAsNewTeachingFileEvent directly.
    /// </summary>
    public delegate void OpenInCurrentContextEvent(List<PacsStudy> teachingFiles);

    public delegate void OpenAsNewTeachingFileEvent(List<PacsStudy> teachingFiles);

    public delegate void RemoveItemsEvent(List<PacsStudy> teachingStudies);

    /// <summary>
    /// These events are relays: the private handlers below raise them only when they have
    /// subscribers, and ShutDown sets them all to null.
    /// </summary>
    public event OpenAsNewTeachingFileEvent openAsNewTeachingFileEvent;
    public event OpenInCurrentContextEvent openInCurrentContextEvent;
    public event OpenTextWithFoldersViewEvent openTextWithFoldersViewEvent;
    public event RemoveItemsEvent removeItemsEvent;
    public event ClearTeachingFileInfoEvent clearTeachingFileInfoEvent;

    public event TeachingFileClickedEvent teachingFileClickedEvent;

    /// <summary>
    /// State reported by the model's folder-load and station-load callbacks. Started is only
    /// logged, or shows the spinner, while Completed and Failed decide what the view receives.
    /// </summary>
    public enum ListLoadedState
    {
      Started,
      Completed,
      Failed
    }

    #endregion Delegates

    #region Class fields

    private static readonly ILog log =
	  log4net.LogManager.GetLogger("ZenlaDex.TeachingFile.TeachingFileController");

    /// <summary>
    /// Created in Initialize and set to null in ShutDown. LoadDefaultFoldersAndItems checks it for
    /// null, but most handlers assume it exists.
    /// </summary>
    private TeachingFileModel teachingFileModel;

    // Parents for teaching file widgets on client options tab
    private Control tfFoldersComponentContainer;
    /// <summary>
    /// Each container field is kept so that Initialize can parent the view it creates later. The
    /// setters re-parent a view that already exists.
    /// </summary>
    private Control tfSummaryComponentContainer;
    private Control tfCommentsComponentContainer;
    private Control tfDetailsComponentContainer;

    /// <summary>
    /// Keys are the station, department and institution names joined with nothing between them (see
    /// IsBanned). The field stays null until station data has been loaded.
    /// </summary>
    private Hashtable bannedStations = null;

    /// <summary>
    /// Backing field for ActiveWorklistItem.
    /// </summary>
    private ZenlaDex.Framework.WorkListItem activeWorklistItem = null;

    #endregion Class fields

    #region Public properties
    
    #region Container properties (set up parent for widgets on options tab)

    /// <summary>
    /// Gets or sets the TF folders widget parent container.
    /// </summary>
    /// <value>The TF widget's parent.</value>
    public Control TFFoldersComponentContainer
    {
      get { return tfFoldersComponentContainer; }

      // Before Initialize, FoldersView is null, so the value is only stored and Initialize applies
      // it. After Initialize, the existing view is moved to the new container at once.
      set
      {
        this.tfFoldersComponentContainer = value;

        if (FoldersView != null)
        {
          FoldersView.Parent = this.tfFoldersComponentContainer;
        }
      }
    }

    /// <summary>
    /// Gets or sets the TF summary widget parent container.
    /// </summary>
    /// <value>The TF widget's parent.</value>
    public Control TFSummaryComponentContainer
    {
      get { return tfSummaryComponentContainer; }

      // Same pattern as the folders container: the value is stored, and the summary view is
      // re-parented if it already exists.
      set
      {
        this.tfSummaryComponentContainer = value;

        if (SummaryView != null)
        {
          SummaryView.Parent = this.tfSummaryComponentContainer;
        }
      }
    }

    /// <summary>
    /// Gets or sets the TF comments widget parent container.
    /// </summary>
    /// <value>The TF widget's parent.</value>
    public Control TFCommentsComponentContainer
    {
      get { return tfCommentsComponentContainer; }

      // Same pattern for the comments view.
      set
      {
        this.tfCommentsComponentContainer = value;

        if (CommentsView != null)
        {
          CommentsView.Parent = this.tfCommentsComponentContainer;
        }
      }
    }

    /// <summary>
    /// Gets or sets the TF details widget parent container.
    /// </summary>
    /// <value>The TF widget's parent.</value>
    public Control TFDetailsComponentContainer
    {
      get { return tfDetailsComponentContainer; }

      // Same pattern for the details view.
      set
      {
        this.tfDetailsComponentContainer = value;

        if (DetailsView != null)
        {
          DetailsView.Parent = this.tfDetailsComponentContainer;
        }
      }
    }

    #endregion Summary container property

    #region Quatenex TF property

    /// <summary>
    /// Created in Initialize and null before it and after ShutDown. LoadAllData, the two deferred
    /// AddToTeachingFile overloads, AddToTeachingFile(gsid) and CanUserUpdateSelectedTeachingFile
    /// dereference it directly, so they need Initialize to have run.
    /// </summary>
    public TeachingFileView FoldersView
    {
      get;
      private set;
    }

    public TeachingFileCommentsView CommentsView
    {
      get;
      private set;
    }

    public TeachingFileSummaryView SummaryView
    {
      get;
      private set;
    }

    public TeachingFileDetailsView DetailsView
    {
      get;
      private set;
    }

    #endregion Quatenex TF property

    #region Banned stations property

    /// <summary>
    /// Replaced as a whole by the station-load callback, which sets the received table on Completed
    /// and a new empty table on Failed.
    /// </summary>
    public Hashtable BannedStations
    {
      get { return bannedStations; }
      set { bannedStations = value; }
    }

    #endregion Banned stations property

    #endregion Public properties

    #region Public methods

    #region Initialization of widgets, set up parents for widgets on client options tab
    /// <summary>
    /// Sets up the quatenex teaching file widget
    /// </summary>
    /// <returns></returns>
    public override bool Initialize()
    {
      // The order matters: registry entry, model and its callbacks, then each view with its
      // events, parent and Initialize, and last the StaticDataCache subscription.
      log.Info("Initialize(): setting up teachingfile controller");

      // Publishes this instance through the ControllerRegistry singleton. ShutDown clears it
      // again.
      ControllerRegistry.Instance.TeachingFileController = this;
      teachingFileModel = new TeachingFileModel();

      // The model callbacks are attached before any view exists. The folder, update and error
      // callbacks check FoldersView for null, and the station callback does as well.
      teachingFileModel.folderDataLoadedEvent += teachingFileModel_folderDataLoadedEvent;
      teachingFileModel.stationDataLoadedEvent += teachingFileModel_stationDataLoadedEvent;
      teachingFileModel.teachingFileUpdatedAsynchEvent += teachingFileModel_teachingFileUpdatedAsynchEvent;
      teachingFileModel.asynchExceptionOccurredEvent += teachingFileModel_asynchExceptionOccurredEvent;

      FoldersView = new TeachingFileView();
      // Each tree action raised by the folders view is routed to a private handler below, and
      // almost all of those handlers make one model call.
      FoldersView.getFoldersAndItemsEvent += new TeachingFileView.GetFoldersAndItemsEvent(teachingFileFoldersView_getFoldersAndItemsEvent);
      FoldersView.displayDetailsEvent += new TeachingFileView.DisplayDetailsEvent(teachingFileFoldersView_displayDetailsEvent);
      FoldersView.clearViewsEvent += new TeachingFileView.ClearViewsEvent(teachingFileFoldersView_clearViewsEvent);
      FoldersView.addFolderEvent += new TeachingFileView.AddFolderEvent(teachingFileFoldersView_addFolderEvent);
      FoldersView.updateFolderNameEvent += new TeachingFileView.UpdateFolderNameEvent(teachingFileFoldersView_updateFolderNameEvent);
      FoldersView.updateFolderItemNameEvent += new TeachingFileView.UpdateFolderItemNameEvent(teachingFileFoldersView_updateFolderItemNameEvent);
      FoldersView.deleteFolderEvent += new TeachingFileView.DeleteFolderEvent(teachingFileFoldersView_deleteFolderEvent);
      FoldersView.deleteFolderItemEvent += new TeachingFileView.DeleteFolderItemEvent(teachingFileFoldersView_deleteFolderItemEvent);
      FoldersView.addStudyItemEvent += new TeachingFileView.AddStudyItemEvent(teachingFileFoldersView_addStudyItemEvent);
      FoldersView.addSeriesItemEvent += new TeachingFileView.AddSeriesItemEvent(teachingFileFoldersView_addSeriesItemEvent);
      FoldersView.addSeriesToSelectedItemEvent += teachingFileFoldersView_addSeriesToSelectedItemEvent;
      FoldersView.addImageItemEvent += new TeachingFileView.AddImageItemEvent(teachingFileFoldersView_addImageItemEvent);
      FoldersView.addImageToSelectedItemEvent += teachingFileFoldersView_addImageToSelectedItemEvent;
      FoldersView.teachingFileClickedEvent += new TeachingFileView.TeachingFileClickedEvent(teachingFileFoldersView_teachingFileClickedEvent);
      FoldersView.openNewTeachingFileEvent += new TeachingFileView.OpenNewTeachingFileEvent(teachingFileFoldersView_openNewTeachingFileEvent);
      FoldersView.openInCurrentContextEvent += new TeachingFileView.OpenInCurrentContextEvent(teachingFileFoldersView_openInCurrentContextEvent);
      FoldersView.removeItemsEvent += new TeachingFileView.RemoveItemsEvent(teachingFileFoldersView_removeItemsEvent);

      // Move and copy handlers are registered with the static TeachingFileClipboard rather than
      // with the view. ShutDown removes them with UnregisterEvents.
      TeachingFileClipboard.RegisterEvents(new TeachingFileClipboard.MoveFolderEvent(teachingFileFoldersView_moveFolderEvent),
            new TeachingFileClipboard.MoveFolderItemEvent(teachingFileFoldersView_moveFolderItemEvent),
            new TeachingFileClipboard.CopyFolderEvent(teachingFileFoldersView_copyFolderEvent),
            new TeachingFileClipboard.CopyFolderItemEvent(teachingFileFoldersView_copyFolderItemEvent)
            );

      // The container may still be null here if its setter has not been called yet. The setter
      // re-parents the view later.
      FoldersView.Parent = tfFoldersComponentContainer;
      // The model is assigned before Initialize, so the view has it while it sets itself up.
      FoldersView.Model = teachingFileModel;
      FoldersView.Initialize();

      CommentsView = new TeachingFileCommentsView();
      CommentsView.UpdateInformationEvent += new TeachingFileCommentsView.UpdateTeachingFileInformationEventHandler(teachingFileCommentsView_UpdateInformationEvent);
      CommentsView.referenceLinksEvent += new TeachingFileCommentsView.ReferenceLinksEvent(teachingFileCommentsView_referenceLinksEvent);
      CommentsView.Parent = tfCommentsComponentContainer;
      CommentsView.Initialize();

      SummaryView = new TeachingFileSummaryView();
      SummaryView.Parent = tfSummaryComponentContainer;
      SummaryView.Initialize();

      DetailsView = new TeachingFileDetailsView();
      DetailsView.Parent = tfDetailsComponentContainer;
      DetailsView.Initialize();

      // Reloads banned stations when the cache reports updated teaching file data. ShutDown
      // removes the handler with a new delegate for the same method, and delegate equality by
      // target and method makes that removal match.
      StaticDataCache.Instance.OnGetUpdatedData += new StaticDataCache.GetUpdatedDataHandler(staticDataCache_getUpdatedData);
      log.Info("Initialize(): finished setting up teachingfile controller");
      // This method always reports success.
      return true;
    }
    #endregion Initialization of widgets

    #region ShutDownController
    /// <summary>
    /// Reset the class properties
    /// </summary>
    public override void ShutDown()
    {
      log.Debug("ShutDown(): shutting down TeachingFileController");

      // Cleared first, so other components stop reaching this controller while it is being torn
      // down.
      ControllerRegistry.Instance.TeachingFileController = null;
      TeachingFileClipboard.UnregisterEvents();

      // Dropping the public events releases every outside subscriber.
      openAsNewTeachingFileEvent = null;
      openInCurrentContextEvent = null;
      teachingFileClickedEvent = null;
      clearTeachingFileInfoEvent = null;
      removeItemsEvent = null;
      openTextWithFoldersViewEvent = null;

      // Each view is shut down, disposed and set to null. The null checks let ShutDown run safely
      // if Initialize never ran or if ShutDown is called twice.
      if (FoldersView != null)
      {
        FoldersView.ShutDown();
        FoldersView.Dispose();
        FoldersView = null;
      }
      if (CommentsView != null)
      {
        CommentsView.ShutDown();
        CommentsView.Dispose();
        CommentsView = null;
      }
      if (SummaryView != null)
      {
        SummaryView.ShutDown();
        SummaryView.Dispose();
        SummaryView = null;
      }
      if (DetailsView != null)
      {
        DetailsView.ShutDown();
        DetailsView.Dispose();
        DetailsView = null;
      }
      if (teachingFileModel != null)
      {
        teachingFileModel.ShutDown();
        teachingFileModel = null;
      }

      // The cache still holds this handler until this line, and the handler calls
      // teachingFileModel, which is already null at this point.
      StaticDataCache.Instance.OnGetUpdatedData -= new StaticDataCache.GetUpdatedDataHandler(staticDataCache_getUpdatedData);
    }
    #endregion ShutDownController

    #endregion Public methods

		#region Public TeachingFile Methods

		/// <summary>
		/// Used to retrieve all teaching file database info when creating a new text if not already done in ActivateTool() in StudyImageViewerController
		/// </summary>
		public void LoadAllData()
		{
		  // The folders are loaded only when the tree is empty. The banned-station part below runs
		  // every time.
		  if (!FoldersView.IsPopulated())
		  {
		    LoadDefaultFoldersAndItems();
		  }
            // Banned stations come from the StaticDataCache rather than from a model query. The
            // result is fed through the same handler the model uses, as a Completed load.
            if (teachingFileModel != null)
            {
                log.Debug("LoadAllData(): Controller:: loading teaching file banned station data from static data cache");
                object objTF = StaticDataCache.Instance.GetData(StaticDataTypes.TeachingFiles);

                // If the cache returns nothing, or an object that is not TeachingFileData, the
                // current banned-station table is left unchanged.
                if (objTF != null)
                {
                    TeachingFileData TFData = objTF as TeachingFileData;

                    if (TFData != null)
                    {
                        Hashtable stationTable = teachingFileModel.GetStationDetails(TFData.BANNED_STATION_DATA);
                        teachingFileModel_stationDataLoadedEvent(stationTable, ListLoadedState.Completed);
                    }
                }
            }
		}

        /// <summary>
        /// Used to retrieve all teaching file database info when creating a new text if not already done in ActivateTool() in StudyImageViewerController
        /// </summary>
        public void LoadDefaultFoldersAndItems()
        {
            // Does nothing before Initialize or after ShutDown. Otherwise, results arrive later
            // through folderDataLoadedEvent.
            if (teachingFileModel != null)
            {
                teachingFileModel.GetDefaultFoldersAndItems();
            }
        }
		#endregion TeachingFile Methods

        #region AddToTeachingFile Methods
		/// <summary>
		/// Adds the XML-encoded GlobalStudyId, GlobalSeriesId, and ImageUid to the Quatenex teaching file.
		/// </summary>
		public void AddToTeachingFile(string descriptionXml)
		{
      // While the tree is empty, the add cannot be placed, so a DeferredAdder waits for the view's
      // next update and LoadAllData starts the load. Subscribing first means the adder is attached
      // even if the update is raised before LoadAllData returns.
      if (!FoldersView.IsPopulated())
      {
        DeferredAdder.SubscribeToUpdateViewEvent(FoldersView, descriptionXml);
        LoadAllData();
        return;
      }
      FoldersView.AddTeachingFileItem(descriptionXml);
		}

		/// <summary>
		/// Adds the study, series uid and image uids to the teaching file database
		/// </summary>
		/// <param name="gsidInfo"></param>
		/// <param name="imageUidList"></param>
		public void AddToTeachingFile(GlobalStudyId gsidInfo, ArrayList imageUidList)
		{
		  // Same deferral as the XML overload, with the study id and image UID list held by the
		  // adder.
		  if (!FoldersView.IsPopulated())
		  {
		    DeferredAdder.SubscribeToUpdateViewEvent(FoldersView, gsidInfo, imageUidList);
		    LoadAllData();
		    return;
		  }
		  FoldersView.AddTeachingFileItem(gsidInfo, imageUidList);
		}

    /// <summary>
    /// Adds the study, series uid and image uids to the teaching file database
    /// </summary>
    /// <param name="gsid">This is used for add study</param>
    public void AddToTeachingFile(GlobalStudyId gsid)
    {
        // This overload never defers: it passes the study to the view whether or not the tree is
        // populated.
        FoldersView.AddTeachingFileItem(gsid);
    }
    #endregion AddToTeachingFile Methods

    #region SelectTeachingNode Methods
    /// <summary>
    /// Calls the teaching file folders view method used to select a specific node in the view's tree.
    /// </summary>
	  /// <param name="teachingFileItems"></param>
	  public void SelectTeachingNode(List<IWorkListItem> teachingFileItems)
	  {
      // Defaults to selecting the node without opening images.
      SelectTeachingNode(teachingFileItems, false);
	  }

    /// <summary>
    /// Used to find and highlight a teaching file node if the user double clicks on a teaching file from the iceberg explorer
    /// or from a document catalog page
    /// </summary>
    /// <param name="teachingFileItems"></param>
    /// <param name="viewImages"></param>
    public void SelectTeachingNode(List<IWorkListItem> teachingFileItems, bool viewImages)
	  {
      log.Info("SelectTeachingNode(): selecting teaching node");
      // A null or empty list only produces the two log lines.
      if (teachingFileItems != null &&
          teachingFileItems.Count > 0)
      {
        if (teachingFileItems.Count >= 1)
        {
          // Viewing images for the first study in document - Clicking an image in a document catalogue page
          if (viewImages)
          {
            // Viewing image tiles
            bool viewAsSingle = (teachingFileItems[0].WorkListItemOpenAction == WorkListItemOpenActions.OpenStudyImage || 
                teachingFileItems[0].WorkListItemOpenAction == WorkListItemOpenActions.OpenKeyImage);

            // We need to update the gsid's to be referenced in the pacsStudyCache as the gsid's are created in the TeachingFileModel() and therefore do not have the namespace in which they were created in DB
            GlobalStudyId[] globalStudyIds = new GlobalStudyId[teachingFileItems.Count];
            int i = 0;
            bool firstIncluded = false;
            // The foreach casts each IWorkListItem to PacsStudy, so an item of any other type
            // throws InvalidCastException.
            foreach (PacsStudy item in teachingFileItems)
            {
              GlobalStudyId gsid = item.GlobalStudyId;
              if (gsid != null && gsid.StudyRef > 0 && !string.IsNullOrEmpty(gsid.ClusterId))
              {
                // Records whether the first list item passed the filter, so its open action is
                // changed only when it was part of the lookup.
                if (ReferenceEquals(item, teachingFileItems[0]))
                {
                  firstIncluded = true;
                }
                globalStudyIds[i] = gsid;
                i++;
              }
            }
            Array.Resize(ref globalStudyIds, i);

            // The filtered ids are resolved through the PacsStudyCache singleton. Whatever it
            // returns, including null, is what the openAsNewTeachingFileEvent subscribers receive.
            List<PacsStudy> itemsToOpen = PacsStudyCache.GetInstance().GetPacsStudies(globalStudyIds);
            if (!viewAsSingle && firstIncluded && itemsToOpen != null && itemsToOpen.Count > 0)
            {
              itemsToOpen[0].WorkListItemOpenAction = WorkListItemOpenActions.OpenStudy;
            }
            // View as multiple
            if (openAsNewTeachingFileEvent != null)
            {
              openAsNewTeachingFileEvent(itemsToOpen);
            }
          }
        }
        // This runs whether or not images are opened. A TeachingFileStudy first item has its
        // folder's family tree requested from the model before the tree node is selected.
        object item1 = teachingFileItems[0];
        if (item1 is TeachingFileStudy)
        {
            // Viewing teaching file text document
            TeachingFileStudy teachingStudy = item1 as TeachingFileStudy;
            GlobalFolderId folderId = teachingStudy.GlobalFolderId;
            teachingFileModel.GetFamilyTree(folderId);

            // Highlighting node
            FoldersView.SelectTeachingNode(teachingStudy);
        }
        // The text-with-folders tab is opened only when no images are being opened.
        if (!viewImages &&
            openTextWithFoldersViewEvent != null)
        {
          // Opening tab if double click occurs from a document cataloge page or iceberg except when we want to open another teaching file chart
          // in a new tab on image tile viewer
          openTextWithFoldersViewEvent();
        }
      }
      log.Info("SelectTeachingNode(): finished selecting teaching node");
	  }
    #endregion SelectTeachingNode Methods

    #region IStation implementation

    public WorkListItem ActiveWorklistItem
    {
      get { return this.activeWorklistItem; }
      // The value is always stored, but it is passed to the folders view only if that view exists.
      // A value set before Initialize is not passed on later.
      set 
      { 
        this.activeWorklistItem = value;

        if (FoldersView != null)
        {
          FoldersView.SetActiveWorkListItem(value);
        }
      }
    }

    public void ClearActiveTeachingItems()
    {
      // Does nothing before Initialize or after ShutDown.
      if (FoldersView != null)
      {
        FoldersView.ClearActiveTeachingItems();
      }
    }

    /// <summary>
    /// Asks the folders view whether the current node may be updated, and needs Initialize to have
    /// run first.
    /// </summary>
    public bool CanUserUpdateSelectedTeachingFile()
    {
      return FoldersView.AuthorizeUpdateCurrentNode();
    }

    #endregion IStation implementation

    /// <summary>
    /// Unlike the TFFoldersComponentContainer setter, this does not store the container, so that
    /// property's getter still returns the earlier value.
    /// </summary>
    public void SetTeachingFileFoldersParent(Control parentContainer)
    {
      FoldersView.Parent = parentContainer;
    }

    #region Quatenex Teaching File Events
    #region Folders and Report Detail View Events
    /// <summary>
    /// A null folder id means a request for the default folders and items, which goes through the
    /// model null check. Any other id loads that folder's contents.
    /// </summary>
    private void teachingFileFoldersView_getFoldersAndItemsEvent(GlobalFolderId folderId)
    {
      if (folderId == null)
      {
        LoadDefaultFoldersAndItems();
      }
      else
      {
        teachingFileModel.GetFoldersAndItems(folderId);        
      }
    }

    /// <summary>
    /// Only a selected folder item updates the side views. Selecting a folder leaves them showing
    /// the last item.
    /// </summary>
    private void teachingFileFoldersView_displayDetailsEvent(DataRow selectedItemRow, bool isFolderItem,
                                                             GlobalFolderId folderId, string teachingFileName, string teachingFilePath)
    {
      // Displaying item details if a folder item is selected
      if (isFolderItem)
      {
        // Making sure that comments data for another item was saved before changing to another teaching file item
        if (CommentsView.IsDirty)
        {
          CommentsView.Save();
        }

        CommentsView.LoadViewData(selectedItemRow, folderId, true);
        DetailsView.LoadViewData(selectedItemRow, true);
        SummaryView.LoadViewData(teachingFileName, teachingFilePath);
      }
    }

    /// <summary>
    /// Outside listeners are told first. Then each side view is reset with null data or empty
    /// strings.
    /// </summary>
    private void teachingFileFoldersView_clearViewsEvent()
    {
      if (clearTeachingFileInfoEvent != null)
      {
        clearTeachingFileInfoEvent();
      }

      CommentsView.LoadViewData(null, null, false);
      DetailsView.LoadViewData(null, false);
      SummaryView.LoadViewData("", "");
    }
    #endregion Folders and Report Detail View Events

    #region Folders and Folder Item Events
    /// <summary>
    /// The tree-edit handlers from here on pass their arguments to the model unchanged. The model's
    /// teachingFileUpdatedAsynchEvent later hands a DataRow and a TreeNode back to the view.
    /// </summary>
    private void teachingFileFoldersView_addFolderEvent(GlobalFolderId parentFolderId, string folderName, TreeNode folderNode)
    {
      teachingFileModel.AddTeachingFileFolder(parentFolderId, folderName, folderNode);
    }

    private void teachingFileFoldersView_copyFolderEvent(DataRow copiedRow, GlobalFolderId newParentFolderId)
    {
      teachingFileModel.CopyTeachingFileFolder(copiedRow, newParentFolderId);
    }

    private void teachingFileFoldersView_updateFolderNameEvent(DataRow folderRow, string newFolderName, TreeNode folderNode)
    {
      teachingFileModel.UpdateTeachingFileFolderName(folderRow, newFolderName, folderNode);
    }

    /// <summary>
    /// Reached through the TeachingFileClipboard registration in Initialize, as are the copy
    /// handlers and the item-move handler, not through FoldersView events.
    /// </summary>
    private void teachingFileFoldersView_moveFolderEvent(DataRow rowToMove, GlobalFolderId originalParentId, GlobalFolderId newParentId)
    {
      teachingFileModel.MoveTeachingFileFolder(rowToMove, originalParentId, newParentId);
    }

    private void teachingFileFoldersView_updateFolderItemNameEvent(DataRow folderItemRow, string newItemName, GlobalFolderId parentFolderId)
    {
      teachingFileModel.UpdateTeachingFileItemName(folderItemRow, newItemName, parentFolderId);
    }

    private void teachingFileFoldersView_deleteFolderEvent(GlobalFolderId folderId)
    {
      teachingFileModel.DeleteTeachingFileFolder(folderId);      
    }

    /// <summary>
    /// Items are identified by an integer reference together with their parent folder id, while
    /// folders use a GlobalFolderId alone.
    /// </summary>
    private void teachingFileFoldersView_deleteFolderItemEvent(int folderItemRef, GlobalFolderId parentFolderId)
    {
      teachingFileModel.DeleteTeachingFileItem(folderItemRef, parentFolderId);      
    }

    private void teachingFileFoldersView_moveFolderItemEvent(DataRow selectedItem, GlobalFolderId originalFolderId, GlobalFolderId newFolderId)
    {
      teachingFileModel.MoveTeachingFileItem(selectedItem, originalFolderId, newFolderId);
    }

    private void teachingFileFoldersView_copyFolderItemEvent(DataRow copiedRow, GlobalFolderId updatedParentFolderId)
    {
      teachingFileModel.CopyFolderItem(copiedRow, updatedParentFolderId);
    }
    #endregion

    #region Add New Item Events
    /// <summary>
    /// The new-item handlers create a study, series or image item under a folder, and the "to
    /// selected item" variants extend an existing item's row.
    /// </summary>
    private void teachingFileFoldersView_addStudyItemEvent(string folderRef, string itemName, string studyUid, GlobalFolderId parentId, TreeNode parentNode)
    {
      teachingFileModel.AddNewStudyItem(folderRef, itemName, studyUid, parentId, parentNode);
    }

    private void teachingFileFoldersView_addSeriesItemEvent(string folderRef, string itemName, string studyUid, ArrayList seriesList, GlobalFolderId parentId, TreeNode parentNode)
    {
      teachingFileModel.AddNewSeriesItem(folderRef, itemName, studyUid, seriesList, parentId, parentNode);
    }

    private void teachingFileFoldersView_addSeriesToSelectedItemEvent(DataRow selectedItem, ArrayList seriesList, GlobalFolderId parentId, TreeNode selectedNode)
    {
      teachingFileModel.AddSeriesToExistingItem(selectedItem, seriesList, parentId, selectedNode);
    }

    private void teachingFileFoldersView_addImageItemEvent(string folderRef, string itemName, string studyUid, ArrayList imageList, GlobalFolderId parentId, TreeNode parentNode)
    {
      teachingFileModel.AddNewImageItem(folderRef, itemName, studyUid, imageList, parentId, parentNode);
    }

    private void teachingFileFoldersView_addImageToSelectedItemEvent(DataRow selectedItem, ArrayList imageList, GlobalFolderId parentId, TreeNode parentNode)
    {
      teachingFileModel.AddImageToExistingItem(selectedItem, imageList, parentId, parentNode);
    }

    #endregion Add New Item Events

    #region Close TeachingFile Events
    /// <summary>
    /// This and the three relays below do nothing when no outside component has subscribed.
    /// </summary>
    private void teachingFileFoldersView_teachingFileClickedEvent(bool teachingFileActive, GlobalStudyId teachingGsid, string patientName, string patientAge,
                                                                  string patientSex, string specialty, string bodyPart, string modality, string stationName, string studyUid)
    {
      if (teachingFileClickedEvent != null)
      {
        teachingFileClickedEvent(teachingFileActive, teachingGsid, patientName, patientAge, patientSex, specialty, bodyPart,
                                 modality, stationName, studyUid);
      }
    }

    private void teachingFileFoldersView_openNewTeachingFileEvent(List<PacsStudy> itemsToOpen)
    {
      if (openAsNewTeachingFileEvent != null)
      {
        openAsNewTeachingFileEvent(itemsToOpen);
      }
    }

    private void teachingFileFoldersView_openInCurrentContextEvent(List<PacsStudy> itemsToOpen)
    {
      if (openInCurrentContextEvent != null)
      {
        openInCurrentContextEvent(itemsToOpen);
      }
    }

    private void teachingFileFoldersView_removeItemsEvent(List<PacsStudy> itemsToRemove)
    {
      if (removeItemsEvent != null)
      {
          removeItemsEvent(itemsToRemove);
      }
    }

    #endregion Close TeachingFile Events

    #region Comments View Events
    /// <summary>
    /// Saves from the comments view go straight to the model with the row and its folder id.
    /// </summary>
    private void teachingFileCommentsView_UpdateInformationEvent(DataRow rowToUpdate, GlobalFolderId rowFolderId,
                                                                 string teachingFileComments, ArrayList teachingFileReferenceLinks)
    {
      teachingFileModel.UpdateTeachingFileItemInformation(rowToUpdate, rowFolderId,
                                                          teachingFileComments, teachingFileReferenceLinks);
    }

    /// <summary>
    /// The link count arrives as a string and is shown as given.
    /// </summary>
    private void teachingFileCommentsView_referenceLinksEvent(string referenceLinkCount)
    {
      SummaryView.PopulateReferenceLinkCount(referenceLinkCount);
    }
    #endregion Comments View Events
    #endregion Quatenex Teaching File Events

    #region Model Events
    #region Event Implementations
    /// <summary>
    /// Folder loads are reported in stages. Started shows the spinner, Completed passes both tables
    /// to the view, and Failed passes two nulls, which the view receives in place of data.
    /// </summary>
    private void teachingFileModel_folderDataLoadedEvent(DataTable folders, DataTable folderItems, ListLoadedState foldersLoadedState)
    {
      switch (foldersLoadedState)
      {
        case ListLoadedState.Started:
          FoldersView.ShowSpinner();
          log.Debug("teachingFileModel_folderDataLoadedEvent(): The call to load the folder list is about to start. " + DateTime.Now.ToLongTimeString());
          break;
        case ListLoadedState.Completed:
          log.Debug("teachingFileModel_folderDataLoadedEvent(): Folder Lists loaded successfully. " + DateTime.Now.ToLongTimeString());
          // Updating quatenex teaching file widget with folder list data
          if (FoldersView != null)
          {
            // The model may raise this callback off the UI thread. Windows Forms controls must be
            // touched only on their own thread, so BeginInvoke posts the update there without
            // waiting, and the args array follows updateThisView's parameter order.
            if (FoldersView.InvokeRequired)
            {
              TeachingFileView.UpdateTheView delegateUpdateTheView = new TeachingFileView.UpdateTheView(FoldersView.updateThisView);
              object[] eArgs = new object[2] { folders, folderItems };
              FoldersView.BeginInvoke(delegateUpdateTheView, eArgs);
            }
            else
            {
              FoldersView.updateThisView(folders, folderItems);
            }
          }
          break;
        case ListLoadedState.Failed:
          log.Error("teachingFileModel_folderDataLoadedEvent(): Call to load folder list failed. " + DateTime.Now.ToLongTimeString());
          // Updating quatenex teaching file widget with folder list data
          if (FoldersView != null)
          {
            if (FoldersView.InvokeRequired)
            {
              TeachingFileView.UpdateTheView delegateUpdateTheView = new TeachingFileView.UpdateTheView(FoldersView.updateThisView);
              object[] eArgs = new object[2] { null, null };
              FoldersView.BeginInvoke(delegateUpdateTheView, eArgs);
            }
            else
            {
              FoldersView.updateThisView(null, null);
            }
          }
          break;
        default:
          log.Error("teachingFileModel_folderDataLoadedEvent(): Unknown folder list loaded state!");
          break;
      }
    }

    /// <summary>
    /// After an asynchronous update, the view receives the changed row and its tree node, on the UI
    /// thread when necessary.
    /// </summary>
    private void teachingFileModel_teachingFileUpdatedAsynchEvent(DataRow updatedTeachingFileData, TreeNode updatedItemNode)
    {
      if (FoldersView != null)
      {
        log.Debug("teachingFileModel_teachingFileUpdatedAsynchEvent(): The Teaching File was successfully updated asynchronously");
        if (FoldersView.InvokeRequired)
        {
          TeachingFileView.UpdateExistingTeachingFile delegateUpdateTeachingFile = new TeachingFileView.UpdateExistingTeachingFile(FoldersView.updateAsynchTeachingFile);
          object[] eArgs = new object[2] { updatedTeachingFileData, updatedItemNode };
          FoldersView.BeginInvoke(delegateUpdateTeachingFile, eArgs);
        }
        else
        {
          FoldersView.updateAsynchTeachingFile(updatedTeachingFileData, updatedItemNode);
        }
      }
    }

    /// <summary>
    /// Completed stores the table and gives the view this controller as its StationControl, so the
    /// view can query IsBanned. Failed installs an empty table and removes the StationControl. Both
    /// changes happen only while FoldersView exists; otherwise, BannedStations stays as it was.
    /// </summary>
    private void teachingFileModel_stationDataLoadedEvent(Hashtable stationTable, ListLoadedState stationDataLoadedState)
    {
      switch (stationDataLoadedState)
      {
        case ListLoadedState.Started:
          log.Debug("teachingFileModel_stationDataLoadedEvent(): The call to load the banned stations is about to start. " + DateTime.Now.ToLongTimeString());
          break;
        case ListLoadedState.Completed:
          log.Debug("teachingFileModel_stationDataLoadedEvent(): Banned Stations loaded successfully. " + DateTime.Now.ToLongTimeString());
          // Updating quatenex teaching file widget with banned station data
          if (FoldersView != null)
          {
            BannedStations = stationTable;
            FoldersView.StationControl = this;
          }
          break;
        case ListLoadedState.Failed:
          log.Error("teachingFileModel_stationDataLoadedEvent(): Call to load folder list failed. " + DateTime.Now.ToLongTimeString());
          if (FoldersView != null)
          {
            BannedStations = new Hashtable();
            FoldersView.StationControl = null;
          }
          break;
        default:
          log.Error("teachingFileModel_stationDataLoadedEvent(): Unknown banned station loaded state!");
          break;
      }
    }

    /// <summary>
    /// Async errors are passed to the view's error display, marshalled to the UI thread as in the
    /// handlers above.
    /// </summary>
    private void teachingFileModel_asynchExceptionOccurredEvent(string errMsg)
    {
      if (FoldersView != null)
      {
        log.Debug("teachingFileModel_asynchExceptionOccurredEvent(): There was an error adding a teaching file asynchronously");
        if (FoldersView.InvokeRequired)
        {
          TeachingFileView.ReportErrorToUser delegateReportError = new TeachingFileView.ReportErrorToUser(FoldersView.asynchErrorOccurred);
          object[] eArgs = new object[1] { errMsg };
          FoldersView.BeginInvoke(delegateReportError, eArgs);
        }
        else
        {
          FoldersView.asynchErrorOccurred(errMsg);
        }
      }
    }
    #endregion Event Implementations
    #endregion Model Events

    #region Banned Methods

    /// <summary>
    /// A null or empty table never bans anything. Otherwise, the three names are joined without a
    /// separator and looked up as one key, so station "CT1", department "Rad" and institution
    /// "Main" match only a key of "CT1RadMain".
    /// </summary>
    public bool IsBanned(string stationName, string departmentName, string institutionName)
    {
      if (bannedStations == null || bannedStations.Count == 0)
      {
        return false;
      }
      else
      {
        return bannedStations.ContainsKey(stationName + departmentName + institutionName);
      }
    }

    #region Static Date Cache Event

    /// <summary>
    /// Only the TeachingFiles data type triggers a reload, and updatedData is neither read nor set.
    /// The reloaded stations arrive later through stationDataLoadedEvent.
    /// </summary>
    private void staticDataCache_getUpdatedData(object sender, StaticDataTypes type, ref object updatedData)
    {
      if (type == StaticDataTypes.TeachingFiles)
      {
              teachingFileModel.LoadBannedStations();
      }
    }
    #endregion Static Date Cache Event
    #endregion Banned Methods
  }
}
