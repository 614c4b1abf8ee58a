using System.Linq;
using System.Xml;
using System.Xml.Serialization;


using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{
    /**
    * This class is used to contain a document that describe the Group name to tenant 
    * mapping rule as read from the LDAP directory.  
    **/
    [LinqLdapObject(
        ObjectClass = "zenlaDex-ImpaxPolicy",
        SearchBase = "CN=GroupNameMappingPolicy,CN=Enterprise,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com",
        Scope = SearchScope.Base)]
    [XmlRoot(ElementName = "groupnamemappingpolicy")]
    public class GroupNameMappingPolicy : ModelObject
    {
        [XmlElement("configuration")]
        [LinqLdapAttribute(Name = "zenlaDex-Configuration")]
        public string Configuration { get; set; }
    }
}
