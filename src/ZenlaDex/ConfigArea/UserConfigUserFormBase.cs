using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using ZenlaDex.ConfigArea.ServiceAgents;
using ZenlaDex.GraphicsResources;
using ZenlaDex.User.Administration.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Web.Services.Proxy;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for UserConfigUserFormBase.
    /// </summary>
    public class UserConfigUserFormBase : BaseConfigDetailsPageView
    {
        private System.ComponentModel.Container components;
        /// <summary>
        /// The agent object thats use all the services
        /// </summary>
        protected UserConfigAgent userConfigAgent;
        private System.Uri adminServiceUrl;
        /// <summary>
        /// The setter does no checks, so null or any address is stored as given.
        /// </summary>
        public System.Uri AdminServiceUrl
        {
            get
            {
                return this.adminServiceUrl;
            }
            set
            {
                this.adminServiceUrl = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UserConfigUserFormBase()
            : base()
        {
            this.InitializeComponent();
            // Applies the validation-error icon after InitializeComponent, so every derived page
            // shows the same icon beside invalid fields.
            errorProvider.Icon = ImpaxGraphics.GetIcon("ICON_ValidationError.ico");
        }

        /// <summary>
        /// Stub - the method gets overridden in derived classes
        /// </summary>
        virtual public bool InitUserForm()
        {
            // Returning true by default means a page with no initialisation of its own counts as
            // successfully initialised.
            return true;
        }

        /// <summary>
        /// Stub - the method gets overridden in derived classes
        /// </summary>
        virtual public void NodeChanged()
        {
        }

        /// <summary>
        /// A refreshRequest was issued to the tree - clear the tree and reload it
        /// </summary>
        protected void RefreshTheNavigator()
        {
            // When no navigator is set, the reload is skipped silently instead of failing.
            if (UserConfigController.Navigator != null)
            {
                UserConfigController.Navigator.LoadData();
            }
        }

        /// <summary>
        /// Stub - the method gets overridden in derived classes
        /// </summary>
        virtual public bool AutoUpdate()
        {
            // Returning true by default means a page with nothing to save lets the caller carry on
            // as if the save succeeded.
            return true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    // Only the components owned by this container are released here.
                    components.Dispose();
                }
            }
            // The base cleanup always runs last, even when disposing is false, so base resources
            // are released after this page's own.
            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            base.ShutDown();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
