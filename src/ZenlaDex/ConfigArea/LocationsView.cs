/*
 * A settings panel that lists search locations in a grid with Enabled, Constrained, AeTitle and
 * Alias columns. The caller fills Locations and EnabledLocations and then calls Refresh, which
 * rebuilds the data rows and marks the locations found in EnabledLocations. Ticking or clearing
 * the Enabled or Constrained cell updates the matching location object and raises UpdateLocation
 * or RemoveLocation. The Layout handler places the help label and the grid and autosizes the
 * columns, but only while initialized is true. ShutDown detaches the handlers, disposes the grid
 * and drops both lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.ConfigArea
{
    internal class LocationsView : BaseComponentViewWithErrorProvider
    {
        #region private attributes
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.LocationsView");

        /// <summary>
        /// Set true only at the end of the constructor and false at the start of ShutDown.
        /// RedrawView and RedrawGridColumns return at once while it is false, so layout passes
        /// during setup or teardown leave the grid alone.
        /// </summary>
        private bool initialized;
        private string helpText;
        private Label labelHelp;
        private C1FlexGrid LocationsDataGrid;
        private Bitmap ascendingGlyph;
        private Bitmap descendingGlyph;

        /// <summary>
        /// Describes one grid column. Key becomes the column Name, which the row["..."] indexers
        /// and the AfterEdit branches rely on. Caption is the header text and Type becomes the
        /// column DataType.
        /// </summary>
        private class PriorsColumn
        {
            public PriorsColumn(string key, string caption, Type type)
            {
                Key = key;
                Caption = caption;
                Type = type;
            }

            public string Key { get; private set; }
            public string Caption { get; private set; }
            public Type Type { get; private set; }
        }
        #endregion

        #region public properties
        /// <summary>
        /// All locations shown as rows; Refresh matches each against EnabledLocations by
        /// LocationKey.
        /// </summary>
        public List<ISearchLocation> Locations { get; set; }
        public List<ISearchLocation> EnabledLocations { get; set; }
        /// <summary>
        /// The setter pushes the text into the label only once the label exists, and Refresh copies
        /// it in again.
        /// </summary>
        public string HelpText
        {
            get
            {
                return helpText;
            }
            set
            {
                if (labelHelp != null)
                    labelHelp.Text = value;
                helpText = value;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// The order matters: InitializeComponent creates the grid and label that the next three
        /// calls use, and the columns exist before AfterEdit is hooked. Layout is attached last,
        /// after initialized is set.
        /// </summary>
        internal LocationsView(ILocationsModel initialModel)
        {
            InitializeComponent();
            SetupControls();
            SetupLocationsGrid(initialModel);
            SetupEventHandlers();
            initialized = true;
            Layout += LocationsView_Layout;
        }
        
        /// <summary>
        /// The glyph bitmaps are created in SetupControls and are released here together with the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (ascendingGlyph != null)
                {
                    ascendingGlyph.Dispose();
                }

                if (descendingGlyph != null)
                {
                    descendingGlyph.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Cols.Add appends the columns in this order. The Key strings must match the names used in
        /// Refresh and in LocationsDataGrid_AfterEdit.
        /// </summary>
        private readonly PriorsColumn[] gridColumns =
            new PriorsColumn[]
            {
                new PriorsColumn("Enabled", LanguageResources.LR.GetString("LR_ENABLED"), typeof(bool)),
                new PriorsColumn("Constrained", LanguageResources.LR.GetString("LR_CONSTRAINED"), typeof(bool)),
                new PriorsColumn("AeTitle", LanguageResources.LR.GetString("LR_AE_TITLE"), typeof(string)),
                new PriorsColumn("Alias", LanguageResources.LR.GetString("LR_ALIAS"), typeof(string))
            };
        #endregion

        #region component designer generated code
        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.LocationsDataGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.labelHelp = new System.Windows.Forms.Label();

            ((System.ComponentModel.ISupportInitialize)(this.LocationsDataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // LocationsDataGrid
            // 
            this.LocationsDataGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.LocationsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.LocationsDataGrid.BackColor = System.Drawing.Color.MintCream;
            
            this.LocationsDataGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.None;
            this.LocationsDataGrid.ColumnInfo = "0,0,0,0,0,145,Columns:";
            this.LocationsDataGrid.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Manual;
            this.LocationsDataGrid.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)((C1.Win.C1FlexGrid.EditFlags.KeyboardEdit | C1.Win.C1FlexGrid.EditFlags.ClickEdit)));
            this.LocationsDataGrid.ExtendLastCol = true;
            this.LocationsDataGrid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.LocationsDataGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
            this.LocationsDataGrid.Location = new System.Drawing.Point(72, 80);
            this.LocationsDataGrid.Name = "LocationsDataGrid";
            this.LocationsDataGrid.Rows.Count = 1;
            this.LocationsDataGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
            this.LocationsDataGrid.Size = new System.Drawing.Size(184, 168);
            this.LocationsDataGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 15pt;BackColor:MintCream;}\tFixed{BackColor:Control;"
                        + "ForeColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Hi"
                        + "ghlight;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:Highli"
                        + "ghtText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Fl"
                        + "at,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSub"
                        + "total0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:Contro"
                        + "lDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:Whi"
                        + "te;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackCol"
                        + "or:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;Fore"
                        + "Color:White;}\tDisabled{BackColor:Control;}\t");
            this.LocationsDataGrid.TabIndex = 0;
            // 
            // labelHelp 
            // 
            this.labelHelp.Location = new System.Drawing.Point(48, 32);
            this.labelHelp.Name = "labelHelp";
            this.labelHelp.AutoSize = true;
            this.labelHelp.TabIndex = 1;
            this.labelHelp.Text = "labelHelp";
            // 
            // LocationsView
            //
            Color surroundingPanelColor = SystemColors.Control;
            this.BackColor = surroundingPanelColor;
            this.Controls.Add(this.labelHelp);
            this.Controls.Add(this.LocationsDataGrid);
            this.Name = "LocationsView";
            this.Size = new System.Drawing.Size(832, 512);
            ((System.ComponentModel.ISupportInitialize)(this.LocationsDataGrid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// initialized is cleared before anything is torn down, so layout events raised during
        /// teardown skip the redraw methods. Any exception is passed to ConfigAreaHelper and not
        /// rethrown.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                initialized = false;
                base.ShutDown();
                Layout -= LocationsView_Layout;
                if (LocationsDataGrid != null)
                {
                    LocationsDataGrid.AfterEdit -= LocationsDataGrid_AfterEdit;
                    LocationsDataGrid.Dispose();
                }
                Locations = null;
                EnabledLocations = null;
                LocationsDataGrid = null;
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        #region public methods
        /// <summary>
        /// Rebuilds every data row from Locations. For example, with three locations where only the
        /// second is in EnabledLocations and is constrained, row 2 gets Enabled true and
        /// Constrained true. Rows 1 and 3 get a blank Constrained cell in the Normal style.
        /// </summary>
        public override void Refresh()
        {
            labelHelp.Text = HelpText;
            ResetGrid();
            if (Locations != null)
            {
                // i follows the grid index of the row just added, which works because ResetGrid
                // leaves only the header row 0.
                int i = 1;   // first row is the headline
                foreach (ISearchLocation location in Locations)
                {
                    string locationKey = location.LocationKey;
                    Row row = LocationsDataGrid.Rows.Add();
                    // The key is stored on the row so LocationsDataGrid_AfterEdit can map an
                    // edited row back to its location.
                    row.UserData = locationKey;
                    row["AeTitle"] = location.AeTitle;
                    row["Alias"] = location.Alias;
                    row["Constrained"] = false;

                    // Creates an empty list when none was given, so Find works and every location
                    // shows as not enabled.
                    if (EnabledLocations == null)
                        EnabledLocations = new List<ISearchLocation>();

                    var enabledLocation = EnabledLocations.Find(enabled => enabled.LocationKey == locationKey);

                    if (enabledLocation != null)
                    {
                        row["Enabled"] = true;
                        row["Constrained"] = enabledLocation.IsConstrained;
                    }
                    else
                    {
                        LocationsDataGrid.SetCellStyle(i, 1, LocationsDataGrid.Styles["Normal"]);
                        // A disabled location shows no Constrained value rather than false.
                        row["Constrained"] = "";
                    }
                    i++;
                }
            }
            base.Refresh();
        }

        /// <summary>
        /// Removes every row except header row 0. With only the header left it does nothing.
        /// </summary>
        public void ResetGrid()
        {
            if (LocationsDataGrid.Rows.Count > 1)
                LocationsDataGrid.Rows.RemoveRange(1, LocationsDataGrid.Rows.Count - 1);
        }
        /// <summary>
        /// Drops both lists, so a later Refresh shows an empty grid.
        /// </summary>
        public void Reset()
        {
            Locations = null;
            EnabledLocations = null;
            ResetGrid();
        }
        #endregion

        #region private methods
        private void SetupEventHandlers()
        {
            LocationsDataGrid.AfterEdit += LocationsDataGrid_AfterEdit;
        }

        /// <summary>
        /// Only the two check columns can be edited. Constrained is shown only when the model
        /// preference type is SearchLocations.
        /// </summary>
        private void SetupLocationsGrid(ILocationsModel initialModel)
        {
            foreach (PriorsColumn column in gridColumns)
            {
                Column col = LocationsDataGrid.Cols.Add();
                col.Caption = column.Caption;
                col.DataType = column.Type;
                col.Name = column.Key;
                col.AllowEditing = (column.Key == "Enabled") || (column.Key == "Constrained");
                if (column.Key == "Constrained")
                {
                    col.Visible = (initialModel.PreferenceType == PreferenceTypes.SearchLocations);
                }
            }
        }
        /// <summary>
        /// The two glyph bitmaps are kept in fields so that Dispose can release them.
        /// </summary>
        private void SetupControls()
        {
            ForeColor = GuiColors.ConfigAreaRegularTextColor; ;
            BackColor = GuiColors.ConfigAreaBackground;

            labelHelp.Dock = DockStyle.None;
            labelHelp.Anchor = AnchorStyles.None;

            LocationsDataGrid.ScrollBars = ScrollBars.Vertical;
            LocationsDataGrid.ExtendLastCol = true;
            LocationsDataGrid.AllowDragging = AllowDraggingEnum.None;
            LocationsDataGrid.AllowResizing = AllowResizingEnum.None;
            LocationsDataGrid.AutoSearch = AutoSearchEnum.FromCode;
            LocationsDataGrid.Styles.Normal.Trimming = StringTrimming.EllipsisCharacter;
            LocationsDataGrid.FocusRect = FocusRectEnum.None;
            LocationsDataGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;
            LocationsDataGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaBackground;
            LocationsDataGrid.Styles["Normal"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
            LocationsDataGrid.Styles["Normal"].BackColor = GuiColors.ConfigAreaBackground;
            LocationsDataGrid.Styles["Normal"].Border.Color = GuiColors.ConfigAreaGridLinesFaint;
            LocationsDataGrid.Styles["Highlight"].ForeColor = GuiColors.GridForeColor;
            LocationsDataGrid.Styles["Highlight"].BackColor = GuiColors.ButtonLightLineColor;
            LocationsDataGrid.Styles["Editor"].BackColor = GuiColors.TextareaBackgroundEditingActive;
            LocationsDataGrid.Styles["Editor"].ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            LocationsDataGrid.Styles["Fixed"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
            LocationsDataGrid.Styles["Fixed"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
            LocationsDataGrid.Styles["Fixed"].WordWrap = true;
            ascendingGlyph = GraphicsResources.ImpaxGraphics.GetBitmap("BMP_Ascending.bmp", Color.Cyan);
            descendingGlyph = GraphicsResources.ImpaxGraphics.GetBitmap("BMP_Descending.bmp", Color.Cyan);
            LocationsDataGrid.Glyphs[GlyphEnum.Ascending] = ascendingGlyph;
            LocationsDataGrid.Glyphs[GlyphEnum.Descending] = descendingGlyph;
        }

        /// <summary>
        /// The label sits at (10,10) and the grid 10 pixels below it, with 5 pixel margins. For
        /// example, with an 832x512 client area and a label bottom of 25, the grid is at (5,35)
        /// with size 822x472.
        /// </summary>
        private void RedrawView()
        {
            if (!initialized)
                return;

            SuspendLayout();

            labelHelp.Location = new Point(10, 10);
            LocationsDataGrid.Location = new Point(5, labelHelp.Bottom + 10);
            LocationsDataGrid.Size = new Size(ClientSize.Width - 10, ClientSize.Height - LocationsDataGrid.Top - 5);
            ResumeLayout();
        }

        private void RedrawGridColumns()
        {
            if (!initialized)
                return;

            LocationsDataGrid.AutoSizeCols(50); // make sure that the longest entry is fully displayed
            LocationsDataGrid.AutoSizeRow(0);   // make sure table heading is fully displayed
        }

        /// <summary>
        /// Both events start with an empty delegate, so they can be raised without a null check.
        /// </summary>
        public event LocationClickedHandler UpdateLocation = delegate { };
        public event LocationClickedHandler RemoveLocation = delegate { };
        public delegate void LocationClickedHandler(object sender, LocationEventArgs e);
        #endregion

        #region event handlers
        /// <summary>
        /// Wraps both redraws in one suspend/resume pair so the grid is laid out once per pass.
        /// </summary>
        private void LocationsView_Layout(object sender, LayoutEventArgs e)
        {
            SuspendLayout();
            RedrawView();
            RedrawGridColumns();
            ResumeLayout();
        }

        /// <summary>
        /// Looks up the edited location by the row key in UserData. Enabled and Constrained edits
        /// write into that location object and raise an event; edits in any other column are
        /// cancelled.
        /// </summary>
        private void LocationsDataGrid_AfterEdit(object sender, RowColEventArgs e)
        {
            Column col = LocationsDataGrid.Cols[e.Col];
            var changedLocation = Locations.Find(loc => loc.LocationKey ==
                 LocationsDataGrid.Rows[e.Row].UserData.ToString());

            if (col.Name == "Enabled")
            {
                if (Convert.ToBoolean(col[e.Row]))
                {
                    // Enabling gives the Constrained cell the EmptyArea style, and disabling
                    // restores Normal, as Refresh does.
                    LocationsDataGrid.SetCellStyle(e.Row, 1, LocationsDataGrid.Styles["EmptyArea"]);
                    // The Constrained default comes from IsLinked: a location without linked
                    // queries starts constrained (true), and a linked one starts unconstrained
                    // (false).
                    if(!changedLocation.IsLinked)
                    {
                        log.Debug("LocationsDataGrid_AfterEdit(): location " + changedLocation.Alias +
                                                " doesn't support linked queries, defaulting to constrained.");
                        LocationsDataGrid.Rows[e.Row]["Constrained"] = true;
                        changedLocation.IsConstrained = true;
                    }
                    else
                    {
                        log.Debug("LocationsDataGrid_AfterEdit(): location " + changedLocation.Alias +
                        " supports linked queries, defaulting to unconstrained.");
                        LocationsDataGrid.Rows[e.Row]["Constrained"] = false;
                        changedLocation.IsConstrained = false;
                    }

                    UpdateLocation(this, new LocationEventArgs(changedLocation));
                }
                else
                {
                    // RemoveLocation is raised before the row is reset to the Normal style with a
                    // blank Constrained cell.
                    RemoveLocation(this, new LocationEventArgs(changedLocation));
                    LocationsDataGrid.SetCellStyle(e.Row, 1, LocationsDataGrid.Styles["Normal"]);
                    LocationsDataGrid.Rows[e.Row]["Constrained"] = "";
                }
            }
            else if (col.Name == "Constrained")
            {
                // Copies the new check state into IsConstrained and reports the location through
                // UpdateLocation.
                changedLocation.IsConstrained = Convert.ToBoolean(col[e.Row]);
                UpdateLocation(this, new LocationEventArgs(changedLocation));
            }
            else
            {
                e.Cancel = true;
            }
        }
        #endregion
    }
}
