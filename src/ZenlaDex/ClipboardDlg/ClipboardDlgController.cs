/*
 * Creates a ClipboardDlgView, parents it to the supplied container control so it appears there,
 * and exposes that view through the View property.
 */
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.ClipboardDlg
{
	public class ClipboardDlgController : BaseController
	{
		private ClipboardDlgView view;

		public ClipboardDlgController(string strXmlSelection, string strXmlDescription, System.Windows.Forms.Control theComponentContainer)
		{
			view = new ClipboardDlgView();
			view.Parent = theComponentContainer;
		}

		public ClipboardDlgView View
		{
			get { return view; }
		}
	}
}
