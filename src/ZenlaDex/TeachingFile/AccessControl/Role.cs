/*
 * Role entry holding a profile DN and a name, with a child collection created on first access so
 * Children never returns null.
 */
namespace ZenlaDex.TeachingFile.AccessControl
{
    class Role
    {
        public string ProfileDN;
         
        public string Name;

        RoleCollection children;

        public Role(string profileDN, string name)
        {
            ProfileDN = profileDN;
             Name = name;
         }

        public RoleCollection Children
        {
            get
            {
                if (children == null)
                {
                    children = new RoleCollection();
                }
                return children;
            }
        }

    }
}
