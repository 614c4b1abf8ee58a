/*
 * Implements a search dialog for finding text-resource constants by their text, ticking the
 * matches and returning them to the caller. After construction, Initialize must be called: it
 * builds the results dataset and grid, fills the search box, collects every constant value into
 * lrConstants by reflection, sets the initialized flag and hooks the Layout handler. Each search
 * matches the criteria against each constant's original and current text and refills the grid,
 * keeping rows already ticked. OK copies the ticked rows into SearchResults and clears Cancelled,
 * and ShutDown unhooks every handler, disposes the controls and data, and nulls all references.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

using C1.Win.C1FlexGrid;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for LRMappingsSearchView.
	/// </summary>
	public class LRMappingsSearchView : BaseFormView
	{	
		/// <summary>
		/// The order matters: InitializeComponent must run first because the later setup steps use
		/// the controls it creates. The dataset is built later, in Initialize.
		/// </summary>
		public LRMappingsSearchView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			//
			// Setup event handlers
			//
			SetupEventHandlers();

			//
			// Setup strings
			//
			SetupLRStrings();

			//
			// Setup the controls
			//
			SetupControls();

			//
			// Setup the datagrid
			//
			SetupDataGrid();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only forwards to the base class; controls and data are released in ShutDown.
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.txtSearchCriteria = new System.Windows.Forms.TextBox();
			this.lblSearchCriteria = new System.Windows.Forms.Label();
			this.cmdOk = new System.Windows.Forms.Button();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.resultsDataGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.cmdSearch = new System.Windows.Forms.Button();
			this.lblFlagHint = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.resultsDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// txtSearchCriteria
			// 
			this.txtSearchCriteria.Location = new System.Drawing.Point(52, 84);
			this.txtSearchCriteria.Name = "txtSearchCriteria";
			this.txtSearchCriteria.Size = new System.Drawing.Size(216, 32);
			this.txtSearchCriteria.TabIndex = 0;
			this.txtSearchCriteria.Text = "";
			// 
			// lblSearchCriteria
			// 
			this.lblSearchCriteria.Location = new System.Drawing.Point(44, 52);
			this.lblSearchCriteria.Name = "lblSearchCriteria";
			this.lblSearchCriteria.Size = new System.Drawing.Size(216, 24);
			this.lblSearchCriteria.TabIndex = 1;
			this.lblSearchCriteria.Text = "lblSearchCriteria";
			// 
			// cmdOk
			// 
			this.cmdOk.Location = new System.Drawing.Point(324, 532);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(140, 47);
			this.cmdOk.TabIndex = 3;
			this.cmdOk.Text = "cmdOk";
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(476, 516);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(140, 47);
			this.cmdCancel.TabIndex = 4;
			this.cmdCancel.Text = "cmdCancel";
			// 
			// resultsDataGrid
			// 
			this.resultsDataGrid.AutoResize = false;
			this.resultsDataGrid.BackColor = System.Drawing.SystemColors.Window;
			this.resultsDataGrid.ColumnInfo = "0,0,0,0,0,145,Columns:";
			this.resultsDataGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.resultsDataGrid.Location = new System.Drawing.Point(40, 136);
			this.resultsDataGrid.Name = "resultsDataGrid";
			this.resultsDataGrid.Size = new System.Drawing.Size(272, 184);
			this.resultsDataGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 15pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border:" +
				"Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;" +
				"}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;" +
				"}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTo" +
				"tal{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;" +
				"}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark;F" +
				"oreColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{Bac" +
				"kColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:Whi" +
				"te;}\t");
			this.resultsDataGrid.TabIndex = 2;
			// 
			// cmdSearch
			// 
			this.cmdSearch.Location = new System.Drawing.Point(372, 108);
			this.cmdSearch.Name = "cmdSearch";
			this.cmdSearch.Size = new System.Drawing.Size(140, 48);
			this.cmdSearch.TabIndex = 1;
			this.cmdSearch.Text = "cmdSearch";
			// 
			// lblFlagHint
			// 
			this.lblFlagHint.Location = new System.Drawing.Point(68, 452);
			this.lblFlagHint.Name = "lblFlagHint";
			this.lblFlagHint.Size = new System.Drawing.Size(192, 32);
			this.lblFlagHint.TabIndex = 7;
			this.lblFlagHint.Text = "lblFlagHint";
			// 
			// LRMappingsSearchView
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(10, 25);
			this.ClientSize = new System.Drawing.Size(656, 734);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblFlagHint,
																		  this.cmdCancel,
																		  this.cmdOk,
																		  this.resultsDataGrid,
																		  this.txtSearchCriteria,
																		  this.lblSearchCriteria,
																		  this.cmdSearch});
			this.Location = new System.Drawing.Point(0, 0);
			this.Name = "LRMappingsSearchView";
			this.ShowInTaskbar = false;
			this.MinimizeBox = false;
			this.Text = "LRMappingsSearchView";
			((System.ComponentModel.ISupportInitialize)(this.resultsDataGrid)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Initializes the search view.
		/// </summary>
		/// <returns></returns>
		public bool Initialize(string defaultSearchCriteria)
		{
			//
			// Build the dataset and datagrids
			//
			LRMappingsHelper.BuildDataSet(out resultsDataSet, out resultsTable, gridColumns);

			// Binds the grid to the dataset built on the previous line, using the same column
			// definitions, so these two calls must stay in this order.
			LRMappingsHelper.BuildDataGrid(resultsDataSet, resultsDataGrid, gridColumns); 

			//
			// Set initial values 
			//
			txtSearchCriteria.Text = defaultSearchCriteria;

			//
			// Build hashtable of lr constants
			//
			lrConstants = BuildLRConstants();
			
			//
			// Flag the views as initialized
			//
			initialized = true;

			//
			// Setup event handlers last
			//

			// Layout handler
			this.Layout += new LayoutEventHandler(LRMappingsSearchView_Layout);

			// Layout is hooked only after initialized is set, and RedrawControls also checks the
			// flag, so layout passes do nothing until this method has run. The method always
			// returns true.
			return true;
		}

		/// <summary>
		/// Responsible for cleaning up controls.
		/// </summary>
		public override void ShutDown()
		{
			// Clears the flag first so layout passes during teardown return early. Any exception
			// goes to HandleShutDownException, and then every reference after the failing step
			// stays set.
			try
			{
				// 
				// Flag not initialized
				//
				initialized = false;

				//
				// Call base method
				//
				base.ShutDown();

				//
				// Clean up event handlers
				//
				this.Layout -= new LayoutEventHandler(LRMappingsSearchView_Layout);
				// Activated was hooked in the constructor, not in Initialize. A freshly created
				// delegate for the same method and target still removes the earlier one.
				this.Activated -= new EventHandler(LRMappingsSearchView_Activated);
				
				// Each block checks for null because the references are nulled at the end, so a
				// second ShutDown call skips work already done.
				if (resultsDataGrid != null)
				{
					resultsDataGrid.ValidateEdit -= new ValidateEditEventHandler(resultsDataGrid_ValidateEdit);
					resultsDataGrid.ChangeEdit -= new EventHandler(resultsDataGrid_ChangeEdit);
					resultsDataGrid.Validated -= new EventHandler(resultsDataGrid_Validated);
					resultsDataGrid.EnterCell -= new EventHandler(resultsDataGrid_EnterCell);
					resultsDataGrid.KeyUp -= new KeyEventHandler(resultsDataGrid_KeyUp);
				}
				
				if (cmdOk != null)
				{
					cmdOk.Click -= new EventHandler(cmdOk_Click);
				}
				if (cmdCancel != null)
				{
					cmdCancel.Click -= new EventHandler(cmdCancel_Click);
				}
				if (cmdSearch != null)
				{
					cmdSearch.Click -= new EventHandler(cmdSearch_Click);
				}

				//
				// Dispose controls
				//
				if (cmdOk != null)
				{
					cmdOk.Dispose();
				}
				if (cmdCancel != null)
				{
					cmdCancel.Dispose();
				}
				if (txtSearchCriteria != null)
				{
					txtSearchCriteria.Dispose();
				}
				if (lblSearchCriteria != null)
				{
					lblSearchCriteria.Dispose();
				}
				if (resultsDataGrid != null)
				{
					resultsDataGrid.Dispose();
				}
				if (cmdSearch != null)
				{
					cmdSearch.Dispose();
				}
				if (resultsDataSet != null)
				{
					resultsDataSet.Dispose();
				}
				if (resultsTable != null)
				{
					resultsTable.Dispose();
				}
				if (lblFlagHint != null)
				{
					lblFlagHint.Dispose();
				}

				//
				// Null out references
				//
				cmdOk = null;
				cmdCancel = null;
				txtSearchCriteria = null;
				lblSearchCriteria = null;
				resultsDataGrid = null;
				cmdSearch = null;
				resultsDataSet = null;
				resultsTable = null;
				// Once this runs, SearchResults returns null, so callers must read the results
				// before calling ShutDown.
				lrConstants = null;
				searchResults = null;
				lblFlagHint = null;
			}
			catch (Exception shutDownException)
			{
				ConfigAreaHelper.HandleShutDownException(shutDownException);
			}
		}

		#region Public properties

		/// <summary>
		/// Return flag indicating if the search view was cancelled.
		/// </summary>
		public bool Cancelled
		{
			get 
			{
				// Starts true and only the OK handler sets it false, so Cancel, Escape or closing
				// the window all leave it true.
				log.Debug("Cancelled_get: returnValue=" + cancelled);
				return(cancelled);
			}
		}

		/// <summary>
		/// returns hashtable of search results with key=constantName, value=original
		/// </summary>
		public Hashtable SearchResults
		{
			get 
			{
				// Null until OK is clicked. The values are the Original column text, which carries
				// the "*" prefix for entries whose current text differs from the original.
				log.Debug("SearchResults_get: returnValue=" + searchResults);
				return(searchResults);
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Sets up the data grids
		/// </summary>
		private void SetupDataGrid()
		{
			//
			// Setup the results datagrid
			//
			LRMappingsHelper.SetupDataGrid(resultsDataGrid);
			// Selection covers whole rows, and users can sort by one column at a time.
			resultsDataGrid.SelectionMode = SelectionModeEnum.Row;
			resultsDataGrid.AllowSorting = AllowSortingEnum.SingleColumn;
		}

		/// <summary>
		/// Sets up the controls on the form
		/// </summary>
		private void SetupControls()
		{
			//
			// Set the fonts
			//
			this.Font = GuiFonts.NormalRegular(this);

			//
			// Set application icon
			//
			this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			
			//
			// Set the background colour
			//
			this.BackColor = GuiColors.PopupDialogBackColor;
			this.ForeColor = GuiColors.LabelForeColor;

			//
			// Set button order
			//
			this.AcceptButton = cmdSearch;
			// Enter in the search box runs a search instead of accepting the dialog; Escape
			// triggers Cancel.
			this.CancelButton = cmdCancel;

			//
			// Set minimum size
			//
			this.MinimumSize = new Size(490, 530);
			
			//
			// Set label AutoSize properties  
			//
			txtSearchCriteria.AutoSize = true;

			//
			// Set button colors
			//
			cmdOk.ForeColor = GuiColors.ButtonForeColor;
			cmdOk.BackColor = GuiColors.ButtonBackColor;
			cmdCancel.ForeColor = GuiColors.ButtonForeColor;
			cmdCancel.BackColor = GuiColors.ButtonBackColor;
			cmdSearch.ForeColor = GuiColors.ButtonForeColor;
			cmdSearch.BackColor = GuiColors.ButtonBackColor;

			//
			// Size buttons
			//
			SuspendLayout();

			// The buttons are sized inside SuspendLayout, so the layout pass runs once, at
			// ResumeLayout.
			GuiUtilities.SizeButton(this, cmdSearch);
			GuiUtilities.SizeButton(this, cmdCancel);
			GuiUtilities.SizeButton(this, cmdOk);

			ResumeLayout();
		}

		/// <summary>
		/// Setup LR strings
		/// </summary>
		private void SetupLRStrings()
		{
			this.lblSearchCriteria.Text = LR.GetString("LR_TYPE_TEXT_TO_RENAME");
			// The "*" here matches ALREADY_RENAMED_FLAG, which marks renamed entries in the
			// Original column.
			this.lblFlagHint.Text = "* - " + LR.GetString("LR_MAPPING_SEARCH_FLAG_HINT");
			this.cmdOk.Text = LR.GetString("LR_OK");
			this.cmdCancel.Text = LR.GetString("LR_CANCEL");
			this.cmdSearch.Text = LR.GetString("LR_SEARCH");
			this.Text = LR.GetString("LR_FIND_ORIGINAL_NAME");
		}

		/// <summary>
		/// Sets up event handlers
		/// </summary>
		private void SetupEventHandlers()
		{
			// Every handler added here is removed in ShutDown; keep the two lists in step when
			// adding one.
			this.Activated  += new EventHandler(LRMappingsSearchView_Activated);

			resultsDataGrid.ValidateEdit += new ValidateEditEventHandler(resultsDataGrid_ValidateEdit);
			resultsDataGrid.ChangeEdit += new EventHandler(resultsDataGrid_ChangeEdit);
			resultsDataGrid.Validated +=new EventHandler(resultsDataGrid_Validated);
			resultsDataGrid.EnterCell +=new EventHandler(resultsDataGrid_EnterCell);
			resultsDataGrid.KeyUp +=new KeyEventHandler(resultsDataGrid_KeyUp);

			cmdOk.Click += new EventHandler(cmdOk_Click);
			cmdCancel.Click += new EventHandler(cmdCancel_Click);
			cmdSearch.Click += new EventHandler(cmdSearch_Click);

		}

		/// <summary>
		/// Build Hashtable containing all LR.Constants values
		/// </summary>
		/// <returns></returns>
		private Hashtable BuildLRConstants()
		{
			log.Debug("BuildLRConstants(): building lr constants");

			Hashtable returnResults = new Hashtable();

			LRConstants lrConstants = new LRConstants();
			
			// Only public static fields that are literal and not init-only are kept, which selects
			// const fields. GetValue ignores its argument for static fields. Each key is the
			// constant's value and each entry is its FieldInfo.
			FieldInfo[] fieldInfoList = lrConstants.GetType().GetFields(BindingFlags.Public | BindingFlags.Static);

			foreach(FieldInfo fi in fieldInfoList)
			{
				if (fi.IsLiteral && !fi.IsInitOnly)
				{	
					// Constants with the same value keep only the first FieldInfo found.
					// SearchForResults later casts the keys to string.
					if (!returnResults.Contains(fi.GetValue(0)))
					{
						returnResults.Add(fi.GetValue(0), fi);
					}
				}
			}

			// Second pass with the same rule. LRConstants was read first, so it wins when both
			// classes define the same value.
			LRConstantsBase lrConstantsBase = new LRConstantsBase();
			
			FieldInfo[] fieldInfoListBase = lrConstantsBase.GetType().GetFields(BindingFlags.Public | BindingFlags.Static);

			foreach(FieldInfo fi in fieldInfoListBase)
			{
				if (fi.IsLiteral && !fi.IsInitOnly)
				{	
					if (!returnResults.Contains(fi.GetValue(0)))
					{
						returnResults.Add(fi.GetValue(0), fi);
					}
				}
			}

			log.Debug("BuildLRConstants(): constants: " + returnResults.Count);

			return(returnResults);
		}

		/// <summary>
		/// Searches the original and current strings for the given criteria
		/// </summary>
		/// <param name="criteria"></param>
		/// <returns></returns>
		private Hashtable SearchForResults(string criteria)
		{
			// For each constant, original and current text are fetched by its value. Example: with
			// criteria "sub", original "Patient" and current "Subject", only the current text
			// matches; the entry is renamed, so it is added as "*Patient". An empty criteria
			// matches every constant because IndexOf returns 0.
			Hashtable returnResults = new Hashtable();

			foreach(DictionaryEntry de in lrConstants)
			{
				string original = LR.GetOriginalString((string)de.Key);
				string current = LR.GetString((string)de.Key);
				bool alreadyRenamed = (original != current);

				//
				// Search results on original and current values
				//
				criteria = criteria.ToUpper(CultureInfo.InvariantCulture);
				// Criteria upper-cased with invariant culture, so the match ignores case. Current
				// text counts only when it differs from the original.
				if (original.ToUpper(CultureInfo.InvariantCulture).IndexOf(criteria) >= 0 ||
					(alreadyRenamed && current.ToUpper(CultureInfo.InvariantCulture).IndexOf(criteria) >= 0))
				{
					string value = original;
					if (alreadyRenamed)
					{
						value = ALREADY_RENAMED_FLAG + value;
					}
					
					log.Debug("SearchForResults(string): Adding. key=" + (string)de.Key + ", value=" + value);
					// Keys come from lrConstants, whose keys are unique, so Add never meets a
					// duplicate.
					returnResults.Add((string)de.Key, value);
				}
			}

			//
			// Add to results datagrid
			//
			AddReturnResults(returnResults);
			
			return (returnResults);
		}

		/// <summary>
		/// Adds the results to the results table
		/// </summary>
		/// <param name="returnResults"></param>
		private void AddReturnResults(Hashtable returnResults)
		{
			resultsDataGrid.Redraw = false;

			// Drops only unticked rows, so ticks made in earlier searches survive new searches.
			ClearResults();

			foreach (DictionaryEntry de in returnResults)
			{
				string filter = DataSetHelper.EscapeString((string)de.Key);

				// The escaped key is put in single quotes in the filter. A row already kept from
				// an earlier search is not added again, so each constant appears at most once.
				DataRow[] findRows = resultsDataSet.Tables["LRMapping"].Select("ConstantName = '" + filter + "'");
				if (findRows.Length == 0)
				{
					DataRow newRowRow = resultsTable.NewRow();
					newRowRow["ConstantName"] = (string)de.Key;
					newRowRow["Original"] = (string)de.Value;

					resultsTable.Rows.Add(newRowRow);
				}
			}

			resultsDataGrid.Redraw = true;
		}

		/// <summary>
		/// Update the search results for return to cutter
		/// </summary>
		private void UpdateSearchResults()
		{
			// Rebuilt on each OK from scratch; only rows whose Return cell is true are copied.
			searchResults = new Hashtable();

			foreach (DataRow dr in resultsTable.Rows)
			{
				if ((bool)dr["Return"])
				{
					string constantName = (string)dr["ConstantName"];
					string original = (string)dr["Original"];

					log.Debug("UpdateSearchResults(): Adding. constantName=" + constantName + ", original=" + original);

					searchResults.Add(constantName, original);

				}
			}
		}

		/// <summary>
		/// Removes all rows not flagged for return
		/// </summary>
		private void ClearResults()
		{
			// Pending changes are committed both before and after the removal, so the table holds
			// no pending row states afterwards.
			resultsDataSet.AcceptChanges();

			// Matching rows are collected into an array first, so rows can be removed without
			// enumerating the Rows collection while it changes.
			DataRow[] rows = resultsDataSet.Tables["LRMapping"].Select("Return = false");

			log.Debug("ClearResults(): Found: rows.count=" + rows.Length);

			foreach (DataRow dr in rows)
			{
				resultsDataSet.Tables["LRMapping"].Rows.Remove(dr);
				log.Debug("ClearResults(): Removed from table: row=" + dr);
			}

			resultsDataSet.AcceptChanges();
		}

		/// <summary>
		/// Sets the return flag of all rows
		/// </summary>
		/// <param name="flag"></param>
		private void SetAllReturns(bool flag)
		{
			// Redraw is off during the loop, so the grid repaints once after all flags are set and
			// committed.
			resultsDataGrid.Redraw = false;
			foreach (DataRow dr in resultsTable.Rows)
			{
				dr["Return"] = flag;
			}
			resultsDataSet.AcceptChanges();
			resultsDataGrid.Redraw = true;
		}

		/// <summary>
		/// Lays out controls
		/// </summary>
		private void RedrawControls() 
		{
			// Returns early before Initialize and after ShutDown, when the controls may be null.
			if (!initialized)
			{
				return;
			}

			//
			// Don't draw
			//
			SuspendLayout();

			lblSearchCriteria.Location = new Point(10,10);
			// Example with client width 656 and a 140-wide Search button: label width 476, button
			// left 656 - 140 - 20 = 496, and the button's bottom lines up with the text box's
			// bottom.
			lblSearchCriteria.Width = this.ClientSize.Width - cmdSearch.Width - 40;
			lblSearchCriteria.Height = ConfigAreaHelper.ControlHeight(lblSearchCriteria);

			txtSearchCriteria.Location = new Point(lblSearchCriteria.Left, lblSearchCriteria.Top + lblSearchCriteria.Height);
			txtSearchCriteria.Width = lblSearchCriteria.Width;

			cmdSearch.Left = this.ClientSize.Width - cmdSearch.Width - 20;
			cmdSearch.Top = txtSearchCriteria.Top + txtSearchCriteria.Height - cmdSearch.Height;

			// Fits the height of row 0 to its content.
			resultsDataGrid.AutoSizeRow(0);

			resultsDataGrid.Left = 10;
			resultsDataGrid.Top = txtSearchCriteria.Top + txtSearchCriteria.Height + 20;
			// The grid fills the width between a 10 left and a 20 right margin: 656 - 10 - 20 =
			// 626.
			resultsDataGrid.Width = this.ClientSize.Width - resultsDataGrid.Left - 20;
			
			cmdCancel.Left = this.ClientSize.Width - cmdCancel.Width - 20;
			cmdCancel.Top = this.ClientSize.Height - cmdCancel.Height - 20;

			// Cancel sits 20 from the bottom-right corner, and OK sits 10 to its left on the same
			// row.
			cmdOk.Left = cmdCancel.Left - cmdOk.Width - 10;
			cmdOk.Top = cmdCancel.Top;

			// Reduces to cmdOk.Left - 20. Example: Cancel left 496 gives OK left 346 and hint
			// width 326.
			lblFlagHint.Width = this.ClientSize.Width - (this.ClientSize.Width - cmdOk.Left) - 20;
			lblFlagHint.Height = ConfigAreaHelper.ControlHeight(lblFlagHint);
			
			lblFlagHint.Left = 10;
			lblFlagHint.Top = this.ClientSize.Height - lblFlagHint.Height - 20;

			// The grid ends 20 above whichever is higher, the hint label or the OK button.
			if (lblFlagHint.Top < cmdOk.Top)
			{
				resultsDataGrid.Height = lblFlagHint.Top - resultsDataGrid.Top - 20;
			}
			else
			{
				resultsDataGrid.Height = cmdOk.Top - resultsDataGrid.Top - 20;
			}

			//
			// Draw stuff
			//
			ResumeLayout();
		}

		#endregion

		#region Private event handlers

		/// <summary>
		/// Ok button clicked handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cmdOk_Click(object sender, System.EventArgs e)
		{
			// This is the only place cancelled becomes false. Results are built before Close, so
			// they are ready when the caller reads them.
			this.cancelled = false;

			UpdateSearchResults();

			this.Close();
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			// Leaves cancelled true and searchResults unchanged.
			this.Close();
		}

		private void cmdSearch_Click(object sender, System.EventArgs e)
		{
			//
			// One-click edit handling
			//
			resultsDataGrid.Focus();

			//
			// Make column active
			//
			resultsDataGrid.Col = 1;

			// The returned table is discarded; the grid rows are what OK later reads.
			SearchForResults(this.txtSearchCriteria.Text);

			resultsDataGrid.AutoSizeRows();

			// Sorts ascending by grid column 2.
			resultsDataGrid.Sort(SortFlags.Ascending, 2);
		}
		
		private void resultsDataGrid_EnterCell(object sender, System.EventArgs e)
		{
			//
			// Handle make columns active
			//
			if (resultsDataGrid.RowSel > 0 &&
				gridColumns[resultsDataGrid.ColSel].AllowEditing &&
				gridColumns[resultsDataGrid.ColSel].Type != typeof(bool))
			{
				// RowSel > 0 skips row 0. Editing starts only in editable, non-bool columns, so
				// tick boxes are not opened as editors. gridColumns is indexed by the grid column
				// number, so both must keep the same order.
				resultsDataGrid.StartEditing();
			}
		}

		/// <summary>
		/// Accepts the changes when an edit changes
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void resultsDataGrid_ChangeEdit(object sender, System.EventArgs e)
		{
			// Commits each edit as it happens, so ClearResults and UpdateSearchResults see the new
			// tick state.
			resultsDataSet.AcceptChanges();
		}

		private void resultsDataGrid_ValidateEdit(object sender, C1.Win.C1FlexGrid.ValidateEditEventArgs e)
		{
			resultsDataSet.AcceptChanges();
		}

		private void resultsDataGrid_Validated(object sender, EventArgs e)
		{
		}

		private void resultsDataGrid_KeyUp(object sender, KeyEventArgs e)
		{
			//
			// Handle CTRL + A (ie. select all and CTRL + SHIFT + A (select none)
			//
			if ((e.Control) &&
				(e.KeyCode == Keys.A))
			{
				// Ctrl+Shift+A matches both tests: this sets every flag true, and the next block
				// then sets them all false, so the end result is none ticked.
				SetAllReturns(true);
			}
			if ((e.Control) &&
				(e.Shift) &&
				(e.KeyCode == Keys.A))
			{
				SetAllReturns(false);
			}
		}

		private void LRMappingsSearchView_Activated(object sender, System.EventArgs e)
		{
			// Puts focus in the search box each time the form is activated.
			this.txtSearchCriteria.Focus();
		}

		private void LRMappingsSearchView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			RedrawControls();
		}

		#endregion

		#region Private Members

		//
		// Flag indicating if the views are initialized
		//
		private bool initialized = false;

		private System.Windows.Forms.Button cmdOk;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.TextBox txtSearchCriteria;
		private System.Windows.Forms.Label lblSearchCriteria;
		private C1.Win.C1FlexGrid.C1FlexGrid resultsDataGrid;
		private System.Windows.Forms.Button cmdSearch;

		/// <summary>
		/// Data set
		/// </summary>
		private System.Data.DataSet resultsDataSet;

		/// <summary>
		/// Data table
		/// </summary>
		private System.Data.DataTable resultsTable;

		/// <summary>
		/// Lr constants
		/// </summary>
		private Hashtable lrConstants = null;
		
		/// <summary>
		/// Search results
		/// </summary>
		private Hashtable searchResults = null;

		private System.Windows.Forms.Label lblFlagHint;
		
		// Logger
		//
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.LRMappingsSearchView");

		/// <summary>
		/// Cancelled flag
		/// </summary>
		private bool cancelled = true;

		/// <summary>
		/// Prefix added to the Original text of renamed entries; the hint label shows it with its
		/// meaning.
		/// </summary>
		private const string ALREADY_RENAMED_FLAG = "*";
		#endregion Private Members

		/// <summary>
		/// Field initializers run before the constructor body, so the LR.GetString calls here run
		/// first. ConstantName has width 0, and the three entries must stay in grid column order
		/// for resultsDataGrid_EnterCell.
		/// </summary>
		private readonly DataGridColumn[] gridColumns =
			new DataGridColumn[]{
									new DataGridColumn("ConstantName", 0f, "", typeof(string), "", false, false, true, true, TextAlignEnum.LeftCenter, ""),
									new DataGridColumn("Return", 6f, LR.GetString("LR_RETURN"), typeof(bool), false, true, true, true, false, TextAlignEnum.CenterCenter, ""),
									new DataGridColumn("Original", 94f, LR.GetString("LR_ORIGINAL_NAME"), typeof(string), "", false, true, true, false, TextAlignEnum.LeftCenter, ""),
								};
	}
}
