using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.Framework;


using LR = ZenlaDex.LanguageResources.LR;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for BaseConfigDetailsTabView.
    /// </summary>
    public class BaseConfigDetailsTabView : BaseComponentView
    {
        /// <summary>
        /// Tag for tabs that pass every criteria filter. SetTabPageVisibility also writes it, so it
        /// works as the marker for a visible tab.
        /// </summary>
        public const string AlwaysShow = "AlwaysShow";
        /// <summary>
        /// Stored as the current criteria after a list filter. The single-string filter therefore
        /// always rebuilds after a list filter, unless a caller passes this same string.
        /// </summary>
        public const string MultipleCriteria = "MultipleCriterias";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private readonly System.ComponentModel.Container components;

        /// <summary>
        /// Built in code rather than by the designer, and added to Controls in the constructor.
        /// </summary>
        private Crownwood.Magic.Controls.TabControl tabControl;
        private Crownwood.Magic.Controls.TabPage currentTabPage  ;
        /// <summary>
        /// Looks pages up by name. It holds the same pages as tabPageList.
        /// </summary>
        private Hashtable tabPageHashtable; // keeps track of name/TabPage mapping
        /// <summary>
        /// Holds every page ever added, in the order added. The filters rebuild the visible tabs
        /// from this list, so hidden pages are kept here.
        /// </summary>
        private ArrayList tabPageList;      // keeps track of the TabPages as they are added

        private static readonly log4net.ILog log
            = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.BaseConfigDetailsTabView");

        /// <summary>
        /// Filled in by derived views. InitializeTabContents and SelectInvalidTab walk it without a
        /// null check.
        /// </summary>
        protected DetailsPageViewTabEntry[] pageViewTabEntries;


        protected Crownwood.Magic.Controls.TabPage CurrentTabPage
        {
            get { return currentTabPage; }
        }

        /// <summary>
        /// Every page added, whether the filters show it in the tab control or not.
        /// </summary>
        public ICollection AllTabPages
        {
            get { return tabPageList; }
        }

        public string CurrentTabPageName
        {
            get
            {
                if (currentTabPage == null)
                {
                    // An empty string stands for no current page, the same as SelectedTabName.
                    return "";
                }
                else
                {
                    return currentTabPage.Name;
                }
            }
        }

        /// <summary>
        /// Sets how tabs shall behave when there's only one tab present.
        /// </summary>
        public bool TabModeShowAlways
        {
            set
            {
                if (value)
                {
                    // Shows the tab strip even when only one page is present.
                    tabControl.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
                }
                else
                {
                    tabControl.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.HideUsingLogic;
                }
            }
        }

        /// <summary>
        /// The two fields let ShowTabs skip rebuilding when asked for the same criteria twice in a
        /// row.
        /// </summary>
        private string currentCriteria = "";
        private string previousCriteria = "";
        private bool tabPagesAdded = false;


        /// <summary>
        /// Constructor.
        /// </summary>
        public BaseConfigDetailsTabView()
        {
            InitializeComponent();


            // tabControl
            tabControl = new Crownwood.Magic.Controls.TabControl();
            tabControl.Name = "tabControlGeneralArea";
            tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // A padding of 200 on every side.
            tabControl.DockPadding.All = 200;
            tabControl.Multiline = true;
            tabControl.SelectedIndex = 0;
            tabControl.InsetBorderPagesOnly = true;
            tabControl.PositionTop = true;
            tabControl.Style = Crownwood.Magic.Common.VisualStyle.Plain;
            tabControl.InsetPlain = false;
            tabControl.BackColor = GuiColors.TextareaBackground;
            tabControl.ForeColor = GuiColors.TextareaText;
            tabControl.TextColor = GuiColors.TextareaTextTitle;
            tabControl.TextInactiveColor = GuiColors.TextareaTextTitle;
            tabControl.Font = GuiFonts.NormalRegular(this);
            tabControl.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            tabControl.HotTextColor = Color.Empty;
            tabControl.BoldSelectedPage = true;
            tabControl.Click += new System.EventHandler(tabControl_Click);
            Controls.Add(tabControl);
        }


        /// <summary>
        /// The name and page tables are created here, not in the constructor. AddTabPage,
        /// GetTabPage and the filters all need Initialize to have run first.
        /// </summary>
        public override bool Initialize()
        {
            if (!base.Initialize())
            {
                log.Error("Initialize: call to base.Initalize() failed");
                return false;
            }

            tabPageHashtable = new Hashtable();
            tabPageList = new ArrayList();

            return true;
        }


        /// <summary>
        /// Initializes/bootstraps the UI inside tabs.
        /// </summary>
        /// <returns></returns>
        public bool InitializeTabContents()
        {
            // Needs every named tab to be added first. A missing name gives a null Parent, so the
            // page view ends up with no parent. The first failing page stops the loop, and later
            // pages stay uninitialized.
            foreach (DetailsPageViewTabEntry viewTabEntry in pageViewTabEntries)
            {
                if (!viewTabEntry.PageView.Initialize())
                {
                    log.Error("InitializeTabContents: " + viewTabEntry.TabName + " initialization failed");
                    return false;
                }

                viewTabEntry.PageView.Parent = GetTabPage(viewTabEntry.TabName);
            }

            return true;
        }


        public override void ShutDown()
        {
            // Any exception during teardown goes to the shared shutdown handler instead of
            // reaching the caller.
            try
            {
                if (pageViewTabEntries != null)
                {
                    for (int i = 0; i < pageViewTabEntries.Length; i++)
                    {
						if((pageViewTabEntries[i] != null) && (pageViewTabEntries[i].PageView != null))
                        {
                            pageViewTabEntries[i].PageView.ShutDown();
                        }
                    }
                    // Set to null after the page views are shut down, so a second ShutDown skips
                    // them.
                    this.pageViewTabEntries = null;
                }

                if (tabPageList != null)
                {
                    // Pages hidden by the filters are not in tabControl.TabPages, so they are
                    // disposed here from the full list.
                    foreach (Crownwood.Magic.Controls.TabPage tabPage in tabPageList)
                    {
                        tabPage.Dispose();
                    }
                }


                if (tabControl != null)
                {
                    // Removing works because delegates that wrap the same method on the same
                    // target compare equal.
                    tabControl.Click -= new System.EventHandler(tabControl_Click);
                    if (tabControl.TabPages != null)
                    {
						// Cleared before the control is disposed, so it does not hold pages that
						// were already disposed.
						tabControl.TabPages.Clear();
                    }

					tabControl.Dispose();
                }

                if (this.tabPageHashtable != null)
                {
                    this.tabPageHashtable.Clear();
                }
                if (this.tabPageList != null)
                {
                    this.tabPageList.Clear();
                }

                this.tabControl = null;
                this.tabPageHashtable = null;
                this.tabPageList = null;

                base.ShutDown();
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }


        /// <summary>
        /// Selects the first invalid tab.
        /// </summary>
        public void SelectInvalidTab()
        {
            // Only pages listed in pageViewTabEntries are checked. A page can be selected even
            // when the filter is hiding it, and then SelectTab leaves the selection unchanged.
            foreach (DetailsPageViewTabEntry viewTabEntry in this.pageViewTabEntries)
            {
                if (!viewTabEntry.PageView.IsValid())
                {
                    this.SelectTab(viewTabEntry.TabName);
                    break;
                }
            }
        }


        /// <summary>
        /// Adds a TabPage to the parent tabControl, with the given name and caption.
        /// TabPages are identified by name.
        /// </summary>
        /// <param name="tabPageName"></param>
        /// <param name="caption"></param>
        /// <returns></returns>
        public bool AddTabPage(string tabPageName, string caption)
        {
            // Pages added this way pass every criteria filter.
            return AddTabPageCommon(tabPageName, caption, AlwaysShow);
        }

        /// <summary>
        /// Adds a TabPage to the parent tabControl, with the given name and caption.
        /// TabPages are identified by name.
        /// </summary>
        /// <param name="tabPageName"></param>
        /// <param name="caption"></param>
        /// <param name="tabPageTag"></param>
        /// <returns></returns>
        public bool AddTabPage(string tabPageName, string caption, string tabPageTag)
        {
            return AddTabPageCommon(tabPageName, caption, tabPageTag);
        }


        /// <summary>
        /// Enables/disables a TabPage, identified by name.
        /// </summary>
        /// <param name="tabPageName"></param>
        /// <param name="enabled"></param>
        public void EnableTab(string tabPageName, bool enabled)
        {
            // An unknown name is ignored.
            Crownwood.Magic.Controls.TabPage tabPage = (Crownwood.Magic.Controls.TabPage) tabPageHashtable[tabPageName];
            if (tabPage != null)
            {
                tabPage.Enabled = enabled;
            }
        }


        /// <summary>
        /// Controls the visibility of a TabPage.
        /// </summary>
        /// <param name="tabPageName"></param>
        /// <param name="visible"></param>
        public void SetTabPageVisibility(string tabPageName, bool visible)
        {
            Crownwood.Magic.Controls.TabPage tabPage = (Crownwood.Magic.Controls.TabPage) tabPageHashtable[tabPageName];

            if (tabPage != null)
            {
                if (visible)
                {
                    // Showing a page changes its Tag to AlwaysShow, and hiding it clears the Tag.
                    // Either way its original criteria is lost, and a hidden page is left out of
                    // every later filter rebuild.
                    tabPage.Tag = AlwaysShow;
                    tabPage.Show();
                }
                else
                {
                    tabPage.Tag = "";
                    tabPage.Hide();
                }
            }
        }


        /// <summary>
        /// Gets a TabPage given a name.  Handles errors.
        /// </summary>
        /// <param name="tabPageName"></param>
        /// <returns></returns>
        public Crownwood.Magic.Controls.TabPage GetTabPage(string tabPageName)
        {
            // Returns null for an unknown name. Every caller checks for null except
            // InitializeTabContents.
            bool containsTab = tabPageHashtable.ContainsKey(tabPageName);
            if (containsTab)
            {
                Crownwood.Magic.Controls.TabPage tabPage = (Crownwood.Magic.Controls.TabPage) tabPageHashtable[tabPageName];
                return tabPage;
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Selects/switches to the given TabPage.
        /// </summary>
        /// <param name="tabPageName"></param>
        public void SelectTab(string tabPageName)
        {
            Crownwood.Magic.Controls.TabPage tabPage = GetTabPage(tabPageName);

            if (tabPage != null)
            {
                // Selecting from code raises no selection event here, so currentTabPage is updated
                // and the hook is called by hand.
                tabControl.SelectedTab = tabPage;

                if (tabControl.SelectedTab != null)
                {
                    // if the selected page is not already the "current page"
                    // (meaning no selection event has been raised), change the "current page"
                    // variable and raise the selection event ourselves.
                    // (e.g. when selecting a tab programmatically, no event occurs)

                    currentTabPage = tabControl.SelectedTab;
                    OnTabPageSelectedChanged(tabControl.SelectedTab.Name);
                }
            }
        }


        public string SelectedTabName
        {
            get
            {
                string tabName = "";
                if (currentTabPage != null)
                {
                    tabName = currentTabPage.Name;
                }
                return tabName;
            }
        }


        /// <summary>
        /// Forcibly commits unsaved changes from controls bound to a DataSource
        /// (in this/all relevant object's tree), that can be accepted
        /// (according to on-line help).
        /// </summary>
        public virtual void EndCurrentEdit()
        {  // to be overridden
            // Only page views that are direct children of the visible tabs are reached. Tabs the
            // filter has removed are skipped.
            foreach (Crownwood.Magic.Controls.TabPage tabPage in tabControl.TabPages)
            {
                // For each control contained on the tab page
                foreach (Control aControl in tabPage.Controls)
                {
                    // if the control is a BaseConfigDetailsPageView...
                    if (aControl is BaseConfigDetailsPageView)
                    {
                        BaseConfigDetailsPageView aBaseConfigDetailsPageView = (BaseConfigDetailsPageView) aControl;

                        // ... forcibly commit.
                        aBaseConfigDetailsPageView.EndCurrentEdit();
                    }
                }
            }
        }


        /// <summary>
        /// Resets error providers.
        /// </summary>
        public virtual void ResetErrorProviders()
        {  // to be overridden
            foreach (Crownwood.Magic.Controls.TabPage tabPage in tabControl.TabPages)
            {
                // For each control contained on the tab page
                foreach (Control aControl in tabPage.Controls)
                {
                    // if the control is a BaseConfigDetailsPageView...
                    if (aControl is BaseConfigDetailsPageView)
                    {
                        BaseConfigDetailsPageView aBaseConfigDetailsPageView = (BaseConfigDetailsPageView) aControl;

                        // ... reset error provider.
                        aBaseConfigDetailsPageView.ResetErrorProviders();
                    }
                }
            }
        }


        /// <summary>
        /// Checks whether or not all of the BaseConfigDetailsPageViews on the tab pages
        /// are valid.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsValid()
        {  // to be overridden
            // Returns false at the first invalid page and skips the pages after it. Hidden tabs
            // are not checked.
            foreach (Crownwood.Magic.Controls.TabPage tabPage in tabControl.TabPages)
            {
                // For each control contained on the tab page
                foreach (Control aControl in tabPage.Controls)
                {
                    // if the control is a BaseConfigDetailsPageView...
                    if (aControl is BaseConfigDetailsPageView)
                    {
                        BaseConfigDetailsPageView aBaseConfigDetailsPageView = (BaseConfigDetailsPageView) aControl;

                        // Perform an explicit validation of the underlying data.
                        if (!aBaseConfigDetailsPageView.IsValid())
                        {
                            // If the underlying data is invalid, return false, e.g., stop
                            // validation the entire data set on this BaseConfigDetailsTabView.
                            return false;
                        }
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Shows all of the TabPages on the parent TabControl that match the given
        /// criteria (string).
        /// </summary>
        /// <param name="criteria">Criteria string.  Pass in BaseConfigDetailsTabView.AlwaysShow to show all TabPages.</param>
        /// <returns>TRUE iff the ShowTabs is successful</returns>
        public bool ShowTabs(string criteria)
        {
            return ShowTabsCommon(criteria);
        }

        public bool ShowTabs(ArrayList criteria)
        {
            return ShowTabsCommon(criteria);
        }

        public bool ShowTabs()
        {
            return ShowTabsCommon(AlwaysShow);
        }

        public void SetTabIndex(int tabIndex)
        {
            // Changes the selection without updating currentTabPage or calling
            // OnTabPageSelectedChanged.
            tabControl.SelectedIndex = tabIndex;
        }

        /// <summary>
        /// Called when the selection of an individual TabPage changes.
        /// </summary>
        /// <param name="tabPageName"></param>
        protected virtual void OnTabPageSelectedChanged(string tabPageName)
        {
            // to be overridden
        }

        /// <summary>
        /// Shows all of the TabPages on the parent TabControl that match the given
        /// criterium.
        /// </summary>
        /// <param name="criteria">AlwaysShow to show all TabPages.</param>
        /// <returns>True if successful.</returns>
        private bool ShowTabsCommon(string criteria)
        {
            // The criteria is recorded before the check, so a repeated call stores the same value
            // in both fields.
            previousCriteria = currentCriteria;
            currentCriteria = criteria;

            // Map the user's selection onto the view implications and update the view.
            if ((currentCriteria == previousCriteria) && !tabPagesAdded)
            {
                return true;
            }
            tabPagesAdded = false;

            // Remove all of the existing TabPages from the parent TabControl
            tabControl.TabPages.Clear();

            // Add the appropriate TabPages back to the parent TabControl
            System.Collections.IEnumerator enumerator = tabPageList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Crownwood.Magic.Controls.TabPage tabPage = (Crownwood.Magic.Controls.TabPage) enumerator.Current;

                if (tabPage != null)
                {
                    string tag = (string) tabPage.Tag;

                    // Pages with a null or empty Tag are never put back. That is the state
                    // SetTabPageVisibility leaves behind when it hides a page.
                    if (!string.IsNullOrEmpty(tag))
                    {
                        if ((tag == AlwaysShow) || (tag == criteria))
                        {
                            // Inserting at the end keeps the visible tabs in the order they were
                            // added.
                            tabControl.TabPages.Insert(tabControl.TabPages.Count, tabPage);
                        }
                    }
                }
            }

            // Set the current TabPage to the one indicated during the algorithm run
            if ((currentTabPage != null) && tabControl.TabPages.Contains(currentTabPage))
            {
                tabControl.SelectedTab = currentTabPage;
            }


            // The hook runs after every rebuild, even when the page did not change.
            if (tabControl.SelectedTab != null)
            {
                // if the selected page is not already the "current page"
                // (meaning no selection event has been raised), change the "current page"
                // variable and raise the selection event ourselves.
                // (e.g. when selecting a tab programmatically, no event occurs)

                currentTabPage = tabControl.SelectedTab;
                OnTabPageSelectedChanged(tabControl.SelectedTab.Name);
            }

            return true;
        }


        /// <summary>
        /// Shows all of the TabPages on the parent TabControl that match the given
        /// criterium.
        /// </summary>
        /// <param name="criteria">AlwaysShow to show all TabPages.</param>
        /// <returns>True if successful.</returns>
        private bool ShowTabsCommon(ArrayList criteria)
        {
            // Unlike the single-string filter, this overload always rebuilds and never calls
            // OnTabPageSelectedChanged.
            previousCriteria = currentCriteria;
            currentCriteria = MultipleCriteria;

            // Remove all of the existing TabPages from the parent TabControl
            tabControl.TabPages.Clear();

            // Add the appropriate TabPages back to the parent TabControl
            System.Collections.IEnumerator enumerator = tabPageList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Crownwood.Magic.Controls.TabPage tabPage = (Crownwood.Magic.Controls.TabPage) enumerator.Current;

                if (tabPage != null)
                {
                    string tag = (string) tabPage.Tag;

                    if (!string.IsNullOrEmpty(tag))
                    {
                        // With an empty list even AlwaysShow pages are left out, because this loop
                        // is the only place that tests the tag.
                        for (int index = 0; index < criteria.Count; index++)
                        {
                            if ((tag == AlwaysShow) || (tag == criteria[index] as string))
                            {
                                tabControl.TabPages.Insert(tabControl.TabPages.Count, tabPage);
                                // The break stops a page being inserted twice when more than one
                                // criteria matches it.
                                break;
                            }
                        }
                    }
                }
            }

            // Set the current TabPage to the one indicated during the algorithm run
            if ((currentTabPage != null) && tabControl.TabPages.Contains(currentTabPage))
            {
                tabControl.SelectedTab = currentTabPage;
            }

            return true;
        }

        /// <summary>
        /// Adds a TabPage to the parent tabControl, with the given name.
        /// The name may not already exist on the parent tabcontrol.
        /// The tabPageTag, passed in as a string, is stored in the Tag property of the tabPage.
        /// </summary>
        /// <param name="tabPageName">TabPage name.</param>
        /// <param name="caption">TabPage caption.</param>
        /// <param name="tabPageTag">Criteria under which the TabPage is shown.</param>
        /// <returns></returns>
        private bool AddTabPageCommon(string tabPageName, string caption, string tabPageTag)
        {
            // A duplicate name is rejected with false, and the page that exists already is kept.
            bool containsTab = tabPageHashtable.ContainsKey(tabPageName);

            if (containsTab)
            {
                return false;
            }

            Crownwood.Magic.Controls.TabPage newTabPage = new Crownwood.Magic.Controls.TabPage();
            newTabPage.Name = tabPageName;
            newTabPage.Title = caption;
            newTabPage.BackColor = GuiColors.TextareaBackground;
            newTabPage.ForeColor = GuiColors.TextareaText;
            newTabPage.Font = GuiFonts.NormalRegular(this);
            // The page is stored but not shown. It only appears after the next ShowTabs call puts
            // it in the tab control.
            newTabPage.Tag = tabPageTag;

            tabPageHashtable.Add(tabPageName, newTabPage);
            tabPageList.Add(newTabPage);
            tabPagesAdded = true;

            return true;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Name = "BaseConfigDetailsTabView";
            this.Size = new System.Drawing.Size(192, 184);
        }

        /// <summary>
        /// Handles the Click event generated by the tabControl.
        /// This is NOT the same as the TabPageSelectedChanged event.
        /// 
        /// Takes the tabControl's SelectedTab as the current TabPage
        /// and raises the TabPageSelectedChanged event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tabControl_Click(object sender, EventArgs e)
        {
            // Any click on the control, even on the tab that is already selected, calls the hook
            // again.
            if (tabControl.SelectedTab != null)
            {
                // if the selected page is not already the "current page"
                // (meaning no selection event has been raised), change the "current page"
                // variable and raise the selection event ourselves.
                // (e.g. when selecting a tab programmatically, no event occurs)
                currentTabPage = tabControl.SelectedTab;
                OnTabPageSelectedChanged(tabControl.SelectedTab.Name);
            }
        }


        /// <summary>
        /// Exposes the same control that ShutDown sets to null. Callers get null after ShutDown.
        /// </summary>
        protected Crownwood.Magic.Controls.TabControl tabController
        {
            get { return this.tabControl;}
        }
    }
}
