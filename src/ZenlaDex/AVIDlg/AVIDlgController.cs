/*
 * Builds the AVI dialog's model from the selection and description XML strings, creates a view
 * bound to that model, places it in the given container control, and exposes it through View.
 */
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;

namespace ZenlaDex.AVIDlg
{
	public class AVIDlgController : BaseController
	{
		private AVIDlgModel model;
		private AVIDlgView view;

		public AVIDlgController(string strXmlSelection, string strXmlDescription, System.Windows.Forms.Control theComponentContainer)
		{
			model = new AVIDlgModel(strXmlSelection, strXmlDescription);
			view = new AVIDlgView(model);
			view.Parent = theComponentContainer;
		}

		public AVIDlgView View
		{
			get {return view;}
		}
	}
}
