/*
 * Runs a modal dialog for editing a user's finder favourites for enumerated-value attributes, with
 * a model holding the state and a view built over that model. The constructor picks the user name,
 * builds the model and view, and sets the save handler. Initialize subscribes to the view's
 * button, selection and Closed events, then initializes the view. Each button handler passes the
 * view's current selection to the model. Closing the view runs the save and then raises
 * ClosedEvent, and ShutDown disposes the view, detaches the handlers and shuts down the model.
 */
using System;
using System.Collections;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using EnumeratedValueAttribute=ZenlaDex.Framework.EnumeratedValueAttribute;

namespace ZenlaDex.Framework
{
	public class EditFinderFavouritesController : BaseController
	{
		#region Data Members

		public delegate void SaveFinderFavouritesHandler();

		private readonly EditFinderFavouritesModel model;
		private readonly EditFinderFavouritesView view;
		
		private SaveFinderFavouritesHandler saveFavouritesHandler;
		
		public SaveFinderFavouritesHandler SaveFavouritesHandler
		{
			set { saveFavouritesHandler = value; }
		}
		/// <summary>
		/// Public field raised after the save handler runs, passing on the view's sender and
		/// arguments.
		/// </summary>
		public EventHandler ClosedEvent;
		#endregion

		#region Construction and Finalization
		/// <summary>
		/// Editing is allowed only when the login session holds the enumerated-values edit right;
		/// the attribute is looked up by class and name.
		/// </summary>
		public EditFinderFavouritesController(string attrClass, string attrName)
			: this(ApplicationConfiguration.Current.CachedEnumeratedValues, EnumeratedValueAttribute.GetAttribute(attrClass, attrName), 
			EnumeratedValueAttribute.FinderFavouriteAttributes, LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.EDIT_ENUMERATED_VALUES"))
		{ }

		public EditFinderFavouritesController(EnumeratedValuesData enumValDataSet, EnumeratedValueAttribute currentAttribute, ArrayList availAttrs, bool allowEdit)
		{
			//get default or impersonating user for use as "my favourites" key in app configuration
			string userName;
			// Both impersonation modes key favourites by the impersonated user name; any other
			// mode uses the default session's user name.
			switch(LoginSessionManager.ImpersonationMode)
			{
				case ImpersonationModes.Impersonating:
				case ImpersonationModes.LoggedInAs:
					userName = LoginSessionManager.ImpersonationUserName;
					break;
				default:
					userName = LoginSessionManager.GetDefaultSession().UserName;
					break;
			}

			model = new EditFinderFavouritesModel(enumValDataSet, currentAttribute, availAttrs, allowEdit, userName);
			view = new EditFinderFavouritesView(model);

			// wire up our 'save' method...
			SaveFavouritesHandler = FinderFavourites.Instance.SaveFinderFavourites;
		}

		public override bool Initialize()
		{
			view.AddButtonClickedEvent += editFinderFavouritesView_AddClicked;
			view.RemoveButtonClickedEvent += editFinderFavouritesView_RemoveClicked;
			view.MoveUpButtonClickedEvent += editFinderFavouritesView_MoveUpClicked;
			view.MoveDownButtonClickedEvent += editFinderFavouritesView_MoveDownClicked;
			view.EditButtonClickedEvent += editFinderFavouritesView_EditClicked;
			view.SelectedAttributeIndexChangedEvent += editFinderFavouritesView_SelectedAttributeIndexChanged;
			view.Closed += editFinderFavouritesView_Closed;

			// Because the handlers are subscribed before view.Initialize, any of these events the
			// view raises while initializing already reaches the controller.
			view.Initialize();

			return true;
		}

		public override void ShutDown()
		{
			// The view is shut down and disposed before its handlers are detached, and the model
			// is shut down last, just before the base class.
			view.ShutDown();
			view.Dispose();

			view.AddButtonClickedEvent -= editFinderFavouritesView_AddClicked;
			view.RemoveButtonClickedEvent -= editFinderFavouritesView_RemoveClicked;
			view.MoveUpButtonClickedEvent -= editFinderFavouritesView_MoveUpClicked;
			view.MoveDownButtonClickedEvent -= editFinderFavouritesView_MoveDownClicked;
			view.EditButtonClickedEvent -= editFinderFavouritesView_EditClicked;
			view.SelectedAttributeIndexChangedEvent -= editFinderFavouritesView_SelectedAttributeIndexChanged;
			view.Closed -= editFinderFavouritesView_Closed;

			model.ShutDown();

			base.ShutDown();
		}
		#endregion

		public void ShowDialogue(System.Windows.Forms.IWin32Window owner)
		{
			view.BringToFront();
			view.ShowDialog(owner);
		}

		private void editFinderFavouritesView_Closed(object sender, EventArgs e)
		{
			//note this is the only way to cancel the FinderFavourite form that gets things saved when closed.
			if(saveFavouritesHandler != null)
				saveFavouritesHandler();
			// ClosedEvent is raised only after the save handler has returned.
			if(ClosedEvent != null)
				ClosedEvent(sender, e);

		}

		#region CEV Event Handling

		private void editFinderFavouritesView_EditClicked(object sender, EventArgs e)
		{
			// The nested editor runs modally over this view and is shut down as soon as it closes;
			// the model then reloads from the data set so it picks up changes made there.
			EditEnumeratedValuesController editCtrl = new EditEnumeratedValuesController(view.SelectedAttribute);
			editCtrl.Initialize();
			editCtrl.ShowDialogue(view);
			editCtrl.ShutDown();

			model.RefreshFromDataSet();
			view.BringToFront();
			view.Focus();
		}

		private void editFinderFavouritesView_MoveDownClicked(object sender, EventArgs e)
		{
			model.ShiftFavouritesDown(view.SelectedFavourites);

		}

		private void editFinderFavouritesView_RemoveClicked(object sender, EventArgs e)
		{
			model.RemoveFavourites(view.SelectedFavourites);
		}

		private void editFinderFavouritesView_AddClicked(object sender, EventArgs e)
		{
			model.AddFavourites(view.SelectedAvailableValues);
		}

		private void editFinderFavouritesView_MoveUpClicked(object sender, EventArgs e)
		{
			model.ShiftFavouritesUp(view.SelectedFavourites);
		}

		private void editFinderFavouritesView_SelectedAttributeIndexChanged(object sender, EventArgs e)
		{
			// Switching attributes replaces the model's current attribute with the one now
			// selected in the view.
			model.CurrentAttribute = view.SelectedAttribute;
		}
		#endregion
	}
}
