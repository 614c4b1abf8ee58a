/*
 * Carries a GroupTree mouse-down to subscribers: the clicked node, which may be null, the raw
 * mouse arguments, and whether the click changed that node's check.
 */
using System;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;

namespace ZenlaDex.Framework
{
    public class GroupTreeMouseDownEventArgs : EventArgs
    {
        public Node Node { get; set; }

        public MouseEventArgs MouseArgs { get; set; }

        public Boolean CheckChanged { get; set; }

        public GroupTreeMouseDownEventArgs()
        {
        }

        public GroupTreeMouseDownEventArgs(Node node, MouseEventArgs mouseArgs, Boolean checkChanged)
        {
            Node = node;
            MouseArgs = mouseArgs;
            CheckChanged = checkChanged;
        }
    }
}
