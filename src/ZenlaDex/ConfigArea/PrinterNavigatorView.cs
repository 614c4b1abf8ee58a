/*
 * Shows installed printers as a tree inside a collapsible navigator panel and reports refresh,
 * selection and removal requests through its events instead of changing data itself.
 * LoadNavigatorData rebuilds the tree from the rows of a PrinterConfigInstalledData, hanging each
 * printer under a fixed root container with ID 99, then walks the tree to set colors, count labels
 * and the panel caption. A right-click on the tree selects the node under the cursor, rebuilds the
 * context menu for that node type and stores the node in currentTreeNodeSelected, which the remove
 * command reads after the user confirms. The cancelMenu flag links the mouse-down handler to
 * AfterSelect so that one right-click raises the selection event once. ShutDown unhooks the
 * handlers and disposes the tree and menus built in the constructor.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.ConfigArea
{
	public class PrinterNavigatorView : BaseNavigatorView
	{
		#region Delegate declaration section

		public delegate void RefreshInstalledPrinterListEvent(object sender);
		public delegate void LoadNavigatorDataDelegate(PrinterConfigInstalledData pcid);
		public delegate void TreeNodeSelected(object sender, PrinterNodeItemArgs printerNodeItemArgs);
		/// <summary>
		/// printerRef carries the NodeID of the node being removed, which for printer nodes is the
		/// row's AeRef.
		/// </summary>
		public delegate void TreeNodeRemoveEvent(object sender, long printerRef);

		#endregion

		#region Event declaration section

		public event RefreshInstalledPrinterListEvent refreshInstalledPrinterListEvent;
		public event TreeNodeRemoveEvent treeNodeRemoveEvent;
		public event TreeNodeSelected treeNodeSelected;

		#endregion

		/// <summary>
		/// Builds the tree and both context menus in code; InitializeComponent only creates the
		/// components container.
		/// </summary>
		public PrinterNavigatorView()
		{
			InitializeComponent();

			SuspendLayout();
			Dock = System.Windows.Forms.DockStyle.Fill;

			//add event handlers
			this.navigatorXPander.MouseUp += new System.Windows.Forms.MouseEventHandler(this.navigatorXPander_MouseUp);

			//menu items for NavigatorContextMenu, used for the entire folder
			//right click menu.  Only contains the refresh menu item
			navigatorContextMenu = new ContextMenu();
			navigatorRefreshMenuItem = new MenuItem(LR.GetString("LR_REFRESH"));
			navigatorRefreshMenuItem.Click +=
				new EventHandler(this.navigatorRefreshMenuItem_Click);
			navigatorContextMenu.MenuItems.Add(navigatorRefreshMenuItem);

			//menu items for tree item removal
			treeViewContextMenu = new ContextMenu();
			// This item is not added to any menu here; treeView_MouseDown inserts it only when a
			// printer node is right-clicked.
			removeContainerMenuItem = new MenuItem(LR.GetString("LR_REMOVE_PRINTER"));
			removeContainerMenuItem.Click +=
				new EventHandler(this.removePrinterItem_Click);

			treeView = new TreeView();
			treeView.Name = "treeView";
			treeView.Dock =
				System.Windows.Forms.DockStyle.Fill;
			treeView.BackColor = GuiColors.ConfigAreaBackground;
			treeView.Font = GuiFonts.SmallRegular(this);
			treeView.ForeColor = GuiColors.ConfigAreaNavigatorTextColor;
			treeView.SelectedImageIndex = -1;
			treeView.HideSelection = false;
			treeView.BorderStyle = BorderStyle.None;
			treeView.PathSeparator = " / ";
			treeView.ShowLines = true;
			treeView.FullRowSelect = true;
			treeView.Scrollable = true;
			treeView.AfterSelect += new TreeViewEventHandler(treeView_AfterSelect);
			try 	// catch error on systems where this isn't supported
			{
				treeView.AllowDrop = false;
			}
			catch {}
			treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(treeView_MouseDown);
			treeView.LabelEdit = false;
			// The tree becomes the panel's content.
			navigatorXPander.ChildControl = treeView;

			this.ResumeLayout(false);
		}

		/// <summary>
		/// The caption set here has no count yet; UpdateNavigatorCaption adds one after each data
		/// load.
		/// </summary>
		public override bool Initialize()
		{
			if(base.Initialize()==false) {
				log.Error("Initialize(): call to base.Initalize() failed");
				return false;
			}
			navigatorXPander.Caption = LR.GetString("LR_PRINTERS");
			return true;
		}


		/// <summary>
		/// Moves the UI selection to the node whose NodeID matches, and quietly returns when no
		/// node or no node data is found.
		/// </summary>
		public void UpdateNavigatorSelection(long nodeID)
		{
			// -1 asks listeners to reload the list and then continues to the lookup like any other
			// ID; 0 means nothing to select.
			if (nodeID == -1)
			{
				if (refreshInstalledPrinterListEvent != null)
				{
					refreshInstalledPrinterListEvent(this);
				}
			}
			else if (nodeID == 0)
			{
				log.Debug("UpdateNavigatorSection(): nodeID is empty or null, returning immediately");
				return;
			}
					   
			TreeNode treeNode;
			treeNode = FindItemByNodeID(treeView.Nodes, nodeID);

			if (treeNode == null)
			{
				log.Error("UpdateNavigatorSection(): tree node is null, returning immediately");
				return;
			}
            
			PrinterNodeItemArgs nodeItemInfo = (PrinterNodeItemArgs)treeNode.Tag;

			if (nodeItemInfo == null)
			{
				log.Error("UpdateNavigatorSection(): tree node item info is null, returning immediately");
				return;
			}

			//these 2 lines below is to automatically
			//show users the selected tree node on the UI.
			
			treeView.SelectedNode = treeNode;
			HighlightOneTreeNode(treeNode);
		}



		//recursive, iterate thru all tree nodes in the tree to find nodeID
		private TreeNode FindItemByNodeID(TreeNodeCollection nodes, long nodeID)
		{
			if (treeView == null)
			{
				log.Error("FindItemByNodeID(): tree view is null, returning immediately");
				return null;
			}

			foreach (TreeNode currentNode in nodes)
			{
				PrinterNodeItemArgs currentArgs = (PrinterNodeItemArgs)currentNode.Tag;
				if (currentArgs != null)
				{
					if (currentArgs.NodeID == nodeID)
					{
						log.Debug("FindItemByNodeID(): item found");
						return currentNode;
					}
					else
					{
						TreeNode foundInChildNode = FindItemByNodeID(currentNode.Nodes, nodeID);
						if (foundInChildNode != null)
						{
							return foundInChildNode;
						}
					}
				}
			}
			// nothing found
			return null;
		}


		/// <summary>
		/// Clears and rebuilds the whole tree on each call, so repeated loads never pile up nodes.
		/// </summary>
		public void LoadNavigatorData(PrinterConfigInstalledData printerConfigInstalledData)
		{
			pciData = new PrinterConfigInstalledData();
			pciData = printerConfigInstalledData;

			// A null argument leaves the previous tree and caption on screen.
			if (pciData == null)
			{
				return;
			}

			log.Debug("FillTreeView(): printer list data received, ready to fill tree");

			//clear then rebuild tree view
			treeView.Nodes.Clear();

			// BeginUpdate holds off repainting until EndUpdate, after the labels are final.
			treeView.BeginUpdate();

			PrinterNodeItemArgs rootPrintersNodeItemArgs = new PrinterNodeItemArgs();
			rootPrintersNodeItemArgs.ItemDisplayText = LR.GetString("LR_PRINTERS");
			// Must equal the ParentNodeID given by CreatePrinterNodeItemArgs, otherwise printers
			// would find no parent.
			rootPrintersNodeItemArgs.NodeID = 99;
			rootPrintersNodeItemArgs.ParentNodeID = -1;
			rootPrintersNodeItemArgs.NodeItemType = PrinterNodeItemArgs.ENodeItemType.Container;

			// Maps NodeID to TreeNode for every node added; it serves both to find a parent and to
			// drop repeated IDs.
			Hashtable printerContainers = new Hashtable();

			TreeNode newPrinterListTreeNode = new TreeNode();
			newPrinterListTreeNode.Tag = rootPrintersNodeItemArgs;
			printerContainers.Add(rootPrintersNodeItemArgs.NodeID, newPrinterListTreeNode);

			treeView.Nodes.Add(newPrinterListTreeNode);

			// for all the tree nodes...
			foreach (PrinterConfigInstalledData.InstalledPrinterConfigRow installedPrinterData in pciData.InstalledPrinterConfig.Rows)
			{
				PrinterNodeItemArgs nodeItemArgs = CreatePrinterNodeItemArgs(installedPrinterData);
				// A second row with the same AeRef is dropped, and so is a row whose AeRef is 99,
				// because the root already holds that key.
				if (printerContainers.ContainsKey(nodeItemArgs.NodeID)) continue;  // already added

				// new node
				TreeNode node = new TreeNode();
				node.Tag = nodeItemArgs;
				printerContainers.Add(nodeItemArgs.NodeID, node);
				// CreatePrinterNodeItemArgs sets ParentNodeID to 99 for every row, so rows take
				// the middle branch under the root.
				if (nodeItemArgs.ParentNodeID == -1)
				{
					// add the top-level printer container node
					treeView.Nodes.Add(node);
				}
				else if (printerContainers.ContainsKey(nodeItemArgs.ParentNodeID))
				{
					// get the parent node and add the new node as a child
					TreeNode parentNode = (TreeNode)printerContainers[nodeItemArgs.ParentNodeID];
					parentNode.Nodes.Add(node);
				}
				else
				{
					log.Error("FillTreeView(): trying to add child node without a parent");
				}
			}

			// General housekeeping that must be done over the whole tree
			int numPrinters = 0;
			// numPrinters sums only the counts of top-level nodes; with one root holding 3
			// printers it ends at 3.
			UpdateTreeAttributes(treeView.Nodes, ref numPrinters);
			treeView.EndUpdate();
			
			log.Debug("FillTreeView(): finish updating tree");
			UpdateNavigatorCaption(numPrinters);
			
			// Always expand the root and select it.
			treeView.SelectedNode = newPrinterListTreeNode;
			treeView.ExpandAll();
		}

		/// <summary>
		/// Each node's count already covers all its descendants, so the recursive call gets a
		/// throwaway counter. Adding nested counts would count a printer once per container above
		/// it.
		/// </summary>
		private void UpdateTreeAttributes(TreeNodeCollection treeNodeCollection, ref int numPrinters)
		{
			foreach (TreeNode treeNode in treeNodeCollection)
			{
				//update the color of the text on the tree node
				HighlightOneTreeNode(treeNode);

				//set text including node count in ()
				int nodeCount = 0;
				SetCountOneTreeNode(treeNode, ref nodeCount);

				numPrinters += nodeCount;
				int numPrintersDummy = 0;
				UpdateTreeAttributes(treeNode.Nodes, ref numPrintersDummy);
			}
		}


		/// <summary>
		/// Expects a non-null Tag; printer nodes keep the tree's default text color.
		/// </summary>
		private void HighlightOneTreeNode(TreeNode treeNode)
		{
			PrinterNodeItemArgs treeItemInfo = (PrinterNodeItemArgs)treeNode.Tag;
			if (treeItemInfo.NodeItemType == PrinterNodeItemArgs.ENodeItemType.Container)
			{
				treeNode.ForeColor = ZenlaDex.Framework.GuiColors.ConfigAreaNavigatorTextColor;
			}
		}



		/// <summary>
		/// count is set before the null check, so the caller gets the number even when the label
		/// cannot be built. Containers get "text (n)", printers only their text; a root with 3
		/// printers reads "Printers (3)" under that resource.
		/// </summary>
		private void SetCountOneTreeNode(TreeNode treeNode, ref int count)
		{
			//the following also sets the count to the value of current count 
			count = GetTreeCount(treeNode);

			PrinterNodeItemArgs nodeItemInfo = (PrinterNodeItemArgs)treeNode.Tag;
			if (nodeItemInfo == null)
			{
				log.Error("SetCountOneTreeNode(): node item info can't be null, returning immediately");
				return;
			}

			StringBuilder treeItemString = new StringBuilder();
			treeItemString.Append(nodeItemInfo.ItemDisplayText);
			
			//only appends counts for non printer tree nodes
			if (nodeItemInfo.NodeItemType != PrinterNodeItemArgs.ENodeItemType.Printer)
			{
				treeItemString.Append(" (");
				treeItemString.Append(count.ToString());
				treeItemString.Append(")");
			}
			treeNode.Text = treeItemString.ToString();

		}


		/// <summary>
		/// Counts Printer-type nodes at any depth below treeNode, not treeNode itself; a root with
		/// two printers gives 2. Each child's Tag must be non-null.
		/// </summary>
		private int GetTreeCount(TreeNode treeNode)
		{
			int count = 0;
			foreach (TreeNode childTreeNode in treeNode.Nodes)
			{
				PrinterNodeItemArgs childItemArgs = (PrinterNodeItemArgs)childTreeNode.Tag;
				if (childItemArgs.NodeItemType == PrinterNodeItemArgs.ENodeItemType.Printer)
				{
					count ++;
				}
				count += GetTreeCount(childTreeNode);
			}
			return count;
		}


		private void UpdateNavigatorCaption(int numPrinters)
		{
			StringBuilder tempBuilder = new StringBuilder();
			tempBuilder.Append(LR.GetString("LR_PRINTERS") + " (");
			tempBuilder.Append(numPrinters.ToString());
			tempBuilder.Append(")");
			navigatorXPander.Caption = tempBuilder.ToString();
		}




		/// <summary>
		/// When Alias is empty, ItemDisplayText is left as the new object holds it.
		/// </summary>
		private PrinterNodeItemArgs CreatePrinterNodeItemArgs(PrinterConfigInstalledData.InstalledPrinterConfigRow printerListItem)
		{
			PrinterNodeItemArgs printerNodeItemArgs = new PrinterNodeItemArgs();
			if (printerListItem.Alias != "")
			{
				printerNodeItemArgs.ItemDisplayText = printerListItem.Alias;
			}
			printerNodeItemArgs.NodeID = printerListItem.AeRef;
			printerNodeItemArgs.NodeItemType = PrinterNodeItemArgs.ENodeItemType.Printer;
			printerNodeItemArgs.ParentNodeID = 99;
			return printerNodeItemArgs;
		}

		/// <summary>
		/// Disposes only the components container; the tree and menus are disposed in ShutDown.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public override void ShutDown()
		{
			try
			{
				// Disconnect event handlers
				if (this.navigatorXPander != null) {
					// Removing a freshly made delegate works because delegates compare equal when
					// their target and method match.
					this.navigatorXPander.MouseUp -= new System.Windows.Forms.MouseEventHandler(this.navigatorXPander_MouseUp);
				}
				if (this.navigatorRefreshMenuItem != null) {
					this.navigatorRefreshMenuItem.Click -= new System.EventHandler(this.navigatorRefreshMenuItem_Click);
				}
				if (this.removeContainerMenuItem != null) { 
					this.removeContainerMenuItem.Click -= new System.EventHandler(this.removePrinterItem_Click);
				}

				if (this.treeView != null) { 
					this.treeView.AfterSelect -= new TreeViewEventHandler(this.treeView_AfterSelect);
					this.treeView.MouseDown -= new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
				}

				// Dispose of model owned components
				if (this.treeView != null)	{
					this.treeView.Dispose();
				}
				if (this.navigatorContextMenu != null)	{
					this.navigatorContextMenu.Dispose();
				}
				if (this.treeViewContextMenu != null)	{
					this.treeViewContextMenu.Dispose();
				}
				if (this.navigatorRefreshMenuItem != null)	{
					this.navigatorRefreshMenuItem.Dispose();
				}
				if (this.removeContainerMenuItem != null)	{
					this.removeContainerMenuItem.Dispose();
				}

				// Clear member references
				this.pciData = null;
				this.treeView = null;
				this.currentTreeNodeSelected = null;
				this.navigatorContextMenu = null;
				this.treeViewContextMenu = null;
				this.navigatorRefreshMenuItem = null;
				this.removeContainerMenuItem = null;

				base.ShutDown();
			}
			catch (Exception e)
			{
				// Any failure during teardown goes to the shared handler instead of propagating.
				ConfigAreaHelper.HandleShutDownException(e);
			}
		}



		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Set by treeView_MouseDown when a right-click moves the selection; that handler
			// raises treeNodeSelected itself, so this call is skipped once and the flag is reset.
			if (cancelMenu)
			{
				cancelMenu = false;
				return;
			}

			PrinterNodeItemArgs nodeItemInfo = (PrinterNodeItemArgs)e.Node.Tag;
			if (treeNodeSelected != null)
			{
				treeNodeSelected(this, nodeItemInfo);
			}
		}

		//handling navigator box right click menu displays
		private void navigatorXPander_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				Point pSelected = new Point(e.X, e.Y);
				navigatorContextMenu.Show(this, pSelected);
			}
		}
		
		private void navigatorRefreshMenuItem_Click(object sender, System.EventArgs e)
		{
			// Refresh
			if (refreshInstalledPrinterListEvent != null)
			{
				// Passes the clicked menu item, which may be a clone, as sender rather than this
				// view.
				refreshInstalledPrinterListEvent(sender);
			}
			// The tree is expanded right after the event is raised.
			treeView.ExpandAll();
		}
		
		//right click menu handler for tree view
		private void treeView_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				TreeNode clickedNode = treeView.GetNodeAt(e.X, e.Y);
				// True only when the right-click lands on a node other than the selected one,
				// which is exactly when the next line raises AfterSelect.
				cancelMenu = clickedNode != null && clickedNode != treeView.SelectedNode;
				log.Debug("treeView_MouseDown(): right mouse button down");

				treeView.SelectedNode = treeView.GetNodeAt(e.X, e.Y);
				TreeNode currentNode = treeView.SelectedNode;
				// removePrinterItem_Click later acts on this node, because the menu opens after
				// the selection may already have changed.
				currentTreeNodeSelected = currentNode;	//keep a copy in case of removal action

				if (currentNode == null)
				{
					log.Debug("treeView_MouseDown(): could not located tree node at this point");
					// Leaves only a refresh entry in the shared menu, which may already be the
					// tree's ContextMenu from an earlier click.
					treeViewContextMenu.MenuItems.Clear();
					// A MenuItem belongs to one menu, and the original sits in
					// navigatorContextMenu, so a copy is added here.
					treeViewContextMenu.MenuItems.Add(navigatorRefreshMenuItem.CloneMenu());
					return;
				}

				PrinterNodeItemArgs nodeItemInfo = (PrinterNodeItemArgs)currentNode.Tag;
				if (nodeItemInfo != null)
				{
					// Printer nodes offer remove and refresh; containers offer only refresh. The
					// menu is assigned now, before the control shows its context menu.
					if (nodeItemInfo.NodeItemType == PrinterNodeItemArgs.ENodeItemType.Printer)
					{
						treeViewContextMenu.MenuItems.Clear();
						treeViewContextMenu.MenuItems.Add(removeContainerMenuItem);
						treeViewContextMenu.MenuItems.Add(navigatorRefreshMenuItem.CloneMenu());
						treeView.ContextMenu = treeViewContextMenu;
					}
					else
					{
						treeViewContextMenu.MenuItems.Clear();
						treeViewContextMenu.MenuItems.Add(navigatorRefreshMenuItem.CloneMenu());
						treeView.ContextMenu = treeViewContextMenu;
					}

					// Raised for every right-clicked node, including the case where AfterSelect
					// was skipped.
					if (treeNodeSelected != null)
					{
						treeNodeSelected(this, nodeItemInfo);
					}
				}
				else
				{
					log.Error("treeView_MouseDown(): tree node info is null, returning immediately");
				}
			}
		}
		
		
		private void removePrinterItem_Click(object sender, System.EventArgs e)
		{
			GenericDialog.GenericDialogResult result =GenericDialog.Show(this, 
				LR.GetString("LR_DELETE_THIS_PRINTER_QUESTION"), 
				LR.GetString("LR_DELETE"),
				GenericDialog.GenericDialogButtons.YesNo,
				MessageBoxIcon.Question);

			// Anything but an explicit Yes cancels, including closing the dialog.
			if(result!=GenericDialog.GenericDialogResult.Yes)
				return;

			// Uses the node stored on the last right-click. The tree is not changed here; it
			// changes only when LoadNavigatorData runs again.
			PrinterNodeItemArgs nodeItemInfo = (PrinterNodeItemArgs)currentTreeNodeSelected.Tag;
			// Clears any flag still set, so the next AfterSelect is not skipped.
			cancelMenu = false;
			if (treeNodeRemoveEvent != null)
			{
				treeNodeRemoveEvent(this, nodeItemInfo.NodeID);
			}
		}

		#region Data Members

		private static readonly ILog log =
			LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterNavigatorView");

		private System.ComponentModel.Container components = null;
		private PrinterConfigInstalledData	pciData;
		
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.TreeNode currentTreeNodeSelected;

		private System.Windows.Forms.ContextMenu navigatorContextMenu;
		private System.Windows.Forms.ContextMenu treeViewContextMenu;
		/// <summary>
		/// Set in treeView_MouseDown and consumed by the next treeView_AfterSelect.
		/// </summary>
		private bool cancelMenu = false;


		//menu items for NavigatorContextMenu, used for the entire folder
		private MenuItem navigatorRefreshMenuItem;

		//menu items used for each tree node
		private MenuItem removeContainerMenuItem;


		#endregion
	}
}
