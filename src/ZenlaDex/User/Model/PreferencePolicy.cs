/*
 * Declares the preference policy as a REST resource and XML document backed by one directory
 * object at a fixed search base; its Configuration string holds the XML that this partial class's
 * cached preference-name getters parse.
 */
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Web.Rest;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{
    [RestPath("preferencepolicy")]
    [XmlRoot(ElementName = "preferencepolicy")]
    [LinqLdapObject(ObjectClass = "zenlaDex-ImpaxPolicy", SearchBase = "CN=PreferencePolicy,CN=Enterprise,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Base)]
    public partial class PreferencePolicy : ModelObject
    {
        [XmlElement("configuration")]
        [LinqLdapAttribute(Name = "zenlaDex-Configuration")]
        public string Configuration { get; set; }
    }
}
