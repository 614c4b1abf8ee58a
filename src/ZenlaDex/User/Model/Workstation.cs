/*
 * Describes a workstation profile found anywhere under the station containers, with its version,
 * last confirmation time and configuration links. GetWorkstationSummary groups all workstations by
 * version string. For each version it reports the greatest LastConfirmedTime seen.
 */
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Rest.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ZenlaDex.User.Model
{
    [XmlRoot(ElementName = "workstation")]
    [LinqLdapObject(
        ObjectClass = "zenlaDex-WorkstationProfile",
        SearchBase = "cn=StationContainers,cn=LOCALCLUSTER,cn=Impax,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com",
        Scope = SearchScope.Subtree)]
    public class Workstation : ModelObject
    {
        [LinqLdapAttribute(Name = "zenlaDex-WorkstationName")]
        [XmlAttribute(AttributeName = "workstationName")]
        public string Name { get; set; }

        [XmlElement("parent")]
        [LinqLdapParentRef(Root = "cn=StationContainers,cn=LOCALCLUSTER,cn=Impax,CN=Configuration,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com")]
        public Ref Parent { get; set; }

        [XmlAttribute(AttributeName = "version")]
        [LinqLdapAttribute(Name = "zenlaDex-WorkstationVersion")]
        public string Version { get; set; }

        [XmlAttribute(AttributeName = "lastconfirmedtime")]
        [LinqLdapAttribute(Name = "zenlaDex-WorkstationVersionLastConfirmedTime")]
        public string LastConfirmedTime { get; set; }

        [LinqLdapAttribute(Name = "zenlaDex-WorkstationDotNetFrameworkVersions")]
        [XmlAttribute(AttributeName = "dotnetframeworkversions")]
        public string DotNetFrameworkVersions { get; set; }

        [XmlElement(ElementName = "configuration")]
        [LinqLdapHRef(Name = "zenlaDex-Configuration")]
        public string Configuration { get; set; }

        [XmlElement(ElementName = "workstationconfiguration")]
        [LinqLdapHRef(Name = "zenlaDex-WorkstationConfiguration")]
        public string ContainerConfiguration { get; set; }

        public static XElement GetWorkstationSummary(UserModel userModel)
        {
            var summary = new XElement("workstationSummary");

            var workstations = from ws in userModel.Workstations 
                       select ws;

            // Maps each version string to the greatest confirmation time found for it so far.
            var dict = new Dictionary<string, string>();
            foreach (var ws in workstations)
            {
                var lastConfirmedTime = ws.LastConfirmedTime;
                // Times are compared as strings, so the latest time wins only when the stored
                // format sorts in time order. For example, version A at '2', A at '5' and B at '3'
                // give A→'5' and B→'3'.
                if ((!dict.ContainsKey(ws.Version)) ||
                    (lastConfirmedTime.CompareTo(dict[ws.Version]) > 0))
                {
                    dict[ws.Version] = lastConfirmedTime;
                }
            }
            
            foreach (var key in dict.Keys)
            {
                // Adds one element per distinct version, in dictionary enumeration order; lastUsed
                // carries that version's greatest time string.
                summary.Add(new XElement("workstation",
                new XAttribute("version", key),
                new XAttribute("lastUsed", dict[key])
                ));
            }

            return summary;
        }
    }
}
