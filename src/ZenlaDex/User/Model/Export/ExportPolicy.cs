/*
 * Describes which parts of the data an export should include, as an XML-serializable object with
 * three boolean attributes and a list of selection elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.User.Model.Export
{
    [XmlRoot(ElementName = "exportPolicy")]
    public class ExportPolicy
    {
        [XmlAttribute("includeAccessControl")]
        public Boolean IncludeAccessControl { get; set; }

        /// <summary>
        /// XmlSerializer treats a public bool named after a member plus Specified as that member's
        /// presence flag, so tying it to the value writes the attribute only when true; false flags
        /// are left out and read back as false.
        /// </summary>
        public Boolean IncludeAccessControlSpecified { get { return this.IncludeAccessControl; } }

        [XmlAttribute("includeConfiguration")]
        public Boolean IncludeConfiguration { get; set; }

        public Boolean IncludeConfigurationSpecified { get { return this.IncludeConfiguration; } }

        [XmlAttribute("includeUsers")]
        public Boolean IncludeUsers { get; set; }

        public Boolean IncludeUsersSpecified { get { return this.IncludeUsers; } }

        [XmlArray("selections")]
        [XmlArrayItem("selection")]
        public List<Selection> Selections { get; set; }
    }
}
