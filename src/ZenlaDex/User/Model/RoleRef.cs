/*
 * Represents a role entry as a model object whose distinguished name and slash-separated path are
 * two views of one value: setting either recomputes the other through the private converters,
 * which use the same user-root suffix and rules as the string extensions in ModelExtensions.
 * Revision maps to whenChanged and Version to zenlaDex-Revision, while Parent is a plain
 * serialized reference.
 */
namespace ZenlaDex.User.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
    using System.Xml.Schema;
    using System.Xml.Serialization;
    using ZenlaDex.DirectoryServices;
    using ZenlaDex.DirectoryServices.Linq;

    /// <summary>
    /// Role
    /// </summary>
    [LinqLdapObject(ObjectClass = "zenlaDex-Role", Prefix = "../role", SearchBase = "CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.OneLevel)]
    public class RoleRef: ModelObject
    {
        private const string UserRoot = "CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com";

        /// <summary>
        /// The XML revision attribute comes from the entry's whenChanged timestamp, unlike Profile,
        /// which serializes zenlaDex-Revision as version.
        /// </summary>
        [LinqLdapAttribute(Name = "whenChanged")]
        [XmlAttribute(AttributeName = "revision")]
        public override string Revision
        {
            get;
            set;
        }

        [LinqLdapAttribute(Name = "zenlaDex-Revision"), XmlIgnore]
        public int Version
        {
            get;
            set;
        }

        [XmlElement("parent")]
        public Ref Parent
        {
            get;
            set;
        }

        string path;
        string dn;

        [LinqLdapAttribute(Name = "distinguishedName"), XmlIgnore]
        public string DN
        {
            get { return this.dn; }
            // Setting the DN refreshes path, so an entry read from the directory fills both.
            set 
            { 
                this.dn = value;
                this.path = RoleDNToPath(dn);
            }
        } 

        [XmlAttribute(AttributeName = "path")]
        public string Path
        {
            get { return this.path; }

            // Setting the path refreshes dn; a null path yields an empty DN.
            set
            {
                this.path = value;
                this.dn = PathToRoleDN(path);
            }
        }

        /// <summary>
        /// RoleDNToPath
        /// </summary>
        /// <param name="dn"></param>
        /// <returns></returns>
        private static string RoleDNToPath(string dn)
        {
            // Example: "CN=Nurse,CN=Staff," plus UserRoot loses the comma and root, leaves
            // CN=Nurse and CN=Staff, strips each three-character prefix and folds them into
            // "Staff/Nurse", top level first; a DN no longer than the root gives an empty path.
            if (dn.Length > UserRoot.Length)
            {
                var rdns = dn.Remove(dn.Length - UserRoot.Length - 1).Split(',');
                var rolePath = (from s in rdns select s.Substring(3))
                            .Aggregate((path, next) => next + '/' + path);
                return rolePath;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// PathToRoleDN
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static string PathToRoleDN(string path)
        {
            // Reverses RoleDNToPath: "Staff/Nurse" becomes "CN=Nurse,CN=Staff" and then gets ","
            // plus UserRoot appended; the root is added only to a non-empty result.
            var dn = ( path == null ) ? string.Empty :
                (from s in path.Split('/') select "CN=" + s)
                    .Aggregate((rdn, next) => next + ','  + rdn );
            if( 0 < dn.Length ) dn += ',' + UserRoot;
            return dn;
        }

        /// <summary>
        /// PathSpecified
        /// </summary>
        public bool PathSpecified
        {
            // XmlSerializer reads this Specified property to decide whether to write the path
            // attribute, so the attribute is omitted only when Path is null.
            get { return (this.Path != null); }
        }

    }

}
