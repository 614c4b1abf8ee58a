/*
 * Gives a non-generic sort order in which anything that is not a Comment ranks first, then
 * comments whose ChangeDate is not specified, then dated comments in ascending ChangeDate order.
 */
using System;
using System.Collections.Generic;

namespace ZenlaDex.Clinical.Data
{
    // DateComparer is used to sort comment list on change date
    // therefore added Compare method here

    public class CommentDateComparer : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            // The same reference, including two nulls, compares equal.
            if (object.ReferenceEquals(x, y))
            {
                return 0;
            }

            Comment xComment = x as Comment;
            if (xComment == null)
            {
                return -1;
            }

            Comment yComment = y as Comment;
            if (yComment == null)
            {
                return 1;
            }

            // Two undated comments compare equal, and an undated one ranks before a dated one.
            if (!xComment.ChangeDateSpecified)
            {
                return yComment.ChangeDateSpecified ? -1 : 0;
            }
            else
            {
                if (!yComment.ChangeDateSpecified)
                {
                    return 1;
                }
                else
                {
                    return xComment.ChangeDate.CompareTo(yComment.ChangeDate);
                }
            }
        }
    }
}
