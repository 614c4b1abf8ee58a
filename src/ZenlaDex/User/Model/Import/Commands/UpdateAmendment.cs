/*
 * Outside a trial run, copies the id from the preceding command, has the model's security policy
 * update its amendment, and flags the action executed then successful.
 */
using System.Reflection;
using log4net;

namespace ZenlaDex.User.Model.Import.Commands
{
    public class UpdateAmendment : IImportCommand
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly UserModel model;
        private string id;

        public UpdateAmendment(UserModel model)
        {
            this.model = model;
        }

        public IdDelegate Id
        {
            // A closure, so callers read id when they invoke it; it stays null until Execute runs
            // with a PreviousId set.
            get { return () => id; }
        }

        public IdDelegate PreviousId { get; set; }

        public ImportAction Action { get; set; }

        public void Execute(Importer importer)
        {
            if (!importer.TrialRun)
            {
                if (PreviousId != null)
                    id = PreviousId();

                if (log.IsDebugEnabled)
                    log.Debug("UpdateAmendment: updating amendment value");

                // Set before the policy call, so a throw leaves the action executed but not
                // successful.
                Action.Executed = true;
                ImpaxSecurityPolicy policy = ImpaxSecurityPolicy.Get(model);
                policy.UpdateAmendment();

                Action.Success = true;
            }
        }
    }
}
