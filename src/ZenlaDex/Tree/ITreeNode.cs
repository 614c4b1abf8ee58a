using System.Collections.Generic;

namespace ZenlaDex.Tree
{
    /// <summary>
    /// A node of a tree: its parent (null at the root) and its children.
    /// </summary>
    public interface ITreeNode
    {
        IEnumerable<ITreeNode> Children { get; }

        ITreeNode Parent { get; }
    }
}
