/*
 * Makes sure a role exists at a slash-separated path such as "Roles/A/B", creating any missing
 * ancestors on the way. Execute converts the path to a DN and looks it up in importer.Model.Roles.
 * If it is found, only its Id is recorded. If not, Execute walks up the path, pushing each missing
 * segment onto a stack until it reaches an existing ancestor or "Roles". It then pops the
 * segments, adds each one as a child of the previous role and persists it with Update. The outcome
 * goes to Action, and the last role's Id goes into the id field that the Id delegate reads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using System.Reflection;

namespace ZenlaDex.User.Model.Import.Commands
{
    public class CreateRole : IImportCommand
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly String roleName; 
        /// <summary>
        /// Stays empty unless Execute finds or creates a role.
        /// </summary>
        private string id = "";

        public CreateRole(String roleName)
        {
            this.roleName = roleName;
        }

        public IdDelegate Id
        {
            get
            {
                // The lambda reads the field when it is invoked, not when Id is read, so it
                // returns whatever Execute stored last.
                return () => id;
            }
        }

        public IdDelegate PreviousId { get; set; }
        public ImportAction Action { get; set; }

        public void Execute(Importer importer)
        {
            try {
       
                Role role;
                String roleToCreateDN = roleName.ConvertPathToDn();
            
                Stack<string> tempTodoStack = new Stack<string>();
                // An existing role at the exact DN ends the command with nothing changed.
                role = importer.Model.Roles.Where(r => r.DN == roleToCreateDN).FirstOrDefault();
                if( role != null) {
                    Action.AddMessage("Info", "CreateRole", "Role "+ roleToCreateDN + " already exists, no action taken");
                    id = Convert.ToString(role.Id);
                    return;                
                }
                Action.AddMessage("Info", "CreateRole", "Role" + roleToCreateDN + " does not exist, creating");
                
                // The leaf name is pushed first, so it is popped and created last; for "Roles/A/B"
                // this pushes "B".
                tempTodoStack.Push(roleName.Substring(roleName.LastIndexOf('/') + 1));
                
                string roleParent = roleName;
                do
                {
                    string roleParentDN;
                    // This trims the last segment, so "Roles/A/B" becomes "Roles/A". roleName must
                    // contain a '/', because LastIndexOf returns -1 otherwise and Remove throws.
                    roleParent = roleParent.Remove(roleParent.LastIndexOf('/'));
                    roleParentDN = roleParent.ConvertPathToDn();
                    
                    role = importer.Model.Roles.Where(r => r.DN == roleParentDN).FirstOrDefault();
                    if( role == null) {
                        Action.AddMessage("Info", "CreateRole", "Role "+ roleParentDN + " does not exist, creating");                
                        tempTodoStack.Push(roleParent.Substring(roleParent.LastIndexOf('/') + 1));
                    }
                    else
                    {
                    Action.AddMessage("Info", "CreateRole", "found role parent " + roleParentDN + " creating from this point");                
                        //don't bother checking the rest.  We only need to create missing roles
                    }

                } while (role == null && (!roleParent.Equals("Roles")));
                
                // Pop order is the reverse of push order. With "B" pushed and then "A", A is
                // created under the found ancestor first, and then B under A.
                while (tempTodoStack.Count > 0)
                {
                    string name = tempTodoStack.Pop();
                    RoleRef child = new RoleRef()
                    {
                        Name = name
                    };
                    role.Children.Add(child);
                    try
                    {
                        // After Update, the new role is fetched again by child.Id so the next
                        // popped name is added beneath it.
                        role.Update();
                        role = importer.Model.Roles.Where(r => r.Id == child.Id).FirstOrDefault();
                    }
                    catch(Exception unhandled)
                    {
                        log.Error(string.Format("Execute: Unexpected exception: {0}", unhandled.Message));
                        log.Debug(unhandled.StackTrace);
                        // Roles created in earlier iterations are not removed here. The action is
                        // marked executed and unsuccessful, and id keeps its previous value.
                        this.Action.AddMessage("Error", "CreateRole", "failed to create role: " + name + " in " + role.DN);
                        this.Action.Executed = true;
                        this.Action.Success = false;
                        return;
                    }
                }
                // After the loop, role is the deepest one created, which is the requested leaf.
                if (role != null) id = Convert.ToString(role.Id);
                this.Action.Executed = true;
                this.Action.Success = true;
             }
              catch(Exception unhandled)
            {
                log.Error(string.Format("Execute: Unexpected exception: {0}", unhandled.Message));
                log.Debug(unhandled.StackTrace);
                // Unexpected failures outside the per-role step are logged and rethrown, not
                // reported through Action.
                throw;
            }           
        }
    }
}
