using System;
using System.Linq;
using ZenlaDex;
using System.Reflection;

namespace ZenlaDex.User.Model.Import.Commands
{
	public class DeleteRole : IImportCommand
	{
		#region "Constructor"
		private readonly UserModel model;
		public DeleteRole(UserModel model)
		{
			this.model = model;
		}
		#endregion

		#region "IImportCommand Members"
		/// <summary>
		/// Always null, so the role to delete comes only from PreviousId.
		/// </summary>
		public IdDelegate Id
		{
			get
			{
				return null;
			}
		}

		public IdDelegate PreviousId { get; set; }

		public ImportAction Action { get; set; }

		public void Execute(Importer importer)
		{
			// Set before any check, so error and warning outcomes also count as executed.
			Action.Executed = true;
			// A missing delegate throws, while a delegate returning null only records an error
			// message.
			if (PreviousId == null)
				throw new InvalidOperationException("The id delegate was not provided.");
			string previousId = PreviousId();
			if (previousId == null)
			{
				Action.AddMessage("Error", "DeleteRole", "The role to delete was not specified");
				return;
			}
			if (log.IsDebugEnabled)
				log.Debug("DeleteRole: deleting role: " + previousId);
			// Takes the first role with a matching id; none found is a warning.
			Model.Role role = model.Roles.Where(r => r.Id == previousId).FirstOrDefault();
			if (role == null)
			{
				Action.AddMessage("Warning", "DeleteRole", "The specified role no longer exists: " + previousId);
				return;
			}
			// A trial run deletes nothing but still sets Success below.
			if (importer.TrialRun == false)
				model.DeleteRecursive(role);
			Action.Success = true;
		}
		#endregion

		/// <summary>
		/// One logger shared by all instances, named after this class.
		/// </summary>
		private static readonly log4net.ILog log = log4net.LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
	}
}
