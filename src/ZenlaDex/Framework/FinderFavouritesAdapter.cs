/*
 * Reads and writes the selected finder favourites as one XElement under a fixed preference section
 * and key through UserPreferences.
 */
using System.Xml.Linq;

namespace ZenlaDex.Framework
{
	public class FinderFavouritesAdapter : IFinderFavouritesAdapter
	{
        public XElement Get()
		{
			return
				UserPreferences.Get
				(
					"zenlaDex-PreferencesImpaxListAreaSticky",
					"SelectedFinderFavourites"
				);
		}

        public void Set(XElement xElement)
		{
			UserPreferences.Set
			(
				"zenlaDex-PreferencesImpaxListAreaSticky",
				"SelectedFinderFavourites",
				xElement,
				false,
				false
			);
		}
	}
}
