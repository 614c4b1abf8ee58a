/*
 * Lets report option combo items be sorted by their displayed text.
 */
using System;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog
{
    /// <summary>
    /// A combo item that sorts by its display member.
    /// </summary>
    internal class SortableComboItem : Framework.ComboItem, IComparable
    {
        public SortableComboItem(string displayMember, string valueMember)
            : base(displayMember, valueMember)
        { 
        }

        /// <summary>
        /// A null argument sorts before this item; a non-null argument that is not a ComboItem
        /// throws InvalidCastException.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj != null)
            {
                ZenlaDex.Framework.ComboItem comboItem = (ZenlaDex.Framework.ComboItem)obj;
                // String.Compare here is culture-sensitive and case-sensitive.
                return String.Compare(this.DisplayMember, comboItem.DisplayMember);
            }
            else
            {
                return int.MaxValue;
            }
        }
    }
}
