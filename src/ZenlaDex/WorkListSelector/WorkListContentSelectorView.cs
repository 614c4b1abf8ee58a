using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;

using Crownwood.Magic.Controls;
using System.Diagnostics.CodeAnalysis;
using TabControl = Crownwood.Magic.Controls.TabControl;
using TabPage = Crownwood.Magic.Controls.TabPage;
  


namespace ZenlaDex.WorkListSelector
{
	/// <summary>This is the view component for the work list selector.</summary>
    public sealed class WorkListContentSelectorView : BaseFormView 
    {
        #region Delegate Declarations
        /// <summary>Delegate declaration for the OnWorkListsSelected event.</summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="selectedWorkLists">List of selected worklists.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public delegate void WorkListsSelectedEvent(object sender, List<string> selectedWorkLists);

        /// <summary>Delegate declaration for the OnWorkListsTagged event.</summary>
        /// <param name="sender">Object that sent the event.</param>
        /// <param name="taggedWorkLists">List of selected worklists.</param>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        public delegate void WorkListsTaggedEvent(object sender, List<string> taggedWorkLists);

        /// <summary>Delegate declaration for the WorkListsRemoveStudyEvent event.</summary>
        public delegate void WorkListsRemoveStudyEvent();

        /// <summary>Delegate declaration for the RefreshViewDelegate event.</summary>
        public delegate void RefreshViewDelegate(
            List<WorkListMetaData> standardWorkLists, 
            List<ScheduledWorkListMetaData> scheduledWorkLists,
            List<WorkListMetaData> userWorklists,
            WorkListMetaData personalCycleWorkList,
            List<WorkListMetaData> localCacheWorkLists);

        /// <summary>Delegate declaration for the UpdateAvailableScheduledWorkLists event.</summary>
        public delegate void UpdateAvailableScheduledWorkLists(
            List<ScheduledWorkListMetaData> scheduledWorkLists,
            ArrayList selectedGroups);

        /// <summary>Delegate call for the LoadWorkListsBySecurityID.</summary>
        /// <param name="securityIDs">The security IDs.</param>
        /// <param name="workListType">Type of the work list.</param>
        public delegate void LoadWorkListsBySecurityIDHandler(ArrayList securityIDs, WorkListTypes workListType);

        /// <summary>Event handler for the work-lists management "Holiday" button.</summary>
        public delegate void ScheduledHolidaysHandler(object sender);

        /// <summary>Event handler for the work-lists management "Create Worklist" button.</summary>
        public delegate void CreateEditWorklistHandler(object sender, long listRef, WorkListTypes listType, string nodeToEdit);

        /// <summary>Event handler for deleting a worklist.</summary>
        public delegate void DeleteWorklistHandler(object sender, WorkListMetaData worklist);

        /// <summary>Event handler to create a new worklist by copying the selected worklist.</summary>
        public delegate void DuplicateWorklistHandler(object sender, string caption, WorkListMetaData worklist, string nodeToCopy);
        #endregion

        #region Events
            
        /// <summary>Event fired when the user wants to export a work-list</summary>
        public event ExportWorklistHandler OnExportWorklist;


        /// <summary>Event fired when the user wants to import a work-list</summary>
        public event ImportWorklistHandler OnImportWorklist;

        /// <summary>Event fired when the user selects one or more worklists 
        /// and displays the worklist headers.</summary>
        public event WorkListsSelectedEvent workListsSelectedEvent;

        /// <summary>
        /// Event fired when the user selects one or more work lists to tag studies
        /// with.
        /// </summary>
        public event WorkListsTaggedEvent workListsTaggedEvent;

        /// <summary>Event fired when the user wants to remove a worklist
        /// from the selections, using the right-click option </summary>
        public event WorkListsRemoveStudyEvent workListsRemoveStudyEvent;

        /// <summary>Event handler to create a new worklist</summary>
        public event CreateEditWorklistHandler CreateEditWorklistEvent;

        /// <summary>Event handler for the work-lists management "Holiday" button.</summary>
        public event ScheduledHolidaysHandler ScheduledHolidaysEvent;

        /// <summary>Event handler for deleting a worklist.</summary>
        public event DeleteWorklistHandler DeleteWorklistEvent;

        /// <summary>Event handler for deleting a user worklist.</summary>
        public event DeleteWorklistHandler DeleteUserWorklistEvent;

        /// <summary>Event to create a new worklist by copying the selected worklist.</summary>
        public event DuplicateWorklistHandler DuplicateWorklistEvent;

        /// <summary>Event to load worklists for the personal cycle</summary>
        public event LoadWorkListsBySecurityIDHandler LoadWorkListsBySecurityIDEvent;

        /// <summary>Event delcaration for updating the scheduled work list.</summary>
        public event UpdateAvailableScheduledWorkLists updateAvailableScheduledWorkLists;

        #endregion Events

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);




        // INSTANCE VARIABLES 

        private readonly TabControl tabControl;
        private StandardWorklistTabPage standardWorklistTabPage;
        private ScheduledWorklistTabPage scheduledWorklistTabPage;
        private StandardWorklistTabPage userWorklistTabPage;
        private StandardWorklistTabPage localCacheWorklistTabPage;
        
        /// <summary>Shows or hide the Standard tab.</summary>
        private bool standardGroupVisible = true;

        /// <summary>Shows or hide the User tab.</summary>
        private bool userGroupVisible = true;

        /// <summary>Shows or hide the Local Cache tab.</summary>
        private bool localCacheGroupVisible = true;

        /// <summary>Shows or hide the Personal Cycle tab.</summary>
        private bool scheduledGroupVisible = true;

        private readonly Label hintLabel;
        private TabPage currentTab;

        // Buttons
        private readonly Button okButton;
        private readonly Button cancelButton;

        public bool showScheduledTab;
        private bool showOnlyTagWorkLists;


        /// <summary>
        /// The list fields start empty, so the pages never receive null even if no lists are
        /// assigned before Initialize.
        /// </summary>
        private List<WorkListMetaData> standardWorkLists = new List<WorkListMetaData>();
        private List<WorkListMetaData> availableWorkLists = new List<WorkListMetaData>();
        private List<WorkListMetaData> userWorkLists = new List<WorkListMetaData>();
        private List<WorkListMetaData> localCacheWorkLists = new List<WorkListMetaData>();
        private List<WorkListMetaData> userWorkListsContainSelectedStudy = new List<WorkListMetaData>();
        private List<WorkListMetaData> localCacheWorkListsContainSelectedStudy = new List<WorkListMetaData>();     


        private ArrayList selectedStandardWorkListGroups = new ArrayList();
        private ArrayList selectedScheduledWorkListGroups = new ArrayList();
        private ArrayList selectedUserWorkListGroups = new ArrayList();
        private ArrayList selectedLocalCacheWorkListGroups = new ArrayList();





        /// <summary>Creates a new instance of the WorkListContentSelectorView class.</summary>
        public WorkListContentSelectorView() 
        {
            InitializeComponent();


            Font =  GuiFonts.NormalRegular(this);

            MaximizeBox = true;
            MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;

            MinimumSize = new Size(800, 480);

            tabControl = new TabControl();
            tabControl.BackColor = GuiColors.PopupDialogBackColor;
            tabControl.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            tabControl.TextColor = GuiColors.TextareaText;
            tabControl.TextInactiveColor = GuiColors.TextareaText;
            tabControl.Font = GuiFonts.NormalRegular(this);
            tabControl.HideTabsMode = TabControl.HideTabsModes.ShowAlways;
            tabControl.InsetBorderPagesOnly = true;
            tabControl.InsetPlain = false;
            tabControl.PositionTop = true;
            tabControl.Style = Crownwood.Magic.Common.VisualStyle.Plain;

            tabControl.BoldSelectedPage = true;
            tabControl.PageGotFocus += new EventHandler(tabControl_PageGotFocus);

            Controls.Add(tabControl);

            hintLabel = new Label();
            hintLabel.AutoSize = true;
            hintLabel.Text = LR.GetString("LR_RIGHT_CLICK_TO_SELECT_ALL");
            hintLabel.ForeColor = GuiColors.LabelForeColor;
            // The right-click hint is shown only to users allowed to edit views.
            hintLabel.Visible = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS");
            Controls.Add(hintLabel);

            // create and add the 'ok' button
            okButton = new System.Windows.Forms.Button();
            okButton.Name = "okButton";
            okButton.Text = LR.GetString("LR_OK");
            okButton.BackColor = GuiColors.ButtonBackColor;
            okButton.ForeColor = GuiColors.ButtonForeColor;
            okButton.Click += new EventHandler(okButton_Click);
            GuiUtilities.SizeButton(this, okButton);
            Controls.Add(okButton);

            // create and add the 'cancel' button
            cancelButton = new System.Windows.Forms.Button();
            cancelButton.Name = "cancelButton";
            cancelButton.Text = LR.GetString("LR_CANCEL");
            GuiUtilities.SizeButton(this, cancelButton);
            cancelButton.BackColor = GuiColors.ButtonBackColor;
            cancelButton.ForeColor = GuiColors.ButtonForeColor;
            cancelButton.Click += new EventHandler(cancelButton_Click);
            Controls.Add(cancelButton);

            // Calculate minimumsize
            using (Graphics g = CreateGraphics())
            {
                // Minimum width must fit the hint text and both buttons plus a 20-pixel gap. For
                // example, a 300-pixel hint with two 75-pixel buttons needs 470, which stays under
                // the 800 floor.
                int hintWidth = Convert.ToInt32(g.MeasureString(hintLabel.Text, Font).Width) + okButton.Width + cancelButton.Width + 20;
                if (this.MinimumSize.Width < hintWidth)
                    this.MinimumSize = new Size(hintWidth, this.MinimumSize.Height);
            }
        }

        /// <summary>Sets up the basic form settings.</summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new Size(800, 600);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WorkListContentSelectorView";
            this.ShowInTaskbar = false;
            this.KeyPress += new KeyPressEventHandler(WorkListContentSelectorView_KeyPress);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Updates the work lists to display when another tab gets the focus.
        /// </summary>
        private void tabControl_PageGotFocus(object sender, System.EventArgs e)
        {
            // Reload only when the selection really moved to a different tab. currentTab records
            // the tab that was last loaded.
            if (tabControl.SelectedTab != currentTab)
            {
                Cursor.Current = Cursors.WaitCursor;
                if (tabControl.SelectedTab == standardWorklistTabPage)
                {                 
                    UpdateWorkListsToDisplay(WorkListTypes.StandardInterpretation);
                }
                else
                    if (tabControl.SelectedTab == scheduledWorklistTabPage)
                    {
                        UpdateWorkListsToDisplay(WorkListTypes.Scheduled);
                    }
                else
                    if (tabControl.SelectedTab == userWorklistTabPage)
                    {
                        UpdateWorkListsToDisplay(WorkListTypes.User);
                    }
                    else
                        if (tabControl.SelectedTab == localCacheWorklistTabPage)
                        {
                            UpdateWorkListsToDisplay(WorkListTypes.LocalCache);
                        }
                // Record the new tab after loading, so that a repeated focus on the same page does
                // not reload it.
                currentTab = tabControl.SelectedTab;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>Initializes the WorkListContentSelectorView instance.</summary>
        public override bool Initialize()
        {
            // Tagging and normal use keep separate remembered window positions under the same
            // preference section.
            if (showOnlyTagWorkLists)
            {
                GuiUtilities.CreateWindowPersister(
                    "zenlaDex-PreferencesImpaxListAreaSticky", 
                    "WorkListLibraryDialogWindowPositionTagging",
                    this);
            }
            else
            {
                GuiUtilities.CreateWindowPersister(
                    "zenlaDex-PreferencesImpaxListAreaSticky", 
                    "WorkListLibraryDialogWindowPosition",
                    this);
            }

            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");

            BackColor = GuiColors.PopupDialogBackColor;

            Text = LR.GetString("LR_WORKLIST_LIBRARY"); // title windows

            // A tab page is built only when its visibility flag is set. Fields for hidden tabs
            // stay null, and the rest of the class checks for that.
            if (standardGroupVisible)
            {   
                standardWorklistTabPage = new StandardWorklistTabPage();
                standardWorklistTabPage.Initialize();
                // The page receives the list objects held by this view, so lists assigned through
                // the properties must be in place before Initialize runs.
                standardWorklistTabPage.ActiveLibraryItems = standardWorkLists;
                standardWorklistTabPage.LibraryItems = availableWorkLists;
                standardWorklistTabPage.OnNewButtonClicked += new EventHandler(OnNewButtonClicked);
                standardWorklistTabPage.RequestSaveNClose += new EventHandler(TabPage_RequestSaveNClose);
                standardWorklistTabPage.OnEditWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(standardWorklistTabPage_OnEditWorklist);
                standardWorklistTabPage.OnCopyWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(standardWorklistTabPage_OnCopyWorklist);
                standardWorklistTabPage.OnDeleteWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(standardWorklistTabPage_OnDeleteWorklist);
                standardWorklistTabPage.OnFilterTreeMouseDown += new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                standardWorklistTabPage.OnExportWorklist += new ExportWorklistHandler(page_OnExportWorklist);
                standardWorklistTabPage.OnImportWorklist += new ImportWorklistHandler(page_OnImportWorklist);

                tabControl.TabPages.Add(standardWorklistTabPage);
            }

            if (userGroupVisible)
            {
                userWorklistTabPage = new UserWorklistTabPage();
                userWorklistTabPage.Initialize();
                userWorklistTabPage.ActiveLibraryItems = userWorkLists;
                // In tagging mode the user and local cache pages switch to tagging behaviour.
                userWorklistTabPage.Tagging = showOnlyTagWorkLists;
                userWorklistTabPage.RequestSaveNClose += new EventHandler(TabPage_RequestSaveNClose);
                userWorklistTabPage.OnNewButtonClicked += new EventHandler(OnNewButtonClicked);
                userWorklistTabPage.OnFilterTreeMouseDown += new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                userWorklistTabPage.OnEditWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(userWorklistTabPage_OnEditWorklist);
                userWorklistTabPage.OnCopyWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(userWorklistTabPage_OnCopyWorklist);
                userWorklistTabPage.OnExportWorklist += new ExportWorklistHandler(page_OnExportWorklist);
                userWorklistTabPage.OnImportWorklist += new ImportWorklistHandler(page_OnImportWorklist);
                userWorklistTabPage.OnDeleteWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(userWorklistTabPage_OnDeleteWorklist);
                tabControl.TabPages.Add(userWorklistTabPage);
            }

            if (localCacheGroupVisible)
            {
                localCacheWorklistTabPage = new LocalCacheWorklistTabPage();
                localCacheWorklistTabPage.Initialize();
                localCacheWorklistTabPage.ActiveLibraryItems = localCacheWorkLists;
                localCacheWorklistTabPage.Tagging = showOnlyTagWorkLists;
                localCacheWorklistTabPage.RequestSaveNClose += new EventHandler(TabPage_RequestSaveNClose);
                localCacheWorklistTabPage.OnNewButtonClicked += new EventHandler(OnNewButtonClicked);
                localCacheWorklistTabPage.OnFilterTreeMouseDown += new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                localCacheWorklistTabPage.OnDeleteWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(localCacheWorklistTabPage_OnDeleteWorklist);
                localCacheWorklistTabPage.OnEditWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(localCacheWorklistTabPage_OnEditWorklist);
                localCacheWorklistTabPage.OnCopyWorklist += new StandardWorklistTabPage.ManipulateWorklistHandler(localCacheWorklistTabPage_OnCopyWorklist);
                tabControl.TabPages.Add(localCacheWorklistTabPage);
            }

            if (scheduledGroupVisible)
            {
                scheduledWorklistTabPage = new ScheduledWorklistTabPage();
                scheduledWorklistTabPage.Initialize();
                scheduledWorklistTabPage.OnHolidayButtonClicked += new EventHandler(scheduledWorklistTabPage_OnHolidayButtonClicked);
                scheduledWorklistTabPage.OnNewButtonClicked += new EventHandler(OnNewButtonClicked);
                scheduledWorklistTabPage.OnFilterTreeMouseDown += new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                tabControl.TabPages.Add(scheduledWorklistTabPage);
            }

            TabPage tabPage;

            // If scheduled group and showScheduledTab, the default tab is the schedule (Personal Cycle) tab
            if (scheduledGroupVisible && showScheduledTab)
            {
                // Default tap is Personal Cycle
                tabControl.SelectedTab = scheduledWorklistTabPage;
            }
            else
            {
                // Get the last tab that was displayed
                string lastTabName = UserPreferences.GetString("zenlaDex-PreferencesImpaxListAreaSticky", "WorkListLibraryDialogSelectedTab", false, "StandardWorklistTabPage");
                if (lastTabName != null)
                {
                    // Display the tab
                    for (int count = 0; count < tabControl.TabPages.Count; count++)
                    {
                        tabPage = tabControl.TabPages[count];
                        if (tabPage.Name == lastTabName)
                        {
                            tabControl.SelectedTab = tabPage;
                            // Setting currentTab here keeps the first focus event on the restored
                            // tab from loading it a second time.
                            currentTab = tabPage;
                            break;
                        }
                    }
                }
            }

            ArrayList stickyGroups = new ArrayList();
            // Get the sticky LDAP filters for the selected work lists
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
            {
                stickyGroups = GetStickyLDAPGroups("SelectedStandardWorkListGroups");
            }

            // Worklist readTree - check the default of user role and if nothing is there, check all role
            if (standardWorklistTabPage != null)
            {
                // The tree is cleared and rebuilt each time. Without an LDAP tree string it stays
                // empty, and its tab then filters by no groups.
                standardWorklistTabPage.FilterTree.Nodes.Clear();
                standardWorklistTabPage.FilterTree.SelectedNode = null;
                if (!String.IsNullOrEmpty(LDAPTree))
                {
                    standardWorklistTabPage.FilterTree.LdapTree = LDAPTree;
                    standardWorklistTabPage.FilterTree.Initialize();
                    CheckGroups(standardWorklistTabPage.FilterTree, stickyGroups);
                }
            }

            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
            {
                stickyGroups = GetStickyLDAPGroups("SelectedScheduledWorkListGroups");
            }

            // Schedule readTree - check the default of user role and if nothing is there, check all role
            if (scheduledWorklistTabPage != null)
            {
                scheduledWorklistTabPage.FilterTree.Nodes.Clear();
                scheduledWorklistTabPage.FilterTree.SelectedNode = null;
                if (!String.IsNullOrEmpty(LDAPTree))
                {
                    scheduledWorklistTabPage.FilterTree.LdapTree = LDAPTree;
                    scheduledWorklistTabPage.FilterTree.Initialize();
                    CheckGroups(scheduledWorklistTabPage.FilterTree, stickyGroups);
                }
            }

            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
            {
                stickyGroups = GetStickyLDAPGroups("SelectedUserWorkListGroups");
            }

            // Tagging readTree - check the default of user role and if nothing is there, check all role
            if (userWorklistTabPage != null)
            {
                userWorklistTabPage.FilterTree.Nodes.Clear();
                userWorklistTabPage.FilterTree.SelectedNode = null;
                if (!String.IsNullOrEmpty(LDAPTree))
                {
                    userWorklistTabPage.FilterTree.LdapTree = LDAPTree;
                    userWorklistTabPage.FilterTree.Initialize();
                    CheckGroups(userWorklistTabPage.FilterTree, stickyGroups);
                }
            }

            // The local cache sticky groups depend on a different permission from the other tabs.
            stickyGroups = new ArrayList();
            if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE"))
            {
                stickyGroups = GetStickyLDAPGroups("SelectedLocalCacheWorkListGroups");
            }

            // Local Cache
            if (localCacheWorklistTabPage != null)
            {
                localCacheWorklistTabPage.FilterTree.Nodes.Clear();
                localCacheWorklistTabPage.FilterTree.SelectedNode = null;
                if (!String.IsNullOrEmpty(LDAPTree))
                {
                    localCacheWorklistTabPage.FilterTree.LdapTree = LDAPTree;
                    localCacheWorklistTabPage.FilterTree.Initialize();
                    CheckGroups(localCacheWorklistTabPage.FilterTree, stickyGroups);
                }
            }

            // Set up the normal work-lists to display
            UpdateWorkListsToDisplay(WorkListTypes.StandardInterpretation);
            UpdateWorkListsToDisplay(WorkListTypes.Scheduled);
            UpdateWorkListsToDisplay(WorkListTypes.User);
            UpdateWorkListsToDisplay(WorkListTypes.LocalCache);
            // The layout handler is attached only now, after the tab pages have been added.
            Layout += new LayoutEventHandler(WorkListContentSelectorView_Layout);

            // reset the cursor
            if (TopLevelControl != null)
                TopLevelControl.Cursor = Cursors.Default;

            return true;
        }

        void page_OnImportWorklist(object sender, string roleId)
        {
            if (this.OnImportWorklist != null)
                this.OnImportWorklist(sender, roleId);
        }

        void page_OnExportWorklist(object sender, ExportWorklistEventArgs args)
        {
            if (this.OnExportWorklist != null)
                this.OnExportWorklist(sender, args);
        }

        private void standardWorklistTabPage_OnDeleteWorklist(object sender, WorkListMetaData worklist, string nodeToDelete)
        {
            // Standard and local cache deletions share one event. User list deletions use
            // DeleteUserWorklistEvent.
            if (DeleteWorklistEvent != null)
            {
                    DeleteWorklistEvent(this, worklist);
            }
        }

        private void localCacheWorklistTabPage_OnDeleteWorklist(object sender, WorkListMetaData worklist, string nodeToDelete)
        {
            if (DeleteWorklistEvent != null)
            {
                DeleteWorklistEvent(this, worklist);
            }
        }

        void localCacheWorklistTabPage_OnCopyWorklist(object sender, WorkListMetaData worklist, string nodeToCopy)
        {
            if (DuplicateWorklistEvent != null)
                this.DuplicateWorklistEvent(this, worklist.WorkListCaption, worklist, nodeToCopy);
        }

        private void localCacheWorklistTabPage_OnEditWorklist(object sender, WorkListMetaData worklist, string nodeToEdit)
        {
            if (CreateEditWorklistEvent != null)
                CreateEditWorklistEvent(this, worklist.ListRef, WorkListTypes.LocalCache, nodeToEdit);
        }

        private void userWorklistTabPage_OnDeleteWorklist(object sender, WorkListMetaData worklist, string nodeToDelete)
        {
            if (DeleteUserWorklistEvent != null)
            {
                DeleteUserWorklistEvent(this, worklist);
            }
        }

        private void standardWorklistTabPage_OnCopyWorklist(object sender, WorkListMetaData worklist, string nodeToCopy)
        {
            if (DuplicateWorklistEvent != null)
                this.DuplicateWorklistEvent(this, worklist.WorkListCaption, worklist, nodeToCopy);
        }

        private void userWorklistTabPage_OnCopyWorklist(object sender, WorkListMetaData worklist, string nodeToCopy)
        {
            if (DuplicateWorklistEvent != null)
                this.DuplicateWorklistEvent(this, worklist.WorkListCaption, worklist, nodeToCopy);
        }

        private void TabPage_RequestSaveNClose(object sender, EventArgs e)
        {
            // A tab page asking to save and close behaves exactly like pressing OK.
            okButton_Click(sender, e);
        }
      
        private void standardWorklistTabPage_OnEditWorklist(object sender, WorkListMetaData worklist, string nodeToEdit)
        {
            if (CreateEditWorklistEvent != null)
                CreateEditWorklistEvent(this, worklist.ListRef, worklist.WorkListType, nodeToEdit );
        }

        private void userWorklistTabPage_OnEditWorklist(object sender, WorkListMetaData worklist, string nodeToEdit)
        {
            if (CreateEditWorklistEvent != null)
                CreateEditWorklistEvent(this, worklist.ListRef, worklist.WorkListType, nodeToEdit);
        }

        private void scheduledWorklistTabPage_OnHolidayButtonClicked(object sender, EventArgs e)
        {
            if (ScheduledHolidaysEvent != null)
                ScheduledHolidaysEvent(this);
        }  

        private void OnNewButtonClicked(object sender, EventArgs e)
        {
            //call whichever work list type's OnNewButtonClicked is being raised
            if (sender is UserWorklistTabPage)
                CreateWorklist(WorkListTypes.User);
            else
                if (sender is LocalCacheWorklistTabPage)
                    CreateWorklist(WorkListTypes.LocalCache);
            else
                if (sender is StandardWorklistTabPage)
                    CreateWorklist(WorkListTypes.StandardInterpretation);
            else
                if (sender is ScheduledWorklistTabPage)
                    CreateWorklist(WorkListTypes.Scheduled);
        }

        private void CreateWorklist(WorkListTypes type)
        {
            this.Cursor = Cursors.WaitCursor;

            // -1 as the list reference and a null node mark a new list rather than an edit.
            if (this.CreateEditWorklistEvent != null)
                CreateEditWorklistEvent(this, -1, type, null);

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Check tree nodes that start out by checking the 'default' role for user.  If no checked groups,
        /// check all groups.
        /// </summary>
        private void CheckGroups(GroupTree groupTree, ArrayList stickyGroups)
        {
            // Get user roles
            if (groupTree.Nodes.Count > 0)
            {
                string userRoleDN = LoginSessionManager.ActingRoleDN;
                Stack roleStack = GetRoleStack(userRoleDN);
                // With a known acting role, only that role's branch is checked and selected.
                // Otherwise every node is checked.
                if (roleStack.Count > 0)
                {
                    SelectDefaultNodes(groupTree.Nodes, roleStack, new Stack(), (stickyGroups.Count == 0));
                }
                else
                {
                    SelectAllNodes(groupTree.Nodes);
                }

                // Sticky groups are applied after the defaults, so a remembered choice adds its
                // own checked groups on top of whatever the role or select-all step produced.
                if (stickyGroups.Count > 0)
                {
                    groupTree.CheckSelectedGroups(stickyGroups);
                }
            }
        }

        /// <summary>
        /// Configure the tree to show the role that the user is acting as
        /// by default
        /// </summary>
        private Stack GetRoleStack(string dn)
        {
            Stack stack = new Stack();
            // If the user is a not an OU, then the 'acting role' DN is blank 
            // and 'default roles' should look like ALL roles.
            if (dn != null)
            {
                string[] roles = dn.Split(',');

                // Setup a stack copy of the role for tree comparison
                for (int count = roles.Length - 1; count >= 0; count--)
                {
                    string role = roles[count];
                    // Components of three characters or fewer are skipped. Longer ones lose their
                    // first three characters, so "ou=Rad" becomes "Rad". A component such as "o=X"
                    // never reaches the stack.
                    if (role.Length > 3)
                    {
                        string value = role.Remove(0, 3);
                        stack.Push(value);
                    }
                }
            }
            return stack;
        }


        /// <summary>
        /// Gets a list of the ldap groups from the sticky and not user preferences, so changing
        /// your role from that used to create the preferences will not cause the tree to
        /// do funky things requiring a restart of IV1 to get things right.
        /// </summary>
        /// <param name="whichGroup"></param>
        /// <returns></returns>
        private ArrayList GetStickyLDAPGroups(string whichGroup)
        {
            // A missing preference becomes an empty list, so callers never receive null.
            ArrayList list = UserPreferences.GetArray("zenlaDex-PreferencesImpaxListAreaSticky", whichGroup, false);
            if (list == null)
                list = new ArrayList();

            return list;
        }


        /// <summary>Gets a container control in the view.</summary>
        /// <param name="whichContainer">Determines which container is get.</param>
        /// <returns>The specified container control in the view.</returns>
        public override Control GetContainer(string whichContainer) 
        {
            switch (whichContainer) 
            {
                // This is the only container key this view serves. It returns null when the
                // scheduled tab was not built, and any other key is logged and returns null.
                case "ROND":
                    if (scheduledWorklistTabPage != null)
                    {
                        return scheduledWorklistTabPage.ContentPanel;
                    }
                    else
                    {
                        return null;
                    }
                default:
                    string message = "GetContainer(): Unknown container: " + whichContainer;
                    log.Error(message);
                    return null;
            }
        }

        /// <summary>
        /// Disposes of the resources (other than memory) used by the
        /// <see cref="WorkListContentSelectorView"/>.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing) 
        {
            if (disposing) 
            {
                // Unsubscribing is guarded by the visibility flags, which match creation only if
                // they are not changed after Initialize.
                if (standardGroupVisible)
                {
                    standardWorklistTabPage.OnNewButtonClicked -= new EventHandler(OnNewButtonClicked);
                    standardWorklistTabPage.RequestSaveNClose -= new EventHandler(TabPage_RequestSaveNClose);
                    standardWorklistTabPage.OnEditWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(standardWorklistTabPage_OnEditWorklist);
                    standardWorklistTabPage.OnCopyWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(standardWorklistTabPage_OnCopyWorklist);
                    standardWorklistTabPage.OnDeleteWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(standardWorklistTabPage_OnDeleteWorklist);
                    standardWorklistTabPage.OnFilterTreeMouseDown -= new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                    standardWorklistTabPage.OnExportWorklist -= new ExportWorklistHandler(page_OnExportWorklist);
                    standardWorklistTabPage.OnImportWorklist -= new ImportWorklistHandler(page_OnImportWorklist);
                }

                if (userGroupVisible)
                {
                    userWorklistTabPage.RequestSaveNClose -= new EventHandler(TabPage_RequestSaveNClose);
                    userWorklistTabPage.OnNewButtonClicked -= new EventHandler(OnNewButtonClicked);
                    userWorklistTabPage.OnFilterTreeMouseDown -= new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                    userWorklistTabPage.OnDeleteWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(userWorklistTabPage_OnDeleteWorklist);
                    userWorklistTabPage.OnEditWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(userWorklistTabPage_OnEditWorklist);
                    userWorklistTabPage.OnCopyWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(userWorklistTabPage_OnCopyWorklist);
                    userWorklistTabPage.OnExportWorklist -= new ExportWorklistHandler(page_OnExportWorklist);
                    userWorklistTabPage.OnImportWorklist -= new ImportWorklistHandler(page_OnImportWorklist);
                }

                if (localCacheGroupVisible)
                {
                    localCacheWorklistTabPage.RequestSaveNClose -= new EventHandler(TabPage_RequestSaveNClose);
                    localCacheWorklistTabPage.OnNewButtonClicked -= new EventHandler(OnNewButtonClicked);
                    localCacheWorklistTabPage.OnFilterTreeMouseDown -= new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                    localCacheWorklistTabPage.OnDeleteWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(localCacheWorklistTabPage_OnDeleteWorklist);
                    localCacheWorklistTabPage.OnEditWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(localCacheWorklistTabPage_OnEditWorklist);
                    localCacheWorklistTabPage.OnCopyWorklist -= new StandardWorklistTabPage.ManipulateWorklistHandler(localCacheWorklistTabPage_OnCopyWorklist);

                }
                if (scheduledGroupVisible)
                {
                    scheduledWorklistTabPage.OnHolidayButtonClicked -= new EventHandler(scheduledWorklistTabPage_OnHolidayButtonClicked);
                    scheduledWorklistTabPage.OnNewButtonClicked -= new EventHandler(OnNewButtonClicked);
                    scheduledWorklistTabPage.OnFilterTreeMouseDown -= new GroupTree.TreeMouseDownHandler(OnFilterTreeMouseDown);
                }

                // Dispose these tab pages
                if (standardWorklistTabPage != null)
                    standardWorklistTabPage.Dispose();
                if (scheduledWorklistTabPage != null)
                    scheduledWorklistTabPage.Dispose();
                if (userWorklistTabPage != null)
                    userWorklistTabPage.Dispose();
                if (localCacheWorklistTabPage != null)
                    localCacheWorklistTabPage.Dispose();

                // Clearing the events drops references to subscribers so that they are not kept
                // alive by this form.
                workListsSelectedEvent = null;
                workListsTaggedEvent = null;
                workListsRemoveStudyEvent = null;
                CreateEditWorklistEvent = null;
                ScheduledHolidaysEvent = null;
                DeleteWorklistEvent = null;
                DeleteUserWorklistEvent = null;
                DuplicateWorklistEvent = null;
                LoadWorkListsBySecurityIDEvent = null;
                updateAvailableScheduledWorkLists = null;

            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Handles the KeyPress event of the WorkListContentSelectorView control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.KeyPressEventArgs"/> instance containing the event data.</param>
        private void  WorkListContentSelectorView_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // KeyPreview is set, so the form sees Escape and Return before the focused control.
            if ((int)(e.KeyChar) == (int)System.Windows.Forms.Keys.Escape)
            {
                this.cancelButton_Click(this, null);
            }
            // Return acts as OK only while the OK button is enabled.
            if ((int)(e.KeyChar) == (int)System.Windows.Forms.Keys.Return && okButton.Enabled)
            {
                this.okButton_Click(this, null);
            }
        }


        // INSTANCE EVENT HANDLERS

        /// <summary>Event handler for the "Cancel" button.</summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        /// <summary>Event handler for the "OK" button.</summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Set the wait cursor on the top level window
            if (TopLevelControl != null)
                TopLevelControl.Cursor = Cursors.WaitCursor;

            List<String> selected = new List<String>();

            // In tagging mode only the user tab's selection is reported, followed by the
            // remove-study notification.
            if (showOnlyTagWorkLists)
            {
                if (userWorklistTabPage != null)
                    selected = userWorklistTabPage.GetSelectedItems();

                // Fire the worklist selection event - signals the end of this modal dialog
                if (workListsTaggedEvent != null)
                    workListsTaggedEvent(this, selected);

                // Update list of remove study from selections IF the user had selected one or more worklists
                if (workListsRemoveStudyEvent != null)
                    workListsRemoveStudyEvent();
            }
            else
            {
                // Get the selected items from other panels, add to the list of items selected from Standard
                if (standardWorklistTabPage != null)
                    selected = standardWorklistTabPage.GetSelectedItems();

                if (userWorklistTabPage != null)
                    selected.AddRange(userWorklistTabPage.GetSelectedItems());
                if (localCacheWorklistTabPage != null)
                    selected.AddRange(localCacheWorklistTabPage.GetSelectedItems());
                 
                // Fire the worklist selection event - signals the end of this modal dialog
                if (workListsSelectedEvent != null)
                    workListsSelectedEvent(this, selected);
            }


            // Setting DialogResult closes the modal dialog after the subscribers have run.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>Event handler for the Workspace "Layout" event.</summary>
        private void WorkListContentSelectorView_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();

            tabControl.Location = new Point(5, 5);
            // The tab area fills the client area except a 5-pixel margin and a strip for the
            // buttons. For example, a 600-pixel-high client area with 23-pixel buttons gives a
            // 547-pixel tab control.
            tabControl.Size = new Size(ClientSize.Width - 10, ClientSize.Height - cancelButton.Height - 30);

            // Cancel sits at the right edge, 10 pixels below the tabs, and OK sits 5 pixels to its
            // left on the same row.
            cancelButton.Location = new Point(ClientSize.Width - cancelButton.Width - 10, tabControl.Bottom + 10);
            okButton.Location = new Point(cancelButton.Left - okButton.Width - 5, cancelButton.Top);
            // The hint is placed 5 pixels lower than the buttons, level with them visually.
            hintLabel.Location = new Point(tabControl.Left, tabControl.Bottom + 15);
            ResumeLayout();
        }

        /// <summary>
        /// Used to update the view with the correct branches when the user has selected another group.
        /// </summary>
        /// <param name="workListType">Specifies the current worklist type.</param>
        public void UpdateWorkListsToDisplay(WorkListTypes workListType)
        {
            ArrayList selectedLdapGroups = new ArrayList();

            // Template lists are filtered by the Standard tab's tree.
            if (workListType == WorkListTypes.StandardInterpretation || workListType == WorkListTypes.Template)
            {
                // Create list of the currently selected ldap groups
                if (standardWorklistTabPage != null)
                {
                    foreach (Crownwood.DotNetMagic.Controls.Node node in standardWorklistTabPage.FilterTree.Nodes)
                    {
                        BuildSelected(node, selectedLdapGroups);
                    }
                }
            }
            else 
                if (workListType == WorkListTypes.Scheduled)
                {
                    // Create list of the currently selected ldap groups
                    if (scheduledWorklistTabPage != null)
                    {
                        foreach (Crownwood.DotNetMagic.Controls.Node node in scheduledWorklistTabPage.FilterTree.Nodes)
                        {
                            BuildSelected(node, selectedLdapGroups);
                        }
                    }

                }
                else
                    if (workListType == WorkListTypes.User || workListType == WorkListTypes.ImpersonatedScheduled)
                    {
                        if (userWorklistTabPage != null)
                        {
                            // Create list of the currently selected ldap groups
                            foreach (Crownwood.DotNetMagic.Controls.Node node in userWorklistTabPage.FilterTree.Nodes)
                            {
                                BuildSelected(node, selectedLdapGroups);
                            }

                            // Add user's roles to the impersonated worklist query
                            if (LoginSessionManager.ImpersonationMode == ImpersonationModes.None)
                            {
                                selectedLdapGroups.Add(LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid);
                            }
                            else
                            {
                                selectedLdapGroups.Add(LoginSessionManager.ImpersonationGuid);
                            }
                        }
                    }
                    else
                        if (workListType == WorkListTypes.LocalCache)
                        {
                            // Create list of the currently selected ldap groups
                            if (localCacheWorklistTabPage != null)
                            {
                                foreach (Crownwood.DotNetMagic.Controls.Node node in localCacheWorklistTabPage.FilterTree.Nodes)
                                {
                                    BuildSelected(node, selectedLdapGroups);
                                }
                            }

                        }

                // The load request is raised even when the matching tab page does not exist. In
                // that case it carries an empty group list.
                if (LoadWorkListsBySecurityIDEvent != null)
                    LoadWorkListsBySecurityIDEvent(selectedLdapGroups, workListType);
        }

        /// <summary>
        /// Refreshes the view with the given work lists.
        /// </summary>
        /// <param name="standardWorkListsIn">The standard work lists.</param>
        /// <param name="scheduledWorkLists">The scheduled work lists.</param>
        /// <param name="userWorklists">The user work lists.</param>
        /// <param name="personalCycleWorkList">The personal cycle work list.</param>
        /// <param name="localCacheWorklists">The local cache work lists.</param>
        public void RefreshView(List<WorkListMetaData> standardWorkListsIn,
                                List<ScheduledWorkListMetaData> scheduledWorkLists,
                                List<WorkListMetaData> userWorklists,
                                WorkListMetaData personalCycleWorkList,
                                List<WorkListMetaData> localCacheWorklists)
        {
            try
            {
                // A null list or a missing tab leaves that tab's current items as they are.
                if (standardWorkListsIn != null && standardWorklistTabPage != null)
                {
                    standardWorklistTabPage.LibraryItems = standardWorkListsIn;
                    standardWorklistTabPage.PopulateLibraryItems();
                }

                if (localCacheWorklists != null && localCacheWorklistTabPage != null)
                {
                    localCacheWorklistTabPage.LibraryItems = localCacheWorklists;
                    localCacheWorklistTabPage.PopulateLibraryItems();
                }

                // Scheduled lists are not set on the page here. They are handed on together with
                // the currently checked groups, so the subscriber can pick the ones to show.
                if (scheduledWorkLists != null && scheduledWorklistTabPage != null)
                {
                    ArrayList selectedLdapGroups = new ArrayList();

                    // Create list of the currently selected ldap groups
                    foreach (Crownwood.DotNetMagic.Controls.Node node in scheduledWorklistTabPage.FilterTree.Nodes)
                    {
                        BuildSelected(node, selectedLdapGroups);
                    }

                    if (updateAvailableScheduledWorkLists != null)
                        updateAvailableScheduledWorkLists(scheduledWorkLists, selectedLdapGroups);
                }

                if (userWorklists != null && userWorklistTabPage != null)
                {
                    List<WorkListMetaData> userWorkListsList = userWorklists;
                    // The personal cycle list is appended to the list object passed in, and that
                    // object becomes the user tab's items.
                    if (personalCycleWorkList != null)
                        userWorkListsList.Add(personalCycleWorkList);
                    userWorklistTabPage.LibraryItems = userWorkListsList;

                    // The list of work lists that already contain the study is supplied only in
                    // tagging mode.
                    if (showOnlyTagWorkLists)
                        userWorklistTabPage.LibraryItemsContainSelectedStudy = userWorkListsContainSelectedStudy;

                    userWorklistTabPage.PopulateLibraryItems();
                }
            }
            catch (Exception x)
            {
                log.Error("RefreshView: Caught exception refreshing worklist library.", x);
            }
            finally
            {
                    // The wait cursor is always cleared, even when the refresh fails.
                    this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// build list of selected groups
        /// </summary>
        private void BuildSelected(Crownwood.DotNetMagic.Controls.Node node, ArrayList selected)
        {
            // Only checked nodes that carry an LdapRole with a non-empty RoleId contribute an ID.
            // Each ID is added once, even if several nodes share it.
            if (node.Checked)
            {
                LdapRole role = node.Tag as LdapRole;
                if (role != null)
                {
                    string securityID = role.RoleId;
                    if (!String.IsNullOrEmpty(securityID))
                    {
                        if (!selected.Contains(securityID))
                            selected.Add(securityID);
                    }
                }
            }

            // Children are visited even when the parent is unchecked, so a checked group under an
            // unchecked parent still counts.
            if (node.Nodes.Count > 0)
            {
                foreach (Crownwood.DotNetMagic.Controls.Node child in node.Nodes)
                {
                    BuildSelected(child, selected);
                }
            }
        }

        private void SelectAllNodes(Crownwood.DotNetMagic.Controls.NodeCollection nodes)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
            {
                node.Checked = true;
                if (node.Nodes.Count > 0)
                {
                    SelectAllNodes(node.Nodes);
                }
            }
        }

        /// <summary>
        /// Builds the list of selected user LDAP groups, starting with the node on the root
        /// of the tree.  The function recursively calls itself until all groups are accounted for.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        /// <param name="roleStack">The stack containing the objects to traverse.</param>
        /// <param name="currentStack">That stack that is being traversed.</param>
        /// <param name="setDefault">If true, give all nodes a checked value.  False, only the top
        /// node gets the value.</param>
        private void SelectDefaultNodes(Crownwood.DotNetMagic.Controls.NodeCollection nodes, Stack roleStack, Stack currentStack, bool setDefault)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
            {
                // currentStack holds the node texts from the root down to this node. It is pushed
                // before the comparison and popped after the children, so it always matches the
                // path of the node being visited.
                currentStack.Push(node.Text);
                // Every node on the way is compared, not only leaves, so the ancestors of the role
                // can be checked as well.
                CompareRoles(node, roleStack, currentStack, setDefault);

                // Look for more nodes to traverse
                if (node.Nodes.Count > 0)
                {
                    SelectDefaultNodes(node.Nodes, roleStack, currentStack, setDefault);
                }

                currentStack.Pop();
            }
        }

        /// <summary>
        /// Compares the roles.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="roleStack">The stack containing the objects to traverse.</param>
        /// <param name="currentStack">That stack that is being traversed.</param>
        /// <param name="setDefault">If true, give all nodes a checked value.  False, only the top
        /// node gets the value.</param>
        private void CompareRoles(Crownwood.DotNetMagic.Controls.Node node, Stack roleStack, Stack currentStack, bool setDefault)
        {
            // Make a copy of the individual stack for comparison and clearing
            Stack workingRoleStack = (Stack)roleStack.Clone();
            Stack workingCurrentStack = (Stack)currentStack.Clone();

            // Equalize stack sizes
            while (workingRoleStack.Count > currentStack.Count)
            {
                workingRoleStack.Pop();
            }

            // Do comparison only if the stacks are the same length
            if (workingRoleStack.Count == workingCurrentStack.Count)
            {
                // Compare from the deepest level upward. The first mismatch stops the loop and
                // leaves the node untouched. The node counts as matching only if every level
                // agrees.
                while (workingRoleStack.Count > 0)
                {
                    if ((workingRoleStack.Peek() as string) != (workingCurrentStack.Peek() as string))
                        break;

                    // Pop off one item off each stack for comparison on the next iteration
                    workingRoleStack.Pop();
                    workingCurrentStack.Pop();

                    // We have run out of roles in current user role branch
                    if (workingRoleStack.Count == 0)
                    {
                        // setDefault is true only when there are no sticky groups, so matching
                        // ancestors and the role node itself are checked only in that case. Sticky
                        // groups are applied afterwards by CheckGroups.
                        if (setDefault)
                        {
                            node.Checked = true;
                        }

                        // This is the select for the specific group the role is in
                        // We only want to do this if all calllers have been set - else we get 'late selection'
                        // of some node that is left in highlighted state.
                        if (roleStack.Count == currentStack.Count)
                        {
                            node.Select();
                            node.BackColor = GuiColors.GridSelectedBackColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check certain nodes in the list.  If the node has sub-nodes, check those too.
        /// </summary>
        /// <param name="nodes">The nodes.</param>
        private void CheckNodes(Crownwood.DotNetMagic.Controls.NodeCollection nodes, bool check)
        {
            foreach (Crownwood.DotNetMagic.Controls.Node node in nodes)
            {
                // The same state is applied to every descendant of these nodes.
                node.Checked = check;

                // Look for more nodes to traverse
                if (node.Nodes.Count > 0)
                {
                    CheckNodes(node.Nodes, check);
                }
            }
        }

        /// <summary>
        /// Set all nodes to checked or unchecked.
        /// </summary>
        private void OnFilterTreeMouseDown(object sender, GroupTreeMouseDownEventArgs args)
        {
            if (args.Node == null)
                return;
            
            // Don't do anything when there's no state change 
            // and the mouse was clicked with the left button
            // since in this mode the mouse can only send back 
            // a single click action which unselects a checkbox.
            if ((args.CheckChanged == false) &&
                (args.MouseArgs.Button == MouseButtons.Left))
            {
                return;
            }

            Cursor = Cursors.WaitCursor;

            // A right click toggles the clicked node and pushes the new state down to every
            // descendant. This is the "select all" that the hint label offers.
            if (args.MouseArgs.Button == MouseButtons.Right)
            {
                if (args.Node.Checked)
                    args.Node.Checked = false;
                else
                    args.Node.Checked = true;
             
                if (args.Node.Nodes.Count > 0)
                {
                    CheckNodes(args.Node.Nodes, args.Node.Checked);
                }
            }

            WorkListTypes workListType = WorkListTypes.StandardInterpretation;
            string whichTab = null;
         
            // The tab is identified by the string in the tree's Tag, which must equal the tab page
            // names tested below.
            if (sender is GroupTree)
            {
                whichTab = ((Control)sender).Tag as string;
            }

            // Create list of the currently selected ldap groups
            ArrayList selectedLdapGroups = new ArrayList();
            if (whichTab == "StandardWorklistTabPage")
            {
                workListType = WorkListTypes.StandardInterpretation;
                foreach (Crownwood.DotNetMagic.Controls.Node node in standardWorklistTabPage.FilterTree.Nodes)
                {
                    BuildSelected(node, selectedLdapGroups);
                }
            }
            else
                if (whichTab == "ScheduledWorklistTabPage")
                {

                    workListType = WorkListTypes.Scheduled;
                    foreach (Crownwood.DotNetMagic.Controls.Node node in scheduledWorklistTabPage.FilterTree.Nodes)
                    {
                        BuildSelected(node, selectedLdapGroups);
                    }
                }
                else
                    if (whichTab == "UserWorklistTabPage")
                    {
                        workListType = WorkListTypes.User;
                        foreach (Crownwood.DotNetMagic.Controls.Node node in userWorklistTabPage.FilterTree.Nodes)
                        {
                            BuildSelected(node, selectedLdapGroups);
                        }

                        // Add user's roles to the impersonated worklist query
                        if (LoginSessionManager.ImpersonationMode == ImpersonationModes.None)
                        {
                            selectedLdapGroups.Add(LoginSessionManager.GetDefaultSession().LoginResult.ProfileGuid);
                        }
                        else
                        {
                            selectedLdapGroups.Add(LoginSessionManager.ImpersonationGuid);
                        }
                    }
                    else
                        if (whichTab == "LocalCacheWorklistTabPage")
                        {
                            workListType = WorkListTypes.LocalCache;
                            foreach (Crownwood.DotNetMagic.Controls.Node node in localCacheWorklistTabPage.FilterTree.Nodes)
                            {
                                BuildSelected(node, selectedLdapGroups);                            
                            }
                        }

            // Reload first, then persist. The saved list overwrites the whole sticky entry for
            // that tab type, and it is read back by GetStickyLDAPGroups the next time the dialog
            // opens.
            if (LoadWorkListsBySecurityIDEvent != null)
                LoadWorkListsBySecurityIDEvent(selectedLdapGroups, workListType);

            // Save the array list of selected LDAP filters to preferences - only for the current theme
            // Clear out the sticky cache and write again
            if (workListType == WorkListTypes.StandardInterpretation)
            {
                UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedStandardWorkListGroups", selectedLdapGroups, false);
            }
            else
                if (workListType == WorkListTypes.Scheduled)
                {
                    UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedScheduledWorkListGroups", selectedLdapGroups, false);
                }
                else              
                    if (workListType == WorkListTypes.User)
                    {                      
                        UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedUserWorkListGroups", selectedLdapGroups, false);
                        
                    }
                    else
                        if (workListType == WorkListTypes.LocalCache)
                        {
                            UserPreferences.Set("zenlaDex-PreferencesImpaxListAreaSticky", "SelectedLocalCacheWorkListGroups", selectedLdapGroups, false);
                        }

        }

        /// <summary>
        /// Gets the type of the selected node of specified worklist.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public string GetSelectedTreeNode(WorkListTypes type)
        {
            // Null means no tab, no tree, no selected node, or a node without an LdapRole. Types
            // other than these three always give null.
            string selectedTreeNode = null;

            switch (type)
            {
                case WorkListTypes.StandardInterpretation:
                    if ((standardWorklistTabPage != null) &&
                        (standardWorklistTabPage.FilterTree != null) &&
                        (standardWorklistTabPage.FilterTree.SelectedNode != null))
                    {
                        LdapRole selectedNode = standardWorklistTabPage.FilterTree.SelectedNode.Tag as LdapRole;
                        if (selectedNode != null)
                        {
                            selectedTreeNode = selectedNode.RoleId;
                        }
                    }
                    break;
                    
                case WorkListTypes.Scheduled:
                    if ((scheduledWorklistTabPage != null) &&
                        (scheduledWorklistTabPage.FilterTree != null) &&
                        (scheduledWorklistTabPage.FilterTree.SelectedNode != null))
                    {
                        LdapRole selectedNode = scheduledWorklistTabPage.FilterTree.SelectedNode.Tag as LdapRole;
                        if (selectedNode != null)
                        {
                            selectedTreeNode = selectedNode.RoleId;
                        }
                    }
                    break;
                    
                case WorkListTypes.User:
                    if ((userWorklistTabPage != null) &&
                        (userWorklistTabPage.FilterTree != null) &&
                        (userWorklistTabPage.FilterTree.SelectedNode != null))
                    {
                        LdapRole selectedNode = userWorklistTabPage.FilterTree.SelectedNode.Tag as LdapRole;
                        if (selectedNode != null)
                        {
                            selectedTreeNode = selectedNode.RoleId;
                        }
                    }
                    break;
            }
            return selectedTreeNode;
        }

        #region Properties
        /// <summary>
        /// Gets the selected tab name.
        /// </summary>
        /// <value>The name of the selected tab.</value>
        public string SelectedTabName
        {
            get 
            {
                // Null is returned when no tab is selected.
                if (tabControl != null)
                {
                    if (tabControl.SelectedTab != null)
                    {
                        return tabControl.SelectedTab.Name;
                    }
                }
                return null;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating whether [standard group visible].
        /// </summary>
        /// <value><c>true</c> if [standard group visible]; otherwise, <c>false</c>.</value>
        public bool StandardGroupVisible
        {
            get
            {
                return this.standardGroupVisible;
            }
            set
            {
                this.standardGroupVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [user group visible].
        /// </summary>
        /// <value><c>true</c> if [user group visible]; otherwise, <c>false</c>.</value>
        public bool UserGroupVisible
        {
            get
            {
                return this.userGroupVisible;
            }
            set
            {
                this.userGroupVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [Local Cache group visible].
        /// </summary>
        /// <value><c>true</c> if [local cache group visible]; otherwise, <c>false</c>.</value>
        public bool LocalCacheGroupVisible
        {
            get
            {
                return this.localCacheGroupVisible;
            }
            set
            {
                this.localCacheGroupVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [scheduled group visible].
        /// </summary>
        /// <value><c>true</c> if [scheduled group visible]; otherwise, <c>false</c>.</value>
        public bool ScheduledGroupVisible
        {
            get
            {
                return this.scheduledGroupVisible;
            }
            set
            {
                this.scheduledGroupVisible = value;
            }
        }

        /// <summary>
        /// Gets or sets the LDAPTree property.
        /// </summary>
        /// <value>The LDAPTree.</value>
        public string LDAPTree { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [show only tag work lists].
        /// </summary>
        /// <value><c>true</c> if [show only tag work lists]; otherwise, <c>false</c>.</value>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", MessageId = "Tag")]
        public bool ShowOnlyTagWorkLists
        {
            set { showOnlyTagWorkLists = value; }
            get { return showOnlyTagWorkLists; }
        }


        /// <summary>
        /// Gets or sets the standard work lists.
        /// </summary>
        /// <value>The standard work lists.</value>
        public List<WorkListMetaData> StandardWorkLists 
        {
            set { standardWorkLists = value; }
            get { return standardWorkLists; }
        }

        /// <summary>
        /// Gets or sets the available work lists.
        /// </summary>
        /// <value>The available work lists.</value>
        public List<WorkListMetaData> AvailableWorkLists 
        {
            set { availableWorkLists = value; }
            get { return availableWorkLists; }
        }

        /// <summary>
        /// Gets or sets the user work lists.
        /// </summary>
        /// <value>The user work lists.</value>
        public List<WorkListMetaData> UserWorkLists 
        {
            set { userWorkLists = value; }
            get { return userWorkLists; }
        }

        /// <summary>
        /// Gets or sets the local cache work lists.
        /// </summary>
        public List<WorkListMetaData> LocalCacheWorkLists 
        {
            set { localCacheWorkLists = value; }
            get { return localCacheWorkLists; }
        }

        /// <summary>
        /// Gets or sets the user work lists contain selected study.
        /// </summary>
        /// <value>The user work lists contain selected study.</value>
        public List<WorkListMetaData> UserWorkListsContainSelectedStudy 
        {
            set { userWorkListsContainSelectedStudy = value; }
            get { return userWorkListsContainSelectedStudy; }
        }

        /// <summary>
        /// Gets or sets the local cache work lists contain selected study.
        /// </summary>
        /// <value>The local cache work lists contain selected study.</value>
        public List<WorkListMetaData> LocalCacheWorkListsContainSelectedStudy 
        {
            set { localCacheWorkListsContainSelectedStudy = value; }
            get { return localCacheWorkListsContainSelectedStudy; }
        }

        /// <summary>
        /// Gets or sets the personal cycle work lists.
        /// </summary>
        /// <value>The personal cycle work lists.</value>
        public WorkListMetaData PersonalCycleWorkListContainsSelectedStudy { get; set; }


        /// <summary>
        /// Gets or sets the selected standard work list groups.
        /// </summary>
        /// <value>The selected standard work list groups.</value>
        public ArrayList SelectedStandardWorkListGroups 
        { 
            set { selectedStandardWorkListGroups = value; }
            get { return selectedStandardWorkListGroups; }
        }

        /// <summary>
        /// Gets or sets the selected scheduled work list groups.
        /// </summary>
        /// <value>The selected scheduled work list groups.</value>
        public ArrayList SelectedScheduledWorkListGroups 
        {
            set { selectedScheduledWorkListGroups = value; }
            get { return selectedScheduledWorkListGroups; }
        }

        /// <summary>
        /// Gets or sets the selected user work list groups.
        /// </summary>
        /// <value>The selected user work list groups.</value>
        public ArrayList SelectedUserWorkListGroups 
        {
            set { selectedUserWorkListGroups = value; }
            get { return selectedUserWorkListGroups; }
        }

        /// <summary>
        /// Gets or sets the selected local cache work list groups.
        /// </summary>
        /// <value>The selected local cache work list groups.</value>
        public ArrayList SelectedLocalCacheWorkListGroups 
        {
            set { selectedLocalCacheWorkListGroups = value; }
            get { return selectedLocalCacheWorkListGroups; }

        }

        /// <summary>
        /// Gets the Scheduled work list GroupTree.
        /// </summary>
        public GroupTree ScheduledWorklistGroupTree
        {
            get
            {
                // Null is returned when the scheduled tab was not built.
                if (scheduledWorklistTabPage != null)
                {
                    return scheduledWorklistTabPage.FilterTree;
                }
                return null;
            }
        }

        #endregion Properties
    }
}
