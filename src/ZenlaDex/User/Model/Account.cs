/*
 * Maps a user account directory entry to XML, keeping one stored data-source string of the form
 * "domain=<domain>,<source>" alongside its two parsed parts. Setting Domain or Source rebuilds the
 * whole string through the DataSource setter, which then parses it back into the domain and source
 * fields, so all three stay consistent. The linked directory user is resolved lazily from the
 * model by matching the source against user DNs.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.Framework.Web.Rest;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{
    [LinqLdapObject(ObjectClass = "zenlaDex-UserAccount", SearchBase = "CN=Profiles,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Subtree), XmlRoot(ElementName = "account")]
    public class Account : ModelObject
    {
        string dataSource;
        string domain;
        string source;
        LdapUser ldapUser;

        [XmlAttribute("version"), LinqLdapAttribute(Name = "zenlaDex-Revision")]
        public int Version { get; set; }

        [XmlAttribute(AttributeName = "type"), LinqLdapAttribute(Name = "zenlaDex-UserAccountType")]
        public string AccountType { get; set; }

        [XmlIgnore, LinqLdapAttribute(Name = "zenlaDex-DataSource")]
        public string DataSource
        {
            get
            {
                return dataSource;
            }
            set
            {
                dataSource = value;
                // Only the first comma splits, so the domain cannot contain a comma while the
                // source, often a DN, keeps all of its own: for "domain=Corp,CN=a,CN=b" the comma
                // is at 11, giving domain "Corp" (characters 7 to 11) and source "CN=a,CN=b". With
                // no comma, domain and source keep their previous values.
                int comma = value.IndexOf(',');
                if (0 < comma)
                {
                    domain = value.Substring(7, comma - 7);
                    source = value.Substring(comma + 1);
                }
            }
        }

        [XmlAttribute(AttributeName = "domain")]
        public string Domain
        {
            get
            {
                return domain;
            }
            set
            {
                // A null part is written as empty, and the current Source is carried over so only
                // the domain changes.
                DataSource = string.Format(
                    "domain={0},{1}", value ?? string.Empty, Source ?? string.Empty);
            }
        }

        [XmlAttribute(AttributeName = "source")]
        public string Source
        {
            get
            {
                return source;
            }
            set
            {
                DataSource = string.Format(
                    "domain={0},{1}", domain ?? String.Empty, value ?? String.Empty);
            }
        }

        [XmlElement(ElementName = "ldapUser")]
        public LdapUser LdapUser 
        { 
            // A user assigned here, including one set by deserialization, is returned as is and
            // skips the directory lookup.
            set { ldapUser = value; }
            get
            {
                // The directory user is only looked up for the "Quatenex Healthcare" domain, by
                // matching the source against the DN, and the result is cached once it is found.
                if (ldapUser == null && !String.IsNullOrEmpty(source) && domain != null && domain.Equals("Quatenex Healthcare") && Model != null)
                {
                    ldapUser = Model.LdapUsers.Where(a => a.DN == source).FirstOrDefault();
                }

                return ldapUser;
            }
        }        
    }
}
