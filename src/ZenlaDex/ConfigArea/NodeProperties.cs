/*
 * A plain property bag with two flags (AllInherited, GroupDifference) and two strings (DN, Group).
 * The setters store values as given, with no checks or links between them.
 */
namespace ZenlaDex.ConfigArea
{
    public class NodeProperties
    {
        public NodeProperties()
        {
        }
        public bool AllInherited
        {
            get { return allInherited; }
            set { allInherited = value; }
        }

        public bool GroupDifference
        {
            get { return groupDifference; }
            set { groupDifference = value; }
        }

        public string DN
        {
            get { return dn; }
            set { dn = value; }
        }

        public string Group
        {
            get { return group; }
            set { group = value; }

        }
        private bool allInherited;
        private bool groupDifference;
        private string group;
        private string dn;
    }


}
