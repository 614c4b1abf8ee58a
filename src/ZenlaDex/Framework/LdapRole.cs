/*
 * Holds one LDAP group's display name, distinguished name and ID. GroupTree keeps one in each
 * node's Tag and matches checks against RoleId.
 */
using System;

namespace ZenlaDex.Framework
{
    public class LdapRole
    {
        public string RoleName { get; set; }

        public string RoleDn { get; set; }

        public string RoleId { get; set; }

        public LdapRole(String name, String dn, String id)
        {
            this.RoleName = name;
            this.RoleDn = dn;
            this.RoleId = id;
        }
    }
}
