/*
 * Hosts the users-and-roles configuration screen by building a split view with a navigator tree
 * controller on one side and a details controller on the other. Navigator events are routed into
 * edits of the shared RoleData and UserData sets: adding, renaming, deleting, copying and moving
 * roles or user profiles. Each edit changes rows locally, then pushes them through
 * ControllerWSSaveRoles, ControllerWSSaveUser or ControllerWSAddUser, which run the web-service
 * work inside ThrowableCallWrapper and then refresh the tree. The navigator lives in a static
 * field, so the static handlers and the public static save methods all work on the most recently
 * initialized controller's data. Initialize must run before any other member, and ShutDown unhooks
 * the handlers and clears that static field.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;

using ZenlaDex.Framework;

using ZenlaDex.User.Data;

using ZenlaDex.ConfigArea;
using ZenlaDex.ConfigArea.ServiceAgents;


using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Assemblage of <see cref="UserConfigNavigatorController"/> and <see cref="UserConfigDetailsController"/>
    /// </summary>
    public class UserConfigController : BaseConfigController
    {
        #region Logging

        /// <summary>
        /// Every PerfLog line and every error or warning raised by the handlers below is written
        /// through this logger.
        /// </summary>
        static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.ConfigArea.UserConfigController");

        #endregion

        #region Delegates

        /// <summary>
        /// Matches WSSaveRoles so that ControllerWSSaveRoles can hand it, with its arguments packed
        /// in an object array, to ThrowableCallWrapper.WrapCall.
        /// </summary>
        private delegate bool DelegateWSSaveRoles(RoleData Roles, bool useChanges);

        /// <summary>
        /// Matches WSAddUser so that ControllerWSAddUser can run it through ThrowableCallWrapper.
        /// The ref argument is not read back from the packed array; the result comes back through
        /// WSAddUserUserData instead.
        /// </summary>
        private delegate int DelegateWSAddUser(ref UserData data, RoleData.RoleRow destRoleRow, bool selectUser, string userProfileDn, string [] alternateNames);

        /// <summary>
        /// Matches WSSaveUser for ControllerWSSaveUser's wrapped call. As with the add delegate,
        /// the ref result travels back through the static WSSaveUserUserData and not through the
        /// argument array.
        /// </summary>
        private delegate int DelegateWSSaveUser(UserData userData, ref UserData retUserData, string userProfileDn, string [] alternateNames);

        #endregion

        #region Variables

        /// <summary>
        /// The View with details/navigator layout
        /// </summary>
        private UserConfigView view;

        /// <summary>
        /// Child controller 
        /// </summary>
        private static UserConfigNavigatorController userConfigNavigatorController;

        /// <summary>
        /// Child controller
        /// </summary>
        private UserConfigDetailsController userConfigDetailsController = null;

        /// <summary>
        /// Set to true the first time the user accepts the role-move warning in
        /// ConfigNavigatorMoveRequested. From then on, role moves on this instance proceed without
        /// asking again.
        /// </summary>
        private bool warned = false;
        /// <summary>
        /// Guid of the role or user profile most recently selected in
        /// NavigatorControllerNodeSelected. ConfigNavigatorRoleNameChanged compares it with the
        /// renamed role's Guid to decide whether to reselect the node after saving. It stays
        /// unchanged when a node of any other row type is selected.
        /// </summary>
        private string guid = "";

        /// <summary>
        /// Splitter position kept while the view is hidden. It is loaded from user preferences in
        /// Initialize, captured in HideView and reapplied in ShowView.
        /// </summary>
        private int stickySplitterPosition = 0;

        /// <summary>
        /// Holds the UserData returned by the last WSSaveUser call, because the wrapped call gives
        /// back only the int result. ControllerWSSaveUser copies it into its ref parameter after a
        /// successful wrap.
        /// </summary>
        private static ZenlaDex.User.Data.UserData WSSaveUserUserData;
        /// <summary>
        /// Set by WSAddUser to the added user's data only when the service returns 0; otherwise it
        /// stays null. ControllerWSAddUser reads it into its ref parameter and then clears it, so
        /// callers get null data back whenever the add did not return 0.
        /// </summary>
        private static ZenlaDex.User.Data.UserData WSAddUserUserData;

        #endregion

        #region Constructors & Destructors

        /// <summary>
        /// Constructor
        /// </summary>
        public UserConfigController()
        {
            // Starts each new controller with the role-move warning still pending.
            warned = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Call the details controller's copy current configuration values to curent configuration structures 
        /// ,and optionally save if there were changes.
        /// </summary>
        /// <remarks>Views may not directly call this - they can call Status.Write() which will
        /// call ValidateDetails() if and only if there were changes made.</remarks>
        public override bool ValidateAndSave()
        {

            // Delegates entirely to the details controller, so it throws a NullReferenceException
            // if called before Initialize or after ShutDown. ConfigNavigatorContextMenuRequested
            // and the base class rely on its result to decide whether to continue.
            return userConfigDetailsController.ValidateAndSave();
        }

        /// <summary>
        /// The configuration Navigator.
        /// </summary>
        public static UserConfigNavigatorController Navigator
        {
            // Returns the static navigator, which is shared by every instance and is null before
            // the first Initialize and after any ShutDown.
            get { return userConfigNavigatorController; }
        }

        #endregion

        #region Implementation of BaseController

        /// <summary>
        /// Returns the relative position of the details controller to the navigator controller
        /// relative position is expressed as a percentage.
        /// </summary>
        public override int SplitterPosition
        {
            get
            {
                // Reads straight from the view, so this throws while view is null, that is, before
                // Initialize and after ShutDown.
                return view.SplitterPosition;
            }
            set
            {
                // Writes straight to the view. ShowView uses this to restore
                // stickySplitterPosition once the view is visible.
                view.SplitterPosition = value;
            }
        }

        /// <summary>
        /// Reset the controller to its initial state and populate it with default values.
        /// Must be called before the controller is usable.
        /// </summary>
        /// <returns>True if there were no errors</returns>
        public override bool Initialize()
        {
            // The view must exist and be parented before its Navigator and Details containers can
            // be handed to the child controllers below.
            view = new UserConfigView();
            view.Parent = ComponentContainer;

            view.Initialize();

            userConfigNavigatorController = new UserConfigNavigatorController(NavigatorTypes.UserManagement);
            // The navigator needs its container and service URL set before its own Initialize
            // runs, so that it has somewhere to draw and something to load from.
            userConfigNavigatorController.ComponentContainer = view.GetContainer(BaseConfigView.EConfigViewContainers.Navigator);
            userConfigNavigatorController.AdminServiceUrl = AdminServiceUrl;

            // The navigator is initialized before Parent is set and before any handler is
            // attached, so events it raises while initializing reach no handler in this class.
            userConfigNavigatorController.Initialize();

            // Parent is set on the navigator once its Initialize has completed.
            userConfigNavigatorController.Parent = this;

            #region Adding Event handlers for configNavigator


            // Each subscription here has a matching removal in ShutDown. If you add a handler
            // here, add its removal there too; otherwise the static navigator keeps this instance
            // reachable.
            userConfigNavigatorController.NodeSelected += new UserConfigNavigatorController.NodeSelectedEventHandler(NavigatorControllerNodeSelected);
            userConfigNavigatorController.NodeSelecting += new UserConfigNavigatorController.NodeSelectingEventHandler(NavigatorControllerNodeSelecting);

            userConfigNavigatorController.RoleNodeSelected += new UserConfigNavigatorController.RoleNodeSelectedEventHandler(ConfigNavigatorRoleNodeSelected);

            userConfigNavigatorController.UserNodeSelected += new UserConfigNavigatorController.UserNodeSelectedEventHandler(ConfigNavigatorUserNodeSelected);
            userConfigNavigatorController.UserProfileNodeSelected += new UserConfigNavigatorController.UserProfileNodeSelectedEventHandler(ConfigNavigatorUserProfileNodeSelected);
            userConfigNavigatorController.LicenseAddRequested += new UserConfigNavigatorController.LicenseAddRequestedEventHandler(LicenseAddRequested);

            userConfigNavigatorController.RoleDeleteRequested += new UserConfigNavigatorController.RoleDeleteRequestedEventHandler(ConfigNavigatorRoleDeleteRequested);

            userConfigNavigatorController.UserDeleteRequested += new UserConfigNavigatorController.UserDeleteRequestedEventHandler(ConfigNavigatorUserDeleteRequested);

            userConfigNavigatorController.RoleAddRequested += new UserConfigNavigatorController.RoleAddRequestedEventHandler(ConfigNavigatorRoleAddRequested);
            userConfigNavigatorController.UserAddRequested += new UserConfigNavigatorController.UserAddRequestedEventHandler(ConfigNavigatorUserAddRequested);

            userConfigNavigatorController.RoleNameChanged += new UserConfigNavigatorController.RoleNameChangedEventHandler(ConfigNavigatorRoleNameChanged);

            userConfigNavigatorController.UserSpecificAddRequested += new UserConfigNavigatorController.UserSpecificAddRequestedEventHandler(ConfigNavigatorUserSpecificAddRequested);
            userConfigNavigatorController.UserCopyRequested += new UserConfigNavigatorController.CopyUserRequestedEventHandler(ConfigNavigatorCopyUserRequested);

            userConfigNavigatorController.NodeMoveRequested += new UserConfigNavigatorController.MoveRequestedEventHandler(ConfigNavigatorMoveRequested);

            userConfigNavigatorController.InheritFromGroupRequested +=
                new UserConfigNavigatorController.InheritFromGroupRequestedEventHandler(
                    ConfigNavigatorInheritFromGroupRequested);

            userConfigNavigatorController.InheritAllRequested +=
                new UserConfigNavigatorController.InheritAllRequestedEventHandler(ConfigNavigatorInheritAllRequested);

            userConfigNavigatorController.NodeCheckChanged += new UserConfigNavigatorController.NodeCheckChangedEventHandler(ConfigNavigatorNodeCheckChanged);

            userConfigNavigatorController.ContextMenuRequested += new CancelEventHandler(ConfigNavigatorContextMenuRequested);

            #endregion

            #region Create the details controller.

            // The details controller is built only after the navigator is wired, and it receives
            // both the admin and the admin-config service URLs.
            userConfigDetailsController = new UserConfigDetailsController();
            userConfigDetailsController.AdminServiceUrl = AdminServiceUrl;
            userConfigDetailsController.AdminConfigServiceUrl = AdminConfigServiceUrl;

            userConfigDetailsController.ComponentContainer = view.GetContainer(BaseConfigView.EConfigViewContainers.Details);
            // Lets the details side ask for a different role node; the handler simply selects
            // e.RoleDN in the navigator.
            userConfigDetailsController.ChangeRole += new AccessControlEventHandler(userConfigDetailsController_ChangeRole);
            // Gives the details controller a back reference to this controller through its Tag.
            userConfigDetailsController.Tag = this;

            // The details controller is initialized last of the two, after its container, URLs and
            // ChangeRole handler are in place.
            userConfigDetailsController.Initialize();

            #endregion

            // Runs only after both child controllers exist, so a selection event raised here
            // reaches NavigatorControllerNodeSelected with a usable details controller.
            userConfigNavigatorController.SelectActiveNode();
            // Loads the stored splitter position, passing the view's current position as the last
            // argument. ShowView applies the value later.
            stickySplitterPosition = UserPreferences.GetInt("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastUsersAndRolesSplitterPosition", false, SplitterPosition);
            return true;
        }

        

        /// <summary>
        /// Writes one comma-separated performance line with five fields. For example,
        /// PerfLog("WSSaveRoles()", "BEGIN", "x") logs
        /// "ClientConfigPerformance,UsersAndRoles,WSSaveRoles(),BEGIN,x". Nothing is built or
        /// written unless Info logging is enabled.
        /// </summary>
        private static void PerfLog(string fn, string state, string item)
        {
            if (log.IsInfoEnabled)
            {
                log.Info(String.Format("{0},{1},{2},{3},{4}", "ClientConfigPerformance", "UsersAndRoles", fn, state, item));
            }
        }
        /// <summary>
        /// Shut down the controller and deallocate resources
        /// </summary>
        public override void ShutDown()
        {
            try
            {


                // Removing works with fresh delegate instances because .NET delegates compare
                // equal when they share the same target and method.
                if (userConfigNavigatorController != null)
                {
                    #region Remove Event handlers from configNavigator
                    // The removals mirror the subscriptions made in Initialize one for one.
                    userConfigNavigatorController.NodeSelected -= new UserConfigNavigatorController.NodeSelectedEventHandler(NavigatorControllerNodeSelected);
                    userConfigNavigatorController.NodeSelecting -= new UserConfigNavigatorController.NodeSelectingEventHandler(NavigatorControllerNodeSelecting);

                    userConfigNavigatorController.RoleNodeSelected -= new UserConfigNavigatorController.RoleNodeSelectedEventHandler(ConfigNavigatorRoleNodeSelected);

                    userConfigNavigatorController.UserNodeSelected -= new UserConfigNavigatorController.UserNodeSelectedEventHandler(ConfigNavigatorUserNodeSelected);
                    userConfigNavigatorController.UserProfileNodeSelected -= new UserConfigNavigatorController.UserProfileNodeSelectedEventHandler(ConfigNavigatorUserProfileNodeSelected);
                    userConfigNavigatorController.LicenseAddRequested -= new UserConfigNavigatorController.LicenseAddRequestedEventHandler(LicenseAddRequested);

                    userConfigNavigatorController.RoleDeleteRequested -= new UserConfigNavigatorController.RoleDeleteRequestedEventHandler(ConfigNavigatorRoleDeleteRequested);

                    userConfigNavigatorController.UserDeleteRequested -= new UserConfigNavigatorController.UserDeleteRequestedEventHandler(ConfigNavigatorUserDeleteRequested);

                    userConfigNavigatorController.RoleAddRequested -= new UserConfigNavigatorController.RoleAddRequestedEventHandler(ConfigNavigatorRoleAddRequested);
                    userConfigNavigatorController.UserAddRequested -= new UserConfigNavigatorController.UserAddRequestedEventHandler(ConfigNavigatorUserAddRequested);

                    userConfigNavigatorController.RoleNameChanged -= new UserConfigNavigatorController.RoleNameChangedEventHandler(ConfigNavigatorRoleNameChanged);

                    userConfigNavigatorController.UserSpecificAddRequested -= new UserConfigNavigatorController.UserSpecificAddRequestedEventHandler(ConfigNavigatorUserSpecificAddRequested);
                    userConfigNavigatorController.UserCopyRequested -= new UserConfigNavigatorController.CopyUserRequestedEventHandler(ConfigNavigatorCopyUserRequested);

                    userConfigNavigatorController.NodeMoveRequested -= new UserConfigNavigatorController.MoveRequestedEventHandler(ConfigNavigatorMoveRequested);

                    userConfigNavigatorController.InheritFromGroupRequested -=
                        new UserConfigNavigatorController.InheritFromGroupRequestedEventHandler(
                            ConfigNavigatorInheritFromGroupRequested);

                    userConfigNavigatorController.InheritAllRequested -=
                        new UserConfigNavigatorController.InheritAllRequestedEventHandler(ConfigNavigatorInheritAllRequested);

                    userConfigNavigatorController.NodeCheckChanged -= new UserConfigNavigatorController.NodeCheckChangedEventHandler(ConfigNavigatorNodeCheckChanged);

                    userConfigNavigatorController.ContextMenuRequested -= new CancelEventHandler(ConfigNavigatorContextMenuRequested);

                    #endregion
                }


                if (userConfigDetailsController != null)
                {
                    // The ChangeRole handler is detached before the details controller shuts down,
                    // so the shutdown cannot trigger a navigator selection.
                    userConfigDetailsController.ChangeRole -= new AccessControlEventHandler(userConfigDetailsController_ChangeRole);
                    // The details controller is shut down before the navigator, which it may still
                    // refer to.
                    userConfigDetailsController.ShutDown();
                }

                if (userConfigNavigatorController != null)
                {
                    // Only after the details controller is shut down does the navigator shut down
                    // as well.
                    userConfigNavigatorController.ShutDown();
                }

                // Clearing the static navigator leaves Navigator null for every static handler and
                // save method until the next Initialize.
                userConfigDetailsController = null;
                userConfigNavigatorController = null;

                if (view != null)
                {
                    // The splitter position is saved before view.ShutDown because SplitterPosition
                    // reads it from the view.
                    UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastUsersAndRolesSplitterPosition", SplitterPosition.ToString(), false);
                    view.ShutDown();
                    view = null;
                }
                // Reached only if nothing above threw; any exception skips this call and goes to
                // HandleShutDownException.
                base.ShutDown();
            }
            catch (Exception ex)
            {
                // Exceptions during shutdown are handed to the shared helper and not rethrown, so
                // a failing shutdown does not stop the caller.
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        /// <summary>
        /// Shows the View and pops child Views into visibility depending on
        /// the current navigator type.  Called after Initialize().
        /// </summary>
        public override void ShowView()
        {
            // Resets the shared navigator to user-management mode each time this screen is shown,
            // in case another screen changed its type.
            if (Navigator != null)
                Navigator.NavigatorType = NavigatorTypes.UserManagement;
            if (view != null)
            {
                view.Show();
                // The stored position is applied after Show, while the view is visible.
                SplitterPosition = stickySplitterPosition;
            }
            // Saves the sticky position even when view is null, so the preference keeps the last
            // known value.
            UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastUsersAndRolesSplitterPosition", stickySplitterPosition.ToString(), false);
        }

        /// <summary>
        /// Hides the View.
        /// </summary>
        public override void HideView()
        {
            if (view != null)
            {
                // The view is hidden before its position is read into stickySplitterPosition.
                view.Hide();
                // Captures the position so the next ShowView can restore it.
                stickySplitterPosition = SplitterPosition;
            }
            // Saves the position on every hide, mirroring ShowView.
            UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "LastUsersAndRolesSplitterPosition", stickySplitterPosition.ToString(), false);
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Method for event handling on Node Selecting
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="row">DataRow</param>
        /// <param name="e">CancelEventArgs</param>
        private void NavigatorControllerNodeSelecting(object sender,
                                                      object row,
                                                      CancelEventArgs e)
        {
            // Only user-profile rows tell the details controller, by DataSrcName, that a selection
            // is pending; other row types pass through. This handler never sets e.Cancel.
            if (row is RoleData.UserProfileRow)
            {
                userConfigDetailsController.
                    UserProfileSelectionPending(((RoleData.UserProfileRow)row).DataSrcName);
            }
        }
        
        /// <summary>
        /// Method to handle events of node selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="path"></param>
        /// <param name="row">DataRow</param>
        private void NavigatorControllerNodeSelected(object sender,
                                                     string path,
                                                     object row)
        {
            // Starts from the navigator's current node name; for role rows this is replaced by the
            // role's Name below, and for all other rows it is kept.
            string selectedNodeName = userConfigNavigatorController.CurrentNodeName;
                                 
            // Role and user-profile selections record their Guid in the guid field, which
            // ConfigNavigatorRoleNameChanged reads later.
            if (row is RoleData.RoleRow)
            {
                RoleData.RoleRow selectedRole = row as RoleData.RoleRow;
                selectedNodeName = selectedRole.Name;
                guid = selectedRole.Guid;
            }
            else if (row is RoleData.UserProfileRow)
            {
                RoleData.UserProfileRow selectedProfile = row as RoleData.UserProfileRow;
                guid = selectedProfile.Guid;
            }

            // After this log line, the details controller saves any pending edits. It is told
            // about the new node only if that save succeeds; if the save fails, the details pane
            // keeps showing the previous node.
            if (log.IsInfoEnabled)
            {
                log.Info("NavigatorControllerNodeSelected(): ClientConfigPerformance, UsersAndRoles, NavigatorItemSelected, BEGIN, " + selectedNodeName);
            }

            // conditionally save the current details and proceed if the save succeeds.
            if (userConfigDetailsController.ValidateAndSave())
            {
                // success
                // Send to the details controller to update its status
                userConfigDetailsController.UpdateCurrentStatus(sender, selectedNodeName, row);
            }

            if (log.IsInfoEnabled)
            {
                log.Info("ClientConfigPerformance, UsersAndRoles, NavigatorItemSelected, END, " + selectedNodeName);
            }
        }
        
        /// <summary>
        /// Method to handle LicenseAddRequested event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="licensePoolRow">DataRow</param>
        private void LicenseAddRequested(object sender, object licensePoolRow)
        {
            // Passes the license pool row straight to the details controller, which does the
            // adding.
            userConfigDetailsController.AddLicense(licensePoolRow);
        }

        #region Role Management.
        /// <summary>
        /// Method for event Role Node Selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow">DataRow</param>
        private static void ConfigNavigatorRoleNodeSelected(object sender,
                                                      RoleData.RoleRow roleRow)
        {
        }
        #endregion

        #region user management.

        /// <summary>
        /// Method for event User Node Selection
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userRow">DataRow</param>
        private static void ConfigNavigatorUserNodeSelected(object sender,
                                                            RoleData.UserRow userRow)
        {
        }

        /// <summary>
        /// Method for event User Profile Node Selection controll
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userProfileRow">DataRow</param>
        private static void ConfigNavigatorUserProfileNodeSelected(object sender,
                                                                   RoleData.UserProfileRow userProfileRow)
        {
        }


        /// <summary>
        /// Event handler for deleting a Role node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow">DataRow</param>
        private static void ConfigNavigatorRoleDeleteRequested(object sender,
                                                               object roleRow)
        {
            // Deletes a role only when the navigator's current node has no child nodes. This
            // assumes the role being deleted is the navigator's current node. Roles that still
            // have children are silently left in place.
            PerfLog("ConfigNavigatorRoleDeleteRequested(): ", "BEGIN", "");

            // A row that is not a RoleRow becomes null and is ignored.
            RoleData.RoleRow aRole = roleRow as RoleData.RoleRow;
            if (aRole != null)
            {
                // ex #17712: no longer permit deleting a role if it has child nodes.
                if ((userConfigNavigatorController.CurrentDataRowChildCount == 0))
                {
                    // The parent role is read from the navigator before the delete and save, so it
                    // can be reselected afterwards.
                    RoleData.RoleRow ParentRole = userConfigNavigatorController.ParentDataRow as RoleData.RoleRow;
                    // Marks the row Deleted in the shared role data. ControllerWSSaveRoles then
                    // sends this deletion as part of the changes.
                    aRole.Delete();
                    // Selection moves only when the save reports success: to the parent role if
                    // there is one, otherwise to the tree root.
                    if (ControllerWSSaveRoles(userConfigNavigatorController.UserRoleData))
                    {
                        // keep the current selection active:
                        if (ParentRole != null)
                        {
                            userConfigNavigatorController.SelectNode(ParentRole.DataSrcName);
                        }
                        else
                        {
                            userConfigNavigatorController.view.SelectRootNode();
                        }
                    }
                }
            }

            PerfLog("ConfigNavigatorRoleDeleteRequested(): ", "END", "");
        }



        /// <summary>
        /// Event handler for deleting a User node(disassociating user from a role)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userProfileRow">DataRow</param>
        /// <param name="roleRow">DataRow</param>
        private static void ConfigNavigatorUserDeleteRequested(object sender,
                                                               object userProfileRow, 
                                                               object roleRow)
        {
            // Removes a user profile from one role, but never from a role marked as that profile's
            // default. Null role data or wrong row types end the call at once.
            RoleData.RoleRow action = roleRow as RoleData.RoleRow;
            RoleData.UserProfileRow subject = userProfileRow as RoleData.UserProfileRow;
            if ((Navigator.UserRoleData == null) || (subject == null) || (action == null) )
            {
                return;
            }

            // The profile ID is numeric, so it is concatenated unquoted into the DataTable filter,
            // for example "ProfileId =42".
            string filter = "ProfileId =" + subject.ID;
            // Only the first User row for the profile is used; its DataSrcName identifies the user
            // in DeleteUserFromRole.
            DataRow[] rows = userConfigNavigatorController.UserRoleData.User.Select(filter);
            if (rows.Length > 0)
            {
                // Create the K code for where the user originates
                string domain = rows[0]["DataSrcName"].ToString();

                // do not delete if this role is a default role for this user
                filter = "RoleID =" + action.ID + " AND UserProfileID =" + subject.ID;
                // Looks up the link between this role and this profile.
                DataRow[] rolerows = userConfigNavigatorController.UserRoleData.RoleUserProfile.Select(filter);
                // Requires the link to exist and not be a default; with no link, or a default
                // link, nothing is deleted or saved.
                if ((rolerows.Length > 0) && (!((RoleData.RoleUserProfileRow)rolerows[0]).IsDefault))
                {
                    // Now remove user from the UserRoleData tables.
                    RolesEntity.DeleteUserFromRole(userConfigNavigatorController.UserRoleData, action.DataSrcName, domain);

                    // The save result is ignored here; ControllerWSSaveRoles shows its own dialogs
                    // and refreshes the tree.
                    ControllerWSSaveRoles(userConfigNavigatorController.UserRoleData);
                }
            }
        }

        /// <summary>
        /// Event handler for adding a new role node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow">DataRow</param>
        private static void ConfigNavigatorRoleAddRequested(object sender,
                                                            object roleRow)
        {
            // Adds a child role under the selected role with a unique name, saves it and selects
            // it. A null or non-role row leaves strRoleRowID empty, so nothing is added.
            PerfLog("ConfigNavigatorRoleAddRequested(): ", "BEGIN", "");
            string strRoleRowID = "";
            int intRoleRowID = 0 ; 
            string roleRowDataSrcName = "";
            RoleData.RoleRow selectedRole = roleRow as RoleData.RoleRow;

            if (selectedRole != null)
            {
                // ID is read through the column indexer and converted to int for use as the new
                // row's ParentID.
                strRoleRowID = selectedRole["ID"].ToString();
                intRoleRowID = Convert.ToInt32(strRoleRowID);
                roleRowDataSrcName = selectedRole["DataSrcName"].ToString();
            }

            // if the row ID = 0 the user has selected the root which might not have a valid id of 0, but should be obvious in this case.

            if (strRoleRowID.Length > 0)
            {


                if (userConfigNavigatorController.UserRoleData != null)
                {

                    // The new row is created from the shared Role table so that it carries that
                    // table's schema.
                    RoleData.RoleRow newRole =
                        userConfigNavigatorController.UserRoleData.Role.NewRoleRow();

                    // Generate a unique role name.
                    String strBaseName = LR.GetString("LR_NEW_ROLE");
                    // Starts from the localized base name; the loop below appends a counter until
                    // no role anywhere in the table, not only among the siblings, has that name.
                    newRole.Name = strBaseName;

                    // Quotes in the name are escaped by DataSetHelper.EscapeString so the filter
                    // stays well-formed.
                    string strRules = "Name ='" + DataSetHelper.EscapeString(newRole.Name) + "'";

                    bool blnQuit = false;
                    int intCounter = 1;
                    DataRow[] rows;
                    // Traced: if "B" and "B 1" exist, the first pass finds "B" and tries "B 1"
                    // (counter becomes 2); the second finds "B 1" and tries "B 2"; the third finds
                    // nothing and stops. The name used is "B 2".
                    do
                    {
                        rows = userConfigNavigatorController.UserRoleData.Role.Select(strRules);
                        if (rows.Length < 1)
                        {
                            // name is unique break out of while loop
                            blnQuit = true;
                        }
                        else
                        {
                            // name is not unique add intCounter to basname
                            newRole.Name = strBaseName + " " + intCounter++.ToString();
                            strRules = "Name ='" + DataSetHelper.EscapeString(newRole.Name) + "'";
                        }

                    } while (!blnQuit);

                    // The final name is kept for locating the saved row afterwards.
                    string strUsedInSelection = newRole.Name;

                    // Parent holds the parent's DataSrcName and ParentID its numeric ID.
                    newRole.Parent = roleRowDataSrcName;
                    // DataSrcName starts empty. After the save, the row is found again by name and
                    // ParentID, and the DataSrcName read from it is used for selection.
                    newRole.DataSrcName = "" ;
                    newRole.ParentID = intRoleRowID;
                    // Every role created here is flagged as enterprise.
                    newRole.IsEnterprise = true;

                    // The row joins the shared table as Added, so the change-only save picks it
                    // up.
                    userConfigNavigatorController.UserRoleData.Role.AddRoleRow(newRole);

                    // Only a successful save leads to a new selection; on failure the tree keeps
                    // what ControllerWSSaveRoles' refresh left.
                    if (ControllerWSSaveRoles(userConfigNavigatorController.UserRoleData))
                    {
                        // Locate the new row (don't use AcceptChanges on this data as it will be needed for subsequent saves)
                        rows = userConfigNavigatorController.UserRoleData.Role.Select("Name='" + DataSetHelper.EscapeString(strUsedInSelection) + "' AND ParentID=" + intRoleRowID);
                        // Exactly one match selects the new role and forces the details controller
                        // to update. Zero or several matches select the parent instead, without
                        // raising selection events.
                        if (rows.Length == 1)
                        {
                            userConfigNavigatorController.SelectNode(rows[0]["DataSrcName"].ToString(), true); // force the detail controller to update upon selection of new node
                        }
                        else
                        {
                            // Did not locate the node : select the parent.
                            userConfigNavigatorController.SelectNodeNoEventGen(roleRowDataSrcName, true); // force the detail controller to update upon selection of new node
                        }
                    }
                }
            }
            PerfLog("ConfigNavigatorRoleAddRequested(): ", "END", "");
        }

        /// <summary>
        /// Event handler for adding a new user node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow">DataRow</param>
        private void ConfigNavigatorUserAddRequested(object sender,
                                                     object roleRow)
        {
            // Add a fake user to the collection
            if (userConfigNavigatorController.UserRoleData != null)
            {
                // Throws an InvalidCastException if the row is not a RoleRow.
                RoleData.RoleRow parent = (RoleData.RoleRow)roleRow;
                // Adds a placeholder tree node with the DataSrcName "NEW_USER" under the role; the
                // next line selects it by that name.
                userConfigNavigatorController.AddNode(LR.GetString("LR_USER"), parent.DataSrcName, "NEW_USER"); // add passes "NEW_USER" dataSrcName
                // Selecting the placeholder sends the details controller into new-user mode. No
                // web call is made here.
                userConfigNavigatorController.SelectNode("NEW_USER"); // SetRoleDetailsView() sets data source any generic values

                // If the login session keeps a role-node cache, the parent role's Guid is added to
                // it. Without that key, the cache step is skipped.
                Dictionary<string, object> SessionData = LoginSessionManager.GetDefaultSession().SessionData;
                if (SessionData.ContainsKey("RoleNodeCache"))
                {
                    HashSet<string> roleCache = ((HashSet<string>)SessionData["RoleNodeCache"]);
                    roleCache.Add(parent.Guid);
                }
            }
            // Shows the details view even when UserRoleData is null and no placeholder was added.
            userConfigDetailsController.ShowView();
        }



        /// <summary>
        /// Method to handle event when role name changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="newName"></param>
        /// <param name="currentRole">DataRow</param>
        /// <returns>true/false</returns>
        private bool ConfigNavigatorRoleNameChanged(object sender,
                                                 string newName,
                                                 RoleData.RoleRow currentRole)
        {
            // Returns true only when a valid, changed, unique name is applied to the row, whether
            // or not the following save succeeds. In every other case the edit is rolled back in
            // the tree and false is returned. The END log line is written only on the false paths.
            PerfLog("ConfigNavigatorRoleNameChanged(): ", "BEGIN", "");

            try
            {

                // A name that fails the CN-string check is discarded by refreshing the tree from
                // the current data, without a reload.
                if (CNStringState.Valid != ConfigAreaHelper.CheckCNStringState(newName))
                {
                    userConfigNavigatorController.Refresh(false);
                }
                else if (currentRole != null)
                {
                    // An unchanged name falls through to return false without saving.
                    if (!currentRole.Name.Equals(newName))
                    {
                        // A name equal to the parent's or to any sibling's name skips the rename
                        // and shows the duplicate-name dialog below.
                        if (IsValidName(currentRole, newName))
                        {
                            // The row is renamed before the save so the change set carries the new
                            // name.
                            currentRole.Name = newName;
                            // The node is reselected only if the save succeeded and the renamed
                            // role is the one last selected through
                            // NavigatorControllerNodeSelected.
                            if (ControllerWSSaveRoles(userConfigNavigatorController.UserRoleData) && guid.CompareTo(currentRole.Guid) == 0)
                            {
                                // Might not be the only node containing the changed role
                                DataRow[] rows = userConfigNavigatorController.UserRoleData.Role.Select("Guid ='" + DataSetHelper.EscapeString(currentRole.Guid) + "'");

                                // Reselects by Guid and only when exactly one row matches; with
                                // zero or several rows the selection is left as it is.
                                if (rows.Length == 1)
                                {
                                    userConfigNavigatorController.SelectNode(rows[0]["DataSrcName"].ToString());
                                }
                            }
                            return true;

                        }
                        // Reached only when IsValidName rejected the name; the row keeps its old
                        // Name.
                        GenericDialog.Show(null, LR.GetString("LR_ROLE_NAME_DUPLICATE_ERROR"), LR.GetString("LR_ADD_ROLE"), GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

                        // Might not be the only place to find selected node
                        DataRow[] rowsArray = userConfigNavigatorController.UserRoleData.Role.Select("Guid ='" + DataSetHelper.EscapeString(currentRole.Guid) + "'");

                        if (rowsArray.Length > 0)
                        {
                            // Forcing reselection makes the details pane and the node label show
                            // the unchanged name again.
                            userConfigNavigatorController.SelectNode(rowsArray[0]["DataSrcName"].ToString(), true); // force the detail controller to update - labels changed to can leave view alone
                        }
                    }
                }
            }
            catch (Exception ex)
            {

                // Any exception during the rename is logged and the method returns false.
                ExceptionLogger.LogException(ex, "ConfigNavigatorRoleNameChanged(): could not rename role", true, true);
            }

            PerfLog("ConfigNavigatorRoleNameChanged(): ", "END", "");
            return false;
        }

        /// <summary>
        /// Rejects a null role, a null or empty name, a name equal to the parent role's Name, or a
        /// name equal to any role's Name that shares the same ParentID. The comparisons are exact
        /// and case-sensitive, so "Admins" and "admins" count as different names.
        /// </summary>
        private static bool IsValidName(RoleData.RoleRow currentRole, string newName)
        {
            // A null role or a null or empty name is rejected before any lookup.
            if (currentRole == null || string.IsNullOrEmpty(newName))
                return false;

            // check name of assigned parent
            RoleData.RoleRow parent = DataSetHelper.FindByID(userConfigNavigatorController.UserRoleData.Role, currentRole.ParentID) as RoleData.RoleRow;
            // A role with no parent found by ID skips this check.
            if (parent != null && parent.Name == newName)
                return false;

            // check names of siblings
            DataRow[] siblings = userConfigNavigatorController.UserRoleData.Role.Select(string.Format("ParentID='{0}'", currentRole.ParentID));
            // The sibling set also includes the role itself. The caller has already made sure its
            // current Name differs from newName, so it does not block the rename.
            if (siblings != null)
            {
                foreach (DataRow sibling in siblings)
                {
                    // Empty or DBNull sibling names, which the as-cast turns into null, never
                    // match.
                    string siblingName = sibling["Name"] as string;
                    if (!string.IsNullOrEmpty(siblingName) && siblingName == newName)
                        return false;
                }
            }

            // No conflict was found with the parent or any sibling.
            return true;
        }
        #endregion


        /// <summary>
        /// Asks the server whether a profile is still present under its roles, so edits are not
        /// made against data changed elsewhere. With RoleDN empty, all the roles the profile is
        /// locally linked to are checked; otherwise only that one role is checked. A profile
        /// missing on the server reloads the tree, warns the user and returns false. Any exception,
        /// including a null ProfileRow, also returns false.
        /// </summary>
        private static bool ProfileExists(string RoleDN, RoleData.UserProfileRow ProfileRow)
        {
            // Shows a wait cursor while the server is queried; the paths after the server call and
            // the catch set it back to the default.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {

                // check concurrency

                if (ProfileRow.IsDataSrcNameNull() || ProfileRow.DataSrcName.Length < 1)
                {
                    return false;
                }

                // determine the user's roles
                ArrayList AD_Role_Roots = new ArrayList();

                // An empty RoleDN means the profile's own local role links define which roles to
                // query.
                if (string.IsNullOrEmpty(RoleDN))
                {
                    // Only linked roles that exist locally and have a non-empty DataSrcName are
                    // queried.
                    RoleData.RoleUserProfileRow[] AssignedRoles =
                        Navigator.UserRoleData.RoleUserProfile.Select("UserProfileID =" + ProfileRow.ID) as RoleData.RoleUserProfileRow[];
                    if (AssignedRoles != null)
                    {
                        foreach (RoleData.RoleUserProfileRow aRow in AssignedRoles)
                        {
                            RoleData.RoleRow RoleRoot = Navigator.UserRoleData.Role.FindByID(aRow.RoleID);
                            if (RoleRoot != null)
                                if (!RoleRoot.IsDataSrcNameNull() && RoleRoot.DataSrcName.Length > 0)
                                {
                                    AD_Role_Roots.Add(RoleRoot.DataSrcName);
                                }
                        }
                    }
                    else
                    {
                        // If the cast leaves no typed row array, the check fails.
                        return false;
                    }

                }
                else
                {
                    // A given RoleDN restricts the check to that role alone.
                    AD_Role_Roots.Add(RoleDN);
                }



                //find the UI with the same profileId as the profile we're checking for re-assignment
                UserConfigAgent webAgent = new UserConfigAgent();
                RoleData Roles;
                try
                {
                    // The agent is disposed in finally, whether GetRole succeeds or throws.
                    webAgent.Initialize();
                    // Fetches the listed roles by DataSrcName; the returned RoleData holds the
                    // profiles the server currently has under them.
                    Roles = webAgent.GetRole(AD_Role_Roots.ToArray(typeof(string)) as string[]);
                }
                finally
                {
                    webAgent.Dispose();
                }

                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

                // Matches the profile by DataSrcName, not by local ID.
                RoleData.UserProfileRow[] tmpProfile = Roles.UserProfile.Select("DataSrcName ='" + DataSetHelper.EscapeString(ProfileRow.DataSrcName) + "'") as RoleData.UserProfileRow[];
                // A match means the profile still exists under the checked roles.
                if (tmpProfile.Length > 0)
                {
                    // profile found, continue
                    return true;
                }
                else
                {
                    //reload data if possible
                    userConfigNavigatorController.Refresh(true);
                    //Alert the user
                    log.Error("CheckforProfile():  Non-fatal error. Concurrency check failed. Data re-loaded.");
                    GenericDialog.Show(null, LR.GetString("LR_CONCURRENCY_ERROR_WITH_RELOAD"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK, ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
                    // Before this return, the tree is reloaded with Refresh(true) and the user is
                    // warned, so the caller only needs to stop.
                    return false;
                }
            }
            catch (Exception ex)
            {
                // An exception also resets the cursor and is logged before returning false.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                log.Error("CheckforProfile():  exception :" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Event handler for Adding and Removing a user node
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow">DataRow</param>
        /// <param name="user">True or False</param>
        private static void ConfigNavigatorUserSpecificAddRequested(object sender,
                                                                    object roleRow,
                                                                    object user)
        {
            // Adds an existing user profile to a role as a non-default link. This happens only
            // after the server confirms the profile still exists under its current roles.
            PerfLog("ConfigNavigatorUserSpecificAddRequested(): ", "BEGIN", "");

            if (userConfigNavigatorController.UserRoleData != null)
            {
                RoleData.UserProfileRow userRow = user as RoleData.UserProfileRow;
                RoleData.RoleRow Role = roleRow as RoleData.RoleRow;


                // A null or non-profile user row makes ProfileExists fail inside its try block and
                // return false, so nothing is added.
                if (ProfileExists(null, userRow))
                {


                    // Only the profile's Enterprise-type User row is used. A profile without one
                    // is left untouched.
                    string filter = "ProfileId =" + userRow.ID + " AND Type='Enterprise'";
                    // The first matching row supplies the DataSrcName, DomainName and Name passed
                    // to AddUserToRole.
                    DataRow[] rows = userConfigNavigatorController.UserRoleData.User.Select(filter);
                    if (rows.Length > 0)
                    {
                        // Create the K code for where the user originates
                        string domain = rows[0]["DataSrcName"].ToString();

                        // Now write the changes back to the UserRoleData tables.
                        RolesEntity.AddUserToRole(userConfigNavigatorController.UserRoleData, Role.DataSrcName,
                            rows[0]["DomainName"].ToString(),
                            domain,
                            rows[0]["Name"].ToString(),
                            false);

                        // The new link is saved as a change; ControllerWSSaveRoles handles
                        // reporting any failure.
                        ControllerWSSaveRoles(userConfigNavigatorController.UserRoleData);
                    }
                }
            }
            PerfLog("ConfigNavigatorUserSpecificAddRequested(): ", "END", "");
        }

        private void ConfigNavigatorCopyUserRequested(object sender,
                                                      object roleRow,
                                                      object user)
        {
            // Creates a new user in the given role under a unique "copy" login name derived from
            // an existing profile, then copies that profile's preferences and printer settings to
            // the new user.
            PerfLog("ConfigNavigatorCopyUserRequested(): ", "BEGIN", "");

            if (userConfigNavigatorController.UserRoleData != null)
            {
                RoleData.UserProfileRow userProfile = user as RoleData.UserProfileRow;
                RoleData.RoleRow Role = roleRow as RoleData.RoleRow;


                // Concurrency is checked only against the target role; a profile not found there
                // aborts the copy.
                if (ProfileExists(Role.DataSrcName, userProfile))
                {

                    // The source profile must have at least one User row locally before a copy is
                    // made.
                    string filter = "ProfileId =" + userProfile.ID;
                    DataRow[] rows = userConfigNavigatorController.UserRoleData.User.Select(filter);
                    if (rows.Length > 0)
                    {

                        // Spaces are removed so the derived login name contains none.
                        string namecopyfrom = userProfile.Name.Replace(" ", ""); //no spaces
                        // Leaves room for the copy suffix within 60 characters. With a 6-character
                        // LR_COPY value, maxindex is 54, so a 70-character name is cut to 54
                        // characters. The counter digits appended below still come after the 60.
                        int maxindex = 60 - LR.GetString("LR_COPY").Length; //can't be longer than 60- "_COPY_x"
                        if (namecopyfrom.Length > maxindex)
                        {
                            namecopyfrom = namecopyfrom.Substring(0, maxindex);
                        }

                        UserData newuser = null;
                        int endkey = 0;
                        int WSCopyUserStatus;
                        DataRow[] rows1;
                        DataRow[] rows2;
                        DataRow[] rows3;
                        string loginname;
                        string fullname;
                        string filter1;
                        string filter2;
                        string filter3;
                        // Repeats with counter 1, 2, 3 and so on until a name is free and the add
                        // returns something other than -1 or -2.
                        while (true)
                        {
                            // The counter is incremented before use, so the first attempt ends in
                            // 1.
                            loginname = namecopyfrom + LR.GetString("LR_COPY") + ++endkey;
                            fullname = LR.GetString("LR_COPY") + endkey;

                            // The candidate must not match an existing Name or LoginName in the
                            // user info data.
                            filter1 = "Name ='" + DataSetHelper.EscapeString(loginname) + "'"; // spaces are allowed in login name but not in round tripping, using no space name. - Still valid for copy of UserProfileName 
                            rows1 = userConfigNavigatorController.UserInfoData.User.Select(filter1);
                            filter2 = "LoginName ='" + DataSetHelper.EscapeString(loginname) + "'"; // spaces are allowed in login name. - Still valid for copy of LoginName (ConfigDB)
                            rows2 = userConfigNavigatorController.UserInfoData.User.Select(filter2);
                            // Generate a unique name
                            filter3 = "DataSrcName LIKE '*" + DataSetHelper.EscapeString(loginname) + "*'"; // Still valid for copy of UserProfileName 
                            // The LIKE filter matches any profile whose DataSrcName contains the
                            // candidate anywhere. For example, a candidate ending "_1" is also
                            // rejected when a profile named with "_10" exists.
                            rows3 = userConfigNavigatorController.UserRoleData.UserProfile.Select(filter3);
                            // When any of the three lookups finds a row, the counter advances and
                            // the next name is tried, without calling the service.
                            if (0 >= rows2.Length && 0 >= rows3.Length && 0 >= rows1.Length)
                            {
                                newuser = new UserData();
                                UserData.UserRow userRow = newuser.User.NewUserRow();

                                userRow.LoginName = loginname;
                                userRow.Name = namecopyfrom + " " + fullname;
                                userRow.Password = "";
                                newuser.User.AddUserRow(userRow);

                                // Adds the user with selectUser true. On return, newuser holds the
                                // data WSAddUser stored, or null when the add did not return 0.
                                WSCopyUserStatus = ControllerWSAddUser(ref newuser, Role, true, null, null);
                                // -1 and -2 retry with the next counter value. Any other result,
                                // including -9999 when the wrapped call failed, ends the loop.
                                if ((WSCopyUserStatus != -2) && (WSCopyUserStatus != -1))
                                {
                                    break;
                                }
                            }
                        }

                        // Any negative status stops here without copying settings.
                        if (WSCopyUserStatus < 0)
                        {
                            return;
                        }

                        // Now layout the newly created user's record with the existing user.
                        UserData.UserRow newUserRow = (UserData.UserRow)newuser.User.Rows[0];
                        // The new user's DataSrcName finds the User row that WSAddUser merged into
                        // the role data; its ProfileId leads to the new profile.
                        filter = "DataSrcName ='" + DataSetHelper.EscapeString(newUserRow.DataSrcName) + "'";
                        DataRow[] newRows = userConfigNavigatorController.UserRoleData.User.Select(filter);
                        // newRows[0] assumes the merge produced the row; an empty result throws an
                        // IndexOutOfRangeException.
                        string newProfileId = newRows[0]["ProfileId"].ToString(); //Copy user preferences

                        string oldProfileGuid = userProfile.Guid; // explicit for readability.

                        // The new profile's DataSrcName becomes the target login for the
                        // preference copy, and its Guid the target for the printer copy.
                        filter = "ID =" + newProfileId;
                        DataRow[] newUserProfileRows = userConfigNavigatorController.UserRoleData.UserProfile.Select(filter);
                        string newUserLoginName = newUserProfileRows[0]["DataSrcName"].ToString();
                        string newUserGuid = newUserProfileRows[0]["Guid"].ToString();



                        // Settings are copied only when the new profile has a non-empty
                        // DataSrcName.
                        if (!string.IsNullOrEmpty(newUserLoginName))
                        {
                            try
                            {
                                // Preferences and printer settings are copied in separate try
                                // blocks, so a failure in one is logged and the other still runs.
                                PreferencesAgent preferencesWebAgent = new PreferencesAgent(PreferenceTypes.AllPreferences);
                                preferencesWebAgent.LocationUri = this.AdminServiceUrl;

                                // Preferences are copied by profile DataSrcName, from the source
                                // profile to the new one.
                                preferencesWebAgent.CopyAllPreferences(userProfile.DataSrcName, newUserLoginName);
                            }
                            catch (Exception ex)
                            {
                                log.Error("ConfigNavigatorCopyUserRequested():  : " + ex.Message + " Exception copying preferences. From " + userProfile.DataSrcName + " to " + newUserLoginName);
                            }

                            try
                            {
                                // copy preferences and Presets
                                PrinterConfigAgent printerWebAgent = new PrinterConfigAgent(new Framework.Services.PrinterService());
                                // Printer settings and presets are copied by profile Guid, not by
                                // name.
                                printerWebAgent.CopyUserPrinterSettingsAndPresets(oldProfileGuid, newUserGuid);
                            }
                            catch (Exception ex)
                            {
                                log.Error("ConfigNavigatorCopyUserRequested():  : " + ex.Message + " Exception copying printer preferences/Presets from " + userProfile.DataSrcName + " to " + newUserLoginName);
                            }
                        }
                    }
                }
            }
            PerfLog("ConfigNavigatorCopyUserRequested(): ", "END", "");
        }

        #region Move Nodes
        /// <summary>
        /// Event handler for Move Nodes (Moving a User from one Role node to other)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e">MoveRequestedEventArgs</param>
        private void ConfigNavigatorMoveRequested(object sender,
                                                  MoveRequestedEventArgs e)
        {
            // Handles a drag in the tree. A role can be re-parented under another role; a user
            // profile can be moved from its current parent role to the destination; a user row can
            // be linked to the destination role. Whatever changed is then saved, and the
            // destination is selected.
            PerfLog("ConfigNavigatorMoveRequested(): ", "BEGIN", "");

            // The row type decides the branch; other row types change nothing and go straight to
            // the save check and selection.
            if (e.MovingRow is RoleData.RoleRow)
            {
                GenericDialog.GenericDialogResult dlgResp = GenericDialog.GenericDialogResult.Yes;

                // The warning dialog appears only until it is accepted once on this instance;
                // after that, dlgResp stays at its Yes default.
                if (!warned)
                {
                    dlgResp =
                        GenericDialog.Show(null, LR.GetString("LR_ROLE_MOVE_WARNING"), LR.GetString("LR_WARNING"),
                                           GenericDialog.GenericDialogButtons.YesNo, ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
                }

                // Choosing No leaves the role where it is.
                if (dlgResp == GenericDialog.GenericDialogResult.Yes)
                {
                    // warned is set only on acceptance, so declining shows the warning again on
                    // the next move.
                    warned = true;
                    log.Error("ConfigNavigatorMoveRequested(): : This is not an error. Move roles warning was accepted by user.");
                    RoleData.RoleRow movingRow = e.MovingRow as RoleData.RoleRow;
                    RoleData.RoleRow destinationRow = e.DestinationRoleRow as RoleData.RoleRow;
                    // Dropping a role onto itself, or onto its current parent, changes nothing.
                    if (movingRow.ParentID != destinationRow.ID && movingRow.ID != destinationRow.ID)
                    {
                        movingRow.ParentID = destinationRow.ID;
                    }
                }
            }
            else if (e.MovingRow is RoleData.UserProfileRow)
            {
                // Moving a profile needs its Enterprise-type User row and a source role taken from
                // the navigator's ParentDataRow, the role the dragged node sits under.
                if (userConfigNavigatorController.UserRoleData != null)
                {
                    RoleData.UserProfileRow profileRow = e.MovingRow as RoleData.UserProfileRow;
                    RoleData.RoleRow destinationRow = e.DestinationRoleRow as RoleData.RoleRow;

                    // A profile without an Enterprise User row skips the move, but the role cache
                    // below is still updated.
                    string filter = "ProfileId =" + profileRow.ID + " AND Type='Enterprise'";
                    DataRow[] rows = userConfigNavigatorController.UserRoleData.User.Select(filter);
                    if (rows.Length > 0)
                    {
                        // Create the K code for where the user originates
                        string domain = rows[0]["DataSrcName"].ToString();

                        // A null source role skips the move.
                        RoleData.RoleRow sourceRole = Navigator.ParentDataRow as RoleData.RoleRow;

                        if (sourceRole != null)
                        {
                            string strSourceDataSource = sourceRole.DataSrcName;

                            // Moving onto the same role (equal DataSrcName) does nothing.
                            if (strSourceDataSource.CompareTo(destinationRow.DataSrcName) != 0)
                            {
                                // check concurrency
                                if (ProfileExists(strSourceDataSource, profileRow))
                                {

                                    // Determine whether the user already has a default role for the DESTINATION role the source role



                                    bool defaultIsAlreadySet = false;
                                    // Checks whether the profile's link to the source role is
                                    // marked default; that flag is carried over to the new link.
                                    filter =
                                        "UserProfileID =" + profileRow.ID + " AND RoleID =" + sourceRole.ID;
                                    DataRow[] rolerows = userConfigNavigatorController.UserRoleData.RoleUserProfile.Select(filter);
                                    if (rolerows.Length > 0)
                                    {
                                        if ((bool)rolerows[0]["IsDefault"])
                                        {
                                            defaultIsAlreadySet = true;
                                        }
                                    }



                                    // When the source link was default and a link to the
                                    // destination already exists, that destination link is removed
                                    // first. The default link added next then replaces it.
                                    if (defaultIsAlreadySet)
                                    {
                                        // A little background:  This node represents a profile that is a part of the default list for the selected user
                                        // The destination uses that same node, so there's no need to add another just to disconnect the selected row
                                        RoleData.RoleUserProfileRow[] tmpRoleUserProfileRow = userConfigNavigatorController.UserRoleData.RoleUserProfile.Select("UserProfileID =" + profileRow.ID + " AND RoleID =" + destinationRow.ID) as RoleData.RoleUserProfileRow[];
                                        // The as-cast yields null when the result is not a typed
                                        // row array, which skips the removal.
                                        if (tmpRoleUserProfileRow != null && tmpRoleUserProfileRow.Length > 0)
                                        { //user profile is already  in the default list,  do nothing - just delete it.
                                            RolesEntity.DeleteUserFromRole(userConfigNavigatorController.UserRoleData, destinationRow.DataSrcName, domain);
                                        }
                                    }

                                    // Now create the link to the new destination
                                    RolesEntity.AddUserToRole(userConfigNavigatorController.UserRoleData, destinationRow.DataSrcName,
                                       rows[0]["DomainName"].ToString(),
                                       domain,
                                       rows[0]["Name"].ToString(),
                                       defaultIsAlreadySet);

                                    // Now remove user from the source role in the UserRoleData tables.
                                    RolesEntity.DeleteUserFromRole(userConfigNavigatorController.UserRoleData, strSourceDataSource, domain);

                                    // The tree is refreshed without a reload, since the moved node
                                    // may not yet exist under the target.
                                    userConfigNavigatorController.Refresh(false); // node might not exist in target.
                                }
                            }
                        }
                    }

                    // add destination role to cache
                    Dictionary<string, object> SessionData = LoginSessionManager.GetDefaultSession().SessionData;
                    // The destination role's Guid goes into the session's role-node cache only
                    // when that cache key exists.
                    if (SessionData.ContainsKey("RoleNodeCache") && destinationRow != null)
                    {
                        HashSet<string> roleCache = ((HashSet<string>)SessionData["RoleNodeCache"]);
                        roleCache.Add(destinationRow.Guid);
                    }

                }

            }
            else if (e.MovingRow is UserData.UserRow)
            {
                // Links a user row to the destination role; nothing is removed from any other
                // role.
                if (userConfigNavigatorController.UserRoleData != null)
                {
                    UserData.UserRow userRow = e.MovingRow as UserData.UserRow;
                    RoleData.RoleRow destinationRow = e.DestinationRoleRow as RoleData.RoleRow;


                    // Looks for an existing User row with the same DataSrcName in the role data.
                    string filter = "DataSrcName ='" + DataSetHelper.EscapeString(userRow.DataSrcName) + "'";
                    DataRow[] rows = userConfigNavigatorController.UserRoleData.User.Select(filter);
                    // Ends up false when the role data already has such a row and true when it has
                    // none. The value is passed as AddUserToRole's last argument, along with a
                    // null domain name.
                    bool userInfoInDB = true;
                    if (rows.Length != 0)
                    {
                        userInfoInDB = false;
                    }
                    // Now write the changes back to the UserRoleData tables.
                    RolesEntity.AddUserToRole(userConfigNavigatorController.UserRoleData, destinationRow.DataSrcName, null, userRow.DataSrcName, userRow.Name, userInfoInDB);
                }
            }

            // A single save covers all three branches. It runs only when the shared data has
            // changes, so a declined role move or a no-op drop sends nothing.
            if (userConfigNavigatorController.UserRoleData != null && userConfigNavigatorController.UserRoleData.HasChanges())
            {
                ControllerWSSaveRoles(userConfigNavigatorController.UserRoleData);
            }

            //If the Change is made in tree for profile/user then select destinationrow.
            RoleData.RoleRow destRow = e.DestinationRoleRow as RoleData.RoleRow;
            if (destRow != null)
            {
                // Selection goes through the view even when nothing changed, as long as the
                // destination is a role row.
                userConfigNavigatorController.view.SelectNode(destRow.DataSrcName);
            }

            PerfLog("ConfigNavigatorMoveRequested(): ", "END", "");
        }

        #endregion

        #region Inherit From Group

        /// <summary>
        /// Event Handler for checking for InheritFromGroup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="groupID"></param>
        /// <param name="userProfileRow">DataRow</param>
        private static void ConfigNavigatorInheritFromGroupRequested(object sender,
                                                              string groupID,
                                                              object userProfileRow)
        {
           
        }
        #endregion

        #region All Inherit Event
        /// <summary>
        /// Event Handler for Inherit All Request
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="row">Object Type</param>
        private static void ConfigNavigatorInheritAllRequested(object sender,
                                                         object row)
        {
        
        }
        #endregion

        #region Node Check Change

        /// <summary>
        /// Event Handler for  controller Node Check Change
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="row">Object type</param>
        /// <param name="isChecked">True/False</param>
        private static void ConfigNavigatorNodeCheckChanged(object sender,
                                                      object row,
                                                      bool isChecked)
        {
           
        }

        #endregion
        #endregion

        #region WebServices

        /// <summary>
        /// Save roles web service
        /// </summary>
        /// <param name="Roles">RoleData Type</param>
        /// <returns>True/False</returns>
        public static bool ControllerWSSaveRoles(RoleData Roles)
        {
            // Defaults to sending only the changed rows.
            return ControllerWSSaveRoles(Roles, true);
        }

        /// <summary>
        /// Saves role changes after a concurrency check. For each changed role-profile link, every
        /// role the profile belongs to is re-read from the server, and any read that throws or
        /// returns no roles reloads the tree, warns the user and cancels the save. When the check
        /// passes, WSSaveRoles runs inside ThrowableCallWrapper. The role cache is rebuilt on every
        /// path, and the result is true only for a wrapped save that returned true.
        /// </summary>
        public static bool ControllerWSSaveRoles(RoleData Roles, bool useChanges)
        {
            // Stays false when the check fails or the wrapped call does not succeed.
            bool blnOK = false;

            // Cleared by the first failed server lookup; it stops both loops and skips the save.
            bool check = true;
            
            // Constraints are suspended while the partial change copy is built and the full Role
            // table is merged into it, so relations to rows not in the copy cannot throw. They are
            // restored below before saving.
            Roles.EnforceConstraints = false;
            // GetChanges returns a copy, so the changes made to deletedRoles below do not touch
            // Roles. It is null when nothing changed, which skips the check.
            RoleData deletedRoles = Roles.GetChanges() as RoleData;
            if (deletedRoles != null)
            {
                // Adds every role into the copy.
                deletedRoles.Merge(Roles.Role);

                // The concurrency check runs only when role-profile links changed; role-only edits
                // go straight to the save.
                if (deletedRoles.RoleUserProfile.Count > 0)
                {
                    UserConfigAgent webAgent = new UserConfigAgent();
                    webAgent.Initialize();

                    foreach (RoleData.RoleUserProfileRow changedProfileRole in deletedRoles.RoleUserProfile)
                    {
                        // Fields of a Deleted row cannot be read in ADO.NET. Rejecting the change
                        // in the copy makes RoleID and UserProfileID readable again, while the
                        // deletion stays pending in Roles.
                        if (changedProfileRole.RowState == DataRowState.Deleted || changedProfileRole.RowState == DataRowState.Detached)
                        {
                            changedProfileRole.RejectChanges();
                        }

                        ArrayList AD_Role_Roots = new ArrayList();
                        // The changed link's role is checked first, followed by every other role
                        // the profile is linked to in the live data.
                        AD_Role_Roots.Add(changedProfileRole.RoleID);

                        // for every RoleUserProfile Row changed, make sure that every other profile already assigned to the role
                        // Has not been moved back to some other role behind our backs.
                        RoleData.RoleUserProfileRow[] AssignedRoles =
                            Roles.RoleUserProfile.Select("UserProfileID=" + changedProfileRole.UserProfileID) as
                                RoleData.RoleUserProfileRow[];
                        // Links to the changed role itself are skipped so that role is not queried
                        // twice.
                        if (AssignedRoles != null && AssignedRoles.Length > 0)
                        {
                            foreach (RoleData.RoleUserProfileRow aRow in AssignedRoles)
                            {
                                if (aRow.RoleID != changedProfileRole.RoleID)
                                {
                                    AD_Role_Roots.Add(aRow.RoleID);
                                }
                            }
                        }

                        // Role IDs that no longer resolve in the live Role table are skipped.
                        foreach (int aRootId in AD_Role_Roots)
                        {
                            RoleData.RoleRow RoleRoot = Roles.Role.FindByID(aRootId);
                            if (RoleRoot != null)
                            {
                                RoleData Result;
                                try
                                {
                                    // Any exception from the lookup is treated as a concurrency
                                    // conflict.
                                    Result = webAgent.GetRole(RoleRoot.DataSrcName);

                                }
                                catch
                                {
                                    //user profile not to be found, throws exception, forcing the refresh.
                                    userConfigNavigatorController.Refresh(true);
                                    log.Error("ControllerWSSaveRoles() Non-fatal error. Concurrency check failed. Data re-loaded.");
                                    GenericDialog.Show(null, LR.GetString("LR_CONCURRENCY_ERROR_WITH_RELOAD"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK, ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
                                    // The inner break stops checking roles for this link; the
                                    // check further down then leaves the outer loop.
                                    check = false;
                                    break;

                                }

                                // A role that comes back empty is also a conflict, with the same
                                // reload and warning.
                                if (Result.Role.Count <= 0)
                                {
                                    // conflict.
                                    userConfigNavigatorController.Refresh(true);
                                    log.Error("ControllerWSSaveRoles() Non-fatal error. Concurrency check failed. Data re-loaded.");
                                    GenericDialog.Show(null, LR.GetString("LR_CONCURRENCY_ERROR_WITH_RELOAD"), LR.GetString("LR_WARNING"), GenericDialog.GenericDialogButtons.OK, ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
                                    check = false;
                                    break;
                                }
                            }
                        }

                        // Leaves the loop over changed links after the first conflict.
                        if (!check)
                        {
                            break;
                        }
                    }
                    // The agent is disposed only after the loop ends normally or breaks; an
                    // exception thrown outside the guarded lookup skips this line.
                    webAgent.Dispose();
                }
            }


            // Constraints are restored before saving. Because this line runs whether or not the
            // check passed, the data is never left with constraints off.
            Roles.EnforceConstraints = true;
            {

                // If concurrency check succeeded save changes, otherwise reload the roles and catch up to new roles.


                if (check)
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // The save runs inside the wrapper, so a service exception shows up as a
                    // non-Success result rather than propagating.
                    ThrowableCallWrapper aWrapper = new ThrowableCallWrapper();

                    // The arguments are passed in WSSaveRoles' parameter order: Roles, then
                    // useChanges.
                    ThrowableCallWrapperResult result =
                        aWrapper.WrapCall(new DelegateWSSaveRoles(WSSaveRoles), new object[] { Roles, useChanges });
                    if (result == ThrowableCallWrapperResult.Success)
                    {
                        // The boolean WSSaveRoles returned becomes the result.
                        blnOK = (bool)aWrapper.WrapCallReturnObject;
                    }
                    else
                    {
                        // When the wrapped call fails, all pending changes in Roles are discarded,
                        // for example a deleted role row comes back.
                        Roles.RejectChanges();
                    }

                    // The tree is refreshed without a reload after every attempted save, whatever
                    // the outcome.
                    userConfigNavigatorController.Refresh(false);
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                    

                }
                // The role cache is rebuilt even when the concurrency check cancelled the save.
                RoleCache.Rebuild();
                return blnOK;
            }

        }


        /// <summary>
        /// Sends the pending role changes to the service. With useChanges true, only the diff goes,
        /// and on success the navigator's UserRoleData takes in the local rows and then the
        /// server's reply. With useChanges false, the whole set goes and true is returned. In both
        /// branches Roles accepts its changes afterwards, so HasChanges is false on return. With no
        /// changes, false is returned and nothing is sent.
        /// </summary>
        private static bool WSSaveRoles(RoleData Roles, bool useChanges)
        {
            PerfLog("WSSaveRoles()", "BEGIN", "Sending only Changes : " + useChanges);
            bool retVal = false;
            // With no pending changes, false is returned and nothing is sent.
            if (Roles.HasChanges())
            {
                UserConfigAgent webAgent = new UserConfigAgent();
                webAgent.Initialize();
                if (useChanges)
                {
                    // Sends only the diff; retRoles receives the server's view of the saved rows.
                    RoleData DataChanges = DataSetHelper.GetRoleDataChanges(Roles);
                    RoleData retRoles = null;

					// The navigator's current role data is the target that gets updated with the
					// server's IDs.
					ZenlaDex.User.Data.RoleData originalData = userConfigNavigatorController.UserRoleData;
					// A negative result is an error code. -9999 discards the local edits; any
					// other negative code reloads the tree. Both then report the code in a dialog.
					int val = webAgent.SaveRolesChanges(DataChanges, ref retRoles);
                    if (val < 0)
                    { //error
						// -9999 discards the pending edits in the navigator's role data; every
						// other negative code reloads the tree with Refresh(true).
						if (val == -9999) //generic
							originalData.RejectChanges();
						else
						    userConfigNavigatorController.Refresh(true);
						// The numeric code is logged here and appended to the dialog text.
						log.Error("WSSaveRoles()returned error code:" + val);
                        GenericDialog.Show(null, LR.GetString("LR_COULD_NOT_SAVE_ROLE_DATA") + ":" + val, LR.GetString("LR_WEB_SERVICE"), GenericDialog.GenericDialogButtons.OK, ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
                    }
                    else
                    {
                        // Update global & local copies of data
						originalData.EnforceConstraints = false;
						// Local rows are merged and accepted first, then the reply is merged on
						// top. That order lets server-assigned values such as new IDs overwrite
						// the local ones, while constraints stay off across both merges.
						originalData.Merge(Roles);
						// Accepting before the reply is merged leaves the server values merged in
						// afterwards.
						originalData.AcceptChanges();

                        // We need the new ids from the server before updating userConfigDetailsController.UserRoleData
                        originalData.Merge(retRoles);
						// Constraints are re-enabled only after both merges are complete.
						originalData.EnforceConstraints = true;
                        retVal = true;
                    }
                }
                else
                {
                    // The full-set save's result is not checked; this branch always reports true.
                    webAgent.SaveRoles(Roles);
                    retVal = true;
                }

                webAgent.Dispose();

                // Runs after either branch, including error codes, so the caller's set reports no
                // pending changes afterwards.
                Roles.AcceptChanges();
            }
            PerfLog("WSSaveRoles()", "END", "Sending only Changes : " + useChanges);
            return retVal;
        }


        /// <summary>
        /// Save the User WebService
        /// </summary>
        /// <param name="userData">UserData Type</param>
        /// <returns>0 if the webservice succeeds</returns>
        /// <returns>-9999 if the webservice is inaccessible </returns>
        /// <returns>status of DBAdministration.SaveUser webservice </returns> 
        public static int ControllerWSSaveUser(UserData userData)
        {
            // The retUserData is ignored.
            UserData retUserData = null;
            // Passes null for the profile DN and alternate names, and discards the returned user
            // data.
            return ControllerWSSaveUser(userData, ref retUserData, null, null);
        }

        /// <summary>
        /// Runs WSSaveUser inside ThrowableCallWrapper and returns its status, or -9999 when the
        /// wrapped call fails. In that failure case the tree is refreshed without a reload. The
        /// saved user data comes back through the static WSSaveUserUserData.
        /// </summary>
        public static int ControllerWSSaveUser(UserData userData, ref UserData retUserData, string userProfileDn, string [] alternateNames)
        {
            // -9999 stays the result when the wrapper reports anything but Success.
            int retval = -9999;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            ThrowableCallWrapper aWrapper = new ThrowableCallWrapper();
            // The ref value packed here goes into a new argument array that is not kept. That is
            // why the result is read from the static field below.
            ThrowableCallWrapperResult result = aWrapper.WrapCall(new DelegateWSSaveUser(WSSaveUser), new object[] { userData, retUserData, userProfileDn, alternateNames });
            if (result == ThrowableCallWrapperResult.Success)
            {
                // Copies out whatever WSSaveUser last stored in the static field.
                retUserData = WSSaveUserUserData;
                WSAddUserUserData = null;
                retval = (int)aWrapper.WrapCallReturnObject;
            }

            else
                userConfigNavigatorController.Refresh(false);

            // The wait cursor is reset on both outcomes.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            return retval;
        }


        /// <summary>
        /// Implementation method for the Save User WebService.
        /// </summary>
        /// <param name="userData">UserData type</param>
        /// <returns>negative values if an error occurred</returns>
        private static int WSSaveUser(UserData userData, ref UserData retUserData, string userProfileDn, string [] alternateNames)
        {
            // Saves the changed rows of a UserData set. When the first changed row is a modified
            // user whose Name changed, the role data for that user is updated and the navigator
            // reloaded after the save. A rename that only changes letter case is saved in two
            // extra steps through a temporary Guid name. Results: -9997 when the user is not found
            // on the server, -9998 when only the password failed during a rename, otherwise the
            // service's status.
            PerfLog("WSSaveUser()", "BEGIN", "");
            bool UpdateRoles = false;
            var UpdateDN = "";
            //only send the changes
            UserData changedUserData = (UserData)userData.GetChanges();

            //determine if the name has been changed.  If so, you will need to update the roles for the hash into the new Userprofile object, otherwise you'll corrupt the data.

            //namechange 1. we need to reflect the change in the treeview
            //namechange 2. we need to send the new name to webservices to save the user
            //namechange 3. we need to get the new DN back from the save into the newly updated treeview
            int userID = -1;
            // Only the first changed row is examined, and only when it is Modified; a new or
            // deleted user skips the rename handling.
            if (changedUserData != null && changedUserData.User.Count > 0 && changedUserData.User[0].RowState == DataRowState.Modified)
            {




                // Taking the changes again and rejecting them on a copy yields the row's original
                // values, which are compared against the current name.
                UserData allChanges = (UserData)userData.GetChanges();
                // RejectChanges on the copy returns modified rows to their original values.
                UserData origRow = (UserData)allChanges.Copy();
                origRow.RejectChanges();



                // A changed Name flags the roles for updating.
                if (changedUserData.User[0].Name.CompareTo(origRow.User[0].Name) != 0) // (#1)
                {
                    UpdateRoles = true;
                }
                UserConfigAgent aWebAgent = new UserConfigAgent();
                aWebAgent.Initialize();
                // Reads the user from the server by DataSrcName to confirm it still exists before
                // anything is saved.
                UserData result = (UserData) aWebAgent.GetUser(changedUserData.User[0].DataSrcName);
                aWebAgent.Dispose();

                //if we are modifying a non-existent tree node
                if (result.User.Count < 1)
                {
                    // The user is gone on the server, so nothing is saved and -9997 is returned.
                    return -9997;

                }



                // The same comparison, made after the existence check, also records the user's ID
                // for the role-cache drop below.
                if (changedUserData.User[0].Name.CompareTo(origRow.User[0].Name) != 0) // (#1)
                {
                    userID = changedUserData.User[0].ID;
                    UpdateRoles = true;
                }



                // The DataSrcName is kept so the user's row in the navigator's role data can be
                // found after the save.
                UpdateDN = changedUserData.User[0].DataSrcName;
            }

            UserConfigAgent webAgent = new UserConfigAgent();
            webAgent.Initialize();

            // Cleared before saving, so only a successful or password-only result below fills it.
            WSSaveUserUserData = null;

            // The navigator's role cache entry for the user is dropped before the save, so that
            // stale role data is not reused.
            if (UpdateRoles && changedUserData.User[0].RowState == DataRowState.Modified) // (#2)
            {
                //update the roleIDdata with the new user name when needed - in cache and in configdb
                userConfigNavigatorController.DropRoleCacheforUserProfile(userID);
            }

            // First save of the pending changes; a case-only rename saves twice more below.
            int retValue = webAgent.SaveUser((UserData)userData.GetChanges(), ref retUserData, userProfileDn, alternateNames);

            //return to original data before update. -Must check name changes to change tree view


            UserData data = (UserData)userData.GetChanges();
            // Again, the original values come from a rejected copy. For a new user, rejecting
            // removes the Added row, so oldname stays "".
            UserData origRowData = (UserData)data.Copy();
            origRowData.RejectChanges();
            string oldname = "";
            if (origRowData.User.Count > 0)
            {
                oldname = origRowData.User[0].Name;
            }
            string newname = "";
						
            // Fields of a deleted row cannot be read, so newname stays "" for a deletion. Indexing
            // User[0] requires at least one changed row.
            if (data.User[0].RowState != DataRowState.Deleted)
            {
                newname = data.User[0].Name;
            }


            //collisions in webservices with rule "case sensitive create, case insensitive update"
            if ((!oldname.Equals(newname)) && (oldname.ToLower().Equals(newname.ToLower())))
            {
                //use temporary name for update
                string tempname = Guid.NewGuid().ToString();
                // Traced: an old name "jsmith" and a new name "JSmith" differ, but their lowercase
                // forms are equal, so this branch runs. A new user, with old name "", and a normal
                // rename both skip it.
                data.User[0].Name = tempname;
                // The first extra save renames the user to a temporary Guid name, which cannot
                // match the old name in any letter case.
                retValue = webAgent.SaveUser(data, ref retUserData, userProfileDn, alternateNames);

                //use original name finally for update
                if (retValue >= 0)
                {
                    data.User[0].Name = newname;
                    // Rewrites the first comma-separated part of DataSrcName to point at the
                    // temporary name. For example, "CN=jsmith,OU=Staff" becomes
                    // "CN=<temp>,OU=Staff". A DataSrcName without a comma makes Substring throw.
                    data.User[0].DataSrcName = data.User[0].DataSrcName.Replace((data.User[0].DataSrcName.Substring(0, data.User[0].DataSrcName.IndexOf(",")) + ","), ("CN=" + tempname + ","));
                    // The second extra save sends the final name against the temporary entry; it
                    // runs only when the temporary save returned a non-negative result.
                    retValue = webAgent.SaveUser((UserData)data.GetChanges(), ref retUserData, userProfileDn, alternateNames);
                }
            }

            webAgent.Dispose();


            // Any non-negative result counts as success: the returned user data is published and
            // merged into userData.
            if (retValue >= 0)
            {
                // Lets ControllerWSSaveUser hand the server's data back to the caller.
                WSSaveUserUserData = retUserData;
                userData.AcceptChanges();

                // A rename also updates the role data and reloads the navigator; otherwise the
                // reply is only merged into userData.
                if (UpdateRoles)
                {
                    // The server's reply is merged into userData before its GUID is swapped.
                    userData.Merge(retUserData);
                    string guidsave;
                    // RetUserData.User[0].GUID is modified to null from server which is updated in navigator.userroledata, so retrieve the originalguid for resetting it later for userData
                    guidsave = retUserData.User[0].GUID;

                    // Finds the user's row in the navigator's role data by the DataSrcName
                    // recorded before saving.
                    RoleData.UserRow[] tmpUserRow = Navigator.UserRoleData.User.Select("DataSrcName = '" + DataSetHelper.EscapeString(UpdateDN) + "'") as RoleData.UserRow[];

                    // Only an exact single match supplies the GUID used while updating the role
                    // data.
                    if (tmpUserRow != null && tmpUserRow.Length == 1)
                    {
                        // get the latest guid
                        retUserData.User[0].GUID = tmpUserRow[0].Guid;
                    }
                    // The role data is updated with the renamed user and its changes are accepted
                    // right away, so a later role save does not send them again.
                    RolesEntity.UpdateRoleDataWithUserChanges(retUserData, userConfigNavigatorController.UserRoleData);
                    userConfigNavigatorController.UserRoleData.AcceptChanges();

                    // restore the original guid
                    retUserData.User[0].GUID = guidsave;


                    // Sync userInfoData with userData after changes are accepted in method RolesEntity.UpdateRoleDataWithUserChanges(retUserData, userConfigNavigatorController.UserRoleData);
                    userData.AcceptChanges();

                    // Reloads the navigator from the updated role and user data so the tree shows
                    // the new name.
                    userConfigNavigatorController.LoadData(userConfigNavigatorController.UserRoleData, userData);
                }
                else
                {
                    // When the name did not change, the reply is only merged and accepted.
                    userData.Merge(retUserData);
                    userData.AcceptChanges();
                }

                // update the node to account for the possibly changed name of the user.

                // if the name had not changed the oldname will be found as the name and a new name will be supplied from a null newname value
                userConfigNavigatorController.view.UpdateUserNameInTree(userProfileDn, newname);
            }
            else
                if ((retValue == -3) && UpdateRoles)
                {//If the password update has failed(i.e , retValue = -3) , but the profile name update has succeeded then update the user interface with the updated user profile name. 
                    //return password-less retUserData
                    retUserData.User[0].SetPasswordNull();
                    // Result -3 during a rename means the name change went through but the
                    // password did not. The reply is published without a password and marked
                    // disabled.
                    retUserData.User[0].Disabled = true;


                    // The password-less, disabled data is what the caller receives.
                    WSSaveUserUserData = retUserData;
                    userData.AcceptChanges();

                    userData.Merge(retUserData);
                    RolesEntity.UpdateRoleDataWithUserChanges(retUserData, userConfigNavigatorController.UserRoleData);
                    userConfigNavigatorController.UserRoleData.AcceptChanges();
                    userData.AcceptChanges();

                    userConfigNavigatorController.LoadData(userConfigNavigatorController.UserRoleData, userData);
                    // -9998 tells callers that the profile rename succeeded while the password
                    // update failed.
                    retValue = -9998;
                }
                else
                {
                    // Any other failure throws away all the user edits.
                    userData.RejectChanges();
                }

            PerfLog("WSSaveUser()", "END", "");
            return retValue;
        }


        /// <summary>
        /// Adding a new user given the user profile data (webservice)
        /// </summary>
        /// <param name="data">UserData Type</param>
        /// <returns>-9999 if the webservice is inaccessible</returns>
        /// <returns>status of DBAdministration.SaveUser webservice</returns>
        public static int ControllerWSAddUser(ref UserData data, RoleData.RoleRow destRoleRow, bool selectUser, string userProfileDn, string [] alternateNames)
        {
            // Adds a user under a role through WSAddUser, run inside ThrowableCallWrapper. On
            // success, data is replaced with the stored result, and for a result of 0 or more the
            // role's users are reloaded and the tree refreshed. A failed wrap returns -9999 and
            // leaves data as it was.
            int retval = -9999;

            PerfLog("ControllerWSAddUser()", "BEGIN", "");

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            ThrowableCallWrapper aWrapper = new ThrowableCallWrapper();
            // As with the other wrapped calls, the ref argument inside this array is not read
            // back.
            ThrowableCallWrapperResult result = aWrapper.WrapCall(new DelegateWSAddUser(WSAddUser), new object[] { data, destRoleRow, selectUser, userProfileDn, alternateNames });
            if (result == ThrowableCallWrapperResult.Success)
            {
                // data becomes null whenever WSAddUser did not get 0 from the service.
                data = WSAddUserUserData;
                WSAddUserUserData = null;
                retval = (int)aWrapper.WrapCallReturnObject;

                // Non-negative results reload the destination role's users and refresh the tree;
                // negative ones leave the tree as it is.
                if (retval >= 0)
                {
                    userConfigNavigatorController.LoadUsersForRole(destRoleRow);
                    userConfigNavigatorController.Refresh(false);
                }
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            PerfLog("ControllerWSAddUser()", "END", "");

            return retval;
        }

        /// <summary>
        /// Returns the largest ID in the table, or 0 when the table is empty. The Max(ID)
        /// expression column is added to a copy, so the live table's schema is left unchanged. With
        /// IDs 3, 7 and 5 it returns 7, so callers assign 8.
        /// </summary>
        private static int GetMaxId(DataTable tmpTable)
        {
            int tmpMaxID = 0;

            DataTable dTable = tmpTable.Copy();
            if (dTable.Rows != null && dTable.Rows.Count > 0)
            {
                DataColumn tmpColumn = new DataColumn();

                tmpColumn.DataType = System.Type.GetType("System.Int32");
                tmpColumn.ColumnName = "MAXID";
                // An aggregate expression gives the same table-wide maximum in every row, so
                // reading row 0 is enough.
                tmpColumn.Expression = "Max(ID)";

                dTable.Columns.Add(tmpColumn);

                // The cast requires an integer ID column.
                tmpMaxID = (int)dTable.Rows[0]["MAXID"];
            }

            return tmpMaxID;
        }


        /// <summary>
        /// Method to complete the webservice call for the Add User Operation.
        /// </summary>
        /// <param name="data">UserData</param>
        /// <returns>
        /// success status   
        /// </returns>
        private static int WSAddUser(ref UserData data, RoleData.RoleRow destRoleRow, bool selectUser, string userProfileDn, string [] alternateNames)
        {
            // Calls the service's AddUser and, when it returns 0, merges the new user into the
            // navigator's user and role data under locally chosen IDs. Optionally, the new profile
            // is then selected in the tree. Exceptions during the merge or selection are logged at
            // Debug and swallowed, so the result stays 0.
            PerfLog("WSAddUser()", "BEGIN", "");
            UserConfigAgent ma = new UserConfigAgent();
            ma.Initialize();
            RoleData changedRoles;
            UserData modifiedUser;
            WSAddUserUserData = null;

            // The call returns the new user in data, plus the role rows it created in
            // changedRoles.
            int retval = ma.AddUser(ref data, destRoleRow.DataSrcName, true, false, out changedRoles, out modifiedUser, userProfileDn, alternateNames);
            ma.Dispose();

            // Only 0 counts as success here; any other result skips the merge and leaves
            // WSAddUserUserData null.
            if (retval == 0)
            {
                try
                {
                    // The caller's data is published before the local merge, so it is available
                    // even if the merge later throws.
                    WSAddUserUserData = data;

                    UserData localCopy = userConfigNavigatorController.UserInfoData;
                    RoleData localRoleCopy = userConfigNavigatorController.UserRoleData;

                    // The new user row takes the next free local ID, one above the highest in the
                    // user info table.
                    data.User.Rows[0]["ID"] = GetMaxId(localCopy.User) + 1;

                    // Accepting before the merge makes the row arrive in the local copy as
                    // unchanged, so it is not sent again.
                    data.AcceptChanges();
                    localCopy.Merge(data);
                    localCopy.AcceptChanges();

                    // Constraints are suspended while IDs are rewritten and one role row may be
                    // deleted.
                    changedRoles.EnforceConstraints = false;

                    // The ID is not guaranteed to persist through the method SaveRoleAndUsers. Hence the update.
                    changedRoles.User.Rows[0]["ID"] = GetMaxId(localRoleCopy.User) + 1;
                    // One new profile ID is shared by the profile row, the link's UserProfileID
                    // and the user's ProfileId, so the three rows stay joined once merged.
                    int iMaxUserProfileID = GetMaxId(localRoleCopy.UserProfile) + 1;
                    changedRoles.UserProfile.Rows[0]["ID"] = iMaxUserProfileID;
                    // Only the first row of each returned table is rewritten, so the service is
                    // expected to return one new user, profile and link.
                    changedRoles.RoleUserProfile.Rows[0]["UserProfileID"] = iMaxUserProfileID;
                    changedRoles.User.Rows[0]["ProfileId"] = iMaxUserProfileID;


                    // check to see whether we are adding a profile to a node with different case sensitivities
                    DataRow[] rows = userConfigNavigatorController.UserRoleData.Role.Select("Guid='" + changedRoles.Role.Rows[0]["Guid"] + "'");
                    // A role with the same Guid already in the local data is reused: the link
                    // points to its ID and the duplicate returned role row is dropped.
                    if (rows != null && rows.Length > 0)
                    {
                        changedRoles.RoleUserProfile.Rows[0]["RoleID"] = rows[0]["ID"];
                        // The deleted row is removed by the AcceptChanges below, so the merge does
                        // not add a second copy of the role.
                        changedRoles.Role.Rows[0].Delete();
                    }

                    // Accepting here also removes the deleted role row before merging.
                    changedRoles.AcceptChanges();

                    // Merging with constraints off lets the new rows join even if related rows
                    // arrive out of order; constraints are restored before the changes are
                    // accepted.
                    localRoleCopy.EnforceConstraints = false;
                    localRoleCopy.Merge(changedRoles);
                    localRoleCopy.EnforceConstraints = true;
                    localRoleCopy.AcceptChanges();


                    PerfLog("WSAddUser()", "DURING", "Finish WS Adduser(), refreshing navigator with new data");

                    // refresh the tree to reflect new data.
                    if (selectUser)
                    {
                        // Locates the merged user by DataSrcName, then its profile by ProfileId,
                        // and selects that profile under the destination role.
                        UserData.UserRow newUser = (UserData.UserRow)data.User.Rows[0];

                        string filter = "DataSrcName ='" + DataSetHelper.EscapeString(newUser.DataSrcName) + "'";
                        DataRow[] destRows = userConfigNavigatorController.UserRoleData.User.Select(filter);

                        // Selection happens only for an exact single user match, and the same is
                        // required for the profile.
                        if (destRows.Length == 1)
                        {
                            filter = "ID =" + destRows[0]["ProfileId"];
                            DataRow[] destProfileRows = userConfigNavigatorController.UserRoleData.UserProfile.Select(filter);

                            if (destProfileRows.Length == 1)
                            {
                                userConfigNavigatorController.Refresh(false);// update node
                                // Selects the profile node under the destination role, identified
                                // by both DataSrcNames.
                                userConfigNavigatorController.SelectNode(destRoleRow.DataSrcName, destProfileRows[0]["DataSrcName"].ToString());
                            }
                        }


                    }
                    PerfLog("WSAddUser()", "DURING", "Finish WS Adduser(), refreshing navigator with new data");
                }
                catch (Exception aEx)
                {
                    // A failure while merging or selecting is logged at Debug only; the add itself
                    // already succeeded.
                    log.Debug("WSAddUser(): Non-fatal error in setting active node. : " + aEx.Message);
                }
            }
            PerfLog("WSAddUser()", "END", "");
            // Returns the service's AddUser status unchanged.
            return retval;
        }

        #endregion

        /// <summary>
        /// Event handler for selection of an accesscontrol
        /// </summary>
        /// <param name="sender">UserConfigDetailsController</param>
        /// <param name="e">AccessControlEventArgs</param>
        private static void userConfigDetailsController_ChangeRole(object sender, AccessControlEventArgs e)
        {
            // Selects the role node whose DN the details controller supplied.
            userConfigNavigatorController.SelectNode(e.RoleDN);
        }

        /// <summary>
        /// Handles the ContextmenuRequested Event, canceling it if the DetailsController couldn't save
        /// the currently active node.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ConfigNavigatorContextMenuRequested(object sender, CancelEventArgs e)
        {
            // Saving the active node first means the context menu opens only when pending edits
            // were saved; a failed save cancels the menu.
            e.Cancel = !ValidateAndSave();
        }
    }
}
