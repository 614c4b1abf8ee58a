/*
 * Declares a store of finder favourites. It can add items, read all of them or the values for one
 * attribute class and name, and save or clear them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Client.Core.Data;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Manages the finder favourites.
	/// </summary>
	public interface IFinderFavourites
	{
		void ClearFinderFavourites();

		ArrayList GetFinderFavouriteValuesForAttribute(string attrClass, string attrName);

		IEnumerable<FavouriteItem> GetAllFavouriteItems();

		void SaveFinderFavourites();

		void Add(FavouriteItem newItem);
	}
}
