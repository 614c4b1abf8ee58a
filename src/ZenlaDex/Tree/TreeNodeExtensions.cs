using System.Collections.Generic;

namespace ZenlaDex.Tree
{
    /// <summary>
    /// Walks of a tree of ITreeNode: the nodes below a node (parents before their children) and
    /// the nodes above it (nearest first).
    /// </summary>
    public static class TreeNodeExtensions
    {
        public static IEnumerable<ITreeNode> GetDescendants(this ITreeNode node)
        {
            foreach (ITreeNode child in node.Children)
            {
                yield return child;
                foreach (ITreeNode descendant in child.GetDescendants())
                {
                    yield return descendant;
                }
            }
        }

        public static IEnumerable<ITreeNode> GetDescendantsAndSelf(this ITreeNode node)
        {
            yield return node;
            foreach (ITreeNode descendant in node.GetDescendants())
            {
                yield return descendant;
            }
        }

        public static IEnumerable<ITreeNode> GetAncestors(this ITreeNode node)
        {
            for (ITreeNode parent = node.Parent; parent != null; parent = parent.Parent)
            {
                yield return parent;
            }
        }
    }
}
