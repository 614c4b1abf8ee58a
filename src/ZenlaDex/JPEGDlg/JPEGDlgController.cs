/*
 * Builds the JPEG dialog's model from the two XML strings, the study id and the key reference,
 * then creates a view over that model and puts it into the given container control.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.JPEGDlg
{
	public class JPEGDlgController : BaseController
	{
		private JPEGDlgModel    model;


        private JPEGDlgView     view;



		public JPEGDlgController (string strXmlSelection, string strXmlDescription, 
                    Control theComponentContainer, GlobalStudyId gsid, long keyObjectRef)
		{
            model = new JPEGDlgModel(strXmlSelection, strXmlDescription, gsid, keyObjectRef);
            view  = new JPEGDlgView(model);
            view.Parent = theComponentContainer;
		}

        public JPEGDlgView View
        {
            get { return view; }
        }
        

	}
}
