/*
 * Manages the lifetime of an ErrorProvider for a view and passes it to the shared error-provider
 * helper. Initialize creates the provider before running the base initialization. ShutDown and
 * Dispose each release it and clear the field. Before Initialize runs, the field is null, and that
 * null is what ClearErrorProvider and CheckValidity pass to BaseErrorProviderHelper.
 */
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Helpers;

namespace ZenlaDex.ConfigArea
{
    public class BaseComponentViewWithErrorProvider : BaseComponentView
    {
        public ErrorProvider errProvider;

        /// <summary>
        /// Handle shutdown.
        /// </summary>
        public override void ShutDown()
        {
            if (errProvider != null)
            {
                errProvider.Dispose();
                // Clearing the field lets a later Dispose skip the provider that ShutDown has
                // already released.
                errProvider = null;
            }
            base.ShutDown();
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override bool Initialize()
        {
            // The provider is created before base.Initialize, so it already exists if the base
            // setup touches it.
            SetupErrorProvider();
            return base.Initialize();
        }

        /// <summary>
        /// Handle the disposing of the instance
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (errProvider != null))
            {
                errProvider.Dispose();
                errProvider = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setups the error provider.
        /// </summary>
        void SetupErrorProvider()
        {
            errProvider = new ErrorProvider();
            BaseErrorProviderHelper.SetupErrorProvider(errProvider, this);
        }

        public void ClearErrorProvider()
        {
            // Each call passes the same provider instance that Initialize created.
            BaseErrorProviderHelper.ClearErrorProvider(errProvider, this);
        }

        public bool CheckValidity()
        {
            return BaseErrorProviderHelper.CheckValidity(errProvider, this);
        }

    }
}
