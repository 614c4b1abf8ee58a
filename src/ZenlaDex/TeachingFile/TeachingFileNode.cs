using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;


using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Xml.Serialization;

namespace ZenlaDex.TeachingFile
{
	/// <summary>
	/// Encapsulation of the TreeNode class.  Operations specific to the teaching file's
	/// inner workings that exceed the standard the standard operations of the TreeNode are packaged
	/// together in this class to make the TreeNode operate more as part of the model in an MVC paradigm.
	/// </summary>
	public class TeachingFileNode
	{
        private static readonly IComparer comparer = new TreeNodeComparer();

		private const int FolderImageIndex = 0;
		private const int ImageImageIndex = 2;
        
		private readonly TreeMap map;
		private readonly TreeNode node;

		/// <summary>
		/// Constructor.
		/// </summary>
		public TeachingFileNode(TreeMap map, TreeNode node)
		{
			this.map = map;
			this.node = node;
		}

		/// <summary>
		/// Folder nodes (image index 0) use FOLDER_REF and every other node uses ITEM_REF. The
		/// result is null when the tag is missing or is not a DataRow.
		/// </summary>
		private static string GetReference(TreeNode node) 
		{
			string reference = null;
			if(null != node && null != node.Tag)
			{
				DataRow data = node.Tag as DataRow;
				if(null != data)
				{
					reference = (node.ImageIndex == FolderImageIndex) ? data["FOLDER_REF"].ToString() : data["ITEM_REF"].ToString();
				}
			}
			return reference;
		}

		/// <summary>
		/// Clone the underlying node.
		/// </summary>
		/// <returns>A clone of the underlying TreeNode</returns>
		public TeachingFileNode Clone()
		{
			// TreeNode.Clone copies the whole subtree. The copy shares this map but is not indexed
			// in it.
			return new TeachingFileNode(this.map, (TreeNode)this.node.Clone());
		}

		/// <summary>
		/// Search for the target among the children of this node
		/// </summary>
		/// <param name="target"></param>
		/// <returns>boolean result</returns>
		public bool ContainsChild(TeachingFileNode target)
		{
			// This scan assumes the children are sorted by the comparer, because it stops at the
			// first child that is not less than the target. The target itself is skipped, so true
			// means some other child compares equal. With no children the result is false.
			int compareValue = -1;
			for(int i = 0; i < this.node.Nodes.Count && 0 > compareValue; ++i)
			{
				if(!this.node.Nodes[i].Equals(target.TreeNode))
				{
					compareValue = TeachingFileNode.comparer.Compare(this.node.Nodes[i], target.TreeNode);
				}
			}
			return 0 == compareValue;
		}

		/// <summary>
		/// Tests if a folder has a child with the specified name
		/// </summary>
		/// <param name="name">the child name</param>
		/// <returns>whether or not there is a child with the specified name</returns>
		public bool ContainsChildName(string name)
		{
			int compareValue = -1;
			// The comparison runs in the increment, so each child is tested before the loop
			// condition is checked again. Names match ignoring case under the invariant culture,
			// and the same sorted-order early stop applies.
			for(int i = 0; i < this.node.Nodes.Count && 0 > compareValue; compareValue = string.Compare(this.node.Nodes[i].Text, name, true, System.Globalization.CultureInfo.InvariantCulture), ++i)
			{
			}
			return 0 == compareValue;
		}

		/// <summary>
		/// Test if the underlying node equals the underlying node of the given TeachingFileNode
		/// </summary>
		/// <param name="teachingFileNode"></param>
		/// <returns>boolean result</returns>
		public bool Equals(TeachingFileNode teachingFileNode)
		{
			// This compares the wrapped TreeNode instances, not the wrappers. A null argument
			// throws.
			return node.Equals(teachingFileNode.TreeNode);
		}

		/// <summary>
		/// Gathers a collection of global study identifiers from the nodes of the underlying tree node.
		/// </summary>
		/// <returns>A collection of GlobalStudyId instances</returns>
		public ICollection GetDescendantGlobalStudyIds()
		{
			ArrayList studyids = new ArrayList();
			// Only item nodes (image index 2) that have a non-null study id are added, and this
			// node itself is included.
			PreorderTreeTraversal(this.node, new VisitNode(new NodeItemCollector(this.map, studyids).CollectDescendantGlobalStudyIds));
			return studyids;
		}

		/// <summary>
		/// Place the teaching file node and all of its children into the tree map index.
		/// </summary>
		public void Index()
		{
			// Nodes without a reference are skipped.
			PreorderTreeTraversal(this.node, new VisitNode(this.IndexVisitor));
		}

		/// <summary>
		/// Query whether or not this node is a folder node to another node.
		/// </summary>
		/// <returns>True if the node represents a folder, false otherwise</returns>
		public bool IsFolder()
		{
			return (node.ImageIndex == FolderImageIndex);
		}
		
		/// <summary>
		/// Attempts to obtain a global folder identifier from the backing tag instance on the node instance.  In
		/// the event that no such global folder identifier exists, a value is manufactured and returned.
		/// </summary>
		public GlobalFolderId GlobalFolderId
		{
			get
            {
                GlobalFolderId result = null;
                // A missing column makes the DataRow indexer throw. DBNull and empty strings fall
                // through to a newly made id, which is never written back to the row.
                object data = this.node.Tag is DataRow ? ((DataRow) this.node.Tag)["GLOBAL_FOLDER_ID"] : null;
                if (null != data)
                {
                    if (data is GlobalFolderId)
                    {
                        result = (GlobalFolderId) data;
                    }
                    else if (data is string)
                    {
                        string text = (string) data;
                        if (0 < text.Length)
                        {
                            
                            result = new GlobalFolderId(text);
                        }
                    }
                }
                
                if (null == result)
                {
                    result = new GlobalFolderId();
                }
                
                return result;
            }
		}

		/// <summary>
		/// Attempts to obtain a global study identifier from the backing tag instance on the tree node.  In
		/// the event that there is no global study identifier,  a null reference is returned.
		/// </summary>
		public GlobalStudyId GlobalStudyId
		{
			get { 
                GlobalStudyId result = null;
                // A string value is read as XML. DBNull and empty strings give null.
                object data = this.node.Tag is DataRow ? ((DataRow) this.node.Tag)["GSID"] : null;
                if (null != data)
                {
                    if (data is GlobalStudyId)
                    {
                        result = (GlobalStudyId) data;
                    }
                    else if (data is string)
                    {
                        string text = (string) data;
                        if (0 < text.Length)
                        {
                            result = SerializationHelper.FromXml<GlobalStudyId>(text);
                        }
                    }
                }
                
                return result; }
		}

		/// <summary>
		/// Test if the underlying node has the node associated with
		/// the teaching file node as a descendant
		/// </summary>
		/// <param name="teachingFileNode"></param>
		/// <returns>boolean result</returns>
		public bool HasDescendant(TeachingFileNode teachingFileNode)
		{
			// A node is never its own descendant, even though the collected list includes the
			// start node.
			if(this.Equals(teachingFileNode)) return false;

			ArrayList descendants = new ArrayList();
			PreorderTreeTraversal(this.node, new VisitNode(new NodeItemCollector(this.map, descendants).CollectAll));
			return descendants.Contains(teachingFileNode.TreeNode);
		}

		/// <summary>
		/// Looks to see if there is a pointer to the underlying type.
		/// </summary>
		/// <returns></returns>
		public TreeNode LookupSelf()
		{
			if(null == this.Reference) return null;
			TreeNode target;

			// Folders and items are looked up in separate indexes of the map, chosen by node type.
			if(this.IsFolder() ? this.map.TryGetFolder(this.Reference, out target) : this.map.TryGetItem(this.Reference, out target))
			{
				return target;
			}
			return null;
		}

		/// <summary>
		/// Returns the parent of the underlying node.  In the event that there is no
		/// parent node defined, this result is implied to the teaching file.
		/// </summary>
		public TeachingFileNode Parent
		{
			get 
			{
				if(node.Parent != null) return new TeachingFileNode(map, node.Parent);
				TreeNode target;
				// A top-level node's parent is the "TEACHING FILE" folder in the map. This throws
				// if that folder is not indexed.
				if(!this.map.TryGetFolder("TEACHING FILE", out target))
				{
					throw new ApplicationException("No root node found in the TreeMap");
				}
				return new TeachingFileNode(map, target);
			}
		}

		/// <summary>
		/// Retrieves a reference to the underlying node.
		/// </summary>
		public string Reference
		{
			get
			{
				return GetReference(node);
			}
		}

		/// <summary>
		/// Delete this node and all of its descendants
		/// </summary>
		public void Remove()
		{
			// Each node is removed from the map and detached from the tree, from this node down.
			PreorderTreeTraversal(this.node, new VisitNode(this.DeleteVisitor));
		}

		/// <summary>
		/// Returns the root of the underlying node.
		/// </summary>
		public TeachingFileNode Root
		{
			get
			{
				// Unlike Parent, this follows only TreeNode parents and never consults the map.
				TreeNode candidateNode = node, lastCandidateNode = candidateNode;
				while(null != candidateNode)
				{
					lastCandidateNode = candidateNode;
					candidateNode = lastCandidateNode.Parent;
				}
				return new TeachingFileNode(map, lastCandidateNode);
			}
		}

		/// <summary>
		/// Accessor that returns the underlying tree node
		/// </summary>
		public TreeNode TreeNode
		{
			get
			{
				return this.node;
			}
		}	
	
		private class NodeItemCollector
		{
			private readonly TreeMap map;
			private readonly IList itemList;

			public NodeItemCollector(TreeMap map, IList itemList)
			{
				this.map = map;
				this.itemList = itemList;
			}

			public void CollectAll(TreeNode node)
			{
				this.itemList.Add(node);
			}

			public void CollectDescendantGlobalStudyIds(TreeNode node)
			{
				if(node.ImageIndex == ImageImageIndex)
				{
					GlobalStudyId studyId = new TeachingFileNode(this.map, node).GlobalStudyId;
					if(null != studyId)
					{
						this.itemList.Add(studyId);
					}
				}
			}
		}
		
		private delegate void VisitNode(TreeNode node);

		private static void PreorderTreeTraversal(TreeNode start, VisitNode visitor)
		{
			if(null == start) throw new ArgumentException("PreorderTreeTraversal: The starting node must be valid");
			if(null == visitor) throw new ArgumentException("PreorderTreeTraversal: The visitor cannot be a null reference");

			// An explicit stack keeps deep trees off the call stack. Siblings are visited last to
			// first.
			Stack stack = new Stack();
			stack.Push(start);
			while(0 != stack.Count)
			{
				TreeNode next = (TreeNode)stack.Pop();
				// Children are pushed before the visit, so a visitor that detaches the node
				// (DeleteVisitor) still reaches its whole subtree.
				foreach(TreeNode child in next.Nodes)
				{
					stack.Push(child);
				}
				visitor(next);
			}
		}	
	
		private void DeleteVisitor(TreeNode treeNode)
		{
			if(null == treeNode)
			{
				return;
			}
			// Only tagged nodes can have a reference and so be indexed. Untagged ones skip the
			// map.
			if(null != treeNode.Tag)
			{
				this.map.Remove(treeNode);
			}
			treeNode.Remove();
		}

		private void IndexVisitor(TreeNode treeNode)
		{
			string reference = GetReference(treeNode);
			if(null != reference)
			{
				this.map[reference] = treeNode;
			}
		}
	}
}
