/*
 * Shows the teaching-file folder tree in a WinForms TreeView and lets the user create, rename,
 * delete, cut, copy, paste and drag folders and items, and open or add studies from it. The view
 * stores little itself: edits are raised as public events for a listening controller, and the
 * TeachingFileModel it subscribes to in Initialize pushes folder tables back, which PopulateTree
 * and the TreeBuilder turn into nodes recorded in the shared TreeMap. Operations that raise events
 * read the shared errorOccurred and errorOccurredMessage fields right afterwards; the model's
 * exception event sets them when it is not asked to refresh views. A node's ImageIndex doubles as
 * its kind and state, a DataRow in its Tag holds its database fields, and a node without a Tag is
 * a placeholder or a folder not yet saved. A counted spinner shows pending work, and ShowError
 * resets that count to zero.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using System.Threading;
using System.Linq;

using System.Xml;
using System.Data;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.WorkList;

using LR = ZenlaDex.LanguageResources;

namespace ZenlaDex.TeachingFile
{
	/// <summary>
	/// Summary description for TeachingFileView.
	/// </summary>
	public class TeachingFileView : BaseComponentView
	{
		#region Private constants

        /// <summary>
        /// Compared against the model's error text after that text is upper-cased in
        /// teachingFileFolders_AfterLabelEdit, so the match ignores case; a hit replaces the
        /// message with the localized folder association limit text.
        /// </summary>
        private const string LdapLimitReached = "EXCEEDED A SAFE LIMIT";

        /// <summary>
        /// Names that GetMenuIndex resolves to folder menu entries; each maps to a FolderContext
        /// value, which is also the entry's position in the array built by CreateFolderContextMenu.
        /// </summary>
        private const string FolderAdd = "FolderAdd";
        private const string FolderDelete = "FolderDelete";
        private const string FolderHr = "FolderHR";
        private const string FolderCut = "FolderCut";
        private const string FolderCopy = "FolderCopy";
        private const string FolderPaste = "FolderPaste";
        private const string FolderRename = "FolderRename";
        private const string FolderHr2 = "FolderHR2";
        private const string FolderPermissions = "FolderPermissions";
        
		/// <summary>
		/// Item menu names, mapped by GetMenuIndex to ItemContext values; ItemCut and FolderAdd
		/// both resolve to 0, but each indexes its own menu.
		/// </summary>
		private const string ItemCut = "ItemCut";
        private const string ItemCopy = "ItemCopy";
        private const string ItemDelete = "ItemDelete";
        private const string ItemRename = "ItemRename";
        private const string ItemHr = "ItemHR";
        private const string ItemCurrent = "Current";
        private const string ItemNew = "New";
        private const string ItemOriginal = "Original";

		/// <summary>
		/// Name of the single entry in the in-progress menu, mapped to InProgressContext.Clear.
		/// </summary>
		private const string InProgressClear = "InProgressClear";
        
		/// <summary>
		/// Name of the single refresh entry in the menu shown on the unavailable placeholder node.
		/// </summary>
		private const string TfUnavailable = "TfUnavailable";

		/// <summary>
		/// Image indices into treeViewImages, in the order Initialize adds the bitmaps: 0 closed
		/// folder, 1 open folder, 2 idle item, 3 active item, 4 unavailable item, 5 in-progress
		/// item. The code tests ImageIndex against these to tell folders from items and item
		/// states. FolderNode also serves as the index of the root node in
		/// teachingFileFolders.Nodes.
		/// </summary>
		private const int FolderNode = 0;
        private const int FolderItem = 2;
        private const int FolderItemSelected = 3;
        private const int FolderItemUnavailable = 4;
        private const int FolderItemInProgress = 5;

		/// <summary>
		/// Values of the mode attribute on the description XML root read by
		/// AddTeachingFileItem(string); Study and Series also serve as the element names it
		/// searches for.
		/// </summary>
		private const string Study = "STUDY";
        private const string Series = "SERIES";
        private const string Image = "IMAGE";
		private const string SelectedImages = "SELECTED_IMAGES";
	    private const string KeyImages = "KEY_IMAGES";

        /// <summary>
        /// Text that makes a MenuItem render as a separator line.
        /// </summary>
        private const string MenuDivider = "-";

        /// <summary>
        /// Function names passed to the login session's authorization. Authorize checks them
        /// against the folder that owns a node, and the override name is checked without any folder
        /// when Configure Access is enabled.
        /// </summary>
        private const string UpdateFolderFunction = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.UPDATE_FOLDER";
        private const string ReadFolderFunction = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.READ_FOLDER";
        private const string DeleteFolderFunction = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.DELETE_FOLDER";
        private const string SetSecurityFunction = "ZENLADEX.PACS_CLIENT.TEACHING_FILES.SET_SECURITY";
        private const string OverridePermissionsFunction = "ZENLADEX.PACS_CLIENT.TEACHING_FILES_OVERRIDE_PERMISSIONS";
		#endregion

        #region Windows.API functions

        /// <summary>
        /// Sends a message to specified Win32 window handle.
        /// </summary>
        /// <param name="hWnd">handle of the destination window</param>
        /// <param name="wMsg">the message to be sent</param>
        /// <param name="wParam">first message parameter</param>
        /// <param name="lParam">second message parameter</param>
        /// <returns>the return value specifies the result of the message processing; it depends on the message sent</returns>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SendMessage(
            IntPtr hWnd,
            int wMsg,                                 
            int wParam,
            int lParam);
        
        #endregion
    
		#region Events
    
		/// <summary>
		/// Raised with null by Refresh_Click to ask the listener for the whole tree again.
		/// </summary>
		public delegate void GetFoldersAndItemsEvent(GlobalFolderId folderId);
		public event GetFoldersAndItemsEvent getFoldersAndItemsEvent;

		/// <summary>
		/// Raised from teachingFileFolders_AfterLabelEdit when a new, untagged folder node is
		/// named. The node is passed along, and the parent id is null for a top-level folder.
		/// </summary>
		public delegate void AddFolderEvent(GlobalFolderId parentFolderId, String folderName, TreeNode folderNode);
		public event AddFolderEvent addFolderEvent;

		public delegate void UpdateFolderNameEvent(DataRow folderRow, String newFolderName, TreeNode folderNode);
		public event UpdateFolderNameEvent updateFolderNameEvent;

		public delegate void DeleteFolderEvent(GlobalFolderId folderId);
		public event DeleteFolderEvent deleteFolderEvent;

        /// <summary>
        /// Raised by Delete_Click with the item reference converted to int and the id of the folder
        /// holding the item.
        /// </summary>
        public delegate void DeleteFolderItemEvent(int folderItemRef, GlobalFolderId parentFolderId);
		public event DeleteFolderItemEvent deleteFolderItemEvent;

		public delegate void UpdateFolderItemNameEvent(DataRow folderItemRow, String newItemName, GlobalFolderId parentFolderId);
		public event UpdateFolderItemNameEvent updateFolderItemNameEvent;

		/// <summary>
		/// The Add*Item events create a new item in the folder given by folderRef and parentId; the
		/// Add*ToSelectedItem variants extend the selected item's DataRow instead.
		/// AddTeachingFileItem chooses among them by the XML mode or by which overload was called.
		/// </summary>
		public delegate void AddStudyItemEvent(String folderRef, String itemName, String studyUid, GlobalFolderId parentId, TreeNode parentNode);
		public event AddStudyItemEvent addStudyItemEvent;

		public delegate void AddSeriesItemEvent(String folderRef, String itemName, String studyUid, ArrayList seriesList, GlobalFolderId parentId, TreeNode parentNode);
		public event AddSeriesItemEvent addSeriesItemEvent;

		public delegate void AddSeriesToSelectedItemEvent(DataRow selectedItem, ArrayList seriesList, GlobalFolderId parentId, TreeNode selectedNode);
		public event AddSeriesToSelectedItemEvent addSeriesToSelectedItemEvent;

		public delegate void AddImageItemEvent(String folderRef, String itemName, String studyUid, ArrayList imageList, GlobalFolderId parentId, TreeNode parentNode);
		public event AddImageItemEvent addImageItemEvent;

		public delegate void AddImageToSelectedItemEvent(DataRow selectedItem, ArrayList imageList, GlobalFolderId parentId, TreeNode selectedNode);
		public event AddImageToSelectedItemEvent addImageToSelectedItemEvent;

		/// <summary>
		/// Raised whenever the selection is shown; isFolderItem is false for folders, and the name
		/// and path are the node's label and FullPath.
		/// </summary>
		public delegate void DisplayDetailsEvent(DataRow selectedItemRow, bool isFolderItem, GlobalFolderId folderId, string teachingFileName, string teachingFilePath);
		public event DisplayDetailsEvent displayDetailsEvent;

		public delegate void ClearViewsEvent();
		public event ClearViewsEvent clearViewsEvent;

		public delegate void UpdateViewEvent();
		public event UpdateViewEvent updateViewEvent;

		/// <summary>
		/// Raised with false and all nulls when a folder is clicked, and with true plus the item's
		/// formatted patient and study fields when an item is shown.
		/// </summary>
		public delegate void TeachingFileClickedEvent(bool teachingFileActive, GlobalStudyId teachingGsid, string patientName, string patientAge, string patientSex, string specialty, string bodyPart, string modality, string stationName, string studyUid);
		public event TeachingFileClickedEvent teachingFileClickedEvent;

		/// <summary>
		/// Each of these receives a list built by GetTeachingFileToOpen, OpenOriginalStudy or the
		/// delete paths, to open studies as a new patient, open them in the current context, or
		/// close them in the image area.
		/// </summary>
		public delegate void OpenNewTeachingFileEvent(List<PacsStudy> itemsToOpen);
		public event OpenNewTeachingFileEvent openNewTeachingFileEvent;

		public delegate void OpenInCurrentContextEvent(List<PacsStudy> itemsToOpen);
		public event OpenInCurrentContextEvent openInCurrentContextEvent;

		public delegate void RemoveItemsEvent(List<PacsStudy> itemsToRemove);
		public event RemoveItemsEvent removeItemsEvent;

		/// <summary>
		/// These delegate types match the signatures of addAsynchTeachingFile,
		/// updateAsynchTeachingFile, updateThisView and asynchErrorOccurred, so those public
		/// methods can be passed around as delegates.
		/// </summary>
		public delegate void AddNewTeachingFile(DataRow newTeachingFileData, TreeNode teachingFileParentNode, TreeNode tempCreationNode);

		public delegate void UpdateExistingTeachingFile(DataRow updatedTeachingFileData, TreeNode updatedItemNode);

		public delegate void UpdateTheView(DataTable folders, DataTable folderItems);

		public delegate void ReportErrorToUser(string errorMsg);
    
		#endregion

		#region Private members

		/// <summary>
		/// Set by teachingFileModel_exceptionOccurredEvent when the model reports an error without
		/// a view refresh. The code that raised the failing event reads it right afterwards,
		/// reports it, and resets it together with errorOccurredMessage.
		/// </summary>
		private bool errorOccurred;
		/// <summary>
		/// Set in SetActiveWorkListItem when the active patient changes; DisplayTeachingFileDetails
		/// clears it once an item is shown while a work list item is in context.
		/// </summary>
		private bool patientChanged;
		/// <summary>
		/// Recomputed on every MouseMove. It is true while the pointer is over an item's icon, and
		/// in that state a left MouseDown toggles the item open or closed.
		/// </summary>
		private bool overItemsImage;
		
	    private TeachingFileModel teachingFileModel;
	    private IStation stationControl;
        /// <summary>
        /// Work list item last opened in context or made active; SetActiveWorkListItem compares its
        /// PatientId to detect a patient change.
        /// </summary>
        private WorkListItem workListItemInContext;
        /// <summary>
        /// Created on the first Configure Access click and reused afterwards with its Folder
        /// reassigned.
        /// </summary>
        private TeachingFile.AccessControl.ConfigureAccessController accessController;

	    private Panel loadingPanel;
		private PictureBox picSearchingTeachingFileView;
		private Label lblStatusTeachingFileView;
		/// <summary>
		/// Number of ShowSpinner calls not yet matched by HideSpinner; the spinner and status label
		/// stay visible while it is above zero.
		/// </summary>
		private int visibilityCount;
	   
		#endregion

		#region Control members

		private TreeView teachingFileFolders;
		private ImageList treeViewImages;
		private ContextMenu treeViewFolderContextMenu;
		private ContextMenu treeViewItemContextMenu;
		private ContextMenu treeViewInProgressContextMenu;
		private ContextMenu treeViewUnavailableContextMenu;
		/// <summary>
		/// Label kept before a rename or new-folder edit, so that a rejected or failed edit can put
		/// it back; set to null once an edit completes.
		/// </summary>
		private string savedNodeName;
   		/// <summary>
   		/// Mouse button that started the current node drag, recorded in ItemDrag. A left-button
   		/// drag defaults to Move; any other button defaults to Copy.
   		/// </summary>
   		private MouseButtons dragButtonPressed;
   		/// <summary>
   		/// Time the drag pointer arrived on a collapsed folder; DragOver expands the folder once
   		/// the pointer has rested there for a second.
   		/// </summary>
   		private DateTime hoverTime;
   		private string errorOccurredMessage;
		private ToolTip toolTip;
		/// <summary>
		/// Shared lookup from references to tree nodes. The builder fills it, and every
		/// TeachingFileNode wrapper, clipboard call and SelectTeachingNode reads it.
		/// </summary>
		private readonly TreeMap treeMap;
		private readonly TreeBuilder treeBuilder;

		#endregion

		#region Constructors

		public TeachingFileView()
		{
			CreateControl();
            InitializeComponent();
            treeMap = new TreeMap();
            // The builder and every TeachingFileNode created later share this one TreeMap, so
            // nodes the builder adds can be found by reference; the comparer is handed to the
            // builder alongside it.
            treeBuilder = new TreeBuilder(treeMap, new TreeNodeComparer());
		}
        #endregion

	    private static readonly ILog log = log4net.LogManager.GetLogger("ZenlaDex.TeachingFile.TeachingFileFoldersView");
        /// <summary>
        /// Screen index read once from configuration and used to pick fonts in Initialize.
        /// </summary>
        private readonly int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

        /// <summary>
        /// Static, so every view instance serializes its spinner counter updates on the same lock.
        /// </summary>
        private static readonly object spinnerLock = new object(); // Lock to protect spinner
    
		#region Control-members

		private System.ComponentModel.IContainer components;

		#endregion
    
		#region Delegates

		/// <summary>
		/// Signature of OnChangeSpinnerVisibility, used to Invoke it on the UI thread.
		/// </summary>
		private delegate void ChangeSpinnerVisibility(bool visible);

		#endregion

		#region Public methods
	
        /// <summary>
        /// Gets or sets the teaching file model
        /// </summary>
        public TeachingFileModel Model
        {
            get { return teachingFileModel; }
            set { teachingFileModel = value; }
        }

        /// <summary>
        /// Gets or sets the station control
        /// </summary>
        public IStation StationControl
        {
            get { return stationControl; }
            set { stationControl = value; }
        }

	    /// <summary>
	    /// Must run after Model is set, because it subscribes to the model's events. The order in
	    /// which images are added here defines the FolderNode to FolderItemInProgress constants.
	    /// Returns true in every case.
	    /// </summary>
	    public override bool Initialize()
		{
			log.Info("Initialize(): setting up teaching file view");
        
			errorOccurred = false;
			patientChanged = true;
			overItemsImage = false;
			savedNodeName = "";
			errorOccurredMessage = "";

			Dock = DockStyle.Fill;
			BackColor = Color.Black;
			Font = GuiFonts.NormalRegular(screenIndex);

			// Add images for nodes
			treeViewImages.Images.Add(ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_folder_closed.bmp"));
			// Each bitmap's position is its image index, from 0 for the closed folder to 5 for in
			// progress; inserting one here shifts every constant above.
			treeViewImages.Images.Add(ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_folder_open.bmp"));
			treeViewImages.Images.Add(ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_study_description_idle.bmp"));
			treeViewImages.Images.Add(ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_study_description_active.bmp"));
			treeViewImages.Images.Add(ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_TEACHING_FILE_UNAVAILABLE.bmp"));
			treeViewImages.Images.Add(ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_teaching_file_in_progress.bmp"));

			// The designer code only makes empty menus. The folder and item menus are rebuilt here
			// with entries and handlers, and the in-progress and unavailable menus are made here
			// for the first time.
			treeViewFolderContextMenu = CreateFolderContextMenu();
			treeViewItemContextMenu = CreateItemContextMenu();
			treeViewInProgressContextMenu = CreateInProgressContextMenu();
			treeViewUnavailableContextMenu = CreateTreeViewUnavailableContextMenu();

			teachingFileFolders.Font = GuiFonts.NormalRegular(screenIndex);
			teachingFileFolders.BackColor = GuiColors.TextareaBackgroundEditable;
			teachingFileFolders.ForeColor = GuiColors.TextareaText;
			teachingFileFolders.ImageList = treeViewImages;
			teachingFileFolders.Dock = DockStyle.Fill;

			// Add loading child node
			teachingFileFolders.Nodes.Add(new TreeNode(LR.LR.GetString("LR_LOADING"))); 

			// Loaded folders and refresh both go to PopulateTree, which marshals to the UI thread.
			// The family tree goes straight to the builder. Errors are stored or shown by
			// teachingFileModel_exceptionOccurredEvent.
			teachingFileModel.folderAndItemsLoadedEvent += teachingFileModel_folderAndItemsLoadedEvent;
			teachingFileModel.refreshFolderEvent += PopulateTree;
			teachingFileModel.familyTreeLoadedEvent +=teachingFileModel_familyTreeLoadedEvent;
			teachingFileModel.dataUpdatedEvent += teachingFileModel_dataUpdatedEvent;
			teachingFileModel.exceptionOccurredEvent += teachingFileModel_exceptionOccurredEvent;
			teachingFileModel.statusCompleteEvent += teachingFileModel_statusCompleteEvent;

            log.Info("Initialize(): finished setting up teaching file view");

			return true;
		}

		/// <summary>
		/// Empties the static TeachingFileClipboard and the builder, then disposes the image list,
		/// the tree, and the folder and item menus.
		/// </summary>
		public override void ShutDown()
		{
			log.Debug("ShutDown(): shutting down teaching file folders view");

			TeachingFileClipboard.Clear();
			treeBuilder.Clear();

			treeViewImages.Dispose();
			teachingFileFolders.Dispose();
			treeViewFolderContextMenu.Dispose();
			treeViewItemContextMenu.Dispose();
		}
        
		#endregion
        
		#region Dispose

		/// <summary>
		/// Besides disposing the designer components, clears every public event field so the view
		/// drops its references to subscribers before the base class disposes.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}

			// Explicitly set delegates to null
			getFoldersAndItemsEvent = null;
			addFolderEvent = null;
			updateFolderNameEvent = null;
			deleteFolderEvent = null;
			deleteFolderItemEvent = null;
			updateFolderItemNameEvent = null;
			addStudyItemEvent = null;
			addSeriesItemEvent = null;
			addSeriesToSelectedItemEvent = null;
			addImageItemEvent = null;
			addImageToSelectedItemEvent = null;
			displayDetailsEvent = null;
			clearViewsEvent = null;
			teachingFileClickedEvent = null;
			openNewTeachingFileEvent = null;
			openInCurrentContextEvent = null;
			removeItemsEvent = null;
			updateViewEvent = null;

			base.Dispose(disposing);
		}
        
		#endregion
        
		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeachingFileView));
			this.teachingFileFolders = new System.Windows.Forms.TreeView();
			this.treeViewImages = new System.Windows.Forms.ImageList(this.components);
			this.treeViewFolderContextMenu = new System.Windows.Forms.ContextMenu();
			this.treeViewItemContextMenu = new System.Windows.Forms.ContextMenu();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.picSearchingTeachingFileView = new System.Windows.Forms.PictureBox();
			this.lblStatusTeachingFileView = new System.Windows.Forms.Label();
			this.loadingPanel = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.picSearchingTeachingFileView)).BeginInit();
			this.loadingPanel.SuspendLayout();
			this.SuspendLayout();
			this.teachingFileFolders.AllowDrop = true;
			this.teachingFileFolders.HideSelection = false;
			this.teachingFileFolders.Location = new System.Drawing.Point(4, 24);
			this.teachingFileFolders.Name = "teachingFileFolders";
			this.teachingFileFolders.ShowRootLines = false;
			this.teachingFileFolders.Size = new System.Drawing.Size(442, 530);
			this.teachingFileFolders.TabIndex = 0;
			this.teachingFileFolders.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.teachingFileFolders_AfterLabelEdit);
			this.teachingFileFolders.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.teachingFileFolders_BeforeCollapse);
			this.teachingFileFolders.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.teachingFileFolders_BeforeExpand);
			this.teachingFileFolders.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.teachingFileFolders_ItemDrag);
			this.teachingFileFolders.DragDrop += new System.Windows.Forms.DragEventHandler(this.teachingFileFolders_DragDrop);
			this.teachingFileFolders.DragEnter += new System.Windows.Forms.DragEventHandler(this.teachingFileFolders_DragEnter);
			this.teachingFileFolders.DragOver += new System.Windows.Forms.DragEventHandler(this.teachingFileFolders_DragOver);
			this.teachingFileFolders.KeyDown += new System.Windows.Forms.KeyEventHandler(this.teachingFileFolders_KeyDown);
			this.teachingFileFolders.KeyUp += new System.Windows.Forms.KeyEventHandler(this.teachingFileFolders_KeyUp);
			this.teachingFileFolders.MouseDown += new System.Windows.Forms.MouseEventHandler(this.teachingFileFolders_MouseDown);
			this.teachingFileFolders.MouseMove += new System.Windows.Forms.MouseEventHandler(this.teachingFileFolders_MouseMove);
			this.treeViewImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.treeViewImages.ImageSize = new System.Drawing.Size(16, 16);
			this.treeViewImages.TransparentColor = System.Drawing.Color.Cyan;
			this.toolTip.AutoPopDelay = 5000;
			this.toolTip.InitialDelay = 500;
			this.toolTip.ReshowDelay = 500;
			this.toolTip.ShowAlways = true;
			this.picSearchingTeachingFileView.Image = ((System.Drawing.Image)(resources.GetObject("picSearchingTeachingFileView.Image")));
			this.picSearchingTeachingFileView.Location = new System.Drawing.Point(4, -10);
			this.picSearchingTeachingFileView.Name = "picSearchingTeachingFileView";
			this.picSearchingTeachingFileView.Size = new System.Drawing.Size(48, 32);
			this.picSearchingTeachingFileView.TabIndex = 1;
			this.picSearchingTeachingFileView.TabStop = false;
			this.picSearchingTeachingFileView.Visible = false;
			this.lblStatusTeachingFileView.AutoSize = true;
			this.lblStatusTeachingFileView.Location = new System.Drawing.Point(60, 0);
			this.lblStatusTeachingFileView.Name = "lblStatusTeachingFileView";
			this.lblStatusTeachingFileView.Size = new System.Drawing.Size(0, 13);
			this.lblStatusTeachingFileView.TabIndex = 2;
			this.lblStatusTeachingFileView.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.loadingPanel.AllowDrop = true;
			this.loadingPanel.Controls.Add(this.lblStatusTeachingFileView);
			this.loadingPanel.Controls.Add(this.picSearchingTeachingFileView);
			this.loadingPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.loadingPanel.Location = new System.Drawing.Point(0, 0);
			this.loadingPanel.Name = "loadingPanel";
			this.loadingPanel.Size = new System.Drawing.Size(446, 23);
			this.loadingPanel.TabIndex = 1;
			this.AutoScroll = true;
			this.Controls.Add(this.teachingFileFolders);
			this.Controls.Add(this.loadingPanel);
			this.Name = "TeachingFileView";
			this.Size = new System.Drawing.Size(310, 422);
			((System.ComponentModel.ISupportInitialize)(this.picSearchingTeachingFileView)).EndInit();
			this.loadingPanel.ResumeLayout(false);
			this.loadingPanel.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion
    
		#region Panel-loading functions

		public void ShowSpinner()
		{
			if (Disposing || IsDisposed)
			{
				return;
			}

			// The synchronous Invoke runs the change on the UI thread, so the counter has been
			// raised by the time ShowSpinner returns. If Invoke throws, the failure is logged and
			// not rethrown.
			try
			{
				// Invoke delegate on main thread
				Invoke(new ChangeSpinnerVisibility(OnChangeSpinnerVisibility), true);
			}
			catch (Exception e)
			{
				log.Warn("Unable to show spinner", e);
			}
		}

		/// <summary>
		/// Counterpart of ShowSpinner. Each call undoes one ShowSpinner, so the spinner stays up
		/// until every caller has hidden it.
		/// </summary>
		private void HideSpinner()
		{
			if (Disposing || IsDisposed)
			{
				return;
			}

			try
			{
				// Invoke delegate on main thread
				Invoke(new ChangeSpinnerVisibility(OnChangeSpinnerVisibility), false);
			}
			catch (Exception e)
			{
				log.Warn("Unable to hide spinner", e);
			}
		}

		/// <summary>
		/// Keeps a count rather than a flag. After two ShowSpinner calls and one HideSpinner the
		/// count is 1 and the spinner stays visible; a HideSpinner at 0 leaves the count at 0.
		/// Update() repaints both controls immediately.
		/// </summary>
		private void OnChangeSpinnerVisibility(bool visible)
		{
			if (Disposing || IsDisposed)
			{
				return;
			}

			lock (spinnerLock)  // queue threads entering this function until one thread exits
			{
				if (visible)
				{
					++visibilityCount;
				}
				else if (0 < visibilityCount)
				{
					--visibilityCount;
				}

				lblStatusTeachingFileView.Visible = (0 != visibilityCount);
				picSearchingTeachingFileView.Visible = (0 != visibilityCount);
				picSearchingTeachingFileView.Update();
				lblStatusTeachingFileView.Update();
			}
		}

		#endregion
  
		#region Helper Methods
  
		/// <summary>
		/// True once any node has been recorded in the tree map; PopulateTree uses it to tell the
		/// first load from later ones.
		/// </summary>
		public bool IsPopulated()
		{
            return treeMap.Values.Any();
		}
        
		/// <summary>
		/// When called off the UI thread, it re-posts itself with BeginInvoke and returns at once.
		/// Null tables turn the first node's text into the unavailable label; otherwise the
		/// placeholder is dropped and the tables are built into nodes.
		/// </summary>
		private void PopulateTree(DataTable folders, DataTable folderItems)
		{
			if (InvokeRequired)
			{
				TeachingFileModel.RefreshFolderEvent deleg = PopulateTree;
				BeginInvoke(deleg, folders, folderItems);
				return;
			}

			HideSpinner();

			if (folders == null || folderItems == null)
			{
				// Renames the first node, which before any successful load is the loading
				// placeholder added in Initialize.
				teachingFileFolders.Nodes[FolderNode].Text = LR.LR.GetString("LR_UNAVAILABLE");
				return;
			}

			// The loading or unavailable placeholder is removed on the first successful load.
			if (0 < teachingFileFolders.Nodes.Count && (teachingFileFolders.Nodes[FolderNode].Text == LR.LR.GetString("LR_LOADING") || (teachingFileFolders.Nodes[FolderNode].Text == LR.LR.GetString("LR_UNAVAILABLE") && !IsPopulated())))
			{
				// The unavailable text only counts as a placeholder while the map is empty, so an
				// already loaded tree is not cleared after a later failed load renamed its root.
				teachingFileFolders.Nodes.Clear();
			}

		    if (!IsPopulated())
		    {
		        // On the first load, a root folder node with an empty label is registered under
		        // the "TEACHING FILE" key before the builder runs, and is then expanded. Later
		        // loads hand the tables to the builder, which works against the nodes already
		        // mapped.
		        var rootNode = TreeNodeBuilder.CreateFolder(string.Empty);
                treeMap["TEACHING FILE"] = rootNode;
                teachingFileFolders.Nodes.Add(rootNode);
                treeBuilder.BuildTree(folders, folderItems);
		        rootNode.Expand();
		    }
		    else
		    {
		        treeBuilder.BuildTree(folders, folderItems);
		    }
		}

		/// <summary>
		/// Raises teachingFileClickedEvent and displayDetailsEvent for a node and skips in-progress
		/// items. For an item whose row lacks a GSID, full details are fetched once by ITEM_REF and
		/// kept on the Tag, so later calls skip the query. If that fetch returns nothing, an error
		/// is shown and the item is removed from the tree.
		/// </summary>
		private void DisplayTeachingFileDetails(TreeNode nodeToDisplay)
		{
            var currentNode = new TeachingFileNode(treeMap, nodeToDisplay);
			
            if (nodeToDisplay.ImageIndex == FolderItemInProgress)
			{
				return;
			}
			
            if (patientChanged && workListItemInContext != null && nodeToDisplay.ImageIndex != FolderNode)
			{
				// Resets the flag set by SetActiveWorkListItem once an item is shown while a work
				// list item is in context.
				patientChanged = false;
			}
			
            if (nodeToDisplay.ImageIndex == FolderNode)
			{
				if (teachingFileClickedEvent != null)
				{
					teachingFileClickedEvent(false, null, null, null, null, null, null, null, null, null);
				}
				
                if (displayDetailsEvent != null)
				{
					// For a folder, the id passed is that of the folder's parent, not of the
					// folder itself.
					displayDetailsEvent(currentNode.TreeNode.Tag as DataRow, false, currentNode.Parent.GlobalFolderId, currentNode.TreeNode.Text, currentNode.TreeNode.FullPath);
				}
			}
			else
			{
				var currentNodeData = nodeToDisplay.Tag as DataRow;

				// A row whose GSID is DBNull is replaced by the row GetItemDetails returns for its
				// ITEM_REF.
				if (currentNodeData != null && currentNodeData["GSID"] == DBNull.Value)
				{
					currentNodeData = TeachingFileModel.GetItemDetails((long) currentNodeData["ITEM_REF"]);
				}

                // Keep the item details on the node
                if (currentNodeData != null)
                {
                    nodeToDisplay.Tag = currentNodeData;
                }
                else
                {
                    ShowError(LR.LR.GetString("LR_UNAVAILABLE"), LR.LR.GetString("LR_ERROR_OPENING_TEACHING_FILE"), MessageBoxButtons.OK);
                    
					var node = new TeachingFileNode(treeMap, nodeToDisplay);
                    node.Remove();
                    return;
                }
			    
                if (teachingFileClickedEvent != null)
				{
					string patientName = null;
					string patientAge = null;
					string patientSex = null;
					string speciality = null;
					string bodyPart = null;
					string modality = null;
					string stationName = null;
					string studyUid = null;

					// Patient and study fields are filled only when the node yields a study id.
					// Otherwise the event still reports an active item, but with null fields. Age
					// and sex pass through Utilities.FormatData.
					var gsid = currentNode.GlobalStudyId;

					if (gsid != null)
					{
						patientName = currentNodeData["PATIENT_NAME"] != null ? currentNodeData["PATIENT_NAME"].ToString() : "";
						patientAge = currentNodeData["PATIENT_AGE"] != null ? Utilities.FormatData(DataTypes.Age, currentNodeData["PATIENT_AGE"].ToString()) : "";
						patientSex = currentNodeData["PATIENT_SEX"] != null ? Utilities.FormatData(DataTypes.Sex, currentNodeData["PATIENT_SEX"].ToString()) : "";
						speciality = currentNodeData["SPECIALTY"] != null ? currentNodeData["SPECIALTY"].ToString() : "";
						bodyPart = currentNodeData["BODY_PART"] != null ? currentNodeData["BODY_PART"].ToString() : "";
						modality = currentNodeData["MODALITY"] != null ? currentNodeData["MODALITY"].ToString() : "";
						stationName = currentNodeData["STATION_NAME"] != null ? currentNodeData["STATION_NAME"].ToString() : "";
						studyUid = currentNodeData["STUDY_UID"] != null ? currentNodeData["STUDY_UID"].ToString() : "";
					}

					teachingFileClickedEvent(true, gsid, patientName, patientAge, patientSex, speciality, bodyPart, modality, stationName, studyUid);
				}
			    
                if (displayDetailsEvent != null)
				{
					displayDetailsEvent(currentNode.TreeNode.Tag as DataRow, true, currentNode.Parent.GlobalFolderId, currentNode.TreeNode.Text, currentNode.TreeNode.FullPath);
				}
			}
		}
        
		#endregion

		#region XML Methods

	    /// <summary>
	    /// Builds the list to open for the selected item. It refetches the item details by ITEM_REF
	    /// and caches them on the node, looks the study up in PacsStudyCache, and stamps it with
	    /// the item reference, name, parent folder reference and folder id. It returns null when
	    /// the node has no study id, an empty list when there is no row or no cached study, and a
	    /// list holding a single null when the study is unavailable, in which case the node's icon
	    /// switches to unavailable.
	    /// </summary>
	    private List<PacsStudy> GetTeachingFileToOpen()
		{
			var selectedNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);
			var foundStudies = new List<PacsStudy>();

            // Query the database to get all of the references needed
            // to open the teaching file.
			var folderNode = teachingFileFolders.SelectedNode.Tag as DataRow;

			if (folderNode != null)
			{
				folderNode = TeachingFileModel.GetItemDetails((long) folderNode["ITEM_REF"]);
			}

			if (folderNode != null)
			{
				// Keep these details, so in the future we don't have to query for them again.
				teachingFileFolders.SelectedNode.Tag = folderNode;

				var gsid = selectedNode.GlobalStudyId;

				//Note: These do not exist unless it is a teaching file.
				var itemRef = folderNode["ITEM_REF"].ToString();
				var itemName = folderNode["ITEM_NAME"].ToString();
				var folderRef = "";
				GlobalFolderId globalFolderId = null;

				// find folder ref belonging to the item.
				var parentNodeData = teachingFileFolders.SelectedNode.Parent.Tag as DataRow;

				if (parentNodeData != null)
				{
					folderRef = parentNodeData["FOLDER_REF"].ToString();
					globalFolderId = selectedNode.Parent.GlobalFolderId;
				}

			    if (gsid != null)
				{
					// The cache is asked for just this study, and the first result decides which
					// branch runs.
					foundStudies = PacsStudyCache.GetInstance().GetPacsStudies(new GlobalStudyId[] { gsid });

					if (foundStudies.Count > 0)
					{
						// A TeachingFileStudy takes the folder fields as properties; any other
						// PacsStudy gets them as ColumnData entries in the else branch.
						if (foundStudies[0] is TeachingFileStudy)
						{
							var teachingStudy = foundStudies[0] as TeachingFileStudy;

                            if (teachingStudy != null)
                            {
                                teachingStudy.ItemRef = itemRef;
                                teachingStudy.ItemName = itemName;
                                teachingStudy.FolderRef = folderRef;
                                teachingStudy.GlobalFolderId = globalFolderId;
                            }

						    if(teachingStudy != null)
							{
								teachingStudy.WorkListItemOpenAction = WorkListItemOpenActions.OpenOriginal;

								// Display if the item is not available
								if (teachingStudy.Availability == StudyAvailability.Unavailable)
								{
                                    log.Debug("GetTeachingFileToOpen(): The study (" + gsid.StudyRef + ", " + gsid.ClusterId + ") cannot be opened because it is unavailable");
                                    teachingFileFolders.SelectedNode.ImageIndex = FolderItemUnavailable;
									teachingFileFolders.SelectedNode.SelectedImageIndex = FolderItemUnavailable;
									teachingStudy = null;
								}
							}

							foundStudies.Clear();
							foundStudies.Add(teachingStudy);
                        }
						else
						{
							var studyToOpen = foundStudies[0];

							if (studyToOpen != null)
							{
								// Each key is overwritten if present and added otherwise, so
								// reopening the same cached study refreshes the values.
								// SetActiveWorkListItem reads the item_ref key back to highlight
								// the node.
								if (studyToOpen.ColumnData["daltalia_folder_item.item_ref"] != null)
								{
									studyToOpen.ColumnData["daltalia_folder_item.item_ref"] = itemRef;
								}
								else
								{
									studyToOpen.ColumnData.Add("daltalia_folder_item.item_ref", itemRef);
								}

								if (studyToOpen.ColumnData["daltalia_folder_item.item_name"] != null)
								{
									studyToOpen.ColumnData["daltalia_folder_item.item_name"] = itemName;
								}
								else
								{
									studyToOpen.ColumnData.Add("daltalia_folder_item.item_name", itemName);
								}

								if (studyToOpen.ColumnData["daltalia_folder_item.folder_ref"] != null)
								{
									studyToOpen.ColumnData["daltalia_folder_item.folder_ref"] = folderRef;
								}
								else
								{
									studyToOpen.ColumnData.Add("daltalia_folder_item.folder_ref", folderRef);
								}

								if (studyToOpen.ColumnData["GFID"] != null)
								{
									studyToOpen.ColumnData["GFID"] = globalFolderId;
								}
								else
								{
									studyToOpen.ColumnData.Add("GFID", globalFolderId);
								}
							}

							if(studyToOpen != null)
							{
								studyToOpen.WorkListItemOpenAction = WorkListItemOpenActions.OpenOriginal;

								// Display if the item is not available
								if (studyToOpen.Availability == StudyAvailability.Unavailable)
								{
                                    log.Debug("GetTeachingFileToOpen(): The study (" + gsid.StudyRef + ", " + gsid.ClusterId + ") cannot be opened because it is unavailable");
                                    teachingFileFolders.SelectedNode.ImageIndex = FolderItemUnavailable;
									teachingFileFolders.SelectedNode.SelectedImageIndex = FolderItemUnavailable;
									studyToOpen = null;
								}
							}

							foundStudies.Clear();
							foundStudies.Add(studyToOpen);
						}
					}
				}
				else
				{
					log.Debug("GetTeachingFileToOpen(): Could not get the study because the gsid is null");

					// Return null because we cannot get a gsid from the database, because
					// the study has been deleted or removed out of the PACS system.
					return null;
				}
			}

			return foundStudies;
		}

		/// <summary>
		/// Opens, as a new patient, the study that the selected item names as its original. The
		/// study must be in PacsStudyCache. An unavailable study is still passed to the open event,
		/// but its node gets the unavailable icon. A cache miss or a null id shows an error
		/// instead.
		/// </summary>
		private void OpenOriginalStudy(GlobalStudyId gsid)
		{
			var itemsToOpen = new List<PacsStudy>();
			var studyRefsString = "";
			var firstPass = true;

			if (gsid != null)
			{
			    var foundStudy = PacsStudyCache.GetInstance().GetPacsStudy(gsid);
			    if(foundStudy != null)
			    {
			        itemsToOpen.Add(foundStudy);
			    }

			    // Only open item(s) if they could be found in the cache
				if (itemsToOpen.Count > 0)
				{
				    foreach (var study in itemsToOpen)
					{
						var currentStudy = study;

						if (currentStudy != null)
						{
							if (firstPass)			
							{
								currentStudy.WorkListItemOpenAction = WorkListItemOpenActions.OpenOriginal;
								firstPass = false;
							}
						}

						if (currentStudy != null)
						{
							// The refs are joined with the invariant culture and used only in the
							// debug log line below.
							studyRefsString = studyRefsString + currentStudy.GlobalStudyId.StudyRef.ToString(NumberFormatInfo.InvariantInfo) + ", ";

							if (currentStudy.Availability == StudyAvailability.Unavailable)
							{
                                log.Debug("OpenOriginalStudy(): The study (" + currentStudy.PatientId + ") cannot be opened because it is unavailable");
                                teachingFileFolders.SelectedNode.ImageIndex = FolderItemUnavailable;
								teachingFileFolders.SelectedNode.SelectedImageIndex = FolderItemUnavailable;
							}
						}
					}

                    log.Debug("OpenOriginalStudy(): Attempting to open the following study refs: " + studyRefsString);

					if (openNewTeachingFileEvent != null)
					{
						openNewTeachingFileEvent(itemsToOpen);
					}
				}
				else // Item couldn't be found in the cache. Maybe cache was cleared before we could get the item.
				{
                    log.Error("OpenOriginalStudy(): Study " + gsid.StudyUid + " could not be found in the cache. Original study cannot be opened");
					ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_OPENING_TEACHING_FILE"), MessageBoxButtons.OK);
				}
			}
			else // The item has no gsid.
			{
                log.Error("OpenOriginalStudy(): Could not open study because GSID was NULL. Original study cannot be opened");
				ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_OPENING_TEACHING_FILE"), MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// A series counts as a key-image series unless its kosd_ref attribute is exactly "-1".
		/// </summary>
		private static bool IsKeyImageSeries(XmlElement series)
		{
			if (series.GetAttribute("kosd_ref").Equals("-1")) // not a key image
			{
				return false;
			}

			return true;
		}

		#endregion

		#region Node helper functions
	    /// <summary>
	    /// Asks the model for the children of a folder that already has a data row. Items and
	    /// untagged folders, such as one still being named, are ignored.
	    /// </summary>
	    private void ExpandNode(TreeNode nodeToExpand)
		{
			if (nodeToExpand.ImageIndex == FolderNode && nodeToExpand.Tag != null)
			{
				var currentNode = new TeachingFileNode(treeMap, nodeToExpand);

                teachingFileModel.GetFoldersAndItems(currentNode.GlobalFolderId);
			}
		}
        
		#endregion

        #region Image Area functions

		/// <summary>
		/// Closes the item's study in the image area by raising removeItemsEvent when the study is
		/// found in the cache. Any exception is logged and swallowed, so the calling delete or
		/// toggle continues.
		/// </summary>
		private void RemoveItemFromImageArea(TeachingFileNode node)
		{
			try
			{
                var foundStudy = PacsStudyCache.GetInstance().GetPacsStudy(node.GlobalStudyId);
                var itemsToRemove = new List<PacsStudy>();

                if (foundStudy != null)
                {
                    itemsToRemove.Add(foundStudy);
                }
                
                if (itemsToRemove.Count > 0 && removeItemsEvent != null)
				{
					removeItemsEvent(itemsToRemove);
				}
			}
			catch (Exception e)
			{
                log.Error("RemoveItemFromImageArea(): could not remove item", e);
			}
		}

		#endregion

		#region Context menu helper methods

	    /// <summary>
	    /// Checks update rights on the selected node's folder; with nothing selected it reports
	    /// true.
	    /// </summary>
	    public bool AuthorizeUpdateCurrentNode()
	    {
            var authorized = true;
            
            if(teachingFileFolders.SelectedNode != null)
            {
                authorized = Authorize(teachingFileFolders.SelectedNode, UpdateFolderFunction);
            }

            return authorized;
	    }

        /// <summary>
        /// Authorizes a function for the folder a node belongs to: a null node falls back to the
        /// root, and an item is checked against its parent folder. Returns false when there is no
        /// node and the tree is empty, or when the session denies the function.
        /// </summary>
        private bool Authorize(TreeNode nodeToAuthorize, string function)
        {
            var authorized = false;
            
            if(nodeToAuthorize == null && 0 < teachingFileFolders.Nodes.Count)
            {
                nodeToAuthorize = teachingFileFolders.Nodes[FolderNode];
            }

            if (nodeToAuthorize != null)
            {
                var currentNode = new TeachingFileNode(treeMap, nodeToAuthorize);

                if (!currentNode.IsFolder())
                {
                    currentNode = currentNode.Parent;
                }

                authorized = LoginSessionManager.IsAuthorizedForTeachingFolder(function, currentNode.GlobalFolderId);
            }

            return authorized;
        }
        
		#endregion

		#region Context menu methods

		/// <summary>
		/// Walks the tree and turns active item icons back to idle; the walk does not descend below
		/// a node it has reset.
		/// </summary>
		private static void ClearItemInViewIcons(TreeNode itemToClear)
		{
			if (itemToClear.ImageIndex == FolderItemSelected)
			{
				itemToClear.ImageIndex = FolderItem;
				itemToClear.SelectedImageIndex = FolderItem;
			}
			else
			{
				foreach (TreeNode currentNode in itemToClear.Nodes)
				{
					ClearItemInViewIcons(currentNode);
				}
			}
		}

		/// <summary>
		/// Finds the item whose ITEM_REF equals itemRef, skipping folders, and gives it the active
		/// icon. If it is not already selected, its details are shown and it becomes the selection.
		/// Recursion stops at the first match in each branch.
		/// </summary>
		private void SetOpenImagesIcon(TreeNode currentNode, string itemRef)
		{
			var itemData = currentNode.Tag as DataRow;

			if (itemData != null && currentNode.ImageIndex != 0 && itemRef.Equals(itemData["ITEM_REF"].ToString()))
			{
				currentNode.ImageIndex = FolderItemSelected;
				currentNode.SelectedImageIndex = FolderItemSelected;

				if (teachingFileFolders.SelectedNode != currentNode)
				{
					DisplayTeachingFileDetails(currentNode);
					teachingFileFolders.SelectedNode = currentNode;
				}
			}
			else
			{
				foreach (TreeNode childNode in currentNode.Nodes)
				{
					SetOpenImagesIcon(childNode, itemRef);
				}
			}
		}
		
		/// <summary>
		/// Values serve both as menu positions and as indices into the array built in
		/// CreateFolderContextMenu, so this order, that array's order and GetMenuIndex must agree;
		/// Refresh comes last at 9.
		/// </summary>
		private enum FolderContext
		{ 
			Add = 0,
			Delete = 1,
			Hr = 2,
            Cut = 3, 
            Copy = 4, 
			Paste = 5,
            Rename = 6,
            Hr2 = 7,
            Permissions = 8,
            Refresh = 9
		}
		
		/// <summary>
		/// Positions in the item context menu, in the same order as the array in
		/// CreateItemContextMenu.
		/// </summary>
		private enum ItemContext        
		{ 
            Cut = 0,
			Copy = 1, 
			Delete = 2,
			Rename = 3,
			Hr = 4,
			Current = 5,
			New = 6,			
			Original = 7
		}
		
		private enum InProgressContext
		{
			Clear = 0
		}

		private enum UnavailableContext
		{
			Unavailable = 0
		}

		/// <summary>
		/// Turns a menu entry name into its enum value through Enum.Format with "d" and an
		/// invariant parse; FolderPaste gives 5 and ItemRename gives 3. Folder and item names each
		/// use their own number range starting at 0, so the caller must index the matching menu.
		/// Unknown names are logged and give -1.
		/// </summary>
		private static int GetMenuIndex(string menuItemName)
		{
            int menuIndex;

            string toMatch = menuItemName;

            switch (toMatch)
            {
                case FolderAdd:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Add, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderDelete:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Delete, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderHr:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Hr, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderCut:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Cut, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderCopy:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Copy, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderPaste:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Paste, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderRename:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Rename, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderHr2:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Hr2, "d"), NumberFormatInfo.InvariantInfo); break;
                case FolderPermissions:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Permissions, "d"), NumberFormatInfo.InvariantInfo); break;
                case "Refresh":
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(FolderContext), FolderContext.Refresh, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemCut:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.Cut, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemCopy:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.Copy, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemDelete:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.Delete, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemRename:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.Rename, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemHr:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.Hr, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemCurrent:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.Current, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemNew:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.New, "d"), NumberFormatInfo.InvariantInfo); break;
                case ItemOriginal:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(ItemContext), ItemContext.Original, "d"), NumberFormatInfo.InvariantInfo); break;
                case InProgressClear:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(InProgressContext), InProgressContext.Clear, "d"), NumberFormatInfo.InvariantInfo); break;
                case TfUnavailable:
                    menuIndex = Convert.ToInt32(Enum.Format(typeof(UnavailableContext), UnavailableContext.Unavailable, "d"), NumberFormatInfo.InvariantInfo); break;
                default:
                    menuIndex = -1;
                    log.Debug("GetMenuIndex(): The menu index wasn't found for menu item name, " + menuItemName);
                    break;
            }

            return menuIndex;
		}
        
		/// <summary>
		/// Enables folder menu entries from three authorization checks on the node's folder. Update
		/// rights enable Add, Rename and Paste, and Paste also needs clipboard content the
		/// clipboard accepts here. Delete rights enable Delete, and read rights enable Cut and
		/// Copy. The root additionally loses Delete, Cut and Copy, and only the root shows Refresh.
		/// </summary>
		private void SetFolderContextMenuState(TreeNode selectedNode)
		{
			if (selectedNode != null)
			{
				//Authorize for functions.
				var selectedNodeUpdateAuth = Authorize(selectedNode, UpdateFolderFunction);
				var selectedNodeReadAuth = Authorize(selectedNode, ReadFolderFunction);
				var selectedNodeDeleteAuth = Authorize(selectedNode, DeleteFolderFunction);

				var currentNode = new TeachingFileNode(treeMap, selectedNode);

				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderPaste)].Enabled = TeachingFileClipboard.CanPaste(currentNode) && selectedNodeUpdateAuth;
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderAdd)].Enabled = selectedNodeUpdateAuth;
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderDelete)].Enabled = selectedNodeDeleteAuth;
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderHr)].Enabled = true; 
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderCut)].Enabled = selectedNodeReadAuth;
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderCopy)].Enabled = selectedNodeReadAuth;
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderRename)].Enabled = selectedNodeUpdateAuth;

				// The root folder cannot be deleted, cut or copied.
				if (selectedNode == teachingFileFolders.Nodes[FolderNode])
				{
					treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderDelete)].Enabled = false;
					treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderCut)].Enabled = false;
					treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderCopy)].Enabled = false;
				}

				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderHr2)].Enabled = true;
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderHr2)].Visible = true;
				// Configure Access is enabled by the set-security right on the folder or by the
				// global override function, which needs no folder rights.
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderPermissions)].Enabled = Authorize(selectedNode, SetSecurityFunction) || LoginSessionManager.IsAuthorized(OverridePermissionsFunction);
				treeViewFolderContextMenu.MenuItems[GetMenuIndex(FolderPermissions)].Visible = true;

				treeViewFolderContextMenu.MenuItems[GetMenuIndex("Refresh")].Visible = selectedNode.Equals(teachingFileFolders.Nodes[FolderNode]);

			    var isEnabled = true;

			    // If no entry ends up enabled, the tree's context menu is removed, so a
			    // right-click shows nothing.
			    foreach (MenuItem mi in treeViewFolderContextMenu.MenuItems)
				{
					if (mi.Enabled)
					{
					    isEnabled = false;
					    break;
					}
				}

			    if (isEnabled)
				{
					//No enabled menu items, set contextmenu to null;
					teachingFileFolders.ContextMenu = null;
				}
			}
		}
        
		/// <summary>
		/// Enables item menu entries. Read rights enable Cut, Copy and both open actions, and
		/// update rights enable Delete and Rename. The rights are taken from the tree's current
		/// selection rather than from the node passed in.
		/// </summary>
		private void SetFolderItemContextMenuState(TreeNode selectedNode)
		{
			if (selectedNode != null)
			{
				//Authorize for functions
				var selectedNodeUpdateAuth = Authorize(teachingFileFolders.SelectedNode, UpdateFolderFunction);
				var selectedNodeReadAuth = Authorize(teachingFileFolders.SelectedNode, ReadFolderFunction);

				var itemData = selectedNode.Tag as DataRow;

				if (itemData != null)
				{
					var originalRef = Convert.ToInt32(itemData["ORIGINAL_REF"], NumberFormatInfo.InvariantInfo);
					// ORIGINAL_REF is converted to an int, and a value of 0 or less disables Open
					// Original.
					treeViewItemContextMenu.MenuItems[GetMenuIndex(ItemOriginal)].Enabled = originalRef > 0 && selectedNodeReadAuth; 
				}

				treeViewItemContextMenu.MenuItems[GetMenuIndex(ItemCut)].Enabled = selectedNodeReadAuth;
				treeViewItemContextMenu.MenuItems[GetMenuIndex(ItemCopy)].Enabled = selectedNodeReadAuth; 
				treeViewItemContextMenu.MenuItems[GetMenuIndex(ItemDelete)].Enabled = selectedNodeUpdateAuth;
				treeViewItemContextMenu.MenuItems[GetMenuIndex(ItemRename)].Enabled = selectedNodeUpdateAuth;
				treeViewItemContextMenu.MenuItems[GetMenuIndex(ItemNew)].Enabled = selectedNodeReadAuth; 
				treeViewItemContextMenu.MenuItems[GetMenuIndex(ItemCurrent)].Enabled = selectedNodeReadAuth;
			}
		}
		#endregion

        #region Station Banning logic

        /// <summary>
		/// This method checks if a study is banned, or not. If it is banned, the user will not be able
		/// to make a teaching file to be locally stored. 
		/// </summary>
        /// <remarks>Only used when using teaching files locally.</remarks>
		/// <param name="gsid">The GlobalStudyId of the study.</param>
		/// <returns>A bool saying if the study is banned or not. True if banned.</returns>
		private bool StationIsBanned(GlobalStudyId gsid)
		{
            if(gsid == null)
            {
                log.Debug("StationIsBanned(): gsid is null... returning that station isn't banned" );
                return false;
            }
            // Requests the three station columns from the cache. If any of them is missing, or no
            // station control is set, the study counts as not banned, as it also does for a null
            // id or a cache miss.
            var stationKey = new[] { "study.station_name", "study.institutional_department_name", "study.institution_name" };
            var pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(gsid, stationKey);

            if (pacsStudy == null)
			{
                log.Debug("StationIsBanned(): The study returned is null. Can't find out if station is banned or not.");
                return false;
			}

		    if (stationControl != null)
		    {
		        object stationName = pacsStudy.ColumnData["study.station_name"];
		        object departmentName = pacsStudy.ColumnData["study.institutional_department_name"];
		        object institutionName = pacsStudy.ColumnData["study.institution_name"];

		        if (stationName != null && departmentName != null && institutionName != null)
		        {
		            return stationControl.IsBanned(stationName.ToString(), departmentName.ToString(), institutionName.ToString());
		        }
		    }

		    return false;
		}

		#endregion
		
		#region Study retrieval functions
		
		/// <summary>
		/// This method will check if the current item is available for use or not. If the item is not
		/// available, it then requests that the item is retrieved so it can be viewed. This method DOES NOT
		/// update any GUI items.
		/// </summary>
        /// <param name="currentGsid">The gsid of the item you wish to check and retrieve if necessary.</param>
		private static bool CheckAndRetrieveStudy(GlobalStudyId currentGsid)
		{
			var studyAvailable = false;
            var pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(currentGsid, new[] { "study.referenced_study_uids", "study_location.best_location" });

            if (pacsStudy != null)
			{
                // Only the three *_MOVED locations count as available. Any other location triggers
                // a retrieval request and a false result. A study missing from the cache returns
                // false without a request.
                switch(pacsStudy.BestLocation)
                {
                    case StudyLocation.ARCHIVE_MOVED:
                    case StudyLocation.LOCAL_MOVED:
                    case StudyLocation.REMOTE_MOVED:
                        studyAvailable = true;
                        break;
                    default:
                        StudyRetrieveManager.Instance.MakeStudyAvailable(pacsStudy, true);
                        break;
                }

			}

		    return studyAvailable;
		}

		#endregion

        #region Menus
        
		/// <summary>
		/// Builds the folder menu. Each entry's Index and its array position both come from
		/// GetMenuIndex, so menuItems[index_X] below finds the right entry.
		/// </summary>
		private ContextMenu CreateFolderContextMenu()
		{
            var index_Add = GetMenuIndex(FolderAdd);
            var index_Delete = GetMenuIndex(FolderDelete);
            var index_Hr = GetMenuIndex(FolderHr);
            var index_Cut = GetMenuIndex(FolderCut);
            var index_Copy = GetMenuIndex(FolderCopy);
            var index_Paste = GetMenuIndex(FolderPaste);
            var index_Rename = GetMenuIndex(FolderRename);
            var index_Hr2 = GetMenuIndex(FolderHr2);
            var index_Permissions = GetMenuIndex(FolderPermissions);
            var index_Refresh = GetMenuIndex("Refresh");

            var menuItems = new[]
			    {
                    //Folder Add
                    new MenuItem {Index = index_Add, Text = LR.LR.GetString("LR_ADD") },
                    //Folder Delete
                    new MenuItem {Index = index_Delete, Text = LR.LR.GetString("LR_DELETE") },
                    //Folder Horizontal Rule
                    new MenuItem { Index = index_Hr, Text = MenuDivider, },
                    //Folder Cut
                    new MenuItem {Index = index_Cut, Text = LR.LR.GetString("LR_CUT"), Shortcut = Shortcut.CtrlX, ShowShortcut = true },
                    //Folder Copy
                    new MenuItem {Index = index_Copy, Text = LR.LR.GetString("LR_COPY"), Shortcut = Shortcut.CtrlC, ShowShortcut = true },
                    //Folder Paste 
                    new MenuItem {Index = index_Paste, Text = LR.LR.GetString("LR_PASTE"), Shortcut = Shortcut.CtrlV, ShowShortcut = true },
                    //Folder Rename
                    new MenuItem {Index = index_Rename, Text = LR.LR.GetString("LR_RENAME"), Shortcut = Shortcut.F2, ShowShortcut = true },
                    //Folder Horizontal Rule2
                    new MenuItem {Index = index_Hr2, Text = MenuDivider },
                    //Folder Permissions
                    new MenuItem {Index = index_Permissions, Text = LR.LR.GetString("LR_CONFIGURE_ACCESS") },
                    //Refresh
                    new MenuItem {Index = index_Refresh, Text = LR.LR.GetString("LR_REFRESH") }
			    };

		    // Handlers are attached to eight of the ten entries; the two separators have none.
		    menuItems[index_Add].Click += Add_Click;
		    menuItems[index_Delete].Click += Delete_Click;
            menuItems[index_Cut].Click += Cut_Click;
		    menuItems[index_Copy].Click += Copy_Click;
            menuItems[index_Paste].Click += Paste_Click;
            menuItems[index_Rename].Click += Rename_Click;
            menuItems[index_Permissions].Click += Configure_Click;
            menuItems[index_Refresh].Click += Refresh_Click;

            return new ContextMenu(menuItems);
		}
        
		/// <summary>
		/// Builds the item menu the same way. Cut, Copy, Delete and Rename share the folder menu's
		/// handlers, which act on the selected node, and the separator at ItemContext.Hr has no
		/// handler.
		/// </summary>
		private ContextMenu CreateItemContextMenu()
		{
            var index_Cut = GetMenuIndex(ItemCut);
            var index_Copy = GetMenuIndex(ItemCopy);
            var index_Delete = GetMenuIndex(ItemDelete);
            var index_Rename = GetMenuIndex(ItemRename);
            var index_Hr = GetMenuIndex(ItemHr);
            var index_Current = GetMenuIndex(ItemCurrent);
            var index_New = GetMenuIndex(ItemNew);
            var index_Original = GetMenuIndex(ItemOriginal);

			var menuItems = new[]
					                {
                                        //Item Cut
                                        new MenuItem {Index = index_Cut, Text = LR.LR.GetString("LR_CUT"), Shortcut = Shortcut.CtrlX, ShowShortcut = true },
                                        //Item Copy
                                        new MenuItem {Index = index_Copy, Text = LR.LR.GetString("LR_COPY"), Shortcut = Shortcut.CtrlC, ShowShortcut = true },
                                        //Item Delete
                                        new MenuItem {Index = index_Delete, Text = LR.LR.GetString("LR_DELETE") },
                                        //Item Rename
                                        new MenuItem {Index = index_Rename, Text = LR.LR.GetString("LR_RENAME"), Shortcut = Shortcut.F2, ShowShortcut = true },
                                        //Item Horizontal Rule
                                        new MenuItem {Index = index_Hr, Text = MenuDivider},
                                        //Item Open in Current Patient Tab
                                        new MenuItem {Index = index_Current, Text = LR.LR.GetString("LR_OPEN_IN_CURRENT_PATIENT") },
                                        //Item Open as a New Patient Tab
                                        new MenuItem {Index = index_New, Text = LR.LR.GetString("LR_OPEN_AS_NEW_PATIENT") },
                                        //Item Open Original Study
                                        new MenuItem {Index = index_Original, Text = LR.LR.GetString("LR_OPEN_ORIGINAL_STUDY") }
					                };

			menuItems[index_Cut].Click += Cut_Click;
		    menuItems[index_Copy].Click += Copy_Click;
            menuItems[index_Delete].Click += Delete_Click;
            menuItems[index_Rename].Click += Rename_Click;
            menuItems[index_Current].Click += CurrentPatient_Click;
            menuItems[index_New].Click += NewPatient_Click;
            menuItems[index_Original].Click += OriginalStudy_Click;

			return new ContextMenu(menuItems);
		}
        
		private ContextMenu CreateInProgressContextMenu()
		{
            var index_Clear = GetMenuIndex(InProgressClear);

		    var menuItems = new[]
					                {
                                        // Menu Item: Clear
                                        new MenuItem {Index = index_Clear, Text = LR.LR.GetString("LR_CLEAR")}
					                };

		    menuItems[index_Clear].Click += Clear_Click;

			return new ContextMenu(menuItems);
		}
        
		/// <summary>
		/// Menu for the unavailable placeholder; its one entry reloads the tree through
		/// Refresh_Click.
		/// </summary>
		private ContextMenu CreateTreeViewUnavailableContextMenu()
		{
			var index_Unavailable = GetMenuIndex(TfUnavailable);

			var menuItems = new[]
				                            {
                                                // Menu Item: Refresh
                                                new MenuItem {Index = index_Unavailable, Text = LR.LR.GetString("LR_REFRESH")}
                                            };

		    menuItems[index_Unavailable].Click += Refresh_Click;
            
			return new ContextMenu(menuItems);
		}
        
		#endregion

		#region Context menu event handling methods

		/// <summary>
		/// Removes the in-progress node from the tree only; no event is raised to the model.
		/// </summary>
		private void Clear_Click(object sender, EventArgs e)
		{
			teachingFileFolders.SelectedNode.Remove();
		}
		
		/// <summary>
		/// Empties the builder's nodes, raises the spinner, and asks the listener for everything
		/// with a null folder id. The spinner count is released again when the model reports back
		/// through PopulateTree, an exception or status completion.
		/// </summary>
		private void Refresh_Click(object sender, EventArgs e)
		{
			// Remove all folders, folderitems, and items.
			treeBuilder.Clear();

			// Refresh to get all folders and folderitems from the database.
			ShowSpinner();

			if (getFoldersAndItemsEvent != null)
			{
				getFoldersAndItemsEvent(null);
			}
		}

		/// <summary>
		/// Adds an untagged folder node under the selection with a free default name and starts
		/// editing it. teachingFileFolders_AfterLabelEdit sees the null Tag and raises
		/// addFolderEvent to create the folder.
		/// </summary>
		private void Add_Click(object sender, EventArgs e)
		{
			savedNodeName = CreateFolderName(teachingFileFolders.SelectedNode);

		    var newNode = TreeNodeBuilder.CreateFolder(savedNodeName);

		    teachingFileFolders.SelectedNode.Expand();
			teachingFileFolders.SelectedNode.Nodes.Add(newNode);
			teachingFileFolders.SelectedNode = newNode;
			teachingFileFolders.LabelEdit = true;

			newNode.BeginEdit();
		}

		/// <summary>
		/// Picks a default folder name not yet used among the node's children. With localized base
		/// name B, a child named B counts as number 1 and a child named "B (n)" counts as n. The
		/// first gap in the sorted numbers is used; otherwise one above the highest, when 1 is
		/// taken; otherwise plain B. Children B, "B (2)", "B (4)" give "B (3)". B and "B (2)" give
		/// "B (3)". Only "B (2)" gives B.
		/// </summary>
		private static string CreateFolderName(TreeNode selectedNode)
		{
			var newFolderName = LR.LR.GetString("LR_NEW_FOLDER");
			var highestFolderNameNumber = 0;
			var sortedFolderNameNumbers = new ArrayList();

			foreach (TreeNode subNode in selectedNode.Nodes)
			{
				if (String.Compare(subNode.Text, newFolderName, false, CultureInfo.CurrentUICulture) == 0)
				{
					highestFolderNameNumber = 1;
					sortedFolderNameNumbers.Add(1);
				}
				else
				{
					// Splits at the last space, so "B (2)" yields B and "(2)"; the part after the
					// space must be in parentheses and parse as an int to count.
					var index = subNode.Text.LastIndexOf(' ');
					if (index > 0)
					{
						var textBeforeBraket = subNode.Text.Substring(0, index);
						if (String.Compare(textBeforeBraket, newFolderName, false, CultureInfo.CurrentUICulture) == 0)
						{
							var foldernameNumber = subNode.Text.Substring(index + 1, subNode.Text.Length - index - 1);
							
							if (foldernameNumber.StartsWith("(") && foldernameNumber.EndsWith(")"))
							{
								foldernameNumber = foldernameNumber.Substring(1, foldernameNumber.Length - 2);
								int convertedfoldernameNumber;

								if (Int32.TryParse(foldernameNumber, out convertedfoldernameNumber))
								{
									if (convertedfoldernameNumber > highestFolderNameNumber)
									{
										highestFolderNameNumber = convertedfoldernameNumber;
									}

									sortedFolderNameNumbers.Add(convertedfoldernameNumber);
								}
							}
						}
					}
				}
			}

			sortedFolderNameNumbers.Sort();

			var indexSpace = 0;

			// Finds the first neighbouring pair more than one apart; for the numbers 1, 2, 4 that
			// pair is 2 and 4, giving 3.
			for (var i = 0; i < sortedFolderNameNumbers.Count - 1; i++)
			{
				var firstNumber = (int) sortedFolderNameNumbers[i];
				var secondNumber = (int) sortedFolderNameNumbers[i + 1];

				if (secondNumber - firstNumber > 1)
				{
					indexSpace = firstNumber + 1;
					break;
				}
			}

			if (indexSpace > 0)
			{
				newFolderName = newFolderName + " (" + indexSpace + ")";
			}
			else if (highestFolderNameNumber > 0 && (int) sortedFolderNameNumbers[0] == 1)
			{
				newFolderName = newFolderName + " (" + ++highestFolderNameNumber + ")";
			}
			
			return newFolderName;
		}

		/// <summary>
		/// Asks for confirmation with Cancel as the default, then deletes the selected node. For a
		/// folder, every cached study under it is closed and deleteFolderEvent is raised. For an
		/// item, its study is closed and deleteFolderItemEvent is raised with its parent folder.
		/// The node is removed and its parent selected only when no error was recorded meanwhile;
		/// otherwise the stored message is shown and the flag reset.
		/// </summary>
		private void Delete_Click(object sender, EventArgs e)
		{
			const GenericDialog.GenericDialogResult genericDialogResult = GenericDialog.GenericDialogResult.OK;

            var answer
                = GenericDialog.Show(
                    this,
                    LR.LR.GetString("LR_DELETE_SELECTED_ITEMS"),
                    LR.LR.GetString("LR_TEACHING_FILES"),
                    GenericDialog.GenericDialogButtons.OKCancel,
                    GenericDialog.GenericDialogButtonDefault.Button2,
                    MessageBoxIcon.Question,
                    true);

		    if (answer != genericDialogResult)
			{
				return;
			}

			ShowSpinner();

			var currentNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);
			// The root has no parent, so it stands in for its own parent.
			var parentNode = currentNode.Parent ?? new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);

            if (currentNode.IsFolder())
			{
				//Get all current children node and remove them from the image area.
                var descendants = new ArrayList(currentNode.GetDescendantGlobalStudyIds());

			    if (removeItemsEvent != null && descendants.Count > 0)
				{
					// Only studies that are still found in the cache are passed on to be closed.
					var itemsToRemove = PacsStudyCache.GetInstance().GetPacsStudies(descendants.ToArray(typeof(GlobalStudyId)) as GlobalStudyId[]);

					if (itemsToRemove != null && 0 < itemsToRemove.Count)
					{
						removeItemsEvent(itemsToRemove);
					}
				}

				if (deleteFolderEvent != null)
				{
					deleteFolderEvent(currentNode.GlobalFolderId);
				}
			}
			else
			{
				//Remove the item from the image area.
				RemoveItemFromImageArea(currentNode);

				if (deleteFolderItemEvent != null)
				{
                    // The item reference is converted with the invariant culture to the int the
                    // event expects.
                    var folderItemRef = Convert.ToInt32(currentNode.Reference, NumberFormatInfo.InvariantInfo);
					deleteFolderItemEvent(folderItemRef, parentNode.GlobalFolderId);
				}
			}
			
            // errorOccurred is read right after the events, so an error the model reports
            // synchronously during them prevents the node from being removed.
            if(!errorOccurred)
			{
                //Remove the node on the users teachingfiletree.
                currentNode.Remove();
				teachingFileFolders.SelectedNode = parentNode.TreeNode;

				if (clearViewsEvent != null)
				{
					clearViewsEvent();
				}
			}
            else
            {
           		ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_DELETING") + teachingFileFolders.SelectedNode.Text + "\r\n\r\n" + errorOccurredMessage, MessageBoxButtons.OK);
                errorOccurred = false;
				errorOccurredMessage = "";
           	}

			// Shows whatever is selected now: the parent after a success, the same node after a
			// failure.
			DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
        }

		private void Cut_Click(object sender, EventArgs e)
		{
			// Cut and copy only record the node in the static TeachingFileClipboard; the move or
			// copy itself happens on Paste.
			TeachingFileClipboard.Cut(new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode));
		}

		private void Copy_Click(object sender, EventArgs e)
		{
		    TeachingFileClipboard.Copy(new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode));
		}

		/// <summary>
		/// Pastes the clipboard node into the selected node; the spinner count is released in
		/// finally, even if the paste throws.
		/// </summary>
		private void Paste_Click(object sender, EventArgs e)
		{
			ShowSpinner();

		    try
		    {
		        TeachingFileClipboard.Paste(new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode));
		    }
		    finally
		    {
		        HideSpinner();
		    }
		}

		/// <summary>
		/// Saves the current label so a failed edit can restore it, then turns on label editing and
		/// starts the edit; the result arrives in teachingFileFolders_AfterLabelEdit.
		/// </summary>
		private void Rename_Click(object sender, EventArgs e)
		{
			savedNodeName = teachingFileFolders.SelectedNode.Text;
			teachingFileFolders.LabelEdit = true;
			teachingFileFolders.SelectedNode.BeginEdit();
		}

		/// <summary>
		/// Opens the access dialog for the selected folder; nodes without a data row or folder id
		/// are ignored. Afterwards the folder id held by the controller is written back into the
		/// row as text, and AcceptChanges marks the row unchanged.
		/// </summary>
		private void Configure_Click(object sender, EventArgs e)
		{
			var currentNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);
			var currentNodeData = teachingFileFolders.SelectedNode.Tag as DataRow;

            if (currentNodeData == null)
            {
                return;
            }

			var folderId = currentNode.GlobalFolderId;

            if (folderId == null)
            {
                return;
            }

			if (accessController == null)
			{
				accessController = new TeachingFile.AccessControl.ConfigureAccessController(folderId);
			}
			else
			{
				accessController.Folder = folderId;
			}

			// The row's OWNER_ID is handed to the controller before the dialog opens.
			accessController.OwnerID = currentNodeData["OWNER_ID"].ToString();
			accessController.ShowView(this);

			currentNodeData["GLOBAL_FOLDER_ID"] = accessController.Folder.ToString();
			currentNodeData.AcceptChanges();
		}

		/// <summary>
		/// Opens the selected item in the current patient's context and remembers the first study
		/// as the item in context, which SetActiveWorkListItem later compares against.
		/// </summary>
		private void CurrentPatient_Click(object sender, EventArgs e)
		{
			var itemsToOpen = GetTeachingFileToOpen();

			if (itemsToOpen != null && itemsToOpen.Count > 0)
			{
				workListItemInContext = itemsToOpen[0];
                log.Debug("CurrentPatient_Click(): Attempting to open the study in the current patient context");

				if (openInCurrentContextEvent != null)
				{
					openInCurrentContextEvent(itemsToOpen);
				}
			}
			else //Item could not be found in the cache.
			{
                log.Error("CurrentPatient_Click(): Study could not be found in the cache. Item cannot be opened in current patient context");
				ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_OPENING_TEACHING_FILE"), MessageBoxButtons.OK);
			}
		}

		private void NewPatient_Click(object sender, EventArgs e)
		{
			// Works like CurrentPatient_Click but opens the item as a new patient and leaves the
			// item in context untouched.
			var itemsToOpen = GetTeachingFileToOpen();

			if (itemsToOpen != null && itemsToOpen.Count > 0)
			{
                log.Debug("NewPatient_Click(): Attempting to open the study as a New Patient");

				if (openNewTeachingFileEvent != null)
				{
					openNewTeachingFileEvent(itemsToOpen);
				}
			}
			else //Item could not be found in the cache.
			{
                log.Error("NewPatient_Click(): Study could not be found in the cache. Item cannot be opened (as a New Patient Tab).");
				ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_OPENING_TEACHING_FILE"), MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Looks up the study whose study_ref equals the row's ORIGINAL_REF, fetching only the
		/// patient id column, and opens the first result through OpenOriginalStudy. When nothing is
		/// found, the click ends without a message.
		/// </summary>
		private void OriginalStudy_Click(object sender, EventArgs e)
		{
			//Get the originalRef Id
			var folderData = teachingFileFolders.SelectedNode.Tag as DataRow;

			if (folderData != null)
			{
				var queryStudyItf = new QueryStudyInterface(); 
				var patientFields = new[] { "patient.patient_id" };

				// The reference is converted to an int before it is quoted into the filter string.
				var pacsStudies = queryStudyItf.GetPacsStudies("study.study_ref = \"" + Convert.ToInt32(folderData["ORIGINAL_REF"], NumberFormatInfo.InvariantInfo) + "\"", patientFields);
			
				if (pacsStudies != null && pacsStudies.Count > 0)
				{
					var study = pacsStudies[0];

					if (study != null)
					{
						OpenOriginalStudy(study.GlobalStudyId);
					}
				}
			}
		}
		#endregion
    
		#region Event handling methods to V2 component which call view methods
    
		private void teachingFileModel_folderAndItemsLoadedEvent(DataTable folders, DataTable folderItems)
		{
			PopulateTree(folders, folderItems);
		}        
		
		private void teachingFileModel_familyTreeLoadedEvent(DataTable folders, DataTable folderItems)
		{
			// Family-tree loads go straight to the builder, without the UI-thread check that
			// PopulateTree makes.
			treeBuilder.BuildTree(folders, folderItems);
        }

		/// <summary>
		/// Stores the updated row on the node and lets the builder refresh that node; a null row is
		/// ignored.
		/// </summary>
		private void teachingFileModel_dataUpdatedEvent(DataRow updatedData, TreeNode dataNode)
		{
			if (updatedData != null)
			{
				dataNode.Tag = updatedData;
				treeBuilder.Update(dataNode);
			}
		}
		
		/// <summary>
		/// With refreshViews set, the error is shown at once and the details are redrawn. Without
		/// it, the message is kept in errorOccurred and errorOccurredMessage for the code that
		/// raised the failing event. Either way one spinner count is released.
		/// </summary>
		private void teachingFileModel_exceptionOccurredEvent(bool refreshViews, string msg)
		{
			if (refreshViews)
			{
				ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_UPDATING") + "\r\n\r\n" + msg, MessageBoxButtons.OK);
				DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
			}
			else
			{
				errorOccurred = true;
				errorOccurredMessage = msg;
			}

			HideSpinner();
		}

		private void teachingFileModel_statusCompleteEvent()
		{
			HideSpinner();
		}
		#endregion
    
		#region Message handling methods

		#region Drag Drop handling methods
		
		/// <summary>
		/// Handles two payloads. A StudyInfo from another control becomes a new item in the
		/// selected folder unless its station is banned. A TreeNode from this tree is cut for a
		/// Move or copied otherwise, then pasted into the selected node, which DragOver has set to
		/// the folder under the pointer.
		/// </summary>
		private void teachingFileFolders_DragDrop(object sender, DragEventArgs e)
		{
			ShowSpinner();

		    try
		    {
		        if (e.Data.GetDataPresent(typeof (StudyInfo)))
		        {
		            var gsidToAdd = (StudyInfo) e.Data.GetData(typeof (StudyInfo));

		            if (gsidToAdd != null && gsidToAdd.GlobalStudyId != null)
		            {
		                if (!StationIsBanned(gsidToAdd.GlobalStudyId))
		                {
		                    // Goes through the study overload, which also checks rights and
		                    // creates the item.
		                    AddTeachingFileItem(gsidToAdd.GlobalStudyId);
		                }
		                else //The study comes from a banned station.
		                {
		                    log.Debug("teachingFileFolders_DragDrop(): The study that the user is trying to add is from a banned station.");
		                    ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_CREATING_FROM_BANNED_STATION"), MessageBoxButtons.OK);
		                }
		            }
		        }

		        if (e.Data.GetDataPresent(typeof (TreeNode)))
		        {
                    var draggedNode = new TeachingFileNode(treeMap, (TreeNode)e.Data.GetData(typeof(TreeNode)));

		            if (e.Effect == DragDropEffects.Move)
		            {
		                TeachingFileClipboard.Cut(draggedNode);
		            }
		            else // Dragged with a mouse right button or with a ctrl key
		            {
		                TeachingFileClipboard.Copy(draggedNode);
		            }

		            TeachingFileClipboard.Paste(new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode));
		            // Details are redrawn for the drop target after the paste.
		            DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
		        }
		    }
		    finally
		    {
		        HideSpinner();
		    }
		}

		/// <summary>
		/// Sets the initial effect: None when the node under the pointer fails update
		/// authorization, Copy for a study, and for a node Move when the drag began with the left
		/// button, otherwise Copy.
		/// </summary>
		private void teachingFileFolders_DragEnter(object sender, DragEventArgs e)
		{
			var senderTeachingFileFolders = sender as TreeView;

			if (senderTeachingFileFolders != null)
			{
				var highlightNode = senderTeachingFileFolders.GetNodeAt(senderTeachingFileFolders.PointToClient(new Point(e.X, e.Y)));

				if (Authorize(highlightNode, UpdateFolderFunction))
				{
					if (e.Data.GetDataPresent(typeof(StudyInfo)))
					{
						e.Effect = DragDropEffects.Copy;
					}
					else
					{
						if (dragButtonPressed == MouseButtons.Left)
						{
							e.Effect = DragDropEffects.Move;
						}
						else
						{
							e.Effect = DragDropEffects.Copy;
						}
					}
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else
			{
				e.Effect = DragDropEffects.None;
			}
        }

		/// <summary>
		/// Re-evaluates the effect on every move, and only folders are targets. A None effect is
		/// first reset from the drag button. Then Ctrl forces Copy and Shift forces Move, with
		/// Shift checked last. The clipboard's IsAllowed and update authorization can still veto
		/// the drop. The hovered folder becomes the selection, which DragDrop then uses as the
		/// target.
		/// </summary>
		private void teachingFileFolders_DragOver(object sender, DragEventArgs e)
		{
			var senderTeachingFileFolders = sender as TreeView;

			if (senderTeachingFileFolders == null)
			{
				e.Effect = DragDropEffects.None;
			}
			else
			{
				var highlightNode = senderTeachingFileFolders.GetNodeAt(senderTeachingFileFolders.PointToClient(new Point(e.X, e.Y)));

				if (highlightNode != null && highlightNode.ImageIndex == FolderNode)
				{
					if (e.Effect == DragDropEffects.None)
					{
						if (dragButtonPressed == MouseButtons.Left)
						{
							e.Effect = DragDropEffects.Move;
						}
						else
						{
							e.Effect = DragDropEffects.Copy;
						}
					}

					if ((e.KeyState & 8) == 8 && (e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy) // user pressed ctrl key
					{
						e.Effect = DragDropEffects.Copy;
					}
					
					if ((e.KeyState & 4) == 4 && (e.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move) // user pressed shift key
					{
						e.Effect = DragDropEffects.Move;
					}
					
					if (e.Data.GetDataPresent(typeof(TreeNode)))
					{
						var targetNode = new TeachingFileNode(treeMap, highlightNode);
                        var draggedNode = new TeachingFileNode(treeMap, (TreeNode)e.Data.GetData(typeof(TreeNode)));

						// check if dragAndDrop is allowed
						if (!TeachingFileClipboard.IsAllowed(draggedNode, targetNode, e.Effect == DragDropEffects.Copy))
						{
							e.Effect = DragDropEffects.None;
						}
					}

					if (e.Effect != DragDropEffects.None && !Authorize(highlightNode, UpdateFolderFunction))
					{
						e.Effect = DragDropEffects.None;
					}

					//If the node is not expanded, wait for a second, if the user still has the node 
					//highlighted while being over it, expand the node.
					if (!highlightNode.IsExpanded)
					{
						// A different folder under the pointer restarts the timer; staying on the
						// same label for at least a second expands it. Folders are matched by
						// label text, ignoring case.
						if (String.Compare(highlightNode.Text, senderTeachingFileFolders.SelectedNode.Text, true, CultureInfo.CurrentUICulture) == 0)
						{
							var sp = DateTime.Now.Subtract(hoverTime);

							if (sp.Seconds >= 1)
							{
								highlightNode.Expand();
							}
						}
						else
						{
							senderTeachingFileFolders.SelectedNode = highlightNode;
							hoverTime = DateTime.Now;
						}
					}
					else
					{
						senderTeachingFileFolders.SelectedNode = highlightNode;
					}
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}

			//Every new tick during the DragAndDrop event check where the mouse is, if it is 40px or closer
			//to the top or bottom of the TreeView, scroll up, or down respectivly.
			var pos = teachingFileFolders.PointToClient(Cursor.Position);
			
			// Near the bottom wParam 1 is sent, near the top wParam 0, and nothing in between. For
			// a tree 300 pixels tall, a pointer at Y 270 gives 310 > 300 and scrolls down, while
			// one at Y 30 scrolls up.
			if (pos.Y + 40 > teachingFileFolders.Height)
			{
				SendMessage(teachingFileFolders.Handle, 0x115, 1, 0);
			}
			else if (pos.Y < 40)
			{
				SendMessage(teachingFileFolders.Handle, 0x115, 0, 0);
			}
		}

		/// <summary>
		/// Starts a drag only for tagged nodes. A folder needs update rights and must not be the
		/// root; an item needs update rights on its parent folder. The button is recorded for
		/// DragEnter and DragOver.
		/// </summary>
		private void teachingFileFolders_ItemDrag(object sender, ItemDragEventArgs e)
		{
			var draggedNode = e.Item as TreeNode;

			if (draggedNode == null || draggedNode.Tag == null)
			{
				return;
			}

			if (((draggedNode.ImageIndex == FolderNode && Authorize(draggedNode, UpdateFolderFunction) && draggedNode != teachingFileFolders.Nodes[FolderNode])
				|| (draggedNode.ImageIndex != FolderNode && Authorize(draggedNode.Parent, UpdateFolderFunction))))
			{
				dragButtonPressed = e.Button;
				DoDragDrop(e.Item, DragDropEffects.Copy | DragDropEffects.Move);
			}
		}
		
		private void teachingFileFolders_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Apps)    // It's context menu launched by keyboard
			{
				teachingFileFolders.ContextMenu = null;	 // To suppress default MS TreeViev context menu
			}
		}
		
		/// <summary>
		/// Keyboard moves change the selection without a click, so details are refreshed after
		/// every key release.
		/// </summary>
		private void teachingFileFolders_KeyUp(object sender, KeyEventArgs e)
		{
			if (teachingFileFolders.SelectedNode != null)
			{
				DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
			}
		}
		#endregion

		#region Mouse message handling methods
		
		/// <summary>
		/// Keeps the root expanded by cancelling its collapse.
		/// </summary>
		private void teachingFileFolders_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
			e.Cancel = e.Node.Equals(teachingFileFolders.Nodes[FolderNode]);
		}

		/// <summary>
		/// Point of the last mouse press, used after a rename to reselect the node under it.
		/// </summary>
		private Point mouseLocation;

		/// <summary>
		/// Picks the context menu from the node under the pointer. Empty space gets none, the
		/// untagged unavailable placeholder gets Refresh, and in-progress items get Clear; folders
		/// and items get their own menus with states set. Unless a label is being edited, the node
		/// is selected. A left click on an item's icon then toggles it: an idle item becomes active
		/// and opens in the current context if read rights allow, and an active item turns idle and
		/// closes in the image area.
		/// </summary>
		private void teachingFileFolders_MouseDown(object sender, MouseEventArgs e)
		{
			mouseLocation.X = e.X;
			mouseLocation.Y = e.Y;
        
			var highlightNode = teachingFileFolders.GetNodeAt(e.X, e.Y);

			if (highlightNode == null)
			{
				teachingFileFolders.ContextMenu = null;
				return;
			}
            
            if (highlightNode.Text == LR.LR.GetString("LR_UNAVAILABLE") && highlightNode.Tag == null)
			{
				teachingFileFolders.ContextMenu = treeViewUnavailableContextMenu;
				return;
			}

			if (highlightNode.ImageIndex == FolderItemInProgress)
			{
				teachingFileFolders.ContextMenu = treeViewInProgressContextMenu;
				return;
			}

			if (highlightNode.ImageIndex == FolderNode)
			{
				teachingFileFolders.ContextMenu = treeViewFolderContextMenu;

				//Set the correct context menu, depending on what folder you are in.
				if (teachingFileFolders.ContextMenu.MenuItems.Count > 0)
				{
					SetFolderContextMenuState(highlightNode);
				}

				if (teachingFileClickedEvent != null)
				{
					teachingFileClickedEvent(false, null, null, null, null, null, null, null, null, null);
				}
			}
			else
			{
				teachingFileFolders.ContextMenu = treeViewItemContextMenu;
            
				//Set the correct context menu, depending on the item you are on.
				if (teachingFileFolders.ContextMenu.MenuItems.Count > 0)
				{
					SetFolderItemContextMenuState(highlightNode);
				}

				DisplayTeachingFileDetails(highlightNode);
			}

			// While a label is being edited, a press neither changes the selection nor toggles
			// items.
			if (!teachingFileFolders.LabelEdit)
			{
				teachingFileFolders.SelectedNode = highlightNode;

				if (e.Button == MouseButtons.Left && overItemsImage)
				{
					if (highlightNode.ImageIndex == FolderItem)
					{
						if (Authorize(teachingFileFolders.SelectedNode, ReadFolderFunction))
						{
							highlightNode.ImageIndex = FolderItemSelected;
							highlightNode.SelectedImageIndex = FolderItemSelected;

							//Simulate the click on the habitual open.
							CurrentPatient_Click(teachingFileFolders, new EventArgs());
						}
					}
					else if (highlightNode.ImageIndex == FolderItemSelected)
					{
						// simulate close
						highlightNode.ImageIndex = FolderItem;
						highlightNode.SelectedImageIndex = FolderItem;

						var itemData = highlightNode.Tag as DataRow;

						if (itemData != null)
						{
							//Pretty much the same as the habitual close.
							var currentNode = new TeachingFileNode(treeMap, highlightNode);
							RemoveItemFromImageArea(currentNode);
						}
					}
				}
			}
		}
        
		/// <summary>
		/// overItemsImage is true when the pointer is on an idle or active item and within 20
		/// pixels to the left of its label bounds, where the icon is drawn; for a label starting at
		/// X 40 that is X 20 to 40. Unavailable items get a tooltip naming the patient id from
		/// their row.
		/// </summary>
		private void teachingFileFolders_MouseMove(object sender, MouseEventArgs e)
		{
			var highlightNode = teachingFileFolders.GetNodeAt(e.X, e.Y);

            overItemsImage = highlightNode != null && (highlightNode.ImageIndex == FolderItem || highlightNode.ImageIndex == FolderItemSelected) && e.X <= highlightNode.Bounds.Left && e.X >= highlightNode.Bounds.Left - 20 && e.Y <= highlightNode.Bounds.Bottom && e.Y >= highlightNode.Bounds.Top;

			if (highlightNode != null && highlightNode.ImageIndex == FolderItemUnavailable)
			{
				var rect = highlightNode.Bounds;

				if (e.Y >= rect.Top && e.Y <= rect.Bottom)
				{
					var itemData = highlightNode.Tag as DataRow;

					if (itemData != null)
					{
						var patientId = itemData["PATIENT_ID"].ToString();
						toolTip.SetToolTip(teachingFileFolders, LR.LR.GetString("LR_TEACHING_FILE_UNAVAILABLE", patientId));
					}
					else
					{
						toolTip.SetToolTip(teachingFileFolders, LR.LR.GetString("LR_UNAVAILABLE"));
					}
				}
				else
				{
					toolTip.RemoveAll();
				}
			}
			else
			{
				toolTip.RemoveAll();
			}
		}

		/// <summary>
		/// Loads the children of the folder being expanded through ExpandNode before the folder
		/// opens.
		/// </summary>
		private void teachingFileFolders_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			var senderTeachingFileFolders = sender as TreeView;

			if (senderTeachingFileFolders != null)
			{
				// The node being expanded is used, so data is fetched for that folder.
				// ExpandNode only loads folders that have data rows.
				var parentNode = e.Node;

				if (parentNode != null )
				{
					ExpandNode(parentNode);
				}
			}
		}

		#endregion

		#region Edit message handling methods
		
		/// <summary>
		/// Finishes a rename or a new folder. Blank names and names clashing with a sibling are
		/// refused: the old text comes back and editing restarts. Otherwise label editing is turned
		/// off and, inside a spinner, an untagged node raises addFolderEvent while a tagged one
		/// raises the folder or item rename event. A reported error shows a message and cancels the
		/// edit, and a failed rename also restores the saved name.
		/// </summary>
		private void teachingFileFolders_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// A blank name is rejected and editing restarts with the saved name once this edit has
			// ended (cancelled). A null label
			// means the edit was cancelled and falls through to the save path with the current
			// text.
			if(e.Label != null && e.Label.Trim().Length == 0)
			{
				GenericDialog.Show(null, LR.LR.GetString("LR_NAME_CANNOT_BE_BLANK", teachingFileFolders.SelectedNode.Text), LR.LR.GetString("LR_ERROR_OCCURRED"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);

				e.CancelEdit = true;
				teachingFileFolders.SelectedNode.Text = savedNodeName;
				// BeginInvoke runs BeginEdit after this handler returns, once the cancelled edit
				// has ended.
				BeginInvoke(new MethodInvoker(teachingFileFolders.SelectedNode.BeginEdit));
				return;
			}
			else
			{
                if (e.Label != null && 0 < e.Label.Trim().Length )
                {
                    teachingFileFolders.SelectedNode.Text = e.Label.Trim();
                }

				// The root has no parent, so its own node is used for the duplicate check.
				var parentNode = teachingFileFolders.SelectedNode.Parent != null ? new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode.Parent) : new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);
                
				if (parentNode.ContainsChild(new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode)))
				{
					log.Debug("teachingFileFolders_AfterLabelEdit(): A duplicate node exists in the structure with the name: " + teachingFileFolders.SelectedNode.Text);

					var edittedTitle = teachingFileFolders.SelectedNode.Text;

					GenericDialog.Show(null, LR.LR.GetString("LR_CANNOT_RENAME_ALREADY_EXISTS", edittedTitle), LR.LR.GetString("LR_ERROR_OCCURRED"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);

					e.CancelEdit = true;
					teachingFileFolders.SelectedNode.Text = savedNodeName;
					BeginInvoke(new MethodInvoker(teachingFileFolders.SelectedNode.BeginEdit));
					return;
				}
				else
				{
					teachingFileFolders.LabelEdit = false;

					ShowSpinner();

					var currentNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);

					try
					{
						// A null Tag marks a folder added by Add_Click that has not been saved
						// yet.
						if (e.Node.Tag == null) //Need to create the folder.
						{
							GlobalFolderId parentId = null;

							if (teachingFileFolders.SelectedNode.Parent != null)
							{
								parentId = currentNode.Parent.GlobalFolderId;
							}

							if (addFolderEvent != null)
							{
								addFolderEvent(parentId, teachingFileFolders.SelectedNode.Text, teachingFileFolders.SelectedNode);
							}

							// An error set while addFolderEvent ran cancels the edit after the
							// message is shown, and clears the flag and message for the next
							// operation.
							if (errorOccurred)
							{
								// A message that contains the limit text anywhere gets the limit
								// message.
								if (errorOccurredMessage.ToUpper().IndexOf(LdapLimitReached, 0, errorOccurredMessage.Length) >= 0)
								{
									errorOccurredMessage = LR.LR.GetString("LR_TEACHING_FILE_FOLDER_ASSOCIATION_LIMIT_REACHED");
								}

								ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_ADDING", teachingFileFolders.SelectedNode.Text) + "\r\n\r\n" + errorOccurredMessage, MessageBoxButtons.OK);

								errorOccurred = false;
								errorOccurredMessage = "";
								e.CancelEdit = true;
								return;
							}
						}
						else //Need to update the folder.
						{
							if (e.Node.ImageIndex == FolderNode)
							{
								if (updateFolderNameEvent != null)
								{
									var folderData = teachingFileFolders.SelectedNode.Tag as DataRow;

									if (folderData != null)
									{
										updateFolderNameEvent(folderData, teachingFileFolders.SelectedNode.Text, teachingFileFolders.SelectedNode);
									}
								}
							}
							else
							{
								if (updateFolderItemNameEvent != null)
								{
									var itemData = teachingFileFolders.SelectedNode.Tag as DataRow;

									if (itemData != null)
									{
										updateFolderItemNameEvent(itemData, teachingFileFolders.SelectedNode.Text, currentNode.Parent.GlobalFolderId);
									}
								}
							}

							if (errorOccurred)
							{
								ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_UPDATING_NAME", teachingFileFolders.SelectedNode.Text) + "\r\n\r\n" + errorOccurredMessage, MessageBoxButtons.OK);

								errorOccurred = false;
								errorOccurredMessage = "";
								teachingFileFolders.SelectedNode.Text = savedNodeName;
								e.CancelEdit = true;
								return;
							}

	                        //Set the correct selected node (the teachingFileFoldersView.SelectedNode mixes up the selected node, after the user renamed).
	                        var newSelectedNode = teachingFileFolders.GetNodeAt(mouseLocation.X, mouseLocation.Y);
	                        // When no node lies under the last press point, the current selection
	                        // is kept.
	                        if (newSelectedNode != null)
	                        {
	                            teachingFileFolders.SelectedNode = newSelectedNode;
	                        }
						}
					}
					finally
					{
						HideSpinner();
					}
				}
			}

			//Show the Details.
			if(teachingFileFolders.SelectedNode != null)
			{
				DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
			}

			// Clearing the saved name ends the edit cycle started by Rename_Click or Add_Click.
			savedNodeName = null;
		}
		#endregion

		#endregion

		#region Functions that are called from the teachingFileHandler which relay information back to the updateThisView method in the teaching file folders view.
		/// <summary>
		/// Entry point for folder tables from outside the model events. Non-empty folders are built
		/// between BeginUpdate and EndUpdate, so the tree repaints once, and the root is then
		/// selected with the folder menu attached. Empty or null folders mark the tree unavailable.
		/// updateViewEvent is raised either way, and exceptions are only logged.
		/// </summary>
		public void updateThisView(DataTable folders, DataTable folderItems)
		{
			// Return if the tab has already been removed
			if (IsDisposed || Disposing)
			{
				return;
			}
			
			try
			{
				if (folders != null && folders.Rows != null && folders.Rows.Count > 0)
				{
					if (teachingFileFolders != null)
					{
						teachingFileFolders.BeginUpdate();
						PopulateTree(folders, folderItems);
						teachingFileFolders.SelectedNode = teachingFileFolders.Nodes[FolderNode];
						teachingFileFolders.ContextMenu = treeViewFolderContextMenu;
						teachingFileFolders.EndUpdate();
					}
				}
				else
				{
                    log.Debug("updateThisView(): An error occured while loading the folder list.");
					// PopulateTree with nulls renames the first node to the unavailable text.
					PopulateTree(null, null);
				}

				//Call the update views.
				if (updateViewEvent != null)
				{
					updateViewEvent();
				}
			}
			catch (Exception e)
			{
                log.Error("updateThisView(): could not update the teaching file folder view: " + e.Message, e);
			}
		}
        
		/// <summary>
		/// Replaces the temporary creation node with a real item node named from ITEM_NAME and
		/// tagged with the row, then expands the parent and selects and shows the new item. A null
		/// row changes nothing.
		/// </summary>
		public void addAsynchTeachingFile(DataRow newTeachingFileData, TreeNode teachingFileParentNode, TreeNode tempCreationNode)
		{
			if (newTeachingFileData != null)
			{
				// The temporary node is removed only if it is still a child of the parent.
				if (tempCreationNode != null && teachingFileParentNode.Nodes.Contains(tempCreationNode))
				{
					teachingFileParentNode.Nodes.Remove(tempCreationNode);
				}

				var nodeToAdd = TreeNodeBuilder.CreateItem(newTeachingFileData["ITEM_NAME"].ToString());
				nodeToAdd.Tag = newTeachingFileData;
				teachingFileParentNode.Nodes.Add(nodeToAdd);

				teachingFileParentNode.Expand();
				teachingFileFolders.SelectedNode = nodeToAdd;

				DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
			}
		}
        
		/// <summary>
		/// Puts the updated row on the node, selects it and shows its details; a null row is
		/// ignored.
		/// </summary>
		public void updateAsynchTeachingFile(DataRow updatedTeachingFileData, TreeNode updatedItemNode)
		{
			if (updatedTeachingFileData != null)
			{
				updatedItemNode.Tag = updatedTeachingFileData;

				teachingFileFolders.SelectedNode = updatedItemNode;

				DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
			}
		}

		/// <summary>
		/// Shows the message and clears errorOccurred, leaving errorOccurredMessage as it was.
		/// </summary>
		public void asynchErrorOccurred(string errorMsg)
		{
			ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), errorMsg, MessageBoxButtons.OK);

			errorOccurred = false;
		}
		#endregion

		#region Teaching File Item Creation message handling methods

		/// <summary>
		/// Creates a teaching file item from an XML description whose root mode attribute gives the
		/// scope. It checks update rights and a banned station, requests retrieval if the study is
		/// not fully available, and gathers series or image UIDs. It then either extends the
		/// selected item or creates a new one in the selected folder, raising the event that
		/// matches the scope. Parse errors are logged and reported to the user.
		/// </summary>
		public void AddTeachingFileItem(string descriptionXml)
		{
			var descriptionDocument = new XmlDocument();
			// With no resolver set, external resources referenced by the XML are not fetched.
			descriptionDocument.XmlResolver = null;
		    var studyUid = "";
            var selectedStudyUid = "";
            var studyDescription = "";
            var studyDate = "";
            var modality = "";
            var itemName = "";
            var folderRef = "";
            var addToExistingItem = false;
            var seriesList = new ArrayList();
            var imageList = new ArrayList();

			ShowSpinner();

            if (Authorize(teachingFileFolders.SelectedNode, UpdateFolderFunction) == false)
            {
                log.Debug("AddTeachingFileItem(): User does not have access to add a teaching file to the selected node.");
                ShowError(LR.LR.GetString("LR_UNAVAILABLE"), LR.LR.GetString("LR_NOT_AUTHORIZED"), MessageBoxButtons.OK);
                HideSpinner();
                return;
            }
	        
			try
			{
				descriptionDocument.LoadXml(descriptionXml);

				//descriptionRootElement should look like:
				//<ROOT mode="STUDY"><STUDY .../></ROOT>
				//<ROOT mode="SERIES"><STUDY  ...  ><SERIES .../><SERIES .../></STUDY></ROOT>
				//<ROOT mode="IMAGE"><STUDY  ...  ><SERIES  ...  ><IMAGE_ELEMENT  ...  /></SERIES></STUDY></ROOT>
				//<ROOT mode="SELECTED_IMAGES"><STUDY  ...  ><SERIES  ...  ><IMAGE_ELEMENT  ...  /><IMAGE_ELEMENT  .../></SERIES></STUDY></ROOT>
				//<ROOT mode="ALL_VIEWS"><STUDY  ...  ><SERIES  ...  ><IMAGE_ELEMENT  ...  /><IMAGE_ELEMENT  .../></SERIES><SERIES  ...  ><IMAGE_ELEMENT  ...  /><IMAGE_ELEMENT  .../></SERIES></STUDY></ROOT>
				//<ROOT mode="KEY_IMAGES"><STUDY  ...  ><SERIES  ...  ><IMAGE_ELEMENT  ...  /><IMAGE_ELEMENT  ...  /></SERIES><SERIES  ...><IMAGE_ELEMENT  ...  /><IMAGE_ELEMENT  ... /></SERIES></STUDY></ROOT>
				
				var descriptionRootElement = descriptionDocument.DocumentElement;
				if (descriptionRootElement != null && descriptionRootElement.HasChildNodes)
				{
					// The mode value is compared case-sensitively with the scope constants.
					// studyElement is the first direct child named STUDY; without it no attributes
					// or UIDs are gathered, but the dispatch below still runs with empty values.
					var scope = descriptionRootElement.GetAttribute("mode");
					XmlElement studyElement = descriptionRootElement[Study];
	            
					DataRow tmpNodeData;

					if (studyElement != null) 
					{
					    var gsid = Utilities.GSidFromXML(studyElement);
						if (StationIsBanned(gsid) == false)
						{
						    if (!CheckAndRetrieveStudy(gsid))
						    {
						        log.Debug("AddTeachingFileItem(): The study is not fully available. A request has gone out to retrieve the study from the cache. This teaching file creation may fail.");
						    }

							studyUid = studyElement.GetAttribute("study_uid");
							studyDescription = studyElement.GetAttribute("study_description");
							modality = studyElement.GetAttribute("modality_type");
							studyDate = studyElement.GetAttribute("study_date");

							// In SERIES mode, each series whose kosd_ref is "-1" adds its UID to
							// seriesList. A key-image series switches the scope to IMAGE for the
							// rest of the loop, so later series collect image UIDs too. For
							// example, SERIES mode with a plain series A and a key-image series B
							// puts A in seriesList and B's images in imageList, and ends as IMAGE,
							// so only the image event is raised.
							if (scope != Study && studyElement.HasChildNodes)
							{
								foreach (XmlElement currentSeriesElement in studyElement.GetElementsByTagName(Series))
								{
                                    if (currentSeriesElement != null)
                                    {
                                        if (scope.Equals(Series) && !IsKeyImageSeries(currentSeriesElement))
                                        {
                                            seriesList.Add(currentSeriesElement.GetAttribute("series_uid"));
                                        }
                                        else
                                        {
                                            if (IsKeyImageSeries(currentSeriesElement))
                                            {
                                                scope = Image;
                                            }

                                            if (scope != Series && currentSeriesElement.HasChildNodes)
                                            {
                                                foreach (XmlElement currentImageElement in currentSeriesElement.GetElementsByTagName("IMAGE_ELEMENT"))
                                                {
                                                    if (currentImageElement != null)
                                                    {
                                                        imageList.Add(currentImageElement.GetAttribute("sop_instance_uid"));
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        log.Error("AddTeachingFileItem(): The series element is null, not enough data to create a teaching file.");
                                    }
								}
							}

							if (!studyElement.HasChildNodes && scope != Study)
							{
								log.Error("AddTeachingFileItem(): Study element had no children and scope was " + scope + ". Not enough data to create a teaching file.");
								log.Error("AddTeachingFileItem(): Xml Data: " + studyElement.OuterXml);
							}
						}
						else //The study comes from a banned station.
						{
                            log.Debug("AddTeachingFileItem(): The user attempted to add a teaching file from a banned station.");
							ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_CREATING_FROM_BANNED_STATION"), MessageBoxButtons.OK);
							HideSpinner();
							return;
						}
					}

					// A selected item, rather than a folder, receives the new content; content
					// from the study the item already holds is ignored without a message.
					if (teachingFileFolders.SelectedNode != null && teachingFileFolders.SelectedNode.ImageIndex != FolderNode)
					{
						addToExistingItem = true;
					}
                    
					if (addToExistingItem)	// add to existing item
					{
						tmpNodeData = teachingFileFolders.SelectedNode.Tag as DataRow;

						if (tmpNodeData != null)
						{
							selectedStudyUid = tmpNodeData["STUDY_UID"] != null ? tmpNodeData["STUDY_UID"].ToString() : "";
						}

						if (studyUid.Equals(selectedStudyUid))
						{
							HideSpinner();
							return;
						}
					}
					else // no item is selected, create a new item.
					{
						// New items are named modality-description. If that name is taken,
						// -studyDate is appended, and if that is also taken, the current short
						// date and long time are added.
						itemName = modality + "-" + studyDescription;

						if (teachingFileFolders.SelectedNode == null)
						{
							// With nothing selected, the root becomes the target folder. If the
							// target folder has no row, the root's FOLDER_REF is used.
							teachingFileFolders.SelectedNode = teachingFileFolders.Nodes[FolderNode];
						}

						tmpNodeData = teachingFileFolders.SelectedNode.Tag as DataRow;
					
						if (tmpNodeData != null)
						{
							folderRef = tmpNodeData["FOLDER_REF"].ToString();
						}
						else
						{
							tmpNodeData = teachingFileFolders.Nodes[FolderNode].Tag as DataRow;

							if (tmpNodeData != null)
							{
								folderRef = tmpNodeData["FOLDER_REF"].ToString();
							}
						}

						var teachingFileParentCurrentNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);
						
						if (teachingFileParentCurrentNode.ContainsChildName(itemName))
						{
							itemName = itemName + "-" + studyDate;

							if (teachingFileParentCurrentNode.ContainsChildName(itemName))
							{
								DateTime now = DateTime.Now;
								itemName =  itemName + " " + now.ToShortDateString() + now.ToLongTimeString();
							}
						}
						
						teachingFileFolders.SelectedNode.Expand();
					}

				    var teachingFileSelectedNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);

                    // The folder id sent with the event is always a folder's: the parent's when an
                    // item is selected.
                    if (!teachingFileSelectedNode.IsFolder())
                    {
				        teachingFileSelectedNode = teachingFileSelectedNode.Parent;
                    }

				    if (scope.Equals(Study))	
					{
						if (!addToExistingItem && addStudyItemEvent != null)
						{
							addStudyItemEvent(folderRef, itemName, studyUid, teachingFileSelectedNode.GlobalFolderId, teachingFileFolders.SelectedNode);
						}
					}
					else if (scope.Equals(Series))
					{
						if (addToExistingItem)	// add to existing item
						{
							if (addSeriesToSelectedItemEvent != null)
							{
								addSeriesToSelectedItemEvent(tmpNodeData, seriesList, teachingFileSelectedNode.GlobalFolderId, teachingFileFolders.SelectedNode);
							}
						}
						else if (addSeriesItemEvent != null) // create new item
						{
                            addSeriesItemEvent(folderRef, itemName, studyUid, seriesList, teachingFileSelectedNode.GlobalFolderId, teachingFileFolders.SelectedNode);
						}
					}
					else if (scope.Equals(Image) || scope.Equals(SelectedImages) || scope.Equals(KeyImages))
					{
						if (addToExistingItem)	// add to existing item
						{
							if (addImageToSelectedItemEvent != null)
							{
								addImageToSelectedItemEvent(tmpNodeData, imageList, teachingFileSelectedNode.GlobalFolderId, teachingFileFolders.SelectedNode);
							}
						}
						else if (addImageItemEvent != null) // create new item
						{
                            addImageItemEvent(folderRef, itemName, studyUid, imageList, teachingFileSelectedNode.GlobalFolderId, teachingFileFolders.SelectedNode);
						}
					}
				}
				else
				{
					log.Error("AddTeachingFileItem(): The description xml was NULL");
					ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_ADDING_TO",""), MessageBoxButtons.OK);
				}
			}
			catch (Exception e)
			{
				log.Error("AddTeachingFileItem(): Proper xml was not returned " + descriptionXml);
				log.Error("AddTeachingFileItem(): The exception is as follows", e);
				ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_ADDING_TO",""), MessageBoxButtons.OK);
			}
		}

		/// <summary>
		/// Adds key images of a study. With a folder selected, a new item is named from the folder
		/// name, its child count plus one, and the current date and time; for a folder Chest with 3
		/// children that is "Chest4 - " followed by the date and time, and on a clash the date and
		/// time come first. With an item selected, the images go into that item unless it already
		/// holds the same study. A null study id sets errorOccurred, which leads to the error
		/// message below.
		/// </summary>
		public void AddTeachingFileItem(GlobalStudyId gsidInfo, ArrayList imageUidList)
		{
			var itemName = "";
			var studyUid = "";
			var studyUid2 = "";

			ShowSpinner();

            if (Authorize(teachingFileFolders.SelectedNode, UpdateFolderFunction) == false)
            {
                log.Debug("AddTeachingFileItem(): User does not have access to add a teaching file to the selected node.");
                ShowError(LR.LR.GetString("LR_UNAVAILABLE"), LR.LR.GetString("LR_NOT_AUTHORIZED"), MessageBoxButtons.OK);
                HideSpinner();
                return;
            }
	        
			//Check if the study comes from a banned station. Do not retrieve studies that may be banned. Can get banned station 
			//information through the pacs study cache using the gsid. If the study is banned, do NOT create a teaching file.
            if (!StationIsBanned(gsidInfo))
            {
                var currentNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);

                if (gsidInfo != null)
                {
                    if (!CheckAndRetrieveStudy(gsidInfo))
                    {
                        log.Debug("AddTeachingFileItem(): The study is not fully available. A request has gone out to retrieve the study from the cache. This teaching file creation may fail.");
                    }

                    //if you clicked on a keyimages button
                    var currentNodeData = teachingFileFolders.SelectedNode.Tag as DataRow;

                    studyUid2 = gsidInfo.StudyUid;

                    if (teachingFileFolders.SelectedNode.ImageIndex == FolderNode) //create new item
                    {
                        if (currentNodeData != null)
                        {
                            var folderRef = currentNodeData["FOLDER_REF"].ToString();
                            var numberKeyImages = teachingFileFolders.SelectedNode.Nodes.Count + 1;
                            itemName = currentNodeData["FOLDER_NAME"] + numberKeyImages.ToString(NumberFormatInfo.InvariantInfo) + " - " + DateTime.Now.ToShortDateString() + " " + Utilities.FormatTime(DateTime.Now);

                            if (currentNode.ContainsChildName(itemName))
                            {
                                itemName = DateTime.Now.ToShortDateString() + " " + Utilities.FormatTime(DateTime.Now) + " - " + currentNodeData["FOLDER_NAME"] + numberKeyImages.ToString(NumberFormatInfo.InvariantInfo);
                            }

                            //this is the home of a image scope function.
                            if (addImageItemEvent != null)
                            {
                                addImageItemEvent(folderRef, itemName, studyUid2, imageUidList, currentNode.GlobalFolderId, teachingFileFolders.SelectedNode);
                            }
                        }
                    }
                    else // add to existing item
                    {
                        if (currentNodeData != null)
                        {
                            studyUid = currentNodeData["STUDY_UID"] != null ? currentNodeData["STUDY_UID"].ToString() : "";
                        }

                        // Images from the study already in the selected item are ignored without a
                        // message.
                        if (studyUid2.Equals(studyUid))
                        {
                            HideSpinner();
                            return;
                        }

                        if (addImageToSelectedItemEvent != null)
                        {
                            // The event receives the item's parent folder id.
                            addImageToSelectedItemEvent(currentNodeData, imageUidList, currentNode.Parent.GlobalFolderId, teachingFileFolders.SelectedNode);
                        }
                    }
                }
                else
                {
                    errorOccurred = true;
                    itemName = LR.LR.GetString("LR_KEY_IMAGES");
                }

                // The flag may also have been set by the model during the raised events; it is
                // reset before the message is shown.
                if (errorOccurred)
                {
                    errorOccurred = false;
                    if (teachingFileFolders.SelectedNode.ImageIndex == FolderNode)
                    {
                        ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_ADDING_TO", teachingFileFolders.SelectedNode.Text), MessageBoxButtons.OK);
                    }
                    else
                    {
                        ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_WHILE_CREATING", itemName), MessageBoxButtons.OK);
                    }
                }
		    }
		    else //The study comes from a banned station.
            {
                log.Debug("AddTeachingFileItem(): The user attempted to add a teaching file from a banned station.");
                ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), LR.LR.GetString("LR_ERROR_CREATING_FROM_BANNED_STATION"), MessageBoxButtons.OK);
		    }
		}
			
		/// <summary>
		/// Adds a whole study, such as one dropped onto the tree, as a new item in the selected
		/// folder, using the same naming as the key-image overload. Nothing is created when an
		/// item, or a folder without a row, is selected. A null study id reports an error.
		/// </summary>
		public void AddTeachingFileItem(GlobalStudyId studyToAdd)
		{
            var itemName = "";

			ShowSpinner();

			if (Authorize(teachingFileFolders.SelectedNode, UpdateFolderFunction) == false)
			{
				log.Debug("AddTeachingFileItem(): User does not have access to add a teaching file to the selected node.");
				ShowError(LR.LR.GetString("LR_UNAVAILABLE"), LR.LR.GetString("LR_NOT_AUTHORIZED"), MessageBoxButtons.OK);
				return;
			}
	        
			if (studyToAdd != null)
			{
				if (!CheckAndRetrieveStudy(studyToAdd))
				{
					log.Debug("AddTeachingFileItem(): The study is not fully available. A request has gone out to retrieve the study from the cache. This teaching file creation may fail.");
				}

                var currentNodeData = teachingFileFolders.SelectedNode.Tag as DataRow;

				if (teachingFileFolders.SelectedNode.ImageIndex == FolderNode && currentNodeData != null) //create new item
				{
					var folderRef = currentNodeData["FOLDER_REF"].ToString();
					var studyUid = studyToAdd.StudyUid;
					var numberKeyImages = teachingFileFolders.SelectedNode.Nodes.Count + 1;
					itemName = currentNodeData["FOLDER_NAME"] + numberKeyImages.ToString(NumberFormatInfo.InvariantInfo) + " - " + DateTime.Now.ToShortDateString() + " " + Utilities.FormatTime(DateTime.Now);
                    
					var newNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);

					if (newNode.ContainsChildName(itemName))
					{
						itemName = DateTime.Now.ToShortDateString() + " " + Utilities.FormatTime(DateTime.Now) + " - " + currentNodeData["FOLDER_NAME"] + numberKeyImages.ToString(NumberFormatInfo.InvariantInfo);
					}

					if (addStudyItemEvent != null)
                    {
				        var currentNode = new TeachingFileNode(treeMap, teachingFileFolders.SelectedNode);
						addStudyItemEvent(folderRef, itemName, studyUid, currentNode.GlobalFolderId, teachingFileFolders.SelectedNode);
					}
				}
			}
			else
			{
				errorOccurred = true;
			}

			if (errorOccurred)
			{
				errorOccurred = false;

                string message;
                if (teachingFileFolders.SelectedNode.ImageIndex == FolderNode)
				{
					message = LR.LR.GetString("LR_ERROR_WHILE_CREATING", itemName);
				}
				else
				{
					message = LR.LR.GetString("LR_ERROR_WHILE_ADDING_TO", teachingFileFolders.SelectedNode.Text);
				}

				ShowError(LR.LR.GetString("LR_ERROR_OCCURRED"), message, MessageBoxButtons.OK);
			}
		}
		#endregion

		#region Functions called from teachers training desk to select the new teaching file item in the tree.
        
		/// <summary>
		/// Selects the node for a folder or item reference through the tree map and shows its
		/// details first; a reference not found in the map is only logged.
		/// </summary>
		public void SelectTeachingNode(TeachingFileStudy teachingFile)
		{
            TreeNode selectedNode;
            string refer;

            if (teachingFile.IsFolder)
			{
				refer = teachingFile.FolderRef;
			    treeMap.TryGetFolder(refer, out selectedNode);
			}
			else
			{
                refer = teachingFile.ItemRef;
			    treeMap.TryGetItem(refer, out selectedNode);
			}

            if (selectedNode == null)
			{
                log.Warn("SelectTeachingNode: Could not find node to select: " + refer);
                return;
			}
            
            DisplayTeachingFileDetails(selectedNode);
            teachingFileFolders.SelectedNode = selectedNode;
        }
		#endregion
    
		#region Method called from other clients which sets our teaching file as selected
		/// <summary>
		/// Highlights the tree item matching the newly active work list item. The item is found
		/// from a TeachingFileStudy's ItemRef, or from the item_ref column that
		/// GetTeachingFileToOpen writes into a plain study. When the patient differs from the item
		/// in context, it records the new item, sets patientChanged, and moves a selected item's
		/// selection up to its folder.
		/// </summary>
		public void SetActiveWorkListItem(WorkListItem activeItem)
		{
			ClearActiveTeachingItems();

			var refer = "";

			if (activeItem != null)
			{
				if (activeItem is TeachingFileStudy)
				{
					var currentTeachingFileActive = activeItem as TeachingFileStudy;
					refer = currentTeachingFileActive.ItemRef;
				}
				else
				{
					var currentItemSelectedStudy = activeItem as PacsStudy;

					if (currentItemSelectedStudy != null && currentItemSelectedStudy.ColumnData["daltalia_folder_item.item_ref"] != null)
					{
						refer = currentItemSelectedStudy.ColumnData["daltalia_folder_item.item_ref"].ToString();
					}
				}
			}

			// An empty reference, as for a study with no item_ref column, highlights nothing.
			if (refer.Length > 0)
			{
				foreach (TreeNode currentHighlightNode in teachingFileFolders.Nodes)
				{
					SetOpenImagesIcon(currentHighlightNode, refer);
				}
			}

			if (activeItem != null)
			{
				// Patients are compared by PatientId; with no item in context yet, any active item
				// counts as a change.
				if (workListItemInContext == null || activeItem.PatientId != workListItemInContext.PatientId)
				{
					patientChanged = true;
					workListItemInContext = activeItem;

					if (teachingFileFolders != null && teachingFileFolders.SelectedNode != null && teachingFileFolders.SelectedNode.ImageIndex != FolderNode)
					{
						teachingFileFolders.SelectedNode = teachingFileFolders.SelectedNode.Parent;
						DisplayTeachingFileDetails(teachingFileFolders.SelectedNode);
					}
				}
			}
		}

		/// <summary>
		/// Resets active item icons in each top-level subtree.
		/// </summary>
		public void ClearActiveTeachingItems()
		{
			foreach (TreeNode node in teachingFileFolders.Nodes)
			{
				ClearItemInViewIcons(node);
			}
		}
		#endregion
        
		#region Error Display handling method

		/// <summary>
		/// Forces the spinner count to zero and hides the spinner before the modal error dialog.
		/// Pending ShowSpinner calls are dropped, and later HideSpinner calls leave the count at
		/// zero.
		/// </summary>
		private void ShowError(string titleMessage, string message, MessageBoxButtons buttons)
		{
			visibilityCount = 0;
			lblStatusTeachingFileView.Visible = false;
			picSearchingTeachingFileView.Visible = false;
			picSearchingTeachingFileView.Update();
			lblStatusTeachingFileView.Update();

			var errorDialog = new ErrorDialog(titleMessage, message, buttons);
			errorDialog.ShowDialog();
		}
		#endregion
    }
}
