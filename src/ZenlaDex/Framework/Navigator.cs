using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Crownwood.Magic.Controls;
using Crownwood.Magic.Docking;
using Crownwood.Magic.Collections;
using ZenlaDex;
using ZenlaDex.Tree;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The Navigator is a custom TreeControl class which handles activities 
	/// related to navigation wihthin the configuration area.
	/// </summary>
	public class Navigator : TreeControl
	{
		#region Constants

		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Framework.Navigator");

		#endregion Constants

		#region Events

		public delegate void NodeAddedHandler(object sender, NavigatorEventArgs e);

		public event NodeAddedHandler NodeAdded;

		public delegate void NodeRemovedHandler(object sender, NavigatorEventArgs e);

		public event NodeRemovedHandler NodeRemoved;

		#endregion Events

		private readonly NodeCollection nodeBackup = new NodeCollection();

		private string nodeCountHolder = "";

		#region Constructor, Destructor

		public Navigator()
		{
			base.ExtendToRight = true;

			base.BeforeLabelEdit += new LabelEditEventHandler(OnNavigatorBeforeLabelEdit);
			base.AfterLabelEdit += new LabelEditEventHandler(OnNavigatorAfterLabelEdit);

			base.Nodes.Inserted += new CollectionChange(Nodes_Inserted);
			base.Nodes.Removed += new CollectionChange(Nodes_Removed);
            Tooltips = true;
		}


		#endregion Constructor, Destructor

		#region Properties

		private BreadCrumb breadCrumb;
		/// <summary>
		/// Bread Crumb Control property
		/// </summary>
		[Description("Bread Crumb Control."),
		Category("Behavior")]
		public BreadCrumb BreadCrumbControl
		{
			get { return breadCrumb; }
			set
			{
				breadCrumb = value;
				if (breadCrumb != null)
				{
					breadCrumb.CrumbClick += new BreadCrumb.CrumbClickHandler(OnBreadCrumbClick);
				}
			}
		}

		#endregion Properties

		#region Methodss

		/// <summary>
		/// Specify when the CollectionWithEvents's Inserted method is called.
		/// </summary>
		/// <param name="index">An index specifying where the new element is being inserted.</param>
		/// <param name="value">An object specifying the new element.</param>
		private void Nodes_Inserted(int index, object value)
		{
			Node node = (Node)value;

			if (node.Key == null)
			{
				// Every node gets a key before it is used, because exploring, restoring and
				// breadcrumbs all find nodes by key.
				node.Key = Guid.NewGuid().ToString();
			}

			// Handlers are attached to each inserted node's own collection so that inserts and
			// removals at any depth reach this class.
			node.Nodes.Inserted -= new CollectionChange(Nodes_Inserted);
			node.Nodes.Removed -= new CollectionChange(Nodes_Removed);
			node.Nodes.Inserted += new CollectionChange(Nodes_Inserted);
			node.Nodes.Removed += new CollectionChange(Nodes_Removed);
            
			// Descendants that arrived with the node need their handlers and keys too, because
			// their inserts did not raise this event.
			AddEvents(node);
			AssignKeys(node);

			// The counts are recomputed over the whole tree on every insert, so bulk inserts
			// repeat this work for each node.
			RefreshNodeCount();

			// Fire off the NodeAdded event
			if (NodeAdded != null)
			{
				NodeAdded(this, new NavigatorEventArgs(value));
			}
		}

		/// <summary>
		/// Specifies when the CollectionWithEvents's Removed method is called.
		/// </summary>
		/// <param name="index">An index specifying where the new element is being removed.</param>
		/// <param name="value">An object specifying the element being removed.</param>
		private void Nodes_Removed(int index, object value)
		{
			RefreshNodeCount();

			// fire off the NodeRemoved event
			if (NodeRemoved != null)
			{
				NodeRemoved(this, new NavigatorEventArgs(value));
			}
		}

		/// <summary>
		/// This method is a recursive function which adds the collection events to each child node.
		/// </summary>
		/// <param name="node">Current node being handled by the method.</param>
		private void AddEvents(Node node)
		{
			foreach (Node childNode in node.Nodes)
			{
				childNode.Nodes.Inserted -= new CollectionChange(Nodes_Inserted);
				childNode.Nodes.Removed -= new CollectionChange(Nodes_Removed);
				childNode.Nodes.Inserted += new CollectionChange(Nodes_Inserted);
				childNode.Nodes.Removed += new CollectionChange(Nodes_Removed);

				AddEvents(childNode);
			}
		}

		/// <summary>
		/// Recursive function which assigns every node a GUID key if it doesn't have one already assigned
		/// </summary>
		/// <param name="node"></param>
		private static void AssignKeys(Node node)
		{
			if (node == null)
			{
				return;
			}
            
			foreach (Node childNode in node.Nodes)
			{
				//assign the childNode a unique id if it doens't already have one
				if (childNode.Key == null)
				{
					childNode.Key = Guid.NewGuid().ToString();
				}
                
				AssignKeys(childNode);
			}
		}

		private void DropCrumbs(Node n)
		{
			if (breadCrumb == null)
			{
				log.Error("DropCrumbs(): no BreadCrumb control found.");
				return;
			}

			// Recursing to the parent first adds the crumbs from the root down to this node.
			if (n.Parent != null)
			{
				DropCrumbs(n.Parent);
			}

			breadCrumb.Add(n, n.Key, n.Text);
		}

		/// <summary>
		/// Utility method for counting user nodes in the tree
		/// </summary>
		public void RefreshNodeCount()
		{
            var roleNodes = GetRoleNodes();
		    // A role counts as loaded only if its guid is in the session's role cache and at least
		    // one user below it was counted.
		    Predicate<TreeNodeWrapperWithCount> hasRoleLoaded = currentNode => currentNode.IsRole && roleNodes.Contains(((RoleData.RoleRow) currentNode.Value.Tag).Guid) && currentNode.HasUserDescendants;
            foreach (Node child in Nodes)
		    {
		        var bottomUpTree = new LevelOrder<TreeNodeWrapperWithCount>(new TreeNodeWrapperWithCount(){Value = child, HasRoleLoaded = hasRoleLoaded});
		        // The level order is walked in reverse so children are visited before parents, and
		        // each parent's count is complete before it is written to its label.
		        foreach (TreeNodeWrapperWithCount currentTreeNode in bottomUpTree.Reverse())
		        {
		            if (currentTreeNode.Parent != null)
		            {
		                var weightedParentTreeNodeValue = (TreeNodeWrapperWithCount) currentTreeNode.Parent;
		                if (currentTreeNode.IsRole)
		                {
                            weightedParentTreeNodeValue.AddUsersToCount(currentTreeNode.Count);		                    
		                }
		                else if (currentTreeNode.IsUser && roleNodes.Contains(((RoleData.RoleRow) weightedParentTreeNodeValue.Value.Tag).Guid))
		                {
                            weightedParentTreeNodeValue.AddUsersToCount(1);
                            weightedParentTreeNodeValue.HasUserDescendants = true;
		                }
		            }
		            // Every node's label is rewritten on each refresh, and a count of zero strips
		            // any old " (n)" suffix.
		            UpdateNodeWithCount(currentTreeNode.Value, currentTreeNode.Count);
		        }
		    }
		}

        private static HashSet<string> GetRoleNodes()
        {
            var sessionData = LoginSessionManager.GetDefaultSession().SessionData;
            if (sessionData.ContainsKey("RoleNodeCache"))
            {
                return (HashSet<string>) sessionData["RoleNodeCache"];
            }
            return new HashSet<string>();
        }

        private static void UpdateNodeWithCount(Node node, int count)
        {
            // The last " (" is taken as the start of the count only when digits and a closing
            // parenthesis follow it, so a label's own parenthesized text is kept.
            var countBeginIndex = node.Text.LastIndexOf(" (");
            var countText = 0 <= countBeginIndex && node.Text.EndsWith(")")
                                ? node.Text.Substring(countBeginIndex + 2, node.Text.Length - countBeginIndex - 3)
                                : "";
            var labelName = 0 < countText.Length && countText.All(char.IsDigit)
                                ? node.Text.Substring(0, countBeginIndex)
                                : node.Text;
            // For example "Admins (3)" with a count of 5 becomes "Admins (5)", and with a count of
            // 0 becomes "Admins".
            node.Text = 0 < count ? string.Format("{0} ({1})", labelName, count) : labelName;
        }

	    /// <summary>
		/// Explore a node in the navigation tree, and sets the BreadCrumb control if applicable
		/// </summary>
		/// <param name="n">Node that needs to be explored to.</param>
		/// <example>
		/// The function is called as:
		/// Navigator navTree;
		/// Node childNode
		/// navTree.ExploreNode(childNode)
		/// </example>
		public void ExploreNode(Node n)
		{
			ExploreNode(n.Key);
		}

		/// <summary>
		/// Explores the node by the key value.  Replaces the current navigation list with the correct nodes and their descendants
		/// </summary>
		/// <param name="key">The key value for the node that we want to be the new root node of the navigation tree</param>
		public void ExploreNode(Object key)
		{
			log.Debug("ExploreNode(): exploring by key value");
			// The previous explore is undone before the backup is taken, so the backup always
			// holds the full tree and not a narrowed view.
			RestoreList();   // restore node list
			BackupList();    // backup node list

			// The key is recorded before the lookup, so RestoreList later knows which subtree to
			// put back into the backup.
			exploredKey = key;    // record the current key, for restoring later

			Node n = GetNodeFromKey(key);
			if (n == null)
			{
				log.Error("ExploreNode(): key does not exist");
				return;
			}

			if (n.Parent != null)
			{
				if (breadCrumb != null)
				{
					DropCrumbs(n);    // Dump the breadcrumb trail, starting at the root node
				}
                
				// Only the explored node stays visible; the rest of the tree survives only in
				// nodeBackup.
				Nodes.Clear();
				Nodes.Add(n).Select();
				n.Expand();
			}
			else
			{
				// remove all nodes except for the one that we want to explore
				log.Debug("ExploreNode(): exploring to root");

				foreach (Node node in Nodes)
				{
					// Keys are compared as strings, so only string keys such as the GUID keys
					// given above can match here.
					if ((string)node.Key == (string)exploredKey)
					{
						node.Select();  // Need to select node for menus to appear correctly
						node.Expand();
						// Clearing the key at the root means the next RestoreList returns without
						// touching the tree.
						exploredKey = null;
					}
					else
					{
						node.Deselect();
						node.Collapse();
					}
				}
			}
		}


		#region Tree Navigation Related
		/// <summary>
		/// Records the key value of the node that we're exploring
		/// </summary>
		private object exploredKey;

		/// <summary>
		/// Backup the entire list, used for picking the right nodes to return to after exploring
		/// </summary>
		private void BackupList()
		{
			nodeBackup.Clear();

			foreach (Node node in Nodes)
			{
				nodeBackup.Add(CloneNode(node));
			}
		}

		/// <summary>
		/// Restores entire node list to cached copy.  Only performed after an ExploreNode().
		/// </summary>
		private void RestoreList()
		{
			if (nodeBackup == null || (nodeBackup.Count == 0))
			{
				 log.Debug("RestoreList(): no backup list exists or it is empty, cannot restore");
				return;
			}

			// look for the exploredNode and replace it with the backup copy
			if (exploredKey != null)
			{
				// Any edits made inside the explored subtree are copied back into the backup
				// before the backup replaces the visible tree.
				ReplaceNode(exploredKey, Nodes.GetFirstNode(), nodeBackup);
			}
			else
			{
				// Without an explored key nothing was narrowed, so the tree and the backup are
				// left as they are.
				return;
			}

			Nodes.Clear();

			foreach (Node node in nodeBackup)
			{
				// Clones are added, not the backup nodes themselves, and the insert events then
				// set up keys, handlers and counts again.
				Nodes.Add(CloneNode(node));
			}

			nodeBackup.Clear();

			// Clear all breadcrumbs
			if (breadCrumb != null)
			{
				breadCrumb.Clear();
			}
		}

		/// <summary>
		/// Return to the root node after the explored node session
		/// </summary>
		public void ReturnToRoot()
		{
			RestoreList();
			BackupList();
		}

		/// <summary>
		/// Helper function which recursively clones a node
		/// </summary>
		/// <param name="node">Node which we need to clone</param>
		/// <returns>Copy of the node which was passed in</returns>
		private static Node CloneNode(Node node)
		{
			Node newNode = (Node)node.Clone();

			// The key is copied explicitly so that the clone keeps the same identity for key
			// lookups.
			newNode.Key = node.Key;

			// The cloned children are cleared so that each level is rebuilt by the recursion
			// below.
			newNode.Nodes.Clear();

			if (node.Nodes != null && node.Nodes.Count != 0)
			{
				foreach (Node child in node.Nodes)
				{
					newNode.Nodes.Add(CloneNode(child));
				}
			}

			return newNode;
		}

		/// <summary>
		/// Helper function which recursively finds a node and replaces it (removal if null)
		/// </summary>
		/// <param name="keyToFind">Key value of node we are try to find/replace</param>
		/// <param name="newNode">Node to replace it with</param>
		/// <param name="nodes">Nodes to search through</param>
		private static void ReplaceNode(Object keyToFind, Node newNode, NodeCollection nodes)
		{
			for (int i=0; i < nodes.Count; i++)
			{
				// don't check nodes without a key
				if (nodes[i].Key != null && (string)nodes[i].Key == (string)keyToFind)
				{
					// A null newNode removes the match and stops at this level, though the search
					// may continue in the callers' levels.
					nodes.RemoveAt(i);

					// newNode was set to null if it's being removed, so exit
					if (newNode == null)
					{
						break;
					}

					nodes.Insert(i, CloneNode(newNode));
					return;
				}

				ReplaceNode(keyToFind, newNode, nodes[i].Nodes);	
			}
		}

		/// <summary>
		/// Helper function to select a node in the tree by its parent node's key and the key value of the node to select
		/// </summary>
		/// <param name="parentKey"></param>
		/// <param name="key"></param>
		public void SelectNode(Object parentKey, Object key)
		{
			Node parentNode = GetNodeFromKey(parentKey);

			// parent is the root node
			if (parentNode == null)
			{
				// When the parent key is not found, the node is looked up by its own key across
				// the whole tree.
				Node newNode = GetNodeFromKey(key);

				if (newNode != null)
				{
					newNode.Select();
				}
				return;
			}

			foreach (Node node in parentNode.Nodes)
			{
				if (node.Key.Equals(key))
				{
					SelectedNode = node;
					break;
				}
			}
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Handler for clicking on the BreadCrumb control
		/// </summary>
		/// <param name="sender">TreeControl that called this method</param>
		/// <param name="e">Contains the Node that we should explore to</param>
		private void OnBreadCrumbClick(object sender, CrumbEventArgs e)
		{
			Node currentNode = (Node)e.Crumb;
			if (currentNode != null)
			{
				ExploreNode(currentNode.Key);
			}
		}

		/// <summary>
		/// Parse the user count from the Label
		/// </summary>
		/// <param name="tc"></param>
		/// <param name="e"></param>
		private void OnNavigatorBeforeLabelEdit(TreeControl tc, LabelEditEventArgs e)
		{
			int pos = e.Label.LastIndexOf(" (");
			if (0 <= pos)
			{
				// The " (n)" suffix is kept aside so that the user edits only the name;
				// AfterLabelEdit then adds it back.
				nodeCountHolder = e.Label.Substring(pos);
				e.Label = e.Label.Substring(0, pos);
			}
			else
			{
				nodeCountHolder = "";
			}
		}

		/// <summary>
		/// Set the edited label and add the count back to the end
		/// </summary>
		/// <param name="tc"></param>
		/// <param name="e"></param>
		private void OnNavigatorAfterLabelEdit(TreeControl tc, LabelEditEventArgs e)
		{
			e.Label = e.Label + nodeCountHolder;
		}

		#endregion

		#endregion Methodss
	}
}
