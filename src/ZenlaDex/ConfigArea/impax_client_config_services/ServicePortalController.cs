/*
 * Config controller that creates a ServicePortalView for the admin service URL during Initialize,
 * places it in the component container, and shows or hides it together with the base controller.
 */
using log4net;

using System.Windows.Forms;
using ZenlaDex.ConfigArea;


namespace ZenlaDex.ConfigArea.impax_client_config_services
{
    class ServicePortalController : BaseConfigController
    {
        private ServicePortalView view;

        public override bool Initialize()
        {
            // The view is created here, so HideView and ShowView must not run before Initialize.
            view = new ServicePortalView(this.AdminServiceUrl);
			view.Enabled = true;
            view.Parent = this.ComponentContainer;

            return base.Initialize();
        }

        public override void HideView()
        {
            view.Hide();
            base.HideView();
        }

        public override void ShowView()
        {
            view.Show();
            base.ShowView();
        }
    }
}
