using System.Collections.Generic;
using System.Xml.Serialization;

namespace ZenlaDex.User.Model.Import
{
  [ XmlRoot( ElementName = "importPolicy" ) ]
  public class ImportPolicy
  {
    [XmlArray( "selections" )]
    [XmlArrayItem( "selection" )]
    public List<ImportSelection> Selections { get; set; }

    /// <summary>
    /// When the serializer finds this flag false, the trial run attribute is left out.
    /// </summary>
    [ XmlAttribute( "trialrun" ) ]
    public bool TrialRun { get; set; }

    // Ignore this property; it is used by .NET Xml serializer.
    [XmlIgnore]
    public bool TrialRunSpecified { get { return TrialRun; } } 
  }
}
