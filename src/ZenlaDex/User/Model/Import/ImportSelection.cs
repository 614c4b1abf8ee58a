/*
 * Describes one selection in an import policy: its id, command, source and target as XML
 * attributes, and import options read from a nested options element.
 */
using System.Xml.Serialization;

namespace ZenlaDex.User.Model.Import
{
  [ XmlRoot( ElementName = "selection" ) ]
  public class ImportSelection
  {
    [ XmlAttribute( AttributeName = "id" ) ]
    public int Id { get; set; }

    [ XmlAttribute( AttributeName = "command" ) ]
    public string Command { get; set; }

    [ XmlAttribute( AttributeName = "source" ) ]
    public string Source { get; set; }

    [ XmlAttribute( AttributeName = "target" ) ]
    public string Target { get; set; }

    [ XmlElement( ElementName = "options" ) ]
    public ImportOptions Options { get; set; }
  }
}
