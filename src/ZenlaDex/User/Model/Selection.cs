/*
 * XML-serializable selection of a path, with a flag saying whether it applies recursively.
 */
using System.Xml.Serialization;

namespace ZenlaDex.User.Model
{
    [XmlRoot("selection")]
    public class Selection
    {
        [XmlAttribute("path")]
        public string Path { get; set; }

        [XmlAttribute("recursive")]
        public bool Recursive { get; set; }
        
    }
}
