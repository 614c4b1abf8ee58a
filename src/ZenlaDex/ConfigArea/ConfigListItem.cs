/*
 * Pairs a display string with any value object; both are set in the constructor and can be changed
 * later through properties.
 */
namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for ConfigListItem.
	/// </summary>
	public class ConfigListItem
	{
        private string displayMember;
        private object valueMember;

        public string DisplayMember 
        {
            get { return displayMember; }
            set { displayMember = value; }
        }

        public object ValueMember 
        {
            get { return valueMember; }
            set { valueMember = value; }
        }

        public ConfigListItem(string displayMember, object valueMember)
        {
            this.displayMember = displayMember;
            this.valueMember = valueMember;
        }
	}
}
