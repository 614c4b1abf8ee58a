/*
 * Shows the configuration area's station list and its workstation IP-scope allocator as two
 * expandable panels. The first panel loads station rows from the model into a version grid on
 * demand and can export that grid to Excel. The second panel loads each station container's IP
 * ranges, parsed from its container config XML, into a grid that the user edits through a mapping
 * dialog. Edits are mirrored into containerMappingList, whose order follows the grid rows below
 * the default-container row, so that validation error indices map back to grid rows. Saving strips
 * every station's old IP scopes and writes the grid's ranges back through the station config
 * agent, while isDirty and the modified label track unsaved edits between load and save.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using C1.Win.C1FlexGrid;

using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Client.Core.Data;

using ZenlaDex.Framework;
using ZenlaDex.User.Data;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	public class NoConfigurationView : ZenlaDex.Framework.BaseComponentView
	{
		#region private members

		/// <summary>
		/// Logger shared by all instances and by the nested ClearStationsContainerConfig class,
		/// which logs through it before rethrowing.
		/// </summary>
		private static readonly log4net.ILog log =
			log4net.LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		/// <summary>
		/// Its localized text also becomes the station expander's caption.
		/// </summary>
		private System.Windows.Forms.Label titleLabel;
		
		/// <summary>
		/// Read-only station version grid; RefreshGrid rebinds it to a fresh DataSet on each load,
		/// and ShutDown disposes it and sets the field to null.
		/// </summary>
		private C1.Win.C1FlexGrid.C1FlexGrid versionsFlexGrid;

		private System.Windows.Forms.Button refreshButton;

		private System.Windows.Forms.Button saveButton;

		/// <summary>
		/// Shown while the IP-scope grid holds unsaved edits; add, edit and remove show it, and a
		/// successful save or a reset with nothing to discard hides it.
		/// </summary>
		private System.Windows.Forms.Label modified;
        /// <summary>
        /// Supplies the station list for the version grid; when it is null, RefreshGrid does
        /// nothing.
        /// </summary>
        private NoConfigurationModel noConfigurationModel;
		private System.Windows.Forms.Panel stationPanel;
		private System.Windows.Forms.Panel workstationPanel;
		/// <summary>
		/// Hosts the two expanders; its layouting is suspended while both are added in Initialize.
		/// </summary>
		private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList xPanderListContainer;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander mainXPander;
		private Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPander workstationXpander;
		/// <summary>
		/// Has four columns after SetGridUi: container name, hidden container ID, start IP and end
		/// IP. Row 1 holds the default container, and loops over user scopes start at Rows.Fixed +
		/// 1.
		/// </summary>
		private C1.Win.C1FlexGrid.C1FlexGrid workstationIPGrid;
		private System.Windows.Forms.Button addContainerIPScope;
		private System.Windows.Forms.Panel workstationButtonContainer;
		private System.Windows.Forms.Button saveListButton;
		private System.Windows.Forms.Button updateIPScope;
		private System.Windows.Forms.Button removeIPButton;
		private System.Windows.Forms.Button exportListButton;
		private System.Windows.Forms.Panel versionButtonPanel;
		private System.Windows.Forms.Button reloadScopes;
		private System.Windows.Forms.Label hint;
		/// <summary>
		/// Status line under the hint; it shows save results, validation failures or
		/// nothing-to-update, and a reload clears it.
		/// </summary>
		private System.Windows.Forms.Label message;
		/// <summary>
		/// True from the first add, edit or remove until a successful save or a reload from the
		/// server; saving sends nothing while it is false.
		/// </summary>
		private bool isDirty = false;

		#endregion

		#region public members

		/// <summary>
		/// Exposes the containerList table to callers; within this view only FillGridWithIPRanges
		/// reads it, and skips adding a mapping when the table contains it.
		/// </summary>
		public Hashtable ContainerList
		{
			get
			{
				return containerList;
			}
			set
			{
				containerList = value;
			}
		}
		Hashtable containerList = new Hashtable();
		/// <summary>
		/// Lets RefreshGrid load only once until the refresh button sets it again; it stays true
		/// when the model returns no station list, so the next call retries.
		/// </summary>
		bool updateStationList=true;
		
		#endregion
		#region private members
		/// <summary>
		/// Pixel offset used for both coordinates of the modified label: with an expander list 430
		/// wide the label lands at x = 385, and 45 pixels below this view's Top.
		/// </summary>
		const int MODIFIED_LABEL_LOCATION = 45;

	
		
		/// <summary>
		/// Maps a station-list ID to its container row; RefreshGrid rebuilds it on every load, and
		/// ConstructContainerPath uses it to walk parent links.
		/// </summary>
		Hashtable containerHashtable = new Hashtable();
         /// <summary>
         /// Mirror of the IP grid's user rows, from Rows.Fixed + 1 down and in grid order, so an
         /// index returned by VerifyBeforeSaving plus Rows.Fixed + 1 gives the grid row to
         /// highlight.
         /// </summary>
         private List<ZenlaDex.Clinical.Data.ContainerMapping> containerMappingList = new List<ZenlaDex.Clinical.Data.ContainerMapping>();
		#endregion
		/// <summary>
		/// InitializeComponent creates the grids and buttons, but their theme styling and the panel
		/// and expander layout wait for Initialize.
		/// </summary>
		public NoConfigurationView(NoConfigurationModel noConfigurationModel)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Make this view occupy all the space available (initially), we need this
			// so we have enough space to play with when the user decides to resize this
			// view by dragging the splitter (which allows to resize the view you can see
			// at the left hand side of BaseSplitter)
			Dock = System.Windows.Forms.DockStyle.Fill;
			this.noConfigurationModel = noConfigurationModel;
		}

		#region Component Designer generated code
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.versionButtonPanel = new System.Windows.Forms.Panel();
			this.workstationButtonContainer = new System.Windows.Forms.Panel();
			this.SuspendLayout();

			#region style versions flexGrid
			versionsFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.versionsFlexGrid)).BeginInit();
			versionsFlexGrid.AllowEditing = false;
			versionsFlexGrid.AutoClipboard = true;
			versionsFlexGrid.ColumnInfo = "0,0,0,0,0,110,Columns:";
			versionsFlexGrid.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Automatic;
			versionsFlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			versionsFlexGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			versionsFlexGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.SingleColumn;
			versionsFlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
			this.versionsFlexGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
					| System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
			this.versionsFlexGrid.BackColor = System.Drawing.SystemColors.Window;
			this.versionsFlexGrid.ExtendLastCol = true;
			this.versionsFlexGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.versionsFlexGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
			this.versionsFlexGrid.Name = "versionsFlexGrid";
			this.versionsFlexGrid.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.versionsFlexGrid.Size = new System.Drawing.Size(50, 50);
			this.versionsFlexGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 10.666667pt;}	Fixed{BackColor:Control;ForeColor:ControlText;Bord" +
				"er:Flat,1,ControlDark,Both;}	Highlight{BackColor:Highlight;ForeColor:HighlightText" +
				";}	Search{BackColor:Highlight;ForeColor:HighlightText;}	Frozen{BackColor:Beige;}	E" +
				"mptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}	GrandTotal" +
				"{BackColor:Black;ForeColor:White;}	Subtotal0{BackColor:ControlDarkDark;ForeColor:White;" +
				"}	Subtotal1{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal2{BackColor:Controlda" +
				"rkDark;ForeColor:White;}	Subtotal3{BackColor:ControlDarkDark;ForeColor:White;}	Su" +
				"btotal4{BackColor:ControlDarkDark;ForeColor:White;}	Subtotal5{BackColor:ControlDark" +
				"Dark;ForeColor:White;}	");
			this.versionsFlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
			this.versionsFlexGrid.TabIndex = 0;
			#endregion	

			#region style XPanderListContainer
			this.xPanderListContainer = new Quatenex.FentaRa.UI.WinForms.CooperControls.XPander.XPanderList();
			this.xPanderListContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
					| System.Windows.Forms.AnchorStyles.Left) 
					| System.Windows.Forms.AnchorStyles.Right)));
			this.xPanderListContainer.Location = new System.Drawing.Point(15, 69);
			this.xPanderListContainer.Name = "xPanderListContainer";
			this.xPanderListContainer.Padding = new System.Windows.Forms.Padding(5);
			this.xPanderListContainer.Size = new System.Drawing.Size(430, 276);
			this.xPanderListContainer.TabIndex = 3;
			this.xPanderListContainer.UserChangedSize = false;
			#endregion

			#region style workstationIPGrid
			this.workstationIPGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			((System.ComponentModel.ISupportInitialize)(this.workstationIPGrid)).BeginInit();
			this.workstationIPGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
			this.workstationIPGrid.AllowEditing = false;
			this.workstationIPGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.workstationIPGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
					| System.Windows.Forms.AnchorStyles.Left)
					| System.Windows.Forms.AnchorStyles.Right)));
			this.workstationIPGrid.AutoClipboard = true;
			this.workstationIPGrid.ColumnInfo = "10,0,0,0,0,85,Columns:";
			this.workstationIPGrid.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Automatic;
			this.workstationIPGrid.ExtendLastCol = true;
			this.workstationIPGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
			this.workstationIPGrid.Location = new System.Drawing.Point(0, 0);
			this.workstationIPGrid.Name = "workstationIPGrid";
			this.workstationIPGrid.Rows.Count = 2;
			this.workstationIPGrid.Rows.DefaultSize = 17;
			this.workstationIPGrid.Size = new System.Drawing.Size(50, 50);
			this.workstationIPGrid.TabIndex = 0;
			this.workstationIPGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.workstationIPGrid.AllowSorting = AllowSortingEnum.None;
			this.workstationIPGrid.DoubleClick += new EventHandler(workstationIPGrid_DoubleClick);
			#endregion

			#region style TitleLabel
			this.titleLabel = new System.Windows.Forms.Label();
			this.titleLabel.Text = LR.GetString("LR_STATIONS");
			this.titleLabel.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			this.titleLabel.Font = GuiFonts.NormalBold(this);
			this.titleLabel.BackColor = GuiColors.ConfigAreaBackground;
			#endregion
			
			#region style RefreshButton
			this.refreshButton = new System.Windows.Forms.Button();
			this.refreshButton.Text = LR.GetString("LR_REFRESH");
			this.refreshButton.ForeColor = GuiColors.ButtonForeColor;
			this.refreshButton.BackColor = GuiColors.ButtonBackColor;
			this.refreshButton.MouseDown += new MouseEventHandler(refreshButton_MouseDown);
			GuiUtilities.SizeButton(this, this.refreshButton);
			
			#endregion
			
			#region style SaveButton
			this.saveButton = new System.Windows.Forms.Button();
			this.saveButton.Text = LR.GetString("LR_SAVE");
			this.saveButton.ForeColor = GuiColors.ButtonForeColor;
			this.saveButton.BackColor = GuiColors.ButtonBackColor;
			this.saveButton.MouseDown += new MouseEventHandler(saveButton_MouseDown);
			GuiUtilities.SizeButton(this, this.saveButton);
			
			#endregion

			#region style AddButton
			this.addContainerIPScope = new System.Windows.Forms.Button();
			this.addContainerIPScope.Text = LR.GetString("LR_ADD");
			this.addContainerIPScope.ForeColor = GuiColors.ButtonForeColor;
			this.addContainerIPScope.BackColor = GuiColors.ButtonBackColor;
			this.addContainerIPScope.Click += new EventHandler(addContainerIPScope_Click);
			GuiUtilities.SizeButton(this, this.addContainerIPScope);
			#endregion

			#region style UpdateButton
			this.updateIPScope = new System.Windows.Forms.Button();
			this.updateIPScope.Text = LR.GetString("LR_EDIT");
			this.updateIPScope.ForeColor = GuiColors.ButtonForeColor;
			this.updateIPScope.BackColor = GuiColors.ButtonBackColor;
			this.updateIPScope.Click += new EventHandler(updateIPScope_Click);
			GuiUtilities.SizeButton(this, this.updateIPScope);
			#endregion

			#region style ListSaveButton
			this.saveListButton = new System.Windows.Forms.Button();
			this.saveListButton.Text = LR.GetString("LR_SAVE");
			this.saveListButton.ForeColor = GuiColors.ButtonForeColor;
			this.saveListButton.BackColor = GuiColors.ButtonBackColor;
			this.saveListButton.Click += new EventHandler(saveListButton_Click);
			GuiUtilities.SizeButton(this, this.saveListButton);
			#endregion

			#region style RemoveButton
			this.removeIPButton = new System.Windows.Forms.Button();
			this.removeIPButton.Text = LR.GetString("LR_REMOVE");
			this.removeIPButton.ForeColor = GuiColors.ButtonForeColor;
			this.removeIPButton.BackColor = GuiColors.ButtonBackColor;
			this.removeIPButton.Click += new EventHandler(removeIPButton_Click);
			GuiUtilities.SizeButton(this, this.removeIPButton);
			#endregion

			#region style ExportButton
			this.exportListButton = new System.Windows.Forms.Button();
			this.exportListButton.Text = LR.GetString("LR_EXPORT");
			this.exportListButton.ForeColor = GuiColors.ButtonForeColor;
			this.exportListButton.BackColor = GuiColors.ButtonBackColor;
			this.exportListButton.MouseDown += new MouseEventHandler(exportListButton_MouseDown);
			GuiUtilities.SizeButton(this, this.exportListButton);
			#endregion

			#region style ReloadButton
			this.reloadScopes = new System.Windows.Forms.Button();
			this.reloadScopes.Text = LR.GetString("LR_RESET");
			this.reloadScopes.ForeColor = GuiColors.ButtonForeColor;
			this.reloadScopes.BackColor = GuiColors.ButtonBackColor;
			this.reloadScopes.Click += new EventHandler(reloadScopes_Click);
			GuiUtilities.SizeButton(this, this.reloadScopes);
			#endregion

			#region style HintLabel
			
			this.hint = new System.Windows.Forms.Label();
			this.hint.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			this.hint.Font = GuiFonts.NormalBold(this);
			this.hint.BackColor = GuiColors.ConfigAreaBackground;
			this.hint.AutoSize = true;
			this.hint.Text = LR.GetString("LR_WORKSTATION_ALLOCATOR_HINT");
			#endregion

			#region style messageLabel

			this.message = new System.Windows.Forms.Label();
			this.message.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			this.message.Font = GuiFonts.NormalBold(this);
			this.message.BackColor = GuiColors.ConfigAreaBackground;
			this.message.AutoSize = true;
			#endregion

			#region style ModifiedLabel
			this.modified = new System.Windows.Forms.Label();
			this.modified.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			this.modified.Font = GuiFonts.NormalBold(this);
			this.modified.BackColor = GuiColors.ConfigAreaBackground;
			this.modified.AutoSize = true;
			this.modified.Text = LR.GetString("LR_MODIFIED");
			this.modified.Visible = false;
			this.modified.Location = new System.Drawing.Point(this.Width, this.Top);
			#endregion

			#region style mainXPander
			this.mainXPander = new XPander();
			this.mainXPander.Name = "Station";
			this.mainXPander.Caption = titleLabel.Text;
			#endregion

			#region style workstationXpander
			this.workstationXpander = new XPander();
			this.workstationXpander.Name = "WorkstationExpander";
			this.workstationXpander.Caption = LR.GetString("LR_WORKSTATION_ALLOCATOR");
			this.workstationXpander.MouseClick +=new MouseEventHandler(workstationXpander_MouseClick);
			#endregion
			
			#region build form
			Controls.Add(this.versionButtonPanel);
			Controls.Add(this.workstationButtonContainer);
			Controls.Add(this.addContainerIPScope);
			Controls.Add(this.workstationIPGrid);
			Controls.Add(this.xPanderListContainer);
			Controls.Add(this.refreshButton);
			Controls.Add(this.saveButton);
			Controls.Add(this.updateIPScope);
			Controls.Add(this.versionsFlexGrid);
			Controls.Add(this.titleLabel);
			Controls.Add(this.saveListButton);
			Controls.Add(this.removeIPButton);
			Controls.Add(this.exportListButton);
			Controls.Add(this.reloadScopes);
			Controls.Add(this.hint);
			Controls.Add(this.message);
			Controls.Add(this.modified);
			Name = "NoConfigurationView";
			this.Size = new System.Drawing.Size(472, 364);
			((System.ComponentModel.ISupportInitialize)(this.versionsFlexGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.workstationIPGrid)).EndInit();
			this.ResumeLayout(false);
			#endregion
			
		}
		#endregion

		#region public methods
		/// <summary>
		/// Runs after construction. It fails early if the base view cannot initialize, then applies
		/// theme colors and fonts, nests each grid with its button strip into a panel under an
		/// expander, and opens the station expander. The IP-scope grid stays empty until its
		/// expander is opened.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}
		
			#region style GridPanel
			this.versionsFlexGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.versionsFlexGrid.Font = GuiFonts.SmallRegular(this);
			this.versionsFlexGrid.Styles.EmptyArea.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.versionsFlexGrid.Styles.Normal.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.versionsFlexGrid.Styles.Normal.Font = GuiFonts.SmallRegular(this);
			this.versionsFlexGrid.Styles.Normal.BackColor = GuiColors.ConfigAreaBackground;
			this.versionsFlexGrid.Styles.Highlight.ForeColor = GuiColors.GridForeColor;
			this.versionsFlexGrid.Styles.Highlight.BackColor = GuiColors.ButtonLightLineColor;
			this.versionsFlexGrid.Styles.Editor.BackColor = GuiColors.ButtonLightLineColor;
			this.versionsFlexGrid.Styles.Editor.ForeColor = GuiColors.GridForeColor;
			this.versionsFlexGrid.Styles.Editor.Font = GuiFonts.SmallRegular(this);
			this.versionsFlexGrid.Styles.Focus.ForeColor = GuiColors.GridForeColor;
			this.versionsFlexGrid.Styles.Focus.BackColor = GuiColors.ButtonLightLineColor;
			this.versionsFlexGrid.Styles.Fixed.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.versionsFlexGrid.Styles.Fixed.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			this.workstationIPGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.workstationIPGrid.Font = GuiFonts.NormalRegular(this);
			this.workstationIPGrid.Styles.EmptyArea.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.workstationIPGrid.Styles.Normal.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.workstationIPGrid.Styles.Normal.Font = GuiFonts.SmallRegular(this);
			this.workstationIPGrid.Styles.Normal.BackColor = GuiColors.ConfigAreaBackground;
			this.workstationIPGrid.Styles.Highlight.ForeColor = GuiColors.GridForeColor;
			this.workstationIPGrid.Styles.Highlight.BackColor = GuiColors.ButtonLightLineColor;
			this.workstationIPGrid.Styles.Editor.BackColor = GuiColors.ButtonLightLineColor;
			this.workstationIPGrid.Styles.Editor.ForeColor = GuiColors.GridForeColor;
			this.workstationIPGrid.Styles.Editor.Font = GuiFonts.NormalRegular(this);
			this.workstationIPGrid.Styles.Focus.ForeColor = GuiColors.GridForeColor;
			this.workstationIPGrid.Styles.Focus.BackColor = GuiColors.ButtonLightLineColor;
			this.workstationIPGrid.Styles.Fixed.BackColor = GuiColors.ConfigAreaUserControlBackColor;
			this.workstationIPGrid.Styles.Fixed.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			#endregion

			#region forming Xpanders
			// Layout of the expander list stays suspended until both expanders are added at the
			// end of this region.
			xPanderListContainer.SuspendXPanderLayouting();
		
		    #region build station panel
			stationPanel = new System.Windows.Forms.Panel();
			stationPanel.SuspendLayout();

			//construct the container holding the refresh and save buttons
			versionButtonPanel.SuspendLayout();
			versionButtonPanel.Controls.Add(saveButton);
			versionButtonPanel.Controls.Add(refreshButton);

			// Buttons are placed relative to each other: refresh 15 pixels in and 10 down, and
			// save 50 pixels to the right of refresh.
			this.refreshButton.Location = new System.Drawing.Point(versionButtonPanel.Left + 15,versionButtonPanel.Top + 10);
			this.saveButton.Location = new System.Drawing.Point(refreshButton.Right + 50,refreshButton.Top);
			versionButtonPanel.Height = 60;
			versionButtonPanel.ResumeLayout();

			//adding flex grid and button container to the station panel
			stationPanel.Controls.Add(versionsFlexGrid);
			// The grid fills whatever space the bottom-docked 60-pixel button strip leaves.
			this.versionsFlexGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			stationPanel.Controls.Add(versionButtonPanel);
			this.versionButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			//assign panel to child of station xpander
			mainXPander.ChildControl = stationPanel;
			stationPanel.ResumeLayout();
			#endregion
			
			// The IP grid's columns must exist before its panel is built; FillGridWithIPRanges
			// calls this again when it reloads.
			SetGridUi();

			#region build workstation panel
			workstationPanel = new System.Windows.Forms.Panel();
			workstationPanel.SuspendLayout();
		
			//construct the container holding the buttons
			workstationButtonContainer.SuspendLayout();
			workstationButtonContainer.Controls.Add(addContainerIPScope);
			workstationButtonContainer.Controls.Add(updateIPScope);
			workstationButtonContainer.Controls.Add(removeIPButton);
			workstationButtonContainer.Controls.Add(saveListButton);
			workstationButtonContainer.Controls.Add(reloadScopes);
			workstationButtonContainer.Controls.Add(exportListButton);
			workstationButtonContainer.Controls.Add(hint);
			workstationButtonContainer.Controls.Add(message);

			// Buttons run left to right, each placed off the previous one's right edge, with the
			// hint and message labels stacked below the add button.
			this.addContainerIPScope.Location = new System.Drawing.Point(workstationButtonContainer.Left + 15,workstationButtonContainer.Top + 15);
			this.hint.Location = new System.Drawing.Point(addContainerIPScope.Left ,addContainerIPScope.Bottom + 10);
			this.message.Location = new System.Drawing.Point(hint.Left,hint.Bottom);
			this.updateIPScope.Location = new System.Drawing.Point(addContainerIPScope.Right + 25,addContainerIPScope.Top);
			this.removeIPButton.Location = new System.Drawing.Point(updateIPScope.Right + 50,updateIPScope.Top);
			this.reloadScopes.Location = new System.Drawing.Point(removeIPButton.Right + 50,removeIPButton.Top);
			this.exportListButton.Location = new System.Drawing.Point(reloadScopes.Right + 50,reloadScopes.Top);
			this.saveListButton.Location = new System.Drawing.Point(exportListButton.Right + 50,exportListButton.Top);
			workstationButtonContainer.ResumeLayout();

			//add grid and button container
			workstationPanel.Controls.Add(workstationIPGrid);
			this.workstationIPGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			workstationPanel.Controls.Add(workstationButtonContainer);
			this.workstationButtonContainer.Dock = System.Windows.Forms.DockStyle.Bottom;
			//assing grid and button container to child of workstation xpander
			this.workstationXpander.ChildControl = workstationPanel;
			workstationPanel.ResumeLayout();
			#endregion

			//add xpanders to container list
			xPanderListContainer.AddXPander(mainXPander);
			xPanderListContainer.AddXPander(workstationXpander);
			xPanderListContainer.ResumeXPanderLayouting();

			// Opens the station panel first; the workstation panel loads its data only when the
			// user opens it.
			mainXPander.Maximize();
			#endregion

			//indicates if grid contents are modified
			isDirty = false;

			// A newly initialized view shows no modified marker and no message.
			this.modified.Visible = false;
			this.message.Text = String.Empty;
			// The Layout handler places the title and modified labels on each layout pass.
			this.Layout+=new LayoutEventHandler(NoConfigurationView_Layout);
			return true;
		}
		

		/// <summary>
		/// Clean-up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only the designer container is released here; the version grid and the refresh
			// handler are released in ShutDown.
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
		/// Disposes the version grid and unhooks the refresh handler before the base shutdown; any
		/// exception goes to ConfigAreaHelper instead of propagating.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				if (versionsFlexGrid != null)
				{
					versionsFlexGrid.Dispose();
				}
				if (refreshButton != null)
				{
					// Removing a freshly created delegate works because delegates with the same
					// target and method compare equal.
					refreshButton.MouseDown -= new MouseEventHandler(refreshButton_MouseDown);
				}
				versionsFlexGrid = null;
				base.ShutDown();
			}
			catch (System.Exception e)
			{
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}
		#endregion 

		#region EventHandlers
		/// <summary>
		/// Keeps the title at a fixed point and the modified label near the right edge of the
		/// expander list, using MODIFIED_LABEL_LOCATION for both offsets.
		/// </summary>
		private void NoConfigurationView_Layout(object sender, LayoutEventArgs e)
		{
			this.SuspendLayout();
			this.titleLabel.Location = new System.Drawing.Point(30,10);
			this.modified.Location = new System.Drawing.Point(this.xPanderListContainer.Width - MODIFIED_LABEL_LOCATION,this.Top + MODIFIED_LABEL_LOCATION);

			this.ResumeLayout();
		}

		/// <summary>
		/// Loads the station list from the model into a six-column table and binds it to the
		/// version grid. Containers go into containerHashtable as they are met. A profile row is
		/// listed only if its parent container was seen earlier in the same list, so the order of
		/// the model's rows matters.
		/// </summary>
		public void RefreshGrid()
		{
			if(noConfigurationModel==null)
				return;
			if (!updateStationList)
				return;
			// The model is asked to reload before its StationList is read.
			noConfigurationModel.UpdateStationList();
			StationListData stationList = noConfigurationModel.StationList;
			if (stationList == null) return;
			updateStationList=false;
			
			// Create a temporary DataSet containing the device list
			DataSet stationVersionList = new DataSet("StationVersions");
			// Column names are the localized headers, so the grid shows them directly as captions.
			DataTable stationVersionTable = new DataTable("StationVersion");
			DataColumn[] containerColumn = new DataColumn[6];

			// Add columns
			containerColumn[0] = new DataColumn(LR.GetString("LR_CONTAINER"), typeof(string), null, MappingType.Element);		
			containerColumn[1] = new DataColumn(LR.GetString("LR_STATION"), typeof(string), null, MappingType.Element);
			containerColumn[2] = new DataColumn(LR.GetString("LR_VERSION"), typeof(string), null, MappingType.Element);
			containerColumn[3] = new DataColumn(LR.GetString("LR_LAST_UPDATED"), typeof(string), null, MappingType.Element);
			containerColumn[4] = new DataColumn(LR.GetString("LR_APPLICATION_SERVER"), typeof(string), null, MappingType.Element);
			containerColumn[5] = new DataColumn(LR.GetString("LR_USER"), typeof(string), null, MappingType.Element);

			stationVersionTable.Columns.AddRange(containerColumn);
			// Cleared first so that container paths never resolve through rows from an earlier
			// load.
			containerHashtable.Clear();
			foreach (StationListData.StationListRow stationListRow in stationList.StationList)
				{
					if (stationListRow.ObjectClass == "zenlaDex-Workstations" || stationListRow.ObjectClass == "zenlaDex-WorkstationContainer")
					{
						// Hashtable.Add throws on a repeated ID, which would end the load at that
						// row.
						containerHashtable.Add(stationListRow.ID, stationListRow);
					}
					else if ((stationListRow.ObjectClass == "zenlaDex-WorkstationProfile") && containerHashtable.Contains(stationListRow.ParentID))
					{
						// The profile's chain of parent containers becomes a slash-separated path.
						string containerString = ConstructContainerPath(stationListRow.ParentID);
						// A missing version, confirm time, server or user becomes the Unknown text
						// or an empty string rather than a database null.
						string clientVersionString = LR.GetString("LR_UNKNOWN");
						if (!stationListRow.IsClientVersionNull())
						{
							clientVersionString = stationListRow.ClientVersion;
						}
						string lastUpdateString = LR.GetString("LR_UNKNOWN");
						if (!stationListRow.IsClientVersionLastConfirmedTimeNull())
						{
							string lastDateUpdateString = stationListRow.ClientVersionLastConfirmedTime;
							lastUpdateString = ConvertDateTime(lastDateUpdateString);
						}
						string appServer = "";
						if (!stationListRow.IsApplicationServerNull())
						{
							appServer = stationListRow.ApplicationServer;
						}
						string loggedOnUser = "";
						if (!stationListRow.IsLoggedOnUserNull())
						{
							loggedOnUser = stationListRow.LoggedOnUser;
						}
						// The order of values must match the columns added above.
						string[] modalityArray = { containerString, stationListRow.Name, clientVersionString, lastUpdateString, appServer, loggedOnUser };
						stationVersionTable.Rows.Add(modalityArray);
					}
				}
			stationVersionList.Tables.Add(stationVersionTable);

			// Bind datasource to grid
			versionsFlexGrid.DataSource = stationVersionList;
			// DataMember picks the single table added to the DataSet.
			versionsFlexGrid.DataMember = "StationVersion";
		}

		private void workstationXpander_MouseClick(object sender, MouseEventArgs e)
		{
			// Loads only when a left click opens a collapsed panel; clicks on an open panel keep
			// any unsaved grid edits.
			if(e.Button == MouseButtons.Left && !workstationXpander.IsMaximised)
			{
				FillGridWithIPRanges();
				workstationXpander.Maximize();
			}
		}
		private void refreshButton_MouseDown(object sender, MouseEventArgs e)
		{
			// Setting the flag first forces RefreshGrid past its load-once check.
			updateStationList=true;
			RefreshGrid();
		}

		private void saveButton_MouseDown(object sender, MouseEventArgs e)
		{ 
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = @"(*.xls)|*.xls";
			// Only an OK result exports; a cancelled dialog does nothing.
			DialogResult result = saveFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				try
				{
					versionsFlexGrid.SaveExcel(saveFileDialog.FileName);
				}
				catch (Exception exc)
				{
					// Show a message in case of a save failure
					log.Error("saveButton_MouseDown(): Unable to export grid to file " + saveFileDialog.FileName,exc);
					GenericDialog.Show(
						null,
						LR.GetString("LR_SAVE_FAILED_TITLE"),
						LR.GetString("LR_SAVE"),
						GenericDialog.GenericDialogButtons.OK,
						MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Parses the stored text and shifts it by the server offset, then formats it with
		/// DateTime's default format for the current culture. A failure in either step gives the
		/// localized Unknown text.
		/// </summary>
		private string ConvertDateTime(string dt)
		{
			string tzorconvertedDateTime="";
			try
			{
				DateTime dateTime = Utilities.GetDateTimeFromString(dt);
				tzorconvertedDateTime = Utilities.GetServerOffsetDateTime(dateTime).ToString();
			}
			catch (Exception)
			{
				tzorconvertedDateTime = LR.GetString("LR_UNKNOWN");
			}
			return tzorconvertedDateTime;
		}

		/// <summary>
		/// Builds a container's path by recursing into its parent while that parent is also a known
		/// container. Example: ID 7 named Ward with parent 3 named Site, where 3 has no known
		/// parent, gives Site/Ward. An unknown ID gives an empty string.
		/// </summary>
		private string ConstructContainerPath(int id)
		{
			string containerString = "";
			if (!containerHashtable.Contains(id))
			{
				return containerString;
			}
			StationListData.StationListRow containerRow = (StationListData.StationListRow) containerHashtable[id];
			containerString = containerRow.Name;
			if (!containerRow.IsParentIDNull() && containerHashtable.Contains(containerRow.ParentID))
			{
				containerString = ConstructContainerPath(containerRow.ParentID) + "/" + containerString;
			}
			return containerString;
		}

		#region WorkstationConfigAllocation

		/// <summary>
		/// Double-clicking a row opens the same edit dialog as the edit button.
		/// </summary>
		private void workstationIPGrid_DoubleClick(object sender, System.EventArgs e)
		{
			updateIPScope_Click(sender, e);
		}

		/// <summary>
		/// Resets the IP grid to its four columns and two rows, which drops any other rows and
		/// leaves row 1 for the default container that FillGridWithIPRanges writes. Column 1 holds
		/// the container ID that saving matches against each station's DataSrcName, so it is kept
		/// but hidden.
		/// </summary>
		public void SetGridUi()
		{
		
			this.workstationIPGrid.Cols.Count = 4;
			this.workstationIPGrid.Rows.Count = 2;
			this.workstationIPGrid.AutoResize = true;
			this.workstationIPGrid.Cols[0].Caption = LR.GetString("LR_STATION_CONTAINER_NAME");
			this.workstationIPGrid.Cols[1].Caption = "ContainerID";
			this.workstationIPGrid.Cols[1].Visible = false;
			this.workstationIPGrid.Cols[2].Caption = LR.GetString("LR_START_IP");
			this.workstationIPGrid.Cols[3].Caption = LR.GetString("LR_END_IP");
			
			//aesthetics
			this.workstationIPGrid.Cols[0].Width = 300;
			this.workstationIPGrid.Cols[1].Width = 600;
			this.workstationIPGrid.Cols[2].Width = 250;
			this.workstationIPGrid.Cols[3].Width = 250;
			this.workstationIPGrid.ScrollBars = ScrollBars.Both;
			this.workstationIPGrid.Cols[0].TextAlign = TextAlignEnum.LeftTop;
		}

		/// <summary>
		/// Opens the mapping dialog. When it returns items (name, ID, start and end, in that
		/// order), it appends them as a new grid row and to containerMappingList, then has
		/// StationMappingController check the whole list. Rows it reports are painted red and the
		/// message is shown, and the view is not marked dirty; otherwise the view is marked dirty.
		/// </summary>
		private void addContainerIPScope_Click(object sender, System.EventArgs e)
		{
			try
			{
				StationContainerMapping containerMapping = new StationContainerMapping();
				containerMapping.ShowDialog();
				// Items are read before Dispose. An empty list means nothing was entered, and only
				// the row colors are reset.
				ArrayList modifiedList = containerMapping.AddNewRowItems;
				containerMapping.Dispose();
				if(modifiedList.Count > 0)
				{
					Row row = workstationIPGrid.Rows.Add();
					int hashCode = row.GetHashCode();
					row.UserData = hashCode;
					ZenlaDex.Clinical.Data.ContainerMapping mapping = new ZenlaDex.Clinical.Data.ContainerMapping {ContainerName = modifiedList[0].ToString(),ContainerID = modifiedList[1].ToString(),StartIPAddress = modifiedList[2].ToString(),EndIPAddress = modifiedList[3].ToString()};
					// When the new row is the first one after the default row, the list is cleared
					// so that index 0 corresponds to this row.
					if(workstationIPGrid.Rows.Count - 1 == workstationIPGrid.Rows.Fixed + 1 )
					{
						containerMappingList.Clear();
					}
					// A scope equal to one already in the list is not added again.
					if (!containerMappingList.Contains(mapping))
					{	
						containerMappingList.Add(mapping);
					}
				 
				    // Columns are filled in dialog order, so the ID lands in the hidden column 1.
				    for(int iCounter = 0; iCounter <= modifiedList.Count - 1 ;iCounter++)
					{
						row[iCounter] = modifiedList[iCounter].ToString();
					}

					int startRow = workstationIPGrid.Rows.Fixed + 1;
					StationMappingController controller = new StationMappingController();
					// Error indices are positions in containerMappingList; adding startRow turns
					// index 0 into the first row after the default row.
					List<int> errorList = controller.VerifyBeforeSaving(containerMappingList);
					if(errorList.Count > 0)
					{
						// Old highlights are cleared before new ones are painted.
						ResetGridRows();
						for(int rowCount = 0; rowCount <= errorList.Count - 1; rowCount++)
						{
							workstationIPGrid.Rows[startRow + errorList[rowCount]].StyleNew.BackColor = Color.Red;
							workstationIPGrid.Rows[startRow + errorList[rowCount]].StyleNew.ForeColor = Color.Black;
							this.message.Text = LR.GetString("LR_CROSS_EDITS_IN_IP_SCOPE");
						}
						return;
					}
					isDirty = true;
					modified.Visible = true;
				}
				// Also reached when the dialog returned nothing, which clears earlier red rows.
				ResetGridRows();
			}
			catch( Exception ex)
			{
				log.Error("addContainerIPScope_ClickThere was an error while inserting a new row. The error is " + ex);
				GenericDialog.Show(null,LR.GetString("LR_ERROR_UPDATE_IPSCOPE_MESSAGE"),LR.GetString("LR_WORKSTATION_ALLOCATOR"),GenericDialog.GenericDialogButtons.OK,MessageBoxIcon.Error);
			}

		}

		/// <summary>
		/// With unsaved edits, asks before discarding them, and a Yes reloads the grid from the
		/// server. Without edits there is nothing to discard, so only the message and the modified
		/// label are cleared.
		/// </summary>
		private void reloadScopes_Click(object sender, System.EventArgs e)
		{
			if(isDirty)
			{
				GenericDialog.GenericDialogResult answer = GenericDialog.Show(null,LR.GetString("LR_WORKSTATION_ALLOCATOR_RESET_MESSAGE"),LR.GetString("LR_RESET"),GenericDialog.GenericDialogButtons.YesNo,MessageBoxIcon.Warning);
				if(answer == GenericDialog.GenericDialogResult.Yes)
				{
					//will automatically reset grid rows and reset isDirty flag.
					FillGridWithIPRanges();
					log.Info("Refresh Workstation GridWorkStation Grid refreshed!");
				}
			}
			else
			{
				this.message.Text = string.Empty;
				this.modified.Visible = false;
				log.Info("Refresh Workstation GridThere was nothing to refresh for.");
			}
		}

		/// <summary>
		/// Removes the selected scope unless it is the default container's row. The default is
		/// rebuilt from a fresh station list, so the comparison uses the same localized Default
		/// start and end that FillGridWithIPRanges writes.
		/// </summary>
		private void removeIPButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				ZenlaDex.Clinical.Data.ContainerMapping defaultIPScope = new ZenlaDex.Clinical.Data.ContainerMapping();
				//stops the user from deleting the default ip range row
				StationConfigAgent agent = new StationConfigAgent();
				agent.Initialize();
				StationListData stationListData = new StationListData();
				agent.GetStationList(ref stationListData);
				foreach (StationListData.StationListRow stationListRow in stationListData.StationList)
				{
					if (stationListRow.ObjectClass == "zenlaDex-Workstations" && stationListRow.IsDefaultStationContainer)
					{
						defaultIPScope.ContainerID = stationListRow.DataSrcName;
						defaultIPScope.ContainerName = stationListRow.Name;
						defaultIPScope.StartIPAddress = LR.GetString("LR_DEFAULT");
						defaultIPScope.EndIPAddress = LR.GetString("LR_DEFAULT");
					}
				}
				ZenlaDex.Clinical.Data.ContainerMapping mapping = new ZenlaDex.Clinical.Data.ContainerMapping {ContainerName = workstationIPGrid[workstationIPGrid.Row,0].ToString(),ContainerID = workstationIPGrid[workstationIPGrid.Row,1].ToString(),StartIPAddress = workstationIPGrid[workstationIPGrid.Row,2].ToString(),EndIPAddress = workstationIPGrid[workstationIPGrid.Row,3].ToString()};
				// ContainerMapping.Equals decides the match; on a match the row is only
				// reselected.
				if(mapping.Equals(defaultIPScope))
				{
					workstationIPGrid.Rows[workstationIPGrid.Row].Selected = true;
					return;
				}
				else
				{
					// The grid row is removed even when the list has no equal entry; that case is
					// only logged.
					if (containerMappingList.Contains(mapping))
					{
						containerMappingList.Remove(mapping);
					}
					else
					{
						log.Error("removeIPButton_ClickContainer could not be removed from the container List");
					}
					workstationIPGrid.RemoveItem(workstationIPGrid.Row);
					// Selection moves to row 1 after removal.
					workstationIPGrid.Rows[1].Selected = true;
					isDirty = true;
					modified.Visible = true;
					ResetGridRows();
				}
			}
			catch(Exception ex)
			{
				log.Error("removeIPButton_ClickError(s) were encountered during row deletion. The error message follows : "+ex);
			}

		}

		/// <summary>
		/// Writes the grid's IP scopes back to the stations. The list is rebuilt from the grid and
		/// verified first, and on errors the rows are painted and nothing is saved. Then every
		/// station's existing scopes are cleared, each user row's range is added to the station
		/// whose DataSrcName matches its hidden ID, and the changed stations go to the server in
		/// one UpdateStations call.
		/// </summary>
		private void saveListButton_Click(object sender, System.EventArgs e)
		{
			StationContainerData stationContainerData = new StationContainerData();
			List<StationEntity> stationEntities = new List<StationEntity>();

			// Without unsaved edits nothing is sent to the server.
			if(!isDirty)
			{
				this.message.Text = LR.GetString("LR_NOTHING_TO_UPDATE");
				return;
			}
			try
			{
				containerMappingList.Clear();
				// Starts after the default row, so the default container's Default range is never
				// written as a scope.
				for (int rowCount = workstationIPGrid.Rows.Fixed + 1; rowCount <= workstationIPGrid.Rows.Count - 1 ; rowCount++)
				{
					ZenlaDex.Clinical.Data.ContainerMapping mapping = new ZenlaDex.Clinical.Data.ContainerMapping {ContainerName = workstationIPGrid[rowCount,0].ToString(),ContainerID = workstationIPGrid[rowCount,1].ToString(),StartIPAddress = workstationIPGrid[rowCount,2].ToString(),EndIPAddress = workstationIPGrid[rowCount,3].ToString()};
					if (!containerMappingList.Contains(mapping))
					{	
						containerMappingList.Add(mapping);
					}
				}
				// Verification runs only when at least one user row exists; with none, saving goes
				// on and clears all scopes.
				if(workstationIPGrid.Rows.Count > workstationIPGrid.Rows.Fixed + 1 )
				{
					StationMappingController controller = new StationMappingController();
					int startRow = workstationIPGrid.Rows.Fixed + 1;
					List<int> errorList = controller.VerifyBeforeSaving(containerMappingList);
					if(errorList.Count > 0)
					{
						ResetGridRows();
						for(int rowCount = 0; rowCount <= errorList.Count - 1; rowCount++)
						{
							workstationIPGrid.Rows[startRow + errorList[rowCount]].StyleNew.BackColor = Color.Red;
							workstationIPGrid.Rows[startRow + errorList[rowCount]].StyleNew.ForeColor = Color.Black;
						}
						GenericDialog.Show(null,LR.GetString("LR_CROSS_EDITS_IN_IP_SCOPE"),LR.GetString("LR_ERROR_UPDATE_IPSCOPE_MESSAGE"),GenericDialog.GenericDialogButtons.OK,MessageBoxIcon.Error);
						return;
					}
					ResetGridRows();

				}
				
				//do update in database
				StationConfigAgent agent = new StationConfigAgent();
				agent.Initialize();
				// Fetched fresh, so scopes are applied to the server's current station data rather
				// than to the data from the grid's last load.
				stationContainerData = agent.GetStations();

				// Stations that have IP scopes now are updated even with no row left for them, so
				// that their removed ranges go too.
				List<StationEntity> scopedStations = stationContainerData.StationEntities.FindAll(s => s != null && !String.IsNullOrEmpty(s.StationContainerConfigXml) && s.StationContainerConfigXml.Contains("<IPScope>"));
				//clear station containerconfigxml first before updating
				stationContainerData = ClearStationsContainerConfig.ClearIPScopes(stationContainerData);
				// Only stations with container config XML can receive scopes; ClearIPScopes gave
				// defaults to those that had none.
				foreach (StationEntity stationEntity in stationContainerData.StationEntities)
				{
					//station is valid for update if there is a stationconfiguration saved in container config table
					if(stationEntity != null && !String.IsNullOrEmpty(stationEntity.StationContainerConfigXml) )
					{
						// A station may match several rows. Its XML is reparsed each time, so
						// ranges added for earlier rows are kept and accumulate.
						for (int rowCount = workstationIPGrid.Rows.Fixed + 1; rowCount < workstationIPGrid.Rows.Count; rowCount++)
						{
							// The comparison of DataSrcName with the hidden ID ignores case.
							if(String.Compare(stationEntity.DataSrcName,workstationIPGrid[rowCount,1].ToString(),true) == 0)
							//station can have more than one ipscope setting
							{
								StationContainerCustomData stationContainerCustomData = new StationContainerCustomData();
								XmlTextReader textReader = new XmlTextReader(new StringReader(stationEntity.StationContainerConfigXml));
								// A null XmlResolver stops the reader from resolving external
								// resources such as DTDs.
								textReader.XmlResolver = null;
								stationContainerCustomData.ReadXml(textReader);
								StationContainerCustomData.IPScopeRow newIPScopeRow = stationContainerCustomData.IPScope.NewIPScopeRow();
								newIPScopeRow.StartIPAddress = workstationIPGrid[rowCount,2].ToString();
								newIPScopeRow.EndIPAddress = workstationIPGrid[rowCount,3].ToString();
								stationContainerCustomData.IPScope.AddIPScopeRow(newIPScopeRow);
								stationContainerCustomData.AcceptChanges();
								// The station's XML is replaced with the parsed data plus the new
								// range.
								stationEntity.StationContainerConfigXml = stationContainerCustomData.GetXml();
								stationEntities.Add(stationEntity);
							}
						}
						// A station that had scopes before clearing but matched no row is still
						// sent, so its ranges are removed on the server.
						if (scopedStations.Contains(stationEntity) && !stationEntities.Contains(stationEntity))
						{
							stationEntities.Add(stationEntity);
						}
					}
				}
				// A false result keeps isDirty set so the user can try again.
				bool success = agent.UpdateStations(stationEntities);
				if (success)
				{
					this.message.Text = LR.GetString("LR_UPDATES_SAVED_MESSAGE");
					log.Info("IP scope was saved!");
					isDirty = false;
					this.modified.Visible = false;
				}
				else
				{
					GenericDialog.Show(null,LR.GetString("LR_ERROR_UPDATE_IPSCOPE_MESSAGE"),LR.GetString("LR_WORKSTATION_ALLOCATOR"),GenericDialog.GenericDialogButtons.OK,MessageBoxIcon.Error);
				}

			}
			catch (Exception ex)
			{
				log.Error("ZenlaDex.Configuration.NoConfigurationView.saveListButton_Click :Could not carry out the Ip Scope Update. The error follows " + ex);
				GenericDialog.Show(null,LR.GetString("LR_ERROR_UPDATE_IPSCOPE_MESSAGE"),LR.GetString("LR_WORKSTATION_ALLOCATOR"),GenericDialog.GenericDialogButtons.OK,MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Opens the mapping dialog pre-filled with the selected row, writes the returned values
		/// back into that row, then rebuilds containerMappingList from all user rows and verifies
		/// it. Failing rows are painted red and the message is set; the view is marked dirty in
		/// either case.
		/// </summary>
		private void updateIPScope_Click(object sender, System.EventArgs e)
		{
			string containerName = null;
			string startIP = null;
			string endIP = null;
			try
			{
				// There is nothing to edit when the header row is selected.
				if(workstationIPGrid.Row == workstationIPGrid.Rows.Fixed)
				{
					return;
				}

				if(workstationIPGrid[workstationIPGrid.Row,0] != null)
				{
					containerName = workstationIPGrid[workstationIPGrid.Row,0].ToString();
					// The view counts as edited once a named row is opened, even if the dialog is
					// then cancelled.
					isDirty = true;
					modified.Visible = true;
				}
				if(workstationIPGrid[workstationIPGrid.Row,2] != null)
				{
					startIP = workstationIPGrid[workstationIPGrid.Row,2].ToString();
				}
				
				if(workstationIPGrid[workstationIPGrid.Row,3] != null)
				{
					endIP = workstationIPGrid[workstationIPGrid.Row,3].ToString();
				}
				//creates a new instance to edit the contents of the row.
				StationContainerMapping containerMapping = new StationContainerMapping(containerName,startIP,endIP);
				containerMapping.ShowDialog();

				ArrayList list = containerMapping.AddNewRowItems;
				containerMapping.Dispose();
				
				if(list.Count > 0 )
				{
					if(list[0].ToString() != null)
					{
						workstationIPGrid[workstationIPGrid.Row,0] = list[0].ToString();
					}
					if(list[1].ToString() != null)
					{
						workstationIPGrid[workstationIPGrid.Row,1] = list[1].ToString();
					}
					if(list[2].ToString() != null)
					{
						workstationIPGrid[workstationIPGrid.Row,2] = list[2].ToString();
					}
					if(list[3].ToString() != null)
					{
						workstationIPGrid[workstationIPGrid.Row,3] = list[3].ToString();
					}
					//To make sure the list gets the right contents
					containerMappingList.Clear();
					// Rebuilt from every user row without dropping equal entries, so list indices
					// and row offsets line up one to one.
					for (int rowCount = workstationIPGrid.Rows.Fixed + 1; rowCount <= workstationIPGrid.Rows.Count - 1 ; rowCount++)
					{
						ZenlaDex.Clinical.Data.ContainerMapping mapping = new ZenlaDex.Clinical.Data.ContainerMapping {ContainerName = workstationIPGrid[rowCount,0].ToString(),ContainerID = workstationIPGrid[rowCount,1].ToString(),StartIPAddress = workstationIPGrid[rowCount,2].ToString(),EndIPAddress = workstationIPGrid[rowCount,3].ToString()};
						containerMappingList.Add(mapping);
					}
					int startRow = workstationIPGrid.Rows.Fixed + 1;
					StationMappingController controller = new StationMappingController();
					List<int> errorList = controller.VerifyBeforeSaving(containerMappingList);
					// Colors are reset before painting, so rows that this edit made valid lose
					// their red.
					ResetGridRows();
					if(errorList.Count > 0)
					{	
						for(int rowCount = 0; rowCount <= errorList.Count - 1; rowCount++)
						{
							workstationIPGrid.Rows[startRow + errorList[rowCount]].StyleNew.BackColor = Color.Red;
							workstationIPGrid.Rows[startRow + errorList[rowCount]].StyleNew.ForeColor = Color.Black;
							message.Text = LR.GetString("LR_CROSS_EDITS_IN_IP_SCOPE");
						}
						return;
					}
				}
				isDirty = true;
				modified.Visible = true;
			}
			catch( Exception ex)
			{
				log.Error("updateIPScope_Click :There was an error updating the IP Scopes in the grid. The error follows : " + ex);
			}
		}

		/// <summary>
		/// Returns every user row, from Rows.Fixed + 1 down, to the Normal style colors; the
		/// default row is not touched.
		/// </summary>
		private void ResetGridRows()
		{
			for(int rowCount=workstationIPGrid.Rows.Fixed + 1; rowCount <= workstationIPGrid.Rows.Count - 1;rowCount++)
			{
				workstationIPGrid.Rows[rowCount].StyleNew.BackColor = workstationIPGrid.Styles.Normal.BackColor;
				workstationIPGrid.Rows[rowCount].StyleNew.ForeColor = workstationIPGrid.Styles.Normal.ForeColor;
			}
			log.Debug("ResetGridRows:WorkStation IP Grid was reset.");
		}

		/// <summary>
		/// Exports the IP-scope grid with the same dialog and failure handling as
		/// saveButton_MouseDown.
		/// </summary>
		private void exportListButton_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = @"(*.xls)|*.xls";
			DialogResult result = saveFileDialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				try
				{
					this.workstationIPGrid.SaveExcel(saveFileDialog.FileName);
					log.Info("Workstation IP grid's contents exported!");
				}
				catch (Exception exc)
				{
					// Show a message in case of a save failure
					log.Error("exportListButton_MouseDown(): Unable to export WorkstationIP grid to file " + saveFileDialog.FileName,exc);
					GenericDialog.Show(
						null,
						LR.GetString("LR_SAVE_FAILED_TITLE"),
						LR.GetString("LR_SAVE"),
						GenericDialog.GenericDialogButtons.OK,
						MessageBoxIcon.Error);
				}
			}
		}
      
		/// <summary>
		/// Reloads the IP grid from the server. Row 1 gets the default container with Default start
		/// and end, then each IPScope entry in each station's container config XML gets its own
		/// row. containerMappingList is rebuilt to match and isDirty is cleared. An exception is
		/// logged and leaves the grid as far as it got.
		/// </summary>
		private void FillGridWithIPRanges()
		{
			try
			{
				// Clear empties the cells; SetGridUi below then cuts the grid back to two rows.
				this.workstationIPGrid.Clear();
				for(int rowCount=workstationIPGrid.Rows.Fixed + 1; rowCount <= workstationIPGrid.Rows.Count - 1;rowCount ++)
				{
					this.workstationIPGrid.Rows.Remove(rowCount);
				}
				SetGridUi();
				StationContainerData stationContainerData = new StationContainerData();
				StationConfigAgent agent = new StationConfigAgent();
				agent.Initialize();
				stationContainerData = agent.GetStations();
				foreach (StationListData.StationListRow stationListRow in stationContainerData.StationListData.StationList)
				{
					if (stationListRow.ObjectClass == "zenlaDex-Workstations" && stationListRow.IsDefaultStationContainer)
					{
						// If several stations are flagged as the default container, the last one
						// fills row 1.
						this.workstationIPGrid[1,0] = stationListRow.Name;
						this.workstationIPGrid[1,1] = stationListRow.DataSrcName;
						//Setting the default ips
						this.workstationIPGrid[1,2] = LR.GetString("LR_DEFAULT");
						this.workstationIPGrid[1,3] = LR.GetString("LR_DEFAULT");
					}
				}
				foreach(StationEntity stationEntity in stationContainerData.StationEntities)
				{
					if(!String.IsNullOrEmpty(stationEntity.StationContainerConfigXml))
					{
						StationContainerCustomData stationContainerCustomData = new StationContainerCustomData();
						XmlTextReader textReader = new XmlTextReader(new StringReader(stationEntity.StationContainerConfigXml));
						textReader.XmlResolver = null;
						stationContainerCustomData.ReadXml(textReader);
						foreach (DataRow ipScopeRow in stationContainerCustomData.IPScope.Rows)
						{
							workstationIPGrid.Rows.Add();
							workstationIPGrid[workstationIPGrid.Rows.Count - 1,0] = stationEntity.Name;
							workstationIPGrid[workstationIPGrid.Rows.Count - 1,1] = stationEntity.DataSrcName;
							// Within an IPScope row, the second and third values are taken as the
							// start and end addresses.
							workstationIPGrid[workstationIPGrid.Rows.Count - 1,2] = ipScopeRow.ItemArray.GetValue(1).ToString();
							workstationIPGrid[workstationIPGrid.Rows.Count - 1,3] = ipScopeRow.ItemArray.GetValue(2).ToString();
						}
					}
				}
				if(containerMappingList.Count > 0)
				{
					containerMappingList.Clear();
				}
				for (int rowCount = workstationIPGrid.Rows.Fixed + 1; rowCount <= workstationIPGrid.Rows.Count - 1 ; rowCount++)
				{
					ZenlaDex.Clinical.Data.ContainerMapping mapping = new ZenlaDex.Clinical.Data.ContainerMapping {ContainerName = workstationIPGrid[rowCount,0].ToString(),ContainerID = workstationIPGrid[rowCount,1].ToString(),StartIPAddress = workstationIPGrid[rowCount,2].ToString(),EndIPAddress = workstationIPGrid[rowCount,3].ToString()};
					if (!containerList.Contains(mapping))
					{	
						containerMappingList.Add(mapping);
					}
				}
				// Freshly loaded content counts as saved.
				isDirty= false;
				this.message.Text = string.Empty;
				log.Debug("FillGridWithIPRanges The grid was populated with the Ip Scopes successfuly");
			}
			catch(Exception ex)
			{
				log.Error("FillGridWithIPRanges There was an error filling the grid with the ip Scopes.The error is " + ex);
			}
		}

		/// <summary>
		/// Used by saveListButton_Click to strip IP scopes from station config XML before the new
		/// ones are written.
		/// </summary>
		private class ClearStationsContainerConfig
		{
			/// <summary>
			/// Returns a new StationContainerData whose only set member is the list of processed
			/// entities. An entity's XML loses its IPScope table when that table has rows, and an
			/// entity with no XML gets the default container and common config XML. Any failure is
			/// logged and rethrown to the caller.
			/// </summary>
			public static StationContainerData ClearIPScopes(StationContainerData stationContainerData)
			{
				List<StationEntity> stationEntities = new List<StationEntity>();
				StationContainerData containerData = new StationContainerData();
				try
				{
					foreach (StationEntity stationEntity in stationContainerData.StationEntities)
					{
						StationContainerCustomData stationContainerCustomData = new StationContainerCustomData();
						if (!String.IsNullOrEmpty(stationEntity.StationContainerConfigXml))
						{
							XmlTextReader textReader = new XmlTextReader(new StringReader(stationEntity.StationContainerConfigXml));
							textReader.XmlResolver = null;
							stationContainerCustomData.ReadXml(textReader);

							//In the event that there are no changes returns the original xml
							DataSet ds = new DataSet();
							// The typed dataset is used only to count scopes; the table is then
							// removed from a separate plain DataSet read from the same text.
							if (stationContainerCustomData.IPScope.Rows.Count > 0)
							{
								XmlTextReader scopeReader = new XmlTextReader(new StringReader(stationEntity.StationContainerConfigXml));
								scopeReader.XmlResolver = null;
								ds.ReadXml(scopeReader);
								ds.Tables.Remove("IPScope");
								stationEntity.StationContainerConfigXml = ds.GetXml();
							}
							else
							{
								// Without scopes, the XML is rewritten from the typed dataset.
								stationEntity.StationContainerConfigXml = stationContainerCustomData.GetXml();
							}
						}
						else
						{
							//assign defaults when containerconfigxml is empty
							stationEntity.StationContainerConfigXml = StationConfigDetailsModel.GetDefaultStationContainerConfigXML();
							// Both defaults are set together, so the save loop then treats this
							// station as having container config.
							stationEntity.CommonConfigXml = StationConfigDetailsModel.GetDefaultCommonConfigXml();
						}

						stationEntities.Add(stationEntity);
					}
					containerData.StationEntities = stationEntities;
					return containerData;
				}
				catch (Exception ex)
				{
					log.Error("ClearIPScopes(StationContainerData stationContainerData)Existing IP ranges could not be cleared. The exception is " + ex);
					// Rethrown so that saveListButton_Click shows its error dialog and no update
					// is sent.
					throw;
				}
			}
		}
		#endregion
		#endregion
	}
}
