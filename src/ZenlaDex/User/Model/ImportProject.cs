/*
 * Maps import project directory entries to a REST resource, serialized as importProject XML.
 */
using System.Xml.Serialization;
using ZenlaDex.Framework.Web.Rest;
using ZenlaDex.DirectoryServices.Linq;
using System.Xml;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{
    [RestPath("import/project", "import/projects"), LinqLdapObject(ObjectClass = "zenlaDex-ImportProject", SearchBase = "CN=ExportImport,CN=Services,CN=LOCALCLUSTER,CN=Impax,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Subtree), XmlRoot(ElementName = "importProject")]
    public class ImportProject : ModelObject
    {
        /// <summary>
        /// The revision comes from the directory's whenChanged value and also serves as the REST
        /// ETag.
        /// </summary>
        [XmlAttribute(AttributeName = "revision"), LinqLdapAttribute(Name = "whenChanged"), RestETag]
        public override string Revision { get; set; }

        /// <summary>
        /// The configuration is kept as raw XML, stored in one directory attribute and written as
        /// the element named configuration.
        /// </summary>
        [XmlAnyElement("configuration"), LinqLdapAttribute(Name = "zenlaDex-Configuration")]
        public XmlElement Configuration { get; set; }
    }
}
