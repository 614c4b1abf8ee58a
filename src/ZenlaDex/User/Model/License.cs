/*
 * Maps a license version between a directory entry, found by object class under a fixed search
 * base, and an XML "license" element, with each property tied to one directory attribute and one
 * XML attribute or element. Most members are plain auto-properties. The exception is
 * LicenseFileAttributes, whose setter stores the license definition element and then fills Name
 * from its "description" child. Name has no directory attribute of its own, so it is set only
 * through that setter or by direct assignment, and whichever assignment comes later wins.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using ZenlaDex.DirectoryServices.Linq;
using ZenlaDex.Framework.Rest.Linq;

namespace ZenlaDex.User.Model
{
    [RestPath("license", "license/q")]
    [LinqLdapObject(
        ObjectClass = "zenlaDex-LicenseVersion",
        SearchBase = "CN=Installed,CN=License,CN=Quatenex,CN=healthcare,DC=quatenex,DC=com",
        Scope = SearchScope.Subtree
        )]
    [XmlRoot(ElementName = "license")]
    public class License : ModelObject
    {
        [XmlAttribute(AttributeName = "active")]
        [LinqLdapAttribute(Name = "zenlaDex-LicenseActive")]
        public bool Active { get; set; }
        [XmlAttribute(AttributeName = "everWorked")]
        [LinqLdapAttribute(Name = "zenlaDex-LicenseEverWorked")]
        public bool EverWorked { get; set; }

        [LinqLdapAttribute(Name = "zenlaDex-LicenseGraceApplicable")]
        [XmlAttribute(AttributeName = "graceApplicable")]
        public bool GraceApplicable { get; set; }
        /// <summary>
        /// The grace start and end times are kept as raw strings and are not parsed or checked
        /// here.
        /// </summary>
        [XmlAttribute(AttributeName = "graceStartTime")]
        [LinqLdapAttribute(Name = "zenlaDex-LicenseGraceStartTime")]
        public string GraceStartTime { get; set; }
        [XmlAttribute(AttributeName = "graceEndTime")]
        [LinqLdapAttribute(Name = "zenlaDex-LicenseGraceEndTime")]
        public string GraceEndTime { get; set; }

        [XmlAttribute(AttributeName = "graceInEffect")]
        [LinqLdapAttribute(Name = "zenlaDex-LicenseGraceInEffect")]
        public bool GraceInEffect { get; set; }
        /// <summary>
        /// The graceInEffect attribute is written only when it is true.
        /// </summary>
        public bool GraceInEffectSpecified { get { return GraceInEffect; } }

        [XmlAttribute(AttributeName = "gracePeriodUsed")]
        [LinqLdapAttribute(Name = "zenlaDex-LicenseGracePeriodUsed")]
        public bool GracePeriodUsed { get; set; }

        /// <summary>
        /// Written as a child "file" element rather than an attribute.
        /// </summary>
        [LinqLdapAttribute(Name = "zenlaDex-LicenseFileName")]
        [XmlElement("file")]
        public string FileName { get; set; }

        /// <summary>
        /// Setting this also derives Name from the description child. A null value throws when the
        /// child nodes are enumerated.
        /// </summary>
        [LinqLdapAttribute(Name = "zenlaDex-LicenseFileAttributes")]
        [XmlElement("licenseDefinition")]
        public XmlElement LicenseFileAttributes { 
            get { 
                return licenseFileAttributes; 
            } 
            set { 
                licenseFileAttributes = value;
                // Only direct child elements are scanned. If there are several "description"
                // children, the last one sets Name, and if there are none, Name keeps its previous
                // value.
                foreach (XmlNode node in licenseFileAttributes.ChildNodes) {
                    XmlElement elem = node as XmlElement; 
                    if (elem != null) {
                            if (elem.Name.Equals("description")) {
                                // Name is the text between the first ':' and the first '|'. For
                                // example, "Lic:Pro|x" gives "Pro". With no ':' it starts at the
                                // beginning.
                                int subStart = elem.InnerText.IndexOf(':') + 1;
                                // With no '|' this is -1, so the else branch takes the rest of the
                                // text, and "Lic:Pro" gives "Pro". A '|' before the ':' also lands
                                // there, so "a|b:c" gives "c".
                                int subEnd = elem.InnerText.IndexOf("|");
                                if (subEnd > subStart) {
                                    Name = elem.InnerText.Substring(subStart, subEnd - subStart);
                                }
                                else {
                                    Name = elem.InnerText.Substring(subStart);
                                }
                            }
                    }
                }
            }
        }
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Holds whatever was last assigned and stays null until the setter runs.
        /// </summary>
        private XmlElement licenseFileAttributes;
    }
}
