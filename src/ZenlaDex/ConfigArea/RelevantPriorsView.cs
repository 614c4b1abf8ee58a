/*
 * A Windows Forms control that edits relevant-prior rules in a grid bound to a one-table DataSet.
 * When the model raises PriorsDataReceived, its rule XML is loaded into the table after empty
 * Modality and Specialty values are turned into localized "any" captions. Save reverses that
 * translation and hands the XML back to the model. A context menu adds, duplicates and deletes
 * rows, and edits set a dirty flag that gates saving. Layout events resize the grid and spread the
 * remaining width over the rule columns by fixed percentages.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml;
using C1.Win.C1FlexGrid;
using log4net;
using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	internal class RelevantPriorsView : BaseComponentViewWithErrorProvider
	{
		private static readonly ILog log = LogManager.GetLogger(
			System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// One rule column: the DataTable column name, its share of the grid width left after the
		/// From column, its localized header, its data type and the default value for new rows.
		/// </summary>
		private class PriorsColumn
		{
			public string DataField;
			public double WidthPercentage;
			public string Caption;
			public System.Type Type;
			public object DefaultValue;

			public PriorsColumn(string dataField, double widthPercentage, string caption, System.Type type, object defaultValue)
			{
				DataField = dataField;
				WidthPercentage = widthPercentage;
				Caption = caption;
				Type = type;
				DefaultValue = defaultValue;
			}
		}

		/// <summary>
		/// The order here fixes the grid columns: grid column 0 is the unbound From column, so
		/// Modality is column 1, Specialty column 2, MaxStudies column 8 and MaxDaysOld column 9,
		/// which SetupDefaultValues and the EnterCell handler rely on. The percentages add up to
		/// 1.00.
		/// </summary>
		readonly PriorsColumn[] gridColumns = new PriorsColumn[] 
			{
				new PriorsColumn("Modality",			0.14 , LR.GetString("LR_MODALITY"),			typeof(string),	""),
				new PriorsColumn("Specialty",			0.14,  LR.GetString("LR_SPECIALTY"),		typeof(string),	""),
				new PriorsColumn("SameModality",		0.10,  LR.GetString("LR_SAME_MODALITY"),	typeof(bool),	true),
				new PriorsColumn("SameSpecialty",		0.10,  LR.GetString("LR_SAME_SPECIALTY"),	typeof(bool),	true),
				new PriorsColumn("OldestRelevant",		0.10,  LR.GetString("LR_OLDEST_RELEVANT"),	typeof(bool),	true),
				new PriorsColumn("SummaryRelevant",		0.09,  LR.GetString("LR_HAS_KEY_IMAGES"),	typeof(bool),	true),
				new PriorsColumn("SummaryOnlyRelevant",	0.10,  LR.GetString("LR_KEY_IMAGES_ONLY"),	typeof(bool),	true),
				new PriorsColumn("MaxStudies",			0.12,  LR.GetString("LR_MAXIMUM_STUDIES"),	typeof(short),	Convert.ToString(0)),
				new PriorsColumn("MaxDaysOld",			0.11,  LR.GetString("LR_MAXIMUM_DAYS_OLD"),	typeof(short),	Convert.ToString(0))
			};

		/// <summary>
		/// The model must be assigned before SetupEventHandlers and SetupPriorsGrid, because both
		/// use it (event subscription and combo lists).
		/// </summary>
		internal RelevantPriorsView(RelevantPriorsModel _model)
		{
			InitializeComponent();
			//It's important to suspend all layout when doing major initalization or you will get weird results when resizeing so don't remove this!
			SuspendLayout();
			model = _model;
			SetupEventHandlers();
			SetupControls();
			SetupPriorsGrid();
			//Resume layout
			ResumeLayout();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Designer code

		private System.ComponentModel.Container components = null;
		private RelevantPriorsModel model;

		private DataSet priorsDataSet;
		private System.Data.DataTable priorsTbl;

		/// <summary>
		/// Set by cell edits, add, duplicate and delete; cleared after a load from the model and
		/// after Save.
		/// </summary>
		private bool isDirty;
		public bool IsDirty { get {return isDirty;}}

		private System.Windows.Forms.ContextMenu menuMain;
		private C1.Win.C1FlexGrid.C1FlexGrid priorsDataGrid;
		private System.Windows.Forms.Label labelHelp;

		private void InitializeComponent()
		{
			this.menuMain = new System.Windows.Forms.ContextMenu();
			this.priorsDataGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.labelHelp = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.priorsDataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// priorsDataGrid
			// 
			this.priorsDataGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			this.priorsDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.priorsDataGrid.BackColor = System.Drawing.Color.MintCream;
			this.priorsDataGrid.ColumnInfo = "1,1,0,0,0,125,Columns:0{Width:250;Name:\"From\";Caption:\"From\";DataType:System.Stri" +
				"ng;TextAlign:LeftCenter;}\t";
			this.priorsDataGrid.DragMode = C1.Win.C1FlexGrid.DragModeEnum.Auto;
			this.priorsDataGrid.EditOptions = ((C1.Win.C1FlexGrid.EditFlags)(((C1.Win.C1FlexGrid.EditFlags.AllowEditing | C1.Win.C1FlexGrid.EditFlags.KeepSel) 
            | C1.Win.C1FlexGrid.EditFlags.NotSelectOnClick)));
			this.priorsDataGrid.ExtendLastCol = true;
			this.priorsDataGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.priorsDataGrid.KeyActionTab = C1.Win.C1FlexGrid.KeyActionEnum.MoveAcross;
			this.priorsDataGrid.Location = new System.Drawing.Point(256, 128);
			this.priorsDataGrid.Name = "priorsDataGrid";
			this.priorsDataGrid.Rows.Count = 1;
			this.priorsDataGrid.Size = new System.Drawing.Size(240, 168);
			this.priorsDataGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 12.5pt;BackColor:MintCream;}\tFixed{BackColor:Control;For" +
				"eColor:ControlText;Border:Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlig" +
				"ht;ForeColor:HighlightText;}\tSearch{BackColor:Highlight;ForeColor:HighlightText" +
				";}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,Cont" +
				"rolDarkDark,Both;}\tGrandTotal{BackColor:Black;ForeColor:White;}\tSubtotal0{Back" +
				"Color:ControlDarkDark;ForeColor:White;}\tSubtotal1{BackColor:ControlDarkDark;For" +
				"eColor:White;}\tSubtotal2{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3" +
				"{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDar" +
				"k;ForeColor:White;}\tSubtotal5{BackColor:ControlDarkDark;ForeColor:White;}\tDisab" +
				"led{BackColor:Control;}\t");
			this.priorsDataGrid.TabIndex = 0;
			// 
			// labelHelp
			// 
			this.labelHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelHelp.Location = new System.Drawing.Point(96, 48);
			this.labelHelp.Name = "labelHelp";
			this.labelHelp.AutoSize = true;
			this.labelHelp.TabIndex = 2;
			this.labelHelp.Text = "labelHelp";
			// 
			// RelevantPriorsView
			// 
			this.Controls.Add(this.labelHelp);
			this.Controls.Add(this.priorsDataGrid);
			this.Name = "RelevantPriorsView";
			this.Size = new System.Drawing.Size(728, 424);
			((System.ComponentModel.ISupportInitialize)(this.priorsDataGrid)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
		#region Public methods

		/// <summary>
		/// FinishEditing commits any open editor text into the DataSet first, so the dirty check
		/// and the XML include it. An empty table is saved as null XML. The model is written only
		/// when an entity is selected, but the flag is cleared and a tree refresh requested either
		/// way.
		/// </summary>
		internal void Save(System.Collections.ArrayList childDNs) 
		{
			priorsDataGrid.FinishEditing();

			if (isDirty) 
			{
				// Deleted rows still count in Rows.Count until changes are accepted, so this step
				// lets a table whose rows were all deleted yield null.
				priorsDataSet.AcceptChanges();
				string xmlString;
				if (priorsDataSet.Tables["RelevantPriorRule"].Rows.Count == 0) 
				{
					xmlString = null;
				}
				else 
				{
					xmlString = priorsDataSet.GetXml();
					// Turns the localized "any" captions back into empty values for storage.
					xmlString = FixSpecialNodes(xmlString, false);
				}
			
				if (model != null && model.EntityID != null && model.EntityID.Length > 0) 
				{
					model.RelevancyRulesData = xmlString;
					model.Save(childDNs);
				}

				isDirty = false;

				PreferenceConfigController.RequestTreeRefresh();
			}
		}

		/// <summary>
		/// Passes the child DNs to the model only when an entity is selected; ClearAll below
		/// follows the same rule.
		/// </summary>
		internal void Clear(System.Collections.ArrayList childDNs) 
		{
			if (model != null && model.EntityID != null && model.EntityID.Length > 0) 
			{
				model.Clear(childDNs);
			}
		}

		internal void ClearAll(System.Collections.ArrayList childDNs) 
		{
			if (model != null && model.EntityID != null && model.EntityID.Length > 0) 
			{
				model.ClearAll(childDNs);
			}
		}

		#endregion
		#region Private methods

		private void SetupEventHandlers() 
		{
			this.Layout += new LayoutEventHandler(RelevantPriorsView_Layout);
			model.PriorsDataReceived += new EventHandler(model_PriorsDataReceived);
			menuMain.Popup += new EventHandler(menuMain_Popup);
			priorsDataGrid.ValidateEdit += new ValidateEditEventHandler(priorsDataGrid_ValidateEdit);
			priorsDataGrid.ChangeEdit += new EventHandler(priorsDataGrid_ChangeEdit);
			priorsDataGrid.EnterCell += new EventHandler(priorsDataGrid_EnterCell);
		}

		private void SetupControls() 
		{
			// All the 'settings' that were done in the IDE have been replaced with more code-explicit versions below.  This was done so that if we 
			// ever use a custom component later, it will be obvious which properties were being set in the code and which are standard default ones.
			this.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.BackColor = GuiColors.ConfigAreaBackground;

			labelHelp.Text = LR.GetString("LR_RELEVANCY_RULES_HELP");

			priorsDataGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			priorsDataGrid.ExtendLastCol = true;
			priorsDataGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None; 
			priorsDataGrid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
			priorsDataGrid.AutoSearch = C1.Win.C1FlexGrid.AutoSearchEnum.FromTop;
			priorsDataGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.RowRange;
			priorsDataGrid.ContextMenu = menuMain;
			priorsDataGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
			priorsDataGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.FixedSingle;

			C1.Win.C1FlexGrid.C1FlexGrid priorsDataGridControl = priorsDataGrid;

			priorsDataGridControl.EditOptions -= C1.Win.C1FlexGrid.EditFlags.NotSelectOnClick;

			//All the 'colors' that were done in the IDE have been replaced with more code-explicit versions below.  This was done so that if we 
			//ever use a custom component later, it will be obvious which properties were being set in the code and which are standard default ones.
			priorsDataGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaBackground;

			priorsDataGrid.Styles["Normal"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
			priorsDataGrid.Styles["Normal"].BackColor = GuiColors.ConfigAreaBackground;
			priorsDataGrid.Styles["Normal"].Border.Color = GuiColors.ConfigAreaGridLinesFaint;

			priorsDataGrid.Styles["Highlight"].ForeColor = GuiColors.GridForeColor ;
			priorsDataGrid.Styles["Highlight"].BackColor = GuiColors.ButtonLightLineColor;

			priorsDataGrid.Styles["Editor"].BackColor = GuiColors.TextareaBackgroundEditingActive;
			priorsDataGrid.Styles["Editor"].ForeColor = GuiColors.ConfigAreaHighlightTextColor;

			priorsDataGrid.Styles["Fixed"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
			priorsDataGrid.Styles["Fixed"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
			priorsDataGrid.Styles["Fixed"].WordWrap = true;
		}

		/// <summary>
		/// The header reads role or user ID depending on the model. Row 0 is the header row, so
		/// only data rows receive the From text; because column 0 is unbound, it has to be refilled
		/// after every load.
		/// </summary>
		private void SetFromColumns() 
		{
			if (model.IsRole) 
			{
				priorsDataGrid.Cols[0].Caption = LR.GetString("LR_ROLE_ID");
			}
			else 
			{
				priorsDataGrid.Cols[0].Caption = LR.GetString("LR_USER_ID");
			}
			foreach (Row gridRow in priorsDataGrid.Rows) 
			{
				if (gridRow.Index > 0)
				{
					SetFromColumn(gridRow.Index);
				}
			}
		}

		/// <summary>
		/// Every data row shows the same From text taken from the model.
		/// </summary>
		private void SetFromColumn(int rowIndex) 
		{
			string fromCaption = model.RelevancyRulesFrom;
			priorsDataGrid[rowIndex, 0] = fromCaption;
		}

		/// <summary>
		/// The DataSet and table names become the root and row element names in GetXml and ReadXml.
		/// The From header set here is replaced later by SetFromColumns once data arrives.
		/// </summary>
		private void SetupPriorsGrid() 
		{
			priorsDataSet = new DataSet("RelevantPriorRules");
			priorsTbl = new DataTable("RelevantPriorRule");
			priorsDataSet.Tables.Add(priorsTbl);
        
			// User ID column.
			
			priorsDataGrid.Cols["From"].Caption = LR.GetString("LR_FROM");

			// Rules columns.
			for (int i=0; i < this.gridColumns.Length; i++) 
			{
				DataColumn tmpCol = priorsTbl.Columns.Add(gridColumns[i].DataField, gridColumns[i].Type);
				tmpCol.DefaultValue = gridColumns[i].DefaultValue;
			}

			priorsDataGrid.DataSource = priorsDataSet;
			priorsDataGrid.DataMember = "RelevantPriorRule";

			priorsDataGrid.Cols[0].Width = 100;
			priorsDataGrid.Cols[0].Caption = LR.GetString("LR_USER_ID");

			for (int i=0; i < this.gridColumns.Length; i++) 
			{
				priorsDataGrid.Cols[gridColumns[i].DataField].Caption = gridColumns[i].Caption;
			}

			// The Modality and Specialty cells edit through drop-down lists supplied by the model.
			priorsDataGrid.Cols["Modality"].ComboList = 
				this.model.GetEnumeratedList(EnumeratedValueType.Modality);
			priorsDataGrid.Cols["Specialty"].ComboList = 
				this.model.GetEnumeratedList(EnumeratedValueType.Specialty);
		}

		/// <summary>
		/// With commingIn true, empty Modality and Specialty text becomes the localized "any"
		/// captions for display; with false, those captions become empty text for storage.
		/// Specialty text that trims to "%" is emptied or captioned in both directions, so an
		/// incoming &lt;Specialty&gt;%&lt;/Specialty&gt; shows the "any specialty" caption.
		/// </summary>
		private string FixSpecialNodes(string sourceXml, bool commingIn) 
		{
			string fixedXml;
			
			XmlDocument xDoc = new XmlDocument();
			// With no resolver, no external resources are fetched while the XML is parsed.
			xDoc.XmlResolver = null;
			xDoc.LoadXml(sourceXml);

			XmlNodeList xList = xDoc.GetElementsByTagName("Modality");
			string searchFor, replaceWith;
			if (xList != null) 
			{
				if (commingIn) 
				{
					searchFor = "";
					replaceWith = LR.GetString("LR_ANY_MODALITY");
				}
				else 
				{
					searchFor = LR.GetString("LR_ANY_MODALITY");
					replaceWith = "";
				}

				foreach (XmlNode xNode in xList) 
				{
					if (xNode.InnerText == searchFor) 
					{
						xNode.InnerText = replaceWith;
					}
				}
			}

			xList = xDoc.GetElementsByTagName("Specialty");
			if (xList != null) 
			{
				if (commingIn) 
				{
					searchFor = "";
					replaceWith = LR.GetString("LR_ANY_SPECIALTY");
				}
				else 
				{
					searchFor = LR.GetString("LR_ANY_SPECIALTY");
					replaceWith = "";
				}

				foreach (XmlNode xNode in xList) 
				{
					if (xNode.InnerText == searchFor	||
						xNode.InnerText.Trim() == "%") 
					{
						xNode.InnerText = replaceWith;
					}
				}
			}

			fixedXml = xDoc.InnerXml;

			return fixedXml;
		}

		/// <summary>
		/// Columns 1 and 2 are Modality and Specialty, so a new row shows the "any" captions, which
		/// Save turns back into empty values.
		/// </summary>
		private void SetupDefaultValues(int rowIndex) 
		{
			priorsDataGrid[rowIndex, 1] = LR.GetString("LR_ANY_MODALITY");
			priorsDataGrid[rowIndex, 2] = LR.GetString("LR_ANY_SPECIALTY");
		}
		
		/// <summary>
		/// Puts the help label at the top and stretches the grid to fill the rest with a 5-pixel
		/// margin.
		/// </summary>
		private void RedrawView()
		{
			SuspendLayout();
			
			labelHelp.Location = new Point(10, 10);
			priorsDataGrid.Location = new Point(5, labelHelp.Bottom + 10);
			priorsDataGrid.Size = new Size(ClientSize.Width - 10, ClientSize.Height - (priorsDataGrid.Top) - 5);
			
			ResumeLayout();
		}

		/// <summary>
		/// Example: a grid 720 wide with the 100-wide From column leaves 600, so Modality gets 84
		/// and SummaryRelevant 54. Failures are logged, not rethrown, so a bad layout pass does not
		/// break the control.
		/// </summary>
		private void RedrawColumns() 
		{
			try 
			{
				int remainingWidth = priorsDataGrid.Width - priorsDataGrid.Cols["From"].Width - 20;

				for (int i=0; i < this.gridColumns.Length; i++) 
				{
					priorsDataGrid.Cols[gridColumns[i].DataField].Width = System.Convert.ToInt32(remainingWidth * gridColumns[i].WidthPercentage);
				}

				priorsDataGrid.AutoSizeRows();
			}
			catch (Exception ex) 
			{
				log.Error("RedrawColumns: There was a problem reported while resizing columns: " + ex.Message, ex);
			}
		}
		
		/// <summary>
		/// The argument only drives the range check. The test itself is whether the grid's MouseRow
		/// lies between the selection's top and bottom rows, inclusive.
		/// </summary>
		private bool RowSelected(int row)
		{
			bool selected = false;

			if (row > -1 && row < priorsDataGrid.Rows.Count) 
			{
				selected = priorsDataGrid.MouseRow >= priorsDataGrid.Selection.TopRow && 
					!(priorsDataGrid.MouseRow > priorsDataGrid.Selection.BottomRow);
			}

			return selected;
		}

		#endregion
		#region Event handlers

		/// <summary>
		/// With null or empty data, the table stays empty. AcceptChanges marks the loaded rows
		/// unchanged, so the load itself is not seen as an edit.
		/// </summary>
		private void model_PriorsDataReceived(object sender, System.EventArgs e) 
		{
			priorsDataSet.Clear();

			if (model.RelevancyRulesData != null && model.RelevancyRulesData != String.Empty)
			{
				string xmlString = FixSpecialNodes(model.RelevancyRulesData, true);
				XmlTextReader xmlReader = new XmlTextReader(new StringReader(xmlString));
				xmlReader.XmlResolver = null;
				priorsDataSet.ReadXml(xmlReader);
			}
        
			SetFromColumns();
			priorsDataSet.AcceptChanges();
			isDirty = false;
		}

		/// <summary>
		/// A right-click on the header selects the first data row. A right-click on a data row
		/// outside the selection selects that row, so the menu acts on it. The items are rebuilt on
		/// every popup. The handlers themselves require RowSel above 0.
		/// </summary>
		private void menuMain_Popup(object sender, System.EventArgs e)
		{
			if (menuMain.SourceControl == priorsDataGrid) 
			{
				if (priorsDataGrid.Row == 0 && priorsDataGrid.MouseRow < 1) 
				{
					priorsDataGrid.Select(1, 1);
				}
				else if (priorsDataGrid.Row > 0 && priorsDataGrid.MouseRow > 0 && !RowSelected(priorsDataGrid.MouseRow))
				{
					priorsDataGrid.Select(priorsDataGrid.MouseRow, 1);
				}

				menuMain.MenuItems.Clear();
				menuMain.MenuItems.Add(LR.GetString("LR_ADD"), new EventHandler(Add_OnClick));
				MenuItem copyItem = menuMain.MenuItems.Add(LR.GetString("LR_DUPLICATE"), new EventHandler(Copy_OnClick));
				MenuItem deleteItem = menuMain.MenuItems.Add(LR.GetString("LR_DELETE"), new EventHandler(Delete_OnClick));
				copyItem.Enabled = (priorsDataGrid.RowSel > (-1));
				deleteItem.Enabled = (priorsDataGrid.RowSel > (-1));
			}
		}

		/// <summary>
		/// The new row takes the DataTable defaults and appears last in the grid, so Rows.Count - 1
		/// is its index.
		/// </summary>
		protected void Add_OnClick(object sender, System.EventArgs e)
		{
			if (menuMain.SourceControl == priorsDataGrid) 
			{
				priorsTbl.Rows.Add(priorsTbl.NewRow());
				SetFromColumn(priorsDataGrid.Rows.Count - 1);
				SetupDefaultValues(priorsDataGrid.Rows.Count - 1);
				isDirty = true;
			}

			RedrawColumns();
		}

		/// <summary>
		/// Works from the bottom of the selection upward, so deleting a row never shifts the rows
		/// still to be deleted. Example: a selection of rows 2 to 4 deletes 4, then 3, then 2.
		/// </summary>
		protected void Delete_OnClick(object sender, System.EventArgs e)
		{
			if (menuMain.SourceControl == priorsDataGrid && priorsDataGrid.RowSel > 0) 
			{   
				CellRange selRange = priorsDataGrid.Selection;
				int startRow = selRange.TopRow;
				int endRow = priorsDataGrid.Selection.BottomRow;

				for (int i = endRow; i >= startRow; i--)
				{
					DataRowView dv = (DataRowView)priorsDataGrid.Rows[i].DataSource;
					dv.Delete();
				}

				isDirty = true;
			}
		}

		/// <summary>
		/// Each copy is appended at the end, so the selected row indices stay valid while the loop
		/// runs. Values are matched by DataColumn caption, which is never set here and so equals
		/// the column name.
		/// </summary>
		protected void Copy_OnClick(object sender, System.EventArgs e) 
		{
			if (menuMain.SourceControl == priorsDataGrid && priorsDataGrid.RowSel > 0) 
			{
				CellRange selRange = priorsDataGrid.Selection;
				int startRow = selRange.TopRow;
				int endRow = priorsDataGrid.Selection.BottomRow;

				for (int i = startRow; i <= endRow; i++)
				{
					DataRowView dv = (DataRowView)priorsDataGrid.Rows[i].DataSource;
					DataRow dr = priorsTbl.NewRow();
					priorsTbl.Rows.Add(dr);
			
					DataView srcView = dv.DataView;
					foreach (DataColumn col in srcView.Table.Columns) 
					{
						dr[col.Caption] = dv[col.Caption];
					}

					SetFromColumn(priorsDataGrid.Rows.Count - 1);
				}

				isDirty = true;
			}

			RedrawColumns();
		}
		
		/// <summary>
		/// Repositions the controls first, then recomputes column widths from the grid's new width.
		/// </summary>
		private void RelevantPriorsView_Layout(object sender, LayoutEventArgs e)
		{	
			//base.SuspendLayout() has no hit here because InitializeComponent is using it now and it will do auto layout making sure the right locations are set.
			//(Getting weird behaviour when the component is resizing and we do it here. It does not calculate widths and heights correctly.)
			SuspendLayout();
			
			RedrawView();
			RedrawColumns();
			
			ResumeLayout();
		}

		/// <summary>
		/// Columns 8 and 9 are MaxStudies and MaxDaysOld; the editor opens as soon as either is
		/// entered on a data row.
		/// </summary>
		private void priorsDataGrid_EnterCell(object sender, System.EventArgs e) 
		{
			if (priorsDataGrid.RowSel > 0) 
			{
				if (priorsDataGrid.ColSel == 8 || priorsDataGrid.ColSel == 9) 
				{
					priorsDataGrid.StartEditing();
				}
			}
		}

		private void priorsDataGrid_ChangeEdit(object sender, System.EventArgs e) 
		{
			isDirty = true;
		}

		/// <summary>
		/// The editor text of a short column is replaced with "0" before it is committed if it is
		/// negative or cannot be converted to Int16. For example, "-3", "abc", "" and "40000" all
		/// become "0". Text changes have already set the dirty flag through ChangeEdit.
		/// </summary>
		private void priorsDataGrid_ValidateEdit(object sender, ValidateEditEventArgs e) 
		{
			if (priorsDataGrid.Cols[e.Col].DataType == typeof(bool)) 
			{
				isDirty = true;
			}
			else if (priorsDataGrid.Cols[e.Col].DataType == typeof(short)) 
			{
				bool doSet = false;
				try 
				{
					if (Convert.ToInt16(priorsDataGrid.Editor.Text) < 0) 
					{
						doSet = true;
					}
				}
				catch (Exception) 
				{
					doSet = true;
				}

				if (doSet) 
				{
					priorsDataGrid.Editor.Text = "0";
				}
			}
		}

		#endregion
	}
}
