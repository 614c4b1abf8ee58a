/*
 * Translates a role between its directory values and the shapes that XML and REST clients see. The
 * directory DN and the slash path convert into each other. Profile mappings are packed into
 * "domain=...,..." strings for storage. The profile reference is derived from the role's id.
 * Licenses are computed lazily from a model-wide role-to-license map by path prefix. All projects
 * every role into search references.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Web.Rest;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{
    /// <summary>
    /// Maps to directory entries of class zenlaDex-Role under the Roles container; the same
    /// container is the parent-ref root, so role paths are relative to it.
    /// </summary>
    [RestPath("role", "roles/flat"), LinqLdapObject(ObjectClass = "zenlaDex-Role", SearchBase = "CN=Roles,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Subtree), XmlRoot(ElementName = "role")]
    public class Role : ModelObject
    {
        /// <summary>
        /// One profile mapping: an optional domain, written as an attribute, and the mapped value
        /// as element text.
        /// </summary>
        public class UserProfileMapping
        {
            [XmlAttribute(AttributeName = "domain")]
            public string Domain { get; set; }

            [XmlText]
            public string Value { get; set; }
        }

        private string path;
        private List<Ref> licenses;

        [XmlAttribute(AttributeName = "revision"), LinqLdapAttribute(Name = "whenChanged")]
        public override string Revision { get; set; }

        [XmlAttribute(AttributeName = "version"), LinqLdapAttribute(Name = "zenlaDex-Revision")]
        public string Version { get; set; }

        [XmlIgnore, LinqLdapAttribute(Name = "distinguishedName")]
        public string DN { get; set; }

        [XmlElement("parent")]
        [LinqLdapParentRef(Root = "CN=Roles,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com")]
        public Ref Parent { get; set; }

        [XmlArray("roles"), XmlArrayItem("role"), LinqLdapChildObject("zenlaDex-Role")]
        public List<RoleRef> Children { get; set; }

        [XmlAttribute(AttributeName = "path")]
        public string Path
        {
            get
            {
                // The path is derived from the DN on first read and then cached, so a DN assigned
                // directly afterwards does not refresh it.
                if (path == null && DN != null)
                    path = DN.ConvertDnToPath();
                return path;
            }
            set
            {
                path = value;
                DN = path.ConvertPathToDn();
            }
        }

        [XmlArray("users"), XmlArrayItem("user"), LinqLdapObjectRef(Name = "zenlaDex-MemberUsers", Prefix = "../user")]
        public List<Ref> Users { get; set; }

        [XmlArray("permissions"), XmlArrayItem(ElementName = "permission", Type = typeof(Ref)), LinqLdapObjectRef(Name = "zenlaDex-Permissions", Prefix = "../permission")]
        public List<Ref> Permissions { get; set; }

        [XmlIgnore]
        [LinqLdapAttribute(Name = "zenlaDex-UserProfileMapping")]
        public string[] MappingStrings
        {
            get
            {
                // Each mapping becomes "domain=<Domain>,<Value>", the form the setter parses back.
                var result = ProfileMappings != null ? new string[ProfileMappings.Count] : new string[0];
                for (int i = 0; i < result.Count(); i++)
                    result[i] = string.Format("domain={0},{1}", ProfileMappings[i].Domain, ProfileMappings[i].Value);
                return result;
            }

            set
            {
                // Assigning replaces the whole list. With the prefix, the domain ends at the first
                // comma: for "domain=EMEA,x" the comma is at 11, split is 12, the domain is the 4
                // characters from 7 ("EMEA") and the value is "x". Without it, Domain stays null
                // and the whole string is the value.
                ProfileMappings = new List<UserProfileMapping>();
                UserProfileMapping item;
                foreach (string mapping in value)
                {
                    item = new UserProfileMapping();
                    ProfileMappings.Add(item);
                    int split = 0;
                    if (mapping.StartsWith("domain="))
                    {
                        split = mapping.IndexOf(",") + 1;
                        item.Domain = mapping.Substring(7, split - 8);
                    }
                    item.Value = mapping.Substring(split);
                }
            }
        }

        [XmlArray(ElementName = "mapping"), XmlArrayItem(ElementName = "source", Type = typeof(UserProfileMapping))]
        public List<UserProfileMapping> ProfileMappings { get; set; }

        [XmlElement("profile")]
        public Ref Profile
        {
            get
            {
                // The profile id is the last path segment of the role id, so an id "x/y/42" gives
                // "../profile/42"; the setter discards input because the value is always
                // recomputed.
                string profileId = Id.Substring(Id.LastIndexOf("/") + 1);
                return new Ref
                    {
                        Id = "../profile/" + profileId,
                        Name = Name,
                        Revision = Revision
                    };
            }
            set { }
        }

        [XmlArray("licenses"), XmlArrayItem("license")]
        public List<Ref> Licenses 
        {
            get
            {
                // Licenses are computed only when the model is present and its policy is LDAP; the
                // result, even if empty, stays cached until the setter replaces it.
                if (licenses == null && Model != null && Model.Policy.IsLdap)
                {
                    licenses = new List<Ref>();
                    if (Path != null && Model != null)
                    {
                        string path = Path;
                        var roleToLicenseMap = LicenseWorkingSet.GetRoleToLicenseMap(Model);
                        foreach (string contextPath in roleToLicenseMap.Keys)
                        {
                            // A context path applies when it equals the role path or is an
                            // ancestor on a segment boundary: "a/b" applies to "a/b" and "a/b/c"
                            // but not "a/bc". Licenses from an ancestor are flagged Inherited on
                            // the Ref objects taken from the map.
                            if (path.StartsWith(contextPath) && (path.Length == contextPath.Length || contextPath.EndsWith("/") || path[contextPath.Length] == '/'))
                                foreach (Ref r in roleToLicenseMap[contextPath])
                                {
                                    if (!path.Equals(contextPath))
                                        r.Inherited = true;
                                    licenses.Add(r);
                                }
                        }
                    }
                }
                return licenses;
            }
            set { licenses = value; }
        }

        public static IEnumerable<SearchRef> All(string pathPrefix, UserModel userModel)
        {
            // Hrefs are the role and parent ids behind pathPrefix; a role without a parent gets a
            // null Parent.
            return userModel.Roles.Select(role => new SearchRef
            {
                HRef = pathPrefix + role.Id,
                Name = role.Name,
                Type = "role",
                Parent = role.Parent != null ?
                    new SearchRef { HRef = pathPrefix + role.Parent.Id, Name = role.Parent.Name, Type = "role", Revision = role.Parent.Revision } : null,
                Revision = role.Revision
            });
        }
    }
}
