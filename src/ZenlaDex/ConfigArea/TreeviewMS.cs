/*
 * Extends the WinForms tree view so that several nodes can be selected at once, keeping the
 * selection in a SelectedNodeCollection. OnBeforeSelect drives every selection change. A
 * Control-click toggles a node when the mode allows several nodes and the node Fits the current
 * set. Any other click replaces the set with the clicked node. The collection calls back into
 * Paint and Unpaint, which share the originalColors map: Paint records a node's back and fore
 * colours the first time it is painted, and Unpaint restores those colours and forgets them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// A tree view that lets several nodes be selected at once, within the limits of its
    /// SelectionMode. Selected nodes are painted in SelectionBackColor; the colours they had
    /// before are kept so that deselecting restores them.
    /// </summary>
    public class TreeviewMS : TreeView
    {
        private readonly SelectedNodeCollection selectedNodes;
        /// <summary>
        /// Maps a painted node to its {BackColor, ForeColor} from before it was painted. These
        /// arrays are only ever replaced or removed, never changed in place.
        /// </summary>
        private readonly Dictionary<TreeNode, Color[]> originalColors = new Dictionary<TreeNode, Color[]>();

        public TreeviewMS()
        {
            selectedNodes = new SelectedNodeCollection(this);
            SelectionMode = TreeViewSelectionMode.SingleSelect;
            SelectionBackColor = SystemColors.Highlight;
        }

        public TreeViewSelectionMode SelectionMode { get; set; }

        public Color SelectionBackColor { get; set; }

        public SelectedNodeCollection SelectedNodes
        {
            get { return selectedNodes; }
        }

        /// <summary>
        /// Takes up the node's current colours as the ones to restore, and paints it selected
        /// again if it is.
        /// </summary>
        public void AppendNodeColors(TreeNode node)
        {
            if (node == null)
            {
                return;
            }
            bool selected = selectedNodes.Contains(node);
            // Dropping the entry first makes Paint record the node's present colours as the ones
            // Unpaint will restore. An unselected node is left with no entry, so a later Unpaint
            // leaves its colours alone.
            originalColors.Remove(node);
            if (selected)
            {
                Paint(node);
            }
        }

        /// <summary>
        /// Gives a copy of a node the colours of the original, so that it restores the same ones.
        /// </summary>
        public void CloneSelectedColor(TreeNode clone, TreeNode original)
        {
            Color[] colors;
            if (clone != null && original != null && originalColors.TryGetValue(original, out colors))
            {
                // The clone gets the same array as the original, so deselecting either one
                // restores identical colours.
                originalColors[clone] = colors;
            }
        }

        protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
        {
            // The base call raises BeforeSelect to handlers first. If a handler cancels, the
            // selected set is not touched.
            base.OnBeforeSelect(e);
            if (e.Cancel || e.Node == null)
            {
                return;
            }
            bool control = (ModifierKeys & Keys.Control) == Keys.Control;
            // Toggling needs the Control key, a mode other than SingleSelect, at least one node
            // already selected, and a fitting node. Otherwise the set is replaced. Example: in
            // MultiSelectSameLevel with a level-1 node selected, Control-clicking a level-2 node
            // leaves only that node selected.
            if (control && SelectionMode != TreeViewSelectionMode.SingleSelect && selectedNodes.Count > 0 && Fits(e.Node))
            {
                if (selectedNodes.Contains(e.Node))
                {
                    selectedNodes.Remove(e.Node);
                }
                else
                {
                    selectedNodes.Add(e.Node);
                }
            }
            else
            {
                selectedNodes.Clear();
                selectedNodes.Add(e.Node);
            }
        }

        /// <summary>
        /// Returns true when the node is compatible with every selected node. Modes other than the
        /// two listed place no constraint, and an empty set always fits.
        /// </summary>
        private bool Fits(TreeNode node)
        {
            foreach (TreeNode selected in selectedNodes)
            {
                switch (SelectionMode)
                {
                    case TreeViewSelectionMode.MultiSelectSameLevel:
                        if (selected.Level != node.Level)
                        {
                            return false;
                        }
                        break;
                    case TreeViewSelectionMode.MultiSelectSameRootBranch:
                        if (Root(selected) != Root(node))
                        {
                            return false;
                        }
                        break;
                }
            }
            return true;
        }

        /// <summary>
        /// Follows Parent links up to the top-level node of the branch. A top-level node returns
        /// itself.
        /// </summary>
        private static TreeNode Root(TreeNode node)
        {
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node;
        }

        private void Paint(TreeNode node)
        {
            // Only the first Paint records colours, so painting a node again does not overwrite
            // the stored originals with SelectionBackColor.
            if (!originalColors.ContainsKey(node))
            {
                originalColors[node] = new Color[] { node.BackColor, node.ForeColor };
            }
            // Only the back colour changes. Unpaint still restores both colours.
            node.BackColor = SelectionBackColor;
        }

        private void Unpaint(TreeNode node)
        {
            Color[] colors;
            if (originalColors.TryGetValue(node, out colors))
            {
                node.BackColor = colors[0];
                node.ForeColor = colors[1];
                originalColors.Remove(node);
            }
        }

        /// <summary>
        /// The selected nodes of a TreeviewMS; adding and removing paints the node.
        /// </summary>
        public class SelectedNodeCollection : IEnumerable
        {
            private readonly TreeviewMS owner;
            private readonly List<TreeNode> nodes = new List<TreeNode>();

            internal SelectedNodeCollection(TreeviewMS owner)
            {
                this.owner = owner;
            }

            public int Count
            {
                get { return nodes.Count; }
            }

            public TreeNode this[int index]
            {
                get { return nodes[index]; }
            }

            public void Add(TreeNode node)
            {
                // Null and duplicate nodes are ignored, so a node is painted once per membership.
                if (node != null && !nodes.Contains(node))
                {
                    nodes.Add(node);
                    owner.Paint(node);
                }
            }

            public void Remove(TreeNode node)
            {
                if (nodes.Remove(node))
                {
                    owner.Unpaint(node);
                }
            }

            public bool Contains(TreeNode node)
            {
                return nodes.Contains(node);
            }

            public void Clear()
            {
                // Every node is unpainted before the list is emptied, so no node keeps the
                // selection colour.
                foreach (TreeNode node in nodes)
                {
                    owner.Unpaint(node);
                }
                nodes.Clear();
            }

            public IEnumerator GetEnumerator()
            {
                // Enumerates a snapshot array, so the set can be changed while it is being
                // iterated without invalidating the enumerator.
                return nodes.ToArray().GetEnumerator();
            }
        }
    }
}
