/*
 * Maps each directory entry of class zenlaDex-Workstations, found in the subtree under the
 * Workstations configuration entry, to a workstationcontainer XML element. It carries the
 * container's workstation name, two configuration references and a list of workstation profiles
 * read from its child entries.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;

namespace ZenlaDex.User.Model
{
    [XmlRoot(ElementName = "workstationcontainer")]
    [LinqLdapObject(ObjectClass="zenlaDex-Workstations", SearchBase="cn=Workstations,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com", Scope=SearchScope.Subtree)]
    public class WorkstationContainer : ModelObject
    {
        [XmlAttribute(AttributeName = "workstationname")]
        [LinqLdapAttribute(Name="zenlaDex-WorkstationName")]
        public string WorkstationName { get; set; }
        
        /// <summary>
        /// Both configuration values are plain strings filled through LinqLdapHRef from their
        /// directory attributes. They are written as XML elements, unlike the workstation name,
        /// which is an attribute.
        /// </summary>
        [XmlElement(ElementName = "configuration")]
        [LinqLdapHRef(Name="zenlaDex-Configuration")]
        public string Configuration { get; set; }

        [XmlElement(ElementName = "containerconfiguration")]
        [LinqLdapHRef(Name="zenlaDex-WorkstationContainerConfiguration")]
        public string ContainerConfiguration { get; set; }

        /// <summary>
        /// Filled from child entries of class "zenlaDex-WorkstationProfile".
        /// </summary>
        [XmlArrayItem("workstation")]
        [XmlArray("workstations")]
        [LinqLdapChildObject("zenlaDex-WorkstationProfile")]
        public List<Workstation> Workstations { get; set; }
    }
}
