// Stand-in for Crownwood DotNetMagic (Crownwood.DotNetMagic.Controls.TreeControl / Node / NodeCollection): a tree on WinForms' TreeView.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Controls
{
    /// <summary>
    /// Imitates the DotNetMagic tree on a WinForms TreeView. Nodes, SelectedNode and GetNodeAt wrap
    /// the base members and cast to Node. BeforeCheck and AfterCheck are relayed from the
    /// TreeView's own events, and a Cancel set by a handler is copied back. CheckDrawStyle only
    /// switches CheckBoxes. SelectMode, CheckStates and the selection colours are only stored.
    /// </summary>
    public enum DrawStyle { Plain, Themed, CheckBoxDrawStyle, Gradient }
    public enum SelectMode { None, Single, Multiple }
    public enum CheckStates { TwoStateCheck, ThreeStateCheck, Multiple, SingleRecursive }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(Node node) { Node = node; }
        public Node Node { get; }
    }
    public delegate void NodeEventHandler(TreeControl tc, NodeEventArgs e);

    public class CancelNodeEventArgs : CancelEventArgs
    {
        public CancelNodeEventArgs(Node node) { Node = node; }
        public Node Node { get; }
    }
    public delegate void CancelNodeEventHandler(TreeControl tc, CancelNodeEventArgs e);

    public class Node : TreeNode
    {
        public Node() { Nodes = new NodeCollection(base.Nodes); }
        public new NodeCollection Nodes { get; }
        public void Select() { if (TreeView != null) TreeView.SelectedNode = this; }
        public override object Clone()
        {
            Node n = (Node)Activator.CreateInstance(GetType());
            n.Text = Text; n.Tag = Tag; n.Checked = Checked; n.ImageIndex = ImageIndex; n.SelectedImageIndex = SelectedImageIndex;
            foreach (Node child in Nodes) n.Nodes.Add((Node)child.Clone());
            return n;
        }
    }

    public class NodeCollection : IEnumerable
    {
        private readonly IList items;
        public NodeCollection() { items = new ArrayList(); }
        internal NodeCollection(TreeNodeCollection target) { items = target; }
        public int Count { get { return items.Count; } }
        public Node this[int index] { get { return (Node)items[index]; } }
        public Node Add(Node node) { items.Add(node); return node; }
        public void Insert(int index, Node node) { items.Insert(index, node); }
        public void Clear() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class TreeControl : TreeView
    {
        public TreeControl()
        {
            Nodes = new NodeCollection(base.Nodes);
            base.BeforeCheck += (s, e) => { var ce = new CancelNodeEventArgs(e.Node as Node); BeforeCheck?.Invoke(this, ce); e.Cancel = ce.Cancel; };
            base.AfterCheck += (s, e) => AfterCheck?.Invoke(this, new NodeEventArgs(e.Node as Node));
        }
        public new NodeCollection Nodes { get; }
        public new Node SelectedNode { get { return base.SelectedNode as Node; } set { base.SelectedNode = value; } }
        public new Node GetNodeAt(int x, int y) { return base.GetNodeAt(x, y) as Node; }
        public DrawStyle CheckDrawStyle { get { return CheckBoxes ? DrawStyle.CheckBoxDrawStyle : DrawStyle.Plain; } set { CheckBoxes = value == DrawStyle.CheckBoxDrawStyle; } }
        public SelectMode SelectMode { get; set; } = SelectMode.Single;
        public CheckStates CheckStates { get; set; } = CheckStates.Multiple;
        public bool AutoEdit { get { return LabelEdit; } set { LabelEdit = value; } }
        public System.Drawing.Color SelectedBackColor { get; set; } = System.Drawing.SystemColors.Highlight;
        public System.Drawing.Color SelectedNoFocusBackColor { get; set; } = System.Drawing.SystemColors.Control;
        public bool Tooltips { get { return ShowNodeToolTips; } set { ShowNodeToolTips = value; } }
        public new event CancelNodeEventHandler BeforeCheck;
        public new event NodeEventHandler AfterCheck;
    }
}
