/*
 * Builds and maintains a WinForms tree of teaching-file folders and items from two DataTables.
 * Each node is kept in a shared TreeMap keyed by its row's reference string, so a later build
 * reuses a node instead of adding a duplicate. BuildTree first creates or renames one node per
 * folder row, then hangs every unattached node under its chain of parents, and only then adds
 * items, which need their folder already in a TreeView. Siblings stay ordered because each new
 * node is inserted where the supplied comparer puts it. Nodes created here carry their DataRow in
 * Tag and their NodeType in ImageIndex, and both are read back to find parents and to sort.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.GraphicsResources;
using log4net;

namespace ZenlaDex.TeachingFile
{
    public class TreeBuilder
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TeachingFile.TreeBuilder");

        /// <summary>
        /// Passed on to each TeachingFileNode built here; holds folders and items by reference
        /// string and is emptied by Clear.
        /// </summary>
        private readonly TreeMap map;

        /// <summary>
        /// Decides sibling order for every insertion; TreeNodeComparer below puts folders before
        /// items and then sorts by text.
        /// </summary>
        private readonly IComparer comparer;

        public TreeBuilder(TreeMap map, IComparer comparer)
        {
            this.map = map;
            this.comparer = comparer;
        }

        public void BuildTree(DataTable folders, DataTable folderItems)
        {
            // The order matters: the lineage step needs every folder node and its Tag row to
            // exist, and items are skipped unless their folder is already attached.
            this.CreateFolderTreeNodes(folders);
            this.ConstructParentLineage(this.map.Values);

            this.CreateItemTreeNodes(folderItems);
        }

        public void Clear()
        {
            // The first node in the map is handed to TeachingFileNode, and the Root it reports is
            // detached before the map is emptied; with an empty map only the map is cleared.
            TreeNode root = this.map.Values.FirstOrDefault();
            if (root != null)
            {
                TeachingFileNode treeFileNode = new TeachingFileNode(this.map, root);
                treeFileNode.Root.Remove();
            }

            this.map.Clear();
        }

        private void CreateFolderTreeNodes(DataTable folders)
        {
            foreach (DataRow row in folders.Rows)
            {
                string reference = row["FOLDER_REF"].ToString();
                TreeNode folder;
                if (!this.map.TryGetFolder(reference, out folder))
                {
                    folder = TreeNodeBuilder.CreateFolder(row["FOLDER_NAME"].ToString());
                    this.map[reference] = folder;
                }
                else
                {
                    // An existing node keeps its place among its siblings; only its text changes,
                    // so it is not re-sorted here.
                    folder.Text = row["FOLDER_NAME"].ToString();
                }

                // Set for new and existing nodes alike; ConstructParentLineage reads
                // PARENT_FOLDER_REF from this row.
                folder.Tag = row;
            }
        }

        /// <summary>
        /// Attaches each node that is not yet in a TreeView by walking up through parent references
        /// until an attached node is found, then inserting the walked nodes from the top down. A
        /// node already attached is left where it is, even if its parent reference has changed.
        /// </summary>
        private void ConstructParentLineage(IEnumerable<TreeNode> nodes)
        {
            foreach (TreeNode child in nodes)
            {
                if (child.TreeView == null)
                {
                    // Collects the unattached chain from the node upwards; enumerating a Stack
                    // yields the last pushed node, the highest unattached ancestor, first.
                    // Example: C's parent is B, B's parent is A and A is attached, so C and B are
                    // pushed, the walk stops at A, then B is inserted under A and C under B.
                    var anscestors = new Stack();
                    TreeNode ancestor = child;

                    // Ends when an attached ancestor is reached. A node with no DataRow tag, or a
                    // parent reference missing from the map, stops the walk and the chain is left
                    // unattached.
                    while (ancestor.TreeView == null)
                    {
                        anscestors.Push(ancestor);

                        var aDataRow = ancestor.Tag as DataRow;
                        if (aDataRow == null)
                        {
                            break;
                        }
                        else
                        {
                            // Folder nodes point to their parent through PARENT_FOLDER_REF; any
                            // other node, such as an item, points to its folder through
                            // FOLDER_REF.
                            string parentReference = ancestor.ImageIndex == (int)TreeNodeBuilder.NodeType.FolderNode
                                                         ? aDataRow["PARENT_FOLDER_REF"].ToString()
                                                         : aDataRow["FOLDER_REF"].ToString();

                            if (!this.map.TryGetFolder(parentReference, out ancestor))
                            {
                                break;
                            }
                        }
                    }

                    // Skips a chain that stopped at a failed parent lookup or at a node without a
                    // DataRow, so no part of that chain is attached.
                    if (ancestor == null || ancestor.TreeView == null)
                    {
                        continue;
                    }

                    foreach (TreeNode anscestorNode in anscestors)
                    {
                        this.InsertChildIntoOrderedParent(ancestor, anscestorNode);
                        // Each inserted node becomes the parent for the next node of the chain.
                        ancestor = anscestorNode;
                    }
                }
            }
        }

        private void CreateItemTreeNodes(DataTable folderItems)
        {
            foreach (DataRow row in folderItems.Rows)
            {
                TreeNode parentFolder;
                if (!this.map.TryGetFolder(row["FOLDER_REF"].ToString(), out parentFolder) || parentFolder.TreeView == null)
                {
                    // Items whose folder is unknown, or left unattached by ConstructParentLineage,
                    // are skipped and logged, not added to the tree.
                    log.Warn(string.Format( "Encountered an orphaned teaching file: ITEM_REF={0}, ITEM_NAME={1}, FOLDER_REF={2}",
                                                    row["ITEM_REF"], row["ITEM_NAME"], row["FOLDER_REF"]));
                    continue;
                }

                // Items share the map with folders; the node is reused when this ITEM_REF was seen
                // before, and its text is refreshed.
                string reference = System.Convert.ToString(row["ITEM_REF"]);
                TreeNode item;
                if (!this.map.TryGetItem(reference, out item))
                {
                    item = TreeNodeBuilder.CreateItem(row["ITEM_NAME"].ToString());
                    this.map[reference] = item;
                }
                else
                {
                    item.Text = row["ITEM_NAME"].ToString();
                }

                // Only a new or detached item is inserted, so an existing item stays under its
                // current parent even if its FOLDER_REF now names another folder.
                if (item.Parent == null)
                {
                    this.InsertChildIntoOrderedParent(parentFolder, item);
                }

                item.Tag = row;

                // The folder was checked to be attached, so after insertion the item must be in
                // the tree as well.
                if (item.TreeView == null)
                    throw new System.Exception("CreateItemTreeNodes: The TreeView property is null for item: " + row["ITEM_REF"]);
            }
        }

        /// <summary>
        /// Inserts the child before the first sibling that compares greater, otherwise appends it;
        /// a new node goes after siblings that compare equal. The order holds only if the siblings
        /// were already ordered. Example: with siblings "alpha" and "gamma" and child "Beta", alpha
        /// sorts before Beta and gamma after it, so Beta goes in at index 1.
        /// </summary>
        private void InsertChildIntoOrderedParent(TreeNode parent, TreeNode child)
        {
            for (int idxChild = 0; idxChild < parent.Nodes.Count; idxChild++)
            {
                int comparison = this.comparer.Compare(parent.Nodes[idxChild], child);
                if (comparison > 0)
                {
                    parent.Nodes.Insert(idxChild, child);
                    return;
                }
            }

            parent.Nodes.Add(child);
        }

        /// <summary>
        /// Re-sorts a node after its data changed: a clone from TeachingFileNode replaces it under
        /// the same parent at its ordered position and takes over the selection if the old node was
        /// selected. The node must be in a TreeView, because its SelectedNode is read first; a node
        /// without a parent is neither removed nor moved.
        /// </summary>
        public void Update(TreeNode node)
        {
            bool isSelected = node.TreeView.SelectedNode == node;
            var target = new TeachingFileNode(this.map, node);
            var newTarget = target.Clone();
        
            TreeNode parentNode = node.Parent;
            if (parentNode != null)
            {
                target.Remove();
                newTarget.Index();
                this.InsertChildIntoOrderedParent(parentNode, newTarget.TreeNode);

                if (newTarget.TreeNode.TreeView == null)
                    throw new System.Exception("CreateItemTreeNodes: The TreeView property is null for reference: " + newTarget.Reference);

            }

            if (isSelected && parentNode != null)
            {
                parentNode.TreeView.SelectedNode = newTarget.TreeNode;
            }
        }
    }

    /// <summary>
    /// Casts both arguments to TreeNode, so it only orders tree nodes. ImageIndex is compared as a
    /// NodeType value, in which FolderNode (0) is less than FolderItem (2).
    /// </summary>
    class TreeNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            var left = (TreeNode)x;
            var right = (TreeNode)y;

            // (B) place folders before items
            if (left.ImageIndex != right.ImageIndex)
                return left.ImageIndex < right.ImageIndex ? -1 : 1;
            
            // (C) use a case insenstive comparison to compare by text
            return string.Compare(left.Text, right.Text, true, System.Globalization.CultureInfo.InvariantCulture);
        }
    }


    public class TreeNodeBuilder
    {
        /// <summary>
        /// The values serve both as image indexes and as the node kind that the rest of this file
        /// reads back from ImageIndex.
        /// </summary>
        public enum NodeType
        {
            FolderNode,
            FolderDefault,
            FolderItem
        }

        public static TreeNode CreateFolder(string name)
        {
            // A folder shows FolderNode normally and FolderDefault when selected; an item uses
            // FolderItem for both.
            return new TreeNode(name, (int)NodeType.FolderNode, (int)NodeType.FolderDefault);
        }

        public static TreeNode CreateItem(string name)
        {
            return new TreeNode(name, (int)NodeType.FolderItem, (int)NodeType.FolderItem);
        }
    }
}
