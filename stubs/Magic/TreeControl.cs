// Stand-in for Crownwood Magic (Crownwood.Magic.Controls.TreeControl / Node / NodeCollection, Crownwood.Magic.Collections):
// a tree on WinForms' TreeView.
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace Crownwood.Magic.Collections
{
    public delegate void CollectionChange(int index, object value);
}

namespace Crownwood.Magic.Controls
{
    using Crownwood.Magic.Collections;

    public class LabelEditEventArgs : EventArgs
    {
        public LabelEditEventArgs(Node node, string label) { Node = node; Label = label; }
        public Node Node { get; }
        public string Label { get; set; }
        public bool Cancel { get; set; }
    }
    public delegate void LabelEditEventHandler(TreeControl tc, LabelEditEventArgs e);

    public class Node : TreeNode
    {
        public Node() { Nodes = new NodeCollection(base.Nodes); }
        public new NodeCollection Nodes { get; }
        public new Node Parent { get { return base.Parent as Node; } }
        public object Key { get; set; }
        public void Select() { if (TreeView != null) TreeView.SelectedNode = this; }
        public void Deselect() { if (TreeView != null && TreeView.SelectedNode == this) TreeView.SelectedNode = null; }
        public override object Clone()
        {
            Node n = (Node)Activator.CreateInstance(GetType());
            n.Text = Text; n.Tag = Tag; n.Key = Key; n.Checked = Checked; n.ImageIndex = ImageIndex; n.SelectedImageIndex = SelectedImageIndex;
            foreach (Node child in Nodes) n.Nodes.Add((Node)child.Clone());
            return n;
        }
    }

    public class NodeCollection : IEnumerable
    {
        private readonly IList items;
        public NodeCollection() { items = new ArrayList(); }
        internal NodeCollection(TreeNodeCollection target) { items = target; }
        public event CollectionChange Inserted;
        public event CollectionChange Removed;
        public int Count { get { return items.Count; } }
        public Node this[int index] { get { return (Node)items[index]; } }
        public Node Add(Node node) { items.Add(node); Inserted?.Invoke(items.IndexOf(node), node); return node; }
        public void Insert(int index, Node node) { items.Insert(index, node); Inserted?.Invoke(index, node); }
        public void RemoveAt(int index) { object n = items[index]; items.RemoveAt(index); Removed?.Invoke(index, n); }
        public void Clear() { while (items.Count > 0) RemoveAt(items.Count - 1); }
        public Node GetFirstNode() { return items.Count > 0 ? (Node)items[0] : null; }
        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }

    public class TreeControl : TreeView
    {
        public TreeControl()
        {
            Nodes = new NodeCollection(base.Nodes);
            base.BeforeLabelEdit += (s, e) => RaiseLabelEdit(BeforeLabelEdit, e, false);
            base.AfterLabelEdit += (s, e) => RaiseLabelEdit(AfterLabelEdit, e, true);
        }
        // The handlers may change the label: before editing it becomes the text being edited, after editing the node's text.
        private void RaiseLabelEdit(LabelEditEventHandler handler, NodeLabelEditEventArgs e, bool after)
        {
            if (handler == null) return;
            string label = e.Label ?? e.Node.Text;
            var le = new LabelEditEventArgs(e.Node as Node, label);
            handler(this, le);
            if (le.Cancel) { e.CancelEdit = true; return; }
            if (!after) { if (le.Label != e.Node.Text) e.Node.Text = le.Label; }
            else if (le.Label != label || e.Label == null) { e.CancelEdit = true; e.Node.Text = le.Label; }
        }
        public new NodeCollection Nodes { get; }
        public new Node SelectedNode { get { return base.SelectedNode as Node; } set { base.SelectedNode = value; } }
        public new Node GetNodeAt(int x, int y) { return base.GetNodeAt(x, y) as Node; }
        public Node GetNodeFromKey(object key) { return FindByKey(Nodes, key); }
        private static Node FindByKey(NodeCollection nodes, object key)
        {
            foreach (Node n in nodes)
            {
                if (Equals(n.Key, key)) return n;
                Node found = FindByKey(n.Nodes, key);
                if (found != null) return found;
            }
            return null;
        }
        public bool ExtendToRight { get { return FullRowSelect; } set { FullRowSelect = value; } }
        public bool Tooltips { get { return ShowNodeToolTips; } set { ShowNodeToolTips = value; } }
        public new event LabelEditEventHandler BeforeLabelEdit;
        public new event LabelEditEventHandler AfterLabelEdit;
    }
}
