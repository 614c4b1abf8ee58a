using System;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data;


namespace ZenlaDex.TeachingFile.AccessControl
{
	/// <summary>
	/// Controller for the dialog that configures access to a folder.
	/// </summary>
	internal class ConfigureAccessController : BaseController
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(ConfigureAccessController));
		private ConfigureAccessModel model;
		private ConfigureAccessView view;
		private GlobalFolderId folder;
		private string ownerID;


		/// <summary>
		/// Constructor
		/// </summary>
		public ConfigureAccessController(GlobalFolderId startingFolder)
		{
			Folder = startingFolder;
			// The model is built from the starting folder, and ShowView hands it the current
			// Folder again before every refresh.
			model = new ConfigureAccessModel(folder);
		}

		/// <summary>
		/// Accesor method for folder id
		/// </summary>
		public GlobalFolderId Folder
		{
			get{return folder;}
			set{folder = value;}
		}

		/// <summary>
		/// Accesor method for OwnerID
		/// </summary>
		public string OwnerID
		{
			get{return ownerID;}
			set{ownerID = value;}
		}
	

		/// <summary>
		/// Ensure a model is present
		/// </summary>
		private void ensureModel()
		{
			// Lets attachEvents work even if the model was never created or has been cleared.
			if (model == null)
				model = new ConfigureAccessModel(folder);
				
			log.Debug("Ensured model is there");
		}

		/// <summary>
		/// Attach events from view to model on load
		/// </summary>
		private void attachEvents()
		{
			ensureModel();

			if (view != null)
			{
				// Events are wired only when a view exists. ShowView calls this only when it
				// creates the view, so handlers are attached once per view and never duplicated.
				model.RolesRefreshed += new ZenlaDex.TeachingFile.AccessControl.ConfigureAccessModel.RefreshedHandler(view.model_RolesRefreshed);
				model.SecurityRefreshed += new ZenlaDex.TeachingFile.AccessControl.ConfigureAccessModel.RefreshedHandler(view.model_SecurityRefreshed);
				view.SaveRequest += new ZenlaDex.TeachingFile.AccessControl.ConfigureAccessView.SaveRequestHandler(view_SaveRequest);
				log.Debug("Events wired");
			}
		}

		/// <summary>
		/// Set up the view and show it 
		/// </summary>
		public void ShowView(IWin32Window owner)
		{
			// set up the view
			if (view == null)
			{
				view = new ConfigureAccessView();
				attachEvents();
			}

			// Folder and OwnerID are pushed to the model on every show, so changes to these
			// properties between shows reach the next refresh.
			model.Folder = Folder;
			model.OwnerID = OwnerID;

			// refresh model
			model.Refresh();
			// The refresh runs before ShowDialog, so the model's refresh handlers reach the view
			// while it is still hidden.
			log.Debug("Model's refresh called");

			// log any non-handled exceptions from the form
			ExceptionLogger logger = new ExceptionLogger(view);

			// bring impax to front
			if (owner is BaseComponentView)       
				((BaseComponentView)owner).BringToFront();

			// set the dialog's owner and display
			view.ShowDialog(owner);
		}
		

		#region event handler for view events

		private void view_SaveRequest(ConfigureAccessView sender, AccessCollection accesses, EventArgs e)
		{
			if (model != null)
			{
				model.Accesses = accesses;
				model.Save();
				// The folder is read back after Save, so this controller picks up whatever folder
				// the model holds once saving is done.
				folder = model.Folder;
				log.Debug("Model's save called");
			}
		}
		#endregion
	}
}
