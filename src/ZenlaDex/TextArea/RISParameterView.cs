/*
 * Shows a fixed-size, read-only dialog with two tabs, each holding a grid of Topic, Item and Value
 * rows built index by index from parallel arrays. The client tab reads RisParameters and the
 * server tab reads RisServerParameters. The constructor builds every control in code and then
 * fills both grids at once. The client tab's Refresh button clears a cache through TaskData, calls
 * Initialize on its parameter object and rebuilds the client table. Both grids share one
 * mouse-move handler that stores the last hovered cell in two fields.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Instrumentation;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.Views;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Clinical.Web.Services.Proxy;
using Crownwood.Magic.Docking;
using ZenlaDex.Framework;

#endregion

namespace ZenlaDex.TextArea
{
    using DataGrid = System.Windows.Forms.DataGrid;
    public class RISParameterView : BaseFormView
    {
        #region Private fields
        /// <summary>
        /// ControlBox is false, so the form has no title-bar close box; this button sits below the
        /// tab control at (480, 775) and calls Close.
        /// </summary>
        private CooperButton OkButton;

        /// <summary>
        /// Its Y position comes from the client panel's Bottom at construction time, putting it in
        /// the 40-pixel strip left under the grid panel.
        /// </summary>
        private CooperButton clearCacheButton;

        /// <summary>
        /// Its location is computed once from the server panel's Bottom and no anchor is set, so it
        /// does not move if the panel is later resized.
        /// </summary>
        private AutoSizeLabel warningIIS;

        /// <summary>
        /// The client grid is placed in its own scrolling panel 40 pixels shorter than the tab,
        /// leaving room for the refresh button below it.
        /// </summary>
        private DataGrid risClientParamGrid;
        /// <summary>
        /// Docked straight into the server panel, with no inner scrolling panel like the client
        /// grid has.
        /// </summary>
        private DataGrid risServerParamGrid;

        /// <summary>
        /// Together with lastColumn, holds the last hovered cell, with -1 meaning none yet; both
        /// grids share these fields, so the same row and column in the other grid do not count as a
        /// change.
        /// </summary>
        private int lastRow = -1;
        private int lastColumn = -1;

        /// <summary>
        /// At 765 pixels tall it leaves the bottom 35 pixels of the 800-pixel client area for the
        /// OK button.
        /// </summary>
        private Crownwood.Magic.Controls.TabControl tabControlParam;
        private Crownwood.Magic.Controls.TabPage tabPageClientParam;
        private Crownwood.Magic.Controls.TabPage tabPageServerParam;

        private Panel panelClientTabPage;
        private Panel panelServerTabPage;
        /// <summary>
        /// Sized from panelClientTabPage before any docking layout has run, and it has no Dock or
        /// Anchor, so later resizes of the tab do not reach it.
        /// </summary>
        private Panel panelGridClientTabPage;

        #endregion Private fields

        #region Constructor

        public RISParameterView()
        {
            // Building the controls also fills both grids, so constructing the view already reads
            // the parameter sources.
            InitializeComponent();
        }
        #endregion

        #region InitializeComponent
        /// <summary>
        /// Layout is suspended on the form and on both tab panels while children are added;
        /// FillData runs only after ResumeLayout, once every grid and button exists.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            //
            // Form
            //
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.Name = LanguageResources.LR.GetString("LR_RIS_PARAMETERS");
            this.Text = LanguageResources.LR.GetString("LR_RIS_PARAMETERS");
            this.BackColor = CooperColors.Black;
            this.ForeColor = CooperColors.Grey4;
            this.ClientSize = new System.Drawing.Size(600, 800);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;

            //
            // tabControlParam
            //
            tabControlParam = new Crownwood.Magic.Controls.TabControl();
            tabPageClientParam = new Crownwood.Magic.Controls.TabPage();
            tabPageServerParam = new Crownwood.Magic.Controls.TabPage();
            this.panelClientTabPage = new System.Windows.Forms.Panel();
            this.panelServerTabPage = new System.Windows.Forms.Panel();
            this.panelClientTabPage.SuspendLayout();
            this.panelServerTabPage.SuspendLayout();

            this.tabControlParam.BackColor = System.Drawing.Color.Black;
            this.tabControlParam.DockPadding.All = 0;
            this.tabControlParam.ForeColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.tabControlParam.HideTabsMode = Crownwood.Magic.Controls.TabControl.HideTabsModes.ShowAlways;
            this.tabControlParam.InsetBorderPagesOnly = true;
            this.tabControlParam.Location = new System.Drawing.Point(0, 0);
            this.tabControlParam.Name = "tabControlParam";
            this.tabControlParam.PositionTop = true;
            this.tabControlParam.SelectedIndex = 0;
            this.tabControlParam.SelectedTab = this.tabPageClientParam;
            this.tabControlParam.Size = new System.Drawing.Size(600, 765);
            this.tabControlParam.Style = Crownwood.Magic.Common.VisualStyle.Plain;
            this.tabControlParam.TabIndex = 1;
            this.tabControlParam.BoldSelectedPage = true;
            this.tabControlParam.TabPages.AddRange(new Crownwood.Magic.Controls.TabPage[] { tabPageClientParam, tabPageServerParam });
            this.tabControlParam.TextColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.tabControlParam.TextInactiveColor = System.Drawing.Color.FromArgb(204, 204, 204);
            //
            // tabPageClientParam
            //
            this.tabPageClientParam.AutoScroll = true;
            this.tabPageClientParam.Controls.Add(this.panelClientTabPage);
            this.tabPageClientParam.DockPadding.All = 0;
            this.tabPageClientParam.Location = new System.Drawing.Point(0, 0);
            this.tabPageClientParam.Name = "tabPageClientParam";
            this.tabPageClientParam.TabIndex = 1;
            this.tabPageClientParam.Title = LanguageResources.LR.GetString("LR_TITLE_IMPAX_CLIENT");
            this.tabPageClientParam.Dock = DockStyle.Fill;
            //
            // tabPageServerParam
            //
            this.tabPageServerParam.AutoScroll = true;
            this.tabPageServerParam.Controls.Add(this.panelServerTabPage);
            this.tabPageServerParam.Location = new System.Drawing.Point(0, 0);
            this.tabPageServerParam.Name = "tabPageServerParam";
            this.tabPageServerParam.TabIndex = 2;
            this.tabPageServerParam.Title = LanguageResources.LR.GetString("LR_APPLICATION_SERVER");
            this.tabPageServerParam.Dock = DockStyle.Fill;
            //
            // panelClientTabPage
            //
            this.panelClientTabPage.Dock = DockStyle.Fill;
            this.panelClientTabPage.Height = this.tabPageClientParam.Height;
            this.panelClientTabPage.Location = new System.Drawing.Point(0, 0);
            this.panelClientTabPage.Name = "panelClientTabPage";
            this.panelClientTabPage.TabIndex = 3;
            this.panelGridClientTabPage = new System.Windows.Forms.Panel();
            this.panelGridClientTabPage.Size = new Size(this.panelClientTabPage.Width, this.panelClientTabPage.Height - 40);
            this.panelGridClientTabPage.AutoScroll = true;
            this.panelClientTabPage.Controls.Add(panelGridClientTabPage);
            this.clearCacheButton = new CooperButton();
            this.clearCacheButton.BackColor = CooperColors.Grey1;
            this.clearCacheButton.ForeColor = CooperColors.Grey4;
            this.clearCacheButton.Text = LanguageResources.LR.GetString("LR_REFRESH");
            this.clearCacheButton.Size = new System.Drawing.Size(100, this.clearCacheButton.Height);
            this.clearCacheButton.Location = new Point(480, this.panelClientTabPage.Bottom - this.clearCacheButton.Height);
            this.clearCacheButton.Click += new EventHandler(clearCacheButton_Click);
            this.panelClientTabPage.Controls.Add(this.clearCacheButton);
            //
            //panelServerTabPage
            //
            this.panelServerTabPage.Dock = DockStyle.Fill;
            this.panelServerTabPage.Location = new System.Drawing.Point(0, 0);
            this.panelServerTabPage.Name = "panelServerTabPage";
            this.panelServerTabPage.TabIndex = 4;
            this.warningIIS = new AutoSizeLabel(ZenlaDex.LanguageResources.LR.GetString("LR_WARNING_SERVER_IIS"));
            this.warningIIS.Location = new Point(10, this.panelServerTabPage.Bottom - this.warningIIS.Height);
            this.panelServerTabPage.Controls.Add(this.warningIIS);
            //
            // risClientParamGrid
            //
            risClientParamGrid = new DataGrid();
            risClientParamGrid.Dock = DockStyle.Fill;
            risClientParamGrid.BackColor = CooperColors.Grey1;
            risClientParamGrid.ForeColor = CooperColors.Grey4;
            risClientParamGrid.CaptionBackColor = CooperColors.Grey1;
            risClientParamGrid.CaptionForeColor = CooperColors.Grey4;
            risClientParamGrid.Font = GuiFonts.DEFAULT_FONT;
            this.panelGridClientTabPage.Controls.Add(this.risClientParamGrid);
            //
            // risServerParamGrid
            //
            risServerParamGrid = new DataGrid();
            risServerParamGrid.Dock = DockStyle.Fill;
            risServerParamGrid.BackColor = CooperColors.Grey1;
            risServerParamGrid.ForeColor = CooperColors.Grey4;
            risServerParamGrid.CaptionBackColor = CooperColors.Grey1;
            risServerParamGrid.CaptionForeColor = CooperColors.Grey4;
            risServerParamGrid.Font = GuiFonts.DEFAULT_FONT;
            risServerParamGrid.ReadOnly = true;
            this.panelServerTabPage.Controls.Add(this.risServerParamGrid);

            this.Controls.Add(this.tabControlParam);

            OkButton = new CooperButton();
            OkButton.BackColor = CooperColors.Grey1;
            OkButton.ForeColor = CooperColors.Grey4;
            this.OkButton.Text = LanguageResources.LR.GetString("LR_OK");
            this.OkButton.Size = new System.Drawing.Size(100, this.OkButton.Height);
            this.OkButton.Location = new Point(480, 775);
            this.OkButton.Click += new System.EventHandler(this.okButton_Click);
            this.Controls.Add(this.OkButton);

            risClientParamGrid.MouseMove += new MouseEventHandler(DataGridMouseMove);
            risServerParamGrid.MouseMove += new MouseEventHandler(DataGridMouseMove);
            this.panelClientTabPage.ResumeLayout();
            this.panelServerTabPage.ResumeLayout();
            this.ResumeLayout(false);

            FillData();
        }
        #endregion InitializeComponent

        #region FillData
        private void FillData()
        {
            // Filling runs inside InitializeComponent, so the settings are first read when the
            // dialog is built.
            FillClientParameters();
            FillServerParameters();
            // Focus goes to OK after both grids call Select, so OK ends up focused.
            this.OkButton.Focus();
        }
        #endregion FillData

        #region FillServerParameters
        private void FillServerParameters()
        {
            // These settings replace the Grey1/Grey4 colours given in InitializeComponent with a
            // black background and white text.
            risServerParamGrid.CaptionVisible = false;
            risServerParamGrid.BackgroundColor = CooperColors.Black;
            risServerParamGrid.ReadOnly = true;
            // Three columns of 185 pixels make 555, which fits inside the 600-pixel-wide form.
            risServerParamGrid.PreferredColumnWidth = 185;
            risServerParamGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            risServerParamGrid.AlternatingBackColor = CooperColors.Black;
            risServerParamGrid.BackColor = CooperColors.Black;
            risServerParamGrid.ForeColor = CooperColors.White;
            // properties
            DataTable resultsTable = new DataTable();
            // Columns added by name only are string-typed; the name "Topic" is also the sort key
            // used below.
            resultsTable.Columns.Add("Topic");
            resultsTable.Columns.Add("Item");
            resultsTable.Columns.Add("Value");
            // With either list null no data source is set and the tab shows an empty grid.
            if (RisServerParameters.ITEMS != null && RisServerParameters.TOPICS != null)
            {
                // Loops to the longer of Topics and Items so neither list is truncated; e.g. 5
                // topics and 7 items give 7 rows, the last 2 with an empty Topic cell.
                for (int i = 0; i < RisServerParameters.TOPICS.Length || i < RisServerParameters.ITEMS.Length; i++)
                {
                    // A new row starts with DBNull in every column, so any cell skipped below
                    // stays DBNull.
                    DataRow row = resultsTable.NewRow();
                    if (i < RisServerParameters.TOPICS.Length)
                    {
                        row[0] = RisServerParameters.TOPICS[i];
                    }
                    if (i < RisServerParameters.ITEMS.Length)
                    {
                        row[1] = RisServerParameters.ITEMS[i];
                    }
                    // VALUES may be null or shorter than the other lists; missing entries leave
                    // the Value cell empty instead of throwing.
                    if (RisServerParameters.VALUES != null && i < RisServerParameters.VALUES.Length) {
                        row[2] = RisServerParameters.VALUES[i];
                    }
                    resultsTable.Rows.Add(row);
                }
                // Sorting the default view reorders only the display, so topic, item and value
                // stay paired by their original index.
                resultsTable.DefaultView.Sort = "Topic";
                // The grid displays the table's DefaultView, so rows appear sorted by Topic.
                risServerParamGrid.DataSource = resultsTable;
                risServerParamGrid.Select();
            }
        }
        #endregion FillServerParameters

        #region FillClientParameters
        /// <summary>
        /// Each call builds a new table and replaces DataSource, so a refresh does not append rows
        /// to the old ones. If Items or Topics is null, DataSource is not reassigned, and the grid
        /// keeps showing the previous table.
        /// </summary>
        private void FillClientParameters()
        {
            risClientParamGrid.CaptionVisible = false;
            risClientParamGrid.BackgroundColor = CooperColors.Black;
            risClientParamGrid.ReadOnly = true;
            risClientParamGrid.PreferredColumnWidth = 185;
            risClientParamGrid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            risClientParamGrid.AlternatingBackColor = CooperColors.Black;
            risClientParamGrid.BackColor = CooperColors.Black;
            risClientParamGrid.ForeColor = CooperColors.White;
            // properties
            DataTable resultsTable = new DataTable();
            resultsTable.Columns.Add("Topic");
            resultsTable.Columns.Add("Item");
            resultsTable.Columns.Add("Value");
            // With either list null the grid keeps no data source and the client tab stays empty.
            if (RisParameters.Items != null && RisParameters.Topics != null)
            {
                // Loops to the longer of Topics and Items; a shorter list leaves its cells empty
                // in the trailing rows.
                for (int i = 0; i < RisParameters.Topics.Length || i < RisParameters.Items.Length; i++)
                {
                    DataRow row = resultsTable.NewRow();
                    if (i < RisParameters.Topics.Length)
                    {
                        row[0] = RisParameters.Topics[i];
                    }
                    if (i < RisParameters.Items.Length)
                    {
                        row[1] = RisParameters.Items[i];
                    }
                    // Values may be null or shorter; missing entries leave the Value cell empty.
                    if (RisParameters.Values != null && i < RisParameters.Values.Length)
                    {
                        row[2] = RisParameters.Values[i];
                    }
                    resultsTable.Rows.Add(row);
                }
                resultsTable.DefaultView.Sort = "Topic";
                risClientParamGrid.DataSource = resultsTable;
                risClientParamGrid.Select();
            }
        }
        #endregion FillClientParameters

        #region okButton_Click
        /// <summary>
        /// Closes the dialog; the grids are read-only, so there is no edited state to keep.
        /// </summary>
        void okButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion okButton_Click

        #region DataGridMouseMove

        private void DataGridMouseMove(object sender, MouseEventArgs e)
        {
            // The handler is attached only to the two grids, so sender is always a DataGrid here.
            DataGrid grid = sender as DataGrid;
            // Hit testing uses grid client coordinates, which the MouseMove event already
            // supplies.
            DataGrid.HitTestInfo hitTestInfo = grid.HitTest(new Point(e.X, e.Y));

            // Hits on headers or on the empty grid background fall outside this branch and leave
            // the stored cell unchanged.
            if (hitTestInfo.Type == DataGrid.HitTestType.Cell)
            {
                // Only records the cell when it changes; lastRow and lastColumn start at -1 so the
                // first cell always counts.
                if (hitTestInfo.Row != lastRow ||
                hitTestInfo.Column != lastColumn)
                {
                    // HitTest reports the row in display order, which follows the Topic sort, not
                    // the order rows were added.
                    lastRow = hitTestInfo.Row;
                    lastColumn = hitTestInfo.Column;
                }

            }
        }

        #endregion DataGridMouseMove

        #region clearCacheButton_Click

        /// <summary>
        /// The client grid is refilled here after the reload; the server grid keeps the values
        /// loaded when the dialog opened.
        /// </summary>
        void clearCacheButton_Click(object sender, EventArgs e)
        {
            // The cache must be cleared before Initialize, or the reload would pick up the cached
            // settings again.
            TaskData.Instance.ClearRisParameterCache();
            // With no parameters object nothing is reloaded and no confirmation is shown.
            if (TaskData.Instance.RisParameters != null)
            {
                // Runs only after the cache clear above, so Initialize does not reload from the
                // cleared cache.
                TaskData.Instance.RisParameters.Initialize();
                // Only the client grid is rebuilt, from RisParameters.
                FillClientParameters();
                // The confirmation is parented to the application form, not to this dialog.
                GenericDialog.Show(ViewRegistry.Instance.ApplicationForm, LanguageResources.LR.GetString("LR_RIS_PARAMETERS_RELOADED"),
                        string.Empty, GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #endregion clearCacheButton_Click

    }

}
