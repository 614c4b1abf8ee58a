using System;
using System.Collections.Generic;

namespace ZenlaDex.Clinical.Data
{
    // DateComparer is used to sort comment list on change date - CCRADIM-15172
    // therefore added Compare method here

    public class CommentDateComparer : System.Collections.IComparer
    {
        /// <summary>
        /// Orders non-Comment objects first, then comments without a change date, then the rest by
        /// ChangeDate ascending. The same reference compares equal.
        /// </summary>
        public int Compare(object x, object y)
        {
            if (object.ReferenceEquals(x, y))
            {
                return 0;
            }

            Comment cObject = x as Comment;
            if (cObject == null)
            {
                return -1;
            }

            Comment cObject1 = y as Comment;
            if (cObject1 == null)
            {
                return 1;
            }

            if (!cObject.ChangeDateSpecified)
            {
                return cObject1.ChangeDateSpecified ? -1 : 0;
            }
            else
            {
                if (!cObject1.ChangeDateSpecified)
                {
                    return 1;
                }
                else
                {
                    return cObject.ChangeDate.CompareTo(cObject1.ChangeDate);
                }
            }
        }
    }
}
