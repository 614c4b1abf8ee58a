/*
 * Maps a service entry, found anywhere beneath the services container, to a service XML element
 * carrying its url attribute alongside the base fields.
 */
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{
	[ LinqLdapObject( ObjectClass = "zenlaDex-Service", SearchBase = "CN=Services,CN=LOCALCLUSTER,CN=Impax,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Subtree ) ]
	[ XmlRoot( ElementName = "service" ) ]
	public class Service : ModelObject
	{
		[ LinqLdapAttribute( Name = "url" ) ]
		[ XmlAttribute( AttributeName = "url" ) ]
		public string Url{ get; set; }
	}

}
