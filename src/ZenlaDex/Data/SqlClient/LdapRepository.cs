/*
 * Implements ILdapRepository over one Ldap instance, which is bound to the resource pool's name.
 * Search passes fixed paging and result options to Ldap.Search. ReplaceAttributes and Add copy the
 * caller's string dictionary into the ListDictionary form that Ldap accepts.
 */
using ZenlaDex.DirectoryServices;
using ZenlaDex.DirectoryServices.Ldap;
using System.Collections.Generic;
using System.Collections.Specialized;
using ZenlaDex.ResourcePool;

namespace ZenlaDex.Data.SqlClient
{
    public class LdapRepository : ILdapRepository
    {
        private readonly Ldap ldap;

        public LdapRepository(IResourcePool pool)
        {
            ldap = new Ldap(pool.Name);
        }

        /// <summary>
        /// The filler callback receives the results; nothing is returned from this method itself.
        /// </summary>
        public void Search(string baseLocation, Scope scope, string filter, string[] attributes,LdapSearchFiller fillerFunction)
        {
            ldap.Search(baseLocation, scope, filter, attributes, false, 0, 0, fillerFunction, 500);
        }

        public void ReplaceAttributes(string dn, IDictionary<string,string> attributesToModify)
        {
            var attributes = new ListDictionary();
            // Each key is assigned, not added, so the copy keeps exactly one value per attribute
            // name.
            foreach (var item in attributesToModify)
            {
                attributes[item.Key] = item.Value;
            }
            ldap.ModifyReplace(dn, attributes);
            
        }

        public void Delete(string dn)
        {
            ldap.Delete(dn);
        }

        public void Add(string dn, IDictionary<string, string> attributes)
        {
            var ldapAttributes = new ListDictionary();
            foreach (var item in attributes)
            {
                ldapAttributes[item.Key] = item.Value;
            }
            ldap.Add(dn, ldapAttributes);
        }

    }
}
