/*
 * Defines the XML shape of an import request: an import policy element plus the import document
 * kept as raw XML.
 */
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ZenlaDex.User.Model.Import
{
  [ XmlRoot( ElementName = "importRequest" ) ]
  public class ImportRequest
  {
    [ XmlElement( ElementName = "importPolicy" ) ]
    public ImportPolicy ImportPolicy { get; set; }

    [ XmlElement( ElementName = "importDocument" ) ]
    public XElement ImportDocument { get; set; }
  }
}
