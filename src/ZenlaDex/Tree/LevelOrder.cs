using System.Collections;
using System.Collections.Generic;

namespace ZenlaDex.Tree
{
    /// <summary>
    /// The nodes of a tree level by level: the root, then its children, then theirs.
    /// </summary>
    public class LevelOrder<T> : IEnumerable<T> where T : ITreeNode
    {
        private readonly T root;

        public LevelOrder(T root)
        {
            this.root = root;
        }

        public IEnumerator<T> GetEnumerator()
        {
            Queue<T> queue = new Queue<T>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                T node = queue.Dequeue();
                yield return node;
                foreach (ITreeNode child in node.Children)
                {
                    queue.Enqueue((T)child);
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
