/*
 * Maps a directory user object in the Users container to XML, exposing its disabled state, contact
 * fields and password. Setting Password also fills UnicodePwd, the byte form that the directory
 * attribute takes.
 */
using System;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using System.Text;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{
    [LinqLdapObject(
        ObjectClass = "user",
        // only look in the immediate Users container 
        SearchBase = "CN=Users,CN=healthcare,DC=quatenex,DC=com",
        Scope = SearchScope.OneLevel)]
    [XmlRoot(ElementName = "ldapUser")]
    public class LdapUser : ModelObject
    {
        [XmlIgnore]
        [LinqLdapAttribute(Name = "distinguishedName")]
        public string DN { get; set; }

        [LinqLdapAttribute(Name = "msDS-UserAccountDisabled")]
        [XmlIgnore]
        public bool? UserAccountDisabled { get; set; }

        [XmlAttribute(AttributeName = "disabled")]
        public bool Disabled {
            // A missing directory value reads as not disabled.
            get { return UserAccountDisabled.HasValue ? UserAccountDisabled.Value : false; }
            set { UserAccountDisabled = value; }
        }

        [XmlIgnore]
        public bool DisabledSpecified { get { return UserAccountDisabled.HasValue; } }

        [XmlElement("userid")]
        [LinqLdapAttribute(Name = "uid")]
        public string Userid { get; set; }

        [XmlElement("company")]
        [LinqLdapAttribute(Name = "company")]
        public string Company { get; set; }

        [XmlElement("phone")]
        [LinqLdapAttribute(Name = "homePhone")]
        public string Phone { get; set; }

        [XmlElement("address")]
        [LinqLdapAttribute(Name = "homePostalAddress")]
        public string Address { get; set; }


        [XmlElement("email")]
        [LinqLdapAttribute(Name = "mail")]
        public string Email { get; set; }

        [XmlAttribute(AttributeName = "password")]
        public string Password
        {
            get { return password; }
            set
            {
                // UnicodePwd gets the password wrapped in double quotes and encoded as UTF-16LE,
                // the form the unicodePwd attribute expects; for example abc becomes the five
                // characters "abc", which is 10 bytes. A null password clears both fields.
                password = value;
                // now when the password is set, update the unicodePwd as well.
                UnicodePwd = value != null ? Encoding.Unicode.GetBytes(String.Format("\"{0}\"", value)) : null;
            }
        }

        private string password;

        [XmlIgnore]
        [LinqLdapAttribute(Name = "unicodePwd")]
        public byte[] UnicodePwd { get; set; }

        [XmlIgnore]
        public string DataSource
        {
            get
            {
                // When DN is null, the string concatenation yields the fixed prefix alone.
                return "domain=Quatenex Healthcare," +
                    this.DN;
            }
        }
    }
}
