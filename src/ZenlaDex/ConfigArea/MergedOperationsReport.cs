/*
 * Shows the operations from the access control model as a collapsible tree in a C1FlexGrid, with
 * each row's type and its sources in the next two columns. The view can be filtered by
 * authorization state and by a search text, and the selected rows can be exported to an Excel
 * file. Callers build the form with the public constructor, call initialize() before layout does
 * anything, and then call LoadData. Every search or filter change rebuilds the grid from the model
 * through LoadData and then compacts it to the matching rows. The fields treeNodeLevels and
 * NO_DATA_MESSAGE are shared by the load, sort, search and export paths.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.Framework;
using ZenlaDex.Security;
using ZenlaDex.LanguageResources;
using ZenlaDex.Clinical;


namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Merged Operations Report displays the list of all the (current) available Operations with sources, type, display name
	/// and their description.
	/// </summary>
	public class MergedOperationsReport : BaseFormView
	{
		/// <summary>
		/// Sentinel text for the no-data row; IsOperationsDisplayed compares cell [1,1] against it
		/// to tell an empty report from a real one.
		/// </summary>
		private readonly string NO_DATA_MESSAGE = LR.GetString("LR_NO_DATA");

		/// <summary>
		/// Matches LoadData's signature so SearchOperations can run the reload through callWrapper.
		/// </summary>
		private delegate void LoadMergedOperationsReportDelegate();
		private System.ComponentModel.Container components = null;
		private C1FlexGrid reportGrid;
		private Button btnOK;
		/// <summary>
		/// Set only at the end of initialize() and cleared in Dispose; RedrawView does nothing
		/// while it is false, so layout events fired during construction are ignored.
		/// </summary>
		private bool initialized = false;
		Control opener = null;
		AccessControlModel model = null;
		/// <summary>
		/// Deepest tree level added by the last load, with the root at 0; SortItems sorts each
		/// level from 0 up to this value.
		/// </summary>
		private int treeNodeLevels;
		ThrowableCallWrapper callWrapper;
		private RadioButton optSearchAll;
		private RadioButton optSearchAuthorized;
		private RadioButton optSearchUnauthorized;
		private Label lblSearch;
		private TextBox txtSearch;
		private Button btnSearch;
		private Button btnExport;
		private Button btnSelectAll;
		
		/// <summary>
		/// Default constructor overloaded
		/// </summary>
		/// <param name="opener">the Control that opened this form</param>
		public MergedOperationsReport( Control opener, AccessControlModel model ) : this()
		{
			// Used only on Load, to borrow the icon of the opener's top-level form.
			this.opener = opener;
			// Must be set before LoadData runs, because LoadData dereferences it with no null
			// check.
			this.model = model;
		}

		/// <summary>
		/// the private default constructor
		/// </summary>
		private MergedOperationsReport()
		{
			// Builds the controls and wires their events; Dispose unhooks them again.
			InitializeComponent();
			this.callWrapper = new ThrowableCallWrapper();
			// Hooked after InitializeComponent so that RedrawView always finds the controls
			// created.
			this.Layout += new LayoutEventHandler(this.MergedOperationsReport_Layout);
		}

		/// <summary>
		/// Initializes this Form with values and additional properties
		/// </summary>
		public void initialize()
		{
			// set this form look n feel
			this.BackColor = GuiColors.ConfigAreaBackground;
			this.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			Font font = GuiFonts.NormalRegular( this );

			// set fix off the texts
			this.Text = LR.GetString("LR_MERGED_OPERATIONS_REPORT");

			this.btnOK.Font = font;
			this.btnOK.BackColor = GuiColors.ButtonBackColor;
			this.btnOK.ForeColor = GuiColors.ButtonForeColor;
			this.btnOK.Text = LR.GetString( "LR_OK" );
			this.btnOK.AutoSize = true;

			this.btnExport.Font = font;
			this.btnExport.BackColor = GuiColors.ButtonBackColor;
			this.btnExport.ForeColor = GuiColors.ButtonForeColor;
			this.btnExport.Text = LR.GetString("LR_EXPORT");
			this.btnExport.AutoSize = true;

			this.btnSelectAll.Font = font;
			this.btnSelectAll.BackColor = GuiColors.ButtonBackColor;
			this.btnSelectAll.ForeColor = GuiColors.ButtonForeColor;
			this.btnSelectAll.Text = LR.GetString("LR_SELECT_ALL");
			this.btnSelectAll.AutoSize = true;

			this.btnSearch.Font = font;
			this.btnSearch.BackColor = GuiColors.ButtonBackColor;
			this.btnSearch.ForeColor = GuiColors.ButtonForeColor;
			this.btnSearch.Text = LR.GetString("LR_SEARCH");
			this.btnSearch.AutoSize = true;

			this.lblSearch.Font = font;
			this.lblSearch.BackColor = this.BackColor;
			this.lblSearch.ForeColor = this.ForeColor;
			this.lblSearch.Text= LR.GetString("LR_SEARCH_FOR");
			this.lblSearch.AutoSize = true;

			this.txtSearch.Font = font;
			this.txtSearch.BackColor = GuiColors.TextareaBackgroundEditable;
			this.txtSearch.ForeColor = this.ForeColor;
			this.txtSearch.Size = new System.Drawing.Size(150, 20);
			

			this.optSearchAll.Font = font;
			this.optSearchAll.BackColor = this.BackColor;
			this.optSearchAll.ForeColor = this.ForeColor;
			this.optSearchAll.Text = LR.GetString("LR_SEARCH_ALL_OPERATIONS");
			this.optSearchAll.Checked = true;
			this.optSearchAll.AutoSize = true;

			this.optSearchAuthorized.Font = font;
			this.optSearchAuthorized.BackColor = this.BackColor;
			this.optSearchAuthorized.ForeColor = this.ForeColor;
			this.optSearchAuthorized.Text = LR.GetString("LR_SEARCH_AUTHORIZED");
			this.optSearchAuthorized.AutoSize = true;

			this.optSearchUnauthorized.Font = font;
			this.optSearchUnauthorized.BackColor = this.BackColor;
			this.optSearchUnauthorized.ForeColor = this.ForeColor;
			this.optSearchUnauthorized.Text = LR.GetString("LR_SEARCH_UNAUTHORIZED");
			this.optSearchUnauthorized.AutoSize = true;

			// set c1 grid default stuff
			this.reportGrid.Rows.Count = 1;
			this.reportGrid.Rows.Fixed = 1;
			this.reportGrid.Cols.Count = 3;
			this.reportGrid.Cols.Fixed = 0;
			this.reportGrid.ExtendLastCol = true;

			// set column texts, and types
			this.reportGrid[0,0]=" " + LR.GetString("LR_OPERATIONS");
			this.reportGrid[0,1]=" " + LR.GetString("LR_TYPE");
			this.reportGrid[0,2]=" " + LR.GetString("LR_INHERITED_FROM");
			// Column 0 holds the Operation objects themselves, not their text; search, export and
			// sorting read them back through Node.Data.
			this.reportGrid.Cols[0].DataType = typeof(Operation);

			// set internal grid configuration
			this.reportGrid.Tree.Column = 0;
			// Column 0 is the tree column, so Node.Data of a row returns that row's Operation.
			this.reportGrid.Tree.Style = TreeStyleFlags.Complete;
			this.reportGrid.Cols[0].AllowEditing = false;
			this.reportGrid.Cols[1].AllowEditing = false;
			this.reportGrid.Cols[2].AllowEditing = false;

			// set colors
			this.reportGrid.Styles[CellStyleEnum.Fixed].WordWrap = true;
			this.reportGrid.Styles[CellStyleEnum.Fixed].BackColor  = GuiColors.ConfigAreaListBoxBackColor;
			this.reportGrid.Styles[CellStyleEnum.Fixed].ForeColor  = GuiColors.ConfigAreaListBoxForeColorNormal;
			this.reportGrid.Styles[CellStyleEnum.Normal].BackColor  = GuiColors.ConfigAreaListBoxBackColor;
			this.reportGrid.Styles[CellStyleEnum.Normal].ForeColor  = GuiColors.ConfigAreaListBoxForeColorNormal;
			this.reportGrid.Styles[CellStyleEnum.Alternate].BackColor  = GuiColors.ConfigAreaListBoxBackColor;
			this.reportGrid.Styles[CellStyleEnum.Alternate].ForeColor  = GuiColors.ConfigAreaListBoxForeColorNormal;
			this.reportGrid.Styles[CellStyleEnum.EmptyArea].BackColor  = GuiColors.ConfigAreaListBoxBackColor;

			// set borders
			this.reportGrid.Styles[CellStyleEnum.Fixed].Border.Style = BorderStyleEnum.Raised;
			
			// Only the three right-hand buttons are sized together; btnSearch keeps its own size.
			Button[] buttons = new Button[]{ btnOK, btnExport, btnSelectAll};

			ConfigAreaHelper.UniformResizeButtons(buttons, 2, 10);

			this.reportGrid.Top = 0;
			this.reportGrid.Left = 0;

			// done with initialization
			this.initialized = true;
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
				if( disposing )
				{
					this.initialized = false;

					// reset & unlink event handling
					this.Load -= new System.EventHandler(this.MergedOperationsReport_Load);
					this.Layout -= new LayoutEventHandler(this.MergedOperationsReport_Layout);

					if( this.btnExport != null )
					{
						this.btnExport.Click -= new System.EventHandler(this.btnExport_Click);
						this.btnExport.Dispose();
						this.btnExport = null;
					}

					if( this.btnSelectAll != null )
					{
						this.btnSelectAll.Click -= new System.EventHandler(this.btnSelectAll_Click);
						this.btnSelectAll.Dispose();
						this.btnSelectAll = null;
					}

					if( this.btnSearch != null )
					{
						this.btnSearch.Click -= new System.EventHandler(this.btnSearch_Click);
						this.btnSearch.Dispose();
						this.btnSearch = null;
					}

					if( this.txtSearch != null )
					{
						this.txtSearch.Enter -= new System.EventHandler(this.txtSearch_Enter);
						this.txtSearch.Dispose();
						this.txtSearch = null;
					}

					if( this.optSearchAll != null )
					{
						this.optSearchAll.Click -= new System.EventHandler(this.optSearchAll_Click);
						this.optSearchAll.Dispose();
						this.optSearchAll = null;
					}

					if( this.optSearchAuthorized != null )
					{
						this.optSearchAuthorized.Click -= new System.EventHandler(this.optSearchAuthorized_Click);
						this.optSearchAuthorized.Dispose();
						this.optSearchAuthorized = null;
					}

					if( this.optSearchUnauthorized != null )
					{
						this.optSearchUnauthorized.Click -= new System.EventHandler(this.optSearchUnauthorized_Click);
						this.optSearchUnauthorized.Dispose();
						this.optSearchUnauthorized = null;
					}

					if( this.reportGrid != null )
					{
						this.reportGrid.BeforeSort -= new SortColEventHandler(this.reportGrid_BeforeSort);
						this.reportGrid.Dispose();
						this.reportGrid = null;
					}

					if( this.btnOK != null )
					{
						this.btnOK.Click -= new System.EventHandler(this.btnOK_Click);
						this.btnOK.Dispose();
						this.btnOK = null;
					}

					this.opener = null;
					this.model = null;
					this.callWrapper = null;

					if (components != null) 
					{
						components.Dispose();
					}
				}

				base.Dispose( disposing );
			}
			catch ( Exception exc )
			{
				ConfigAreaHelper.HandleShutDownException( exc );
			}
		}

		#region Designer Code

		/// <summary>
		/// Designer layout and event wiring; positions and sizes set here are overwritten by
		/// RedrawView once the form is initialized.
		/// </summary>
		private void InitializeComponent()
		{
			this.reportGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.btnOK = new System.Windows.Forms.Button();
			this.optSearchAll = new System.Windows.Forms.RadioButton();
			this.optSearchAuthorized = new System.Windows.Forms.RadioButton();
			this.optSearchUnauthorized = new System.Windows.Forms.RadioButton();
			this.lblSearch = new System.Windows.Forms.Label();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.btnSearch = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.btnSelectAll = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.reportGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// reportGrid
			// 
			this.reportGrid.BackColor = System.Drawing.Color.WhiteSmoke;
			this.reportGrid.ColumnInfo = "10,1,0,0,0,85,Columns:0{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t1{TextAlign:L" +
				"eftCenter;TextAlignFixed:LeftCenter;}\t2{TextAlign:LeftCenter;TextAlignFixed:Left" +
				"Center;}\t3{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t4{TextAlign:LeftCen" +
				"ter;TextAlignFixed:LeftCenter;}\t5{TextAlign:LeftCenter;TextAlignFixed:LeftCenter" +
				";}\t6{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t7{TextAlign:LeftCenter;Te" +
				"xtAlignFixed:LeftCenter;}\t8{TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t9{" +
				"TextAlign:LeftCenter;TextAlignFixed:LeftCenter;}\t";
			this.reportGrid.FocusRect =  C1.Win.C1FlexGrid.FocusRectEnum.None;
			this.reportGrid.Location = new System.Drawing.Point(0, 0);
			this.reportGrid.Name = "reportGrid";
			this.reportGrid.Rows.DefaultSize = 17;
			this.reportGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
			this.reportGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 10.666667pt;BackColor:WhiteSmoke;TextAlign:LeftCenter;Border" +
				":None,1,Black,Both;}\tFixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1" +
				",ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSear" +
				"ch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmpty" +
				"Area{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{Bac" +
				"kColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:Whi" +
				"te;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:" +
				"ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:" +
				"White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackCol" +
				"or:ControlDarkDark;ForeColor:White;}\t");
			this.reportGrid.Size = new System.Drawing.Size(904, 464);
			this.reportGrid.TabIndex = 0;
			this.reportGrid.BeforeSort += new C1.Win.C1FlexGrid.SortColEventHandler(this.reportGrid_BeforeSort);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(544, 531);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Text = "btnOK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// optSearchAll
			// 
			this.optSearchAll.AutoSize = true;
			this.optSearchAll.Checked = true;
			this.optSearchAll.Location = new System.Drawing.Point(12, 478);
			this.optSearchAll.Name = "optSearchAll";
			this.optSearchAll.Size = new System.Drawing.Size(85, 17);
			this.optSearchAll.TabIndex = 2;
			this.optSearchAll.TabStop = true;
			this.optSearchAll.Text = "radioButton1";
			this.optSearchAll.UseVisualStyleBackColor = true;
			this.optSearchAll.Click += new System.EventHandler(this.optSearchAll_Click);
			// 
			// optSearchAuthorized
			// 
			this.optSearchAuthorized.AutoSize = true;
			this.optSearchAuthorized.Location = new System.Drawing.Point(12, 501);
			this.optSearchAuthorized.Name = "optSearchAuthorized";
			this.optSearchAuthorized.Size = new System.Drawing.Size(85, 17);
			this.optSearchAuthorized.TabIndex = 3;
			this.optSearchAuthorized.Text = "radioButton2";
			this.optSearchAuthorized.UseVisualStyleBackColor = true;
			this.optSearchAuthorized.Click += new System.EventHandler(this.optSearchAuthorized_Click);
			// 
			// optSearchUnauthorized
			// 
			this.optSearchUnauthorized.AutoSize = true;
			this.optSearchUnauthorized.Location = new System.Drawing.Point(12, 524);
			this.optSearchUnauthorized.Name = "optSearchUnauthorized";
			this.optSearchUnauthorized.Size = new System.Drawing.Size(85, 17);
			this.optSearchUnauthorized.TabIndex = 4;
			this.optSearchUnauthorized.Text = "radioButton3";
			this.optSearchUnauthorized.UseVisualStyleBackColor = true;
			this.optSearchUnauthorized.Click += new System.EventHandler(this.optSearchUnauthorized_Click);
			// 
			// lblSearch
			// 
			this.lblSearch.AutoSize = true;
			this.lblSearch.Location = new System.Drawing.Point(279, 481);
			this.lblSearch.Name = "lblSearch";
			this.lblSearch.Size = new System.Drawing.Size(35, 13);
			this.lblSearch.TabIndex = 6;
			this.lblSearch.Text = "label1";
			// 
			// txtSearch
			// 
			this.txtSearch.Location = new System.Drawing.Point(282, 498);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(150, 20);
			this.txtSearch.TabIndex = 7;
			this.txtSearch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtSearch_KeyPress);
			this.txtSearch.Enter += new System.EventHandler(this.txtSearch_Enter);
			// 
			// btnSearch
			// 
			this.btnSearch.Location = new System.Drawing.Point(282, 525);
			this.btnSearch.Name = "btnSearch";
			this.btnSearch.Size = new System.Drawing.Size(75, 23);
			this.btnSearch.TabIndex = 8;
			this.btnSearch.Text = "btnSearch";
			this.btnSearch.UseVisualStyleBackColor = true;
			this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
			// 
			// btnExport
			// 
			this.btnExport.Location = new System.Drawing.Point(544, 502);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(75, 23);
			this.btnExport.TabIndex = 9;
			this.btnExport.Text = "btnExport";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// btnSelectAll
			// 
			this.btnSelectAll.Location = new System.Drawing.Point(544, 473);
			this.btnSelectAll.Name = "btnSelectAll";
			this.btnSelectAll.Size = new System.Drawing.Size(75, 23);
			this.btnSelectAll.TabIndex = 10;
			this.btnSelectAll.Text = "btnSelectAll";
			this.btnSelectAll.UseVisualStyleBackColor = true;
			this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
			// 
			// MergedOperationsReport
			// 
			this.ClientSize = new System.Drawing.Size(677, 632);
			this.Controls.Add(this.btnSelectAll);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnSearch);
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.lblSearch);
			this.Controls.Add(this.optSearchUnauthorized);
			this.Controls.Add(this.optSearchAuthorized);
			this.Controls.Add(this.optSearchAll);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.reportGrid);
			this.Name = "MergedOperationsReport";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Text";
			this.Load += new System.EventHandler(this.MergedOperationsReport_Load);
			((System.ComponentModel.ISupportInitialize)(this.reportGrid)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion


		/// <summary>
		/// Loads the data into this view from the model
		/// </summary>
		public void LoadData()
		{
			// Rebuilds the grid from the model on every call, keeping only the header row; the
			// radio buttons are applied inside LoadGridLevel.
			OperationList operations = this.model.LoadOperationsReportModel(); 
			this.reportGrid.Rows.Count = 1;
			this.treeNodeLevels = 0;
			// Drawing stays off while rows are added, sorted and collapsed, and is turned back on
			// at the end.
			this.reportGrid.Redraw = false;

			foreach( Operation operation in operations.Categories.Values )
			{
				LoadGridLevel( this.reportGrid, operation, 0 );
			}

			// Sorts by display name on each load, whatever column the user sorted last.
			SortItems( this.reportGrid, (C1.Win.C1FlexGrid.SortFlags.Ascending), 0);

			if (this.reportGrid.Rows.Count >= 2)
			{
				// Makes row 1 current but clears its selection, so Export and Search start with
				// nothing selected.
				this.reportGrid.Row = 1;
				this.reportGrid.Rows[1].Selected = false;
			}
			else
			{	// no operations found
				// Fewer than two rows means no operation passed the filter, so the sentinel row is
				// shown instead.
				NoOperationsFound();
			}

			this.reportGrid.AutoSizeCols();

			// Collapses every node that has children, leaving only top-level categories visible
			// after a load.
			for (int i = 0; i < this.reportGrid.Rows.Count; i++)
			{
				if ( this.reportGrid.Rows[i].IsNode && this.reportGrid.Rows[i].Node.Children > 0 )
				{
					this.reportGrid.Rows[i].Node.Expanded = false;
				}
			}

			this.reportGrid.Redraw = true;
		}


		#region Private Methods

		private void RedrawView( )
		{
			// Layout events can fire from the constructor before initialize() has set fonts and
			// texts, and sizes would be wrong then.
			if( !this.initialized )
			{	// don't do anything until initialized
				return;
			}

			this.SuspendLayout();

			// minimum width needed
			int minWidth = this.optSearchUnauthorized.Width + this.txtSearch.Width + this.btnSelectAll.Width + 40;
			// Example: radio 120, text box 150 and Select All button 90 wide give a minimum width
			// of 400.
			Size minimumSize = new Size( minWidth, this.ClientSize.Height );

			// A zero width is skipped, so a minimized form is not forced back to the minimum size.
			if( this.ClientSize.Width < minimumSize.Width && this.ClientSize.Width != 0 )
			{	// adjust the client size to the minimum size
				this.ClientSize = minimumSize ; 
			}

			this.reportGrid.Width = this.ClientSize.Width;
			
			// The radio column and the button column are each summed, and the grid leaves room for
			// the taller one.
			int iHeight = this.optSearchAll.Height + this.optSearchAuthorized.Height + this.optSearchUnauthorized.Height + 20;
			int bHeight = this.btnSelectAll.Height + this.btnExport.Height + this.btnOK.Height + 30;

			// space needed at the bottom of the grid
			if( iHeight > bHeight )
			{
				this.reportGrid.Height = this.ClientSize.Height - iHeight;
			}
			else
			{
				this.reportGrid.Height = this.ClientSize.Height - bHeight;
			}
				
			// position the buttons nicely
			this.optSearchAll.Top = this.reportGrid.Bottom + 10;
			this.optSearchAll.Left = 10;
			this.optSearchAuthorized.Top = optSearchAll.Bottom;
			this.optSearchAuthorized.Left = optSearchAll.Left;
			this.optSearchUnauthorized.Top = optSearchAuthorized.Bottom;
			this.optSearchUnauthorized.Left = optSearchAll.Left;

			this.btnSelectAll.Top = this.reportGrid.Bottom + 10;
			this.btnSelectAll.Left = this.ClientSize.Width - this.btnSelectAll.Width - 10;
			this.btnExport.Top = this.btnSelectAll.Top + this.btnSelectAll.Height + 5;
			this.btnExport.Left = this.btnSelectAll.Left;
			this.btnOK.Top = this.btnExport.Top + this.btnExport.Height + 5;
			this.btnOK.Left = this.btnSelectAll.Left;
			
			// Centers the search box in the spare width: with minWidth 400, a client width of 600
			// and a radio width of 120, Left = 120 + 20 + 100 = 240.
			int i = this.optSearchUnauthorized.Width + 20 + ( (this.ClientSize.Width - minWidth) / 2 );
			this.txtSearch.Top = this.btnExport.Top;
			this.txtSearch.Left = i;
			// The label sits just above the text box, and btnSearch below it, right-aligned with
			// it.
			this.lblSearch.Top = this.txtSearch.Top - this.lblSearch.Height - 2;
			this.lblSearch.Left = this.txtSearch.Left;
			this.btnSearch.Top = this.btnOK.Top;
			this.btnSearch.Left = this.txtSearch.Left + this.txtSearch.Width - this.btnSearch.Width;

			this.ResumeLayout();
		}

		/// <summary>
		/// Recursive method to load tree inside grid.
		/// </summary>
		/// <param name="flexGrid">Target flex grid</param>
		/// <param name="operation">Recursive list of items to include</param>
		/// <param name="level">Tree level</param>
		private void LoadGridLevel( C1FlexGrid flexGrid, Operation operation, int level )
		{
			// if searching, do not add if no match ...
			if( this.optSearchAll.Checked
				|| ( this.optSearchAuthorized.Checked 
					&& ( operation.Authorized || ( (int)(operation.SelectedChildren) != (int)ChildSelectionsEnum.None ) ) )
					|| ( this.optSearchUnauthorized.Checked 
					&& ( !operation.Authorized || ( (int)(operation.SelectedChildren) != (int)ChildSelectionsEnum.All ) 						
						)
				)
			)
			{

				// Records the deepest level reached, so SortItems knows how many levels to sort.
				this.treeNodeLevels = ( this.treeNodeLevels < level ) ? level : this.treeNodeLevels;

				// The new row's index equals the old row count, because rows are always appended
				// at the end.
				int curRow = flexGrid.Rows.Count;

				flexGrid.Rows.Add();
				// Rows are added in pre-order (a parent, then all its descendants), which
				// SearchOperations and ExportReport rely on.
				flexGrid[curRow,0] = operation;
				
				flexGrid.Rows[curRow].IsNode = true;
				flexGrid.Rows[curRow].Node.Level = level;

				// Any function type other than General or StudyBased is shown as shared.
				string operationType = LR.GetString("LR_SHARED");

				if (operation.FunctionType == FunctionType.General)
				{
					operationType = LR.GetString("LR_GENERAL");
				}
				else if (operation.FunctionType == FunctionType.StudyBased)
				{
					operationType = LR.GetString("LR_STUDY_BASED");
				}

				flexGrid[curRow,1] = operationType;
				// An empty source string is replaced by the not-authorized text, so column 2 is
				// never blank.
				flexGrid[curRow,2] = operation.GetAttachedToSourcesAsString();
				//change the display if empty
				if (flexGrid[curRow,2].ToString().Length == 0){
					flexGrid[curRow,2] = LR.GetString("LR_NOT_AUTHORIZED");
				}

				// add children
				if( operation.Operations != null )
				{
					// Children are only visited when the parent passed the filter, so a rejected
					// operation hides its whole subtree.
					foreach( Operation child in operation.Operations )
					{
						LoadGridLevel( flexGrid, child, (level + 1) );					
					}
				}
			}
		}
		#endregion 

		#region Event Handling Methods

		private void MergedOperationsReport_Layout(object sender, LayoutEventArgs e)
		{
			RedrawView();
		}

		private void MergedOperationsReport_Load(object sender, System.EventArgs e)
		{
			// Only the icon is taken from the opener; a missing opener or a non-Form top level
			// leaves the default icon.
			if( this.opener != null )
			{
				Control topLevel = this.opener.TopLevelControl;
				if( topLevel != null
					&& topLevel is Form )
				{
					this.Icon = (topLevel as Form).Icon;
				}
			}

			// first call
			this.txtSearch.Select();
		}

		private void SortItems( C1FlexGrid flexGrid, C1.Win.C1FlexGrid.SortFlags flags, int column)
		{
			if ( column == 0 )
			{
				// The static Operation.SortProperty decides the ordering; the grid always sorts
				// column 0, which holds the Operation objects, so the clicked column only picks
				// the property.
				Operation.SortProperty = SortProperty.DisplayName;
			}
			else if ( column == 1 )
			{
				Operation.SortProperty = SortProperty.FunctionType;
			}
			else {
				Operation.SortProperty = SortProperty.InheritedFrom;
			}

			// Tree.Sort orders the nodes of one level at a time, so each level up to
			// treeNodeLevels is sorted to order the whole tree.
			for (int i = 0; i <= treeNodeLevels; i++)
				flexGrid.Tree.Sort(i, flags, 0, 0);

		}


		private void reportGrid_BeforeSort(object sender, C1.Win.C1FlexGrid.SortColEventArgs e)
		{
			SortItems(this.reportGrid, e.Order, e.Col);
			// Handled, not Cancel: the grid skips its own flat sort but still takes the column's new
			// sort order, so the next click sorts the other way.
			e.Handled = true;
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Closes the form; Dispose then unhooks handlers and releases the controls.
			this.Close();
		}

		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			SearchOperations( this.txtSearch.Text );
		}

		private void btnSelectAll_Click(object sender, System.EventArgs e)
		{
			// Starts at 1 to leave the header row out of the selection.
			for( int i = 1; i < this.reportGrid.Rows.Count; i++ )
			{
				this.reportGrid.Rows[i].Selected = true;
			}
		}

		private void btnExport_Click(object sender, System.EventArgs e)
		{
			ExportReport();
		}

		private void txtSearch_Enter(object sender, System.EventArgs e)
		{
			this.txtSearch.SelectAll();
		}

		private void txtSearch_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 13 is the carriage return, so pressing Enter in the box runs the search
			// like the button does.
			if( e.KeyChar == 13 )
			{
				SearchOperations( this.txtSearch.Text );
			}
		}

		private void optSearchAll_Click(object sender, System.EventArgs e)
		{
			// Changing the filter reruns the current search, because the filter is only applied
			// when LoadData rebuilds the grid.
			SearchOperations( this.txtSearch.Text );
		}

		private void optSearchAuthorized_Click(object sender, System.EventArgs e)
		{
			SearchOperations( this.txtSearch.Text );
		}

		private void optSearchUnauthorized_Click(object sender, System.EventArgs e)
		{
			SearchOperations( this.txtSearch.Text );
		}
		#endregion

		private void ExportReport()
		{
			// Refuses to export when the grid holds only the no-data sentinel row.
			if( !this.IsOperationsDisplayed() )
			{
				GenericDialog.Show( this, LR.GetString( "LR_NO_OPERATIONS_SELECTED" ), 
					LR.GetString( "LR_EXPORT_ABORTED" ),
					GenericDialog.GenericDialogButtons.OK );
				return;
			}

			// A separate temporary grid holds the export; it is disposed on every path out of this
			// method.
			C1FlexGrid flexGrid = new C1FlexGrid();

			// j is the last row written in the export grid; row 1 is the header, so j == 1 after
			// the loop means nothing was exported.
			int j = 1;
			bool isSelected = false;
			string  selectedName = "empty";

			// add the header
			flexGrid.Rows.Add();
			flexGrid[j,1] = LR.GetString("LR_OPERATION");
			flexGrid[j,2] = LR.GetString("LR_NAME");
			// Reuses the on-screen type and inherited-from column titles, so the export headers
			// match the view.
			flexGrid[j,3] = this.reportGrid[0,1];
			flexGrid[j,4] = this.reportGrid[0,2];
			flexGrid[j,5] = LR.GetString("LR_DETAILS");

			// go through grid, parsing categories
			for( int i=1; i < this.reportGrid.Rows.Count; i++ )
			{
				Operation operation = (Operation)this.reportGrid.Rows[i].Node.Data;

				if( this.reportGrid.Rows[i].Selected )
				{
					// A selected parent sets the name prefix, and later unselected rows are then
					// exported while their Name starts with that prefix. Example: with "A"
					// selected, row "A.B" is exported, and row "C" ends the run.
					if( this.reportGrid.Rows[i].Node.Children > 0
						&& operation.Name.StartsWith( selectedName ) == false )
					{
						selectedName = operation.Name;
						isSelected = true;
					}
				}
				else
				{
					// An unselected row outside the current prefix ends the run of rows exported
					// because of their parent.
					if( operation.Name.StartsWith( selectedName ) == false )
					{
						isSelected = false;
					}
				}

				// selected ?
				if( this.reportGrid.Rows[i].Selected 
					|| isSelected )
				{	

					j++;
					flexGrid.Rows.Add();
					flexGrid[j,1] = operation.Name;
					flexGrid[j,2] = operation.DisplayName;
					// The type and source texts are copied from the grid rather than recomputed,
					// so they match what is shown.
					flexGrid[j,3] = this.reportGrid[i,1];
					flexGrid[j,4] = this.reportGrid[i,2];
					flexGrid[j,5] = operation.Description;
				}
			}

			if( j == 1 )
			{	// no operations selected
				GenericDialog.Show( this, 
					LR.GetString( "LR_SELECT_AT_LEAST_ONE" ), 
					LR.GetString( "LR_EXPORT_ABORTED" ),
					GenericDialog.GenericDialogButtons.OK );
				flexGrid.Dispose();
				return;
			}

			flexGrid.AutoSizeCols();
			flexGrid.AutoSizeRows();

			// save as excel
			try
			{
				using (SaveFileDialog saveFileDialog = new SaveFileDialog())
				{
					// Only the .xls format is offered, matching SaveExcel.
					saveFileDialog.DefaultExt = ".xls";
					saveFileDialog.Filter = LR.GetString("LR_EXCEL_FILES_FILTER") +"|*.xls";

					if (saveFileDialog.ShowDialog() == DialogResult.OK)
					{
						flexGrid.SaveExcel( saveFileDialog.FileName, LR.GetString("LR_MERGED_OPERATIONS_REPORT") );
					}
				}
			}
			catch ( Exception exc )
			{
				// A failed save is logged and reported to the user, and the form stays open.
				ExceptionLogger.LogException( exc, "ExportReport(): could not save excel merged operations report", true, true  );
				GenericDialog.Show( this, LR.GetString( "LR_ERROR_SAVING_TO_FILE" ) + ".", 
					LR.GetString( "LR_MERGED_OPERATIONS_REPORT" ),
					GenericDialog.GenericDialogButtons.OK );
			}
			finally
			{
				flexGrid.Dispose();
			}
		}

		
		/// <summary>
		/// Expand / select based on search for subgrids
		/// </summary>
		/// <param name="searchString"></param>
		private void SearchOperations(string searchString)
		{
			// Level of the last row selected during the upward pass; -1 means nothing has been
			// selected yet.
			int maxSelectedLevel = -1;
			// Lowercasing both sides makes the match case-insensitive, and trimming makes a blank
			// search act like no search.
			searchString = searchString.ToLower().Trim();

			// Reloads the full filtered tree before matching, so each search starts from the whole
			// list and not from the last result.
			this.callWrapper.WrapCall(new LoadMergedOperationsReportDelegate( this.LoadData ), null );

			if( !this.IsOperationsDisplayed() )
			{
				GenericDialog.Show( this, LR.GetString( "LR_NO_DATA" ), LR.GetString( "LR_SEARCH_STATUS" ), GenericDialog.GenericDialogButtons.OK );
			}
			else if (searchString != "")
			{
				// reset those
				for(int i = this.reportGrid.Rows.Count-1; i > 0; i--)
				{
					this.reportGrid.Rows[i].Node.Expanded = true;
					this.reportGrid.Rows[i].Selected = false;

					Operation operation = (Operation)this.reportGrid.Rows[i].Node.Data;

					if( operation.DisplayName.ToLower().IndexOf( searchString ) >= 0 )
					{
						this.reportGrid.Rows[i].Selected = true;
						maxSelectedLevel = this.reportGrid.Rows[i].Node.Level;

						// Selects all descendants: they follow the match in pre-order, and each
						// visited row adds its own child count. Example: 2 children, the first
						// with 1 child: 2 becomes 3, so 3 rows are selected.
						int rowLength = this.reportGrid.Rows[i].Node.Children;
						for (int k = 1; k <= rowLength; k++) 
						{
							this.reportGrid.Rows[i+k].Selected = true;
							rowLength = rowLength + this.reportGrid.Rows[i+k].Node.Children;
						}
					}

					// select the parent nodes of the matches
					if( this.reportGrid.Rows[i].Node.Level < maxSelectedLevel )
					{
						this.reportGrid.Rows[i].Selected = true;
						maxSelectedLevel = this.reportGrid.Rows[i].Node.Level;
					}
				}

				// set out
				int j = 1;
				// Compacts the selected rows to the top in their order and clears their selection,
				// then cuts the grid down to j rows.
				for( int i = 1; i < this.reportGrid.Rows.Count; i++ )
				{
					if( this.reportGrid.Rows[i].Selected )
					{
						// Columns 0 to 2 and the node level are copied, so the compacted rows keep
						// their tree shape.
						this.reportGrid[j, 0] = this.reportGrid[i, 0];
						this.reportGrid[j, 1] = this.reportGrid[i, 1];
						this.reportGrid[j, 2] = this.reportGrid[i, 2];
						this.reportGrid.Rows[j].IsNode = this.reportGrid.Rows[i].IsNode;
						this.reportGrid.Rows[j].Node.Level = this.reportGrid.Rows[i].Node.Level;

						this.reportGrid.Rows[i].Selected = false;

						++j;
					}
				}

				// no match ?
				if ( j == 1 )
				{
					// No row matched, so the sentinel row replaces the list.
					NoOperationsFound();
				}
				else
				{
					// Drops the rows left over below the compacted matches.
					this.reportGrid.Rows.Count = j;
				}
			}

			this.reportGrid.AutoSizeCols();
		}

		private void NoOperationsFound()
		{
			// Keeps only the header and adds one row whose columns 1 and 2 hold NO_DATA_MESSAGE;
			// column 0 stays empty.
			this.reportGrid.Rows.Count = 1;
			this.reportGrid.Rows.Add();
			this.reportGrid.Rows[1].UserData = this.NO_DATA_MESSAGE;
			this.reportGrid[1, 1] = this.NO_DATA_MESSAGE;
			this.reportGrid[1, 2] = this.NO_DATA_MESSAGE;
		}

		private bool IsOperationsDisplayed()
		{
			// Reads cell [1,1], so it depends on NoOperationsFound writing the sentinel text into
			// that cell.
			return (string)this.reportGrid[1,1] != this.NO_DATA_MESSAGE;
		}
	}
}
