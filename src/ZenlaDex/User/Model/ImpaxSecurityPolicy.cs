/*
 * Maps a single directory policy object, found at a fixed search base with base scope, to a REST
 * resource and XML document whose text is the configuration and whose amendment attribute counts
 * changes to it.
 */
using System.Linq;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{
    [RestPath("securityPolicy")]
    [LinqLdapObject(ObjectClass = "zenlaDex-ImpaxPolicy", SearchBase= "CN=Policy,CN=Security,CN=User,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Base, Prefix="securityPolicy")]
    [XmlRoot(ElementName = "securityPolicy")]
    public class ImpaxSecurityPolicy : ModelObject
    {
        [LinqLdapAttribute(Name="distinguishedName")]
        [XmlIgnore]
        public string DN { get; set; }

        [XmlText]
        [LinqLdapAttribute(Name = "zenlaDex-Configuration")]
        public string Configuration { get; set; }

        [XmlAttribute(AttributeName = "amendment")]
        [LinqLdapAttribute(Name = "zenlaDex-Amendment")]
        public string Amendment { get; set; }

        public static ImpaxSecurityPolicy Get(UserModel userModel)
        {
            // Under standard LINQ semantics First throws when no policy object is found.
            return userModel.ImpaxSecurityPolicy.Select(p => p).First();
        }

        public bool UpdateAmendment()
        {
            // Amendment must be decimal text that fits an unsigned 32-bit value, and a null string
            // converts to 0. For example, "41" becomes 42, is stored back as "42", and the object
            // is then written through Update, whose result is returned.
            uint am = System.Convert.ToUInt32(this.Amendment, 10);
            am += 1;
            this.Amendment = am.ToString();
            return ModelExtensions.Update(this);
        }
    }
}
