/*
 * Declares an adapter that reads and writes finder favourites as XML.
 */
using System.Xml.Linq;

namespace ZenlaDex.Framework
{
	public interface IFinderFavouritesAdapter
	{
		XElement Get();
		void Set(XElement xElement);
	}
}
