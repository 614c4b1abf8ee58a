/*
 * Maps profile definition directory entries to XML, carrying an integer version taken from
 * zenlaDex-Revision and a raw preferences element that is stored in the zenlaDex-Configuration
 * attribute.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{
    [LinqLdapObject(ObjectClass = "zenlaDex-ProfileDefinition", SearchBase = "CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Subtree), XmlRoot(ElementName = "profile")]
    public class ProfileDefinition : ModelObject
    {
        [XmlAttribute(AttributeName = "version"), LinqLdapAttribute(Name = "zenlaDex-Revision")]
        public int Version { get; set; }

        [XmlAnyElement("preferences"), LinqLdapAttribute(Name = "zenlaDex-Configuration")]
        public XmlElement Configuration { get; set; }
    }
}
