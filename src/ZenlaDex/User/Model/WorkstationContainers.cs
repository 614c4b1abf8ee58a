using System.Collections.Generic;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{
    /// <summary>
    /// Reads the single Workstations configuration entry with base scope; its child entries of
    /// class "zenlaDex-Workstations" fill Containers.
    /// </summary>
    [LinqLdapObject(ObjectClass = "zenlaDex-WorkstationContainer", SearchBase = "cn=Workstations,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope = SearchScope.Base)]
    [XmlRoot(ElementName = "workstationContainers")]
    public class WorkstationContainers
    {
        [XmlArrayItem("container")]
        [XmlArray("containers")]
        [LinqLdapChildObject("zenlaDex-Workstations")]
        public List<WorkstationContainer> Containers { get; set; }
    }
}
