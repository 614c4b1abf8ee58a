/*
 * Binds one directory entry, read with base scope at its search base, to an amendmentpolicy XML
 * element, adding no members to ModelObject.
 */
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{
    [XmlRoot(ElementName = "amendmentpolicy")]
    [LinqLdapObject(SearchBase = "CN=Policy,CN=Security,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", ObjectClass = "zenlaDex-ImpaxPolicy", Scope = SearchScope.Base)]
    public class AmendmentPolicy : ModelObject
    {
    }
}
