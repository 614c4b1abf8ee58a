/*
 * Provides a Windows Forms configuration panel that maps directory-server groups or users onto the
 * role or user profile row currently selected in UserConfigController.Navigator, and saves the
 * changes through ControllerWSSaveRoles. The constructor builds the controls, creates a
 * UserConfigAgent and calls SetMappingType, which loads the server list and the view choices.
 * Logging in runs GetServerRolesUsers through a ThrowableCallWrapper; on success the LogoutPanel
 * replaces the LoginPanel and searching is enabled. Search results fill MappingTreeView, selecting
 * a node prepares MappingToLabel and enables Apply, and Apply picks role-based or user-based
 * mapping from IsUserMapping. Existing mappings are listed in CurrentMappingListBox and can be
 * deleted with a right-click. The static credential fields carry a login over to later searches,
 * and the agent's MappingListExpired event and panelMain visibility changes put the login panels
 * back in step with the agent's cached server roles.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using log4net;
using ZenlaDex;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Xml.Serialization;
using ZenlaDex.User.Data;
using ZenlaDex.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	public class UserConfigEnterpriseMapping : UserConfigUserFormBase
	{
     
  /// <summary>
  /// Lets userConfigAgent.GetServerList be passed to ThrowableCallWrapper.WrapCall, which takes a
  /// delegate and an argument array.
  /// </summary>
  private delegate XmlSerializableHashtable.Entry[] DelegateGetServerList();

   /// <summary>
   /// Matches GetServerRolesUsers so that it can run inside ThrowableCallWrapper; the ref RoleData
   /// is passed in through the wrapper's object array.
   /// </summary>
   private delegate ReturnCodes DelegateGetServerRolesUsers (string server, string userName, string password, string groupCriteria, string userCriteria, ref RoleData tmp);

   private static readonly ILog log = LogManager.GetLogger(typeof(UserConfigEnterpriseMapping));
   /// <summary>
   /// Gates RedrawView: it is set true only as the last step of the constructor and false first
   /// thing in ShutDown, so layout passes that arrive before the controls are configured or after
   /// they are disposed do nothing.
   /// </summary>
   private bool initialized = false;

   /// <summary>
   /// Credentials from the last login attempt. PerformSearchAtServer reuses them for every search,
   /// and logout and server changes reset them to empty. Because they are static, every instance of
   /// this panel shares them.
   /// </summary>
   private static string userNameEnt="";
   private static string passwordEnt="";

   /// <summary>
   /// Hands the result of the wrapped GetServerRolesUsers call back to MappingGetServerRolesUsers.
   /// It is set only when the call returns a non-negative code, and it is cleared again once read.
   /// </summary>
   private static RoleData enterpriseRoleData;

   protected ConfigTextItem TalkStationTextItem;
   private Button ApplyEnterpriseButton;
   private Label MappingToLabel;
   protected ConfigTextItem PasswordConfigTextItem;
   protected ConfigTextItem LoginConfigTextItem;
   private Button LoginButton;
   private TreeView MappingTreeView;
   private ComboBox ServerViewComboBox;
   private Panel navPanel;
   /// <summary>
   /// Fixed by the constructor through SetMappingType. True sends Apply to
   /// DoUserBasedEnterpriseMapping and offers only the user view; false sends it to
   /// DoRoleBasedMapping and offers both the group view and the user view.
   /// </summary>
   private bool IsUserMapping;
   private Label RSIHintLabel;
   protected ConfigTextItem QuatenexRisTextItem;
   private GroupBox RSIPanel;
   private Panel LogoutPanel;
   private Panel LoginPanel;
   private Button LogoutButton;
   private ContextMenu contextMenu;
   private MenuItem miDelete;
   private ConfigListBox CurrentMappingListBox;
   private Label ExistingMappingHintLabel;
   private ComboBox ServerNameComboBox;
   private Panel searchPanel;
   private TextBox searchTextBox;
   private Button searchButton;
   private Button ApplyRSIButton;
   private readonly System.ComponentModel.Container components = null;

		/// <summary>
		/// Lets the base class lay out the left, right and main panels first, because RedrawView
		/// sizes every child from panelLeft and panelRight widths.
		/// </summary>
		protected override void LayoutChildControls()
		{
			base.LayoutChildControls ();

         RedrawView();
		}


      #region Redraw

      /// <summary>
      /// Positions every child with fixed 10-pixel margins, then sizes panelLeft, panelRight and
      /// panelMain to the lowest content. It runs only after construction has finished.
      /// </summary>
      private void RedrawView()
      {
         if(!initialized)
            return;

      SuspendLayout();

      CurrentMappingListBox.SetRows(5);
      CurrentMappingListBox.Location     = new Point(10, 10);
      CurrentMappingListBox.Width        = panelLeft.Width - 20;

      ExistingMappingHintLabel.Location  = new Point((10), 10 + CurrentMappingListBox.Bottom);
      ExistingMappingHintLabel.Width     = panelLeft.Width - 20;

      // Gives the view combo and the search button one common width, the wider of the two. For
      // example, a 120-pixel combo and a 90-pixel button both end up 120 pixels wide, which keeps
      // the right-hand column aligned.
      ServerViewComboBox.Width = ConfigAreaHelper.ControlWidth(ServerViewComboBox, true) + 10;
      if(searchButton.Width > ServerViewComboBox.Width)
         ServerViewComboBox.Width = searchButton.Width;
      else
         if(searchButton.Width < ServerViewComboBox.Width)
            searchButton.Width = ServerViewComboBox.Width;

      ServerNameComboBox.Location     = new Point(10, 10);
      // Fills the rest of the row. With panelRight 958 wide and the view combo 120 wide, the
      // server combo becomes 958 - 120 - 30 = 808; the 30 covers the left margin, the gap and the
      // right margin.
      ServerNameComboBox.Width        = panelRight.Width - ServerViewComboBox.Width - 30;

      ServerViewComboBox.Location     = new Point(20 + ServerNameComboBox.Width, 10);

      searchPanel.Location     = new Point(10, ServerNameComboBox.Bottom + 10);
      searchPanel.Size         = new Size(panelLeft.Width - 20, searchTextBox.Height);

      searchTextBox.Location = new Point(0, 0);
      searchTextBox.Width    = searchPanel.Width - searchButton.Width - 10;

      searchButton.Location  = new Point(searchTextBox.Width + 10, 0);

      navPanel.Location = new Point(10, searchPanel.Bottom + 10);
      navPanel.Width    = panelLeft.Width - 20;
      
      MappingTreeView.Location = new Point(navPanel.Left, navPanel.Top);
      MappingTreeView.Width    = navPanel.Width;
      
      LoginPanel.Left   = 10;
      LoginPanel.Width  = panelLeft.Width - 20;

      LoginConfigTextItem.Location = new Point(0,0);
      LoginConfigTextItem.Width    = LoginPanel.Width;

      PasswordConfigTextItem.Location = new Point(0, LoginConfigTextItem.Bottom + 10);
      PasswordConfigTextItem.Width    = LoginConfigTextItem.Width;

      LoginButton.Location = new Point(LoginPanel.Width - LoginButton.Width, PasswordConfigTextItem.Bottom + 10);

      
      LogoutPanel.Left  = LoginPanel.Left;
      LogoutPanel.Width = LoginPanel.Width;

      MappingToLabel.Location = new Point(0,0);
      MappingToLabel.Width    = LogoutPanel.Width;

      ApplyEnterpriseButton.Location  = new Point(LogoutPanel.Width - ApplyEnterpriseButton.Width, MappingToLabel.Bottom + 10);

      LogoutButton.Location         = new Point(LogoutPanel.Width - LogoutButton.Width, ApplyEnterpriseButton.Bottom + 10);

      // Each height is the sum of the three children plus 30, which covers the two 10-pixel gaps
      // between children and leaves 10 pixels below the last one.
      LogoutPanel.Height = LogoutButton.Height + ApplyEnterpriseButton.Height + MappingToLabel.Height + 30;
      LoginPanel.Height  = LoginConfigTextItem.Height + PasswordConfigTextItem.Height + LoginButton.Height + 30;

      // The navigator area has a fixed height of 300, and the tree fills it exactly.
      navPanel.Height      = 300;
      MappingTreeView.Height = navPanel.Height;

      // LoginPanel and LogoutPanel occupy the same place below the tree; the code shows only one
      // of them at a time.
      LoginPanel.Top = navPanel.Bottom + 20;
      LogoutPanel.Top = LoginPanel.Top;

      // Uses the lower of the left content bottom and LoginPanel's bottom, so that all three
      // panels share one height.
      int panelHeight = ExistingMappingHintLabel.Bottom;
      if (panelHeight < LoginPanel.Bottom)
         panelHeight = LoginPanel.Bottom;
      panelLeft.Height = panelHeight;

      panelRight.Height = panelHeight;

      panelMain.Height = panelHeight;

      ResumeLayout();
      }
      #endregion

      /// <summary>
      /// The order of steps matters here. InitializeComponent creates the controls, the agent must
      /// exist and be initialized before SetMappingType calls GetServerList, and initialized is set
      /// last so that RedrawView lays out only fully configured controls.
      /// </summary>
      public UserConfigEnterpriseMapping(bool userMapping)
      {
         InitializeComponent();
      
         ResetErrorProviders();

         userConfigAgent = new UserConfigAgent();
         userConfigAgent.Initialize();
         // ShutDown removes this subscription again; the handler resets the login state when the
         // agent reports that the selected server's list expired.
         userConfigAgent.MappingListExpired += new MappingListEventHandler(userConfigAgent_MappingListExpired);
      
         #region Initialize Colors
         MappingTreeView.Name               = "treeView";
         MappingTreeView.Dock               = DockStyle.Fill;
         MappingTreeView.BackColor          = GuiColors.ConfigAreaBackground;
         MappingTreeView.ForeColor          = GuiColors.ConfigAreaNavigatorTextColor;
         MappingTreeView.SelectedImageIndex = -1;
         MappingTreeView.PathSeparator      = " / ";
         MappingTreeView.ShowLines          = false;
         MappingTreeView.FullRowSelect      = true;
         MappingTreeView.Scrollable         = true;

         ApplyEnterpriseButton.BackColor    = GuiColors.ButtonBackColor;
         ApplyEnterpriseButton.ForeColor    = GuiColors.ButtonForeColor;
         ApplyEnterpriseButton.AutoSize     = true;

         ApplyRSIButton.BackColor           = GuiColors.ButtonBackColor;
         ApplyRSIButton.ForeColor           = GuiColors.ButtonForeColor;
         ApplyRSIButton.AutoSize            = true;

         LoginButton.BackColor                  = GuiColors.ButtonBackColor;
         LoginButton.ForeColor                  = GuiColors.ButtonForeColor;
         // Starts disabled; SetMappingType enables it only when the server list returns at least
         // one entry.
         LoginButton.Enabled                    = false;
         LoginButton.AutoSize                   = true;
      
         LogoutButton.BackColor                  = GuiColors.ButtonBackColor;
         LogoutButton.ForeColor                  = GuiColors.ButtonForeColor;
      
         TalkStationTextItem.BackColor    = GuiColors.ConfigAreaBackground;
         QuatenexRisTextItem.BackColor        = GuiColors.ConfigAreaBackground;
         PasswordConfigTextItem.BackColor = GuiColors.ConfigAreaBackground;
         LoginConfigTextItem.BackColor    = GuiColors.ConfigAreaBackground;
         
         MappingToLabel.UseMnemonic       = false;
         #endregion

         #region external text
         CurrentMappingListBox.ConfigTitle         = LR.GetString("LR_EXISTING_MAPPINGS") + ":";

         ApplyEnterpriseButton.Text                = LR.GetString("LR_APPLY");

         TalkStationTextItem.ConfigTitle           = LR.GetString("LR_TALKSTATION_USER_ID");

         LoginButton.Text                          = LR.GetString("LR_LOGIN");
         PasswordConfigTextItem.ConfigTitle        = LR.GetString("LR_PASSWORD");
         LoginConfigTextItem.ConfigTitle           = LR.GetString("LR_USER_ID");
         ApplyRSIButton.Text                       = LR.GetString("LR_APPLY");
         #endregion

         // The Delete item is shown by CurrentMappingListBox_MouseUp and acts on the item that
         // CurrentMappingListBox_MouseDown selected.
         miDelete = new MenuItem(LR.GetString("LR_DELETE"), new EventHandler(this.miDelete_Click));
         contextMenu.MenuItems.Add(miDelete);

         CurrentMappingListBox.ListBox.MouseDown += new MouseEventHandler(this.CurrentMappingListBox_MouseDown);
         CurrentMappingListBox.ListBox.MouseUp   += new MouseEventHandler(this.CurrentMappingListBox_MouseUp);

         CurrentMappingListBox.SetRows(5);
         // Fills the server and view combos. Setting their SelectedIndex fires their change
         // handlers, which reset the form into the logged-out state.
         SetMappingType(userMapping);

         // Starting state is logged out: credential entry is shown and searching is disabled until
         // LoginGetServerRoles succeeds.
         LoginPanel.Visible  = true;
         LogoutPanel.Visible = false;
         searchPanel.Enabled = false;

         RSIHintLabel.Text = LR.GetString("LR_REPORTING_STATION_HINT");
         QuatenexRisTextItem.ConfigTitle = LR.GetString("LR_QUATENEX_RIS_USER_ID");

         LogoutButton.Text = LR.GetString("LR_LOGOUT");
         LogoutButton.AutoSize = true;

         searchButton.Text = LR.GetString("LR_SEARCH_ENTERPRISE");
         searchButton.AutoSize = true;

         ExistingMappingHintLabel.Text = LR.GetString("LR_ENTERPRISE_MAPPING_HINT");

         #region Set the colours for the Combo boxes that are going wrong
         ServerViewComboBox.BackColor       = GuiColors.ConfigAreaUserControlBackColor;	
         ServerNameComboBox.BackColor       = GuiColors.ConfigAreaUserControlBackColor;	

         ServerViewComboBox.ForeColor       = GuiColors.ConfigAreaUserControlTextColor;	
         ServerNameComboBox.ForeColor       = GuiColors.ConfigAreaUserControlTextColor;	

         searchTextBox.ForeColor            = GuiColors.ConfigAreaUserControlTextColor;	
         searchTextBox.BackColor            = GuiColors.ConfigAreaUserControlBackColor;   

         searchButton.BackColor             = GuiColors.ButtonBackColor;
         searchButton.ForeColor             = GuiColors.ButtonForeColor;
         #endregion
         
         errorProvider.SetIconPadding(ApplyEnterpriseButton, 2);

         ServerNameComboBox.Height                  = ConfigAreaHelper.ControlHeight(ServerNameComboBox);
         ServerViewComboBox.Height                  = ConfigAreaHelper.ControlHeight(ServerViewComboBox);
         searchTextBox.Height                       = ConfigAreaHelper.ControlHeight(searchTextBox);
         MappingToLabel.Height                      = searchTextBox.Height * 2;
         RSIHintLabel.Height                        = ConfigAreaHelper.ControlHeight(RSIHintLabel);

         // Collapsed here; RedrawView sets the real height once initialized is true.
         panelMain.Height              = 0;
      
         // Apply stays disabled until MappingTreeView_AfterSelect sees a user selection of a
         // tagged node.
         ApplyEnterpriseButton.Enabled = false;
         MappingTreeView.FullRowSelect = false;

         initialized = true;
      }




      /// <summary>
      /// Clears typed values, the pending mapping text and the tree selection. It leaves panel
      /// visibility, the static credentials and the agent's cached roles unchanged, and it always
      /// returns true.
      /// </summary>
      public override bool InitUserForm()
      {      
         PasswordConfigTextItem.ConfigValue = "";
         LoginConfigTextItem.ConfigValue    = "";
         MappingToLabel.Text                = "";
         searchTextBox.Text                 = "";
      
         TalkStationTextItem.ConfigValue    = "";
         QuatenexRisTextItem.ConfigValue        = "";
      
         MappingTreeView.SelectedNode       = null;

         return true;
      }


      private void LoginButton_Click(object sender, EventArgs e)
      {
         LoginGetServerRoles();
      }


      /// <summary>
      /// Called when the navigator selection changes. It drops any pending mapping, retitles the
      /// existing-mappings list with the current role or profile name and reloads that list.
      /// </summary>
      public override void NodeChanged()
      {
         MappingToLabel.Text             = "";
         TalkStationTextItem.ConfigValue = "";
         QuatenexRisTextItem.ConfigValue     = "";
         MappingTreeView.SelectedNode    = null;

         if(UserConfigController.Navigator.CurrentDataRow != null)
         {
            string roleName = "";

            if(UserConfigController.Navigator.CurrentDataRow is RoleData.RoleRow)
            {
               RoleData.RoleRow adRow = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;
               roleName = adRow.Name;
            }
            else if(UserConfigController.Navigator.CurrentDataRow is RoleData.UserProfileRow)
            {
               RoleData.UserProfileRow userProfileRow = UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow;
               roleName = userProfileRow.Name;
            }


            // Only the part before the first '@' is used in the title, so "name@server" shows as
            // "name". A name without '@' is used whole, and a row of any other type leaves
            // roleName empty.
            string[] p_parts = roleName.Split('@');
            CurrentMappingListBox.ConfigTitle = LR.GetString("LR_BLAH_IS_MAPPED_TO", p_parts[0]) + ":";
            

            RefreshCurrentMappings();
         }
      }

		#region Disposing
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

		/// <summary>
		/// Tears down in this order: clear initialized to stop redraws, unhook the events, dispose
		/// the controls and the agent, null the fields, then call base.ShutDown. Any exception goes
		/// to ConfigAreaHelper.HandleShutDownException. Unsubscribing with a new delegate works
		/// because delegates compare equal by target and method.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
            initialized = false;

				// disconnect event handlers			
				if (userConfigAgent != null)
					userConfigAgent.MappingListExpired -= new MappingListEventHandler(userConfigAgent_MappingListExpired);

        if (CurrentMappingListBox != null)
        {
           CurrentMappingListBox.ListBox.MouseDown -= new MouseEventHandler(this.CurrentMappingListBox_MouseDown);;
           CurrentMappingListBox.ListBox.MouseUp   -= new MouseEventHandler(this.CurrentMappingListBox_MouseUp);;
        }

        if( panelMain != null)
           panelMain.VisibleChanged -= new EventHandler(UpdateCurrentMappingData);
        if (ApplyEnterpriseButton != null)
        {
           ApplyEnterpriseButton.Click -= new EventHandler(this.ApplyEnterpriseButton_Click);
           ApplyEnterpriseButton.Leave -= new EventHandler(this.ApplyEnterpriseButton_Leave);
        }
        if (PasswordConfigTextItem != null)
           PasswordConfigTextItem.ConfigKeyPress -= new KeyPressEventHandler( this.PasswordConfigTextItem_ConfigKeyPress);
        if (LoginConfigTextItem != null)
           LoginConfigTextItem.ConfigKeyPress -= new KeyPressEventHandler(this.LoginConfigTextItem_ConfigKeyPress);

        if (LoginButton != null)
           LoginButton.Click -= new EventHandler(this.LoginButton_Click);

        if (MappingTreeView != null)
           MappingTreeView.AfterSelect -= new TreeViewEventHandler(this.MappingTreeView_AfterSelect);

        if (ServerViewComboBox != null)
           ServerViewComboBox.SelectedIndexChanged -= new EventHandler(this.ServerViewComboBox_SelectedIndexChanged);

        if (ApplyRSIButton != null)
           ApplyRSIButton.Click -= new EventHandler(this.ApplyRSIButton_Click);

        if (LogoutButton != null)
           LogoutButton.Click -= new EventHandler(LogoutButton_Click);

        if (miDelete != null)
           miDelete.Click -= new EventHandler(this.miDelete_Click);

        if (ServerNameComboBox != null)
           ServerNameComboBox.SelectedIndexChanged -=new EventHandler(this.ServerNameComboBox_SelectedIndexChanged);

        if (searchButton != null)
           searchButton.Click -= new EventHandler(this.searchButton_Click);

        if (searchTextBox != null)
           searchTextBox.KeyUp -= new KeyEventHandler(this.searchTextBox_KeyUp);

        if (TalkStationTextItem != null)
           TalkStationTextItem.Dispose();

        if (ApplyEnterpriseButton != null)
           ApplyEnterpriseButton.Dispose();

        if (PasswordConfigTextItem != null)
           PasswordConfigTextItem.Dispose();

        if (LoginConfigTextItem != null)
           LoginConfigTextItem.Dispose();

        if (LoginButton != null)
           LoginButton.Dispose();

        if (MappingTreeView != null)
          MappingTreeView.Dispose();

        if (ServerViewComboBox != null)
          ServerViewComboBox.Dispose();

        if (QuatenexRisTextItem != null)
          QuatenexRisTextItem.Dispose();

        if (LogoutButton != null)
           LogoutButton.Dispose();

        if (miDelete != null)
          miDelete.Dispose();

        if (contextMenu != null)
          contextMenu.Dispose();

        if (CurrentMappingListBox != null)
          CurrentMappingListBox.Dispose();

        if (ServerNameComboBox != null)
          ServerNameComboBox.Dispose();

        if (searchTextBox != null)
          searchTextBox.Dispose();

        if (searchButton != null)
          searchButton.Dispose();
      
        if (ApplyRSIButton != null)
          ApplyRSIButton.Dispose();

        if (userConfigAgent != null)
          userConfigAgent.Dispose();

        TalkStationTextItem  = null;
        ApplyEnterpriseButton= null;
        PasswordConfigTextItem= null;
        LoginConfigTextItem= null;
        LoginButton= null;
        MappingTreeView= null;
        ServerViewComboBox= null;
        QuatenexRisTextItem= null;
        LogoutButton= null;
        miDelete= null;
        contextMenu= null;
        CurrentMappingListBox= null;
        ServerNameComboBox= null;
        searchTextBox= null;
        searchButton= null;
        ApplyRSIButton= null;
        userConfigAgent = null;

        base.ShutDown();

			}
			catch (Exception p_ex)
			{			
				ConfigAreaHelper.HandleShutDownException (p_ex);
			}
		}

		#endregion

		#region Designer Stuff

      /// <summary>
      /// Designer layout. The sizes and positions here are initial only, because RedrawView
      /// recomputes them at runtime; panelMain.VisibleChanged is wired to UpdateCurrentMappingData
      /// here.
      /// </summary>
      private void InitializeComponent()
      {
          this.contextMenu = new System.Windows.Forms.ContextMenu();
          this.TalkStationTextItem = new ZenlaDex.ConfigArea.ConfigTextItem();
          this.ApplyEnterpriseButton = new System.Windows.Forms.Button();
          this.MappingToLabel = new System.Windows.Forms.Label();
          this.PasswordConfigTextItem = new ZenlaDex.ConfigArea.ConfigTextItem();
          this.LoginConfigTextItem = new ZenlaDex.ConfigArea.ConfigTextItem();
          this.LoginButton = new System.Windows.Forms.Button();
          this.MappingTreeView = new System.Windows.Forms.TreeView();
          this.ServerViewComboBox = new System.Windows.Forms.ComboBox();
          this.navPanel = new System.Windows.Forms.Panel();
          this.QuatenexRisTextItem = new ZenlaDex.ConfigArea.ConfigTextItem();
          this.RSIHintLabel = new System.Windows.Forms.Label();
          this.RSIPanel = new System.Windows.Forms.GroupBox();
          this.ApplyRSIButton = new System.Windows.Forms.Button();
          this.LogoutPanel = new System.Windows.Forms.Panel();
          this.LogoutButton = new System.Windows.Forms.Button();
          this.LoginPanel = new System.Windows.Forms.Panel();
          this.CurrentMappingListBox = new ZenlaDex.ConfigArea.ConfigListBox();
          this.ExistingMappingHintLabel = new System.Windows.Forms.Label();
          this.ServerNameComboBox = new System.Windows.Forms.ComboBox();
          this.searchPanel = new System.Windows.Forms.Panel();
          this.searchButton = new System.Windows.Forms.Button();
          this.searchTextBox = new System.Windows.Forms.TextBox();
          this.panelLeft.SuspendLayout();
          this.panelRight.SuspendLayout();
          this.navPanel.SuspendLayout();
          this.RSIPanel.SuspendLayout();
          this.LogoutPanel.SuspendLayout();
          this.LoginPanel.SuspendLayout();
          this.searchPanel.SuspendLayout();
          this.panelMain.Name = "panelMain";
          this.panelMain.Size = new System.Drawing.Size(1916, 1158);
          this.panelMain.VisibleChanged += new System.EventHandler(this.UpdateCurrentMappingData);
          this.panelLeft.Controls.Add(this.ExistingMappingHintLabel);
          this.panelLeft.Controls.Add(this.CurrentMappingListBox);
          this.panelLeft.Controls.Add(this.RSIPanel);
          this.panelLeft.Name = "panelLeft";
          this.panelLeft.Size = new System.Drawing.Size(958, 648);
          this.panelRight.Controls.Add(this.LoginPanel);
          this.panelRight.Controls.Add(this.LogoutPanel);
          this.panelRight.Controls.Add(this.navPanel);
          this.panelRight.Controls.Add(this.searchPanel);
          this.panelRight.Controls.Add(this.ServerViewComboBox);
          this.panelRight.Controls.Add(this.ServerNameComboBox);
          this.panelRight.Location = new System.Drawing.Point(958, 0);
          this.panelRight.Name = "panelRight";
          this.panelRight.Size = new System.Drawing.Size(958, 648);
          this.TalkStationTextItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top  | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.TalkStationTextItem.BackColor = System.Drawing.Color.White;
          this.TalkStationTextItem.ConfigEnabled = true;
          this.TalkStationTextItem.ConfigMaxLength = 32000;
          this.TalkStationTextItem.ConfigNumericOnly = false;
          this.TalkStationTextItem.ConfigReadOnly = false;
          this.TalkStationTextItem.ConfigTitle = "TalkStationTextItem";
          this.TalkStationTextItem.ConfigToolTipText = "";
          this.TalkStationTextItem.ConfigValue = "";
          this.TalkStationTextItem.Location = new System.Drawing.Point(8, 176);
          this.TalkStationTextItem.Name = "TalkStationTextItem";
          this.TalkStationTextItem.PasswordChar = '\0';
          this.TalkStationTextItem.Size = new System.Drawing.Size(883, 57);
          this.TalkStationTextItem.TabIndex = 10;
          this.TalkStationTextItem.TextBoxEnabled = true;
          this.ApplyEnterpriseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
          this.ApplyEnterpriseButton.Location = new System.Drawing.Point(720, 72);
          this.ApplyEnterpriseButton.Name = "ApplyEnterpriseButton";
          this.ApplyEnterpriseButton.Size = new System.Drawing.Size(137, 24);
          this.ApplyEnterpriseButton.TabIndex = 6;
          this.ApplyEnterpriseButton.Text = "ApplyEnterpriseButton";
          this.ApplyEnterpriseButton.Click += new System.EventHandler(this.ApplyEnterpriseButton_Click);
          this.ApplyEnterpriseButton.Leave += new System.EventHandler(this.ApplyEnterpriseButton_Leave);
          this.MappingToLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.MappingToLabel.Location = new System.Drawing.Point(8, 8);
          this.MappingToLabel.Name = "MappingToLabel";
          this.MappingToLabel.Size = new System.Drawing.Size(712, 48);
          this.MappingToLabel.TabIndex = 9;
          this.PasswordConfigTextItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.PasswordConfigTextItem.BackColor = System.Drawing.Color.White;
          this.PasswordConfigTextItem.ConfigEnabled = true;
          this.PasswordConfigTextItem.ConfigMaxLength = 32000;
          this.PasswordConfigTextItem.ConfigNumericOnly = false;
          this.PasswordConfigTextItem.ConfigReadOnly = false;
          this.PasswordConfigTextItem.ConfigTitle = "PasswordConfigTextItem";
          this.PasswordConfigTextItem.ConfigToolTipText = "";
          this.PasswordConfigTextItem.ConfigValue = "";
          this.PasswordConfigTextItem.Location = new System.Drawing.Point(8, 64);
          this.PasswordConfigTextItem.Name = "PasswordConfigTextItem";
          this.PasswordConfigTextItem.PasswordChar = '*';
          this.PasswordConfigTextItem.Size = new System.Drawing.Size(891, 57);
          this.PasswordConfigTextItem.TabIndex = 18;
          this.PasswordConfigTextItem.TextBoxEnabled = true;
          this.PasswordConfigTextItem.ConfigKeyPress += new System.Windows.Forms.KeyPressEventHandler(this.PasswordConfigTextItem_ConfigKeyPress);
          this.LoginConfigTextItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.LoginConfigTextItem.BackColor = System.Drawing.Color.White;
          this.LoginConfigTextItem.ConfigEnabled = true;
          this.LoginConfigTextItem.ConfigMaxLength = 32000;
          this.LoginConfigTextItem.ConfigNumericOnly = false;
          this.LoginConfigTextItem.ConfigReadOnly = false;
          this.LoginConfigTextItem.ConfigTitle = "LoginConfigTextItem";
          this.LoginConfigTextItem.ConfigToolTipText = "";
          this.LoginConfigTextItem.ConfigValue = "";
          this.LoginConfigTextItem.Location = new System.Drawing.Point(8, 0);
          this.LoginConfigTextItem.Name = "LoginConfigTextItem";
          this.LoginConfigTextItem.PasswordChar = '\0';
          this.LoginConfigTextItem.Size = new System.Drawing.Size(891, 57);
          this.LoginConfigTextItem.TabIndex = 17;
          this.LoginConfigTextItem.TextBoxEnabled = true;
          this.LoginConfigTextItem.ConfigKeyPress += new System.Windows.Forms.KeyPressEventHandler(this.LoginConfigTextItem_ConfigKeyPress);
          this.LoginButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
          this.LoginButton.Location = new System.Drawing.Point(792, 136);
          this.LoginButton.Name = "LoginButton";
          this.LoginButton.Size = new System.Drawing.Size(128, 24);
          this.LoginButton.TabIndex = 19;
          this.LoginButton.Text = "LoginButton";
          this.LoginButton.Click += new System.EventHandler(this.LoginButton_Click);
          this.MappingTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.MappingTreeView.ImageIndex = -1;
          this.MappingTreeView.Location = new System.Drawing.Point(96, 120);
          this.MappingTreeView.Name = "MappingTreeView";
          this.MappingTreeView.SelectedImageIndex = -1;
          this.MappingTreeView.Size = new System.Drawing.Size(635, 40);
          this.MappingTreeView.TabIndex = 16;
          this.MappingTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.MappingTreeView_AfterSelect);
          this.ServerViewComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
          this.ServerViewComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.ServerViewComboBox.Location = new System.Drawing.Point(704, 24);
          this.ServerViewComboBox.Name = "ServerViewComboBox";
          this.ServerViewComboBox.Size = new System.Drawing.Size(240, 32);
          this.ServerViewComboBox.TabIndex = 13;
          this.ServerViewComboBox.SelectedIndexChanged += new System.EventHandler(this.ServerViewComboBox_SelectedIndexChanged);
          this.navPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.navPanel.Controls.Add(this.MappingTreeView);
          this.navPanel.Location = new System.Drawing.Point(16, 128);
          this.navPanel.Name = "navPanel";
          this.navPanel.Size = new System.Drawing.Size(931, 264);
          this.navPanel.TabIndex = 6;
          this.QuatenexRisTextItem.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.QuatenexRisTextItem.BackColor = System.Drawing.Color.White;
          this.QuatenexRisTextItem.ConfigEnabled = true;
          this.QuatenexRisTextItem.ConfigMaxLength = 32000;
          this.QuatenexRisTextItem.ConfigNumericOnly = false;
          this.QuatenexRisTextItem.ConfigReadOnly = false;
          this.QuatenexRisTextItem.ConfigTitle = "QuatenexRisTextItem";
          this.QuatenexRisTextItem.ConfigToolTipText = "";
          this.QuatenexRisTextItem.ConfigValue = "";
          this.QuatenexRisTextItem.Location = new System.Drawing.Point(8, 120);
          this.QuatenexRisTextItem.Name = "QuatenexRisTextItem";
          this.QuatenexRisTextItem.PasswordChar = '\0';
          this.QuatenexRisTextItem.Size = new System.Drawing.Size(883, 57);
          this.QuatenexRisTextItem.TabIndex = 9;
          this.QuatenexRisTextItem.TextBoxEnabled = true;
          this.RSIHintLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.RSIHintLabel.Location = new System.Drawing.Point(16, 272);
          this.RSIHintLabel.Name = "RSIHintLabel";
          this.RSIHintLabel.Size = new System.Drawing.Size(891, 48);
          this.RSIHintLabel.TabIndex = 10;
          this.RSIHintLabel.Text = "Placeholder text for the designer";
          this.RSIPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.RSIPanel.Controls.Add(this.RSIHintLabel);
          this.RSIPanel.Controls.Add(this.TalkStationTextItem);
          this.RSIPanel.Controls.Add(this.QuatenexRisTextItem);
          this.RSIPanel.Controls.Add(this.ApplyRSIButton);
          this.RSIPanel.Location = new System.Drawing.Point(16, 392);
          this.RSIPanel.Name = "RSIPanel";
          this.RSIPanel.Size = new System.Drawing.Size(923, 104);
          this.RSIPanel.TabIndex = 11;
          this.RSIPanel.TabStop = false;
          this.RSIPanel.Text = "Reporting System Integration";
          this.ApplyRSIButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
          this.ApplyRSIButton.Location = new System.Drawing.Point(779, 240);
          this.ApplyRSIButton.Name = "ApplyRSIButton";
          this.ApplyRSIButton.Size = new System.Drawing.Size(128, 24);
          this.ApplyRSIButton.TabIndex = 11;
          this.ApplyRSIButton.Text = "ApplyRSIButton";
          this.ApplyRSIButton.Click += new System.EventHandler(this.ApplyRSIButton_Click);
          this.LogoutPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.LogoutPanel.Controls.Add(this.LogoutButton);
          this.LogoutPanel.Controls.Add(this.MappingToLabel);
          this.LogoutPanel.Controls.Add(this.ApplyEnterpriseButton);
          this.LogoutPanel.Location = new System.Drawing.Point(16, 400);
          this.LogoutPanel.Name = "LogoutPanel";
          this.LogoutPanel.Size = new System.Drawing.Size(872, 152);
          this.LogoutPanel.TabIndex = 12;
          this.LogoutButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
          this.LogoutButton.Location = new System.Drawing.Point(720, 112);
          this.LogoutButton.Name = "LogoutButton";
          this.LogoutButton.Size = new System.Drawing.Size(137, 24);
          this.LogoutButton.TabIndex = 8;
          this.LogoutButton.Text = "LogoutButton";
          this.LogoutButton.Click += new System.EventHandler(this.LogoutButton_Click);
          this.LoginPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.LoginPanel.Controls.Add(this.LoginButton);
          this.LoginPanel.Controls.Add(this.PasswordConfigTextItem);
          this.LoginPanel.Controls.Add(this.LoginConfigTextItem);
          this.LoginPanel.Location = new System.Drawing.Point(16, 400);
          this.LoginPanel.Name = "LoginPanel";
          this.LoginPanel.Size = new System.Drawing.Size(931, 176);
          this.LoginPanel.TabIndex = 13;
          this.CurrentMappingListBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.CurrentMappingListBox.ConfigText = "";
          this.CurrentMappingListBox.ConfigTitle = "CurrentMappingListBox";
          this.CurrentMappingListBox.ConfigToolTipText = "";
          this.CurrentMappingListBox.DataSource = null;
          this.CurrentMappingListBox.DisplayMember = "";
          this.CurrentMappingListBox.Location = new System.Drawing.Point(16, 24);
          this.CurrentMappingListBox.Name = "CurrentMappingListBox";
          this.CurrentMappingListBox.SelectedIndex = -1;
          this.CurrentMappingListBox.SelectedItem = null;
          this.CurrentMappingListBox.SelectedValue = null;
          this.CurrentMappingListBox.SelectionMode = System.Windows.Forms.SelectionMode.One;
          this.CurrentMappingListBox.Size = new System.Drawing.Size(923, 30);
          this.CurrentMappingListBox.TabIndex = 12;
          this.CurrentMappingListBox.TabStop = false;
          this.CurrentMappingListBox.ValueMember = "";
          this.ExistingMappingHintLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.ExistingMappingHintLabel.Location = new System.Drawing.Point(24, 168);
          this.ExistingMappingHintLabel.Name = "ExistingMappingHintLabel";
          this.ExistingMappingHintLabel.Size = new System.Drawing.Size(915, 160);
          this.ExistingMappingHintLabel.TabIndex = 13;
          this.ExistingMappingHintLabel.Text = "ExistingMappingHintLabel";
          this.ServerNameComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.ServerNameComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.ServerNameComboBox.Location = new System.Drawing.Point(16, 24);
          this.ServerNameComboBox.Name = "ServerNameComboBox";
          this.ServerNameComboBox.Size = new System.Drawing.Size(672, 32);
          this.ServerNameComboBox.TabIndex = 12;
          this.ServerNameComboBox.SelectedIndexChanged += new System.EventHandler(this.ServerNameComboBox_SelectedIndexChanged);
          this.searchPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.searchPanel.Controls.Add(this.searchButton);
          this.searchPanel.Controls.Add(this.searchTextBox);
          this.searchPanel.Location = new System.Drawing.Point(16, 64);
          this.searchPanel.Name = "searchPanel";
          this.searchPanel.Size = new System.Drawing.Size(931, 56);
          this.searchPanel.TabIndex = 15;
          this.searchButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
          this.searchButton.Location = new System.Drawing.Point(783, 8);
          this.searchButton.Name = "searchButton";
          this.searchButton.Size = new System.Drawing.Size(137, 24);
          this.searchButton.TabIndex = 15;
          this.searchButton.Text = "searchButton";
          this.searchButton.Click += new System.EventHandler(this.searchButton_Click);
          this.searchTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
          this.searchTextBox.Location = new System.Drawing.Point(8, 8);
          this.searchTextBox.Name = "searchTextBox";
          this.searchTextBox.Size = new System.Drawing.Size(767, 32);
          this.searchTextBox.TabIndex = 14;
          this.searchTextBox.Text = "";
          this.searchTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.searchTextBox_KeyUp);
          this.Name = "UserConfigEnterpriseMapping";
          this.Size = new System.Drawing.Size(1916, 1158);
          this.panelLeft.ResumeLayout(false);
          this.panelRight.ResumeLayout(false);
          this.navPanel.ResumeLayout(false);
          this.RSIPanel.ResumeLayout(false);
          this.LogoutPanel.ResumeLayout(false);
          this.LoginPanel.ResumeLayout(false);
          this.searchPanel.ResumeLayout(false);

      }
		#endregion

      /// <summary>
      /// Opens the context menu only when the right-click lands on an item; IndexFromPoint returns
      /// -1 over empty space.
      /// </summary>
      private void CurrentMappingListBox_MouseUp(object sender, MouseEventArgs e)
      {
         if (e.Button == MouseButtons.Right)
         {
            int index = CurrentMappingListBox.IndexFromPoint(e.X, e.Y);

            if (index != -1)
               contextMenu.Show(CurrentMappingListBox, new Point(e.X, e.Y));
         }
      }

      /// <summary>
      /// Selects the item under a right-click on mouse-down, so that the Delete command opened on
      /// mouse-up acts on that item.
      /// </summary>
      private void CurrentMappingListBox_MouseDown(object sender, MouseEventArgs e)
      {
         if (e.Button == MouseButtons.Right)
         {
            int index = CurrentMappingListBox.IndexFromPoint(e.X, e.Y);

            if (index != -1)
               CurrentMappingListBox.SetSelected(index, true);
         }
      }
		

      /// <summary>
      /// After deleting, InitUserForm clears the pending mapping, because the deletion may have
      /// changed the navigator's selection.
      /// </summary>
      private void miDelete_Click(object sender, EventArgs e)
      {
         this.Cursor = Cursors.WaitCursor;
         
         DeleteMapping();
         
         InitUserForm();

         this.Cursor = Cursors.Default;
      }


    /// <summary>
    /// Dispatches on IsUserMapping. The following InitUserForm clears the tree selection and the
    /// label, so another Apply needs a fresh selection.
    /// </summary>
    private void ApplyEnterpriseButton_Click(object sender, EventArgs e)
    {   

       this.Cursor = Cursors.WaitCursor;

       if(!IsUserMapping)
           DoRoleBasedMapping();
       else
           DoUserBasedEnterpriseMapping();
                  
       InitUserForm();

       this.Cursor = Cursors.Default;
   }
		
    /// <summary>
    /// Sets the mapping mode and rebuilds the server list. GetServerList runs through
    /// ThrowableCallWrapper; when the call does not succeed, foundServers stays null, the server
    /// combo stays empty and LoginButton stays disabled. Cached roles are then cleared for every
    /// listed server, so the panel starts logged out, and the view choices are added according to
    /// the mode.
    /// </summary>
    private void SetMappingType(bool type)
    {

       IsUserMapping = type;

       InitUserForm();

       MappingToLabel.Text = "";
       MappingTreeView.Nodes.Clear();
       ServerNameComboBox.Items.Clear();


       XmlSerializableHashtable.Entry[] foundServers = null;
       ThrowableCallWrapper wrapper = new ThrowableCallWrapper();
       ThrowableCallWrapperResult returnStatus = wrapper.WrapCall(new DelegateGetServerList(
          userConfigAgent.GetServerList), new object[0]);

       if (returnStatus == ThrowableCallWrapperResult.Success)
       {
         foundServers = (XmlSerializableHashtable.Entry[]) wrapper.WrapCallReturnObject;
       }


       if(foundServers != null)
       {
          foreach(XmlSerializableHashtable.Entry e in foundServers)
          {
             EntryWrap ew = new EntryWrap(e);
             ServerNameComboBox.Items.Add(ew) ;
             // Set on every pass, but the effect is simply that any returned server enables login.
             LoginButton.Enabled                    = true;
          }
       }

       ClearAllServerRoles();


       if( IsUserMapping == false)
       {
          ServerViewComboBox.Items.Add ( new EntryWrap(EntryWrap.ViewType.GroupView));
          ServerViewComboBox.Items.Add ( new EntryWrap(EntryWrap.ViewType.UserView));
       }
       else
       {
          ServerViewComboBox.Items.Add ( new EntryWrap(EntryWrap.ViewType.UserView));
       }

       RSIPanel.Visible = false;

       // Fires ServerViewComboBox_SelectedIndexChanged. It searches only when searchPanel is
       // enabled, which it is not at this point.
       ServerViewComboBox.SelectedIndex = 0;

       // Selecting the first server fires ServerNameComboBox_SelectedIndexChanged, which titles
       // the credential boxes with that server's name.
       if(ServerNameComboBox.Items.Count > 0)
          ServerNameComboBox.SelectedIndex = 0;
    }


    /// <summary>
    /// Discards the agent's cached roles for every server in the combo, keyed by
    /// EntryWrap.ToString(), the same key that LoadAvailableMappingData and LogoutButton_Click use.
    /// </summary>
    private void ClearAllServerRoles()
    {
       foreach(EntryWrap e in ServerNameComboBox.Items)
       {
          userConfigAgent.ClearServerRoles(e.ToString());
       }
    }



    /// <summary>
    /// Rebuilds the tree from a search result; a null result leaves the tree as it was. Empty Role
    /// and User tables give a single untagged "no match" node, which AfterSelect ignores. Otherwise
    /// the group view lists Role rows and the user view lists User rows, and each node's Tag holds
    /// its row for the Do*Mapping methods to read.
    /// </summary>
    private void FillMappingTree(RoleData userRoleData)
    {
         if (userRoleData != null)
         {
            MappingTreeView.Nodes.Clear();
            MappingTreeView.BeginUpdate();

            if (userRoleData.Role.Count < 1 && userRoleData.User.Count < 1)
            {
               TreeNode newNode = new TreeNode();
               newNode.Tag = null;
               newNode.Text = LR.GetString("LR_NO_MATCH_FOUND");
               newNode.ForeColor = Color.White;
               MappingTreeView.Nodes.Add(newNode);
            }
            else
            {
               EntryWrap view = ServerViewComboBox.SelectedItem as EntryWrap;

               if (view != null && (view.viewType == EntryWrap.ViewType.GroupView))
               {
                  foreach (RoleData.RoleRow role in userRoleData.Role)
                  {
                     TreeNode newNode = new TreeNode();
                     newNode.Tag = role;
                     newNode.Text = role["Name"].ToString();

                     MappingTreeView.Nodes.Add(newNode);
                  }
               }
               else if (view != null && view.viewType == EntryWrap.ViewType.UserView)
               {
                  foreach (RoleData.UserRow user in userRoleData.User)
                  {
                     TreeNode newNode = new TreeNode();
                     newNode.Tag = user;
                     newNode.Text = user["Name"].ToString();

                     MappingTreeView.Nodes.Add(newNode);
                  }
               }
            }

            // Sorts the nodes alphabetically by their text, whatever order the server returned.
            MappingTreeView.Sorted = true;
            MappingTreeView.EndUpdate();
            MappingTreeView.ExpandAll();
            // A rebuilt tree has no selection, so Apply is disabled until the user picks a node.
            ApplyEnterpriseButton.Enabled = false;
            MappingTreeView.SelectedNode = null;
         }
    }

      //	Calls the relevant method in the Security Web Service via our user
      //  config service agent
      private ReturnCodes GetServerRolesUsers(string server, string userName, string password,
         string groupCriteria, string userCriteria,
         ref RoleData tmp)
      {
         // Cleared first so that a negative result leaves nothing behind for
         // MappingGetServerRolesUsers to pick up.
         enterpriseRoleData = null;
         ReturnCodes p_result = userConfigAgent.GetServerRolesUsers(server, userName, password,
            groupCriteria, userCriteria,
            ref tmp);

         if (p_result >= 0)
         {
            enterpriseRoleData = tmp;
         }

         return p_result;
      }

      // Wrap call to throw exception in main thread
      private ReturnCodes MappingGetServerRolesUsers(string server, string userName, string password,
         string groupCriteria, string userCriteria,
         ref RoleData tmp)
      {
          // Returned unchanged whenever the wrapper does not report Success, so callers see this
          // code instead of an exception.
          int p_retCode = -9999;
         

         Cursor.Current = Cursors.WaitCursor;

         ThrowableCallWrapper wrapper = new ThrowableCallWrapper();
         ThrowableCallWrapperResult returnStatus = wrapper.WrapCall(new DelegateGetServerRolesUsers(
            GetServerRolesUsers),
            new object[] {server, userName, password,
                                groupCriteria, userCriteria, tmp});

         if (returnStatus == ThrowableCallWrapperResult.Success)
         {
            // The roles come from the static enterpriseRoleData that GetServerRolesUsers filled.
            // The static is cleared at once, so one call's data cannot leak into the next.
            tmp = enterpriseRoleData;
            enterpriseRoleData = null;
            p_retCode = (int)wrapper.WrapCallReturnObject;
         }

         Cursor.Current = Cursors.Default;

         return (ReturnCodes)p_retCode;
      }

    /// <summary>
    /// Attempts a login by querying the selected server with the typed credentials and fixed
    /// criteria strings. Only ReturnCodes.SQL_SUCCESS counts as success. Success shows one status
    /// node and swaps in the LogoutPanel with search enabled; any other code shows the login-failed
    /// dialog and leaves the panels as they were.
    /// </summary>
    private void LoginGetServerRoles()
    {
       // Stored before the call, so later searches reuse them; after a failed attempt they still
       // hold the rejected values.
       passwordEnt     = PasswordConfigTextItem.ConfigValue;
       userNameEnt     = LoginConfigTextItem.ConfigValue;

       MappingTreeView.Nodes.Clear();


       EntryWrap ew    = ServerNameComboBox.SelectedItem as EntryWrap;

       // With no server selected the method returns after clearing the tree and storing the
       // credentials.
       if(ew == null)
          return;

       string server = ew.ToString();

       RoleData tmp = null;

       ReturnCodes retCode = MappingGetServerRolesUsers(server, userNameEnt, passwordEnt,
                                      "xxxxxxxxxxxxxxxxxxxxx", "xxxxxxxxxxxxxxxxxxxxx", ref tmp);

       if(retCode == ReturnCodes.SQL_SUCCESS)
       {
          TreeNode newNode = new TreeNode();
          newNode.Tag  = null;
          newNode.Text = LR.GetString("LR_LOGIN") + " " + LR.GetString("LR_SUCCESS") + ": " + ew;
          newNode.ForeColor = Color.White;
          MappingTreeView.Nodes.Add(newNode);

          LogoutPanel.Visible = true;
          searchPanel.Enabled = true;
          LoginPanel.Visible  = false;
       }
       else
          GenericDialog.Show(this, LR.GetString("LR_LOGIN_FAILED_FOR_USER", LoginConfigTextItem.ConfigValue), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
    }


    /// <summary>
    /// Searches the selected server with the stored credentials. The group view puts the text into
    /// the group criteria and the user view into the user criteria; the other criteria keeps its
    /// fixed string. Both combos must have a selection, otherwise nothing happens.
    /// </summary>
    private void PerformSearchAtServer()
    {   
       EntryWrap serverEW          = ServerNameComboBox.SelectedItem as EntryWrap;
       EntryWrap viewEW                  = ServerViewComboBox.SelectedItem as EntryWrap;

       if(serverEW == null || viewEW == null)
         return;

       string search = searchTextBox.Text;
       string aGroupCriteria = "xxxxxxxxxxxxxxxxxxxxx";
       string aUserCriteria  = "xxxxxxxxxxxxxxxxxxxxx";

      // Wraps the text in asterisks, so "lab" becomes "*lab*". Empty text is passed on as an empty
      // string.
      if(!string.IsNullOrEmpty(search))
      {
         // put wild cards round the search string
         search = string.Format("*{0}*", search);
      }


       if(viewEW.viewType == EntryWrap.ViewType.GroupView)
          aGroupCriteria = search;
         else
          aUserCriteria = search;

       string server = serverEW.ToString();
          
       RoleData tmp = null;
       int sqlRetCode = (int) MappingGetServerRolesUsers(server, userNameEnt, passwordEnt,aGroupCriteria,aUserCriteria,ref tmp);

       // -20 and -21 both replace the tree with a single "max results exceeded" node, success
       // fills the tree from tmp, and any other code shows the login-failed dialog.
       switch(sqlRetCode)
       {
         case -21:
         case -20:
            MappingTreeView.Nodes.Clear();
            TreeNode newNode= new TreeNode() 
            {                  
               Tag            = null, 
               ForeColor      = Color.White, 
               Text           = LR.GetString("LR_MAX_RESULTS_EXCEEDED")
            };
            MappingTreeView.Nodes.Add(newNode);
          break;

         case (int) ReturnCodes.SQL_SUCCESS:
            FillMappingTree(tmp);
            break;

         default:
            GenericDialog.Show(this, LR.GetString("LR_LOGIN_FAILED_FOR_USER", LoginConfigTextItem.ConfigValue), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
            break;
       }
    }


    /// <summary>
    /// Removes a group mapping through RolesEntity, working on the navigator's shared UserRoleData,
    /// and then saves the whole dataset.
    /// </summary>
    private void DeleteEnterpriseMapping(int rolesId, string groupDn, string domain)
    {

       RolesEntity rolesEntity      = new RolesEntity() {PrimaryDataSet= UserConfigController.Navigator.UserRoleData};
       RolesEntity.DeleteMapping(rolesEntity, rolesId, groupDn, domain);
      
       UserConfigController.ControllerWSSaveRoles(UserConfigController.Navigator.UserRoleData);
    }


    /// <summary>
    /// Marks the User row as deleted in UserRoleData; the row is removed on the server only by the
    /// save that follows.
    /// </summary>
    private void DeleteUserMapping(GroupWrap userMapping)
    {
       
       userMapping.UserRow.Delete();

       UserConfigController.ControllerWSSaveRoles(UserConfigController.Navigator.UserRoleData);
    }

    /// <summary>
    /// Adds the group mapping, then finds the new Group row by source name, role ID and domain to
    /// store the display name before saving. If the lookup finds no row, the name is not set.
    /// </summary>
    private void AddGroupMapping(int rolesId, string groupDn, string domain, string groupName)
    {
       RolesEntity rolesEntity                  = new RolesEntity() {PrimaryDataSet= UserConfigController.Navigator.UserRoleData};
       RolesEntity.AddMapping(rolesEntity, rolesId, groupDn, domain);

       RoleData.GroupRow row = UserConfigController.Navigator.UserRoleData.Group.FindByDataSrcNameRoleIDDomainName(groupDn, rolesId, domain);
       if(row != null)
       {
          row.Name = groupName;
       }

       UserConfigController.ControllerWSSaveRoles(UserConfigController.Navigator.UserRoleData);
    }



    /// <summary>
    /// Adds one User row for a profile and saves. For RIS and NTS accounts, rows of the same type
    /// belonging to the navigator's current profile are deleted first, so each profile keeps at
    /// most one of each. Without a server, DomainName takes the type name; for example, an RIS row
    /// gets "RIS".
    /// </summary>
    private void AddUserMapping(int userProfileID, string enterpriseDN, string userName, UserAccountTypes accountType, string server)
    {

       if(accountType == UserAccountTypes.RIS || accountType == UserAccountTypes.NTS)
       {
            // delete any existing RIS/NTS entries
            RoleData.UserProfileRow parentUserProfile = UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow;

            if(parentUserProfile != null)
            {
                RoleData.UserRow[] foundRows = UserConfigController.Navigator.UserRoleData.User.Select(
                "ProfileId = " + parentUserProfile.ID + " AND Type ='"+ accountType + "'") as 
                RoleData.UserRow[];

                if(foundRows != null)
                {
                    foreach(RoleData.UserRow existing in foundRows)
                        existing.Delete();
                }
            }

       }

       // NewUserRow only creates a detached row; it becomes part of the table only with AddUserRow
       // below.
       RoleData.UserRow userRow     = UserConfigController.Navigator.UserRoleData.User.NewUserRow();

       userRow.DataSrcName        = enterpriseDN;
       userRow.ProfileId              = userProfileID;
       userRow.Name                   = userName;
       userRow.Type                   = accountType.ToString();

       if(server != null)
          userRow.DomainName         = server;
       else
          userRow.DomainName         = accountType.ToString();
      
       UserConfigController.Navigator.UserRoleData.User.AddUserRow(userRow);

       UserConfigController.ControllerWSSaveRoles(UserConfigController.Navigator.UserRoleData);
    }



    /// <summary>
    /// Maps the selected tree entry onto the current role. Both a selected node and a non-empty
    /// MappingToLabel are required; the label is filled only by a user selection in AfterSelect.
    /// The group view adds a group mapping. The user view refuses a user whose DataSrcName already
    /// appears in any User row and otherwise adds the user directly to the role. The mapping list
    /// is refreshed in every case.
    /// </summary>
    private void DoRoleBasedMapping()
    {
       EntryWrap view                  = ServerViewComboBox.SelectedItem as EntryWrap;
       EntryWrap serverEW              = ServerNameComboBox.SelectedItem as EntryWrap;


       if(MappingTreeView.SelectedNode != null && MappingToLabel.Text.Length > 0)
       {
          RoleData.RoleRow profileRow = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;

          if(view != null && (view.viewType == EntryWrap.ViewType.GroupView))
          {
             // The tree node's Tag holds the Role or User row placed there by FillMappingTree.
             RoleData.RoleRow enterpriseGroup    = MappingTreeView.SelectedNode.Tag as RoleData.RoleRow;
             AddGroupMapping(profileRow.ID, enterpriseGroup.DataSrcName, serverEW.ToString(), enterpriseGroup.Name);
            }
            else
            {
                RoleData.UserRow enterpriseUser     = MappingTreeView.SelectedNode.Tag as RoleData.UserRow;

                RoleData.UserRow[] foundRows        = UserConfigController.Navigator.UserRoleData.User.Select(
                                                                   "DataSrcName = '" + DataSetHelper.EscapeString(enterpriseUser.DataSrcName) + "'") as
                                                                    RoleData.UserRow[];

                if(foundRows != null && foundRows.Length > 0)
                {
                    errorProvider.SetError(ApplyEnterpriseButton, LR.GetString("LR_USER_ALREADY_MAPPED"));
                }
                else
                {
                    errorProvider.SetError(ApplyEnterpriseButton, "");
                    // Builds the login ID as the user's name plus "@" plus the server entry's
                    // text; "sam" on server "dir1" gives "sam@dir1".
                    string ntsid                        = enterpriseUser.Name + "@" + serverEW;

                    // we can add directly to role in this case
                    RolesEntity.AddUserToRole(UserConfigController.Navigator.UserRoleData,  // The User Role Data 
                                              profileRow.DataSrcName,                       // The DN of the role
                                              serverEW.ToString(),                          // The directory
                                              enterpriseUser.DataSrcName,                   // The DN of the user
                                              ntsid,                                        // The NTSID of the user 
                                              true);                                        // Disable the network login

                    UserConfigController.ControllerWSSaveRoles(UserConfigController.Navigator.UserRoleData);

                    // Reselects the role so that the navigator shows the newly added member.
                    UserConfigController.Navigator.SelectNode(profileRow.DataSrcName);

                }
            }
       }

       RefreshCurrentMappings();
    }


    /// <summary>
    /// Maps the selected directory user onto the current user profile as an Enterprise account. The
    /// duplicate check covers User rows of every profile, not only the current one; a duplicate
    /// sets the error on Apply, and ApplyEnterpriseButton_Leave clears it again.
    /// </summary>
    private void DoUserBasedEnterpriseMapping()
    {
       RoleData.UserProfileRow profileRow = UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow;

       if(MappingTreeView.SelectedNode != null && MappingToLabel.Text.Length > 0)
       {
          RoleData.UserRow enterpriseUser     = MappingTreeView.SelectedNode.Tag as RoleData.UserRow;

          if(enterpriseUser != null)
          {
             RoleData.UserRow[] foundRows        = UserConfigController.Navigator.UserRoleData.User.Select(
                "DataSrcName = '" + DataSetHelper.EscapeString(enterpriseUser.DataSrcName) + "'") as
                RoleData.UserRow[];

             if(foundRows != null && foundRows.Length > 0)
             {
                errorProvider.SetError(ApplyEnterpriseButton, LR.GetString("LR_USER_ALREADY_MAPPED"));
             }
             else
             {   
                EntryWrap serverEW              = ServerNameComboBox.SelectedItem as EntryWrap;
          
               AddUserMapping(profileRow.ID, enterpriseUser.DataSrcName, enterpriseUser.Name, UserAccountTypes.Enterprise, serverEW.ToString());
             }
            }
         }      
       RefreshCurrentMappings();
    }


    /// <summary>
    /// Adds an NTS or RIS account for each visible, non-empty field, using the typed value as both
    /// source name and name. Because the server argument is null, AddUserMapping stores the type
    /// name as the domain.
    /// </summary>
    private void DoUserBasedRSIMapping()
    {
       RoleData.UserProfileRow profileRow = (UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow);

       // add partner talk station
       if(TalkStationTextItem.Visible && TalkStationTextItem.ConfigValue.Length > 0)
            AddUserMapping(profileRow.ID, TalkStationTextItem.ConfigValue, TalkStationTextItem.ConfigValue, UserAccountTypes.NTS, null);

       if(QuatenexRisTextItem.Visible && QuatenexRisTextItem.ConfigValue.Length > 0)
           AddUserMapping(profileRow.ID, QuatenexRisTextItem.ConfigValue, QuatenexRisTextItem.ConfigValue, UserAccountTypes.RIS, null);
      

       RefreshCurrentMappings();
    }

    /// <summary>
    /// Marks as deleted each User row of the current profile whose DataSrcName has no match in
    /// UserInfoData.User, and returns true if it marked any. It returns false when the current row
    /// is not a profile, and it does not save, so the caller must.
    /// </summary>
    public static bool DeleteAllMappingsForCurrentNode()
    {
        bool mappingsDeleted = false;

        if(UserConfigController.Navigator.CurrentDataRow != null)
        {
            // method should only be called in USER Mode
            RoleData.UserProfileRow profileRow = UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow;

            if(profileRow == null)
                return false;

            RoleData.UserRow[] foundRows        = UserConfigController.Navigator.UserRoleData.User.Select(
                    "ProfileId = " + profileRow.ID) as
                    RoleData.UserRow[];

            if(foundRows != null)
            {
                foreach(RoleData.UserRow mapping in foundRows)
                {
                   // only mapped users - something in the user info data signifies enterprise mappings
                   string filter = "DataSrcName ='" +  DataSetHelper.EscapeString(mapping.DataSrcName) + "'";
                   DataRow[] foundUserRows = UserConfigController.Navigator.UserInfoData.User.Select(filter);

                   if(foundUserRows.Length == 0)                   
                   {
                       mapping.Delete();
                       mappingsDeleted = true;
                   }
                 }
               }
            }
         return mappingsDeleted;
    }


    /// <summary>
    /// Deletes each selected mapping: enterprise entries go through RolesEntity and user entries
    /// are deleted as rows, with a save after each one. The active navigator node is read
    /// beforehand so that it can be reselected afterwards. If the list is then empty and the
    /// current profile has no User rows left at all, the profile itself is deleted and its parent
    /// role is selected.
    /// </summary>
    private void DeleteMapping()
    {
       object[] selection = CurrentMappingListBox.SelectedItems;

       if(selection.Length > 0)
       {
          string nodeText = "";
          string nodeTag = "";
          UserConfigEditUser.GetActiveNode(ref nodeText , ref nodeTag);
          
          foreach (GroupWrap userMapping in selection)
          {
             if(userMapping.IsEnterprise)
             {
                DeleteEnterpriseMapping(userMapping.RoleRow.ID, userMapping.GroupRow.DataSrcName, userMapping.GroupRow.DomainName);
             }
             else
             {
                DeleteUserMapping(userMapping);
             }
          }

          // With a tag, the node text is selected first and then the node text together with the
          // tag; without a tag, only the text is selected.
          if (nodeTag.Length > 0)
          {
             UserConfigController.Navigator.SelectNode(nodeText);
             UserConfigController.Navigator.SelectNode(nodeText, nodeTag);
          }
          else
          {
             UserConfigController.Navigator.SelectNode(nodeText);
          }

          RefreshCurrentMappings();

          // Checks if "group mapping" has been deleted in User Mode then
          // Deletes that user profile also in user mode!
          // This is required only at group level in user mode

             if ((CurrentMappingListBox.Items.Length == 0) && (UserConfigController.Navigator.CurrentDataRow != null))
             {                
               // dont bother if we have a role selected
               if(UserConfigController.Navigator.CurrentDataRow is RoleData.RoleRow)
                    return;

               if( UserConfigController.Navigator.CurrentDataRow is RoleData.UserProfileRow)
               {
                  RoleData.UserProfileRow profileRow       = UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow;

                  // if no user mappings
                  DataRow[] foundRows = 
                        UserConfigController.Navigator.UserRoleData.User.Select("ProfileId=" + profileRow.ID);

                  if(foundRows.Length == 0)
                  {
                     RoleData.RoleRow role = UserConfigController.Navigator.ParentDataRow as RoleData.RoleRow;

                     profileRow.Delete();
                     UserConfigController.ControllerWSSaveRoles(UserConfigController.Navigator.UserRoleData);

                     if(role != null   )
                     {
                        UserConfigController.Navigator.SelectNode(role.DataSrcName);
                     }
                     else
                     {
                        // When the profile has no parent role, selection falls back to the role
                        // with ID 1.
                        UserConfigController.Navigator.SelectNode(UserConfigController.Navigator.UserRoleData.Role.FindByID(1).DataSrcName);
                     }
                  }
               }
            }
          }
        }

      /// <summary>
      /// Fills the existing-mappings list: Group rows for the current role, or User rows for the
      /// current profile. Any exception is logged at debug level and leaves the list with whatever
      /// items were added before it.
      /// </summary>
      private void RefreshCurrentMappings()
      {
         CurrentMappingListBox.Clear();
         try
         {
            if (UserConfigController.Navigator.CurrentDataRow is RoleData.RoleRow)
            {
               RoleData.RoleRow roleRow = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;

               RoleData.GroupRow[] existingRoleMapping = UserConfigController.Navigator.UserRoleData.Group.Select(
                  "RoleID = " + roleRow.ID) as
                  RoleData.GroupRow[];

               if (existingRoleMapping != null && existingRoleMapping.Length > 0)
               {
                  foreach (RoleData.GroupRow row in existingRoleMapping)
                  {
                     GroupWrap groupWrap = new GroupWrap(row, UserConfigController.Navigator.UserRoleData);
                     CurrentMappingListBox.AddItem(groupWrap);
                  }
               }
            }
            else if (UserConfigController.Navigator.CurrentDataRow is RoleData.UserProfileRow)
            {
               RoleData.UserProfileRow profileRow = UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow;

               RoleData.UserRow[] foundRows = UserConfigController.Navigator.UserRoleData.User.Select(
                  "ProfileId = " + profileRow.ID) as
                  RoleData.UserRow[];

               if (foundRows != null && foundRows.Length > 0)
               {
                  foreach (RoleData.UserRow mapping in foundRows)
                  {

                     if(!mapping.IsDataSrcNameNull())
                     {
                         // we filter out the RIS/NTS settings here
                         string filter = "DataSrcName ='" +  DataSetHelper.EscapeString(mapping.DataSrcName) + "'";
                         DataRow[] foundUserRows = UserConfigController.Navigator.UserInfoData.User.Select(filter);

                         // Rows matching exactly one UserInfoData user are skipped.
                         // DeleteAllMappingsForCurrentNode instead tests for zero matches, so here
                         // rows with two or more matches are listed as well.
                         if(foundUserRows.Length != 1) // only mapped users
                         {
                             GroupWrap groupWrap      = new GroupWrap(mapping, UserConfigController.Navigator.UserRoleData);
                             CurrentMappingListBox.AddItem(groupWrap);
                          }
                      }
                  }
               }
            }
         }
         catch (Exception p_ex)
         {
            log.Debug("RefreshCurrentMappings():  Non-fatal error. No mappings exist. Exception is: " + p_ex.Message);
         }

      }

    /// <summary>
    /// Logs out of the selected server: its cached roles and the stored credentials are dropped,
    /// and the panel returns to credential entry.
    /// </summary>
    private void LogoutButton_Click(object sender, EventArgs e)
    {
       EntryWrap serverEW        = ServerNameComboBox.SelectedItem as EntryWrap;
       userConfigAgent.ClearServerRoles(serverEW.ToString());

       InitUserForm();

       passwordEnt = "";
       userNameEnt = "";
       MappingTreeView.Nodes.Clear();

       LoginPanel.Visible = true;
       LogoutPanel.Visible= false;
       searchPanel.Enabled= false;
    }


    /// <summary>
    /// Changing the view clears the inputs and, once logged in, searches again with the current
    /// text, so the tree matches the new view.
    /// </summary>
    private void ServerViewComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
       // The boxes are cleared only while logged in; the search that follows uses the static
       // credentials, not these boxes.
       if(searchPanel.Enabled)
       {
          PasswordConfigTextItem.ConfigValue = "";
          LoginConfigTextItem.ConfigValue    = "";
       }
       MappingToLabel.Text                = "";
      
       TalkStationTextItem.ConfigValue    = "";
       QuatenexRisTextItem.ConfigValue        = "";
      
       MappingTreeView.SelectedNode       = null;
       
       EntryWrap serverEW                 = ServerNameComboBox.SelectedItem as EntryWrap;
     
       if(serverEW != null && searchPanel.Enabled)
          PerformSearchAtServer();
    }

    /// <summary>
    /// Runs when panelMain's visibility changes, bringing the login panels and the tree back in
    /// line with whatever roles the agent still holds for the selected server.
    /// </summary>
    private void UpdateCurrentMappingData(object sender, EventArgs e)
    {
        EntryWrap serverEW = ServerNameComboBox.SelectedItem as EntryWrap;
          
        if(serverEW != null)
            LoadAvailableMappingData(serverEW.ToString());
    }


    /// <summary>
    /// A server change resets the form and the stored credentials, titles the credential boxes with
    /// the server, for example "dir1: Password", and returns to the logged-out state. The agent's
    /// cached roles for the previous server are not cleared here.
    /// </summary>
    private void ServerNameComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {     
       InitUserForm();

       passwordEnt  = "";
       userNameEnt  = "";

       EntryWrap serverEW           = ServerNameComboBox.SelectedItem as EntryWrap;
       string server                = serverEW.ToString();
      
       PasswordConfigTextItem.ConfigTitle = server + ": " + LR.GetString("LR_PASSWORD");
       LoginConfigTextItem.ConfigTitle    = server + ": " + LR.GetString("LR_USER_ID");

       MappingTreeView.Nodes.Clear();

       LogoutPanel.Visible = false;
       searchPanel.Enabled = false;
       LoginPanel.Visible  = true;
    }


    /// <summary>
    /// A non-null result from the agent's GetServerRoles counts as an active login, so the tree is
    /// filled and search is enabled; null means logged out.
    /// </summary>
    private void LoadAvailableMappingData(string serverName)
    {
         MappingTreeView.Nodes.Clear();

         RoleData roleData;
         if ((roleData = userConfigAgent.GetServerRoles(serverName)) != null)
         {
             LoginPanel.Visible  = false;
             LogoutPanel.Visible = true;
             searchPanel.Enabled = true;

             FillMappingTree(roleData);

         }
         else
         {
             InitUserForm();
             LogoutPanel.Visible = false;
             searchPanel.Enabled = false;
             LoginPanel.Visible  = true;
         }
    }

   /// <summary>
   /// Reacts only when the expired server equals the selected one by exact string comparison. The
   /// stored credentials are kept.
   /// </summary>
   private void userConfigAgent_MappingListExpired(Object sender, MappingListEventArgs e)
   {
      EntryWrap serverEW           = ServerNameComboBox.SelectedItem as EntryWrap;

      if(serverEW != null)
      {
         string server                = serverEW.ToString();

         if(server == e.Server)
         {
            MappingTreeView.Nodes.Clear();

            LogoutPanel.Visible = false;
            searchPanel.Enabled = false;
            LoginPanel.Visible  = true;
         }
      }
   }

   /// <summary>
   /// Only selections made by mouse or keyboard prepare a mapping; programmatic selections disable
   /// Apply and clear the selection. Untagged status nodes clear the label. The label names the
   /// selected entry and the current row: for a role, the group view uses the "mapped to" text and
   /// the user view the "added to" text, while a profile always uses "mapped to".
   /// </summary>
   private void MappingTreeView_AfterSelect(object sender, TreeViewEventArgs e)
   {
      if (e.Action == TreeViewAction.ByMouse || e.Action == TreeViewAction.ByKeyboard)
      {
         if (MappingTreeView.SelectedNode != null && MappingTreeView.SelectedNode.Tag != null)
         {
            EntryWrap view = ServerViewComboBox.SelectedItem as EntryWrap;

            DataRow selectedRow = MappingTreeView.SelectedNode.Tag as DataRow;

            string selectedEntry = selectedRow["Name"].ToString();

            DataRow current      = UserConfigController.Navigator.CurrentDataRow as DataRow;

            // With no current row there is nothing to map onto, so Apply stays disabled.
            if (current == null)
            {
               MappingToLabel.Text = "";
               ApplyEnterpriseButton.Enabled = false;
               return;
            }

            string rd = current["Name"].ToString();

            if (current is RoleData.RoleRow)
            {
               if(view != null &&  (view.viewType == EntryWrap.ViewType.GroupView))
               {
                  MappingToLabel.Text = LR.GetString("LR_BLAH_WILL_BE_MAPPED_TO_BLAH", selectedEntry, rd);
                  ApplyEnterpriseButton.Enabled = true;
               }
               else if(view != null && view.viewType == EntryWrap.ViewType.UserView)
               {
                  MappingToLabel.Text = LR.GetString("LR_BLAH_WILL_BE_ADDED_TO_BLAH", selectedEntry, rd);
                  ApplyEnterpriseButton.Enabled = true;
               }
            }
            else if (current is RoleData.UserProfileRow)
            {
               MappingToLabel.Text = LR.GetString("LR_BLAH_WILL_BE_MAPPED_TO_BLAH", selectedEntry, rd);
               ApplyEnterpriseButton.Enabled = true;
            }
         }
         else
         {
            MappingToLabel.Text = "";
            ApplyEnterpriseButton.Enabled = false;
         }
      }
      else
      {
         ApplyEnterpriseButton.Enabled = false;
         MappingTreeView.SelectedNode  = null;
      }
   }

   private void searchButton_Click(object sender, EventArgs e)
   {
       PerformSearchAtServer();
   }

   /// <summary>
   /// Enter runs the same search as the button.
   /// </summary>
   private void searchTextBox_KeyUp(object sender, KeyEventArgs e)
   {
       if(e.KeyCode == Keys.Enter)
       {
           PerformSearchAtServer();
       }
   }

   /// <summary>
   /// Clears the "already mapped" error once focus leaves the button.
   /// </summary>
   private void ApplyEnterpriseButton_Leave(object sender, EventArgs e)
   {
      errorProvider.SetError(ApplyEnterpriseButton, "");
   }

   /// <summary>
   /// Enter in either credential box logs in, the same as clicking LoginButton.
   /// </summary>
   private void PasswordConfigTextItem_ConfigKeyPress(object sender, KeyPressEventArgs e)
   {
       if(e.KeyChar == '\r')
           LoginGetServerRoles();
    }

   private void LoginConfigTextItem_ConfigKeyPress(object sender, KeyPressEventArgs e)
   {
       if(e.KeyChar == '\r')
           LoginGetServerRoles();
   }

   /// <summary>
   /// InitUserForm afterwards empties both account fields, so the same values are not applied
   /// twice.
   /// </summary>
   private void ApplyRSIButton_Click(object sender, System.EventArgs e)
   {

      this.Cursor = Cursors.WaitCursor;

      DoUserBasedRSIMapping();

      InitUserForm();
      
      this.Cursor = Cursors.Default;

   }
	}
}
