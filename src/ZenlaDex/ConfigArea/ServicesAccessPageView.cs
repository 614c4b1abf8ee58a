/*
 * Lists the station's service entries in a C1FlexGrid, with the Name column read-only, and checks
 * the edited URLs through the station config model. Initialize binds the grid straight to the
 * model's Service table and sets up its columns. DataBinding can instead bind a list of
 * ServiceDisplay copies holding only the current cluster's services. Cell changes are written back
 * to the model only for rows of that list: the code finds the row with the same DN and cluster and
 * sets IsModified. ShutDown removes every handler that InitializeComponent and Initialize
 * attached, then disposes the grid.
 */
using System.Windows.Forms;

using System;
using System.Drawing;
using System.Reflection;
using ZenlaDex.LanguageResources;
using log4net;

using ZenlaDex.Framework;
using System.Text;
using System.Net.Mime;
using C1.Win.C1FlexGrid;
using static ZenlaDex.Client.Core.Data.StationContainerCustomData;
using System.Data;
using System.ComponentModel;
using System.Linq;

namespace ZenlaDex.ConfigArea
{
    #region "ServicesAccessPageView"

    public class ServicesAccessPageView : BaseConfigDetailsPageView
    {
        /// <summary>
        /// Flat copy of one service row used as a grid row; ServiceId holds the row's DN, which
        /// servicesFlexGrid_CellChanged uses to find the source row again.
        /// </summary>
        private class ServiceDisplay
        {
            public string ServiceId { get; set; }
            public string Name { get; set; }
            public string Url { get; set; }
        }
        
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType.FullName);

        private IContainer components = null;

        /// <summary>
        /// Replaces the grid's data source with a new list; a null table is ignored and the current
        /// binding stays. Only rows whose linked services access row has the running site's cluster
        /// id are kept: with cluster 2 configured, a service under cluster 3 is not listed. The
        /// list holds copies, so edits reach the table only through servicesFlexGrid_CellChanged.
        /// </summary>
        public void DataBinding(ServiceDataTable value)
        {

            if (value == null)
                return;

            servicesFlexGrid.DataSource = value
                .Where(s => s.ServicesAccessRow.ClusterId == Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.ClusterId).Select(s => new ServiceDisplay
                {
                    ServiceId = s.DN,
                    Name = s.Name,
                    Url = s.Url,
                })
                .ToList();
        }

        StationConfigDetailsModel stationConfigDetailsModel;

        public ServicesAccessPageView()
            : base()
        {
            InitializeComponent();
        }
        
        public ServicesAccessPageView(object dataSource)
            : base(dataSource)
        {
            InitializeComponent();
        }

        public override bool Initialize()
        {
            if (base.Initialize() == false)
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return (false);
            }

            // Hard cast: a data source of another type throws here.
            stationConfigDetailsModel = (StationConfigDetailsModel)dataSource;

            // configure the colors
            servicesFlexGrid.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            servicesFlexGrid.Styles.EmptyArea.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            servicesFlexGrid.Styles.Normal.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            servicesFlexGrid.Styles.Normal.BackColor = GuiColors.ConfigAreaBackground;
            servicesFlexGrid.Styles.Highlight.ForeColor = GuiColors.GridForeColor;
            servicesFlexGrid.Styles.Highlight.BackColor = GuiColors.ButtonLightLineColor;
            servicesFlexGrid.Styles.Editor.BackColor = GuiColors.TextareaBackgroundEditingActive;
            servicesFlexGrid.Styles.Editor.ForeColor = GuiColors.ConfigAreaHighlightTextColor;
            servicesFlexGrid.Styles.Fixed.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            servicesFlexGrid.Styles.Fixed.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            // This binding is to the whole Service table, so the grid columns carry the table's
            // column names, which the caption loop and the named lookups below depend on.
            servicesFlexGrid.DataSource = this.stationConfigDetailsModel.StationContainerData.Service;

            foreach (DataColumn column in this.stationConfigDetailsModel.StationContainerData.Service.Columns)
            {
                log.Debug("Initialize(): setting the flexgrid column name '" + column.ColumnName + "' to caption of '" + column.Caption + "'");
                servicesFlexGrid.Cols[column.ColumnName].Caption = column.Caption;
                // Columns mapped as Hidden are not shown; the two id columns below are hidden by
                // name as well.
                if (column.ColumnMapping == System.Data.MappingType.Hidden)
                {
                    log.Debug("Initialize(): Hiding the hidden column '" + column.ColumnName + "'");
                    servicesFlexGrid.Cols[column.ColumnName].Visible = false;
                }
            }

            servicesFlexGrid.Cols["ServicesAccessId"].Visible = false;
            servicesFlexGrid.Cols["DN"].Visible = false;
            servicesFlexGrid.Cols["Name"].AllowEditing = false;
            servicesFlexGrid.Cols["Name"].Sort = SortFlags.Descending;
            servicesFlexGrid.AutoGenerateColumns = false;

            this.panelLeft.Layout += new LayoutEventHandler(panelLeft_Layout);

            return true;
        }
        
        public override void EndCurrentEdit()
        {
            // Commits any open cell editor into the grid, so a URL being typed is kept when the
            // page ends editing.
            servicesFlexGrid.FinishEditing();
        }

        /// <summary>
        /// Releases the unmanaged resources and does other cleanup/finalisation before the
        /// (inherited) class can be garbage collected. This is an implmentation of the
        /// dispose pattern, as laid out by the .net framework specification.
        /// </summary>
        /// <param name="disposing">true if being called through the IDisposable interface, false if
        /// through the finaliser.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        public override void ShutDown()
        {
            try
            {
                // Each handler attached in InitializeComponent and Initialize is removed before
                // the grid is disposed, so none of them runs against a disposed grid or the
                // cleared model reference.
                this.Validating -= new CancelEventHandler(ServicesAccessPageView_Validating);
                if (panelLeft != null)
                {
                    panelLeft.Layout -= new LayoutEventHandler(panelLeft_Layout);

                }
                if (this.servicesFlexGrid != null)
                {
                    this.servicesFlexGrid.ValidateEdit -= new ValidateEditEventHandler(servicesFlexGrid_ValidateEdit);
                    this.servicesFlexGrid.EnterCell -= new System.EventHandler(servicesFlexGrid_EnterCell);
                    this.servicesFlexGrid.CellChanged -= new C1.Win.C1FlexGrid.RowColEventHandler(servicesFlexGrid_CellChanged);
                    this.servicesFlexGrid.Validating -= new CancelEventHandler(ServicesAccessPageView_Validating);
                    this.servicesFlexGrid.SizeChanged -= new EventHandler(servicesFlexGrid_SizeChanged);
                    this.servicesFlexGrid.Dispose();

                }
                this.stationConfigDetailsModel = null;
                this.servicesFlexGrid = null;
                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }
        #region Code
        #region Instance Fields
        //components//
        private C1.Win.C1FlexGrid.C1FlexGrid servicesFlexGrid;

        #endregion Instance Fields
        #region Component Designer generated code

        #region Methods
        /// <summary>
        /// CONTROL INITIALIZATION
        /// </summary>
        private void InitializeComponent()
        {
            this.servicesFlexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.servicesFlexGrid)).BeginInit();
            // 
            // panelMain
            // 
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(1246, 751);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.servicesFlexGrid);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(1227, 392);
            // 
            // panelRight
            // 
            this.panelRight.Location = new System.Drawing.Point(1228, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(18, 392);
            // 
            // servicesFlexGrid
            // 
            this.servicesFlexGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.servicesFlexGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.servicesFlexGrid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.servicesFlexGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.servicesFlexGrid.BackColor = System.Drawing.SystemColors.Window;
            this.servicesFlexGrid.ColumnInfo = "0,0,0,0,0,110,Columns:";
            this.servicesFlexGrid.DropMode = C1.Win.C1FlexGrid.DropModeEnum.Automatic;
            this.servicesFlexGrid.ExtendLastCol = true;
            this.servicesFlexGrid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.servicesFlexGrid.HighLight = C1.Win.C1FlexGrid.HighLightEnum.Always;
            this.servicesFlexGrid.Location = new System.Drawing.Point(20, 24);
            this.servicesFlexGrid.Name = "servicesFlexGrid";
            this.servicesFlexGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.servicesFlexGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
            this.servicesFlexGrid.Size = new System.Drawing.Size(1184, 344);
            this.servicesFlexGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 10.666667pt;}\tFixed{BackColor:Control;ForeColor:Control" +
                "Text;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:Hi" +
                "ghlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackC" +
                "olor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both" +
                ";}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDark" +
                "Dark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSu" +
                "btotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlD" +
                "arkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\t" +
                "Subtotal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.servicesFlexGrid.TabIndex = 0;
            this.servicesFlexGrid.ValidateEdit += new ValidateEditEventHandler(servicesFlexGrid_ValidateEdit);
            this.servicesFlexGrid.EnterCell += new System.EventHandler(servicesFlexGrid_EnterCell);
            this.servicesFlexGrid.CellChanged += new C1.Win.C1FlexGrid.RowColEventHandler(servicesFlexGrid_CellChanged);
            this.servicesFlexGrid.Validating += new CancelEventHandler(ServicesAccessPageView_Validating);
            this.servicesFlexGrid.SizeChanged += new EventHandler(servicesFlexGrid_SizeChanged);
            // 
            // ServicesAccessPageView
            // 
            this.ConfigProportion = 0.985D;
            this.Name = "ServicesAccessPageView";
            this.Size = new System.Drawing.Size(1246, 751);
            this.Validating += new CancelEventHandler(ServicesAccessPageView_Validating);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.servicesFlexGrid)).EndInit();

        }
        private void panelLeft_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            // Fills the page except for a 30-pixel right and 40-pixel bottom margin: a 1246 x 751
            // page gives a 1216 x 711 panel.
            panelLeft.Size = new Size(this.Width - 30, this.Height - 40);
            panelLeft.Location = new Point(0, 0);

            this.ResumeLayout();
        }
        void servicesFlexGrid_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                // The Name column takes 30% of the grid width, rounded: a 1184-wide grid gives
                // 355.2, so 355. This handler is attached in InitializeComponent, before any table
                // is bound, so the named lookup can fail on an early resize; the catch only logs
                // that case.
                servicesFlexGrid.Cols["Name"].Width = Convert.ToInt32(servicesFlexGrid.Width * 0.3);
            }
            catch (Exception ex)
            {
                log.Error("servicesFlexGrid_SizeChanged(): " + ex.Message);
            }
        }


        private void servicesFlexGrid_CellChanged(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Rows carry a ServiceDisplay only after DataBinding; when the grid is bound straight
            // to the table, the cast gives null and nothing is written here.
            ServiceDisplay editedRowData = servicesFlexGrid.Rows[e.Row].DataSource as ServiceDisplay;

            if (editedRowData != null)
            {
                ServiceDataTable servicesModel = this.stationConfigDetailsModel.StationContainerData.Service;

                // Matches on both DN and cluster id, the same filter DataBinding used to build the
                // list, so the copy maps back to the row it came from; only Url is copied back
                // before the model is marked modified.
                ServiceRow editedRow = servicesModel
                    .Where(s=> s.DN == editedRowData.ServiceId && s.ServicesAccessRow.ClusterId == Pacs.Framework.ApplicationConfiguration.Current.SiteInformation.ClusterId ).FirstOrDefault();

                editedRow.Url = editedRowData.Url;

                this.stationConfigDetailsModel.IsModified = true;
            }
        }

        private void servicesFlexGrid_EnterCell(object sender, System.EventArgs e)
        {
            // Opens the editor as soon as a cell is entered, provided a row is selected and the
            // column index is above 0.
            if ((servicesFlexGrid.RowSel > -1) && (servicesFlexGrid.ColSel > 0))
            {
                servicesFlexGrid.StartEditing();
            }
        }

        private void servicesFlexGrid_ValidateEdit(object sender, ValidateEditEventArgs e)
        {
            // Checks the editor's text rather than the committed cell value. e.Cancel is left
            // unchanged, so the edit still completes and the result is shown only through
            // errorProvider.
            string value = servicesFlexGrid.Editor.Text;
            if (this.stationConfigDetailsModel.ValidateUrl(value) == false)
            {
                errorProvider.SetError(servicesFlexGrid, LR.GetString("LR_INVALID_URL", value));
            }
            else
            {
                // An empty message clears the grid's error icon.
                errorProvider.SetError(servicesFlexGrid, "");
            }
        }

        void ServicesAccessPageView_Validating(object sender, CancelEventArgs e)
        {
            string invalidServicesEntry;
            string invalidServicesURL;

            // Attached to both the page's and the grid's Validating events. The model checks the
            // whole list and returns a failing entry and its URL through the out parameters, which
            // fill the message. e.Cancel is never set, so focus can still leave.
            if (this.stationConfigDetailsModel.ValidateServicesAccessList(out invalidServicesEntry, out invalidServicesURL) == false)
            {
                log.Debug("ServicesAccessPageView_Validating(): validation failed for services access list");
                errorProvider.SetError(servicesFlexGrid, LR.GetString("LR_SERVICE_INVALID_URL", invalidServicesEntry, invalidServicesURL));
            }
            else
            {
                errorProvider.SetError(servicesFlexGrid, "");
            }
        }

        
        #endregion Methods
        #endregion Component Designer generated code

        #endregion Code
    }

    #endregion "ServicesAccessPageView"
}
