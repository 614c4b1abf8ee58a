using System.Collections.Generic;
using ZenlaDex.User.Data;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Orders tree nodes so that untagged nodes come first, role nodes come before nodes of any
	/// other tag type, and nodes with the same tag type sort by text, ignoring case.
	/// </summary>
	public sealed class TreeNodeComparer : System.Collections.Generic.IComparer<Crownwood.Magic.Controls.Node>
	{
		public int Compare(Crownwood.Magic.Controls.Node left, Crownwood.Magic.Controls.Node right)
		{
		    // An untagged node on the left sorts before a tagged node on the right, and two untagged
		    // nodes compare as equal.
		    if (left.Tag == null)
			{
				return right.Tag == null ? 0 : -1;
			}
            if (right.Tag == null)
			{
				return 1;
			}
            if (left.Tag.GetType() != right.Tag.GetType())
            {
                if (left.Tag is RoleData.RoleRow)
                {
                    return -1;
                }

                return 1;
            }

			// Case-insensitive invariant comparison, so "admin" and "Admin" compare as equal and
			// the order does not change with the user's culture.
			return string.Compare(left.Text, right.Text, true, System.Globalization.CultureInfo.InvariantCulture);
		}
    }
}
