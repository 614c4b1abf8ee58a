/*
 * Defines import commands chained by id delegates, where PreviousId reads an earlier command's Id,
 * plus a parser for role permissions.
 */
using System.Xml.Linq;

namespace ZenlaDex.User.Model.Import
{
    public delegate string IdDelegate();

    public interface IImportCommand
    {
        IdDelegate Id { get; }

        IdDelegate PreviousId { get; set; }

        void Execute(Importer importer);

        ImportAction Action { get; set; }
    }

    public interface IPermissionParser {

        PermissionMap Parse(XElement role, XElement accesscontrol);
    }


}
