using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Linq.Expressions;

namespace ZenlaDex.User.Model.Import.Commands {
  /// <summary>
  /// The AddAccessControl command takes the parsed XML object and turns it into
  /// a Permission object within the UserModel.
  ///
  /// To avoid the problem with addressing roles in the model - ie. not knowing
  /// the Uri in the model representation of the data, the command takes an
  /// IdDelegate instance for retrieving the Id of the previous command in the
  /// chain (which will be AddRole in this case).
  ///
  /// The construction of the Id of the Permission object assumes to stylistic
  /// convention.
  /// </summary>
  public class AddAccessControl : IImportCommand {
    private readonly UserModel model;
    private readonly XElement role;
    private readonly IPermissionParser parser;
    private readonly XElement accesscontrol;

    private String id;
    /// <summary>
    /// These indexes belong to this instance, so they are built from its own model and an
    /// entry stays for the life of the command.
    /// </summary>
    private readonly IDictionary<String, String> ruleIndexByName = new Dictionary<String,String>();
    private readonly IDictionary<String, OperationRef> operationIndexByName = new Dictionary<String,OperationRef>();
    private readonly static object operationIndexLock = new object();


    public AddAccessControl(UserModel model, XElement role, IPermissionParser parser) {
      this.model = model;
      this.role = role;
      this.parser = parser;
      // The access control definitions are read from the root of the document that holds the role
      // element; a detached role gives null here.
      this.accesscontrol = role.Document != null && role.Document.Root != null ? role.Document.Root.Element("accesscontrol") : null;
    }

    public IdDelegate Id { get { return delegate() { return this.id; }; } }

    public IdDelegate PreviousId { get; set; }

    public ImportAction Action { get; set; }

    public void Execute(Importer importer) {
      if (accesscontrol == null) {
        Action.AddMessage("Warning", "AddAccessControl", "The working document does not contain access control definitions");
        return;
      }
      Action.Executed = true;

      // The role id comes from the preceding AddRole command and is read only now, after that
      // command has run.
      if (PreviousId == null) throw new InvalidOperationException("The id delegate was not provided.");
      id = PreviousId();

      if (id == null && !importer.TrialRun) {
        Action.AddMessage("Error", "AddAccessControl", "The role id was not specified");
        return;
      }

      // A trial run stops before parsing, so no permissions, rules or role updates are written.
      if (importer.TrialRun)
        return;

      PermissionMap map = parser.Parse(role, accesscontrol);
      if (map.Count > 0) {
        // technically it's the server's responsibility to check the permissions, but
        // returning a 201/Created status and immediate running a 404/Not-found ain't pretty
        Role roleref = model.Roles.Where(r => r.Id == id).First();

        if (roleref.Permissions == null)
          roleref.Permissions = new List<Ref>();

        foreach (PermissionMap.IPermissionKey key in map.Index.Keys) {
          List<OperationRef> operations = ConvertOperations(map.Index[key]);
          // A null result, for a missing name or an unknown rule definition, leaves the permission
          // with no rules.
          List<Ref> ruleRefs = FindRule(importer, key.Rule);

          Permission permission = new Permission {
            Name = GetUniqueName(key.Type, roleref.Name),
            Operations = operations,
            PermissionType = key.Type,
            Rules = ruleRefs,
            Version = "1",
          };
          // The permission is referenced from the role only when the model returns an id for it.
          String permissionId = model.Add<Permission>(permission);
          permission.Update();

          if (permissionId != null)
            roleref.Permissions.Add(new Ref { Id = permissionId });
        }

        roleref.Update();

        Action.Success = true;
      }
    }

    /// <summary>
    /// Look up the rule (that is an ImpaxCommon/rules/role/{uuid:1234-.....} database entry) that has the
    /// matching name as defined by ruleName.  This method runs a FindOrCreateRule command
    /// and deploys the rule into impaxCommon/rules where it doesn't exist.
    /// </summary>
    /// <param name="importer">the importer running the command</param>
    /// <param name="ruleName">the name of the rule as a string</param>
    /// <returns>a list of the rule refs that match the definitions</returns>
    private List<Ref> FindRule(Importer importer, String ruleName) {
      String id;
      if (ruleName != null) {
        // A cached rule id is reused with no new lookup, so a rule deleted afterwards is still
        // referenced.
        if (ruleIndexByName.ContainsKey(ruleName)) id = ruleIndexByName[ruleName];
        else {
          // there's no such definition with this name, we have to create it now
          XElement element = (from r in accesscontrol.Elements("rule")
                              where r.AttributeValue("name") == ruleName
                              select r).FirstOrDefault();

          if (element == null) {
            Action.AddMessage("Warning", "AddAccessControl", "Cannot find rule definition for rule: " + ruleName);
            // Returning before the index update means an unknown rule name is looked up again,
            // with a new warning, every time it appears.
            return null;
          }

          FindOrCreateRule cmd = new FindOrCreateRule(model, element);
          cmd.Execute(importer);
          id = cmd.Id();

          // add to the index
          ruleIndexByName.Add(ruleName, id);
        }
        return new List<Ref> { new Ref { Id = id } };
      }
      return null;
    }

    private List<OperationRef> ConvertOperations(IEnumerable<String> names) {
      // depending on when import is called there may not be any operations defined in the system
      // - either way initialize them all the first time we run
        if (operationIndexByName.Count() == 0) {
          lock (operationIndexLock) {
            if (operationIndexByName.Count() == 0) {
              foreach (Operation operation in model.Operations) {
                OperationRef opref = new OperationRef {
                  Id = operation.Id.Split('/').Last()
                };
                operationIndexByName.Add(operation.Name, opref);
              }
           }
         }
        }

      List<OperationRef> result = new List<OperationRef>();

      foreach (String operation in names) {
        if (operationIndexByName.ContainsKey(operation))
          result.Add(operationIndexByName[operation]);
        else {
          // An unknown operation name only adds a warning; the permission is still created without
          // it.
          Action.AddMessage("Warning", "AddAccessControl", "The given operation was not found in the defined system operations: " + operation);
        }
      }
      return result;
    }

    private static string GetUniqueName(String type, String roleName) {
      // The name includes the local time to the second in universal sortable format, so two
      // permissions of the same type and role created within one second get identical names.
      return String.Format("Imported {0} {1} {2}", roleName, type, DateTime.Now.ToString(@"u"));
    }
  }
}
