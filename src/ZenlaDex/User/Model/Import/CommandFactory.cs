/*
 * Turns each selection of an import request into an import command, and records one ImportAction
 * per selection on the response even when no command can be built. Role and user imports read an
 * exported XML document and expand into Composite commands whose steps are chained through
 * PreviousId. Each step gets a delegate from the step before it, so a parent identifier is
 * resolved when the commands run, not when they are built. Lookup failures while building throw,
 * are caught in Create, logged and added to the action as an error, and that selection then yields
 * no command. The returned list keeps the order of the selections.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Xml.Linq;

using System.Reflection;
using ZenlaDex.User.Model;

namespace ZenlaDex.User.Model.Import
{
    public static class CommandFactory
    {
        static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Builds commands in selection order; the result can be shorter than the selection list,
        /// because unrecognized commands and failed builds add nothing.
        /// </summary>
        public static List<IImportCommand> Create(UserModel model, ImportRequest request, ImportResponse response)
        {
            List<IImportCommand> commands = new List<IImportCommand>();

            foreach (var selection in request.ImportPolicy.Selections)
            {
                IImportCommand command = null;
                var action = new ImportAction() { Id = selection.Id, Name = selection.Command };
                // The action is added before the command is built, so an unrecognized or failing
                // selection still appears in the response with its messages.
                response.Actions.Add(action);
                try
                {
                    switch (selection.Command)
                    {
                        case "CreateRole":
                            // Source goes to CreateRole's constructor, which in ImportRole
                            // receives the role's name attribute; Target is the path of the role
                            // it goes under.
                            command = new Commands.CreateRole(selection.Source) { Action = action, PreviousId = IdFromPath(model, selection.Target, action) } ;
                            break;
                        case "ImportRole":
                            command = ImportRoles(model, action, selection, request.ImportDocument);
                            break;

                        case "ImportUser":
                            command = ImportUser(model, action, selection, request.ImportDocument);
                            break;

                        case "DeleteRole":
                            command = new Commands.DeleteRole(model) { Action = action, PreviousId = IdFromPath(model, selection.Target, action) } ; 
                            break;

                        case "RenameRole":
                            command = new Commands.RenameRole(model, selection.Source) { Action = action, PreviousId = IdFromPath(model, selection.Target, action) } ; 
                            break;

                        // Unknown commands are only logged: command stays null, nothing is added,
                        // and the action carries no message.
                        default:
                            log.Warn("Create: command not recognized: " + selection.Command);
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // Any exception from a builder or lookup ends up here; the error text goes
                    // onto the action and the selection is skipped without stopping the others.
                    log.Error("Create: an error occurred creating a command", ex);
                    action.AddMessage("Error", "CreateCommand", ex.Message);
                    command = null;
                }

                if (command != null)
                {
                    commands.Add(command);
                }
            }

            return commands;
        }
        
        /// <summary>
        /// Returns a deferred lookup: the path is converted and matched against model.Roles only
        /// when the delegate is invoked, so a role removed by an earlier command is noticed then. A
        /// missing role adds a RoleLookup error to the action and yields null.
        /// </summary>
        static IdDelegate IdFromPath(UserModel model, string rolePath, ImportAction action)
        {
            return delegate()
            {
                var targetDn = rolePath.ConvertPathToDn();
                Role role = model.Roles.Where(r => r.DN == targetDn).FirstOrDefault();
                if (role == null)
                {
                    action.AddMessage("Error", "RoleLookup", "The given role path no longer exists: " + rolePath);
                    return null;
                }
                
                return role.Id;
            };
        }

        /// <summary>
        /// Import roles from one role to another
        /// </summary>
        /// <param name="selection">The selection indicating the source and target for import</param>
        /// <param name="data">The source containing the roles to import</param>
        static IImportCommand ImportRoles(UserModel model, ImportAction action, ImportSelection selection, XContainer data)
        {
            // Target is a role path in the model; Source is matched against the href of role
            // elements anywhere under the document's roles element, and the first match wins.
            var targetDn = selection.Target.ConvertPathToDn();
            var targetRole = model.Roles.Where(r => r.DN == targetDn).FirstOrDefault();
            if (targetRole == null)
            {
                throw new Exception("AddRoleToRole: The specified target does not exist: " + selection.Target);
            }

            var roleRoot = data.Element("roles");
            // A missing roles element and a missing href match both end in the same
            // source-does-not-exist exception.
            var roles = roleRoot == null ? null : roleRoot.Descendants("role");
            var role = roles == null ? null : roles.Where(r => r.AttributeValue("href") == selection.Source).FirstOrDefault();
            if (role == null)
            {
                throw new Exception("AddRoleToRole: The specified source does not exist: " + selection.Source);
            }

            return ImportRole(model, action, selection.Options, targetRole, role);
        }

        /// <summary>
        /// Import a role from an export
        /// </summary>
        /// <param name="role">The root element of the exported role</param>
        static IImportCommand ImportRole(UserModel model, ImportAction action, ImportOptions options, Role targetRole, XElement role)
        {
            // All steps share the one action, so their messages land on the selection's action.
            // Order inside the composite: create the root, its preferences, optional access
            // control, mappings and users, then each descendant role.
            Commands.Composite command = new Commands.Composite() { Action = action};

            string roleHref = role.AttributeValue("href");
            IImportCommand createRole = new Commands.CreateRole(role.AttributeValue("name")) 
            { 
                Action = action,
                PreviousId = delegate() { return targetRole.Id; }
            };
            command.Commands.Add(createRole);

            // Maps each exported role element to the command that creates it, so descendants can
            // find their parent's command.
            Dictionary<XElement, IImportCommand> lookup = new Dictionary<XElement, IImportCommand>()
            {
                { role, createRole }
            };

            //the command used to setup the root role
            command.Commands.Add(new Commands.UpdatePreferences(model, role) { Action = action, PreviousId=createRole.Id});

            if (options.IncludeAccessControl)
            {
                // The root uses the ancestor parser, which also collects permissions granted to
                // enclosing role elements in the export; descendants use PermissionRoleParser.
                command.Commands.Add(new Commands.AddAccessControl(model, role, new PermissionRoleAncestorParser()) { Action = action, PreviousId=createRole.Id});
            }

            if (options.IncludeMappings)
            {
                // Mappings sit in a roleDetails element under the document root, keyed by the same
                // href as the role; if any part is absent this step is simply skipped.
                var roleDetails = role.Document != null && role.Document.Root != null ? role.Document.Root.Element("roleDetails") : null;
                var roleMapping = roleDetails != null ? roleDetails.Elements("role").Where(r => r.AttributeValue("href") == roleHref).FirstOrDefault() : null;
                if (roleMapping != null)
                {
                    var mapping = roleMapping.Element("mapping");
                    if (mapping != null)
                    {
                        command.Commands.Add(new Commands.AddEnterpriseUserMappings(model, mapping) { Action = action, PreviousId=createRole.Id});
                    }
                }
            }

            if (options.IncludeUsers)
            {
                // Users are found through role references: for each role element under users whose
                // href matches, its grandparent is treated as a user element; references without a
                // grandparent are dropped.
                var usersRoot = role.Document != null && role.Document.Root != null ? role.Document.Root.Element("users") : null;
                var usersRoles = usersRoot != null ? usersRoot.Descendants("role") : null;
                var users = usersRoles != null
                    ? usersRoles
                        .Where(r => r.AttributeValue("href") == roleHref)
                        .Select(r => new { r, parent = r.Parent })
                        .Where(a => null != a.parent)
                        .Select(a => new { a, grandparent = a.parent.Parent })
                        .Where(a => null != a.grandparent)
                        .Select(a => a.grandparent)
                    : null;
                if (users != null)
                {
                    foreach (XElement user in users)
                    {
                        // Each user goes under the new root role through createRole.Id, before
                        // createRole is reassigned in the loop below.
                        command.Commands.Add(ImportUser(model, action, createRole.Id, user));
                    }
                }
            }

            // Descendants come in document order, so a parent role is created and in lookup before
            // its children. Example: root R containing A containing B puts A under R's command and
            // B under A's.
            foreach (var child in role.Descendants("role"))
            {
                // If the direct parent is not in lookup, createRole keeps its last value, the
                // command created just before.
                if (child.Parent != null && lookup.ContainsKey(child.Parent))
                {
                    createRole = lookup[child.Parent];
                }
                createRole = new Commands.CreateRole(child.AttributeValue("name")) { Action = action, PreviousId=createRole.Id};
                command.Commands.Add(createRole);
                lookup.Add(child, createRole);

                command.Commands.Add(new Commands.UpdatePreferences(model, child) { Action = action, PreviousId=createRole.Id});  
                // Unlike the root, descendants get access control without checking
                // options.IncludeAccessControl, and their mappings and users are not imported.
                command.Commands.Add(new Commands.AddAccessControl(model, child, new PermissionRoleParser()) { Action = action, PreviousId=createRole.Id});
            }

            return command;
        }
        
        /// <summary>
        /// Imports a user into the specified role
        /// </summary>
        /// <param name="data">An export with user information</param>
        static IImportCommand ImportUser(UserModel model, ImportAction action, ImportSelection selection, XContainer data)
        {
            // Source is matched against the name attribute of user elements anywhere under the
            // document's users element; the first match is used.
            var targetDn = selection.Target.ConvertPathToDn();
            var targetRole = model.Roles.Where(r => r.DN == targetDn).FirstOrDefault();
            if (targetRole == null)
            {
                throw new Exception("ImportUser: The specified role does not exist: " + selection.Target);
            }

            var usersRoot = data.Element("users");
            var users = usersRoot != null ? usersRoot.Descendants("user") : null;
            var user = users == null ? null : users.Where(u => u.AttributeValue("name") == selection.Source).FirstOrDefault();
            if (user == null)
            {
                throw new Exception("ImportUser: The specified user does not exist: " + selection.Source);
            }

            // Captures the target Role object, so its Id is read when the AddUser step runs.
            return ImportUser(model, action, delegate() { return targetRole.Id; }, user);
        }

        /// <summary>
        /// Imports a user into the specified role
        /// </summary>
        /// <param name="user">Root user element of an export to import</param>
        static IImportCommand ImportUser(UserModel model, ImportAction action, IdDelegate roleId, XElement user)
        {
            // AddUser is placed under roleId; the preferences step then runs against the new user
            // through addUser.Id.
            Commands.Composite command = new Commands.Composite() { Action = action};

            var addUser = new Commands.AddUser(model, user) { Action = action, PreviousId = roleId} ;

            command.Commands.Add(addUser);
            command.Commands.Add(new Commands.UpdatePreferences(model, user) { Action = action, PreviousId = addUser.Id });

            return command;
        }

    }
}
