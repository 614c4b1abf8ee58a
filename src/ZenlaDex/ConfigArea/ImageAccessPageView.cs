/*
 * Shows and edits a station container's image-access settings held in a StationConfigDetailsModel
 * that arrives as the page's data source. There is a storage points grid, a storage groups grid, a
 * checkbox with an AE title box, and a WADO URL box that is visible only when the site has WADO
 * enabled. Initialize binds and styles the grids and subscribes to three model events, and
 * ShutDown undoes this. User edits flow back through model setters and IsModified flags, while
 * model events push values into the controls. The initialized and loadingGlobalAeId flags keep
 * handlers and layout quiet during setup, teardown and model-driven updates.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Data;
using System.Text;
using ZenlaDex.Client.Core.Data;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Data;
using System.Data.SqlClient;
using ZenlaDex.Pacs.Data.RequestResultClasses;
using ZenlaDex.Pacs.Data.PacsDataSetTableAdapters;

namespace ZenlaDex.ConfigArea
{
	public sealed class ImageAccessPageView : BaseConfigDetailsPageView
	{
		/// <summary>
		/// Fixed height given to both grids by RedrawView; the grids never grow or shrink with
		/// their row count.
		/// </summary>
		private const int MIN_GRID_HEIGHT = 300;
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.ImageAccessPageView");

        /// <summary>
        /// Set true only at the very end of Initialize and cleared first in ShutDown. RedrawView,
        /// the SizeChanged handlers and the checkbox handler do nothing while it is false, because
        /// the grids, the model and their columns may not be in place.
        /// </summary>
        private bool initialized = false;
        /// <summary>
        /// True only while the model's global-AE event handler updates the checkbox. Setting
        /// Checked raises CheckedChanged, and this flag stops that handler from writing the value
        /// straight back to the model and marking it modified.
        /// </summary>
        private bool loadingGlobalAeId = false;

		private C1.Win.C1FlexGrid.C1FlexGrid storagePointFlexGrid;
		private C1.Win.C1FlexGrid.C1FlexGrid storageGroupsFlexGrid;
        private System.Windows.Forms.Label storagePointsLabel;
        private System.Windows.Forms.Label storageGroupsLabel;
		private System.Windows.Forms.Label labelStorageGroupMappingHint;
		private System.Windows.Forms.CheckBox useGlobalAeCheck;
		private System.Windows.Forms.TextBox aeTitleText;
		private System.Windows.Forms.Label aeTitleLabel;
        private System.Windows.Forms.Label wadoUrlLabel;
        private System.Windows.Forms.TextBox wadoUrlTextBox;

		private StationConfigDetailsModel stationConfigDetailsModel = null;
		/// <summary>
		/// Placeholder AE title built in Initialize; it is also rejected as a final value by the
		/// page's Validating handler.
		/// </summary>
		private string defaultAeTitle = "";

		public ImageAccessPageView() : base()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Takes the model (or whatever the base stores as dataSource) and fills the parent;
		/// Initialize must still be called before the page is usable.
		/// </summary>
		public ImageAccessPageView(object dataSource) : base(dataSource)
		{
			InitializeComponent();
			this.Dock = DockStyle.Fill;
		}

		#region BaseConfigDetailsPageView implementation

		/// <summary>
		/// Clears initialized first so that grid SizeChanged or layout events raised during
		/// disposal become no-ops. It then detaches from the model so the model no longer calls
		/// into disposed controls. Any exception is passed to ConfigAreaHelper rather than
		/// rethrown.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				initialized = false;

				if (stationConfigDetailsModel != null)
				{
					stationConfigDetailsModel.stationContainerStorageGroupDataChangedEvent -= new StationConfigDetailsModel.StationContainerStorageGroupDataChangedEvent(stationConfigDetailsModel_stationContainerStorageGroupDataChangedEvent);
					stationConfigDetailsModel.stationContainerGlobalAeIdChangedEvent -= new StationConfigDetailsModel.StationContainerGlobalAeIdChangedDelegate(stationConfigDetailsModel_stationContainerGlobalAeIdChangedEvent);
					stationConfigDetailsModel.stationContainerWadoUrlChangedEvent -= new StationConfigDetailsModel.StationContainerWadoUrlChangedDelegate(stationConfigDetailsModel_stationContainerWadoUrlChangedEvent);
				}

				if (storagePointFlexGrid != null)
				{
					storagePointFlexGrid.ValidateEdit -= new ValidateEditEventHandler(this.storagePointFlexGrid_ValidateEdit);
					storagePointFlexGrid.Click -= new EventHandler(this.storagePointFlexGrid_Click);
					storagePointFlexGrid.CellChanged -= new RowColEventHandler(this.storagePointFlexGrid_CellChanged);
					storagePointFlexGrid.SizeChanged -= new EventHandler(this.storagePointFlexGrid_SizeChanged);
				}

				if (storageGroupsFlexGrid != null)
				{
					storageGroupsFlexGrid.ValidateEdit -= new ValidateEditEventHandler(this.storageGroupsFlexGrid_ValidateEdit);
					storageGroupsFlexGrid.EnterCell -= new EventHandler(this.storageGroupsFlexGrid_EnterCell);
					storageGroupsFlexGrid.CellChanged -= new RowColEventHandler(this.storageGroupsFlexGrid_CellChanged);
					storageGroupsFlexGrid.Validating -= new CancelEventHandler(this.storageGroupsFlexGrid_Validating);
					storageGroupsFlexGrid.SizeChanged -= new EventHandler(this.storageGroupsFlexGrid_SizeChanged);
				}

				if (storagePointFlexGrid != null)
					storagePointFlexGrid.Dispose();

				if (storageGroupsFlexGrid != null)
					storageGroupsFlexGrid.Dispose();

				storagePointFlexGrid = null;
				storageGroupsFlexGrid = null;

				stationConfigDetailsModel = null;
				base.ShutDown();
			}
			catch (Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);

			}

		}

		/// <summary>
		/// Returns false, without subscribing to anything, if base initialization fails or no model
		/// is present. A data source of another type makes the cast throw InvalidCastException
		/// instead. Order matters: the grids are bound before their columns are looked up by name,
		/// and initialized is set last.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			stationConfigDetailsModel = (StationConfigDetailsModel)this.dataSource;
			if (stationConfigDetailsModel == null)
			{
				log.Error("Initialize(): station config details model is null, cannot continue");
				return false;
			}

            //
            // Datasource is set in BaseCofigDetailsPageView.InitializeBindings(),
			// register for validation
            //
			this.Validating += new System.ComponentModel.CancelEventHandler(ImageAccessPageView_Validating);

			// Label, checkbox and textbox colours and texts come from GuiColors and LR resources,
			// so they follow the configured theme and language.
			storagePointsLabel.BackColor = GuiColors.ConfigAreaBackground;
			storageGroupsLabel.BackColor = GuiColors.ConfigAreaBackground;

			storagePointsLabel.Text = LanguageResources.LR.GetString("LR_STORAGE_POINTS_DESCRIPTION") + ":";
			storageGroupsLabel.Text = LanguageResources.LR.GetString("LR_STORAGE_GROUPS_DESCRIPTION") + ":";


			// Storage Group warning hint
			this.labelStorageGroupMappingHint.Text = LanguageResources.LR.GetString("LR_IMAGE_ACCESS_STORAGE_GROUP_MAPPING_HINT");
			labelStorageGroupMappingHint.BackColor = GuiColors.ConfigAreaBackground;
			labelStorageGroupMappingHint.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			// Use global AE Title check box
			useGlobalAeCheck.BackColor = GuiColors.ConfigAreaBackground;
			useGlobalAeCheck.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			useGlobalAeCheck.Text = LanguageResources.LR.GetString("LR_USE_STATION_CONTAINER_AET");

			// AE Title label and text box
			aeTitleLabel.BackColor = GuiColors.ConfigAreaBackground;
			aeTitleLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			aeTitleLabel.Text = LanguageResources.LR.GetString("LR_AE_TITLE") + ":";
			// The AE title label and box start hidden; they are shown only once the checkbox is
			// ticked by the user or by the model's global-AE event.
			aeTitleLabel.Visible = false;

			// Uppercase placeholder of the form CS_<<name>>. If the resource text were "Name", the
			// result would be "CS_<<NAME>>", 11 characters long.
			defaultAeTitle = ("CS_<<" + LR.GetString("LR_STATION_CONTAINER_NAME") + ">>").ToUpper();

			aeTitleText.BackColor = GuiColors.ConfigAreaBackground;
			aeTitleText.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			aeTitleText.Visible = false;

            //WADO URL controls
            wadoUrlLabel.Visible = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.IsWadoEnabled;
            this.wadoUrlLabel.Text = LanguageResources.LR.GetString("WADO URL:");
            this.wadoUrlLabel.BackColor = GuiColors.ConfigAreaBackground;
            this.wadoUrlLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            
            wadoUrlTextBox.Visible = ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.IsWadoEnabled;
            wadoUrlTextBox.BackColor = GuiColors.ConfigAreaBackground;
            wadoUrlTextBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            // These three subscriptions must match the three removals in ShutDown. Otherwise the
            // model would keep calling handlers on a page that has been shut down.
            stationConfigDetailsModel.stationContainerStorageGroupDataChangedEvent
                += new StationConfigDetailsModel.StationContainerStorageGroupDataChangedEvent(stationConfigDetailsModel_stationContainerStorageGroupDataChangedEvent);

            stationConfigDetailsModel.stationContainerGlobalAeIdChangedEvent += new StationConfigDetailsModel.StationContainerGlobalAeIdChangedDelegate(stationConfigDetailsModel_stationContainerGlobalAeIdChangedEvent);

            stationConfigDetailsModel.stationContainerWadoUrlChangedEvent += new StationConfigDetailsModel.StationContainerWadoUrlChangedDelegate(stationConfigDetailsModel_stationContainerWadoUrlChangedEvent);
            
            #region storagePointFlexGrid
            //
            // Setup storagePointFlexGrid
            //
            storagePointFlexGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;

            // setup storagePointFlexGrid color for column headers
            storagePointFlexGrid.Styles.Fixed.WordWrap = true;
            storagePointFlexGrid.Styles.EmptyArea.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            storagePointFlexGrid.Styles.Normal.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            storagePointFlexGrid.Styles.Normal.BackColor = GuiColors.ConfigAreaBackground;
            storagePointFlexGrid.Styles.Highlight.ForeColor = GuiColors.GridForeColor;
            storagePointFlexGrid.Styles.Highlight.BackColor = GuiColors.ButtonLightLineColor;
            storagePointFlexGrid.Styles.Editor.BackColor = GuiColors.TextareaBackgroundEditingActive;
            storagePointFlexGrid.Styles.Editor.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            storagePointFlexGrid.Styles.Fixed.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            storagePointFlexGrid.Styles.Fixed.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            // The grid is bound to the StoragePoints table through DataSource plus DataMember.
            // Columns exist only after this binding, so the caption loop below must come after it.
            storagePointFlexGrid.DataSource = stationConfigDetailsModel.StoragePointsDataSet;
            storagePointFlexGrid.DataMember = "StoragePoints";

            DataColumnCollection sgMappingColumnCollection = stationConfigDetailsModel.StoragePointsDataSet.StoragePoints.Columns;
            // Copies each DataColumn caption onto the grid column of the same name and hides
            // columns the schema marks as MappingType.Hidden. This relies on every data column
            // having a matching grid column.
            foreach (DataColumn column in sgMappingColumnCollection)
            {
                storagePointFlexGrid.Cols[column.ColumnName].Caption = column.Caption;
                if (column.ColumnMapping == MappingType.Hidden)
                {
                    log.Debug("Initialize(): Hiding the hidden column '" + column.ColumnName + "'");
                    storagePointFlexGrid.Cols[column.ColumnName].Visible = false;
                }

            }

            // AeRef is hidden and AeTitle made read-only here regardless of their schema mapping.
            storagePointFlexGrid.Cols["AeRef"].Visible = false;
            storagePointFlexGrid.Cols["AeTitle"].AllowEditing = false;

            #endregion
            #region storageGroupsFlexGrid
            //
            // Setup storageGroupsFlexGrid
            //
            storageGroupsFlexGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            storageGroupsFlexGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            // setup storageGroupsFlexGrid color for column headers
            storageGroupsFlexGrid.Styles.Fixed.WordWrap = true;
            storageGroupsFlexGrid.Styles.EmptyArea.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            storageGroupsFlexGrid.Styles.Normal.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            storageGroupsFlexGrid.Styles.Normal.BackColor = GuiColors.ConfigAreaBackground;
            storageGroupsFlexGrid.Styles.Highlight.ForeColor = GuiColors.GridForeColor;
            storageGroupsFlexGrid.Styles.Highlight.BackColor = GuiColors.ButtonLightLineColor;
            storageGroupsFlexGrid.Styles.Editor.BackColor = GuiColors.TextareaBackgroundEditingActive;
            storageGroupsFlexGrid.Styles.Editor.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            storageGroupsFlexGrid.Styles.Fixed.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            storageGroupsFlexGrid.Styles.Fixed.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            // Unlike the points grid, this grid is bound straight to the model's StorageGroups
            // object with no DataMember. The column list is therefore read from
            // StorageGroups.Table.
            storageGroupsFlexGrid.DataSource = stationConfigDetailsModel.StorageGroups;

            DataColumnCollection storageGroupColumnCollection = stationConfigDetailsModel.StorageGroups.Table.Columns;
            foreach (DataColumn column in storageGroupColumnCollection)
            {
                storageGroupsFlexGrid.Cols[column.ColumnName].Caption = column.Caption;
                if (column.ColumnMapping == MappingType.Hidden)
                {
                    log.Debug("Initialize(): Hiding the hidden column '" + column.ColumnName + "'");
                    storageGroupsFlexGrid.Cols[column.ColumnName].Visible = false;
                }
            }

            // The id columns stay hidden and Name is read-only whatever the schema says, so only
            // the remaining group columns can be edited.
            storageGroupsFlexGrid.Cols["StorageGroupsId"].Visible = false;
            storageGroupsFlexGrid.Cols["ClusterId"].Visible = false;
            storageGroupsFlexGrid.Cols["Name"].AllowEditing = false;

            #endregion

			initialized = true;
			return true;
		}

		//
		// Implementation to draw the view.
		//
		protected override void LayoutChildControls()
		{
			// The base lays out its panels first, because RedrawView sizes the labels and controls
			// from panelLeft, panelRight and panelMain widths.
			base.LayoutChildControls();
			this.RedrawView();
		}

		//
		// This is UI stuff, see TransferPerssitentQueueConfigView for more details
		//
		private void RedrawView()
		{
			// Layout can be triggered before Initialize has bound the grids and set texts;
			// measuring then would give wrong heights, so it is skipped.
			if (!this.initialized)
			{
				return;
			}

			this.SuspendLayout();
			//
			// For now have as much vertical space as we need for two 'area grids' and its descriptions, so auto-height
			// of descriptions and it will be decided by grids
			//

			// Top points label on left side
			storagePointsLabel.Top = 10;
			storagePointsLabel.Left = 10;
			storagePointsLabel.Width = this.panelLeft.Width - (storagePointsLabel.Left * 2);
			int spDescriptionHeigth = ConfigAreaHelper.ControlHeight(storagePointsLabel);

			// Top groups label on right side
			storageGroupsLabel.Top = 10;
			storageGroupsLabel.Left = 10;
			storageGroupsLabel.Width = this.panelRight.Width - (storageGroupsLabel.Left * 2);
			int sgDescriptionHeigth = ConfigAreaHelper.ControlHeight(storageGroupsLabel);

			// Make descriptions look nice :)
			if (spDescriptionHeigth > sgDescriptionHeigth)
			{
				storagePointsLabel.Height = spDescriptionHeigth;
				storageGroupsLabel.Height = spDescriptionHeigth;
			}
			else
			{
				storagePointsLabel.Height = sgDescriptionHeigth;
				storageGroupsLabel.Height = sgDescriptionHeigth;
			}
            
			// Left point grid
			storagePointFlexGrid.Top = storagePointsLabel.Bottom + 10;
			storagePointFlexGrid.Left = 10;
			storagePointFlexGrid.Height = MIN_GRID_HEIGHT;
			// Right point grid
			storageGroupsFlexGrid.Top = storageGroupsLabel.Bottom + 10;
			storageGroupsFlexGrid.Left = 10;
			storageGroupsFlexGrid.Height = MIN_GRID_HEIGHT;
			// Make left panel match larger one of the grids, so both grids get equal height
			int pointGridHeight = storagePointFlexGrid.Bottom;
			int groupGridHeight = storageGroupsFlexGrid.Bottom;
			int maxHeight = (pointGridHeight > groupGridHeight) ? pointGridHeight : groupGridHeight;
			panelLeft.Height = maxHeight;
			panelRight.Height = maxHeight;
			panelMain.Height = maxHeight;

			// Top most description below the grids, it will be auto-height for possibly two rows
			// (Height will be adjusted to ~double text height so the text will fit on 2 lines 
			// when it will wrap)
			this.labelStorageGroupMappingHint.Top = panelMain.Bottom + 20;
			this.labelStorageGroupMappingHint.Left = 10;
			this.labelStorageGroupMappingHint.Width = this.ClientSize.Width - (this.labelStorageGroupMappingHint.Left * 2);
			this.labelStorageGroupMappingHint.Height = ConfigAreaHelper.ControlHeight(this.labelStorageGroupMappingHint);

			// Use global AE title below hint
			useGlobalAeCheck.Top = this.labelStorageGroupMappingHint.Bottom +20;
			useGlobalAeCheck.Left = 10;
			useGlobalAeCheck.Width = this.panelMain.ClientSize.Width - 20;
			useGlobalAeCheck.Height = ConfigAreaHelper.ControlHeight(useGlobalAeCheck) + 2;

			// AE title 
			aeTitleLabel.Width = ConfigAreaHelper.ControlWidth(aeTitleLabel, false) - 20;
			aeTitleLabel.Height = ConfigAreaHelper.ControlHeight(aeTitleLabel);
			aeTitleLabel.Top = useGlobalAeCheck.Bottom + 20;
			aeTitleLabel.Left = useGlobalAeCheck.Left;

			// The box is sized for 16 characters through the helper and then centred vertically on
			// its label. Both branches compute label.Top + (labelHeight - textHeight) / 2; for a
			// 20-pixel box beside a 14-pixel label, the box Top is label Top - 3.
			aeTitleText.Width = ConfigAreaHelper.ControlWidth(aeTitleText, 16, false);
			aeTitleText.Height = ConfigAreaHelper.ControlHeight(aeTitleText);
			if (aeTitleText.Height > aeTitleLabel.Height)
			{
				aeTitleText.Top = aeTitleLabel.Top - (aeTitleText.Height - aeTitleLabel.Height) / 2;
			}
			else
			{
				aeTitleText.Top = aeTitleLabel.Top + (aeTitleLabel.Height - aeTitleText.Height) / 2;
			}
			aeTitleText.Left = aeTitleLabel.Right + 5;

            // WADO URL 
            wadoUrlLabel.Top = aeTitleText.Bottom + 20;
            wadoUrlLabel.Left = 10;
            wadoUrlLabel.Width = this.panelMain.ClientSize.Width - 20;
            wadoUrlLabel.Height = ConfigAreaHelper.ControlHeight(wadoUrlLabel);

            wadoUrlTextBox.Top = wadoUrlLabel.Bottom + 10;
            wadoUrlTextBox.Left = 10;
            wadoUrlTextBox.Height = ConfigAreaHelper.ControlHeight(wadoUrlTextBox);
            // The URL box takes three quarters of panelMain's client width, less a 20-pixel
            // margin.
            wadoUrlTextBox.Width = (int) (this.panelMain.ClientSize.Width * 0.75) - 20;

			this.ResumeLayout();
		}
		#endregion

		#region component designer generated code

		/// <summary>
		/// Creates the grids, labels, checkbox and textboxes and attaches their handlers; ShutDown
		/// later removes the grid handlers. It also places the controls in panelMain, panelLeft and
		/// panelRight and sets ConfigProportion to 0.3.
		/// </summary>
		private void InitializeComponent()
		{
			this.storagePointFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.storageGroupsFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.storagePointsLabel = new System.Windows.Forms.Label();
            this.storageGroupsLabel = new System.Windows.Forms.Label();
			this.labelStorageGroupMappingHint = new System.Windows.Forms.Label();
			this.useGlobalAeCheck = new System.Windows.Forms.CheckBox();
			this.useGlobalAeCheck.CheckedChanged += new System.EventHandler(this.useGlobalAeCheck_CheckedChanged);
			this.aeTitleLabel = new System.Windows.Forms.Label();
			this.aeTitleText = new System.Windows.Forms.TextBox();
			this.aeTitleText.TextChanged += new System.EventHandler(this.aeTitleText_TextChanged);
			this.wadoUrlLabel = new System.Windows.Forms.Label();
            this.wadoUrlLabel.Name = "wadoUrlLabel";
            this.wadoUrlTextBox = new System.Windows.Forms.TextBox();
            this.wadoUrlTextBox.Name = "wadoUrlTextBox";
            this.wadoUrlTextBox.TextChanged += new System.EventHandler(this.wadoUrlTextBox_TextChanged);

			this.panelMain.SuspendLayout();
			this.panelLeft.SuspendLayout();
			this.panelRight.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.storagePointFlexGrid)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.storageGroupsFlexGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.labelStorageGroupMappingHint);
			this.panelMain.Controls.Add(this.useGlobalAeCheck);
			this.panelMain.Controls.Add(this.aeTitleLabel);
			this.panelMain.Controls.Add(this.aeTitleText);
			this.panelMain.Controls.Add(wadoUrlLabel);
            this.panelMain.Controls.Add(wadoUrlTextBox);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(1264, 780);
			this.panelMain.Controls.SetChildIndex(this.labelStorageGroupMappingHint, 0);
			// 
			// panelLeft
			// 
			this.panelLeft.Controls.Add(this.storagePointsLabel);
			this.panelLeft.Controls.Add(this.storagePointFlexGrid);

			this.panelLeft.Name = "panelLeft";
			this.panelLeft.Size = new System.Drawing.Size(379, 376);
			this.panelMain.Controls.SetChildIndex(this.panelLeft, 0);
			// 
			// panelRight
			// 
			this.panelRight.Controls.Add(this.storageGroupsLabel);
			this.panelRight.Controls.Add(this.storageGroupsFlexGrid);

			this.panelRight.Location = new System.Drawing.Point(380, 0);
			this.panelRight.Name = "panelRight";
			this.panelRight.Size = new System.Drawing.Size(884, 376);
			this.panelMain.Controls.SetChildIndex(this.panelRight, 0);
			// 
			// storagePointFlexGrid
			// 
			this.storagePointFlexGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.storagePointFlexGrid.BackColor = System.Drawing.SystemColors.Window;
			this.storagePointFlexGrid.ColumnInfo = "0,0,0,0,0,110,Columns:";
			this.storagePointFlexGrid.ExtendLastCol = true;
			this.storagePointFlexGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.storagePointFlexGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
			this.storagePointFlexGrid.Location = new System.Drawing.Point(20, 44);
			this.storagePointFlexGrid.Name = "storagePointFlexGrid";
			this.storagePointFlexGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.storagePointFlexGrid.Size = new System.Drawing.Size(342, 296);
			this.storagePointFlexGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 10.666667pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border:F" +
						"lat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;" +
						"}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;" +
						"}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandT" +
						"otal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;Fore" +
						"Color:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{" +
						"BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark" +
						";ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
						"tal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.storagePointFlexGrid.TabIndex = 0;
			this.storagePointFlexGrid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.storagePointFlexGrid_ValidateEdit);
			this.storagePointFlexGrid.Click += new System.EventHandler(this.storagePointFlexGrid_Click);
			this.storagePointFlexGrid.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.storagePointFlexGrid_CellChanged);
			this.storagePointFlexGrid.SizeChanged += new System.EventHandler(this.storagePointFlexGrid_SizeChanged);
			// 
			// storageGroupsFlexGrid
			// 
			this.storageGroupsFlexGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.storageGroupsFlexGrid.BackColor = System.Drawing.SystemColors.Window;
			this.storageGroupsFlexGrid.ColumnInfo = "0,0,0,0,0,110,Columns:";
			this.storageGroupsFlexGrid.ExtendLastCol = true;
			this.storageGroupsFlexGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.storageGroupsFlexGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.WithFocus;
			this.storageGroupsFlexGrid.Location = new System.Drawing.Point(16, 44);
			this.storageGroupsFlexGrid.Name = "storageGroupsFlexGrid";
			this.storageGroupsFlexGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.storageGroupsFlexGrid.Size = new System.Drawing.Size(836, 296);
			this.storageGroupsFlexGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 10.666667pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border:F" +
						"lat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;" +
						"}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;" +
						"}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandT" +
						"otal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;Fore" +
						"Color:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{" +
						"BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark" +
						";ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
						"tal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
			this.storageGroupsFlexGrid.TabIndex = 1;
			this.storageGroupsFlexGrid.ValidateEdit += new C1.Win.C1FlexGrid.ValidateEditEventHandler(this.storageGroupsFlexGrid_ValidateEdit);
			this.storageGroupsFlexGrid.EnterCell += new System.EventHandler(this.storageGroupsFlexGrid_EnterCell);
			this.storageGroupsFlexGrid.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(this.storageGroupsFlexGrid_CellChanged);
			this.storageGroupsFlexGrid.Validating += new System.ComponentModel.CancelEventHandler(this.storageGroupsFlexGrid_Validating);
			this.storageGroupsFlexGrid.SizeChanged += new System.EventHandler(this.storageGroupsFlexGrid_SizeChanged);
			// 
			// storagePointsLabel
			// 
		      this.storagePointsLabel.Location = new System.Drawing.Point(20, 12);
			  this.storagePointsLabel.Name = "storagePointsLabel";
			  this.storagePointsLabel.Size = new System.Drawing.Size(338, 23);
			  this.storagePointsLabel.TabIndex = 1;
			  this.storagePointsLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// storageGroupsLabel
			// 
		      this.storageGroupsLabel.Location = new System.Drawing.Point(16, 12);
			  this.storageGroupsLabel.Name = "storageGroupsLabel";
			  this.storageGroupsLabel.Size = new System.Drawing.Size(836, 23);
			  this.storageGroupsLabel.TabIndex = 2;
			  this.storageGroupsLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// labelStorageGroupMappingHint
			// 
			this.labelStorageGroupMappingHint.Location = new System.Drawing.Point(20, 384);
			this.labelStorageGroupMappingHint.Name = "labelStorageGroupMappingHint";
			this.labelStorageGroupMappingHint.Size = new System.Drawing.Size(1212, 244);
			this.labelStorageGroupMappingHint.TabIndex = 2;
			this.labelStorageGroupMappingHint.Text = "label1";
			// 
			// ConfigProportion
			// 
		    this.ConfigProportion = 0.3;
			// 
			// ImageAccessPageView
			// 
			this.Name = "ImageAccessPageView";
			this.Size = new System.Drawing.Size(1264, 780);
			this.panelMain.ResumeLayout(false);
			this.panelLeft.ResumeLayout(false);
			this.panelRight.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.storagePointFlexGrid)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.storageGroupsFlexGrid)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Event handlers

		/// <summary>
		/// Checkbox changed, set the textbox visibility and logic that goes after using global aeid
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void useGlobalAeCheck_CheckedChanged(object sender, EventArgs e)
		{
			// Ignores changes made before initialization or echoed from the model's global-AE
			// event.
			if (!this.initialized || this.loadingGlobalAeId)
			{
				return;
			}

			if (useGlobalAeCheck.Checked)
			{
				stationConfigDetailsModel.UseGlobalAeId = true;

				aeTitleLabel.Visible = true;

				// Initialize AE title text
				if (this.stationConfigDetailsModel != null)
				{
					// The current container AE title is loaded before its length is checked below.
					aeTitleText.Text = this.stationConfigDetailsModel.SCAeTitle;
				}

				// if station already has AE id, allow changing it
				if (aeTitleText.Text.Length > 0)
				{
					// An existing container AE title is shown locked (disabled), so the user
					// cannot edit it here.
					aeTitleText.Enabled = false;
				}
				else
				{
					aeTitleText.Enabled = true;
					// With no existing title, the placeholder is inserted and everything after
					// "CS_" is selected. For "CS_<<NAME>>" the selection starts at index 3 with
					// length 8, so typing replaces "<<NAME>>". Setting Text also raises
					// aeTitleText_TextChanged, which stores the placeholder in the model.
					aeTitleText.Text = defaultAeTitle;
					aeTitleText.Select("CS_".Length, aeTitleText.Text.Length - "CS_".Length);
					aeTitleText.Focus(); // Change cursor to start typing station container name
				}

				aeTitleText.Visible = true;
			}
			else
			{
				stationConfigDetailsModel.UseGlobalAeId = false;

				aeTitleLabel.Visible = false;
				aeTitleText.Visible = false;
			}

			if (stationConfigDetailsModel != null)
			{
                // Writes the flag again from the current Checked state and marks the model
                // modified for either direction.
                stationConfigDetailsModel.UseGlobalAeId = this.useGlobalAeCheck.Checked;
				this.stationConfigDetailsModel.IsModified = true;
			}
		}


		private void storagePointFlexGrid_SizeChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
			{
				return;
			}

			try
			{
				// Keeps the AeTitle column at half the grid width, so a 342-pixel grid gives a
				// 171-pixel column. Column lookup errors are logged, not thrown.
				this.storagePointFlexGrid.Cols["AeTitle"].Width = Convert.ToInt32(storagePointFlexGrid.Width * 0.50);
			}
			catch (Exception ex)
			{
				log.Error("storagePointFlexGrid_SizeChanged(): " + ex.Message);
			}
		}

		private void storageGroupsFlexGrid_SizeChanged(object sender, EventArgs e)
		{
			if (!this.initialized)
			{
				return;
			}

			try
			{
				// The Name column gets 30 percent of the grid width. For 836 pixels that is 250.8,
				// which Convert.ToInt32 rounds to 251.
				this.storageGroupsFlexGrid.Cols["Name"].Width = Convert.ToInt32(storageGroupsFlexGrid.Width * 0.30);
			}

			catch (Exception ex)
			{
				log.Error("storageGroupsFlexGrid_SizeChanged(): " + ex.Message);
			}
		}

		private void storagePointFlexGrid_CellChanged(object sender, RowColEventArgs e)
		{
			// Any storage point cell change marks both the model and its storage-group part
			// modified, then moves focus to the groups grid.
			this.stationConfigDetailsModel.IsModified = true;
			this.stationConfigDetailsModel.IsStorageGroupModified = true;
			this.storageGroupsFlexGrid.Focus();
		}

		private void storageGroupsFlexGrid_CellChanged(object sender, RowColEventArgs e)
		{
			// The model is marked modified only when the changed row is bound to a
			// StorageGroupRow; rows without such a DataRowView are ignored.
			DataRowView drv = this.storageGroupsFlexGrid.Rows[e.Row].DataSource as System.Data.DataRowView;

			if (drv != null)
			{
				StationContainerCustomData.StorageGroupRow storageGroupRow = drv.Row as StationContainerCustomData.StorageGroupRow;
				if (storageGroupRow != null)
				{
					this.stationConfigDetailsModel.IsModified = true;
				}
			}
		}
        private void storagePointFlexGrid_Click(object sender, EventArgs e)
        {
            // all the cells are editable so we need to keep only the 
            // edit mode for the column of interest - AETITLE
            if (this.storagePointFlexGrid.MouseRow > 0 && this.storagePointFlexGrid.MouseCol == 2)
            {
                this.storagePointFlexGrid.StartEditing();
            }
        }

        private void storageGroupsFlexGrid_EnterCell(object sender, EventArgs e)
        {
			// Entering any cell past the first column of a valid selected row opens the editor at
			// once, so one click starts editing.
			if (this.storageGroupsFlexGrid.RowSel > -1 && this.storageGroupsFlexGrid.ColSel > 0)
			{
				this.storageGroupsFlexGrid.StartEditing();
			}
        }

        private void stationConfigDetailsModel_stationContainerStorageGroupDataChangedEvent(object sender)
        {

            CurrencyManager cmDestination;
            try
            {
                // Asks the binding manager for the grid's DataSource and DataMember to refresh, so
                // the grid redraws data the model changed underneath it.
                cmDestination = (CurrencyManager)this.BindingContext[this.storageGroupsFlexGrid.DataSource, this.storageGroupsFlexGrid.DataMember];
                cmDestination.Refresh();
            }
            catch (Exception ex)
            {
                log.Error("stationConfigDetailsModel_stationContainerStorageGroupDataChangedEvent(): " +
                           "unable to refresh the storage groups data grid, error is:\n" + ex.Message);
                return;
            }
            // Restores the normal cursor that ConfirmStorageGroupEdit switched to a wait cursor;
            // it is skipped when the refresh fails.
            Cursor.Current = Cursors.Default;
        }

		private void storageGroupsFlexGrid_Validating(object sender, CancelEventArgs e)
		{
			string url, exc_msg;

			// The model checks the whole image access list and reports the failing URL and
			// message. These are shown through the error provider; e.Cancel is not set, so focus
			// may still leave the grid.
			if (!this.stationConfigDetailsModel.ValidateImageAccessList(out url, out exc_msg))
			{
				log.Debug("storageGroupsFlexGrid_Validating(): validation failed for image access list");
				errorProvider.SetError(storageGroupsFlexGrid, LR.GetString("LR_STORAGE_GROUP_INVALID_URL", url, exc_msg));
				return;
			}

			errorProvider.SetError(storageGroupsFlexGrid, "");
		}

		/// <summary>
		/// Returns false only when the user cancels the warning that appears for a blank edit. The
		/// editor text is then restored to the cell's value and fully selected so it can be
		/// retyped. A true result, including when no editor is open, leaves a wait cursor that the
		/// storage-group data-changed handler resets.
		/// </summary>
		private bool ConfirmStorageGroupEdit()
		{
				if (storagePointFlexGrid.Editor != null)
				{
					string originalData = this.storagePointFlexGrid[this.storagePointFlexGrid.Row, this.storagePointFlexGrid.Col] as string;
					string editedData = this.storagePointFlexGrid.Editor.Text;

					// Display confirmation dialog
					if (editedData.Trim().Length == 0)
					{
						GenericDialog.GenericDialogResult dialogResult
							= GenericDialog.Show(this, LR.GetString("LR_REMOVE_STORAGE_GROUP_WARNING"),
												 LR.GetString("LR_WARNING"),
												 GenericDialog.GenericDialogButtons.OKCancel,
												 MessageBoxIcon.Warning);
						if (dialogResult == GenericDialog.GenericDialogResult.Cancel)
						{
							Cursor.Current = Cursors.Default;
							this.storagePointFlexGrid.Editor.Text = originalData;
							TextBox tb = this.storagePointFlexGrid.Editor as TextBox;
							if (tb != null)
							{
								tb.Select(0, tb.Text.Length);
							}
							return false;
						}
					}
				}
				Cursor.Current = Cursors.WaitCursor;
				return true;
		}

		private void storagePointFlexGrid_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			// Confirmation is requested only when the cell held a value before. An empty cell
			// edited to anything, or a value edited to a non-blank value, passes without a dialog;
			// a value such as "X" cleared to spaces triggers the warning.
			string originalData = this.storagePointFlexGrid.GetData(e.Row, e.Col) as string;
			if (!String.IsNullOrEmpty(originalData))
			{
				e.Cancel = !this.ConfirmStorageGroupEdit();
			}
		}

		private void storageGroupsFlexGrid_ValidateEdit(object sender, ValidateEditEventArgs e)
		{
			// Validates the editor's text before it is committed. An invalid URL only sets an
			// error message; e.Cancel stays false, so the value is still accepted.
			string editedData = this.storageGroupsFlexGrid.Editor.Text;

			if (!this.stationConfigDetailsModel.ValidateUrl(editedData))
			{
				errorProvider.SetError(storageGroupsFlexGrid, LR.GetString("LR_INVALID_URL", editedData));
				return;
			}

			errorProvider.SetError(this.storageGroupsFlexGrid, "");
		}


		private void aeTitleText_TextChanged(object sender, EventArgs e)
		{
			// Runs on every text change, including programmatic ones, so the model also receives
			// the placeholder or the loaded container title.
			stationConfigDetailsModel.NewStationContainerAeTitle = aeTitleText.Text;
		}

        private void wadoUrlTextBox_TextChanged(object sender, EventArgs e)
        {
            // The model always receives the trimmed URL, also when the model's own events set the
            // box text.
            stationConfigDetailsModel.WadoUrl = wadoUrlTextBox.Text.Trim();
        }

		private void ImageAccessPageView_Validating(object sender, CancelEventArgs e)
		{
            // Comparisons use the trimmed, uppercased text. Blank, a bare "cs_", or the untouched
            // placeholder "CS_<<NAME>>" typed in any case all count as missing. Errors are only
            // displayed; e.Cancel is never set.
            if (useGlobalAeCheck.Checked &&
                (this.aeTitleText.Text.Trim().Length == 0 ||
                 this.aeTitleText.Text.Trim().ToUpper() == "CS_" ||
                 this.aeTitleText.Text.Trim().ToUpper() == this.defaultAeTitle))
            {
                errorProvider.SetError(aeTitleText, LR.GetString("LR_ENTER_UNIQUE_AE_TITLE"));
            }
            else
            {
                errorProvider.SetError(aeTitleText, "");
            }



            // The WADO URL is required only when WADO is enabled. Empty or invalid model values
            // show an error on the box, and the checked value is the model's trimmed copy, not the
            // raw text.
            if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.IsWadoEnabled)
            {
                if (String.IsNullOrEmpty(stationConfigDetailsModel.WadoUrl) ||
                    !stationConfigDetailsModel.ValidateUrl(stationConfigDetailsModel.WadoUrl))
                {
                    errorProvider.SetError(wadoUrlTextBox, LR.GetString("LR_INVALID_URL"));
                    return;
                }

                errorProvider.SetError(wadoUrlTextBox, "");
            }
		}

		private void stationConfigDetailsModel_stationContainerGlobalAeIdChangedEvent(object sender)
		{
            // The flag is raised before Checked is assigned, because that assignment fires
            // CheckedChanged synchronously.
            this.loadingGlobalAeId = true;
			useGlobalAeCheck.Checked = stationConfigDetailsModel.UseGlobalAeId;
			if (useGlobalAeCheck.Checked)
			{
				aeTitleText.Text = stationConfigDetailsModel.SCAeTitle;
				// Titles loaded from the model are always shown locked, whether or not they are
				// empty.
				aeTitleText.Enabled = false;
				aeTitleText.Visible = true;
				aeTitleLabel.Visible = true;
			}
			else
			{
				aeTitleText.Visible = false;
				aeTitleLabel.Visible = false;
			}


            // The WADO box is refreshed here as well as in the WADO event, but only when WADO is
            // enabled; its TextChanged handler writes the trimmed value back to the model.
            if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.IsWadoEnabled)
            {
                wadoUrlTextBox.Text = stationConfigDetailsModel.WadoUrl;

            }
            this.loadingGlobalAeId = false;
		}

        private void stationConfigDetailsModel_stationContainerWadoUrlChangedEvent(object sender)
        {
            if (ZenlaDex.Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.IsWadoEnabled)
            {
                wadoUrlTextBox.Text = stationConfigDetailsModel.WadoUrl;

            }
        }
        #endregion
	}
}
