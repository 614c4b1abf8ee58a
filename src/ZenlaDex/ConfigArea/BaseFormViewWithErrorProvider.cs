/*
 * Gives a form view its own ErrorProvider, created in the constructor and passed with the form to
 * BaseErrorProviderHelper for setup, clearing and validity checks, while ShutDown and Dispose each
 * release it.
 */
using ZenlaDex.Framework;
using System.Windows.Forms;
using ZenlaDex.Framework.Helpers;

namespace ZenlaDex.ConfigArea
{
    public class BaseFormViewWithErrorProvider : BaseFormView
    {

        public BaseFormViewWithErrorProvider()
        {
            SetupErrorProvider();
        }

        protected override void Dispose(bool disposing)
        {
            // Because the field is nulled after disposal, whichever of Dispose or ShutDown runs
            // first releases the provider and the other skips it.
            if (disposing && (errProvider != null))
            {
                errProvider.Dispose();
                errProvider = null;
            }
            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            if (errProvider != null)
            {
                errProvider.Dispose();
                errProvider = null;
            }
            base.ShutDown();
        }

        private void SetupErrorProvider()
        {
            errProvider = new ErrorProvider();
            BaseErrorProviderHelper.SetupErrorProvider(errProvider, this);
        }

        public void ClearErrorProvider()
        {
            BaseErrorProviderHelper.ClearErrorProvider(errProvider, this);
        }

        public bool CheckValidity()
        {
            return BaseErrorProviderHelper.CheckValidity(errProvider, this);
        }

        public ErrorProvider errProvider;

    }
}
