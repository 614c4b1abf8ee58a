using System;
using System.Collections;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Runs the edit favourites dialog: the user moves items between the available list and his
	/// favourites, and orders the favourites. When the dialog closes, the favourites go to the
	/// saveFavoriteItems handlers.
	/// </summary>
	public class EditFavoritesListController : BaseController
	{
		public delegate void SaveFavoriteItems(ArrayList favoriteItems);

		public event SaveFavoriteItems saveFavoriteItems;

		private readonly EditFavoritesListModel model;
		private readonly EditFavoritesListView view;

		/// <param name="availableItems">The items that are not favourites.</param>
		/// <param name="favoriteItems">The favourites, in the user's order.</param>
		/// <param name="titleLabel">Resource key of the dialog title (takes the user name).</param>
		/// <param name="favoritesLabel">Resource key of the favourites label (takes the count).</param>
		/// <param name="availableLabel">Resource key of the available items label (takes the count).</param>
		public EditFavoritesListController(ArrayList availableItems, ArrayList favoriteItems, string titleLabel, string favoritesLabel, string availableLabel)
		{
			model = new EditFavoritesListModel(availableItems, favoriteItems, LoginSessionManager.GetDefaultSession().UserName);
			view = new EditFavoritesListView(model)
			{
				TitleLabel = titleLabel,
				FavoritesLabel = favoritesLabel,
				AvailableLabel = availableLabel
			};
		}

		public override bool Initialize()
		{
			view.Closed += view_Closed;
			view.AddButtonClickedEvent += view_AddButtonClicked;
			view.RemoveButtonClickedEvent += view_RemoveButtonClicked;
			view.MoveUpButtonClickedEvent += view_MoveUpButtonClicked;
			view.MoveDownButtonClickedEvent += view_MoveDownButtonClicked;

			return view.Initialize();
		}

		/// <summary>
		/// Shows the dialog modally over the owner.
		/// </summary>
		public void ShowDialogue(IWin32Window owner)
		{
			view.ShowDialog(owner);
		}

		public override void ShutDown()
		{
			view.Closed -= view_Closed;
			view.AddButtonClickedEvent -= view_AddButtonClicked;
			view.RemoveButtonClickedEvent -= view_RemoveButtonClicked;
			view.MoveUpButtonClickedEvent -= view_MoveUpButtonClicked;
			view.MoveDownButtonClickedEvent -= view_MoveDownButtonClicked;

			view.ShutDown();
			view.Dispose();
			model.ShutDown();

			base.ShutDown();
		}

		private void view_Closed(object sender, EventArgs e)
		{
			SaveFavoriteItems handler = saveFavoriteItems;
			if (handler != null)
				handler(new ArrayList(model.FavoriteItems));
		}

		private void view_AddButtonClicked(object sender, EventArgs e)
		{
			model.AddFavorites(view.SelectedAvailableItems);
		}

		private void view_RemoveButtonClicked(object sender, EventArgs e)
		{
			model.RemoveFavorites(view.SelectedFavoriteItems);
		}

		private void view_MoveUpButtonClicked(object sender, EventArgs e)
		{
			model.MoveUp(view.SelectedFavoriteItems);
		}

		private void view_MoveDownButtonClicked(object sender, EventArgs e)
		{
			model.MoveDown(view.SelectedFavoriteItems);
		}
	}
}
