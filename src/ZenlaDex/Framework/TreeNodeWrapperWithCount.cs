/*
 * Wraps a tree Node in the generic ITreeNode interface and works out a user count for each node.
 * Count adds the numbers passed to AddUsersToCount to the stored UserCount of a role row in the
 * node's Tag. The stored count is added only while the node's data is not yet loaded, which the
 * HasRoleLoaded predicate decides, or HasUserDescendants when no predicate is set. Children wraps
 * each child node as it is enumerated. Child wrappers take this node as Parent and share the
 * predicate, but start with a zero count.
 */
namespace ZenlaDex.Framework
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using ZenlaDex.Tree;
    using Crownwood.Magic.Controls;

    #endregion

    internal class TreeNodeWrapperWithCount : ITreeNode<Node>
    {
        int count;
        public void AddUsersToCount(int numberOfUsers)
        {
            count += numberOfUsers;
        }

        public int Count
        {
            get
            {
                int realCount = count;
                // For example, with 2 added and a role row holding UserCount 5, the count is 7
                // before loading and 2 after. A non-role Tag, or a null UserCount, adds nothing.
                if (!HasDataLoaded())
                {
                    var nodeData = Value.Tag as ZenlaDex.User.Data.RoleData.RoleRow;
                    if (nodeData != null && !nodeData.IsUserCountNull())
                        realCount += nodeData.UserCount;
                }

                return realCount;
            }
        }

        public bool HasUserDescendants { get; set; }

        bool HasDataLoaded()
        {
            // With no predicate set, HasUserDescendants counts as "loaded" and turns off the
            // stored role count.
            if (HasRoleLoaded == null)
                return HasUserDescendants;

            return HasRoleLoaded(this);
        }
        
        public Predicate<TreeNodeWrapperWithCount> HasRoleLoaded { get; set; }

        public bool IsRole
        {
            get { return Value.Tag is ZenlaDex.User.Data.RoleData.RoleRow; }
        }

        public bool IsUser
        {
            get
            {
                return Value.Tag is ZenlaDex.User.Data.RoleData.UserProfileRow || Value.Tag is ZenlaDex.User.Data.UserData.UserRow; 
            }
        }

        #region ITreeNode Members

        public IEnumerable<ITreeNode> Children
        {
            get
            {
                // Every enumeration creates fresh wrappers, so counts added to a child that was
                // yielded earlier are not seen in a later enumeration.
                foreach (Node child in Value.Nodes)
                {
                    var node = new TreeNodeWrapperWithCount();
                    node.Value = child;
                    node.Parent = this;
                    node.HasRoleLoaded = HasRoleLoaded;
                    yield return node;
                }
            }
        }

        #endregion

        #region ITreeNode<Node> Members

        public ITreeNode Parent { get; private set; }

        public Node Value { get; set; }
        #endregion
    }
}
