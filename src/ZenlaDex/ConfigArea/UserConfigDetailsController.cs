/*
 * Hosts the user configuration details pane. Initialize builds the view, then a licensing
 * controller and an access-control controller, each placed in a container that the view looks up
 * by name. ValidateAndSave checks the three parts in order, and a failure also cancels leaving the
 * current XPander. UpdateCurrentStatus refreshes the labels and both sub-controllers for the
 * selected navigator row, and role changes from access control are raised again as ChangeRole.
 * ShutDown unsubscribes the handlers, saves the sticky XPander and shuts down the view and both
 * sub-controllers.
 */
using System;
using ZenlaDex.User.Data;

namespace ZenlaDex.ConfigArea
{
    public class UserConfigDetailsController : BaseConfigController
    {
        public UserConfigDetailsController()
        {
        }

        public delegate void RefreshNavigatorEvent(object sender, EventArgs e);

        public event RefreshNavigatorEvent refreshNavigatorEvent;

        public event AccessControlEventHandler ChangeRole;

        protected void OnChangeRole(AccessControlEventArgs e)
        {
            if (ChangeRole != null)
                ChangeRole(this, e);
        }

        public void UserProfileSelectionPending(string dataSrcName)
        {
            view.UserProfileSelectionPending(dataSrcName);
        }

        public override bool ValidateAndSave()
        {
            bool result = true;
            // The checks stop at the first failure, so later parts are not validated or saved once
            // an earlier one fails.
            if (!licensingConfigController.ValidateAndSave())
                result = false;
            else if (!accessControlController.ValidateAndSave())
                result = false;
            else if (!view.ValidateAndSave())
                result = false;

            return result;
        }

        public override bool Initialize()
        {
            // The view comes first, because both sub-controllers take their containers from it.
            // AdminServiceUrl is copied only at this point, and the method returns true without
            // checking any step.
            view = new UserConfigDetailsView();
            view.Parent = ComponentContainer;
            view.AdminServiceUrl = AdminServiceUrl;
            view.Tag = this;
            view.Initialize();
            view.LeavingXPander += new System.ComponentModel.CancelEventHandler(view_LeavingXPander);

            licensingConfigController = new LicensingConfigController();
            licensingConfigController.ComponentContainer =
                view.GetContainer("LicensingView");
            licensingConfigController.AdminServiceUrl = AdminServiceUrl;
            licensingConfigController.Initialize();

            accessControlController = new AccessControlController();
            accessControlController.ComponentContainer =
                view.GetContainer("AccessControlXPander");
            // ChangeRole is subscribed before the access-control controller initializes and loads
            // its data.
            accessControlController.ChangeRole += new AccessControlEventHandler(accessControlController_ChangeRole);
            accessControlController.Initialize();
            accessControlController.LoadData();

            // The sticky XPander is restored only after both sub-controllers exist; ShutDown saves
            // it before the view shuts down.
            view.LoadStickyXPander();

            return true;
        }

        public override void ShutDown()
        {
            try
            {
                if (view != null)
                {
                    view.LeavingXPander -= new System.ComponentModel.CancelEventHandler(view_LeavingXPander);
                }
                if (accessControlController != null)
                {
                    accessControlController.ChangeRole -=
                        new AccessControlEventHandler(accessControlController_ChangeRole);
                }
                if (view != null)
                {
                    view.SaveStickyXPander();
                    view.ShutDown();
                }
                if (licensingConfigController != null)
                {
                    licensingConfigController.ShutDown();
                }
                if (accessControlController != null)
                {
                    accessControlController.ShutDown();
                }
                // This clears the controller's own public Tag field, not view.Tag.
                Tag = null;
                licensingConfigController = null;
                accessControlController = null;
                view = null;
                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        /// <summary>
        /// Each known row type is checked in turn and a later match overrides an earlier one; a
        /// null row or an unknown type gives an empty string.
        /// </summary>
        public string GetUserID(object row)
        {
            string userID = "";
            UserData.UserRow ur = row as UserData.UserRow;
            if (ur != null)
            {
                userID = ur.DataSrcName;
            }
            RoleData.UserRow rur = row as RoleData.UserRow;
            if (rur != null)
            {
                userID = rur.DataSrcName;
            }
            RoleData.UserProfileRow rupr = row as RoleData.UserProfileRow;
            if (rupr != null)
            {
                userID = rupr.DataSrcName;
            }
            RoleData.RoleRow rr = row as RoleData.RoleRow;
            if (rr != null)
            {
                userID = rr.DataSrcName.ToString();
            }
            return userID;
        }

        /// <summary>
        /// Follows the same order of type checks as GetUserID, returning the row's Name, or an
        /// empty string when the row is null or of an unknown type.
        /// </summary>
        public string GetUserName(object row)
        {
            string userName = "";
            RoleData.UserRow ur = row as RoleData.UserRow;
            if (ur != null)
            {
                userName = ur.Name;
            }
            UserData.UserRow uur = row as UserData.UserRow;
            if (uur != null)
            {
                userName = uur.Name;
            }
            RoleData.UserProfileRow urp = row as RoleData.UserProfileRow;
            if (urp != null)
            {
                userName = urp.Name;
            }
            RoleData.RoleRow rr = row as RoleData.RoleRow;
            if (rr != null)
            {
                userName = rr.Name.ToString();
            }
            return userName;
        }

        private void UseRoleExpander(bool isRoleExpander)
        {
            // The two XPander lists are exclusive: true shows the role list and hides the user
            // list, and false does the reverse.
            if (isRoleExpander)
            {
                view.xPanderList.Show();
                view.userXPanderList.Hide();
            }
            else
            {
                view.userXPanderList.Show();
                view.xPanderList.Hide();
            }
        }

        public void UpdateCurrentStatus(object sender,
                                        string statusInfo,
                                        object row)
        {
            // The choice of list depends on the navigator's current row, not on the row argument;
            // the row argument is used only for the licensing info.
            UseRoleExpander(UserConfigController.Navigator.CurrentDataRow is RoleData.RoleRow);
            view.UserNameLabel = statusInfo;
            if (accessControlController != null)
                accessControlController.ShowAccessControlInfo();
            view.NodeChanged();
            if (licensingConfigController != null)
                licensingConfigController.ShowLicensingInfo(row);

        }

        public void AddLicense(object licensePoolRow)
        {
            licensingConfigController.AddLicense(licensePoolRow);
        }

        public override void ShowView()
        {
            if (view != null)
                view.Show();
        }

        public override void HideView()
        {
            if (view != null)
                view.Hide();
        }

        private void accessControlController_ChangeRole(object sender, AccessControlEventArgs e)
        {
            OnChangeRole(e);
        }

        private void view_LeavingXPander(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Leaving the XPander is cancelled whenever ValidateAndSave fails.
            e.Cancel = !ValidateAndSave();
        }

        private LicensingConfigController licensingConfigController;
        public object Tag;
        private AccessControlController accessControlController;

        private UserConfigDetailsView view;
    }
}
