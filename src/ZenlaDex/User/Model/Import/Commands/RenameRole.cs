/*
 * Import command that renames one role. It reads the role's id from a delegate supplied by an
 * earlier command, looks the role up in the model, sets its name and saves it. It then exposes the
 * role's id through its own Id delegate for later commands. Results go onto the ImportAction, and
 * in a trial run only the Executed flag changes.
 */
using System.Linq;
using System.Reflection;
using ZenlaDex.DirectoryServices.Linq;
using log4net;
namespace ZenlaDex.User.Model.Import.Commands
{
    public class RenameRole : IImportCommand
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private readonly UserModel model;
        private readonly string desiredName;
        
        /// <summary>
        /// Stays null until a non-trial rename finds the role, so the Id delegate yields null
        /// before execution, after a trial run or when the role is missing.
        /// </summary>
        private string id;

        public RenameRole(UserModel model, string desiredName)
        {
            this.model = model;
            this.desiredName = desiredName;
        }

        /// <summary>
        /// Returns a delegate rather than the value, so commands wired up beforehand read the id
        /// only after this command has run.
        /// </summary>
        public IdDelegate Id { get { return () => this.id; } }

        public IdDelegate PreviousId { get; set; }

        public ImportAction Action { get; set; }

        public void Execute(Importer importer)
        {
            // Marked executed before any check, so a run that throws or returns early still counts
            // as executed.
            this.Action.Executed = true;
            if (null == this.PreviousId)
            {
                throw new System.InvalidOperationException("The id delegate was not provided.");
            }
           
            var previousId = this.PreviousId();
            
            // A null id passes in a trial run because the rest of the method does nothing then.
            if (null == previousId && !importer.TrialRun)
            {
                this.Action.AddMessage("Error", "RenameRole", "The role to rename was not specified");
                return;
            }
            if (!importer.TrialRun)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(string.Format("RenameRole: applying name '{0}' to role: {1}", this.desiredName, previousId));
                }

                var role = (from r in model.Roles where r.Id == previousId select r).FirstOrDefault();
                if (null == role)
                {
                    this.Action.AddMessage("Warning", "RenameRole", "The specified role no longer exists: " + previousId);
                    return;
                }
                role.Name = this.desiredName;
                ModelExtensions.Update(role);
                this.id = role.Id;
                // Success depends only on the saved role having an id, and a missing role leaves
                // Success unset and records a warning instead.
                this.Action.Success = null != this.id;
            }
        }
    }
}
