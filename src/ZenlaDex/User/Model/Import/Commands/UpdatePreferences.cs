using System;
using System.Xml.Linq;

namespace ZenlaDex.User.Model.Import.Commands
{
  /// <summary>
  /// Provides an importer command that registers the preferences of a role or user for import.
  /// </summary>
  public class UpdatePreferences : IImportCommand
  {
    private readonly UserModel model;

    /// <summary>
    /// Initializes a new instance of the <see cref="UpdatePreferences"/> class.
    /// </summary>
    /// <param name="model">The user model.</param>
    /// <param name="roleOrUser">The role or user element.</param>
    public UpdatePreferences( UserModel model, XElement roleOrUser )
    {
      this.model = model;

      XAttribute ImportDnAttribute = roleOrUser.Attribute("href");
      roleOrUserQualifier = ImportDnAttribute != null ? ImportDnAttribute.Value : roleOrUser.AttributeValue( "name" );
    }

    /// <summary>
    /// This command has no id of its own; it always yields an empty string.
    /// </summary>
    public IdDelegate Id { get { return () => string.Empty; } }


    public IdDelegate PreviousId { get; set; }

    public ImportAction Action { get; set; }

    private readonly string roleOrUserQualifier;

    public void Execute( Importer importer )
    {
      // PreviousId must be assigned before execution; it supplies the id registered for this role
      // or user.
      importer.PreferencesToImport.Add( roleOrUserQualifier, PreviousId() );

    }

    private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
  }
}
