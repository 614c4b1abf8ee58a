using System;
using System.Collections;
using System.Xml;
using System.Windows.Forms;
using log4net;

namespace ZenlaDex.CDDlg
{
	/// <summary>
	/// Abstract base class of tree nodes.
	/// </summary>
	public abstract class Node : System.IComparable
    {
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.MediaExportClient.Node");
		protected Node(long reference, String uid, String tag)
		{
			this.reference = reference;
			this.uid = uid;
			this.tag = tag;
		}

		/// <summary>
		/// The reference - unique.
		/// </summary>
		private long reference;
		public long Ref
		{
			get { return reference; }
			set { reference = value; }
		}

		/// <summary>
		/// The uid - unique.
		/// </summary>
		private String uid;
		public String Uid
		{
			get { return uid; }
			set { uid = value; }
		}

		#region public methods
		/// <summary>
		/// Check if the object is leaf.
		/// </summary>
		/// <returns>Returns true if the node is leaf.</returns>
		public bool IsLeaf()
		{
			// A node is a leaf exactly when it has no children list. AddChild does nothing on a
			// leaf, so children can only be added to nodes whose subclass created the list.
			return children == null;
		}

		/// <summary>
		/// Adds a child node.
		/// </summary>
		/// <param name="node">A CD node to be added.</param>
		public void AddChild(Node node)
		{
			if (children != null)
				children.Add(node);
		}

		/// <summary>
		/// Determines the number of children.
		/// </summary>
		/// <returns>Returns the number of child nodes.</returns>
		public int ChildCount()
		{
			if (!IsLeaf())
				return children.Count;
			return 0;
		}

		/// <summary>
		/// Removes a child node.
		/// </summary>
		/// <param name="node">A CD node to be deleted.</param>
		public void RemoveChild(Node node)
		{
			if (!IsLeaf())
				children.Remove(node);
		}

		/// <summary>
		/// Removes a child node at a location.
		/// </summary>
		/// <param name="index">The node index.</param>
		public void RemoveChildAt(int index)
		{
			// This does not check for a leaf, so it throws on one. Out-of-range indexes are
			// ignored.
			if (index >= 0 && index < children.Count)
				children.RemoveAt(index);
		}

		/// <summary>
		/// Removes a child node.
		/// </summary>
		/// <param name="index">The node index.</param>
		public void RemoveChild(int index)
		{
			if (!IsLeaf())
				children.RemoveAt(index);
		}

		/// <summary>
		/// Returns a node at a given index.
		/// </summary>
		/// <param name="index">The node index.</param>
		/// <returns>Returns the node at the index.</returns>
		public Node ChildAt(int index)
		{
			if (!IsLeaf())
				return (Node)children[index];
			return null;
		}

		/// <summary>
		/// Find the index of a node in a list.
		/// </summary>
		/// <param name="node">A CD node.</param>
		/// <returns>Returns an index or -1.</returns>
		public int IndexOf(Node node)
		{
			if (!IsLeaf())
				return children.IndexOf(node);
			return -1;
		}

		/// <summary>
		/// Clear all nodes.
		/// </summary>
		public void Clear()
		{
			if (children != null)
				children.Clear();
		}

		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <param name="shallow">If the clone is a deep copy it checks if the node has children.</param>
		/// <returns>Returns the clone.</returns>
		public Node Clone(bool shallow)
		{
			Node rval = CloneShallow();
			if (!shallow)
			{
				int count = ChildCount();
				if (count > 0)
				{
					foreach (Node n in children)
						rval.AddChild(n.Clone(false));

				}
			}
			return rval;
		}



		/// <summary>
		/// Clones the object.
		/// </summary>
		/// <returns>Returns the shallow copy of the cloned object.</returns>
		public Node Clone()
		{
			return Clone(true);
		}

		/// <summary>
		/// Collects all leaves.
		/// </summary>
		/// <param name="lst">List of nodes.</param>
		public void Leaves(IList lst)
		{
			if (IsLeaf())
			{
				lst.Add(this);
			}
			else
			{
				for (int i = 0; i < ChildCount(); i++)
				{
					ChildAt(i).Leaves(lst);
				}
			}
		}
		#endregion

		#region public methods (interface)
		int IComparable.CompareTo(Object x)
		{
			if (!(x is Node))
				return -1;
			return CompareTo((Node)x);
		}
	
		/// <summary>
		/// Sorts the tree.
		/// </summary>
		/// <param name="shallow">Checks the depth of the tree.</param>
		public virtual void Sort(bool shallow)
		{
			// After sorting, adjacent siblings that compare equal are merged into the first of
			// them, and the emptied duplicate is removed.
			int count = ChildCount();
			if (count > 1)
			{
				children.Sort();

				// merge children
				Node c = (Node)children[0];
				int i = 1;
				while (i < count)
				{
					Node o = (Node)children[i];
					if (c.CompareTo(o) == 0)
					{
						for (int j = 0; j < o.ChildCount(); j++)
						{
							c.AddChild(o.ChildAt(j));
						}
						o.Clear();
						children.RemoveAt(i);
						count--;
					}
					else
					{
						c = o;
						i++;
					}
				}
			}

			// The recursion uses the reduced count after merging, so merged-away nodes are not
			// visited.
			if (count > 0 && !shallow)
			{
				for (int i = 0; i < count; i++)
				{
					Node n = (Node)children[i];
					if (n != null)
						n.Sort(false);
				}
			}
		}

		/// <summary>
		/// Computes the netto size of the object.
		/// </summary>
		/// <returns>Returns the netto size.</returns>
		public virtual int Size()
		{
			int size = 0;
			int count = ChildCount();
			int i = 0;
			while (i < count)
			{
				Node o = ChildAt(i);
				int s = o.Size();
				if (s == 0)
				{
					children.RemoveAt(i);
					count--;
				}
				else
				{
					size += s;
					i++;
				}
			}
			return size;
		}

		/// <summary>
		/// Splits the current node.
		/// </summary>
		/// <param name="startSize">The starting size.</param>
		/// <param name="totalSpace">The current volume free size.</param>
		/// <returns>Returns a tree node.</returns>
		public virtual Node SplitMe(int startSize, int totalSpace)
		{
			// A leaf can't be split, so an object larger than the free space is fatal.
			if (children == null)
				throw new Exception("Object is too big for a volume.");

			Node toBeReturned = Clone();
			int start = startSize;
			int count = children.Count;
			for (int i = 0; i < count; i++)
			{
				// The loop always takes index 0 because each accepted child is removed from the
				// front.
				Node n = (Node)children[0];
				if (n != null)
				{
					int nSize = n.Size();
					if (nSize > totalSpace)
					{
						if (n.IsLeaf())
							throw new Exception("Object is too big for a volume.");

						// The loop stops rather than splitting when even the first grandchild
						// wouldn't fit, except for the first child of an empty volume. That keeps
						// the split from producing an empty fragment.
						if (start + n.ChildAt(0).Size() >= totalSpace && (i != 0 || startSize != 0))
							break;

						Node a = n.SplitMe(start, totalSpace);
						if (a.ChildCount() <= 0)
							break;

						toBeReturned.AddChild(a);
						break;
					}
					else
					{
						start += nSize;
						// A child that overflows is left in place, but start still includes it, so
						// the check below ends the loop.
						if (start <= totalSpace)
						{
							toBeReturned.AddChild(n);
							children.RemoveAt(0);
						}
						
						if (start >= totalSpace)
						{
							break;
						}
					}
				}
			}

			return toBeReturned;
		}

		/// <summary>
		/// Converts a node to a TreeNode.
		/// </summary>
		/// <returns>Returns a tree node.</returns>
		public TreeNode ToTreeNode()
		{
			TreeNode cd;
			if (IsLeaf())
			{
				cd = new TreeNode(ToString());
			}
			else
			{
				int size = ChildCount();
				TreeNode[] childs = new TreeNode[size];
				for (int i = 0; i < size; i++)
				{
					childs[i] = ChildAt(i).ToTreeNode();
				}
				cd = new TreeNode(ToString(), childs);
			}
			cd.Tag = this;
			return cd;
		}

		/// <summary>
		/// Creates Xml.
		/// </summary>
		/// <param name="parent">An XML node.</param>
		/// <returns>Returns an XmlNode.</returns>
		public virtual XmlNode ToXml(XmlNode parent)
		{
			XmlNode node = parent.OwnerDocument.CreateElement(tag);
			parent.AppendChild(node);

			for (int i = 0; i < ChildCount(); i++)
				ChildAt(i).ToXml(node);

			return node;
		}
		#endregion

		#region protected methods
		protected abstract Node CloneShallow();
		protected abstract int CompareTo(Node node);

		/// <summary>
		/// Adds an attribute to an XML node.
		/// </summary>
		/// <param name="node">An XML node.</param>
		/// <param name="atNames">Names.</param>
		/// <param name="atValues">Values.</param>
		protected void AddAttributes(XmlNode node, String[] atNames, String[] atValues)
		{
			// Names and values are paired by index. Empty or null values add no attribute.
			if (atValues == null)
				return;
			for (int i = 0; i < atValues.Length; i++)
			{
				if (!String.IsNullOrEmpty(atValues[i]))
				{
					XmlAttribute attr = node.OwnerDocument.CreateAttribute(atNames[i]);
					attr.Value = atValues[i];
					node.Attributes.Append(attr);
				}

			}

		}
		#endregion

		#region child node
		/// <summary>
		/// A tag.
		/// </summary>
		private readonly String tag;
		/// <summary>
		/// An array list will be constructed when a node is added.
		/// </summary>
		protected System.Collections.ArrayList children = null;
		#endregion
	}
}
