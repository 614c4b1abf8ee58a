/*
 * Two event-argument types: one carries a tree node count, the other a node object of any type.
 * Each stores its constructor value behind a settable property, so handlers can overwrite it.
 */
using System;

namespace ZenlaDex.Framework
{
    public class TreeNodeCountChangedEventArgs : EventArgs
    {
        private int treeNodeCount;

        public TreeNodeCountChangedEventArgs(int nodeCount)
        {
            this.treeNodeCount = nodeCount;
        }
        /// <summary>
        /// g/s  Count
        /// </summary>
        public int TreeNodeCount
        {
            get { return this.treeNodeCount; }
            set { this.treeNodeCount = value; }
        }
    } 

    public class NavigatorEventArgs : EventArgs
    {
        private object item;
        /// <summary>
        /// The item is stored as given, including null; no type check is made.
        /// </summary>
        public NavigatorEventArgs(object item)
        {
            this.item = item;
        }
        /// <summary>
        ///  treeNode object
        /// </summary>
        public Object Node
        {
            get { return this.item; }
            set { this.item = value; }
        }
    }
}
