/*
 * Describes a license working set read from the directory: whether it is active, how many licenses
 * are available out of the total, the license it refers to and the roles using it.
 * GetRoleToLicenseMap inverts the role references into a lookup from role path to the working sets
 * that list that role. The lookup is built on the first call and shared by every later caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using System.Xml;
using log4net;

using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model {
    [RestPath("licenseWorkingSet")]
    [LinqLdapObject(
        ObjectClass = "zenlaDex-LicenseWorkingSet",
        SearchBase = "CN=License,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com",
        Scope = SearchScope.Subtree,
        Prefix = "license"
        )]
    [XmlRoot(ElementName = "licenseWorkingSet")]
    public class LicenseWorkingSet : ModelObject {

        [LinqLdapAttribute(Name = "zenlaDex-LicenseActive")]
        [XmlAttribute(AttributeName = "active")]
        public bool Active { get; set; }

        [LinqLdapAttribute(Name = "zenlaDex-LicenseCountAvailable")]
        [XmlAttribute(AttributeName = "available")]
        public int Available { get; set; }

        [XmlAttribute(AttributeName = "total")]
        [LinqLdapAttribute(Name = "zenlaDex-LicenseCountTotal")]
        public int Total { get; set; }

        [XmlElement("license")]
        [LinqLdapObjectRef(Name = "zenlaDex-ReferencedLicenseVersion")]
        public License License { get; set; }


        [LinqLdapObjectRef(Name = "zenlaDex-RolesUsingLicenseWorkingSet", Prefix = "../role")]
        [XmlArray("roles")]
        [XmlArrayItem("role")]
        public List<RoleRef> Roles { get; set; }
        
        /// <summary>
        /// Only GetRoleToLicenseMap assigns this field, so once built it is not rebuilt for the
        /// life of the process.
        /// </summary>
        private static Dictionary<string, List<Ref>> roleToLicenseMap;

        /// <summary>
        /// The model is read only on the first call; later calls return the cached map whatever
        /// model they pass.
        /// </summary>
        public static Dictionary<string, List<Ref>> GetRoleToLicenseMap(UserModel model)
        {
            if (roleToLicenseMap == null)
            {
                lock (typeof(LicenseWorkingSet))
                {
                    // Checked again inside the lock so two threads arriving together build the map
                    // only once. The field is assigned only after the map is complete, so no
                    // reader sees it half filled.
                    if (roleToLicenseMap == null)
                    {
                        // A role referenced by two working sets gets a list with two entries, one
                        // per set, in the order the sets are enumerated.
                        var map = new Dictionary<string, List<Ref>>();
                        var licenseWorkingSets = from lws in model.LicenseWorkingSets select lws;
                        foreach (var lws in licenseWorkingSets)
                        {
                            foreach (var role in lws.Roles)
                            {
                                if (!map.ContainsKey(role.Path))
                                {
                                    map[role.Path] = new List<Ref>();
                                }
                                // Each entry points to its working set through a relative path
                                // built from the set's Id, and uses the referenced license's name
                                // as its display name.
                                map[role.Path].Add(new Ref { 
                                    Id = "../licenseworkingset/" + lws.Id,
                                    Name = lws.License.Name, 
                                    Revision = lws.Revision, 
                                    Type = "licenseWorkingSet"
                                }); 
                            }
                        }
                        roleToLicenseMap = map;
                    }
                }
            }
            return roleToLicenseMap;
        }
    }
}
