/*
 * Shows search locations in a three-column grid (enabled checkbox, AE title, alias) and reports
 * checkbox edits as events. Initialize must run before Refresh, because Initialize creates the
 * named columns that Refresh writes into and turns on layout handling. Refresh rebuilds the rows
 * from Locations and checks those also found in EnabledLocations. Each row keeps its location key
 * so an edit can be traced back to its location. Locations whose ServiceRef equals
 * SYSTEM_SERVICE_REF are always shown enabled and cannot be edited.
 */
namespace ZenlaDex.ConfigArea
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using C1.Win.C1FlexGrid;
    using ZenlaDex.LanguageResources;
    using ZenlaDex.ConfigArea.ServiceAgents;
    using ZenlaDex.Framework;

    /// <summary>
    /// This control displays the search locations in a grid, showing
    /// station AE Title and alias, and lets the user enable or disable them.
    /// </summary>
    public class VirtualLocationsConfigView : BaseComponentViewWithErrorProvider
    {
        /// <summary>
        /// Rows for locations with this service reference are forced to enabled and locked in
        /// Refresh.
        /// </summary>
        private const long SYSTEM_SERVICE_REF = 0;

        private readonly Label lblHelper = new Label();
        private C1FlexGrid physicalLocationsGrid = new C1FlexGrid();
        /// <summary>
        /// Key becomes the grid column Name and addresses row cells, and the fractions add up to
        /// 1.0. For example, a grid 520 wide gives widths of 75, 200 and 225 from the 500 left
        /// after RedrawGridColumns subtracts 20. The order matters, because Refresh reaches the
        /// Enabled column as column 0.
        /// </summary>
        private readonly PhysicalLocationsGridColumn[] gridColumns =
            new[]
                {
                    new PhysicalLocationsGridColumn("Enabled", 0.15, LR.GetString("LR_ENABLED"), typeof(bool)),
                    new PhysicalLocationsGridColumn("AeTitle", 0.40, LR.GetString("LR_AE_TITLE"), typeof(string)),
                    new PhysicalLocationsGridColumn("Alias", 0.45, LR.GetString("LR_ALIAS"), typeof(string)),
                };

        private System.ComponentModel.Container components;

        /// <summary>
        /// Set only after Initialize succeeds; ResizeControl returns early until then, so layout
        /// events before that point do nothing.
        /// </summary>
        private bool Initialized;

        public delegate void LocationClickedHandler(object sender, LocationEventArgs e);

        public event LocationClickedHandler LocationEnabled;

        public event LocationClickedHandler LocationDisabled;

        public VirtualSearchLocationCollection Locations { get; set; }

        public VirtualSearchLocationCollection EnabledLocations { get; set; }

        public VirtualLocationsConfigView()
        {
            // Locations starts as an empty collection, but EnabledLocations stays null, so no row
            // is checked until a caller assigns it.
            Locations = new VirtualSearchLocationCollection("LR_ENTERPRISE", -2);
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"> true if managed resources should be disposed; otherwise, false.</param>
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
        /// Unsubscribes the grid and layout handlers, disposes the grid, then drops the
        /// collections; exceptions go to the shared shutdown handler.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                base.ShutDown();

                Layout -= VirtualLocationsConfigView_Layout;

                if (physicalLocationsGrid != null)
                {
                    physicalLocationsGrid.AfterEdit -= LocationsDataGrid_AfterEdit;
                    physicalLocationsGrid.Dispose();
                }

                Locations = null;
                EnabledLocations = null;
                physicalLocationsGrid = null;
            }
            catch (Exception exception)
            {
                ConfigAreaHelper.HandleShutDownException(exception);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        public override bool Initialize()
        {
            try
            {
                // Styling, then columns, then handlers; the controls are added to the view only
                // after the grid is configured.
                SetupGrid();
                SetupColumns();
                SetupEventHandlers();
                lblHelper.Text = LR.GetString("LR_VIRTUAL_LOCATIONS_HELP");
                lblHelper.BackColor = GuiColors.ConfigAreaBackground;
                lblHelper.ForeColor = GuiColors.ConfigAreaRegularTextColor;
                Controls.Add(lblHelper);
                Controls.Add(physicalLocationsGrid);
            }
            catch (Exception exception)
            {
                // On failure Initialized stays false, so layout never positions the controls.
                log.Error("Initialize(): failed initialization: " + exception.Message);
                return false;
            }
            Initialized = true;
            return true;
        }

        /// <summary>
        /// Clears both collections and the data rows but keeps the columns built in Initialize.
        /// </summary>
        public void Reset()
        {
            Locations = null;
            EnabledLocations = null;
            SetupGrid();
        }

        public override void Refresh()
        {
            // SetupGrid cuts the grid back to its header row, so calling Refresh again rebuilds
            // the rows instead of appending duplicates.
            SetupGrid();

            if (Locations != null)
            {
                foreach (ISearchLocation location in Locations.Values)
                {
                    Row row = physicalLocationsGrid.Rows.Add();
                    // The key stored here is what LocationsDataGrid_AfterEdit uses to find the
                    // location in Locations.
                    row.UserData = location.LocationKey;
                    row["AeTitle"] = location.AeTitle;
                    // The alias is treated as a resource key and shown in translated form.
                    row["Alias"] = LR.GetString(location.Alias);

                    // Rows not in EnabledLocations keep an unset checkbox, which AfterEdit's
                    // Convert.ToBoolean reads as false.
                    if (EnabledLocations != null && EnabledLocations.Contains(location))
                    {
                        row["Enabled"] = true;
                    }

                    if (location.ServiceRef == SYSTEM_SERVICE_REF)
                    {
                        // Column 0 is Enabled, so system-service locations show as enabled even
                        // when EnabledLocations does not contain them.
                        physicalLocationsGrid.Cols[0][row.Index] = true;
                        row.AllowEditing = false;
                    }
                }
            }

            base.Refresh();
        }

        #region Help methods

        private void SetupGrid()
        {
            try
            {
                // Setting the count to 1 removes every data row and keeps only the fixed header
                // row.
                physicalLocationsGrid.Rows.Count = 1;
                physicalLocationsGrid.Cols.Fixed = 0;
                physicalLocationsGrid.Rows.Fixed = 1;
                physicalLocationsGrid.ScrollBars = ScrollBars.Vertical;
                physicalLocationsGrid.ExtendLastCol = true;
                physicalLocationsGrid.AllowDragging = AllowDraggingEnum.None;
                physicalLocationsGrid.AllowResizing = AllowResizingEnum.None;
                physicalLocationsGrid.AutoSearch = AutoSearchEnum.FromTop;
                physicalLocationsGrid.Styles.Normal.Trimming = StringTrimming.EllipsisCharacter;
                physicalLocationsGrid.FocusRect = FocusRectEnum.None;
                physicalLocationsGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
                physicalLocationsGrid.SelectionMode = SelectionModeEnum.Cell;
                physicalLocationsGrid.HighLight = HighLightEnum.Never;
                physicalLocationsGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaBackground;
                physicalLocationsGrid.Styles["Normal"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
                physicalLocationsGrid.Styles["Normal"].BackColor = GuiColors.ConfigAreaBackground;
                physicalLocationsGrid.Styles["Normal"].Border.Color = GuiColors.ConfigAreaGridLinesFaint;
                physicalLocationsGrid.Styles["Highlight"].ForeColor = GuiColors.GridForeColor;
                physicalLocationsGrid.Styles["Highlight"].BackColor = GuiColors.ButtonLightLineColor;
                physicalLocationsGrid.Styles["Editor"].BackColor = GuiColors.TextareaBackgroundEditingActive;
                physicalLocationsGrid.Styles["Editor"].ForeColor = GuiColors.ConfigAreaHighlightTextColor;
                physicalLocationsGrid.Styles["Fixed"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
                physicalLocationsGrid.Styles["Fixed"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
                physicalLocationsGrid.Styles["Fixed"].WordWrap = true;
            }
            catch (Exception exception)
            {
                log.Error("SetupGrid(): could not setup physical locations grid: " + exception.Message);
            }
        }

        private void SetupColumns()
        {
            // Clearing the columns first keeps repeated calls from adding extra columns; only the
            // Enabled column is editable.
            physicalLocationsGrid.Cols.Count = 0;

            foreach (PhysicalLocationsGridColumn column in gridColumns)
            {
                Column gridColumn = physicalLocationsGrid.Cols.Add();
                gridColumn.Caption = column.Caption;
                gridColumn.DataType = column.Type;
                gridColumn.Name = column.Key;
                gridColumn.AllowEditing = column.Key == "Enabled";
            }
        }

        private void SetupEventHandlers()
        {
            Layout += VirtualLocationsConfigView_Layout;
            physicalLocationsGrid.AfterEdit += LocationsDataGrid_AfterEdit;
        }

        private void ResizeControl()
        {
            if (!Initialized)
            {
                return;
            }

            SuspendLayout();
            lblHelper.Location = new Point(10, 10);
            // The label is inset 10 on each side and given room for two lines of text.
            lblHelper.Size = new Size(ClientSize.Width - (lblHelper.Left * 2), lblHelper.PreferredHeight * 2);
            physicalLocationsGrid.Location = new Point(5, lblHelper.Bottom + 10);
            // The grid starts 10 below the label and fills the rest of the client area, leaving a
            // 5 margin on each side and at the bottom.
            physicalLocationsGrid.Size = new Size(ClientSize.Width - 10, ClientSize.Height - physicalLocationsGrid.Top - 5);
            ResumeLayout();
        }

        private void RedrawGridColumns()
        {
            // Column widths are fractions of the grid width minus 20, using the WidthPercentage
            // values.
            int columnWidth = physicalLocationsGrid.Width - 20;

            foreach (PhysicalLocationsGridColumn column in gridColumns)
            {
                physicalLocationsGrid.Cols[column.Key].Width = Convert.ToInt32(columnWidth * column.WidthPercentage);
            }

            // The header style wraps text, so row 0 is resized to fit captions that wrap at the
            // new widths.
            physicalLocationsGrid.AutoSizeRow(0);
        }

        #endregion

        #region Private nested classes

        /// <summary>
        /// An immutable description of one grid column, read by SetupColumns and RedrawGridColumns.
        /// </summary>
        private class PhysicalLocationsGridColumn
        {
            public readonly string Key;
            public readonly double WidthPercentage;
            public readonly string Caption;
            public readonly Type Type;

            public PhysicalLocationsGridColumn(string key, double widthPercentage, string caption, Type type)
            {
                Key = key;
                WidthPercentage = widthPercentage;
                Caption = caption;
                Type = type;
            }
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// On each layout pass the controls are positioned first, so the column widths are computed
        /// from the grid's new width.
        /// </summary>
        private void VirtualLocationsConfigView_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();
            ResizeControl();
            RedrawGridColumns();
            ResumeLayout();
        }

        private void LocationsDataGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            // The column is looked up again by index so its Name and the edited cell value can be
            // read.
            Column column = physicalLocationsGrid.Cols[e.Col];

            if (column.Name == "Enabled")
            {
                // If no location matches the key stored in the row, no event is raised.
                ISearchLocation location = Locations[physicalLocationsGrid.Rows[e.Row].UserData.ToString()];

                if (location != null)
                {
                    // Checked raises LocationEnabled and unchecked raises LocationDisabled, each
                    // with the matching location.
                    if (Convert.ToBoolean(column[e.Row]))
                    {
                        if (LocationEnabled != null)
                        {
                            LocationEnabled(this, new LocationEventArgs(location));
                        }
                    }
                    else
                    {
                        if (LocationDisabled != null)
                        {
                            LocationDisabled(this, new LocationEventArgs(location));
                        }
                    }
                }
            }
            else
            {
                // Edits in any column other than Enabled are cancelled.
                e.Cancel = true;
            }
        }

        #endregion

        #region Logger

        /// <summary>
        /// Named after the declaring type, this logger records failures from Initialize and
        /// SetupGrid.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion
    }
}
