/*
 * Builds a details panel: a heading label above two lists of collapsible XPander sections, one
 * holding the user section and the other the role, licensing and permission sections. The
 * constructor creates the panels, lists and child views in a fixed order, and Initialize then
 * passes the admin service URL to the two UserConfigGeneral children. Before a section of the main
 * list resizes, LeavingXPander is raised so subscribers can cancel it. LoadStickyXPander and
 * SaveStickyXPander restore and store the open section of the main list through UserPreferences,
 * and ShutDown unhooks handlers, shuts down the children, disposes them and nulls the fields.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using log4net;

using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
    /// UC for displaying detail information about the selected node in the tree.
    /// Information is grouped in catagories.
	/// </summary>
	public class UserConfigDetailsView : BaseComponentView
	{

		/// <summary>
		/// Used by GetContainer to log requests for identifiers it does not know.
		/// </summary>
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.UserConfigDetailsView");

		private Container components = null;

		//-------------------------------------------------
		//		 Xpanders & Lists
		//-------------------------------------------------

		public XPanderList xPanderList;
        /// <summary>
        /// Holds only the user XPander and has no CheckResizeAllowed handler, so changes here never
        /// raise LeavingXPander and are not stored by the sticky methods.
        /// </summary>
        public XPanderList userXPanderList;
        public XPander generalXPander; //create and fill in constructor by calling CreateXPander
		public XPander licenseXPander;
        public XPander accessControlXPander;
        public XPander userXPander;

        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Label userNameLabel;

        /// <summary>
        /// Built with UserConfigGeneral(false) and shown under the role caption, while userControl
        /// uses the parameterless constructor under the user caption.
        /// </summary>
        private UserConfigGeneral generalControl;
        /// <summary>
        /// The only child checked by ValidateAndSave and the one whose sticky tab is loaded and
        /// saved.
        /// </summary>
        private UserConfigGeneral userControl;
        private LicensingAreaView licensingAreaView;
        private AccessControlAreaView accessControlAreaView;
        //------------------------------------------------------

        public event CancelEventHandler LeavingXPander;
        
        /// <summary>
        /// Setting the heading invalidates with true so the label and the other child controls
        /// repaint as well.
        /// </summary>
        public string UserNameLabel
        {
            get
            {
                return userNameLabel.Text;
            }

            set
            {
                userNameLabel.Text = value;
                Invalidate(true);
            }
        }

        /// <summary>
        /// Forwards to both UserConfigGeneral children without null checks, so it must run before
        /// ShutDown nulls them.
        /// </summary>
        public void NodeChanged()
        {
            generalControl.NodeChanged();
            userControl.NodeChanged();
		}


        /// <summary>
        /// Only the user control is validated; after ShutDown the field is null and the method
        /// returns true.
        /// </summary>
        public bool ValidateAndSave()
        {
            return (userControl == null || userControl.ValidateAndSave());
        }

        /// <summary>
        /// Handlers are unhooked and initialized is cleared first, so Resize, Layout and resize
        /// checks do not reach members that are about to be disposed. Child views are shut down
        /// before the XPanders holding them are disposed. Any exception goes to
        /// HandleShutDownException, and the remaining steps, including base.ShutDown, are then
        /// skipped.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
				// deactivate self
				this.initialized = false; // does no harm to reset the flag

                // deactivate eventhandlers
                this.Resize -= new EventHandler(UserConfigDetailsView_Resize);
                this.Layout -= new LayoutEventHandler(this.ConfigDetailsView_Layout);

                if (xPanderList != null)
                {
                    xPanderList.CheckResizeAllowed -= new CheckResizeAllowedEventHandler(this.xPanderList_CheckResizeAllowed);
                }
                
                // shutdown underlying controls
                if (generalControl != null)
                    generalControl.ShutDown();

                if (userControl != null)
                    userControl.ShutDown();

                if (licensingAreaView != null)
                {
                    licensingAreaView.ShutDown();
                }

                if (accessControlAreaView != null)
                {
                    accessControlAreaView.ShutDown();
                }

                // dispose of controls & lists
                if (generalXPander != null)
                    generalXPander.Dispose();

                if (licenseXPander != null)
                    licenseXPander.Dispose();

                if (accessControlXPander != null)
                    accessControlXPander.Dispose();

                if (userXPander != null)
                    userXPander.Dispose();

                if (xPanderList != null)
                {
                    xPanderList.Dispose();
                }

                if (userXPanderList != null)
                {
                    userXPanderList.Dispose();
                }
                
                // With these fields null, ValidateAndSave returns true and Resize does nothing,
                // but NodeChanged, the sticky methods and UserProfileSelectionPending would throw.
                generalControl = null;
                userControl = null;
                licensingAreaView = null;
                accessControlAreaView = null;

                generalXPander = null;
                licenseXPander= null;
                accessControlXPander = null ;
                userXPander = null;

                xPanderList = null;
                userXPanderList = null;

                // Runs last, after every child has been released.
                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }


        /// <summary>
        /// Read by Initialize; a value set after Initialize does not reach the children until
        /// Initialize runs again.
        /// </summary>
        private Uri adminServiceUrl;


        public Uri AdminServiceUrl
        {
            get { return adminServiceUrl; }
            set { adminServiceUrl = value; }
        }


		/// <summary>
		/// constructor
		/// </summary>
		public UserConfigDetailsView()
		{
			// Sets the control name and the design size of 776 by 548.
			InitializeComponent();

            // Paired with ResumeLayout(false) near the end, so the panels are not laid out while
            // they are being built.
            SuspendLayout();

            Dock = DockStyle.Fill;

            this.mainPanel = new Panel();
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Dock = DockStyle.Fill;
            this.Controls.Add(this.mainPanel);
            this.topPanel = new Panel();
            this.topPanel.Name = "topPanel";
            this.topPanel.Dock = DockStyle.Top;
            this.topPanel.Height = 20;
            int width;
            int height;
            // With a margin of 8, topPanel is placed at (8, 8), 16 narrower than mainPanel and 20
            // high; the Layout handler later resets both panel tops and heights.
            int margins = 8;
            int xDelta = 2 * margins; 
            int yDelta = 20;
            width = mainPanel.ClientSize.Width - xDelta;
            height = yDelta;
            this.topPanel.Width = width;
            this.topPanel.Height = height;
            this.topPanel.Location = new System.Drawing.Point(margins, margins);
            this.topPanel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right);
            this.mainPanel.Controls.Add(this.topPanel);

            this.bottomPanel = new Panel();
            this.bottomPanel.Name = "bottomPanel";
            width = mainPanel.Width - xDelta;
            // For example, a mainPanel 548 high gives bottomPanel 548 - 16 - 20 = 512, starting at
            // y = 8 + 20 = 28.
            height = mainPanel.Height - xDelta - topPanel.Height;
            this.bottomPanel.Width = width;
            this.bottomPanel.Height = height;
            this.bottomPanel.Location = new System.Drawing.Point(margins, margins + topPanel.ClientSize.Height);
            this.bottomPanel.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right);
            this.mainPanel.Controls.Add(this.bottomPanel);

            xPanderList = new XPanderList();
            xPanderList.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right);
            xPanderList.BackColor = Color.FromArgb(0, 0, 0);
            xPanderList.Name = "xPanderList";
            xPanderList.Dock = System.Windows.Forms.DockStyle.Fill;
            xPanderList.TabIndex = 0;
            // Layouting stays suspended until every XPander has been added and resumes at the end
            // of construction.
            xPanderList.SuspendXPanderLayouting();
            // Lets LeavingXPander subscribers veto section changes in the main list.
            xPanderList.CheckResizeAllowed += new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.CheckResizeAllowedEventHandler(this.xPanderList_CheckResizeAllowed);
            xPanderList.EnableDragDropBehaviour = false; // hack to turn off autoscrolling
            this.bottomPanel.Controls.Add(xPanderList);

            userXPanderList = new XPanderList();
            userXPanderList.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left | AnchorStyles.Right);
            userXPanderList.BackColor = Color.FromArgb(0, 0, 0);
            userXPanderList.Name = "userXPanderList";
            userXPanderList.Dock = System.Windows.Forms.DockStyle.Fill;
            userXPanderList.TabIndex = 0;
            userXPanderList.SuspendXPanderLayouting();
            this.bottomPanel.Controls.Add(userXPanderList);

            //------------------------------------------------ 
            // creation of xpanders, placing them on XpanderList and filling them with controls
            userControl = new UserConfigGeneral();
            userControl.Dock = DockStyle.Fill;
            // The names given to the XPanders are what SaveStickyXPander stores and
            // LoadStickyXPander matches, so renaming one stops a saved choice from being restored.
            userXPander = CreateXPander(LR.GetString("LR_USER"));
            userXPander.Name = "User";
            userXPander.ChildControl = userControl;
            userXPanderList.AddXPander(userXPander);


            generalXPander = CreateXPander(LR.GetString("LR_ROLE"));
            generalXPander.Name = "GeneralXPander";
			generalControl = new UserConfigGeneral(false);
            generalControl.Dock = DockStyle.Fill; 
            generalXPander.ChildControl = generalControl;
 			xPanderList.AddXPander(generalXPander);
            //------------------------------------------------ 
            generalXPander.Maximize();

            //------------------------------------------------ 

            licenseXPander = CreateXPander(LR.GetString("LR_LICENSING"));
            licenseXPander.Name = "LicenseXPander";
            licensingAreaView = new LicensingAreaView();
            // The licensing and access-control views are initialized right away, while the two
            // UserConfigGeneral children wait for Initialize.
            licensingAreaView.Initialize();
            licenseXPander.ChildControl = licensingAreaView;
            xPanderList.AddXPander(licenseXPander);

            accessControlXPander = CreateXPander(LR.GetString("LR_PERMISSION"));
            accessControlXPander.Name = "AccessControlXPander";
            accessControlAreaView = new AccessControlAreaView();
            accessControlAreaView.Initialize();
            accessControlXPander.ChildControl = accessControlAreaView;
            xPanderList.AddXPander(accessControlXPander);

			xPanderList.ResumeXPanderLayouting();
            userXPanderList.ResumeXPanderLayouting();
            //-------------------------------------------------
            // Heading (fixed at top screen)
            //-------------------------------------------------
            userNameLabel = new Label();
            userNameLabel.Name = "userNameLabel";
            userNameLabel.Dock = DockStyle.Fill;
            userNameLabel.Text = "";
            userNameLabel.Font = GuiFonts.NormalBold(this);
            userNameLabel.ForeColor = GuiColors.TextareaText;
            userNameLabel.TextAlign = ContentAlignment.TopLeft;
            topPanel.Controls.Add(userNameLabel);
            //-------------------------------------------------

            this.Resize += new EventHandler(UserConfigDetailsView_Resize);

            // The backing field has not been assigned yet, so this passes null; Initialize assigns
            // the real URL later.
            generalControl.AdminServiceUrl = AdminServiceUrl;

            ResumeLayout(false);
            // The flag is set and the Layout handler attached only after ResumeLayout, so layout
            // passes during construction skip the handler.
            initialized = true;
            Layout += new LayoutEventHandler(ConfigDetailsView_Layout);
		}


		/// <summary>
		/// Gates both the Layout and the Resize handlers: false until construction ends and again
		/// after ShutDown.
		/// </summary>
		private bool initialized = false;

        /// <summary>
        /// mainPanel covers the whole view, topPanel takes the label's height and bottomPanel gets
        /// the rest; for a view 548 high and a label 20 high, bottomPanel starts at 20 and is 528
        /// high.
        /// </summary>
        private void ConfigDetailsView_Layout(object sender, LayoutEventArgs e)
        {
            if (initialized == false)
            {
                return;
            }

            SuspendLayout();

            mainPanel.Top = 0;
            mainPanel.Width = this.Width;
            mainPanel.Height = this.Height;

            topPanel.Top = 0;
            topPanel.Height = ConfigAreaHelper.ControlHeight(userNameLabel);

            bottomPanel.Top = topPanel.Bottom;
            bottomPanel.Height = mainPanel.Height - topPanel.Height;

            ResumeLayout();
        }

        /// <summary>
        /// Reads the stored section name with an empty default and maximizes the main-list XPander
        /// whose Name matches by CompareTo. If nothing is stored or no name matches, the role
        /// section is maximized. The user control then restores its own tab.
        /// </summary>
        public void LoadStickyXPander()
        {
            bool first = true;
            
            string lastActiveXPanderName = UserPreferences.GetString("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastActiveUserExpander", false, "");
            
            if (lastActiveXPanderName != "")
            {
                foreach (XPander xp in this.xPanderList.XPanders)
                {
                    if (xp.Name.CompareTo(lastActiveXPanderName) == 0)
                    {
                        xp.Maximize();
                        first = false;
                        break;// found
                    }
                }
            }
            if (first && generalXPander != null)
                generalXPander.Maximize();

            userControl.LoadStickyTab();
        }

        /// <summary>
        /// Stores the first maximized section of the main list. If none is maximized, nothing is
        /// written and the earlier stored name stays. A failure in UserPreferences.Set is handled,
        /// and the user control's tab is still saved.
        /// </summary>
        public void SaveStickyXPander()
        {
            // Save the last visiting Xpander
            string lastActiveXPanderName = "";
            foreach (XPander xp in this.xPanderList.XPanders)
            {
                if (xp.IsMaximised)
                { 
	                lastActiveXPanderName = xp.Name;
                    break; // found
                }
            }
            try
            {
                if (lastActiveXPanderName.Length > 0)
                    UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastActiveUserExpander", lastActiveXPanderName, false);
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleSetStickyException(e);
            }

            userControl.SaveStickyTab();
        }


		#region BaseComponentView members

		/// <summary>
		/// Both UserConfigGeneral children receive the URL and have this view as their Tag before
		/// their own Initialize runs. The method returns true.
		/// </summary>
		public override bool Initialize()
		{
			generalControl.AdminServiceUrl = this.adminServiceUrl;
			generalControl.Tag = this;
			generalControl.Initialize();
            userControl.AdminServiceUrl = this.adminServiceUrl;
			userControl.Tag = this;
			userControl.Initialize();


			return true;
		}

		/// <summary>
		/// "LicensingView" and "AccessControlXPander" both return the child area views, not their
		/// XPanders; any other identifier logs an error and returns null.
		/// </summary>
		public override Control GetContainer(string componentIdentifier)
		{

            switch (componentIdentifier)
            {
                case "LicensingView":
                    return licensingAreaView;
                case "AccessControlXPander":
                    return this.accessControlAreaView;
            }
            
            string msg = "GetContainer(): unknown container: " + componentIdentifier;
            log.Error(msg);
            return null;
			
		}

		/// <summary>
		/// Returns null.
		/// </summary>
		public Control GetPriorsContainer()
		{
			return null;
		}
		#endregion

		/// <summary>
		/// Facilitates creation of standard xpanders.
		/// </summary>
		/// <param name="caption"></param>
		/// <returns></returns>
		private XPander CreateXPander(string caption)
		{
			// Sets only the caption; callers assign Name and ChildControl afterwards.
			XPander xp = new XPander();
			xp.Caption = caption;
			return xp;
		}


		/// <summary>
		/// Only the components container is released here; controls in Controls are disposed by the
		/// base Control.Dispose, and ShutDown releases the XPanders explicitly.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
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
			this.Name = "UserConfigDetailsView";
			this.Size = new System.Drawing.Size(776, 548);
		}
		#endregion



		/// <summary>
		/// Invalidates both lists so they repaint at the new size; does nothing before construction
		/// ends or after ShutDown.
		/// </summary>
		private void UserConfigDetailsView_Resize(object sender, EventArgs e)
        {
			if (initialized == false)
				return;

			if (xPanderList != null)
				xPanderList.Invalidate();

			if (userXPanderList != null)
				userXPanderList.Invalidate();
		}


        // Lets subscribers cancel leaving the xpander
        protected void OnLeavingXPander(CancelEventArgs args)
        {
            // Subscribers share one CancelEventArgs, so any handler setting Cancel to true wins
            // unless a later handler resets it.
            if (LeavingXPander != null)
            {
                LeavingXPander(this, args);
            }
        }
        
        /// <summary>
        /// Turns a cancel from any LeavingXPander subscriber into CancelResize, which blocks the
        /// section change in the main list.
        /// </summary>
        private void xPanderList_CheckResizeAllowed(object sender, CheckResizeAllowedEventArgs crea)
        {
            CancelEventArgs cea = new CancelEventArgs();
            OnLeavingXPander(cea);
            if (cea.Cancel)
                crea.CancelResize = true;
        }

        /// <summary>
        /// Passes the data source name to the user control's EditUserCtl; this throws once ShutDown
        /// has nulled userControl.
        /// </summary>
        public void UserProfileSelectionPending(string dataSrcName)
        {
            userControl.EditUserCtl.UserProfileSelectionPending(dataSrcName);
        }
	}
}
