using System.Xml.Serialization;

namespace ZenlaDex.User.Model.Import
{
  [ XmlRoot( ElementName = "options" ) ]
  public class ImportOptions
  {
    /// <summary>
    /// Each specified flag below makes the serializer write the attribute only when it is true or
    /// non-empty.
    /// </summary>
    [ XmlAttribute( "includeAccessControl" ) ]
    public bool IncludeAccessControl { get; set; }

    // Ignore this property; it is used by .NET Xml serializer.
    [XmlIgnore]
    public bool IncludeAccessControlSpecified { get { return IncludeAccessControl; } } 

    [ XmlAttribute( "includeMappings" ) ]
    public bool IncludeMappings { get; set; }

    // Ignore this property; it is used by .NET Xml serializer.
    [XmlIgnore]
    public bool IncludeMappingsSpecified { get { return IncludeMappings; } } 

    [ XmlAttribute( "includeUsers" ) ]
    public bool IncludeUsers { get; set; }

    // Ignore this property; it is used by .NET Xml serializer.
    [XmlIgnore]
    public bool IncludeUsersSpecified { get { return IncludeUsers; } } 

    [ XmlAttribute( "defaultPassword" ) ]
    public string DefaultPassword { get; set; }

    // Ignore this property; it is used by .NET Xml serializer.
    [XmlIgnore]
    public bool DefaultPasswordSpecified { get { return !string.IsNullOrEmpty( DefaultPassword ); } }
  }
}
