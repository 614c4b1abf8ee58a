using System;
using System.Collections;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// A class for sorting XMLComboBoxItems on the database value
	/// </summary>
    public class XMLComboBoxItemSorter : IComparer
    {
        #region IComparer Members

        public int Compare(Object x, Object y)
        {
            // Sorts on DatabaseValue ignoring case, not on the display text; any other element
            // type casts to null and throws on access.
            XMLComboBoxItem first = x as XMLComboBoxItem;
            XMLComboBoxItem second = y as XMLComboBoxItem;

			// No check needs to be done as to whether the objects are the correct type
			// as this sorter is only called internally

            return string.Compare(first.DatabaseValue, second.DatabaseValue, true);
        }

        #endregion
    }

}
