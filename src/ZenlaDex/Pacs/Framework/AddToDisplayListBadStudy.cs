/*
 * Extends PacsStudy with one BadStudy flag, which defaults to false.
 */
namespace ZenlaDex.Pacs.Framework
{
    public class AddToDisplayListBadStudy : PacsStudy
	{
		bool badStudy = false;

		public bool BadStudy {
			get { return badStudy; }
			set { badStudy = value; }
		}
		public	AddToDisplayListBadStudy()
		{
		}
	}

}
