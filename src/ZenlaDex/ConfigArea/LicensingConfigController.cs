using log4net;
using System;
using System.Windows.Forms;
using LR = ZenlaDex.LanguageResources.LR;

using RoleRow = ZenlaDex.User.Data.RoleData.RoleRow;
using ZenlaDex.User.Data;


namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Shows the licences of the role picked in the tree, with a message panel in its place while
    /// no role is picked.
    /// </summary>
    public class LicensingConfigController : BaseConfigController
    {
        private static readonly ILog log
        = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);

        private LicensingConfigView view;
        private MessageView messageView;
        private LicensingConfigModel model;
        private RoleRow currentRole;

        private string entityID; 
        /// <summary>
        /// Setting this passes the value straight on to the model, so it can only be set after
        /// Initialize has created the model.
        /// </summary>
        public string EntityID
        {
            get { return entityID;  }
            set { 
                entityID = value;
                // If the model is initialized, we do need to set the EntityID to the model
                // immediately.
                if (model == null)
                {
                    throw new NullReferenceException("Model has null reference, Controller not initialized yet");
                }

                model.EntityID = value;
            }
        }

        public LicensingConfigController() { }

        /// <summary>
        /// The model gets the service URL before its own Initialize runs, and the view is built on
        /// the model, so this order must stay.
        /// </summary>
        public override bool Initialize()
        {
            model = new LicensingConfigModel();
            model.AdminServiceUrl = AdminServiceUrl;
            model.Initialize();

            view = new LicensingConfigView(model);
            view.Parent = ComponentContainer;

            view.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            view.Initialize();
            // The location only matters until Dock takes over on the next line.
            view.Location = new System.Drawing.Point(0, view.Parent.Height + 2);
            view.Dock = DockStyle.Fill;
            // The licence view starts hidden and the prompt to pick a role starts visible, so
            // nothing shows until a role is chosen.
            view.Hide();

            messageView = new MessageView(LR.GetString("LR_PLEASE_SELECT_ROLE"));
            messageView.Parent = ComponentContainer;
            messageView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            messageView.Initialize();
            messageView.Location = new System.Drawing.Point(0, messageView.Parent.Height);
            messageView.Dock = DockStyle.Fill;
            messageView.Show();

            return true;
        }

        /// <summary>
        /// Each part is shut down only if it exists, so calling this before Initialize or calling
        /// it twice does not throw; any exception goes to the shared handler.
        /// </summary>
        public override void ShutDown()
        {
            try
            {
                if (view != null)
                {
                    view.ShutDown();
                }

                if (model != null)
                {
                    model.ShutDown();
                }

                if (messageView != null)
                {
                    messageView.ShutDown();
                }

                view = null;
                model = null;
                messageView = null;
                currentRole = null;

                base.ShutDown();
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        /// <summary>
        /// Any selection that is not a role, including null, hides the licence view.
        /// </summary>
        public void ShowLicensingInfo(object selectedNode)
        {
            currentRole = selectedNode as RoleRow;
            // Check if we're clicking on a role node in the tree
            if (currentRole != null)
            {
                // Save the licenses for the currently selected role
                model.SaveLicenses();

                // Show the licensing view            
                ShowView();

                // Update the EntityID to the new selected role
                EntityID = currentRole.DataSrcName;

                // Load the licenses for the new role
                model.GetLicenses();
            }
            else
            {
                HideView();
                
            }
        }

        /// <summary>
        /// After adding, the licences are saved and then fetched again so the view shows what the
        /// server now holds.
        /// </summary>
        public void AddLicense(object licensePoolRow)
        {
            // Select the current enabled node - it´s node that we have before we´re moving to licensing configuration
            UserConfigController.Navigator.SelectActiveNode();

            model.AddLicense(licensePoolRow);

            // Save new licenses to current enabled role and retreiset the licences from the server so view will be up to data
            model.SaveLicenses();
            model.GetLicenses();

        }

        public override void HideView()
        {
            this.view.Hide();
            this.messageView.Show();
        }

        public override void ShowView()
        {
            this.messageView.Hide();
            this.view.Show();
        }
    }
}
