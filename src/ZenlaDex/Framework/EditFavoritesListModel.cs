using System.Collections;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The two lists of the edit favourites dialog: the user's favourite items, in his order, and
	/// the other available items. Moving items raises FavoriteItemsChangedEvent with both lists.
	/// </summary>
	public class EditFavoritesListModel : BaseModel
	{
		public delegate void FavoriteItemsChanged(ArrayList newFavoriteItems, ArrayList newAvailableItems);

		public event FavoriteItemsChanged FavoriteItemsChangedEvent;

		private readonly ArrayList availableItems;
		private readonly ArrayList favoriteItems;

		public EditFavoritesListModel(ArrayList availableItems, ArrayList favoriteItems, string userName)
		{
			this.availableItems = availableItems != null ? new ArrayList(availableItems) : new ArrayList();
			this.favoriteItems = favoriteItems != null ? new ArrayList(favoriteItems) : new ArrayList();
			UserName = userName;
		}

		public ArrayList AvailableItems
		{
			get { return availableItems; }
		}

		public ArrayList FavoriteItems
		{
			get { return favoriteItems; }
		}

		/// <summary>
		/// The user whose favourites these are (shown in the dialog's title).
		/// </summary>
		public string UserName { get; private set; }

		/// <summary>
		/// Moves the items from the available list to the end of the favourites.
		/// </summary>
		public void AddFavorites(ArrayList items)
		{
			foreach (object item in items)
			{
				if (availableItems.Contains(item))
				{
					availableItems.Remove(item);
					favoriteItems.Add(item);
				}
			}
			OnFavoriteItemsChanged();
		}

		/// <summary>
		/// Moves the items from the favourites back to the available list.
		/// </summary>
		public void RemoveFavorites(ArrayList items)
		{
			foreach (object item in items)
			{
				if (favoriteItems.Contains(item))
				{
					favoriteItems.Remove(item);
					availableItems.Add(item);
				}
			}
			OnFavoriteItemsChanged();
		}

		/// <summary>
		/// Moves each of the favourites one place up (towards the start), keeping their order.
		/// </summary>
		public void MoveUp(ArrayList items)
		{
			for (int index = 1; index < favoriteItems.Count; index++)
			{
				object item = favoriteItems[index];
				if (items.Contains(item) && !items.Contains(favoriteItems[index - 1]))
				{
					favoriteItems[index] = favoriteItems[index - 1];
					favoriteItems[index - 1] = item;
				}
			}
			OnFavoriteItemsChanged();
		}

		/// <summary>
		/// Moves each of the favourites one place down (towards the end), keeping their order.
		/// </summary>
		public void MoveDown(ArrayList items)
		{
			for (int index = favoriteItems.Count - 2; index >= 0; index--)
			{
				object item = favoriteItems[index];
				if (items.Contains(item) && !items.Contains(favoriteItems[index + 1]))
				{
					favoriteItems[index] = favoriteItems[index + 1];
					favoriteItems[index + 1] = item;
				}
			}
			OnFavoriteItemsChanged();
		}

		private void OnFavoriteItemsChanged()
		{
			FavoriteItemsChanged handler = FavoriteItemsChangedEvent;
			if (handler != null)
				handler(favoriteItems, availableItems);
		}
	}
}
