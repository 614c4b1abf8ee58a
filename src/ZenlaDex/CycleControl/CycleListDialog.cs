/*
 * Shows a list of PacsStudy items in a grid run by CycleWorkListController inside a panel, lets
 * the user pick one, and passes the pick on through itemDoubleClickEvent together with
 * ScreenNumber and UseEmptySlot. Callers construct the dialog, set ViewFont, CurrentStudy,
 * ViewedList and the other properties, and call Initialize to build and wire the controller. Only
 * then can they assign WorkList, which reloads the grid. A pick arrives from the OK button, a grid
 * double-click or the controller's OpenItems event, while Escape and Cancel close with a Cancel
 * result. Position and size are saved on close and restored on load, and priority grouping state
 * and rules come from the shared personal cycle list grid in ApplicationConfiguration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using ZenlaDex.Framework;
using C1.Win.C1FlexGrid;
using ZenlaDex.WorkList;
using ZenlaDex.DataGrid;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.CreateWorklists.PriorityGrouping;
using ZenlaDex.Clinical.Data;
using System.Xml.Linq;
using System.Linq;
using ZenlaDex.Pacs.Data;


namespace ZenlaDex.CycleControl
{
    /// <summary>
    /// Summary description for CycleListDialog.
    /// </summary>
    public class CycleListDialog : BaseFormView
    {
        /// <summary>
        /// Identifier handed to the PriorityGroupingStateButton constructor in InitializeComponent.
        /// </summary>
        private const string WORKLIST_UID      = "-1972";
        /// <summary>
        /// Key under which SaveStickySettings stores the dialog rectangle and LoadStickySettings
        /// reads it back.
        /// </summary>
        private const string CYCLE_LIST_DIALOG_NAME = "IMAGE_AREA_CYCLE_LIST";

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(CycleListDialog));

        private System.Windows.Forms.Panel workListPanel;
        private System.Windows.Forms.Button applyButton;
        private Button okButton;
        private Button cancelButton;
        private PriorityGroupingStateButton priorityGroupingStateButton;


        /// <summary>
        /// Signature of the notification raised when a study is chosen. It carries the chosen item,
        /// the target screen from ScreenNumber and the UseEmptySlot flag.
        /// </summary>
        public delegate void ItemDoubleClickEvent(object sender, IWorkListItem item, int screenNumber, bool useEmptySlot);
        public event ItemDoubleClickEvent itemDoubleClickEvent;

        public delegate void RequestPersonalCycleWorklistUpdateDelegate(object sender);
        public event RequestPersonalCycleWorklistUpdateDelegate RequestPersonalCycleWorklistUpdate;

        /// <summary>
        /// Last known position and size. They stay in the instance between loads, so a later load
        /// with no stored entry can still reuse a size found earlier.
        /// </summary>
        private Point stickyLocation;
        private Size stickySize;

        /// <summary>
        /// Studies shown in the grid. CheckRefreshColumnData replaces entries in place with
        /// refreshed copies.
        /// </summary>
        private List<PacsStudy> workList;
        public List<PacsStudy> WorkList
        {
            // Assigning a list rebuilds the grid at once through UpdateCycleListView, which uses
            // the controller without a null check. Initialize must therefore have run before
            // WorkList is set.
            set
            {
                workList = value;
                UpdateCycleListView();
            }
        }

        /// <summary>
        /// Passed through unchanged to itemDoubleClickEvent subscribers.
        /// </summary>
        public bool UseEmptySlot { get; set; }

        public PacsStudy CurrentStudy { get; set; }

        /// <summary>
        /// Stays -1 unless a caller sets it. At -1 LoadStickySettings centers on the primary
        /// screen. At 0 or above it is an index into SortedScreen.AllScreens.
        /// </summary>
        public int ScreenNumber { get; set; }

        public bool CenterOnScreen { get; set; }  // Used to decide where to load the location from

        /// <summary>
        /// Kept here as well as in the controller, so a list set before Initialize is not lost.
        /// Initialize and UpdateCycleListView push it into the controller again.
        /// </summary>
        private List<PacsStudy> viewedList = new List<PacsStudy>();
        public List<PacsStudy> ViewedList
        {
            get
            {
                return viewedList;
            }

            set
            {
                // The controller exists only after Initialize. Before that the value is just
                // stored here.
                viewedList = value;
                if (cycleWorkListController != null)
                {
                    cycleWorkListController.ViewedList = viewedList;
                }
            }
        } 

        /// <summary>
        /// Must be set before Initialize, which copies it to the form and to the rules form.
        /// </summary>
        public Font ViewFont { get; set; }

        private CycleWorkListController cycleWorkListController;

        /// <summary>
        /// Created once with the dialog and reused each time rules are edited. Dispose releases it.
        /// </summary>
        readonly SelectPriorityGroupingRulesForm selectPriorityGroupingRulesForm = new SelectPriorityGroupingRulesForm();

        /// <summary>
        /// The required designer variable.
        /// </summary>
        private Container components;
        /// <summary>
        /// Built in the constructor instead of the designer code. CycleListDialog_Layout sets its
        /// position and size.
        /// </summary>
        readonly Label hintLabel;

        #region Public interface
        public CycleListDialog()
        {
            // Set before InitializeComponent so the default "no specific screen" value is in place
            // before anything else runs.
            ScreenNumber = -1;

            InitializeComponent();
            // 
            // defaults
            //
            this.Size = new Size(700, 400);
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            hintLabel = new Label { ForeColor = GuiColors.LabelForeColor, AutoSize = false, Text = LR.GetString("LR_WORKLIST_DIALOG_HINT"), Visible = true };
            this.Controls.Add(hintLabel);
        }

        /// <summary>
        /// Clearing both public events drops references to subscribers, so a disposed dialog no
        /// longer holds them or calls them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                selectPriorityGroupingRulesForm.Dispose();
                itemDoubleClickEvent = null;
                RequestPersonalCycleWorklistUpdate = null;
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.workListPanel = new System.Windows.Forms.Panel();
            this.applyButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            priorityGroupingStateButton = new PriorityGroupingStateButton(WORKLIST_UID);
            this.SuspendLayout();
            // 
            // workListPanel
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
            // priorityGroupingStateButton
            // 
            priorityGroupingStateButton.Location = new System.Drawing.Point(12, 320);
            priorityGroupingStateButton.Name = "priorityGroupingStateButton";
            priorityGroupingStateButton.ShowEditRules = false;
            priorityGroupingStateButton.TabIndex = 5;
            // 
            // CycleListDialog
            // 
            this.Controls.Add(this.applyButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.workListPanel);
            this.Controls.Add(priorityGroupingStateButton);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TaskListDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TaskListDialog";
            this.KeyPress += new KeyPressEventHandler(CycleListDialog_KeyPress);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion

        #region Protected override interface
        /// <summary>
        /// Builds and configures the grid controller, wires the buttons and the dialog events, and
        /// localizes the button texts. It returns true on every path. Controller settings are
        /// applied before cycleWorkListController.Initialize(). ViewedList and the current study
        /// are applied only after that call.
        /// </summary>
        public override bool Initialize()
        {
            log.Debug("Initialize(): setting up Cycle List dialog");

            // A new controller is created on every call, so calling Initialize twice would replace
            // the grid controller and add the form handlers a second time.
            cycleWorkListController = new CycleWorkListController();
             
            // We need to set the Font before setting the rest of the design time stuff!
            this.Font = ViewFont;

            // rule grouping dialog defaults
            selectPriorityGroupingRulesForm.MinimumSize = new Size(400, 400);
            // The rules form receives the same font as this dialog. It is initialized here once,
            // before it is ever shown.
            selectPriorityGroupingRulesForm.ViewFont = this.ViewFont;
            selectPriorityGroupingRulesForm.StartPosition = FormStartPosition.CenterParent;
            selectPriorityGroupingRulesForm.RulesChanged += groupingRulesDialog_RulesChanged;
            selectPriorityGroupingRulesForm.Initialize();

            // Customize
            this.BackColor = GuiColors.PopupDialogBackColor;
            // Layout, Load and FormClosed are wired here, not in the constructor, so positioning
            // and sticky settings only take effect once Initialize has run.
            this.Layout += CycleListDialog_Layout;
            this.Load += CycleListDialog_Load;
            this.FormClosed += CycleListDialog_FormClosed;

            applyButton.Text = LR.GetString("LR_APPLY_CHANGES");
            applyButton.BackColor = GuiColors.ButtonBackColor;
            applyButton.ForeColor = GuiColors.ButtonForeColor;
            applyButton.Visible = true;
            applyButton.Click += applyButton_Click;

            okButton.Text = LR.GetString("LR_OK");
            okButton.BackColor = GuiColors.ButtonBackColor;
            okButton.ForeColor = GuiColors.ButtonForeColor;
            okButton.Visible = true;
            okButton.Click += okButton_Click;

            cancelButton.Text = LR.GetString("LR_CANCEL");
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.Click += cancelButton_Click;

            GuiUtilities.SizeButton(this, applyButton);
            GuiUtilities.SizeButton(this, okButton);
            GuiUtilities.SizeButton(this, cancelButton);

            //Settings from task list dialog.
            cycleWorkListController.RestrictPaintSelect = true;
            // The grid lives in workListPanel. It allows multiple selection, although the OK
            // button only uses the first selected item.
            cycleWorkListController.ShowContextMenu = false;
            cycleWorkListController.ComponentContainer = workListPanel;
            cycleWorkListController.DisableSelect = false;
            cycleWorkListController.SingleSelect = false;
            cycleWorkListController.ShowColumnSelector = true;
            cycleWorkListController.EnableRefresh = true;
            cycleWorkListController.AllowColumnCustomize = true;
            cycleWorkListController.AllowSorting = AllowSortingEnum.SingleColumn;
            cycleWorkListController.DisableGroupingColumn = false;

            cycleWorkListController.RequestPersonalCycleWorklistUpdate += cycleWorkListController_RequestPersonalCycleWorklistUpdate;
            cycleWorkListController.OpenItems += cycleWorkListController_OpenItems;
            cycleWorkListController.workListItemDoubleClickEvent += cycleWorkListController_itemDoubleClickEvent;
            cycleWorkListController.workListColumnsChanged += cycleWorkListController_workListColumnsChanged;
            // Set before the controller's Initialize, together with the other options above, so it
            // is in place when the controller sets itself up.
            cycleWorkListController.PerformSort = false;
            cycleWorkListController.Initialize();

            // Applied after the controller's Initialize because the property setter skips the push
            // while the controller is still null.
            cycleWorkListController.ViewedList = viewedList;

            if (CurrentStudy != null)
            {
                // Skipped when no current study is set. In that case no current or prior marking
                // is applied.
                cycleWorkListController.IdentifyCurrentAndPriors(CurrentStudy);
            }

            // Subscribed before the button's Initialize, so state changes raised during its setup
            // already reach UpdateGridState.
            priorityGroupingStateButton.StateChanged += priorityGroupingStateButton_StateChanged;
            priorityGroupingStateButton.RequestPriorityGroupingRuleSelector += priorityGroupingStateButton_RequestPriorityGroupingRuleSelector;
            priorityGroupingStateButton.Initialize();
            priorityGroupingStateButton.Visible = true;
            // The button is sized for this form after it has been initialized and made visible.
            GuiUtilities.SizeButton(this, priorityGroupingStateButton);

            return true;
        }

        void CycleListDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveStickySettings();
        }

        void CycleListDialog_Load(object sender, EventArgs e)
        {
            LoadStickySettings();
        }


        /// <summary>
        /// Save the last position and size of the dialog.
        /// </summary>
        private void SaveStickySettings()
        {
            // When no settings manager is available, position and size are simply not saved.
            if (DisplayController.ImageAreaStickyDialogSettingsManager != null)
            {
                Rectangle location = new Rectangle(this.Location, Size);
                // Location and Size are combined into one rectangle and stored under index 0 of
                // this dialog's key.
                DisplayController.ImageAreaStickyDialogSettingsManager.SetWindowPositionScreen(CYCLE_LIST_DIALOG_NAME, 0, location);
            }
        }


        /// <summary>
        /// Load the last position and size of the dialog.
        /// </summary>
        private void LoadStickySettings()
        {
            // Restores size and position on Load. A stored rectangle gives the size. The position
            // comes from the stored rectangle only when CenterOnScreen is false and an entry was
            // found. Otherwise the dialog is centered on the chosen screen.
            Rectangle location;
            bool foundRegistry = false;

            // 
            // SIR10466 - Sticky Dialog
            //
            if (DisplayController.ImageAreaStickyDialogSettingsManager != null)
            {
                // With CenterOnScreen the rectangle is read from the study list dialog's entry,
                // not from this dialog's own key. Only its size is used, because the position is
                // recomputed by centering below.
                foundRegistry = CenterOnScreen ? DisplayController.ImageAreaStickyDialogSettingsManager.GetWindowPositionScreen("IMAGE_AREA_STUDY_LIST", 0, out location) :
                                                 DisplayController.ImageAreaStickyDialogSettingsManager.GetWindowPositionScreen(CYCLE_LIST_DIALOG_NAME, 0, out location);
                if (foundRegistry)
                {
                    stickyLocation = new Point(location.Left, location.Top);
                    stickySize = new Size(location.Width, location.Height);
                }
            }

            // A zero or negative width or height, for example from a fresh instance with nothing
            // stored, keeps the current size, which is 700x400 from the constructor.
            if (stickySize.Height > 0 && stickySize.Width > 0)
            {
                this.Size = stickySize;
            }

            // Center on primary or last represented screen.

            if (CenterOnScreen || !foundRegistry)
            {
                // The primary screen's working area is the default. It is replaced only when
                // ScreenNumber names a screen.
                Rectangle screenArea = Screen.PrimaryScreen.WorkingArea;

                if (ScreenNumber > -1)
                {
                    screenArea = SortedScreen.AllScreens[ScreenNumber].WorkingArea;
                }

                // Centers within the working area. Example: an area at (0,0) of 1920x1040 with a
                // 700x400 dialog gives (610, 320). With a second screen whose area starts at
                // X=1920, the X becomes 2530.
                this.Location = new Point(screenArea.X + (screenArea.Width - this.Width) / 2,
                                          screenArea.Y + (screenArea.Height - this.Height) / 2);

                // Without a stored entry, the centered point becomes the sticky location, so it is
                // there for the next load.
                if (!foundRegistry)
                {
                    stickyLocation = this.Location;
                }
            }
            else
            {
                // Used only when an entry was found and CenterOnScreen is false.
                this.Location = stickyLocation;
            }
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            // Hands the pending grid edits to the controller. The dialog stays open.
            cycleWorkListController.ApplyGridChanges();
        }

        /// <summary>
        /// This event is needed when filtering board is not use, so it doesn't refresh the filtered worklists.
        /// The MPWL worklist needs to be refreshed 
        /// </summary>
        /// <param name="sender"></param>
        void cycleWorkListController_RequestPersonalCycleWorklistUpdate(object sender)
        {
            // Forwards the controller's request to this dialog's own subscribers. With no
            // subscriber nothing happens.
            if (RequestPersonalCycleWorklistUpdate != null)
            {
                RequestPersonalCycleWorklistUpdate(sender);
            }    
        }

        public VisibleStudyInfo[] StudiesInView
        {
            set
            {
                // Goes straight to the controller, so it may only be set after Initialize.
                cycleWorkListController.StudiesInView = value;
            }
        }

        /// <summary>
        /// Clears the controller's items and loads workList again in full. Nothing is merged.
        /// </summary>
        public void ReloadCycleList()
        {
            // The items are removed first, so the manual load starts from an empty grid.
            cycleWorkListController.RemoveAllItems();
            cycleWorkListController.SetWorkListManually(workList);
        }

        /// <summary>
        /// Detaches the handlers that Initialize and InitializeComponent attached, clears
        /// itemDoubleClickEvent and shuts the controller down. Call it before disposing.
        /// </summary>
        public override void ShutDown()
        {
            log.Debug("ShutDown(): shutting down cycle list dialog");

            // Removed so the shared rules form no longer calls back into this dialog.
            selectPriorityGroupingRulesForm.RulesChanged -= groupingRulesDialog_RulesChanged;

            // "this" EventHandlers
            this.Layout -= CycleListDialog_Layout;

            okButton.Click -= okButton_Click;
            cancelButton.Click -= cancelButton_Click;

            priorityGroupingStateButton.StateChanged -= priorityGroupingStateButton_StateChanged;
            priorityGroupingStateButton.RequestPriorityGroupingRuleSelector -= priorityGroupingStateButton_RequestPriorityGroupingRuleSelector;

            // The cycle work list controller.
            cycleWorkListController.OpenItems -= cycleWorkListController_OpenItems;
            cycleWorkListController.workListItemDoubleClickEvent -= cycleWorkListController_itemDoubleClickEvent;
            cycleWorkListController.workListColumnsChanged -= cycleWorkListController_workListColumnsChanged;

            // Stop watching keypresses
            this.KeyPress -= CycleListDialog_KeyPress;

            // Cleared so a later action cannot notify subscribers after shutdown.
            itemDoubleClickEvent = null;

            if (cycleWorkListController != null)
            {
                cycleWorkListController.ShutDown();
            }
        }


        /// <summary>
        /// Handle escape key
        /// </summary>
        void CycleListDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 27 is Escape. It closes the dialog with a Cancel result and does not
            // raise itemDoubleClickEvent.
            if (e.KeyChar == 27)
            {
                this.DialogResult = DialogResult.Cancel;
                CloseDialog();
            }
        }


        /// <summary>
        /// Close the cycle list dialog.
        /// </summary>
        private void CloseDialog()
        {
            this.Close();
        }


        /// <summary>
        /// Lay out the controls of the dialog.
        /// </summary>
        void CycleListDialog_Layout(object sender, LayoutEventArgs e)
        {
            // Places every control relative to ClientSize, overriding the designer coordinates.
            // Example with ClientSize 700x360, an apply button 94x29, a 120-wide grouping button
            // and an OK button 28 high: apply at (596,10), grouping at (466,10), hint width
            // 466-20=446, panel 680 wide and 360-28-29-40=263 high.
            SuspendLayout();
            hintLabel.Location = new Point(10, 10);
            applyButton.Location = new Point(this.ClientSize.Width - 10 - applyButton.Width, 10);
            priorityGroupingStateButton.Location = new Point(this.applyButton.Left - 10 - priorityGroupingStateButton.Width, 10);
            // The hint's left offset is counted twice, giving the same 10-pixel margin on both
            // sides of the label.
            hintLabel.Width = priorityGroupingStateButton.Left - hintLabel.Left * 2;
            hintLabel.Height = CalculateLabelTextHeight(2);
            // The panel starts 5 pixels below whichever is lower, the hint's bottom edge or the
            // apply button's height.
            workListPanel.Location = new Point(10, Math.Max(hintLabel.Bottom, applyButton.Height) + 5);
            workListPanel.Size = new Size(this.ClientSize.Width - 20, this.ClientSize.Height - okButton.Height - applyButton.Height - 40);
            // Cancel is right-aligned with the panel 10 pixels below it, and OK sits 10 pixels to
            // its left.
            cancelButton.Location = new Point(workListPanel.Left + workListPanel.Width - cancelButton.Width, workListPanel.Top + workListPanel.Height + 10);
            okButton.Location = new Point(cancelButton.Left - okButton.Width - 10, workListPanel.Top + workListPanel.Height + 10); 
            ResumeLayout();
        }

        /// <summary>
        /// Estimates the height for the given number of text lines from the measured height of a
        /// single "A" in the hint's font. Example: 15.6 per line for 2 lines gives 31.2, which
        /// Convert.ToInt32 rounds to 31.
        /// </summary>
        int CalculateLabelTextHeight(int lines)
        {
            float height;
            // The Graphics object is disposed right after measuring because CreateGraphics
            // allocates a new one on each call.
            using (var g = CreateGraphics())
            {
                height = g.MeasureString("A", hintLabel.Font).Height * lines;
            }
            return Convert.ToInt32(height);
        }

        /// <summary>
        /// Handle ok button click event.
        /// </summary>
        void okButton_Click(object sender, EventArgs e)
        {
            // Only the first selected item is opened. Further selections are ignored.
            List<IWorkListItem> selectedWorkList = cycleWorkListController.SelectedWorkListItems;

            if (selectedWorkList != null && selectedWorkList.Count > 0)
            {
                IWorkListItem item = selectedWorkList[0];
                // The item is opened only if ShowEndSessionDialog returns true. Whatever it
                // returns, the dialog still closes with OK below.
                if (TextArea.EmbeddedReporting.BackgroundReporting.FailedReportsDialog.ShowEndSessionDialog(item))
                {
                    if (item != null && itemDoubleClickEvent != null)
                    {
                        itemDoubleClickEvent(this, item, ScreenNumber, UseEmptySlot);
                    }
                }
            }
            // Also reached with no selection, so OK with an empty selection just closes the
            // dialog.
            this.DialogResult = DialogResult.OK;
            CloseDialog();
        }

        /// <summary>
        /// Handle cancel button click event.
        /// </summary>
        void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            CloseDialog();
        }

        /// <summary>
        /// Shows the rules form modally, owned by this dialog's Parent, starting from the rules of
        /// the shared personal cycle list grid. Chosen rules come back through
        /// groupingRulesDialog_RulesChanged, not through the return value.
        /// </summary>
        private void priorityGroupingStateButton_RequestPriorityGroupingRuleSelector()
        {
            log.Debug("priorityGroupingStateButton_RequestPriorityGroupingRuleSelector(): ");

            var dataGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
            selectPriorityGroupingRulesForm.SelectedRules = dataGrid.PriorityGroupingRules;
            selectPriorityGroupingRulesForm.ShowDialog(this.Parent);
        }

        /// <summary>
        /// Applies the button's new grouping state to the grid view on every change.
        /// </summary>
        public void priorityGroupingStateButton_StateChanged(Client.Core.Data.PriorityGroupingState newState)
        {
            UpdateGridState(newState);
        }

        private void UpdateGridState(Client.Core.Data.PriorityGroupingState newState)
        {
            // The check avoids using the controller before Initialize has created it.
            if (cycleWorkListController != null)
            {
                cycleWorkListController.WorkListContentView.UpdatePriorityGroupingState(newState);
            }
        }

        /// <summary>
        /// The controller is synced first. Grouping state is then copied from the shared grid only
        /// when that grid exists and is a WrappedDataGrid. Otherwise the method returns with the
        /// button untouched.
        /// </summary>
        public void SyncGrids()
        {
            // shared data grid
            var dataGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
            cycleWorkListController.SyncGrids();
            if (dataGrid == null)
            {
                return;
            }

            priorityGroupingStateButton.ButtonPressed = dataGrid.PriorityGroupingState.Active;
            // The button receives a Clone() of the shared state, while the grid view below
            // receives the shared state object itself.
            priorityGroupingStateButton.CurrentState = dataGrid.PriorityGroupingState.Clone() as Client.Core.Data.PriorityGroupingState;
            UpdateGridState(dataGrid.PriorityGroupingState);
        }

        private void groupingRulesDialog_RulesChanged(List<WorklistPriorityGroupingRule> rules)
        {
            // New rules take effect only after the grid is sorted again, which is why SortGrid
            // follows.
            cycleWorkListController.WorkListContentView.PriorityGroupingRules = rules;
            cycleWorkListController.WorkListContentView.Grid.SortGrid();
        }


        /// <summary>
        /// Opens the first of the requested items and closes the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void cycleWorkListController_OpenItems(object sender, OpenItemsEventArgs args)
        {
            // Show wait cursor for single column selection.
            if (this.TopLevelControl != null)
            {
                // Set on the top-level form, so the wait cursor covers the whole window while
                // subscribers handle the item.
                this.TopLevelControl.Cursor = Cursors.WaitCursor;
            }

            // Only the first item is used, and only if it is an IWorkListItem. A null or empty
            // list skips the notification but still closes the dialog with OK. This path does not
            // call ShowEndSessionDialog.
            if (args.WorkList != null && args.WorkList.Count > 0)
            {
                var item = args.WorkList[0] as IWorkListItem;

                if (item != null)
                {
                    if (itemDoubleClickEvent != null)
                    {
                        itemDoubleClickEvent(this, item, ScreenNumber, UseEmptySlot);
                    }
                }
            }

            // Always restore cursor.
            if (this.TopLevelControl != null)
            {
                this.TopLevelControl.Cursor = Cursors.Default;
            }

            // The dialog closes with OK whether or not an item was opened.
            this.DialogResult = DialogResult.OK;
            CloseDialog();
        }

        /// <summary>
        /// Opens the double clicked item and closes the dialog.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="context"></param>
        /// <param name="item"></param>
        private void cycleWorkListController_itemDoubleClickEvent(object sender, EventContext context, IWorkListItem item)
        {
            // If ShowEndSessionDialog returns false, nothing is raised and the dialog stays open.
            if (TextArea.EmbeddedReporting.BackgroundReporting.FailedReportsDialog.ShowEndSessionDialog(item) )
            {
                // Show wait cursor for single column selection.
                if (this.TopLevelControl != null)
                {
                    // The wait cursor covers the synchronous call to subscribers and is restored
                    // before the dialog closes.
                    this.TopLevelControl.Cursor = Cursors.WaitCursor;
                }

                if (itemDoubleClickEvent != null)
                {
                    itemDoubleClickEvent(this, item, ScreenNumber, UseEmptySlot);
                }
                
                // Always restore cursor.
                if (this.TopLevelControl != null)
                {
                    this.TopLevelControl.Cursor = Cursors.Default;
                }

                this.DialogResult = DialogResult.OK;
                CloseDialog();
            }
        }

        /// <summary>
        /// Both the column list and the resize flag are ignored. Every column change triggers the
        /// same data check.
        /// </summary>
        private void cycleWorkListController_workListColumnsChanged(object sender, ArrayList columnsList, bool resized)
        {
            CheckRefreshColumnData();
        }

        private void CheckRefreshColumnData()
        {
            // Returns early when there is no controller or no studies, since there is nothing to
            // refresh.
            if (cycleWorkListController == null || workList == null || workList.Count == 0)
            {
                return;
            }

            // Collects the mapping of every column that contains a dot after at least one
            // character. Example: "Study.Description" is kept, while "Name" and ".x" are skipped.
            var table_col_names = new ArrayList();

            foreach (object entry in cycleWorkListController.WorkListDefinition.WorkListColumns)
            {
                var column = entry as Client.Core.Data.WorkListDataColumn;
                if (column != null && column.Mapping.IndexOf(".", StringComparison.Ordinal) > 0)
                {
                    table_col_names.Add(column.Mapping);
                }
            }

            // One GlobalStudyId per study, in workList order, which becomes the lookup key for the
            // cache request.
            var ids = new GlobalStudyId[workList.Count];
            int index = 0;
            foreach (PacsStudy item in workList)
            {
                ids[index] = item.GlobalStudyId;
                index++;
            }

            // Asks the cache for the same studies with the collected mapped columns. Each returned
            // study then replaces every workList entry it Equals, so duplicates are all replaced.
            var refreshedStudies = PacsStudyCache.GetInstance().GetPacsStudies(ids, (string[])table_col_names.ToArray(typeof(string)));
            foreach (PacsStudy study in refreshedStudies)
            {
                for (int i = 0; i < workList.Count; i++)
                {
                    if (workList[i].Equals(study))
                    {
                        workList[i] = study;
                    }
                }
            }

            // Rebuilds the grid so the refreshed column values appear.
            UpdateCycleListView();
        }

        /// <summary>
        /// Reloads the grid from workList and then applies the viewed list and the current study's
        /// markings to the new contents. Finally it clears the selection, so a reload never leaves
        /// stale rows selected.
        /// </summary>
        private void UpdateCycleListView()
        {
            ReloadCycleList();
            cycleWorkListController.ViewedList = viewedList;

            if (CurrentStudy != null)
            {
                cycleWorkListController.IdentifyCurrentAndPriors(CurrentStudy);
            }

            cycleWorkListController.DeselectAll();
        }

        /// <summary>
        /// Empties the shared personal cycle list grid of its PacsStudy items. Items of other types
        /// stay. Nothing happens if the grid is missing, of another type or already disposed.
        /// </summary>
        public void CloseCycleList()
        {
            var dataGrid = ApplicationConfiguration.Current.PersonalCycleListWorklist as WrappedDataGrid;
            if (dataGrid != null && !dataGrid.IsDisposed)
            {
                // ToList takes a snapshot first, so the removal works over a separate list.
                dataGrid.RemoveItems(dataGrid.GetDataItems().OfType<PacsStudy>().ToList());
            }
        }
        #endregion
    }
}
