#region Using declarations

using ZenlaDex.Framework;
using ZenlaDex.Framework.ExceptionHandling;
using ZenlaDex.User.Data;
using log4net;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

#endregion

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// The main class responsible for filling and refreshing the navigator view.
	/// Reads input from the model and updates the model with the current selected
	/// node (tree position) whenever the user clicks on an item.  Works closely
	/// with the model to populate the tree from back-end data.
	/// </summary>
	public class StationConfigNavigatorView
        : BaseNavigatorView
	{
        #region Constructor

        /// <summary>
        /// Builds the context menus, the tree view and the legend.
        /// </summary>
        /// <param name="stationConfigModel"></param>
        public StationConfigNavigatorView(StationConfigNavigatorModel stationConfigModel)
        {
            InitializeComponent();
            // Layout stays suspended until every control below has been created and docked. It is
            // resumed without an immediate layout pass.
            SuspendLayout();

            this.stationConfigModel = stationConfigModel;
            this.Dock = DockStyle.Fill;

            navigatorXPander.MouseUp += new MouseEventHandler(navigatorXPander_MouseUp);

            // navigator context menu
            navigatorContextMenu = new ContextMenu();
            navigatorRefreshMenuItem = new MenuItem(LanguageResources.LR.GetString("LR_REFRESH"));
            navigatorRefreshMenuItem.Click += new EventHandler(navigatorRefreshMenuItem_Click);
            navigatorContextMenu.MenuItems.Add(navigatorRefreshMenuItem);

            // tree view context menu
            treeViewContextMenu = new ContextMenu();
            renameMenuItem = new MenuItem(LanguageResources.LR.GetString("LR_RENAME_STATION"));
            renameMenuItem.Click += new EventHandler(renameMenuItem_Click);
            clearConfigurationMenuItem = new MenuItem(LanguageResources.LR.GetString("LR_CLEAR_CONFIGURATION"));
            clearConfigurationMenuItem.Click += new EventHandler(clearConfigurationMenuItem_Click);
            createContainerMenuItem = new MenuItem(LanguageResources.LR.GetString("LR_ADD_CONTAINER"));
            createContainerMenuItem.Click += new EventHandler(createContainerMenuItem_Click);
            createStationContainerMenuItem = new MenuItem(LanguageResources.LR.GetString("LR_ADD_STATION_CONTAINER"));
            createStationContainerMenuItem.Click += new EventHandler(createStationContainerMenuItem_Click);
            removeContainerMenuItem = new MenuItem(LanguageResources.LR.GetString("LR_DELETE_CONTAINER"));
            removeContainerMenuItem.Click += new EventHandler(removeContainerMenuItem_Click);

            // panel holding the tree and the legend
            mainPanel = new Panel();
            mainPanel.Dock = DockStyle.Fill;

            // the tree view
            treeView = new TreeviewMS();
            treeView.Name = "treeView";
            treeView.Dock = DockStyle.Fill;
            treeView.BackColor = GuiColors.ConfigAreaBackground;
            treeView.Font = GuiFonts.NormalBold(this);
            treeView.ForeColor = GuiColors.ConfigAreaNavigatorTextColor;
            // Setting this to -1 means a selected node shows no separate selected image.
            treeView.SelectedImageIndex = -1;
            treeView.HideSelection = false;
            treeView.BorderStyle = BorderStyle.None;
            treeView.PathSeparator = " / ";
            treeView.ShowRootLines = true;
            treeView.FullRowSelect = true;
            treeView.Scrollable = true;
            // Sorting keeps siblings in alphabetical order regardless of the order in which rows
            // or moved nodes are added.
            treeView.Sorted = true;
            // Multiple nodes can be selected, but only among siblings. ItemDrag relies on this to
            // drag each selected node in turn.
            treeView.SelectionMode = TreeViewSelectionMode.MultiSelectSameLevel;
            treeView.SelectionBackColor = GuiColors.ConfigAreaHighlightTextColor;
            mainPanel.Controls.Add(treeView);

            // Setting AllowDrop can throw, for example when the thread is not single-threaded
            // apartment. Drag and drop then simply stays off instead of the view failing to build.
            try
            {
                treeView.AllowDrop = true;
            }
            catch
            {
            }

            treeView.ItemDrag += new ItemDragEventHandler(treeView_ItemDrag);
            treeView.DragDrop += new DragEventHandler(treeView_DragDrop);
            treeView.DragEnter += new DragEventHandler(treeView_DragEnter);
            treeView.DragOver += new DragEventHandler(treeView_DragOver);
            treeView.MouseUp += new MouseEventHandler(treeView_MouseUp);
            treeView.MouseDown += new MouseEventHandler(treeView_MouseDown);
            // Label editing starts off and is switched on only by the rename and create actions.
            treeView.LabelEdit = false;
            treeView.BeforeLabelEdit += new NodeLabelEditEventHandler(treeView_BeforeLabelEdit);
            treeView.AfterLabelEdit += new NodeLabelEditEventHandler(treeView_AfterLabelEdit);
            treeView.BeforeSelect += new TreeViewCancelEventHandler(treeView_BeforeSelect);

            // the legend below the tree
            navigatorLegend = new NavigatorLegendView();
            navigatorLegend.Width = mainPanel.Width;
            navigatorLegend.Height = 70;
            // The legend is docked last, so it takes the bottom strip and the tree fills the rest.
            navigatorLegend.Dock = DockStyle.Bottom;
            mainPanel.Controls.Add(navigatorLegend);

            // The expander shows the panel holding both the tree and the legend.
            navigatorXPander.ChildControl = mainPanel;

            ResumeLayout(false);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Initializes the view and fills the tree from the model.
        /// </summary>
        /// <returns></returns>
        public override bool Initialize() 
        {
            // If the base class fails to initialise, the tree is not filled and the caller
            // receives false.
            if (!base.Initialize()) 
            {
                log.Error("Initialize(): call to base.Initalize() failed");
                return false;
            }

            smallRegularFont = GuiFonts.SmallRegular(this);
            smallBoldFont = GuiFonts.SmallBold(this);

            // titlebar tag
            navigatorXPander.Caption = LanguageResources.LR.GetString("LR_STATION");

            // populate the tree view
            FillTreeView();

            // expand all of the tree nodes
            treeView.ExpandAll();

            // set the default selected node
            if (treeView.Nodes != null && treeView.Nodes.Count > 0)
            {
                // default the selected node to the root station container
                treeView.SelectedNode = treeView.Nodes[0];
            }

            return true;
        }

        /// <summary>
        /// Set initial tree selected node id.
        /// </summary>
        /// <param name="nodeID"></param>
        /// <returns></returns>
        public NodeItemArgs SelectNode(string nodeID)
        {
            // perform a search on the tree node collection to find the item
            TreeNode newSelection = FindItemByNodeID(treeView.Nodes, nodeID);
            // selectedNodeId is left unchanged when nodeID is not found.
            SetSelectedNodeId(newSelection);

			// The node is added to the multi-select collection so the selection event reaches the
			// user interface.
			if (newSelection != null)
			{
				// select the node, this will fire the event to the user interface to display sections
				treeView.SelectedNodes.Add(newSelection);

				return (NodeItemArgs)newSelection.Tag;

			}

			return null;
        }
	
        /// <summary>
        /// Passes the most prevalent station id for display.
        /// </summary>
        public string SelectedNodeId
        {
            get { return selectedNodeId; }
        }

		/// <summary>
		/// Reverts back to the previous node on the tree after a failed 
		/// task validation on an itme on the page.
		/// </summary>
        public void SelectPreviousNode() 
        {
            if (previousTreeNodeSelected != null)
            {
                log.Debug("SelectPreviousNode(): reverting to previous node selected");
               // Assigning SelectedNode raises BeforeSelect. Listeners therefore hear about the
               // reverted node as a fresh selection.
               treeView.SelectedNode = previousTreeNodeSelected;
            }
            else
            {
                log.Debug("SelectPreviousNode(): previous tree node is null, select the first node");
                // The fallback assumes the tree has at least one root node.
                treeView.SelectedNode = treeView.Nodes[0];
            }

            // update the currently selected node id
            SetSelectedNodeId(treeView.SelectedNode);
        }
	
		/// <summary>
        /// Used by mainUserConfigWrapper to aid with updating tree item
        /// information from a sub section of the app.
		/// </summary>
        /// <param name="nodeID"></param>
        /// <returns></returns>
		public void UpdateNavigatorSection(string nodeID)
		{
            // Null or empty ids are ignored. Created containers carry an empty id until the model
            // assigns one.
            if (nodeID == null || nodeID == "")
            {
                log.Debug("UpdateNavigatorSection(): node id is empty or null, returning immediately");
                return;
            }

            TreeNode updateNode = FindItemByNodeID(treeView.Nodes, nodeID);
            if (updateNode == null)
            {
                log.Error("UpdateNavigatorSection(): tree node is null, returning immediately");
                return;
            }

            NodeItemArgs nodeItemArgs = (NodeItemArgs) updateNode.Tag;
            if (nodeItemArgs == null)
            {
                log.Error("UpdateNavigatorSection(): tree node item info is null, returning immediately");
                return;
            }

            // populate the model
            stationConfigModel.UpdateStationList(nodeID);

			// redraw the tree for the particular node, do not update the tree attributes since a change was made
			FillTreeView(updateNode, true);
        }

		#endregion

        #region Private methods

        /// <summary>
		/// Sets the internal selected node id.
		/// </summary>
		/// <param name="treeNode"></param>
        private void SetSelectedNodeId(TreeNode treeNode)
        {
            if (treeNode == null)
            {
                log.Error("SetSelectedNodeId(): tree node is null, returning immediately");
                return;
            }

            NodeItemArgs nodeItemArgs = (NodeItemArgs)treeNode.Tag;
            if (nodeItemArgs == null)
            {
                log.Error("SetSelectedNodeId(): node item info is null, returning immediately");
                return;
            }

            selectedNodeId = nodeItemArgs.NodeID;
        }

		/// <summary>
        /// Searches through the tree collection to find the specified node id.
		/// </summary>
        /// <param name="nodes"></param>
        /// <param name="nodeID"></param>
		/// <returns></returns>
        private TreeNode FindItemByNodeID(TreeNodeCollection nodes, string nodeID)
		{
            // The check is on the tree view, not on the collection passed in. A null nodes
            // argument would throw in the loop.
            if (treeView == null)
            {
                log.Error("FindItemByNodeID(): tree view is null, returning immediately");
                return null;
            }

            foreach (TreeNode treeNode in nodes)
            {
                NodeItemArgs nodeItemArgs = (NodeItemArgs)treeNode.Tag;
                if (nodeItemArgs != null)
                {
                    // The search is depth-first and returns the first match. Children of a node
                    // whose Tag is null are not searched.
                    if (nodeItemArgs.NodeID == nodeID)
                    {
                        log.Debug("FindItemByNodeID(): item found");
						return treeNode;
                    }
                    else
                    {
                        TreeNode foundTreeNode = FindItemByNodeID(treeNode.Nodes, nodeID);
                        if (foundTreeNode != null)
                        {
                            return foundTreeNode;
                        }
                    }
                }
            }
            return null;
		}

		/// <summary>
		/// Escapes a value for use inside a quoted DataTable filter expression.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		private static string EscapeFilterValue(string value)
		{
			// Single quotes are doubled so the id stays inside the quoted literal of the
			// DataTable.Select filter. For example, O'Neil becomes O''Neil. A null value passes
			// through as null.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		//// Used by mainUserConfigWrapper to aid with drawing the tree from source containers.
		/// </summary>
		/// <param name="treeNode"></param>
        /// <param name="updateTreeAttributes"></param>
		/// <returns></returns>
        private void FillTreeView(TreeNode treeNode, bool updateTreeAttributes)
		{
            StationListData stationListData = stationConfigModel.StationList;
            if (stationListData == null)
            {
                log.Error("FillTreeView(): station list data is null, returning immediately");
                return;
            }

            if (treeNode == null)
            {
                log.Error("FillTreeView(): tree node is null, returning immediately");
                return;
            }

            // Grab from model and create TreeNode tag item
            NodeItemArgs treeNodeItemArgs = (NodeItemArgs) treeNode.Tag;
            if (treeNodeItemArgs == null)
            {
                log.Error("FillTreeView(): tree node item info is null, returning immediately");
                return;
            }

            StringBuilder sb = new StringBuilder();
            if (treeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Station)
            {
                sb.Append("DataSrcName = '");
                sb.Append(EscapeFilterValue(treeNodeItemArgs.NodeID));
                sb.Append("'");
            }
            else
            {
                sb.Append("DataSrcName = '");
                sb.Append(EscapeFilterValue(treeNodeItemArgs.NodeID));
                sb.Append("' or ParentDataSrcName = '");
                sb.Append(EscapeFilterValue(treeNodeItemArgs.NodeID));
                sb.Append("'");
            }

            // get the single item
            string filter = sb.ToString();
            // sort by id
            string sortOrder = "Id ASC";
            log.Debug("FillTreeView(): filter is: '" + filter + "'");
            DataRow[] dataRows = stationListData.StationList.Select(filter, sortOrder);
            if (dataRows == null)
            {
                log.Error("FillTreeView(): filter should at least return one row");
                return;
            }

            // From here on, every exit path must call EndUpdate. Otherwise the tree stays frozen
            // and stops repainting.
            treeView.BeginUpdate();

            // Reference to parent root node and target node.
            // Hast tabale to enable O(1) lookup time on the root key, target node.
            // No need to search a tabale for a key already inserted since 'set' operation not present.
            Hashtable nodeHash = new Hashtable();

            // Insert the target node reference
            nodeHash.Add(treeNodeItemArgs.NodeID, treeNode);

            // clear the tree node
            try
            {
                treeNode.Nodes.Clear();
            }
            catch
            {
                log.Debug("FillTreeView(): attempt to clear tree node failed, returning immediately");
                // EndUpdate is paired with the BeginUpdate above before this early return.
                treeView.EndUpdate();
                return;
            }

            // Rows are visited in Id order. A row can only be attached if its parent is already in
            // nodeHash. The filter returns just the target row and its direct children, so this
            // rebuilds exactly one level under the target. The target's own row finds its id
            // already in nodeHash (seeded above) and only refreshes the target's Tag.
            foreach (DataRow dataRow in dataRows)
            {
                StationListData.StationListRow stationListRow = (StationListData.StationListRow) dataRow;
                NodeItemArgs nodeItemArgs = CreateNodeItemArgs(stationListRow);

                // For target id "A", the filter is "DataSrcName = 'A' or ParentDataSrcName = 'A'".
                // The row for A goes to the else branch, and each child row with parent A lands
                // under treeNode.
                if (!nodeHash.ContainsKey(nodeItemArgs.NodeID))
                {
                    // new node, check if it has a parent
                    TreeNode newTreeNode = new TreeNode(nodeItemArgs.ItemName);
                    newTreeNode.Tag = nodeItemArgs;

                    // Update the nodeHash
                    nodeHash.Add(nodeItemArgs.NodeID, newTreeNode);

                    // If the node is a child node, then add it to the tree
                    if (nodeHash.ContainsKey(nodeItemArgs.ParentNodeID))
                    {
                        // get the parent node and add it to the tree
                        TreeNode parentTreeNode = (TreeNode)nodeHash[nodeItemArgs.ParentNodeID];
                        parentTreeNode.Nodes.Add(newTreeNode);
                    }
                    else
                    {
                        log.Error("FillTreeView(): trying to add child node without a parent");
                    }
				}
                else
                {
                    // check for the update parent
					if (nodeItemArgs.NodeID == treeNodeItemArgs.NodeID)
                    {
                        treeNode.Tag = nodeItemArgs;
                    }
				}
			}

			// populate the station count
            if (updateTreeAttributes)
            {
                log.Debug("FillTreeView(): updating tree attributes");
			    UpdateTreeAttributes(treeNode);
            }

            // expand all nodes
            treeNode.ExpandAll();

			treeView.EndUpdate();
        }

		/// <summary>
		/// Fills the tree view, called from Initialize and from navigatorRefreshMenuItem.
		/// </summary>
		private void FillTreeView() 
        {
            // populate the model
            log.Debug("FillTreeView(): immediately before calling update station list");
            stationConfigModel.UpdateStationList();
            log.Debug("FillTreeView(): immediately after calling update station list");

            StationListData stationListData = stationConfigModel.StationList;
            if (stationListData != null)
            {
                log.Debug("FillTreeView(): station list data received, ready to fill tree");
                // fill the list box
                treeView.Nodes.Clear();
                treeView.BeginUpdate();

                // Reference to parent root node and target node.
                // Hast tabale to enable O(1) lookup time on the root key, target node.
                // No need to search a tabale for a key already inserted since 'set' operation not present.
                Hashtable nodeHash = new Hashtable();

			    // Rows are taken in table order. A node is attached only if its parent row came
			    // earlier, or if its ParentNodeID is null (a root). A child row that precedes its
			    // parent is logged and left out of the tree.
			    foreach (StationListData.StationListRow stationListRow in stationListData.StationList)
			    {			
				    NodeItemArgs nodeItemArgs = CreateNodeItemArgs(stationListRow);

                    // A duplicate DataSrcName keeps the first row seen. Later rows with the same
                    // id are ignored.
                    if (!nodeHash.ContainsKey(nodeItemArgs.NodeID))
                    {
                        // new node, check if it is a root node
					    TreeNode newTreeNode = new TreeNode(nodeItemArgs.ItemName);
					    newTreeNode.Tag = nodeItemArgs;

                        // Update the nodeHash
                        nodeHash.Add(nodeItemArgs.NodeID, newTreeNode);

                        // If the node is the root, then add it to the tree.
					    if (nodeItemArgs.ParentNodeID == null)
					    {
						    treeView.Nodes.Add(newTreeNode);
					    }
                        // If the node is a child node, then add it to the tree
                        else if (nodeHash.ContainsKey(nodeItemArgs.ParentNodeID))
					    {
                            // get the parent node and add it to the tree
                            TreeNode parentTreeNode = (TreeNode)nodeHash[nodeItemArgs.ParentNodeID];
                            parentTreeNode.Nodes.Add(newTreeNode);
					    }
                        else
                        {
                            log.Error("FillTreeView(): trying to add child node without a parent");
                        }
                    }
			    }

                log.Debug("FillTreeView(): fill tree complete");
			    // now that the tree is filled, figure out the total station count
                int numStations = 0;
                // numStations ends up as the sum of the root nodes' counts. Each root's count
                // already includes every station below it.
                UpdateTreeAttributes(treeView.Nodes, ref numStations);

			    treeView.EndUpdate();
                log.Debug("FillTreeView(): finish updating tree");

			    // update the top caption
			    UpdateNavigatorCaption(numStations, 0);
            }
		}

		/// <summary>
		/// Updates the color and count of each treeNode in the collection, recursively.
		/// </summary>
		/// <param name="treeNodeCollection"></param>
        private void UpdateTreeAttributes(TreeNodeCollection treeNodeCollection, ref int numStations)
		{
			foreach (TreeNode treeNode in treeNodeCollection)
			{
				HighlightOneTreeNode(treeNode);
				int localNumStations = 0;
				// The count for this level comes from GetTreeCount, which recurses on its own.
				// Nested levels report into tmpNumStations, which is discarded so stations are not
				// counted twice. For example, a root holding two containers of 3 stations each
				// adds 6, not 12.
				SetCountOneTreeNode(treeNode, ref localNumStations);
                numStations += localNumStations;

                int tmpNumStations = 0; 
				// The recursive call is made only to recolour and relabel the descendants. Its
				// count is thrown away.
				UpdateTreeAttributes(treeNode.Nodes, ref tmpNumStations);
			}
		}

		/// <summary>
		/// Updates the color and count of all treenodes, beginning with treenode.
		/// </summary>
		/// <param name="treeNode"></param>
        private void UpdateTreeAttributes(TreeNode treeNode)
		{
			// numStations is overwritten by each SetCountOneTreeNode call, not accumulated. It is
			// not returned; these calls are made for their label and colour side effects.
			int numStations = 0;

			HighlightOneTreeNode(treeNode);
			SetCountOneTreeNode(treeNode, ref numStations);

			foreach (TreeNode aTreeNode in treeNode.Nodes)
			{
				HighlightOneTreeNode(aTreeNode);
				SetCountOneTreeNode(aTreeNode, ref numStations);

                int tmpNumStations = 0;
                UpdateTreeAttributes(aTreeNode.Nodes, ref tmpNumStations);
			}
		}

		/// <summary>
		/// Set the text color of the tree node.
		/// </summary>
		/// <param name="treeNode"></param>
        private void HighlightOneTreeNode(TreeNode treeNode)
		{
			NodeItemArgs treeNodeItemArgs = (NodeItemArgs) treeNode.Tag;

			// Both container types are drawn bold in the normal colour. Only stations are coloured
			// by their configuration state.
			if (treeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Container)
			{
				treeNode.ForeColor = GuiColors.ConfigAreaNavigatorTextColor;
				treeNode.NodeFont = smallBoldFont;
			}
			else if (treeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.StationContainer)
			{
				treeNode.ForeColor = GuiColors.ConfigAreaNavigatorTextColor;
				treeNode.NodeFont = smallBoldFont;
			}
			else
			{
				// An unconfigured station takes the not-configured colour. A configured station
				// takes the overridden colour only when it overrides its parent.
				if (treeNodeItemArgs.IsItemConfigured)
				{
                    // only mark overridden stations, containers have nothing to override
					if (treeNodeItemArgs.IsConfigOverriden &&
						treeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Station)
					{
						treeNode.ForeColor = GuiColors.ConfigAreaNavigatorConfigOverridenTextColor;
						treeNode.NodeFont = smallRegularFont;
					}
					else
					{
						treeNode.ForeColor = GuiColors.ConfigAreaNavigatorTextColor;
						treeNode.NodeFont = smallRegularFont;
					}
				}
				else
				{
					treeNode.ForeColor = GuiColors.ConfigAreaNavigatorItemNotConfiguredTextColor;
					treeNode.NodeFont = smallRegularFont;
				}
			}
		}

		/// <summary>
		/// Set the text count numbers of the tree node.
		/// </summary>
		/// <param name="treeNode"></param>
		/// <param name="count"></param>
        private void SetCountOneTreeNode(TreeNode treeNode, ref int count)
		{
			// count is assigned, not added to. It holds the number of Station nodes at any depth
			// below treeNode, and treeNode itself is not included.
			count = GetTreeCount(treeNode);
			NodeItemArgs treeNodeItemArgs = (NodeItemArgs) treeNode.Tag;
            if (treeNodeItemArgs == null)
            {
                log.Error(
                    "SetCountOneTreeNode(): node item info can't be null, returning immediately");
                return;
            }

			StringBuilder stringBuilder = new StringBuilder();
			
			// Only station containers show a count. For a default station container with 3
			// stations, the label is "Name [Default]  (3)" (the default text comes from
			// LR_DEFAULT). Containers show "[Name]" and stations show their plain name.
			if (treeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.StationContainer)
			{
				stringBuilder.Append(treeNodeItemArgs.ItemName);
                if (treeNodeItemArgs.IsDefaultStationContainer)
                {
                    stringBuilder.Append(" [");
                    stringBuilder.Append(LanguageResources.LR.GetString("LR_DEFAULT"));
                    stringBuilder.Append("] ");
                }
				stringBuilder.Append(" (");
				stringBuilder.Append(count.ToString());
				stringBuilder.Append(")");
			}
			else if (treeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Container)
			{
				stringBuilder.Append("[");
				stringBuilder.Append(treeNodeItemArgs.ItemName);
				stringBuilder.Append("]");
			}
			else
			{
				stringBuilder.Append(treeNodeItemArgs.ItemName);
			}

			treeNode.Text = stringBuilder.ToString();
		}

		/// <summary>
		/// Recursively add up the count from each particular tree node.
		/// </summary>
		/// <param name="treeNode"></param>
		/// <returns></returns>
		private int GetTreeCount(TreeNode treeNode)
		{
			int numStations = 0;

			foreach (TreeNode aTreeNode in treeNode.Nodes)
			{
				NodeItemArgs treeNodeItemArgs = (NodeItemArgs) aTreeNode.Tag;
				
				// Only Station nodes are counted, at any depth. Containers and station containers
				// contribute only through the stations beneath them. A leaf returns 0.
				if (treeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Station)
				{
					numStations++;
				}
				numStations += GetTreeCount(aTreeNode);
			}

			return numStations;
		}

		/// <summary>
		/// Update the count of all the stations in the caption.
		/// </summary>
		/// <param name="stationCount"></param>
		/// <param name="unknownCount"></param>
		private void UpdateNavigatorCaption(int stationCount, int unknownCount)
		{
			StringBuilder captionLabel = new StringBuilder();
			captionLabel.Append(LanguageResources.LR.GetString("LR_STATIONS"));
			captionLabel.Append(" (");
			captionLabel.Append(stationCount.ToString());
			captionLabel.Append(")");
			navigatorXPander.Caption = captionLabel.ToString();
		}

		/// <summary>
		/// Reads info from the DataSet and puts it in a nodeItemArgs to construct a tree node tag.
		/// </summary>
		/// <param name="stationListItem"></param>
		/// <returns></returns>
		private NodeItemArgs CreateNodeItemArgs(StationListData.StationListRow stationListItem)
		{
			NodeItemArgs nodeItemArgs = new NodeItemArgs();

			if (!stationListItem.IsNameNull())
			{
				nodeItemArgs.ItemName = stationListItem.Name;
			}

			// NodeID is the row's DataSrcName. FillTreeView's filters and FindItemByNodeID both
			// rely on this mapping.
			nodeItemArgs.NodeID = stationListItem.DataSrcName;

            if (!stationListItem.IsIsDefaultStationContainerNull())
            {
                nodeItemArgs.IsDefaultStationContainer = stationListItem.IsDefaultStationContainer;
            }

			if (!stationListItem.IsObjectClassNull())
			{
				nodeItemArgs.NodeItemTypeString = stationListItem.ObjectClass;
			}

			if (!stationListItem.IsParentDataSrcNameNull())
			{
				nodeItemArgs.ParentNodeID = stationListItem.ParentDataSrcName;
			}

			if (!stationListItem.IsIsConfiguredNull()) 
			{
				nodeItemArgs.IsItemConfigured = stationListItem.IsConfigured;
			}

			if (!stationListItem.IsIsParentConfigNull()) 
			{
				// A station counts as overridden when it does not use its parent's configuration.
				// A row with a null IsParentConfig leaves the default of NodeItemArgs in place.
				nodeItemArgs.IsConfigOverriden = !stationListItem.IsParentConfig;
			}

            return nodeItemArgs;
		}
        #endregion
        #region IDisposable implementation

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region IShutDown Members

        public override void ShutDown()
        {
            try
            {
                // cleanup event handlers
                if (navigatorXPander != null)
                {
                    // Handlers are detached before the menu items and tree are disposed, so no
                    // event can reach a half-destroyed view.
                    navigatorXPander.MouseUp -= new MouseEventHandler(navigatorXPander_MouseUp);
                }
                if (navigatorRefreshMenuItem != null)
                {
                    navigatorRefreshMenuItem.Click -= new EventHandler(navigatorRefreshMenuItem_Click);
                }
                if (renameMenuItem != null)
                {
                    renameMenuItem.Click -= new EventHandler(renameMenuItem_Click);
                }
                if (clearConfigurationMenuItem != null)
                {
                    clearConfigurationMenuItem.Click -= new EventHandler(clearConfigurationMenuItem_Click);
                }
                if (createContainerMenuItem != null)
                {
                    createContainerMenuItem.Click -= new EventHandler(createContainerMenuItem_Click);
                }
                if (createStationContainerMenuItem != null)
                {
                    createStationContainerMenuItem.Click -= new EventHandler(createStationContainerMenuItem_Click);
                }
                if (removeContainerMenuItem != null)
                {
                    removeContainerMenuItem.Click -= new EventHandler(removeContainerMenuItem_Click);
                }
                if (treeView != null)
                {
                    treeView.ItemDrag -= new ItemDragEventHandler(treeView_ItemDrag);
                    treeView.DragDrop -= new DragEventHandler(treeView_DragDrop);
                    treeView.DragEnter -= new DragEventHandler(treeView_DragEnter);
                    treeView.DragOver -= new DragEventHandler(treeView_DragOver);
                    treeView.MouseUp -= new MouseEventHandler(treeView_MouseUp);
                    treeView.MouseDown -= new MouseEventHandler(treeView_MouseDown);
                    treeView.BeforeLabelEdit -= new NodeLabelEditEventHandler(treeView_BeforeLabelEdit);
                    treeView.AfterLabelEdit -= new NodeLabelEditEventHandler(treeView_AfterLabelEdit);
                    treeView.BeforeSelect -= new TreeViewCancelEventHandler(treeView_BeforeSelect);
                }

                // cleanup controls
                if (navigatorRefreshMenuItem != null)
                {
                    navigatorRefreshMenuItem.Dispose();
                }
                if (renameMenuItem != null)
                {
                    renameMenuItem.Dispose();
                }
                if (clearConfigurationMenuItem != null)
                {
                    clearConfigurationMenuItem.Dispose();
                }
                if (createContainerMenuItem != null)
                {
                    createContainerMenuItem.Dispose();
                }
                if (createStationContainerMenuItem != null)
                {
                    createStationContainerMenuItem.Dispose();
                }
                if (removeContainerMenuItem != null)
                {
                    removeContainerMenuItem.Dispose();
                }
                if (treeView != null)
                {
                    treeView.Dispose();
                }
                if (navigatorContextMenu != null)
                {
                    navigatorContextMenu.Dispose();
                }
                if (treeViewContextMenu != null)
                {
                    treeViewContextMenu.Dispose();
                }
                if (navigatorLegend != null)
                {
                    // The legend is shut down before it is disposed, so its own cleanup can run
                    // first.
                    navigatorLegend.ShutDown();
                    navigatorLegend.Dispose();
                }

                // destory controls
                navigatorXPander = null;
                navigatorRefreshMenuItem = null;
                renameMenuItem = null;
                clearConfigurationMenuItem = null;
                createContainerMenuItem = null;
                createStationContainerMenuItem = null;
                removeContainerMenuItem = null;
                treeView = null;

                // destroy other vars
                stationConfigModel = null;
                smallRegularFont = null;
                smallBoldFont = null;
                currentTreeNodeSelected = null;
                startDragDropTreeNode = null;
                previousTreeNodeSelected = null;
                navigatorContextMenu = null;
                treeViewContextMenu = null;
                navigatorLegend = null;

                // The base class is shut down last, after this view's members are cleared. Any
                // failure in cleanup goes to the shared shutdown handler instead of escaping.
                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        #endregion

        #region Component designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            // 
            // StationConfigNavigatorView
            // 
            this.Name = "StationConfigNavigatorView";
            this.Size = new System.Drawing.Size(364, 428);

        }

        #endregion

        #region Event handlers
        #region Navigator context menu

        private void navigatorXPander_MouseUp(object sender, MouseEventArgs e)
		{
			// if it's the right mouse button, show the navigator context menu
			if (e.Button == MouseButtons.Right)
			{
				// construct a popup menu
				Point selectedPoint = new Point(e.X, e.Y);
				navigatorContextMenu.Show(this, selectedPoint);
			}
        }

        #endregion

        #region Navigator context menu

		/// <summary>
		/// Calls FillTreeView
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void navigatorRefreshMenuItem_Click(object sender, System.EventArgs e)
		{
			// The cursor is reset only after the model reload, the fill and the reselection have
			// all completed.
			this.Cursor = Cursors.WaitCursor;

			// redraw the tree
			FillTreeView();

			// expand all of the tree nodes
			treeView.ExpandAll();

            log.Debug("navigatorRefreshMenuItem_Click(): the selected node id before refresh is ':" + selectedNodeId + "'");

            // set the selected node to the previous selected node
            TreeNode newSelection = FindItemByNodeID(treeView.Nodes, selectedNodeId);
            if (newSelection != null)
            {
                treeView.SelectedNode = newSelection;
            }

			this.Cursor = Cursors.Default;
		}

        #endregion

		#region Treeview context menu

		/// <summary>
		/// Clears the station record of a given station and recalls the
		/// NodeItemClicked event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void clearConfigurationMenuItem_Click(object sender, System.EventArgs e)
		{
			// clear the active station and all of the devices and services associates to it
            NodeItemArgs nodeItemArgs = (NodeItemArgs) currentTreeNodeSelected.Tag;

            // hold a reference to the current selected node
            TreeNode clearedTreeNode = currentTreeNodeSelected;

            NodeItemEventArgs nodeItemEventArgs = new NodeItemEventArgs(nodeItemArgs);
            if (treeNodeConfigCleared != null)
            {
                log.Debug("clearConfigurationMenuItem_Click(): about to fire the tree node cleared event");
    			treeNodeConfigCleared(this, nodeItemEventArgs);
                // Node colours are reapplied after listeners have handled the clear, so the node
                // reflects the reverted state.
                treeView.AppendNodeColors(clearedTreeNode);
            }
		}

		private void createContainerMenuItem_Click(object sender, System.EventArgs e)
		{
			if (currentTreeNodeSelected == null)
			{
                log.Error(
                    "createContainerMenuItem_Click(): selected tree node is null, cannot continue");
				return;
			}

            NodeItemArgs nodeItemArgs = (NodeItemArgs)currentTreeNodeSelected.Tag;
            if (nodeItemArgs == null)
            {
                log.Error(
                    "createContainerMenuItem_Click(): selected tree node info is null, cannot continue");
                return;
            }

			// add tree node tag with default values
			TreeNode newTreeNode = new TreeNode(LanguageResources.LR.GetString("LR_NEW_CONTAINER"));
			newTreeNode.NodeFont = GuiFonts.SmallRegular(this);
			currentTreeNodeSelected.Nodes.Add(newTreeNode);

			if (!currentTreeNodeSelected.IsExpanded)
			{
				currentTreeNodeSelected.Expand();
			}

			NodeItemArgs newNodeItemArgs = new NodeItemArgs();
			newNodeItemArgs.ItemName = newTreeNode.Text;
			newNodeItemArgs.IsItemConfigured = false;
			newNodeItemArgs.IsConfigOverriden = false;
			// The new node has no id until the model creates it. Its parent is the node the menu
			// was opened on.
			newNodeItemArgs.NodeID = "";
			newNodeItemArgs.NodeItemType = NodeItemArgs.ENodeItemType.Container;
			newNodeItemArgs.ParentNodeID = nodeItemArgs.NodeID;

			// Set the tag info for the new node
			newTreeNode.Tag = newNodeItemArgs;
			// This tells AfterLabelEditHandler to treat the coming edit as a creation, not a
			// rename.
			afterLabelEditAction = EAfterLabelEditActionType.CreateContainer;
			treeView.LabelEdit = true;

			// Edit the new node's name
			newTreeNode.BeginEdit();
		}

		private void createStationContainerMenuItem_Click(object sender, System.EventArgs e)
		{
			if (currentTreeNodeSelected == null)
			{
                log.Error(
                    "createStationContainerMenuItem_Click(): selected tree node is null, cannot continue");
				return;
			}

            NodeItemArgs nodeItemArgs = (NodeItemArgs)currentTreeNodeSelected.Tag;
            if (nodeItemArgs == null)
            {
                log.Error(
                    "createStationContainerMenuItem_Click(): selected tree node info is null, cannot continue");
                return;
            }

			// add tree node tag with default values
			TreeNode newTreeNode = new TreeNode(LanguageResources.LR.GetString("LR_ADD_STATION_CONTAINER"));
			newTreeNode.NodeFont = GuiFonts.SmallRegular(this);
			currentTreeNodeSelected.Nodes.Add(newTreeNode);

			if (!currentTreeNodeSelected.IsExpanded)
			{
				currentTreeNodeSelected.Expand();
			}

			NodeItemArgs newNodeItemArgs = new NodeItemArgs();
			newNodeItemArgs.ItemName = newTreeNode.Text;
			newNodeItemArgs.IsItemConfigured = false;
			newNodeItemArgs.IsConfigOverriden = false;
			newNodeItemArgs.NodeID = "";
			newNodeItemArgs.NodeItemType = NodeItemArgs.ENodeItemType.StationContainer;
			newNodeItemArgs.ParentNodeID = nodeItemArgs.NodeID;

			// Set the tag info for the new node
			newTreeNode.Tag = newNodeItemArgs;
			afterLabelEditAction = EAfterLabelEditActionType.CreateStationContainer;
			treeView.LabelEdit = true;

			// Edit the new node's name
			newTreeNode.BeginEdit();
		}

		private void removeContainerMenuItem_Click(object sender, System.EventArgs e)
		{
			if (currentTreeNodeSelected == null)
			{
				log.Error("removeContainerMenuItem_Click(): current tree node selected is null, returning immediately");
				return;
			}

			NodeItemArgs nodeItemArgs = (NodeItemArgs) currentTreeNodeSelected.Tag;
			if (nodeItemArgs == null)
			{
				log.Error("removeContainerMenuItem_Click(): current tree node info is null, returning immediately");
				return;
			}

			// using a more advanced call wrapper to try multiple times
			ThrowableCallWrapper_Old throwableCallWrapper = new ThrowableCallWrapper_Old();
            throwableCallWrapper.MethodWrapper +=
                new MethodWrapper(this.RemoveContainerToWrap);

            // clear changes to the model before a retry
            throwableCallWrapper.CleanUpBeforeRetry +=
                new CleanUpBeforeRetry(this.stationConfigModel.RejectCurrentChanges);

			// prepare the object args
			object[] args = new object[2];
			// Argument slots for RemoveContainerToWrap: args[0] holds the NodeItemArgs and args[1]
			// receives the removal result.
			args[0] = nodeItemArgs;

			this.Cursor = Cursors.WaitCursor;
			ThrowableCallWrapperResult callWrapperResult = throwableCallWrapper.InvokeMethodWrapper(ref args);
			this.Cursor = Cursors.Default;

            // we need to put special logic to choose the next node to select from the tree
            TreeNode nextTreeNode = null;

            // first see if there's another station that follows this station in the container
            nextTreeNode = currentTreeNodeSelected.NextNode;
            if (nextTreeNode == null)
            {
                // go up a level ... the parent
                nextTreeNode = currentTreeNodeSelected.Parent;

                if (nextTreeNode == null)
                {
                    // scoot all the way up to the root node
                    if (treeView.Nodes.Count > 0)
                    {
                        nextTreeNode = treeView.Nodes[0];
                    }
                    else
                    {
                        log.Error(
                            "removeContainerMenuItem_Click(): could not find root node from the tree");
                    }
                }
            }
            
			if (callWrapperResult == ThrowableCallWrapperResult.Success)
			{
				// args[1] is only read when the wrapper reports success. On any other result it may
				// never have been set.
				bool containerRemoved = (bool)args[1];
				if (containerRemoved)
				{
                    try
                    {
                        log.Debug("removeContainerMenuItem_Click(): about to remove node from the tree");

                        // Remove the tree node from the user interface
                        TreeNode parentTreeNode = currentTreeNodeSelected.Parent;

                        // The node is dropped from the multi-selection first, so SelectedNodes
                        // never holds a node that is no longer in the tree.
                        if (treeView.SelectedNodes.Contains(currentTreeNodeSelected))
                        {
                            treeView.SelectedNodes.Remove(currentTreeNodeSelected);
                        }
                        currentTreeNodeSelected.Remove();

                        if (parentTreeNode != null)
                        {
                            int notUsed = 0;
                            // The parent's label is recomputed so its station count reflects the
                            // removal.
                            SetCountOneTreeNode(parentTreeNode, ref notUsed);
                        }
                    }
                    catch
                    {
                        log.Error("removeContainerMenuItem_Click(): could not remove node from the tree");
                        return;
                    }
				}
			}

            // A new selection is made only when the removal emptied the multi-selection. Otherwise
            // the remaining selected nodes are kept.
            if (treeView.SelectedNodes.Count == 0)
            {
                // Set the new node to be the selected tree node
                treeView.SelectedNode = nextTreeNode;
                treeView.SelectedNodes.Add(nextTreeNode);
            }

			// simulate the tree view fires
            log.Debug("removeContainerMenuItem_Click(): about to mimic the tree node clicked event");

			// The listener is told about the first selected node directly. Setting SelectedNode
			// above is not relied on to raise the event.
			NodeItemArgs nodeItemArgsClicked = (NodeItemArgs) treeView.SelectedNodes[0].Tag;
			if (treeNodeSelected != null)
			{
				treeNodeSelected(this, new NodeItemEventArgs(nodeItemArgsClicked));
			}
		}

        #endregion
        #region Treeview direct event handlers

		/// <summary>
		/// Handles selection change of a treenode if using a mouse click.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_MouseUp(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// shows the context menu for the tree node
                log.Debug("treeView_MouseUp(): right mouse button up");

				// make a tree node the selected node
				Point selectedPoint = new Point(e.X, e.Y);
				TreeNode mSelectedTreeNode = treeView.GetNodeAt(selectedPoint);
                // The node under the pointer becomes the context-menu target even when it is null.
                // The menu handlers check for null.
                currentTreeNodeSelected = mSelectedTreeNode;

				if (mSelectedTreeNode != null)
				{
					NodeItemArgs nodeItemArgs = (NodeItemArgs)mSelectedTreeNode.Tag;

					if (nodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Station)
					{
                        log.Debug("treeView_MouseUp(): about to show context menu for a station");

						// It's a station, allow station-only tasks
						treeViewContextMenu.MenuItems.Clear();
						// The same menu items are shared by all node types, so their text is reset
						// every time the menu is built.
						renameMenuItem.Text = LanguageResources.LR.GetString("LR_RENAME_STATION");
						treeViewContextMenu.MenuItems.Add(renameMenuItem);

						// Revert is offered for a station only when it has its own configuration
						// that overrides the parent's. When there is a parent, the text names it.
						if (nodeItemArgs.IsItemConfigured && nodeItemArgs.IsConfigOverriden)
						{
							TreeNode parentTreeNode = mSelectedTreeNode.Parent;
							if (parentTreeNode != null)
							{
								NodeItemArgs parentTreeNodeItemArgs = (NodeItemArgs) parentTreeNode.Tag;
								clearConfigurationMenuItem.Text = LanguageResources.LR.GetString
									("LR_REVERT_TO_BLAH_CONFIGURATION", "'" + parentTreeNodeItemArgs.ItemName + "'");
							}
							else
							{
								clearConfigurationMenuItem.Text = LanguageResources.LR.GetString("LR_REVERT_TO_PARENT_CONFIGURATION");
							}
							treeViewContextMenu.MenuItems.Add("-");
							treeViewContextMenu.MenuItems.Add(clearConfigurationMenuItem);
						}
						treeViewContextMenu.MenuItems.Add("-");
						removeContainerMenuItem.Text = LanguageResources.LR.GetString("LR_DELETE_STATION");
						treeViewContextMenu.MenuItems.Add(removeContainerMenuItem);
						treeViewContextMenu.Show(this, selectedPoint);
					}
					else if (nodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.StationContainer)
					{
                        log.Debug("treeView_MouseUp(): about to show context menu for a station container");

						// it's a container allow container tasks
						// rename containers
						// create/remove nodes
						treeViewContextMenu.MenuItems.Clear();

						renameMenuItem.Text = LanguageResources.LR.GetString("LR_RENAME_STATION_CONTAINER");
						treeViewContextMenu.MenuItems.Add(renameMenuItem);

						// A station container can be deleted only when it is empty and is not the
						// default one.
						if (mSelectedTreeNode.Nodes.Count == 0 && !nodeItemArgs.IsDefaultStationContainer)
						{
                            log.Debug("treeView_MouseUp(): station container is empty, will allow the user to remove it");
							removeContainerMenuItem.Text = LanguageResources.LR.GetString("LR_DELETE_STATION_CONTAINER");
							treeViewContextMenu.MenuItems.Add(removeContainerMenuItem);
						}

                        if (nodeItemArgs.IsItemConfigured)
                        {
						    clearConfigurationMenuItem.Text = LanguageResources.LR.GetString("LR_REVERT_TO_DEFAULT_CONFIGURATION");
						    treeViewContextMenu.MenuItems.Add("-");
						    treeViewContextMenu.MenuItems.Add(clearConfigurationMenuItem);
                        }
						
						treeViewContextMenu.Show(this, selectedPoint);
					}
					else if (nodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Container)
					{
                        log.Debug("treeView_MouseUp(): about to show context menu for a container");
						treeViewContextMenu.MenuItems.Clear();

						treeViewContextMenu.MenuItems.Add(createContainerMenuItem);
						treeViewContextMenu.MenuItems.Add(createStationContainerMenuItem);

						bool menuSeperatorAdded = false;
						// Only a container that has a parent can be renamed, so the root container
						// keeps its name.
						if (nodeItemArgs.ParentNodeID != null && nodeItemArgs.ParentNodeID != "")
						{
							renameMenuItem.Text = LanguageResources.LR.GetString("LR_RENAME_CONTAINER");
							treeViewContextMenu.MenuItems.Add("-");
							treeViewContextMenu.MenuItems.Add(renameMenuItem);
							menuSeperatorAdded = true;
						}

						// A container can be deleted only when it has no children.
						if (mSelectedTreeNode.Nodes.Count == 0)
						{
                            log.Debug("treeView_MouseUp(): station container is empty, will allow the user to remove it");
							if (!menuSeperatorAdded)
							{
								treeViewContextMenu.MenuItems.Add("-");
							}
							removeContainerMenuItem.Text = LanguageResources.LR.GetString("LR_DELETE_CONTAINER");
							treeViewContextMenu.MenuItems.Add(removeContainerMenuItem);
						}

						treeViewContextMenu.Show(this, selectedPoint);
					}
				}
				else
				{
					// this shouldn't happen the tree will always have the root node, show empty context menu
                    log.Debug("treeView_MouseUp(): a tree node wasn't selected, only allow the" +
                                                    " user to refresh the tree");
					// With no node under the pointer, only the refresh menu is offered.
					navigatorContextMenu.Show(this, selectedPoint);
				}
			}
		}

		/// <summary>
		/// Used to workaround selection changes by a mouse click firing twice.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_MouseDown(object sender, MouseEventArgs e)
		{
			TreeNode tmpNode = treeView.GetNodeAt(e.X, e.Y);
			// The selection only changes when the selected node event was not canceled;
			//  the flag keeps BeforeSelect from handling the same selection again.
			if (tmpNode != null && HandleNodeSelected(tmpNode))
			{
				// The flag must be raised before SelectedNode is assigned. That assignment raises
				// BeforeSelect synchronously, and the flag makes BeforeSelect skip
				// HandleNodeSelected. HandleNodeSelected has already run in the condition above,
				// so treeNodeSelected fires once per click instead of twice. If a listener
				// cancelled, this block is skipped and the selection does not move.
				doingMouseDownNowCruft = true;
					treeView.SelectedNode = tmpNode;
				doingMouseDownNowCruft = false;
			}
		}

		/// <summary>
		/// Changes the selection of a tree node.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// Selections made from treeView_MouseDown were already handled there (Mono's tree selects the
			//  pressed node again on the button's release: it stands only if treeView_MouseDown selected it);
			//  all other selections are handled here and may be canceled.
			if (e.Action == TreeViewAction.ByMouse)
			{
				e.Cancel = e.Node != treeView.SelectedNode;
			}
			else if (!doingMouseDownNowCruft)
			{
				// Selections that do not come from a mouse down (keyboard, code assigning
				// SelectedNode) are vetted here. A listener that sets Cancel on the event
				// arguments stops the tree from moving the selection.
				e.Cancel = !HandleNodeSelected(e.Node);
			}
		}

		/// <summary>
		/// Changes the selection of a node.
		/// </summary>
		/// <param name="nodeSelected"></param>
		/// <returns></returns>
		private bool HandleNodeSelected(TreeNode nodeSelected)
		{
			NodeItemArgs treeNodeItemArgs = (NodeItemArgs) nodeSelected.Tag;
			NodeItemEventArgs nodeItemEventArgs = null;

			// With no treeNodeSelected subscriber, every selection is allowed.
			// previousTreeNodeSelected and selectedNodeId are then left unchanged.
			if (treeNodeSelected != null)
			{
				nodeItemEventArgs = new NodeItemEventArgs(treeNodeItemArgs);
				treeNodeSelected(this, nodeItemEventArgs);
				// The previous node and the selected id only advance when the listener accepted
				// the change. That keeps SelectPreviousNode able to return to the last accepted
				// node.
				if (!nodeItemEventArgs.Cancel)
				{
					previousTreeNodeSelected = nodeSelected;
                    SetSelectedNodeId(nodeSelected);
				}
				return !nodeItemEventArgs.Cancel;
			}
			return true;
		}

        #endregion
        #region Tree context menu

        /// <summary>
        /// Changes the tree node label to an edit box.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void renameMenuItem_Click(object sender, System.EventArgs e)
        {
            if (currentTreeNodeSelected == null) 
            {
                log.Debug("renameMenuItem_Click(): current node selected is null, returning immediately");
                return;
            }
            NodeItemArgs nodeItemArgs = (NodeItemArgs)currentTreeNodeSelected.Tag;
            if (nodeItemArgs == null) 
            {
                log.Debug("renameMenuItem_Click(): current tree node selected info is null, returning immediately");
                return;
            }

		    afterLabelEditAction = EAfterLabelEditActionType.RenameItem;
		
            // set the text to the original text and enter edit mode
            // turn on the label edit property of the tree view
            currentTreeNodeSelected.Text = nodeItemArgs.ItemName;
            treeView.LabelEdit = true;
            currentTreeNodeSelected.BeginEdit();
        }

        #endregion
        #region Treeview drag-n-drop event handlers

        /// <summary>
        /// This method starts the drag and drop.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			List<TreeNode> startDragDropTreeNodeList = new List<TreeNode>();

			// process one tree node at a time that was selected
			for (int i = 0; i <= (treeView.SelectedNodes.Count - 1); i++)
			{
				// Any null node or null tag ends the whole drag. Nodes already dropped stay where
				// they were moved.
				TreeNode tmpTreeNode = treeView.SelectedNodes[i];
				if (tmpTreeNode == null)
				{
					log.Debug("treeView_ItemDrag(): current tree node is null, returning immediately");
					return;
				}

				NodeItemArgs treeNodeItemArgs = (NodeItemArgs)tmpTreeNode.Tag;
				if (treeNodeItemArgs == null)
				{
					log.Debug("treeView_ItemDrag(): current tree node info is null, returning immediately");
					return;
				}

				// Plain containers are never dragged. Only stations and station containers can
				// start a move.
				if (treeNodeItemArgs.NodeItemType != NodeItemArgs.ENodeItemType.Container)
				{
					startDragDropTreeNode = tmpTreeNode;
					log.Debug("treeView_ItemDrag(): setting the starting node being dragged:");
					log.Debug("treeView_ItemDrag(): name is '" + treeNodeItemArgs.ItemName + "'");
					log.Debug("treeView_ItemDrag(): node ID is '" + treeNodeItemArgs.NodeID + "'");
					log.Debug("treeView_ItemDrag(): parent node ID is '" + treeNodeItemArgs.ParentNodeID + "'");

					startDragDropTreeNodeList.Add(tmpTreeNode);
					// DoDragDrop blocks until the drop finishes. Each selected node is therefore
					// dragged and dropped in turn, with startDragDropTreeNode naming the one in
					// flight.
					base.DoDragDrop(treeView.SelectedNodes[i], DragDropEffects.Move);
				}
			}
		}

        /// <summary>
        /// This method completes the drag and drop action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            if (startDragDropTreeNode == null)
            {
                log.Error("treeView_DragDrop(): starting node is null, returning immediately");
                return;
            }

            NodeItemArgs startNodeItemArgs = (NodeItemArgs)startDragDropTreeNode.Tag;
            if (startNodeItemArgs == null)
            {
                log.Error("treeView_DragDrop(): start node info is null, returning immediately");
                return;
            }

            // The drop point arrives in screen coordinates and is converted to tree coordinates
            // before the hit test.
            Point targetPoint = treeView.PointToClient(new Point(e.X, e.Y));
            TreeNode targetTreeNode = treeView.GetNodeAt(targetPoint);
            if (targetTreeNode == null)
            {
                log.Error("treeView_DragDrop(): target node is null, returning immediately");
                return;
            }

            NodeItemArgs targetNodeItemArgs = (NodeItemArgs)targetTreeNode.Tag;
            if (targetNodeItemArgs == null)
            {
                log.Error("treeView_DragDrop(): target node info is null, returning immediately");
                return;
            }

			// These three checks repeat the DragOver rules. A drop is rejected here even if the
			// cursor effect allowed it.
			if (startNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Container &&
				targetNodeItemArgs.NodeItemType != NodeItemArgs.ENodeItemType.Container)
			{
				log.Debug("treeView_DragDrop(): Cannot drop to containers");
				return;				
			}

			if (startNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.StationContainer &&
				targetNodeItemArgs.NodeItemType != NodeItemArgs.ENodeItemType.Container)
			{
				log.Debug("treeView_DragDrop(): station containers can only be dragged to containers");
				return;				
			}

			if (startNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Station &&
				targetNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Container)
			{
				log.Debug("treeView_DragDrop(): station can only be dragged to other station containers");
				return;
			}

			// Determine the new parent node of the being dragged node.
            TreeNode parentTreeNode = null;
            // Dropping onto a station means dropping into that station's parent. Dropping onto any
            // container type means dropping into it.
            if (targetNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Station)
            {
                parentTreeNode = targetTreeNode.Parent;
            }
            else
            {
                parentTreeNode = targetTreeNode;
            }

			// Create a new tree node to be filled.
			TreeNode newTreeNode = new TreeNode();

			if (startDragDropTreeNode != null)
			{
                NodeItemArgs startTreeNodeItemArgs = (NodeItemArgs)startDragDropTreeNode.Tag;
                if (startTreeNodeItemArgs == null)
                {
                    log.Error("treeView_DragDrop(): starting node info is null, returning immediately");
                    return;
                }

				// Need to know old parent node id.
				string oldParentNodeID = startTreeNodeItemArgs.ParentNodeID;

                NodeItemArgs parentNodeItemArgs = (NodeItemArgs)parentTreeNode.Tag;
                if (parentNodeItemArgs == null)
                {
                    log.Error("treeView_DragDrop(): parent node info is null, returning immediately");
                    return;
                }
                // Dropping into the current parent is a no-op, so no move is sent to the model.
                if (startTreeNodeItemArgs.ParentNodeID == parentNodeItemArgs.NodeID)
                {
                    log.Debug("treeView_DragDrop(): dropping to same folder, don't do anything");
                    return;
                }

				// first check for duplication
                if (stationConfigModel.DuplicateItem(startTreeNodeItemArgs.ItemName,
                    startTreeNodeItemArgs.NodeID, parentNodeItemArgs.NodeID))
                {
					log.Error("treeView_DragDrop(): can't drag to this level since name already exists");
					return;
				}

				// temporarily set the target parent to the proposed new parent
				startTreeNodeItemArgs.ParentNodeID = parentNodeItemArgs.NodeID;

                // using a more advanced call wrapper to try multiple times
                ThrowableCallWrapper_Old throwableCallWrapper = new ThrowableCallWrapper_Old();
                throwableCallWrapper.MethodWrapper += new MethodWrapper(this.MoveItemToWrap);
                throwableCallWrapper.CleanUpBeforeRetry += new CleanUpBeforeRetry(this.stationConfigModel.RejectCurrentChanges);

                // prepare the object args
                object[] args = new object[4];
                args[0] = startTreeNodeItemArgs.NodeID;
                args[1] = parentNodeItemArgs.NodeID;

                this.Cursor = Cursors.WaitCursor;
                ThrowableCallWrapperResult callWrapperResult = throwableCallWrapper.InvokeMethodWrapper(ref args);
                this.Cursor = Cursors.Default;

                if (callWrapperResult == ThrowableCallWrapperResult.Success)
                {
					// Get the value of the status.
					bool status = (bool) args[3];

					// NodeID out is the new node id proposed by the UserConfigWrapper.
					// Only use this if the status returned from the item move was successful.
					string newNodeIDOut = (string) args[2];
					if (status)
					{
                        treeView.BeginUpdate();

                        // Clone the dragged treenode and preserve color in the selected state.
                        newTreeNode = (TreeNode)startDragDropTreeNode.Clone();
						// The clone is given the selected-state colours of the original, so the
						// moved node looks the same as before it was moved.
						treeView.CloneSelectedColor(newTreeNode, startDragDropTreeNode);

                        // Preserve the expand / collapsed state of the tree.
                        if (startDragDropTreeNode.IsExpanded)
                        {
                            newTreeNode.Expand();
                        }

                        NodeItemArgs newNodeItemArgs = (NodeItemArgs)newTreeNode.Tag;
                        // The move can assign the item a new id, so the clone carries the id
                        // returned in args[2]. Later lookups by id must find it.
                        newNodeItemArgs.NodeID = newNodeIDOut;

                        try
                        {
                            // Remove the dragged treenode from the parent treenode.
                            startDragDropTreeNode.Remove();
                            // Clearing the start node makes later DragOver and DragDrop events
                            // ignore input until the next ItemDrag sets it again.
                            startDragDropTreeNode = null;

                            // Add the new cloned treenode to the new target parent.
                            parentTreeNode.Nodes.Add(newTreeNode);
                            parentTreeNode.Expand();
                        }
                        catch
                        {
                            // EndUpdate is paired with the BeginUpdate above before returning.
                            treeView.EndUpdate();
                            log.Error("treeView_DragDrop(): unable to move the node in the tree");
                            return;
                        }

						// simulate the node click event so a permission check is done
						NodeItemEventArgs nodeItemEventArgs = null;
						if (treeNodeSelected != null)
						{
							log.Debug("treeView_DragDrop(): about to fire the tree node clicked event");
							nodeItemEventArgs = new NodeItemEventArgs(newNodeItemArgs);
							treeNodeSelected(this, nodeItemEventArgs);
						}

                        // fill the tree view for this item, don't update attributes, we'll do it ourselves
                        FillTreeView(newTreeNode, false);

                        // recursively update item counts and colors
                        int notUsed = 0;
                        UpdateTreeAttributes(treeView.Nodes, ref notUsed);

                        // select the item
                        treeView.SelectedNode = newTreeNode;
                        SetSelectedNodeId(treeView.SelectedNode);

						// Note: HACK HACK HACK!  Don't do this in other places of the code.

						newTreeNode.ForeColor = treeView.BackColor;
                        treeView.EndUpdate();
					}
				}

                // restore the oldparentnodeid of the start treenode
				startTreeNodeItemArgs.ParentNodeID = oldParentNodeID;
			}
		}

        /// <summary>
        /// This method allows the drag effect when entering the tree.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_DragEnter(object sender, DragEventArgs e)
        {
            // Whatever the source allows is accepted on entry. DragOver then narrows it per
            // target.
            e.Effect = e.AllowedEffect;
        }

        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            if (startDragDropTreeNode == null)
            {
                // DragOver keeps firing after a drop cleared the start node, so a null start node
                // here is expected.
                log.Error("treeView_DragOver(): start drag drop tree node is null, returning immediately");
                return;
            }

            NodeItemArgs startTreeNodeItemArgs = (NodeItemArgs)startDragDropTreeNode.Tag;
            if (startTreeNodeItemArgs == null)
            {
                log.Error("treeView_DragOver(): start drag drop tree node info is null, returning immediately");
                return;
            }

            // Compute drop point
            Point targetPoint = treeView.PointToClient(new Point(e.X, e.Y));

            // Retrieve drop node
            TreeNode targetTreeNode = treeView.GetNodeAt(targetPoint);

            // Scroll if there are more nodes below current view
            int y = treeView.Height - targetPoint.Y;
            if (y < treeView.Height / 2 && y > 0)
            {
                if (targetTreeNode != null)
                {
                    // Get next node to ensure we can see all children also
                    TreeNode nextNode = targetTreeNode.NextVisibleNode;
                    if (nextNode != null)
                    {
                        // Ensure we user can see as many children at once as possible
                        nextNode.EnsureVisible();
                    }
                }
            }
            // Scroll of there are more nodes above current view
            else if (y > treeView.Height / 2 && y < treeView.Height)
            {
                if (targetTreeNode != null)
                {
                    if (targetTreeNode.PrevVisibleNode != null)
                    {
                        // Ensure we user can see as many children at once as possible
                        targetTreeNode.PrevVisibleNode.EnsureVisible();
                    }
                }
            }

            NodeItemArgs targetNodeItemArgs = null;
            if (targetTreeNode != null)
            {
                targetNodeItemArgs = (NodeItemArgs)targetTreeNode.Tag;
            }
            
            if (targetNodeItemArgs == null)
            {
                log.Error("treeView_DragOver(): current node item info is null, returning immediately");
                return;
            }

            // if the node being dragged is a station, we can drag it to stations and station containers
            if (startTreeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Station)
            {
                log.Debug("treeView_DragOver(): dragging a station node");
                // Stations may land on stations or station containers, but never directly on a
                // plain container.
                if (targetNodeItemArgs.NodeItemType != NodeItemArgs.ENodeItemType.Container)
                {
                    e.Effect = e.AllowedEffect;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
            // if the node being dragged is a station container, we can only drag it to containers
            else if (startTreeNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.StationContainer)
            {
                log.Debug("treeView_DragOver(): dragging a station container node");
                if (targetNodeItemArgs.NodeItemType == NodeItemArgs.ENodeItemType.Container)
                {
                    e.Effect = e.AllowedEffect;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }
        #endregion

        #region Treeview direct label edit event handlers

        /// <summary>
        /// Accepts or rejects the label editing of tree nodes.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_AfterLabelEdit(object sender,
            NodeLabelEditEventArgs e)
        {
            // LabelEdit ends up true only when the handler asks for a retry. Every other outcome
            // turns label editing off until a menu action enables it again.
            bool allowLabelEdit = false;
            AfterLabelEditHandler(e, ref allowLabelEdit);
            treeView.LabelEdit = allowLabelEdit;
        }

        /// <summary>
        /// This method displays the edit box within the treeview.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_BeforeLabelEdit(object sender,
            NodeLabelEditEventArgs e)
        {
            TreeNode mySelectedTreeNode = e.Node;
            if (mySelectedTreeNode == null)
            {
                log.Error("treeView_BeforeLabelEdit(): current node is null, returning immediately");
                return;
            }

            NodeItemArgs nodeItemArgs = (NodeItemArgs)mySelectedTreeNode.Tag;
            if (nodeItemArgs == null)
            {
                log.Error("treeView_BeforeLabelEdit(): current node info is null, returning immediately");
                return;
            }

		    // Any edit started by the tree (not through renameMenuItem) also begins from the plain
		    // name instead of the decorated label.
		    mySelectedTreeNode.Text = nodeItemArgs.ItemName;
        }
	    #endregion
        #endregion
        #region More private methods

		/// <summary>
		/// Redraws the tree attributes starting at the given node.
		/// </summary>
		/// <param name="treeNode"></param>
		private void UpdateTreeCountForNode(TreeNode treeNode)
		{
			// start the recursive tree item attribute updates
			treeView.BeginUpdate();
			// BeginUpdate and EndUpdate wrap the relabel so the branch repaints once.
			UpdateTreeAttributes(treeNode);
			treeView.EndUpdate();
		}

		/// <summary>
		/// Decides what to do with the text that was entered in on the edit box.
		/// </summary>
		/// <param name="e"></param>
		/// <param name="allowLabelEdit"></param>
		private void AfterLabelEditHandler(NodeLabelEditEventArgs e, ref bool allowLabelEdit)
		{
			// The node that is changed
			TreeNode mySelectedNode = e.Node;
			if (mySelectedNode == null)
			{
				e.CancelEdit = true;
				log.Error("AfterLabelEditHandler(): tree node is null, returning immediately");
				return;
			}

			NodeItemArgs nodeItemArgs = (NodeItemArgs) mySelectedNode.Tag;
            if (nodeItemArgs == null) 
            {
                e.CancelEdit = true;
                log.Error("AfterLabelEditHandler(): node item args is null, returning right away");
                return;
            }

			// keep a copy of the old name
			string nodeOldName = nodeItemArgs.ItemName;

			// save the new label in the node item args
			if (e.Label != null && e.Label != "")
			{
				// ItemName takes the typed label before validation. Every rejection path below
				// restores nodeOldName.
				nodeItemArgs.ItemName = e.Label;
			}

			// attempt to rename the item
			if (this.afterLabelEditAction == EAfterLabelEditActionType.RenameItem)
			{
				// user escaped out of the edit mode
				if (e.Label == null || e.Label == "" || e.Label == nodeOldName)
				{
					log.Debug("AfterLabelEditHandler(): escaped out of rename or trying" +
                                                        " to rename to same name, do nothing");
					UpdateTreeCountForNode(mySelectedNode);
					string revertLabel = mySelectedNode.Text;
					// The edit is cancelled so the tree does not overwrite Text with the raw typed
					// label. Text is then set back to the label that UpdateTreeAttributes just
					// formatted (with its decorations and count).
					e.CancelEdit = true;
					mySelectedNode.Text = revertLabel;
					return;
				}

                // make sure the new name is valid
                if (ConfigAreaHelper.CheckCNStringState(nodeItemArgs.ItemName) != CNStringState.Valid) 
                {
                    nodeItemArgs.ItemName = nodeOldName;
                    GenericDialog.GenericDialogResult retrySelection = GenericDialog.Show(this,
                        LanguageResources.LR.GetString("LR_INVALID_NAME_SPECIFIED_DESCRIPTION"),
                        LanguageResources.LR.GetString("LR_INVALID_DATA"), GenericDialog.GenericDialogButtons.CancelRetryOk,
                        MessageBoxIcon.Error);

                    if (retrySelection == GenericDialog.GenericDialogResult.Retry)
                    {
                        // Retry keeps label editing on and reopens the edit box on the same node, once this
                        // edit has ended (cancelled: the node keeps its label).
                        allowLabelEdit = true;
                        e.CancelEdit = true;
                        BeginInvoke(new MethodInvoker(mySelectedNode.BeginEdit));
                    }
                    else
                    {
                        UpdateTreeCountForNode(mySelectedNode);
                        string revertLabel = mySelectedNode.Text;
                        e.CancelEdit = true;
                        mySelectedNode.Text = revertLabel;
                    }
                    return;
                }

				// first check for duplicate naming before attempting the operation
                if (stationConfigModel.DuplicateItem(nodeItemArgs.ItemName,
                    nodeItemArgs.NodeID, nodeItemArgs.ParentNodeID))
                {
                    nodeItemArgs.ItemName = nodeOldName;
					GenericDialog.GenericDialogResult retrySelection = GenericDialog.Show(this,
						LanguageResources.LR.GetString("LR_DUPLICATE_NAME_SPECIFIED_DESCRIPTION"),
						LanguageResources.LR.GetString("LR_DUPLICATE_SPECIFIED"), GenericDialog.GenericDialogButtons.CancelRetryOk,
						MessageBoxIcon.Error);

					if (retrySelection == GenericDialog.GenericDialogResult.Retry)
					{
						allowLabelEdit = true;
						e.CancelEdit = true;
						BeginInvoke(new MethodInvoker(mySelectedNode.BeginEdit));
					}
					else
					{
						UpdateTreeCountForNode(mySelectedNode);
						string revertLabel = mySelectedNode.Text;
						e.CancelEdit = true;
						mySelectedNode.Text = revertLabel;
					}
					return;
				}

				// using a more advanced call wrapper to try multiple times
				ThrowableCallWrapper_Old throwableCallWrapper = new ThrowableCallWrapper_Old();
                throwableCallWrapper.MethodWrapper += new MethodWrapper(this.RenameItemToWrap);

				// prepare the object args
				object[] args = new object[3];
				args[0] = nodeItemArgs.NodeID;
				args[1] = nodeItemArgs.ItemName;

                this.Cursor = Cursors.WaitCursor;
                ThrowableCallWrapperResult callWrapperResult = throwableCallWrapper.InvokeMethodWrapper(ref args);
                this.Cursor = Cursors.Default;

                if (callWrapperResult == ThrowableCallWrapperResult.Success)
				{
					bool renamed = (bool) args[2];
					if (renamed)
					{
						// Update the labels and color of everything
						// and update the current selected node
						treeView.BeginUpdate();
						UpdateTreeAttributes(mySelectedNode);
						// The tree repaints once after the whole branch has been relabelled.
						treeView.EndUpdate();
						string revertLabel = mySelectedNode.Text;
						// As above, the edit is cancelled after the relabel so the formatted label
						// survives.
						e.CancelEdit = true;
						mySelectedNode.Text = revertLabel;

						// fire an event to the portal app to let them know we've changed something
						NodeItemEventArgs nodeItemEventArgs = new NodeItemEventArgs(nodeItemArgs);
						if (treeNodeItemRenamed != null)
						{
							treeNodeItemRenamed(this, nodeItemEventArgs); 
						}

                        log.Debug("AfterLabelEditHandler(): new label is '" + mySelectedNode.Text + "'");           
						return;
					}
				}

				log.Error("AfterLabelEditHandler(): could not rename tree node item");
				e.CancelEdit = true;
				// Any rename that did not report success leaves the node's stored name as it was.
				nodeItemArgs.ItemName = nodeOldName;
				return;
			}
            else
            {
				// The new node is blank (during renaming) since the label is empty when it creates a node without a label
				if (afterLabelEditAction == EAfterLabelEditActionType.CreateContainer ||
					afterLabelEditAction == EAfterLabelEditActionType.CreateStationContainer)
				{
                    // For a newly created node, giving up removes the placeholder node. Nothing
                    // for it exists in the model yet.
                    if (ConfigAreaHelper.CheckCNStringState(nodeItemArgs.ItemName) != CNStringState.Valid) 
                    {
                        nodeItemArgs.ItemName = nodeOldName;
                        GenericDialog.GenericDialogResult retrySelection = GenericDialog.Show(this,
                            LanguageResources.LR.GetString("LR_INVALID_NAME_SPECIFIED_DESCRIPTION"),
                            LanguageResources.LR.GetString("LR_INVALID_DATA"), GenericDialog.GenericDialogButtons.CancelRetryOk,
                            MessageBoxIcon.Error);
                        
                        if (retrySelection == GenericDialog.GenericDialogResult.Retry)
                        {
                            allowLabelEdit = true;
                            e.CancelEdit = true;
                            BeginInvoke(new MethodInvoker(mySelectedNode.BeginEdit));
                        }
                        else
                        {
					        try 
					        {
						        treeView.Nodes.Remove(mySelectedNode);
					        }
					        catch (Exception ex) 
					        {
						        log.Error("AfterLabelEditHandler(): unable to remove tree node after unsuccessful container creation, exception is:\n" + ex.Message);
					        }
                        }
                        return;
                    }

					// first check for duplicate naming before attempting the operation
					if (stationConfigModel.DuplicateItem(nodeItemArgs.ItemName,
						nodeItemArgs.NodeID, nodeItemArgs.ParentNodeID))
					{
						nodeItemArgs.ItemName = nodeOldName;
						GenericDialog.GenericDialogResult retrySelection = GenericDialog.Show(this,
							LanguageResources.LR.GetString("LR_DUPLICATE_NAME_SPECIFIED_DESCRIPTION"),
							LanguageResources.LR.GetString("LR_DUPLICATE_SPECIFIED"), GenericDialog.GenericDialogButtons.CancelRetryOk,
							MessageBoxIcon.Error);

						if (retrySelection == GenericDialog.GenericDialogResult.Retry)
						{
							allowLabelEdit = true;
							e.CancelEdit = true;
							BeginInvoke(new MethodInvoker(mySelectedNode.BeginEdit));
						}
						else
						{
							try 
							{
								treeView.Nodes.Remove(mySelectedNode);
							}
							catch (Exception ex) 
							{
								log.Error("AfterLabelEditHandler(): unable to remove tree node after unsuccessful container creation, exception is:\n" + ex.Message);
							}
						}
						return;
					}

                    // using a more advanced call wrapper to try multiple times
                    ThrowableCallWrapper_Old throwableCallWrapper = new ThrowableCallWrapper_Old();
                    throwableCallWrapper.MethodWrapper += new MethodWrapper(this.CreateContainerToWrap);
                    throwableCallWrapper.CleanUpBeforeRetry += new CleanUpBeforeRetry(this.stationConfigModel.RejectCurrentChanges);

                    // prepare the object args
                    object[] args = new object[3];
                    args[0] = nodeItemArgs;

                    this.Cursor = Cursors.WaitCursor;
                    ThrowableCallWrapperResult callWrapperResult = throwableCallWrapper.InvokeMethodWrapper(ref args);
                    this.Cursor = Cursors.Default;

                    if (callWrapperResult == ThrowableCallWrapperResult.Success)
					{
						bool containerCreated = (bool) args[2];
						if (containerCreated)
						{
							// Update the labels and color of everything.
							// And update the current selected node.
							// Note: in this case, the first node type must be a container since containers can hold stations
							UpdateTreeAttributes(mySelectedNode);
							// The new container becomes the selection and takes focus, so the user
							// continues from it.
							treeView.SelectedNode = mySelectedNode;
							treeView.Focus();
							string revertLabel = mySelectedNode.Text;
							e.CancelEdit = true;
							mySelectedNode.Text = revertLabel;

							// reset the labelEdit property back to false
							treeView.LabelEdit = false;

							// fire an event to the portal app to let them know we've changed something
							if (treeNodeSelected != null)
							{
								NodeItemEventArgs nodeItemEventArgs = new NodeItemEventArgs(nodeItemArgs);
								// Listeners receive the new node as the selection, even though
								// BeforeSelect may already have reported it.
								treeNodeSelected(this, nodeItemEventArgs);
							}
							return;
						}
					}

                    log.Error("AfterLabelEditHandler(): could not create the new container");
					try 
					{
						// A failed creation removes the placeholder so the tree does not show a
						// container the model does not have.
						treeView.Nodes.Remove(mySelectedNode);
					}
					catch (Exception ex) 
					{
						log.Error("AfterLabelEditHandler(): unable to remove tree node after unsuccessful container creation, exception is:\n" + ex.Message);
					}
					return;
				}
			}
		}

		/// <summary>
		/// This method is wrapped when the user tries to rename a container or station
		/// </summary>
		/// <param name="args"></param>
		private void RenameItemToWrap(ref object[] args)
		{
			// The result of the model call is written back into the args array, because the
			// wrapper can only return data through args.
			bool contContainerCreatedOut = stationConfigModel.RenameItem(
				(string) args[0], (string) args[1]);
			args[2] = contContainerCreatedOut;
		}

		/// <summary>
		/// This method is wrapped when the user tries to add a new container or station
		/// </summary>
		/// <param name="args"></param>
		private void CreateContainerToWrap(ref object[] args)
		{
			bool dupContainer = false;
			bool contContainerCreatedOut = stationConfigModel.CreateContainer(
				(NodeItemArgs) args[0], ref dupContainer);
			// Both results are written back. The caller reads only args[2].
			args[1] = dupContainer;
			args[2] = contContainerCreatedOut;
		}

		/// <summary>
		/// This method is wrapped when the user tries to remove a container or station
		/// </summary>
		/// <param name="args"></param>
		private void RemoveContainerToWrap(ref object[] args)
		{
			bool contContainerRemovedOut = stationConfigModel.RemoveContainer((NodeItemArgs) args[0]);
			args[1] = contContainerRemovedOut;
		}

		/// <summary>
		/// This method is wrapped when the user tries to move a container or station
		/// </summary>
		/// <param name="args"></param>
		private void MoveItemToWrap(ref object[] args)
		{
			string newNodeIDOut = "";
			// newNodeIDOut stays empty unless the model supplies an id. The caller uses args[2]
			// only when args[3] is true.
			bool status = stationConfigModel.MoveItem((string) args[0], (string) args[1], ref newNodeIDOut);
			args[2] = newNodeIDOut;
			args[3] = status;
		}

        #endregion

        #region Member variables

        private static readonly ILog log = LogManager.GetLogger(typeof(StationConfigNavigatorView));

        /// <summary>
		/// The action to perform after a tree node label was edited.
		/// </summary>
		public enum EAfterLabelEditActionType : int
		{
			CreateContainer = 0,
            CreateStationContainer = 1,
			RenameItem = 2
		}

		/// <summary>
		/// Signature of the event fired when a tree node is selected.
		/// </summary>
		public delegate void TreeNodeSelected(object sender, NodeItemEventArgs nodeItemEventArgs);

		/// <summary>
		/// Signature of the event fired when the configuration of a tree node is cleared.
		/// </summary>
		public delegate void TreeNodeConfigCleared(object sender, NodeItemEventArgs nodeItemEventArgs);

		/// <summary>
		/// Signature of the event fired when a tree node item is renamed.
		/// </summary>
		public delegate void TreeNodeItemRenamed(object sender, NodeItemEventArgs nodeItemEventArgs);

		/// <summary>
		/// The top-level object to manipulate data.
		/// </summary>
		private StationConfigNavigatorModel stationConfigModel;

        /// <summary>
		/// For use by navigator in KVM for smaller fonts
		/// </summary>
		private System.Drawing.Font smallRegularFont;

		/// <summary>
		/// For use by navigator in KVM for smaller fonts
		/// </summary>
		private System.Drawing.Font smallBoldFont;

		/// <summary>
		/// A member boolean to avoid cruft, see treeView_MouseDown.
		/// </summary>
		private bool doingMouseDownNowCruft = false;

		/// <summary>
		/// The currently selected node id.
        /// Be very careful to keep this in sync with the selection process.
		/// </summary>
		private string selectedNodeId;

        /// <summary>
        /// Every control starts with this.
        /// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// The tree view itself.
        /// </summary>
        private TreeviewMS treeView;

		/// <summary>
		/// The tree node the context menu was opened on.
		/// </summary>
		private TreeNode currentTreeNodeSelected;

		/// <summary>
		/// Used to evaluate the target of the drag drop action.
		/// Get and set only from within the treeView_ItemDrag method.
		/// </summary>
		private TreeNode startDragDropTreeNode;

		/// <summary>
		/// This private member is used to check the validity of selecting
		/// nodes on the tree and to revert to a previous node.
		/// </summary>
		private TreeNode previousTreeNodeSelected;

		/// <summary>
		/// Context menu to refresh the tree.
		/// </summary>
		private ContextMenu navigatorContextMenu;

		/// <summary>
		/// Context menu to add or delete containers.
		/// </summary>
		private ContextMenu treeViewContextMenu;

		/// <summary>
		/// Context menu to allow tree refresh
		/// </summary>
		private MenuItem navigatorRefreshMenuItem;

		/// <summary>
		/// Context menu to change the name tag of a node if it has a parent.
		/// </summary>
		private MenuItem renameMenuItem;

		/// <summary>
		/// Contextmenu to clear the configuration of all the devices and services 
        /// using a particular station if there is a parent node to set to.
		/// </summary>
		private MenuItem clearConfigurationMenuItem;

		/// <summary>
		/// Contextmenu to create a new container.
		/// </summary>
		private MenuItem createContainerMenuItem;

        /// <summary>
        /// Contextmenu to create a new station container.
        /// </summary>
        private System.Windows.Forms.MenuItem createStationContainerMenuItem;

		/// <summary>
		/// Contextmenu to remove a particular container.
		/// </summary>
		private MenuItem removeContainerMenuItem;

		/// <summary>
		/// A panel that holds the tree but also the legend.
		/// </summary>
		private System.Windows.Forms.Panel mainPanel;

		/// <summary>
		/// A legend that tells the user what the tree items mean.
		/// </summary>
		private NavigatorLegendView navigatorLegend;

		/// <summary>
		/// The action to perform after the current label edit.
		/// </summary>
		private EAfterLabelEditActionType afterLabelEditAction = EAfterLabelEditActionType.RenameItem;

        /// <summary>
		/// An event to indicate the selection has changed in the navigator.
		/// </summary>
		public event TreeNodeSelected treeNodeSelected;


        /// <summary>
		/// An event to indicate the selection has been cleared.
		/// </summary>
		public event TreeNodeConfigCleared treeNodeConfigCleared;

		/// <summary>
		/// An event to indicate an item has been renamed in the navigator.
		/// </summary>
		public event TreeNodeItemRenamed treeNodeItemRenamed;

        #endregion
	}
}
