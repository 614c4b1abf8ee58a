using System.Collections;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Provides the favorite, available and system keywords.
	/// </summary>
	public interface IKeywordsService
	{
		/// <summary>
		/// Both lists are returned through out parameters.
		/// </summary>
		void BuildFavoriteAndAvailableKeywordsLists(out ArrayList favoriteKeywords, out ArrayList availableKeywords);

		ArrayList GetKeywordsList();

		void SaveFavoriteKeywordsList(ArrayList favoriteKeywords);

		/// <summary>
		/// System keywords are kept apart from the favourite and available lists.
		/// </summary>
		ArrayList GetSystemKeywords();
	}
}
