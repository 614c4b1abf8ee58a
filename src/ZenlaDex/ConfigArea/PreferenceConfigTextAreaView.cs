/*
 * Builds the tabbed preferences view and the helpers its pages use to show localized mappings in a
 * grid. Initialize adds four tab pages in a fixed order and stops at the first one that fails. The
 * view also acts as expander content, with fixed height bounds, two events registered through
 * compare-exchange loops, and a caption request that asks for no captions. A single
 * sticky-settings object is reused, refilled with the drawer name and current tab on each request.
 * The helper class builds a one-table DataSet from column descriptions, binds and styles a
 * C1FlexGrid over it, pulls "<%" tokens out of text and compares token lists.
 */
#region System Dependencies

using System;
using System.Windows.Forms;
using System.ComponentModel;

#endregion

using log4net;

using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using System.Collections;
using System.Xml.Serialization;
using System.Security.Cryptography;
using C1.Win.C1FlexGrid;
using System.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;

using System.Runtime.Serialization;
using System.Configuration;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Tabbed view holding the preference configuration pages.
	/// </summary>
	internal class PreferenceConfigTextAreaView : BaseConfigDetailsTabView, IXPanderContent
	{
		#region fields
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// One logger shared by all instances of the view.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(PreferenceConfigTextAreaView));

		private ResizeRequestEventHandler			resizeRequest;
		private XpanderCaptionRequestEventHandler	captionRequest;
		
		/// <summary>
		/// One instance is kept for the view's lifetime and handed out by StickySettingsDrawer, so
		/// every caller shares the same object; ShutDown drops it.
		/// </summary>
		private DrawerStickySettings drawerStickySettings = new DrawerStickySettings();
		#endregion






		#region Construction and Initializing methods

		public PreferenceConfigTextAreaView()
			: 
			base()
		{
            InitializeComponent();
            // Set after InitializeComponent so the view fills its parent instead of keeping the
            // designer's fixed 1235x834 size.
            this.Dock = DockStyle.Fill;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose (disposing true); base.Dispose
			// runs in both cases.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			// 
			// PreferenceConfigTextAreaView
			// 
			this.Name = "PreferenceConfigTextAreaView";
			this.Size = new System.Drawing.Size(1235, 834);

		}

		/// <summary>
		/// Returns false as soon as the base or any page fails, logging which one. Pages added
		/// before the failure stay added and ShowTabs is not reached. Each page gets an internal
		/// key plus a caption taken from the language resources.
		/// </summary>
		public override bool Initialize()
		{
			if (!base.Initialize())
			{
				log.Error("Initialize(): call to base.Initialize() failed");
				return false;
			}

			// Add tab pages according to what type of workspace exist in this config-data
			bool response = AddTabPage("reporting", LR.GetString("LR_REPORTING"));
			if (!response)
			{
				log.Error("Initialize(): Adding tab page for reporting failed");
				return false;
			}

			response = AddTabPage("behavior", LR.GetString("LR_BEHAVIOR"));
			if (!response)
			{
				log.Error("Initialize(): Adding tab page for behavior failed");
				return false;
			}

			response = AddTabPage("configurationOptions", LR.GetString("LR_CONFIGURATION_OPTIONS"));
			if (!response)
			{
				log.Error("Initialize(): Adding tab page for Extra Configuration Options failed");
				return false;
			}
			response = AddTabPage("studyCommentsConfig", LR.GetString("LR_STUDY_COMMENTS"));
			if (!response)
			{
				log.Error("Initialize(): Adding tab page for study comments config failed");
				return false;
			}


			// Show the tabs:
			this.ShowTabs();

			return true;

		}
		/// <summary>
		/// Deallocates all resources held by this object.
		/// </summary>
		public override void ShutDown()
		{
			// An exception from the base shutdown goes to the helper rather than to the caller; in
			// that case the sticky settings are not cleared.
			try
			{
				base.ShutDown();
				drawerStickySettings = null;
			}
			catch (System.Exception ex)
			{
				ConfigAreaHelper.HandleShutDownException(ex);
			}
		}
		/// <summary>
		/// Returns the shared settings object with DrawerName and TabName overwritten, so a result
		/// from an earlier call changes too.
		/// </summary>
		public DrawerStickySettings StickySettingsDrawer(string drawerName)
		{
			drawerStickySettings.DrawerName = drawerName;
			drawerStickySettings.TabName = base.SelectedTabName;
			return drawerStickySettings;
		}
		#endregion


		#region IXPanderContent Members

		/// <summary>
		/// The expander may size this content anywhere from 0 to 10000 pixels.
		/// </summary>
		public int MaxHeight
		{
			get { return 10000; }
		}

		public int MinHeight
		{
			get { return 0; }
		}

        /// <summary>
        /// Delegates are immutable, so the add builds a new combined delegate from a snapshot of
        /// the field. CompareExchange stores it only if the field still holds that snapshot; if
        /// another thread changed it first, the returned value becomes the new snapshot and the
        /// loop retries. This keeps concurrent subscriptions from being lost without a lock.
        /// </summary>
        public event ResizeRequestEventHandler ResizeRequest
        {
            add
            {
                ResizeRequestEventHandler originalDelegates = this.resizeRequest;
                ResizeRequestEventHandler comparandDelegates;

                do
                {
                    comparandDelegates = originalDelegates;
                    ResizeRequestEventHandler newDelegates = (ResizeRequestEventHandler)Delegate.Combine(comparandDelegates, value);
                    originalDelegates = System.Threading.Interlocked.CompareExchange<ResizeRequestEventHandler>(ref this.resizeRequest, newDelegates, comparandDelegates);
                } while (originalDelegates != comparandDelegates);
            }
            // Same retry loop with Delegate.Remove; removing a handler that was never added leaves
            // the list as it was.
            remove
            {
                ResizeRequestEventHandler originalDelegates = this.resizeRequest;
                ResizeRequestEventHandler comparandDelegates;

                do
                {
                    comparandDelegates = originalDelegates;
                    ResizeRequestEventHandler newDelegates = (ResizeRequestEventHandler)Delegate.Remove(comparandDelegates, value);
                    originalDelegates = System.Threading.Interlocked.CompareExchange<ResizeRequestEventHandler>(ref this.resizeRequest, newDelegates, comparandDelegates);
                } while (originalDelegates != comparandDelegates);
            }
        }

        /// <summary>
        /// Same compare-exchange add and remove pattern as ResizeRequest, applied to the caption
        /// event.
        /// </summary>
        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest
        {
            add
            {
                XpanderCaptionRequestEventHandler originalDelegates = this.captionRequest;
                XpanderCaptionRequestEventHandler comparandDelegates;

                do
                {
                    comparandDelegates = originalDelegates;
                    XpanderCaptionRequestEventHandler newDelegates = (XpanderCaptionRequestEventHandler)Delegate.Combine(comparandDelegates, value);
                    originalDelegates = System.Threading.Interlocked.CompareExchange<XpanderCaptionRequestEventHandler>(ref this.captionRequest, newDelegates, comparandDelegates);
                } while (originalDelegates != comparandDelegates);
            }
            remove
            {
                XpanderCaptionRequestEventHandler originalDelegates = this.captionRequest;
                XpanderCaptionRequestEventHandler comparandDelegates;

                do
                {
                    comparandDelegates = originalDelegates;
                    XpanderCaptionRequestEventHandler newDelegates = (XpanderCaptionRequestEventHandler)Delegate.Remove(comparandDelegates, value);
                    originalDelegates = System.Threading.Interlocked.CompareExchange<XpanderCaptionRequestEventHandler>(ref this.captionRequest, newDelegates, comparandDelegates);
                } while (originalDelegates != comparandDelegates);
            }
        }

        /// <summary>
        /// Reports that neither a main nor a sub caption is wanted, with empty strings. It is
        /// virtual, so a derived view can supply captions.
        /// </summary>
        public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
		{
			mainCaptionRequested = false;
			mainCaption = "";
			subCaptionRequested = false;
			subCaption = "";
		}
		#endregion
		public void setEnableEmbeddedWordTabPage(bool embeddedIsChecked)
		{
			// The page is found by its localized caption, so this lookup must use the same
			// resource string that Initialize passed to AddTabPage.
			this.tabController.TabPages[LR.GetString("LR_CONFIGURATION_OPTIONS")].Enabled = embeddedIsChecked;
		}

	}

	/// <summary>
	/// Used to set the grid columns during initial build.
	/// </summary>
	public class DataGridColumn
	{
		public string DataField;
		public float WidthPercentage;
		public string Caption;
		public Type Type;
		public object DefaultValue;
		public bool AllowEditing;
		public bool Visible;
		public bool Serialize;
		public bool PrimaryKey;
		public TextAlignEnum Alignment;
		public string EditMask;

		/// <summary>
		/// DataField is the key that ties a description to both the DataTable column and the grid
		/// column of the same name.
		/// </summary>
		public DataGridColumn(string dataField, float widthPercentage, string caption, Type type, object defaultValue,
			bool allowEditing, bool visible, bool serialize, bool primaryKey, TextAlignEnum alignment, string editMask)
		{
			this.DataField = dataField;
			this.WidthPercentage = widthPercentage;
			this.Caption = caption;
			this.Type = type;
			this.DefaultValue = defaultValue;
			this.AllowEditing = allowEditing;
			this.Visible = visible;
			this.Serialize = serialize;
			this.PrimaryKey = primaryKey;
			this.Alignment = alignment;
			this.EditMask = editMask;
		}
	}

	/// <summary>
	/// Used to deal simply with the LRMappings.
	/// </summary>
	public class LRMappingsHelper
	{
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(LRMappingsHelper));

		public const string DG_KEY_CONSTANT_NAME		= "ConstantName";
		public const string DG_KEY_ORIGINAL				= "Original";
		public const string DG_KEY_RETURN				= "Return";
		public const string DG_KEY_MAPPING				= "Mapping";

		public const string DG_DATASET_NAME				= "LRMappings";
		public const string DG_TABLE_NAME				= "LRMapping";

		/// <summary>
		/// The DataMember is the table name used by BuildDataSet, so the DataSet is expected to
		/// come from it. Grid columns are created by the binding, which is why they are configured
		/// after DataSource is set; each DataField must name a bound column.
		/// </summary>
		public static void BuildDataGrid(DataSet dataSet, C1FlexGrid dataGrid, DataGridColumn[] dataGridColumns)
		{
			dataGrid.DataSource = dataSet;
			dataGrid.DataMember = DG_TABLE_NAME;
			
			foreach (DataGridColumn col in dataGridColumns)
			{
				dataGrid.Cols[col.DataField].Caption		= col.Caption;
				dataGrid.Cols[col.DataField].AllowEditing	= col.AllowEditing;
				dataGrid.Cols[col.DataField].Visible		= col.Visible;
				dataGrid.Cols[col.DataField].TextAlign		= col.Alignment;
				dataGrid.Cols[col.DataField].EditMask 		= col.EditMask;
			}
		}

		/// <summary>
		/// Columns are added in array order with their type and default value. A column with
		/// Serialize false is mapped as Hidden, so the DataSet leaves it out when writing XML. Each
		/// PrimaryKey column replaces the previous key, so the last one flagged is the only key.
		/// </summary>
		public static void BuildDataSet(out DataSet dataSet, out DataTable dataTable, DataGridColumn[] dataGridColumns)
		{
			dataSet = new DataSet(DG_DATASET_NAME);
			dataTable = new DataTable(DG_TABLE_NAME);
			dataSet.Tables.Add(dataTable);
			dataTable.Columns.Clear();

			foreach (DataGridColumn col in dataGridColumns)
			{
				DataColumn dataColumn = dataTable.Columns.Add(col.DataField, col.Type);
				dataColumn.DefaultValue = col.DefaultValue;
				if (!col.Serialize)
				{
					dataColumn.ColumnMapping = MappingType.Hidden;
				}
				if (col.PrimaryKey)
				{
					DataColumn[] dataColumns = new DataColumn[1] { dataColumn };
					dataTable.PrimaryKey = dataColumns;
				}
			}
		}

		/// <summary>
		/// Row 0 is the only fixed row and is used as the header; there are no fixed columns.
		/// Removing MultiCheck from EditOptions stops one checkbox edit from applying to every
		/// selected row.
		/// </summary>
		public static void SetupDataGrid(C1FlexGrid dataGrid)
		{
			dataGrid.ScrollBars = ScrollBars.Vertical;
			dataGrid.ExtendLastCol = true;
			dataGrid.AllowDragging = AllowDraggingEnum.None;
			dataGrid.AllowResizing = AllowResizingEnum.None;
			dataGrid.AllowSorting = AllowSortingEnum.SingleColumn;
			dataGrid.AllowAddNew = false;
			dataGrid.AllowDelete = false;
			dataGrid.AutoSearch = AutoSearchEnum.FromTop;
			dataGrid.Styles.Normal.Trimming = System.Drawing.StringTrimming.EllipsisCharacter;
			dataGrid.FocusRect = FocusRectEnum.None;
			dataGrid.SelectionMode = SelectionModeEnum.ListBox;
			dataGrid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
			// Making the header a fixed row keeps it out of sorting.
			dataGrid.Rows.Fixed = 1; // disables sorting of header row
			dataGrid.Cols.Fixed = 0;
			dataGrid.EditOptions -= EditFlags.MultiCheck;

			dataGrid.Styles["EmptyArea"].BackColor = GuiColors.ConfigAreaBackground;
			dataGrid.Styles["Normal"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
			dataGrid.Styles["Normal"].BackColor = GuiColors.ConfigAreaBackground;
			dataGrid.Styles["Normal"].Border.Color = GuiColors.ConfigAreaGridLinesFaint;
			dataGrid.Styles["Normal"].WordWrap = true;
			dataGrid.Styles["Highlight"].ForeColor = GuiColors.GridForeColor;
			dataGrid.Styles["Highlight"].BackColor = GuiColors.ButtonLightLineColor;
			dataGrid.Styles["Editor"].BackColor = GuiColors.TextareaBackgroundEditingActive;
			dataGrid.Styles["Editor"].ForeColor = GuiColors.ConfigAreaHighlightTextColor;
			dataGrid.Styles["Fixed"].BackColor = GuiColors.ConfigAreaUserControlBackColor;
			dataGrid.Styles["Fixed"].ForeColor = GuiColors.ConfigAreaRegularTextColor;
			dataGrid.Styles["Fixed"].WordWrap = true;
		}

		/// <summary>
		/// Get the reserved words, tokens, from the given string starting with "&lt;%" and ending with "&gt;".
		/// </summary>
		/// <param name="source">ex: "if (&lt;%0x%&gt; &amp;&amp; ( &lt;%0y%&gt; || &lt;%0z%&gt; ) )"</param>
		/// <returns>ex: {"&lt;%0x%&gt;", "&lt;%0y%&gt;", "&lt;%0z%&gt;" }</returns>
		public static ArrayList GetTokens(string source)
		{
			ArrayList tokens = new ArrayList();

			int end = -1;
			int start = 0;
			int searchStart = 0;
			bool foundSomething = false;

			// Each pass looks for the next "<%" from searchStart. For "a <%x%> b", start is 2 and
			// the first '>' is at 6, giving length 5, token "<%x%>" and searchStart 7. The next
			// pass finds nothing and the loop ends.
			do
			{
				foundSomething = false;
				// An empty source skips the search entirely and returns an empty list. Tokens are
				// kept in order of appearance, including duplicates.
				if (source.Length > start)
				{
					start = source.IndexOf("<%", searchStart);
					if (start > -1)
					{
						foundSomething = true;
						// The end is the first '>' after the start, not "%>": "<%a>b%>" yields
						// "<%a>".
						end = source.IndexOf(">", start);
						int length = end - start + 1;

						// With no '>' left, only the two characters "<%" are taken as the token,
						// and the search resumes after them.
						if (end < 0)
						{
							// no end found;
							length = 2;
						}

						if (start > -1)
						{
							string newToken = source.Substring(start, length);
							log.Debug("GetTokens(string): Adding. newToken=" + newToken);
							tokens.Add(newToken);
						}

						searchStart = start + length;
					}
				}
			} while (foundSomething);

			return tokens;
		}
		/// <summary>
		/// Equal counts plus every item of the first list found in the second gives true.
		/// Duplicates are not matched one to one: {"a","a","b"} and {"a","b","b"} count as the
		/// same.
		/// </summary>
		public static bool ArrayItemsSame(ArrayList compare1, ArrayList compare2)
		{
			bool response = true;

			if (compare1.Count == compare2.Count)
			{
                // Each item is cast to String, so a list holding non-string items throws
                // InvalidCastException here.
                foreach (String token in compare1)
                {
                    if (!compare2.Contains(token))
                    {
                        response = false;
                        break;
                    }
                }
            }
			else
			{
				log.Debug("ArrayItemsSame(ArrayList, ArrayList): Different Counts.");
				response = false;
			}

			return response;
		}
	}
}
