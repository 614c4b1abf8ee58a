/*
 * Pairs a shown text with a stored value for list controls; ToString returns the display text,
 * which a ComboBox shows for objects added without a display member.
 */
namespace ZenlaDex.Framework
{
    /// <summary>
    /// Item with a display text and a value for use in combo boxes.
    /// </summary>
    public class ComboItem
    {
        private string displayMember;
        private string valueMember;

        public string DisplayMember
        {
            get { return displayMember; }
            set { displayMember = value; }
        }

        public string ValueMember
        {
            get { return valueMember; }
            set { valueMember = value; }
        }

        /// <summary>
        /// Leaves both members null until set.
        /// </summary>
        public ComboItem()
        {
        }

        public ComboItem(string displayMember, string valueMember)
        {
            this.displayMember = displayMember;
            this.valueMember = valueMember;
        }

        /// <summary>
        /// Returns null if no display text was given.
        /// </summary>
        public override string ToString()
        {
            return displayMember;
        }
    }
}
