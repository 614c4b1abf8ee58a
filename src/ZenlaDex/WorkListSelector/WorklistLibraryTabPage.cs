/*
 * Base tab page that puts a New button at the top right above a main panel. The panel holds a
 * fill-docked dock panel and, only when the user may edit views, a left-docked filter tree and
 * splitter. Clicks on the New button and mouse-downs on the filter tree are raised again as this
 * page's own events, which derived pages and their owners subscribe to. The layout handler keeps
 * the button in place and gives the main panel the rest of the client area. IsAuthorizedForNew
 * picks a permission by the concrete page type.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.Magic.Common;
using Crownwood.Magic.Controls;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Data;
using ZenlaDex.Framework;
using ZenlaDex.ScheduledWorklistHolidays;
using ZenlaDex.WorkList;

namespace ZenlaDex.WorkListSelector
{
	/// <summary>
	/// Worklist management pane for UserWorklistTabPage, LocalCacheWorklistTabPage, StandardWorklistTabPage and ScheduledWorklistTabPage
	/// </summary>
	public abstract class WorklistLibraryTabPage : Crownwood.Magic.Controls.TabPage
	{		
        #region Construction and Finalization

		/// <summary>
		/// Default Constructor
		/// </summary>
		protected WorklistLibraryTabPage()
		{
			this.newButton = new Button();
			this.newButton.Text = LR.GetString("LR_NEW");
			this.newButton.ForeColor = GuiColors.ButtonForeColor;
			this.newButton.BackColor = GuiColors.ButtonBackColor;
			this.newButton.Click += new EventHandler(this.newButton_Click);
			GuiUtilities.SizeButton(this, this.newButton);
			Controls.Add (this.newButton);
			
			this.filterTree = new GroupTree();	
			this.filterTree.Name = "filterTree";
			// The tree starts hidden, and its Visible value is later the only test for whether the
			// splitter is created and whether either control is added to the main panel.
			this.filterTree.Visible = false;
			if (LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.EDIT_VIEWS"))
			{
				this.filterTree.Width = 250;
				this.filterTree.BackColor = GuiColors.PopupDialogBackColor;
				this.filterTree.ForeColor = GuiColors.LabelForeColor;				
				this.filterTree.OnTreeMouseDown += new GroupTree.TreeMouseDownHandler(filterTree_OnTreeMouseDown);
                this.filterTree.Dock = DockStyle.Left;
				this.filterTree.Visible = true;	
			}
			this.mainPanel = new Panel();
			this.mainPanel.Name = "mainPanel";
			this.Controls.Add(this.mainPanel);
			this.dockPanel = new Panel();
			this.dockPanel.Dock = DockStyle.Fill;
            this.dockPanel.Name = "dockPanel";
			// Without the edit-views permission no splitter is created, so the splitter field
			// stays null for derived code.
			if (this.filterTree.Visible)
			{
				this.splitter = new Splitter();
                this.splitter.Name = "splitter";
				this.splitter.Dock = DockStyle.Left;
				this.splitter.SplitterMoved += new SplitterEventHandler(splitter_SplitterMoved);
			}
			// WinForms docks the controls added last first, so the filter tree takes the far left,
			// the splitter sits to its right and the dock panel fills what remains.
			this.mainPanel.Controls.Add(this.dockPanel);
			if (this.filterTree.Visible)
			{
				this.mainPanel.Controls.Add(this.splitter);
				this.mainPanel.Controls.Add(this.filterTree);
			}
			Layout += new LayoutEventHandler(this.WorklistLibraryTabPage_Layout);
		}

		/// <summary>
		/// Empty hook that derived pages override to react when the user drags the splitter.
		/// </summary>
		protected virtual void splitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
		}

		#endregion

        #region Public Methods and Properties

        /// <summary>
		/// Occurs when the New button is clicked.
		/// </summary>
		public event EventHandler OnNewButtonClicked;

		/// <summary>
		/// Add event handler for binding with TreeMouseDown event
		/// of derived classes
		/// </summary>
		public event GroupTree.TreeMouseDownHandler OnFilterTreeMouseDown;
		
		public GroupTree FilterTree 
		{
			get { return this.filterTree; }
			// The setter only replaces the field; the old tree stays in the main panel and the new
			// one gets no mouse-down handler.
			set { this.filterTree = value; }
		}

        #endregion

		#region Protected methods

		private void filterTree_OnTreeMouseDown(object sender, GroupTreeMouseDownEventArgs args)
		{
			if (this.OnFilterTreeMouseDown != null)
			{
				// The filter tree is passed as the sender in place of the original sender.
				this.OnFilterTreeMouseDown(this.filterTree, args);
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				if (this.filterTree != null)
				{
					this.filterTree.Dispose();
					// The field is cleared so that later calls see null.
					this.filterTree = null;
				}
			}
		}

		#endregion

		#region Handling of events

		private void newButton_Click(object sender, EventArgs e)
		{
			this.FireNewButtonClickedEvent(sender, e);
		}
		
		internal void FireNewButtonClickedEvent(object sender, System.EventArgs e)
		{
			if (this.OnNewButtonClicked != null)
			{
				// Subscribers receive this page as the sender, not the button.
				this.OnNewButtonClicked(this, e);
			}
		}

		#endregion

		#region Private and protected methods
		
		internal bool IsAuthorizedForNew
		{
			get
			{
				// Any page type not checked below is never authorized.
				bool isAuthorized = false;

				if (this is UserWorklistTabPage)
				{
					isAuthorized = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.PERSONAL");
				}
				else if (this is LocalCacheWorklistTabPage)
				{
					isAuthorized = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.LOCAL_CACHE");					
				}
				else if (this is ScheduledWorklistTabPage)
				{
					isAuthorized = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.SCHEDULE.CREATE");
				}
				else if (this is StandardWorklistTabPage)
				{
					isAuthorized = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.WORKLISTS.STANDARD.CREATE");
				}
				return isAuthorized;
			}
		}

		#region ArrangeControls
		/// <summary>
		/// Arrange the position of controls for the current page.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The event.</param>
		private void WorklistLibraryTabPage_Layout(object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();

			// The right edge sits 5 pixels inside the client area; with a client width of 600 and
			// a button width of 75, the button sits at x = 520.
			this.newButton.Location = new Point(ClientSize.Width - newButton.Width - 5, 0);						
			if (this.newButton.Visible)
            {
				// A 5 pixel gap is left under the button; when the button is hidden the panel
				// starts 5 pixels from the top.
				this.mainPanel.Location = new Point(0, this.newButton.Bottom + 5);			
            }
			else
            {
				this.mainPanel.Location = new Point(0, 5);
			}

			// The panel fills the remaining height; with a client height of 400 and a panel top of
			// 28, its height is 372.
			mainPanel.Size = new Size(ClientSize.Width , ClientSize.Height - mainPanel.Top);
			
			this.ResumeLayout();
		}
		#endregion

		#endregion

		#region Member variables
		
		protected Button newButton;

		protected GroupTree filterTree;
		protected System.Windows.Forms.Panel dockPanel;
		protected System.Windows.Forms.Splitter splitter;

        protected Panel mainPanel;
		
		#endregion
	}
}
