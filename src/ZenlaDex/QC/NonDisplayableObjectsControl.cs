/*
 * Shows a list of non-displayable objects in a two-column, single-select worklist placed below a
 * warning label, and collects their object references by lucky charm marker. A caller sets
 * NonDisplayableObjects and CurrentMarker, then calls Initialize, which turns each element into a
 * worklist item and loads the items. Each time the user selects a row, the current marker is
 * applied to that row. GetObjects then returns the ObjectRef of every row whose LuckyCharm
 * attribute matches a given value. The Layout handler stacks the label above the panel that hosts
 * the grid.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Keywords;
using ZenlaDex.DataGrid;
using ZenlaDex.WorkList;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.QC{
    /// <summary>
    /// Adds nothing to WorkListContentController; the control's worklist is created as this type.
    /// </summary>
    public class NonDisplayableObjectsWorkList : WorkListContentController {
		public NonDisplayableObjectsWorkList() {
		}
	}
    
    /// <summary>
    /// The constructor builds the label, panel and worklist, but no rows appear until Initialize
    /// runs with NonDisplayableObjects set.
    /// </summary>
    public class NonDisplayableObjectsControl : BaseQCControl{
	    #region Resources
        private readonly Label warningLabel;
        private readonly NonDisplayableObjectsWorkList worklist;
        private readonly Panel worklistPanel;
        #endregion
        #region Private Fields
        /// <summary>
        /// Must be non-null before Initialize, because its foreach would otherwise throw a
        /// NullReferenceException.
        /// </summary>
        private NonDisplayableObjectElement[] nonDisplayableObjects;
        /// <summary>
        /// The marker value stamped on each row the user selects; it defaults to 0.
        /// </summary>
        private int currentMarker = 0;
        #endregion
        #region Public Properties
        public NonDisplayableObjectElement[] NonDisplayableObjects {
            get { return nonDisplayableObjects; }
            set { nonDisplayableObjects = value; }
        }

        public int CurrentMarker {
            get { return currentMarker; }
            set { currentMarker = value; }
        }
        #endregion
        
        #region Constructor
        public NonDisplayableObjectsControl(){
            // Create the warning label.
            warningLabel = new Label();
            warningLabel.Text = LR.GetString("LR_NONDISPLAYABLE_OBJECTS_DESCRIPTION");
            warningLabel.ForeColor = ZenlaDex.Framework.GuiColors.QcSearchLabelForeColor;
            Controls.Add(warningLabel);

            // Create the worklist.  Start by creating worklist columns.
            WorkListDataColumn titleColumn = new WorkListDataColumn();
            titleColumn.Caption = LR.GetString("LR_TITLE");
            // Mapping names the item attribute shown in this column, and it matches the UidTitle
            // key that Initialize sets on each item.
            titleColumn.Mapping = "UidTitle";
            titleColumn.Ordinal = 0;
            WorkListDataColumn sopClassUidColumn = new WorkListDataColumn();
            sopClassUidColumn.Caption = LR.GetString("LR_SOP_CLASS_UID");
            sopClassUidColumn.Mapping = "SopClassUid";
            sopClassUidColumn.Ordinal = 1;
            ArrayList columnList = new ArrayList();
            columnList.Add(titleColumn);
            columnList.Add(sopClassUidColumn);
            // Create a hostable panel for the worklist.
            worklistPanel = new Panel();
            worklistPanel.Font = GuiFonts.NormalRegular(this);
            Controls.Add(worklistPanel);
            // Assemble worklist definition.
            WorkListMetaData metaData = new WorkListMetaData();
            metaData.WorkListName = "NonDisplayableObjects";
            metaData.WorkListType = ZenlaDex.Clinical.Data.WorkListTypes.RESULT_WORKLIST ;
            metaData.ListRef = 0L;
            metaData.WorkListCaption = "";
            metaData.ActiveSort = false;
            metaData.WorkListColumns = columnList;
            // Assemble the worklist.
            worklist = new NonDisplayableObjectsWorkList();
            worklist.AllowColumnResize = true;
            // User sorting is off in the grid, so rows show in the order Initialize adds them.
            worklist.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            // The grid is hosted inside worklistPanel, which the Layout handler positions and
            // sizes.
            worklist.ComponentContainer = worklistPanel;
            worklist.DisableSelect = false;
            worklist.ShowContextMenu = false;
            // Only one row can be selected at a time, so each selection change marks a single row.
            worklist.SingleSelect = true;
            worklist.AllowColumnCustomize = false;
            worklist.PerformSort = false;
            worklist.WorkListControllerType = WorkListControllerTypes.DEFAULT_WORKLIST_CONTROLLER;
            worklist.WorkListDefinition = metaData;
            // On every selection change, worklist_itemChangedEvent stamps currentMarker on the
            // newly selected row.
            worklist.itemChangedEvent += new WorkListContentController.ItemChangedEvent(worklist_itemChangedEvent);
            Layout += new LayoutEventHandler(NonDisplayableObjects_Layout);
        }
        #endregion
        #region BaseQCControl Overrides
        /// <summary>
        /// Turns on charm display, initializes the worklist, then replaces its contents with one
        /// item per element. It always returns true.
        /// </summary>
        public override bool Initialize() {
            worklist.ShowLuckyCharms = true;
            worklist.Initialize();
            // Add each object.
            List<IWorkListItem> itemList = new List<IWorkListItem>();
            foreach (NonDisplayableObjectElement obj in nonDisplayableObjects) {
                NonDisplayableObject worklistItem = new NonDisplayableObject();
                // The keys SopClassUid and UidTitle match the column Mappings. ObjectRef is not
                // shown in any column, but GetObjects reads it back.
                worklistItem.Attributes.Add("SopClassUid", obj.SopClassUid);
                worklistItem.Attributes.Add("UidTitle", obj.UidTitle);
	            worklistItem.Attributes.Add("ObjectRef", obj.ObjectRef);
                itemList.Add(worklistItem);
            }
            worklist.SetWorkListManually(itemList);
            return true;
        }

        /// <summary>
        /// Shutdown is passed on to the worklist only.
        /// </summary>
        public override void ShutDown() {
            worklist.ShutDown();
        }
        #endregion
        #region Private Event Handlers
        /// <summary>
        /// The label is two text lines high, and the panel fills the rest of the client area below
        /// a 5-pixel gap.
        /// </summary>
        private void NonDisplayableObjects_Layout(object sender, LayoutEventArgs e) {
            SuspendLayout();
            // The warning label.
            warningLabel.Location = new Point(0, 0);
            warningLabel.Width = ClientSize.Width;
            using (Graphics graphics = CreateGraphics())
            {
                // Doubles the measured height of one line in the control's font, so the label has
                // room for two lines; a 15-pixel line gives 30.
                warningLabel.Height = Convert.ToInt32(graphics.MeasureString("Aq", this.Font).Height * 2);
            }
            // The worklist panel.
            worklistPanel.Location = new Point(0, warningLabel.Bottom + 5); 
            worklistPanel.Width = ClientSize.Width;
            // With a client height of 400 and a label bottom of 30, the panel top is 35 and its
            // height is 365.
            worklistPanel.Height = ClientSize.Height - worklistPanel.Top; 
            // Cleanup.
            ResumeLayout();
        }

        /// <summary>
		/// Apply lucky charm to the row of the appropriate object when a worklist item is seltected.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="newItem">Item that was selected.</param>
        private void worklist_itemChangedEvent(object sender, IWorkListItem newItem) {
            // The charm applied is whatever CurrentMarker holds at the moment of selection, so
            // callers set it before the user clicks.
            worklist.ApplyLuckyCharmToSelectedRow(currentMarker);
        }

        /// <summary>
        /// Scans every row currently in the worklist and returns the ObjectRef of each row whose
        /// LuckyCharm equals luckyCharm. If no row matches, it returns an empty array.
        /// </summary>
        public long[] GetObjects(int luckyCharm){
            List<long> matches = new List<long>();
            var currentList = worklist.GetCurrentDataItems();
            foreach (NonDisplayableObject worklistItem in currentList) {
                   // Rows whose LuckyCharm value is null are skipped before the cast to int.
                   if ((worklistItem.Attributes["LuckyCharm"] != null) && 
                     (luckyCharm == (int)worklistItem.Attributes["LuckyCharm"])) {
                     // The cast succeeds only if the stored ObjectRef is a boxed long.
                     matches.Add((long) worklistItem.Attributes["ObjectRef"]);
                }
            }
            return matches.ToArray();
        }
        #endregion
    }
}
