using System;
using System.Collections;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// A class for sorting TextAttribute items based on their DisplayName fields
	/// </summary>
    public class TextAttributeSorter : IComparer
    {
        #region IComparer Members

        public int Compare(Object x, Object y)
        {
            // Both casts yield null for any other type, so a foreign or null entry throws
            // NullReferenceException on the DisplayName access below; the comparison ignores case.
            TextAttribute first = x as TextAttribute;
            TextAttribute second = y as TextAttribute;

            // No check needs to be done as to whether the objects are the correct type
            // as this sorter is only called internally

            return string.Compare(first.DisplayName, second.DisplayName, true);
        }

        #endregion
    }
}
