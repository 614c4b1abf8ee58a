/*
 * Shows a worklist grid in a popup dialog, run either as a personal cycle list or as a plain
 * worklist, and turns the user's choice into an itemDoubleClickEvent. Callers set ViewFont and
 * CurrentStudy, call Initialize, then set IsCycleList and WorkList, because those setters act on
 * the controller that Initialize creates. Double-click, the OK button and the controller's
 * OpenItems all hand the first chosen item, with screenNumber and useEmptySlot, to
 * itemDoubleClickEvent, then close the dialog with OK. Double-click and OK first run
 * ShowEndSessionDialog, which can stop the switch while dictation is in progress. Position and
 * size are saved when the dialog closes and restored when it loads, under one of two keys picked
 * by CenterOnScreen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.CreateWorklists.PriorityGrouping;
using ZenlaDex.WorkList;
using ZenlaDex.GraphicsResources;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using log4net;

namespace ZenlaDex.CycleControl
{

    /// <summary>
    /// the containing form for the worklist control
    /// </summary>
    public class WorkListDialog : BaseFormView
    {
        /// <summary>
        /// One logger is shared by every instance and is named after the declaring type.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        #region delegates and events

        public delegate void ClearList(object sender);
        /// <summary>
        /// Receivers get the chosen item together with the dialog's screenNumber and useEmptySlot
        /// values, so they know where to open it.
        /// </summary>
        public delegate void ItemDoubleClickEvent(object sender, IWorkListItem item, int screenNumber, bool useEmptySlot);
        /// <summary>
        /// activateFirstPatient is passed on unchanged from the controller's event that has the
        /// same shape.
        /// </summary>
        public delegate void RequestPersonalCycleWorklistUpdateDelegate(object sender, bool activateFirstPatient);

        /// <summary>
        /// Raised only by the clear-list button, just before the dialog closes with OK; the dialog
        /// never clears anything itself.
        /// </summary>
        public event ClearList clearList;
        public event ItemDoubleClickEvent itemDoubleClickEvent;
        /// <summary>
        /// Re-raised from the controller's event of the same name by
        /// cycleWorkListController_RequestPersonalCycleWorklistUpdate.
        /// </summary>
        public event RequestPersonalCycleWorklistUpdateDelegate RequestPersonalCycleWorklistUpdate;

        #endregion

        #region private fields

        // private const
        private const long WORKLIST_REF = -1972;

        private System.Windows.Forms.Panel workListPanel;
        private System.Windows.Forms.Button applyButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button clearListButton;
        private PriorityGroupingStateButton priorityGroupingStateButton;
        private System.ComponentModel.Container components;

        /// <summary>
        /// The dialog only passes this value on in itemDoubleClickEvent and never acts on it
        /// otherwise.
        /// </summary>
        private bool useEmptySlot;
        /// <summary>
        /// Read only by Initialize and UpdateCycleListView, which ask the controller to mark this
        /// study and its priors; setting it alone changes nothing on screen.
        /// </summary>
        private PacsStudy currentStudy;
        /// <summary>
        /// Picks which storage key the position is saved under and read from, and whether the
        /// dialog is centred when it loads.
        /// </summary>
        private bool centerOnScreen;
        /// <summary>
        /// Filled from the window manager on load; when CenterOnScreen is true this location, not
        /// the current one, is what gets saved.
        /// </summary>
        private Point stickyLocation;
        private Size stickySize;
        /// <summary>
        /// Backing list for WorkList: every reload hands it to the controller as the manual list,
        /// and CheckRefreshColumnData replaces its entries in place.
        /// </summary>
        private ArrayList workList;
        /// <summary>
        /// Must be set before Initialize, which copies it onto the form and onto the rules form.
        /// </summary>
        private Font viewFont;
        private bool isCycleList;
        /// <summary>
        /// Holds a CycleWorkListController or a plain DialogWorkListController, picked in
        /// Initialize; it stays null until then, which several members check.
        /// </summary>
        private DialogWorkListController cycleWorkListController;
        private Label hintLabel;
        /// <summary>
        /// Shared by reference with the controller; the ViewedList setter and UpdateCycleListView
        /// hand it over again whenever it may have been replaced.
        /// </summary>
        private List<PacsStudy> viewedList = new List<PacsStudy>();
        /// <summary>
        /// One rules form is created with the dialog and reused for every rules selection; Dispose
        /// releases it.
        /// </summary>
        private SelectPriorityGroupingRulesForm selectPriorityGroupingRulesForm = new SelectPriorityGroupingRulesForm();

        #endregion

        #region Constructors and Initialize routines

        public WorkListDialog() 
        {
            // The size set here replaces the designer size; WorkListDialog_Layout then places
            // every control from ClientSize.
            InitializeComponent();
            this.Size = new System.Drawing.Size(700,400);
            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            // create hint label
            hintLabel = new Label();
            hintLabel.ForeColor = GuiColors.LabelForeColor;
            hintLabel.AutoSize = false;
            hintLabel.Text = LR.GetString("LR_WORKLIST_DIALOG_HINT");
            Controls.Add(hintLabel);
        }

        protected override void Dispose(bool disposing)
        {
            // Components, the rules form and the event lists are released only on the disposing
            // path; otherwise control goes straight to the base.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                if (selectPriorityGroupingRulesForm != null)
                {
                    selectPriorityGroupingRulesForm.Dispose();
                }

				// Setting the events to null drops the dialog's references to its subscribers.
				clearList    = null;
                itemDoubleClickEvent = null;
                RequestPersonalCycleWorklistUpdate = null;
            }
			
			base.Dispose( disposing );
		}

        /// <summary>
        /// Builds the controls with fixed positions that WorkListDialog_Layout replaces once layout
        /// runs. KeyPreview lets the form see key presses before the focused child, so Escape works
        /// even while the grid has focus.
        /// </summary>
        private void InitializeComponent()
        {
            this.workListPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.clearListButton = new System.Windows.Forms.Button();
            this.priorityGroupingStateButton = new ZenlaDex.Framework.PriorityGroupingStateButton(WORKLIST_REF);
            this.SuspendLayout();
            // 
            // panSelectorView
            // 
            this.workListPanel.Location = new System.Drawing.Point(12, 16);
            this.workListPanel.Name = "panSelectorView";
            this.workListPanel.Size = new System.Drawing.Size(662, 296);
            this.workListPanel.TabIndex = 2;
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(580, 334);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(94, 29);
            this.applyButton.TabIndex = 2;
            this.applyButton.Text = "applyButton";
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(580, 324);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(94, 28);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "okButton";
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(580, 324);
            this.cancelButton.Name = "cmdCancel";
            this.cancelButton.Size = new System.Drawing.Size(94, 28);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "cmdCancel";
            // 
            // clearListButton
            // 
            this.clearListButton.Location = new System.Drawing.Point(12, 320);
            this.clearListButton.Name = "clearListButton";
            this.clearListButton.Size = new System.Drawing.Size(88, 28);
            this.clearListButton.TabIndex = 5;
            this.clearListButton.Text = "clearListButton";
            // 
            // priorityGroupingStateButton
            // 
            this.priorityGroupingStateButton.Location = new System.Drawing.Point(12, 320);
            this.priorityGroupingStateButton.Name = "priorityGroupingStateButton";
            this.priorityGroupingStateButton.ShowEditRules = false;
            this.priorityGroupingStateButton.TabIndex = 5;
            // 
            // TaskListDialog
            // 
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.workListPanel);
            this.Controls.Add(this.priorityGroupingStateButton);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskListDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TaskListDialog";
            this.KeyPress += new KeyPressEventHandler(WorkListDialog_KeyPress);

            this.ResumeLayout(false);        
        }

        /// <summary>
        /// Must run once before the dialog is shown. The isCycleList argument picks the controller
        /// type but does not set the IsCycleList property, so button visibility is applied only
        /// when IsCycleList is assigned after this call. It always returns true.
        /// </summary>
        public bool Initialize(bool isCycleList)
        {
            log.Debug("Initialize(): setting up worklist dialog");

			Font = viewFont;
            selectPriorityGroupingRulesForm.MinimumSize = new Size(400, 400);
            selectPriorityGroupingRulesForm.ViewFont = viewFont;
			selectPriorityGroupingRulesForm.StartPosition = FormStartPosition.CenterParent;

            // Subscribed before the rules form is initialized; ShutDown removes it again.
            selectPriorityGroupingRulesForm.RulesChanged += new SelectPriorityGroupingRulesForm.RulesChangedDelegate(groupingRulesDialog_RulesChanged);
            selectPriorityGroupingRulesForm.Initialize();

            // set up form
            BackColor = GuiColors.PopupDialogBackColor;
		    // Layout, Load and FormClosed are hooked here rather than in the constructor, so
		    // layout and the saved position only come into play after Initialize.
		    Layout += new LayoutEventHandler(WorkListDialog_Layout);
            Load += new EventHandler(WorkListDialog_Load);
            FormClosed += new FormClosedEventHandler(WorkListDialog_FormClosed);

            // initialize buttons
            applyButton.Text = LR.GetString("LR_APPLY_CHANGES");
            applyButton.BackColor = GuiColors.ButtonBackColor;
            applyButton.ForeColor = GuiColors.ButtonForeColor;
            applyButton.Click += new EventHandler(applyButton_Click);

            okButton.Text = LR.GetString("LR_OK");
            okButton.BackColor = GuiColors.ButtonBackColor;
            okButton.ForeColor = GuiColors.ButtonForeColor;
            okButton.Click += new EventHandler(okButton_Click);
            
            cancelButton.Text = LR.GetString("LR_CANCEL");
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.Click += new EventHandler(cancelButton_Click);

            clearListButton.Text = LR.GetString("LR_CLEAR_LIST");
            clearListButton.BackColor = GuiColors.ButtonBackColor;
            clearListButton.ForeColor = GuiColors.ButtonForeColor;
            clearListButton.Click += new EventHandler(clearListButton_Click);

            GuiUtilities.SizeButton(this, applyButton);
            GuiUtilities.SizeButton(this, okButton);
            GuiUtilities.SizeButton(this, cancelButton);
            GuiUtilities.SizeButton(this, clearListButton);

            // init content controller
            cycleWorkListController = isCycleList ? new CycleWorkListController() : new DialogWorkListController();
            cycleWorkListController.RestrictPaintSelect = true;
            cycleWorkListController.ShowContextMenu     = false;
            cycleWorkListController.ComponentContainer = workListPanel;
            cycleWorkListController.DisableSelect = false;
            cycleWorkListController.SingleSelect = false;
            cycleWorkListController.ShowColumnSelector = true;
		    // For both kinds of list, the definition's type is set to PersonalCycle, but only when
		    // the controller already has a definition.
		    cycleWorkListController.IsCycleList = isCycleList;

		    if (cycleWorkListController.WorkListDefinition != null)
                cycleWorkListController.WorkListDefinition.WorkListType = WorkListTypes.PersonalCycle;

            cycleWorkListController.RequestPersonalCycleWorklistUpdate += new WorkListContentController.RequestPersonalCycleWorklistUpdateDelegate(cycleWorkListController_RequestPersonalCycleWorklistUpdate);
            cycleWorkListController.OpenItems += new OpenItemsHandler(cycleWorkListController_OpenItems);
            cycleWorkListController.workListItemDoubleClickEvent += new WorkListContentController.WorkListItemDoubleClickEvent(cycleWorkListController_itemDoubleClickEvent);
            cycleWorkListController.workListColumnsChanged += new WorkListContentController.WorkListColumnsChanged(cycleWorkListController_workListColumnsChanged);

            // Turned off before the controller initializes; sort order for the non-cycle list is
            // set later by SetState.
            cycleWorkListController.PerformSort = false;
            cycleWorkListController.Initialize();

            // Hooked after the controller's Initialize, which is what the WorkListContentView is
            // used from; ShutDown checks that view for null before unhooking.
            cycleWorkListController.WorkListContentView.ActivatePriorityGrouping += ActivatePriorityGrouping;

            // Shares the dialog's viewed list, so both sides track the same List instance.
            cycleWorkListController.ViewedList = viewedList;
            if (currentStudy != null)
                cycleWorkListController.IdentifyCurrentAndPriors(currentStudy);

		    // The state button is wired last because its StateChanged handler passes the new state
		    // on to the controller's content view.
		    priorityGroupingStateButton.StateChanged += new PriorityGroupingStateButton.StateChangedHandler(priorityGroupingStateButton_StateChanged);
		    priorityGroupingStateButton.RequestPriorityGroupingRuleSelector += new PriorityGroupingStateButton.PriorityGroupingRuleSelectorHandler(priorityGroupingStateButton_RequestPriorityGroupingRuleSelector);
		    priorityGroupingStateButton.Initialize();
		    GuiUtilities.SizeButton(this, priorityGroupingStateButton);

            return true;
        }

		#endregion


        void WorkListDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Every close path, whether OK, Cancel, Escape or opening an item, ends here, so the
            // position is always saved.
            SaveStickySettings();
        }

        void WorkListDialog_Load(object sender, EventArgs e)
        {
            // Restores position and size before the form is first shown.
            LoadStickySettings();
        }

        /// <summary>
        /// With CenterOnScreen set, it stores stickyLocation under the study-list key, so moving a
        /// centred dialog does not change its saved spot; otherwise it stores the current location
        /// under the cycle-list key. The current size is stored in both cases, always with screen
        /// index 0. Without a window manager nothing is saved.
        /// </summary>
        void SaveStickySettings()
        {
            if (DisplayController.StudyImageViewerWindowManager != null)
            {
                Rectangle boundingRect = new Rectangle(Location, this.Size);

                if (CenterOnScreen)
                {
                    boundingRect = new Rectangle(stickyLocation, this.Size);
                    DisplayController.StudyImageViewerWindowManager.SetWindowPositionScreen("IMAGE_AREA_STUDY_LIST", 0, boundingRect);
                }
                else
                {
                    DisplayController.StudyImageViewerWindowManager.SetWindowPositionScreen("IMAGE_AREA_CYCLE_LIST", 0, boundingRect);
                }
            }
        }

        /// <summary>
        /// Reads the rectangle for the key that CenterOnScreen selects, applies the saved size,
        /// then either centres the dialog or moves it to the saved location.
        /// </summary>
        void LoadStickySettings()
        {
            bool gotPosition = false;
            if (DisplayController.StudyImageViewerWindowManager != null)
            {
                Rectangle boundingRect = new Rectangle();
                if (CenterOnScreen)
                {
                    gotPosition = DisplayController.StudyImageViewerWindowManager.GetWindowPositionScreen("IMAGE_AREA_STUDY_LIST", 0, ref boundingRect);
                }
                else
                {
                    gotPosition = DisplayController.StudyImageViewerWindowManager.GetWindowPositionScreen("IMAGE_AREA_CYCLE_LIST", 0, ref boundingRect);
                }

                if (gotPosition)
                {
                    stickyLocation = new Point(boundingRect.Left, boundingRect.Top);
                    stickySize = new Size(boundingRect.Width, boundingRect.Height);
                }
            }

            // if a sticky size has been compiled and a member variable is set
            if (stickySize.Height > 0 && stickySize.Width > 0)
            {
                this.Size = stickySize;
            }

            // Centring happens when asked for or when no position was found; if centred while a
            // position was found, stickyLocation keeps the saved value, so the next save writes it
            // back unchanged.
            if (CenterOnScreen || !gotPosition)
            // center on screen
            {
                // WorkingArea is the screen minus taskbars and docked bars.
                Rectangle newScreenBounds = Screen.PrimaryScreen.WorkingArea;
                // check for a screen number (if -1 then no screen has been set)
                if (screenNumber > -1)
                {
                    // screenNumber is used as a direct index into SortedScreen.AllScreens; the
                    // default of -1 keeps the primary screen.
                    newScreenBounds = SortedScreen.AllScreens[screenNumber].WorkingArea;
                }

                // Example: a working area at (0,0) of 1920x1040 and a 700x400 dialog give a
                // location of ((1920-700)/2, (1040-400)/2) = (610, 320).
                Location = new Point(
                    newScreenBounds.X + ((newScreenBounds.Width - Width) / 2),
                    newScreenBounds.Y + ((newScreenBounds.Height - Height) / 2)
                );

                if (!gotPosition)
                {
                    // With no saved position, the centred spot becomes the sticky location, so the
                    // first save on close stores it.
                    stickyLocation = Location;
                }
            }
            else
            {
                // Only the top-left is restored here; the size was applied above.
                Location = stickyLocation;
            }
        }

        void applyButton_Click(object sender, EventArgs e)
        {
            // Applies the grid edits through the controller and leaves the dialog open.
            cycleWorkListController.ApplyGridChanges();
        }

        void cycleWorkListController_RequestPersonalCycleWorklistUpdate(object sender, bool activateFirstPatient)
        {
            // Passes on the controller as sender, not this dialog.
            if (RequestPersonalCycleWorklistUpdate != null)
            {
                RequestPersonalCycleWorklistUpdate(sender, activateFirstPatient);
            }
        }


        #region public properties
        /// <summary>
        /// whether we are showing the grid for the shared worklist or the cycle list
        /// </summary>
		public bool IsCycleList
		{
			get
			{
				return isCycleList;
			}
			set
			{
				// Before Initialize this only stores the flag. Once the controller exists, a cycle
				// list shows the priority-grouping and apply buttons and allows refresh, column
				// customizing and single-column sorting; a plain worklist hides those buttons and
				// turns sorting off. The hint and OK are shown in both cases.
				isCycleList = value;
				if (cycleWorkListController != null)
				{
                    hintLabel.Visible = true;
                    okButton.Visible                                = true;
				    priorityGroupingStateButton.Visible             = isCycleList;
				    applyButton.Visible                             = isCycleList;
				    cycleWorkListController.EnableRefresh           = isCycleList;
				    cycleWorkListController.AllowColumnCustomize    = isCycleList;
					cycleWorkListController.AllowSorting            = isCycleList ? C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn : C1.Win.C1FlexGrid.AllowSortingEnum.None;
				}
			}
		}

        /// <summary>
        /// set viewed worklist for reference
        /// this list is updated automatically on viewing image but needs to be
        /// synchronised when a new list is loaded
        /// </summary>
        public List<PacsStudy> ViewedList
        {
            get
            {
                return viewedList;
            }
            set
            {
                // Passes the new list to the controller at once if it exists; otherwise Initialize
                // shares it later.
                viewedList = value;
                if (cycleWorkListController != null)
                    cycleWorkListController.ViewedList = viewedList;
            }
        }

		/// <summary>
        /// sets field for opening link to worklist - needed to open workklist correctly
        /// </summary>
        public bool UseEmptySlot
        {
            get
            {
                return useEmptySlot;
            }
            set
            {
                useEmptySlot = value;
            }
        }

        /// <summary>
        /// sets the current study
        /// </summary>
        public PacsStudy CurrentStudy
        {
            get
            {
                return currentStudy;
            }
            set
            {
                currentStudy = value;
            }
        }

        public int ScreenNumber
        {
            get
            {
                return screenNumber;
            }
            set
            {
                // -1 means no screen was chosen, and LoadStickySettings then centres on the
                // primary screen; the value is also passed on with item events.
                screenNumber = value;
            }
        }

        /// <summary>
        /// sets whether the dialog should be centered on screen
        /// </summary>
        public bool CenterOnScreen
        {
            get
            {
                return centerOnScreen;
            }
            set
            {
                // Read at load and at close, so changing it between them saves under a different
                // key from the one that was read.
                centerOnScreen = value;
            }
        }

        /// <summary>
        /// workList list for control (fields follow defn from controller)
        /// </summary>
        public System.Collections.ArrayList WorkList
        {
            get
            {
                // Once a controller exists, this returns the controller's current items, which may
                // no longer match the list last assigned.
                if (cycleWorkListController != null)
                {
                    return cycleWorkListController.GetCurrentDataItems();
                }
                else
                {
                    return workList;
                }
            }
            set
            {
                // Storing the list reloads the controller at once, and UpdateCycleListView uses
                // the controller without a null check, so Initialize must run before this setter.
                workList = value;

                UpdateCycleListView();
            }
        }

        /// <summary>
        /// font used for the dialog
        /// </summary>
        public System.Drawing.Font ViewFont
        {
            get
            {
                return viewFont;
            }
            set
            {
                viewFont = value;
            }
        }
        #endregion 
		
        /// <summary>
		/// sends a reference to the image/study/patient/sticky displays into the
		/// grid control to enable it to detect what's being viewed
		/// and mark/change selections accordingly
		/// </summary>
		public VisibleStudyInfo[] StudiesInView
		{
			set
			{
				// Write-only; the array goes straight to the controller, so this needs Initialize
				// first.
				cycleWorkListController.StudiesInView = value;
			}
        }
        #region properties

        /// <summary>
        /// -1 stands for no screen chosen; see LoadStickySettings.
        /// </summary>
        private int screenNumber = -1;

        #endregion 
        /// <summary>
		/// method to update manual list afterselected items move
		/// </summary>
		public void ReloadCycleList()
		{
			// All items are removed before workList is set as the manual list, so the grid ends up
			// holding exactly the dialog's list.
			cycleWorkListController.RemoveAllItems();
			cycleWorkListController.WorkListManual = workList;
		}

	    /// <summary>
		/// Handles setting the current grouping state - needs to add sorting for extra sellected items
		/// </summary>
		public void SetState()
		{
			// A cycle list keeps its own sort settings. For the plain list, the current sort
			// columns are cloned, unlocked columns are cleared, study date is added in the
			// preferred direction (Descending by default), and active sorting and grouping are
			// turned off.
			if (isCycleList)
			{
                // ignore sortColumns on worklist
                return;
            }
            
			// default to study order
		    C1.Win.C1FlexGrid.SortFlags sortPrefs = C1.Win.C1FlexGrid.SortFlags.Descending;
		    // When the display preference exists it is cast straight to the sort flag type; when
		    // it is null, Descending stays.
		    object studyOrder = GuiUtilities.DisplayPreferenceImpaxDisplayGeneral("study_order");
		    if (studyOrder != null)
		        sortPrefs = (C1.Win.C1FlexGrid.SortFlags)studyOrder;

            // Cloning keeps the controller's current SortColumns unchanged until the edited copy
            // is assigned below.
            SortColumns sortCols = cycleWorkListController.SortColumns.Clone() as SortColumns;
		    if (sortCols != null)
		    {
		        sortCols.ClearUnlockedSortColumns();
		        sortCols.AddUpdateSortColumn("study.study_date", sortPrefs);
		        sortCols.ActiveSortEnabled = false;
		        sortCols.GroupingEnabled = false;
		    }

		    // The same object becomes both the default and the current sort.
		    cycleWorkListController.DefaultSortColumns = sortCols;
			cycleWorkListController.SortColumns = sortCols;
		}

		/// <summary>
		/// Handle activation and deactivation of priority sorting
		/// </summary>
		public void ActivatePriorityGrouping(bool isPriorityGroupingActive, bool executeSort)
		{
			// Hooked to the content view's event and also public: it sorts the view first, then
			// records the active flag on the state button's current state so the button matches
			// the view.
			log.Info("ActivatePriorityGrouping(): ");
			cycleWorkListController.WorkListContentView.PrioritySortWorkList(isPriorityGroupingActive, executeSort);
			this.priorityGroupingStateButton.CurrentState.Active = isPriorityGroupingActive;
		}

        /// <summary>
        /// special shutdown to notify both of the grids
        /// </summary>
        public override void ShutDown()
        {
            // Removes the handlers added in InitializeComponent and Initialize, drops event
            // subscribers, then shuts the controller down. It uses the controller before the null
            // check further down, so it expects Initialize to have run.
            log.Debug("ShutDown(): shutting down cycle list dialog");
            selectPriorityGroupingRulesForm.RulesChanged -= new SelectPriorityGroupingRulesForm.RulesChangedDelegate(groupingRulesDialog_RulesChanged);
            this.Layout                       -= new LayoutEventHandler(WorkListDialog_Layout);
            okButton.Click                    -= new EventHandler(okButton_Click);
            cancelButton.Click                -= new EventHandler(cancelButton_Click);
		    clearListButton.Click             -= new EventHandler(clearListButton_Click);
            priorityGroupingStateButton.StateChanged            -= new PriorityGroupingStateButton.StateChangedHandler(priorityGroupingStateButton_StateChanged);
            priorityGroupingStateButton.RequestPriorityGroupingRuleSelector -= new PriorityGroupingStateButton.PriorityGroupingRuleSelectorHandler(priorityGroupingStateButton_RequestPriorityGroupingRuleSelector);
            cycleWorkListController.OpenItems -= new OpenItemsHandler(cycleWorkListController_OpenItems);
            cycleWorkListController.workListItemDoubleClickEvent -= new WorkListContentController.WorkListItemDoubleClickEvent(cycleWorkListController_itemDoubleClickEvent);
            cycleWorkListController.workListColumnsChanged -= new WorkListContentController.WorkListColumnsChanged(cycleWorkListController_workListColumnsChanged);

            if (cycleWorkListController.WorkListContentView != null)
            {
                cycleWorkListController.WorkListContentView.ActivatePriorityGrouping -= ActivatePriorityGrouping;
            }

            this.KeyPress                     -= new KeyPressEventHandler(WorkListDialog_KeyPress);

            // Only these two events are cleared here; RequestPersonalCycleWorklistUpdate keeps its
            // subscribers until Dispose.
            clearList = null;
            itemDoubleClickEvent = null;

            if (cycleWorkListController != null)
            {
                // The controller is shut down last, after its events have been unhooked.
                cycleWorkListController.ShutDown();
            }
        }

        #region event handlers
        /// <summary>
		/// Handles key press event to ESCAPE dialog
		/// </summary>
		private void WorkListDialog_KeyPress(object sender, KeyPressEventArgs e) 
		{
			// check for ESCAPE attempt
			if (e.KeyChar == 27)
			{
				// Character 27 is Escape; the dialog closes with Cancel, as the Cancel button
				// does.
				this.DialogResult = DialogResult.Cancel;
				CloseDialog();
			}
		}

		/// <summary>
		/// Closes dialog
		/// </summary>
		private void CloseDialog()
		{
			// Closing raises FormClosed, which saves the sticky position and size.
			this.Close();
		}

	    /// <summary>
		/// Handle layout event
		/// </summary>
		private void WorkListDialog_Layout(object sender, LayoutEventArgs e)
		{
			// layout
		    this.SuspendLayout();

            // The top row has the hint on the left, the apply button against the right edge, and
            // the state button 10 px to the apply button's left. Example: ClientSize width 684 and
            // apply width 94 put apply.Left at 580.
            hintLabel.Location                 = new Point(10, 10);
			applyButton.Location               = new Point(this.ClientSize.Width - 10 - applyButton.Width, 10);
			priorityGroupingStateButton.Location = new Point(applyButton.Left - 10 - priorityGroupingStateButton.Width, 10);

            // The hint fills up to the state button, less a margin equal to its own left (10)
            // twice; a state button at Left 470 gives a width of 450.
            hintLabel.Width                    = priorityGroupingStateButton.Left - (hintLabel.Left * 2);
		    // Tall enough for two lines of text.
		    hintLabel.Height                   = CalculateLabelTextHeight(hintLabel, 2);

		    // The panel starts 5 px below whichever is lower, the hint's bottom or the apply
		    // button's height. Example: hint bottom 40 and apply height 29 give a top of 45.
		    workListPanel.Location             = new Point(10, Math.Max(hintLabel.Bottom, applyButton.Height) + 5);
            // The height leaves room for the top and bottom rows. Example: ClientSize height 361,
            // OK 28 and apply 29 give 361 - 28 - 29 - 40 = 264.
            workListPanel.Size                 = new Size(this.ClientSize.Width - 20, this.ClientSize.Height - okButton.Height - applyButton.Height - 40);

            // The bottom row sits 10 px under the panel: cancel at the panel's right edge, OK 10
            // px to its left, and clear-list at the panel's left edge on the same top as OK.
            cancelButton.Location              = new Point(workListPanel.Left + workListPanel.Width - cancelButton.Width, workListPanel.Top + workListPanel.Height + 10);
            okButton.Location                  = new Point(cancelButton.Left - okButton.Width - 10, workListPanel.Top + workListPanel.Height + 10);
            clearListButton.Location           = new Point(workListPanel.Left, okButton.Top);

		    this.ResumeLayout();
		}

        /// <summary>
        /// Multiplies the height of one measured line by lines and rounds with Convert.ToInt32.
        /// Example: 14.7 px times 2 is 29.4, which becomes 29. The measurement uses hintLabel's
        /// font.
        /// </summary>
        private int CalculateLabelTextHeight(Label label, int lines)
        {
            float labelHeight;
            // The Graphics from CreateGraphics is released by the using block.
            using (Graphics g = CreateGraphics())
            {
                labelHeight = g.MeasureString("A", hintLabel.Font).Height * lines;
            }

            return Convert.ToInt32(labelHeight);
        }

        /// <summary>
		/// Handles click event on OK button
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
            // check selected
		    ArrayList selectedList = cycleWorkListController.SelectedWorkListItems;

		    // Only the first selected item is used; with nothing selected the dialog still closes
		    // with OK and raises no event.
		    if (selectedList != null && selectedList.Count > 0)
		    {
		        IWorkListItem item = selectedList[0] as IWorkListItem; // match the patient the study was loaded for

		        // call the doubleclicked item event
		        if (ShowEndSessionDialog(item) && item != null && itemDoubleClickEvent != null)
		        {
                    itemDoubleClickEvent(this, item, this.screenNumber, this.useEmptySlot);
		        }
		    }

			// close dialog
		    DialogResult = DialogResult.OK;
			CloseDialog();
		}

		/// <summary>
		/// Handles click event on Cancel button
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			// close dialog
		    DialogResult = DialogResult.Cancel;
			CloseDialog();
		}


		/// <summary>
		/// Closes with OK after notifying subscribers, who do the clearing.
		/// </summary>
		private void clearListButton_Click(object sender, EventArgs e)
		{
			// close dialog
			if (clearList != null)
			{
				clearList(this);
			}
		    DialogResult = DialogResult.OK;
			CloseDialog();
		}

		/// <summary>
		/// Loads the rules from the personal cycle list grid into the shared rules form and shows
		/// that form modally over the parent; the chosen rules come back through RulesChanged to
		/// groupingRulesDialog_RulesChanged.
		/// </summary>
		private void priorityGroupingStateButton_RequestPriorityGroupingRuleSelector()
		{
			log.Debug("priorityGroupingStateButton_RequestPriorityGroupingRuleSelector(): ");

			// cast this out to wrapper datagrid to access property - slightly dirty
			WrappedDataGrid wrappedDataGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
			selectPriorityGroupingRulesForm.SelectedRules = wrappedDataGrid.PriorityGroupingRules;

			this.selectPriorityGroupingRulesForm.ShowDialog(this.Parent);
		}


		/// <summary>
		/// PriorityGroupingStateButton state changed handler
		/// </summary>
		public void priorityGroupingStateButton_StateChanged(PriorityGroupingState newState)
		{
		    // Public handler that passes the new state straight to UpdateGridState.
		    UpdateGridState(newState);
		}

        /// <summary>
        /// set the state in the content controller grid
        /// </summary>
        private void UpdateGridState(PriorityGroupingState newState)
        {
            // Only a null controller is checked for; the content view is used directly.
            if (cycleWorkListController != null)
                cycleWorkListController.WorkListContentView.UpdatePriorityGroupingState(newState);
        }

		/// <summary>
		/// apply settings from worklist datasource to the the grid
		/// </summary>
		public void SyncGrids()
		{
			// cast this out to wrapper datagrid to access property - slightly dirty
			WrappedDataGrid wrappedDataGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;

			// update all controllers
		    cycleWorkListController.SyncGrids(isCycleList);

		    // just a general safeguard
			if (wrappedDataGrid == null)
			    return;

			if (isCycleList)
			{
				priorityGroupingStateButton.ButtonPressed = wrappedDataGrid.PriorityGroupingState.Active;
				// The clone keeps the button's later changes from altering the grid's own state
				// object.
				priorityGroupingStateButton.CurrentState = wrappedDataGrid.PriorityGroupingState.Clone() as PriorityGroupingState;
			}

			UpdateGridState(wrappedDataGrid.PriorityGroupingState);
		}

		/// <summary>
		/// Event handler to pick up changes to grouping from dialog and apply them
		/// </summary>
		private void groupingRulesDialog_RulesChanged(List<WorklistPriorityGroupingRule> rules)
		{
			// The rules are set first and the grid is then sorted, so the new grouping order shows
			// at once.
			cycleWorkListController.WorkListContentView.PriorityGroupingRules = rules;

			cycleWorkListController.WorkListContentView.grid.SortGrid();
		}

        /// <summary>
        /// Works like a double-click but without the end-session check. Only the first item is
        /// used, the wait cursor is shown while the event runs, and the dialog closes with OK even
        /// when the list is empty.
        /// </summary>
        private void cycleWorkListController_OpenItems(object sender, OpenItemsEventArgs args)
        {
            this.TopLevelControl.Cursor = Cursors.WaitCursor;

            if (args.WorkList != null && args.WorkList.Count > 0  )
            {
                IWorkListItem item = args.WorkList[0] as IWorkListItem; // match the patient the study was loaded for

                // call the doubleclicked item event
                if (item != null && itemDoubleClickEvent != null)
                {
                    this.itemDoubleClickEvent(this, item, this.screenNumber, this.useEmptySlot);
                }
            }
            this.TopLevelControl.Cursor = Cursors.Default;
            
			// close dialog
			DialogResult = DialogResult.OK;
			CloseDialog();
        }

        /// <summary>
        /// If the end-session check declines, the dialog stays open and nothing is raised.
        /// </summary>
        private void cycleWorkListController_itemDoubleClickEvent(object sender, EventContext context, IWorkListItem item)
        {
            if (ShowEndSessionDialog(item))
            {
                this.TopLevelControl.Cursor = Cursors.WaitCursor;
                // call the doubleclicked item event
                if (itemDoubleClickEvent != null)
                {
                    this.itemDoubleClickEvent(this, item, this.screenNumber, this.useEmptySlot);
                }
                this.TopLevelControl.Cursor = Cursors.Default;
                // close dialog
                DialogResult = DialogResult.OK;

                CloseDialog();
            }
        }

        /// <summary>
        /// Returns true when the switch to the item may go ahead. The check runs only while
        /// TaskData's presence flag equals notPresent. A patient change is assumed when the item
        /// has no patient id, or when its global id or its local id is non-empty and differs from
        /// the shown patient's IdText. If nothing is shown, no change is assumed.
        /// </summary>
        private bool ShowEndSessionDialog(IWorkListItem item)
        {
            if (TaskData.Instance.QuadratRisIsPresent == TaskData.PresenceValues.notPresent)
            {
                bool showEndSessionDialog = false;

                if (item.PatientId == null)
                {
                    showEndSessionDialog = true;
                }
                else if (!String.IsNullOrEmpty(item.PatientId.GlobalPatientId) && TaskData.Instance.ShownPatientInfo != null && TaskData.Instance.ShownPatientInfo.Id != null &&
                         item.PatientId.GlobalPatientId != TaskData.Instance.ShownPatientInfo.Id.IdText)
                {
                    showEndSessionDialog = true;
                }
                else if (!String.IsNullOrEmpty(item.PatientId.PatientId) && TaskData.Instance.ShownPatientInfo != null && TaskData.Instance.ShownPatientInfo.Id != null &&
                         item.PatientId.PatientId != TaskData.Instance.ShownPatientInfo.Id.IdText)
                {
                    showEndSessionDialog = true;
                }

                // Staying on the same patient needs no prompt.
                if (!showEndSessionDialog)
                {
                    return true;
                }

                EmbeddedReportingModel model = EmbeddedReportingContext.Instance.EmbeddedReportingModel;
                // The prompt appears only while dictation is in progress; a patient change without
                // dictation goes ahead.
                if (model != null && model.IsCurrentlyDictating)
                {
                    EndSessionDialog.EndSessionDialogController endSessionDialogController = new EndSessionDialog.EndSessionDialogController();
                    // OK saves the ongoing dictation and lets the switch go ahead; cancelling
                    // returns false and blocks it.
                    bool okWasClicked = endSessionDialogController.DoShow();
                    if (okWasClicked)
                    {
                        endSessionDialogController.PersistOngoingDictation();
                        // These static flags mark the switch as coming from the image area rather
                        // than from the worklist.
                        EndSessionDialog.EndSessionDialogController.IsCurrentPatientSwitchByWorkList = false;
                        EndSessionDialog.EndSessionDialogController.IsPatientSwitchByImageArea = true;
                        return true;
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Any column change, resizing included, triggers a data refresh.
        /// </summary>
        private void cycleWorkListController_workListColumnsChanged(object sender, ArrayList columnsList,bool resized)
        {
            CheckRefreshColumnData();
        }


        /// <summary>
        /// method to take the cheap way out for refreshing the worklist columns
        /// </summary>
        private void CheckRefreshColumnData()
        {
            // if worklists empty just exit
            if (cycleWorkListController == null || workList == null || workList.Count == 0)
                return;
            
            // Keeps only mappings with a dot after the first character. For example
            // "study.study_date" has its dot at index 5 and is kept, while a mapping without a dot
            // is skipped.
            ArrayList newColumns = new ArrayList();
            foreach (object colObject in cycleWorkListController.WorkListDefinition.WorkListColumns)
            {
                WorkListDataColumn col = colObject as WorkListDataColumn;
                
                // if a column is mapped to a external value, search the database ignoring the rest of the data (to avoid overwriting)
                if (col != null && col.Mapping.IndexOf(".") > 0)
                {
                    newColumns.Add(col.Mapping);
                }
            }

            // get ID's to search on
            GlobalStudyId[] study = new GlobalStudyId[workList.Count];
            
            {
                // IDs are gathered in workList order; the foreach casts each entry, so workList
                // must hold only PacsStudy objects here.
                int count = 0;
                foreach (PacsStudy pacsStudy in workList)
                {
                    study[count] = pacsStudy.GlobalStudyId;
                    count++;
                }
            }

            // hit the database
            ArrayList updatedList = PacsStudyCache.GetInstance().GetPacsStudies(study, (String[])newColumns.ToArray(typeof(String)));

            // replace existing studies with new ones
            foreach (PacsStudy pacsStudy in updatedList)
            {
                // Each returned study replaces every workList entry that Equals it; entries the
                // cache did not return stay as they were.
                for (int count = 0; count < workList.Count; count++)
                {
                    // if matching global study identified then overwrite with new one
                    if (workList[count].Equals(pacsStudy))
                    {
                        workList[count] = pacsStudy;
                    }
                }
            }

            // A full reload shows the refreshed studies and resets the markers and selection.
            UpdateCycleListView();
        }

        /// <summary>
        /// updates the cycle list content
        /// </summary>
        private void UpdateCycleListView()
        {
            // Reloads the manual list, shares the viewed list again, re-marks the current study
            // and its priors, and clears the selection so an old selection does not carry over to
            // the new content.
            ReloadCycleList();
            cycleWorkListController.ViewedList = viewedList;
            if (currentStudy != null)
                cycleWorkListController.IdentifyCurrentAndPriors(currentStudy);
            cycleWorkListController.DeselectAll();
        }

        /// <summary>
        /// Clears the viewed marker on every item, then marks each visible study of the patient; a
        /// null patient leaves every marker cleared.
        /// </summary>
        public void UpdateMarkers(PatientStudyList patient)
        {
		    if (cycleWorkListController != null)
		    {
			    cycleWorkListController.ClearViewedForAllItems();
			    // update all controllers
				if (patient != null)
				{
					foreach (PacsStudy stud in patient.VisibleStudyList)
						cycleWorkListController.MarkItemInView(stud, true);
				}
		    }
		}

		/// <summary>
		/// Empties the personal cycle list grid itself, not this dialog's controller, by removing
		/// all of its current items, provided the grid exists and is not disposed.
		/// </summary>
		public void CloseCycleList()
		{
			// cast this out to wrapper datagrid to access property - slightly dirty
			WrappedDataGrid wrappedDataGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
			if (wrappedDataGrid != null && !wrappedDataGrid.IsDisposed)
				wrappedDataGrid.RemoveItems(wrappedDataGrid.GetCurrentDataItems());
		}

        #endregion
    }
}
