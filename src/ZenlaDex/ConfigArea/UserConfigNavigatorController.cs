using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.User.Data;
using ZenlaDex.User.Model;
using Crownwood.Magic.Controls;
using log4net;

namespace ZenlaDex.ConfigArea
{
    public class UserConfigNavigatorController : BaseConfigController, IUserConfigNavigatorController
    {
        static readonly ILog log = LogManager.GetLogger(typeof(UserConfigNavigatorController));

        public UserConfigNavigatorView view;
        public UserConfigNavigatorModel model;
        NavigatorTypes navigatorType;
        private bool showUsers = true;
        bool showCheckBoxes;
        bool showUnAllocatedUsers;
        bool isTreeBeingCreated = false;

        #region Constructors and Destructors
        public UserConfigNavigatorController(NavigatorTypes navigatorType)
        {
            // Setting the property here runs SetNavigatorType, so the user preference and user
            // management types start with users shown and no check boxes. view and model are still
            // null at this point.
            NavigatorType = navigatorType;
        }

        public override void ShutDown()
        {
            // Any failure during teardown goes to the shared shutdown handler instead of
            // propagating.
            try
            {
                if (view != null)
                {
                    view.ShowDifferencesChanged -= OnViewShowDifferencesChanged;
                    view.UserNodeSelected -= OnUserNodeSelected;
                    view.RoleNodeSelected -= OnRoleNodeSelected;
                    view.RoleNodeExpanded -= OnRoleNodeExpanded;
                    view.UserProfileNodeSelected -= OnUserProfileNodeSelected;
                    view.RefreshData -= OnViewRefreshData;
                    view.NodeSelected -= OnNodeSelected;
                    view.NodeSelecting -= OnNodeSelecting;
                    view.NodeMoveRequested -= OnNodeMoveRequested;
                    view.UserAddRequested -= OnUserAddRequested;
                    view.UserDeleteRequested -= OnUserDeleteRequested;
                    view.UserCopyRequested -= OnUserCopyRequested;
                    view.UserSpecificAddRequested -= OnUserSpecificAddRequested;
                    view.RoleDeleteRequested -= OnRoleDeleteRequested;
                    view.RoleAddRequested -= OnRoleAddRequested;
                    view.RoleNameChanged -= OnRoleNameChanged;
                    view.NodeCheckChanged -= OnNodeCheckChanged;
                    view.InheritAllRequested -= OnInheritAllRequested;
                    view.InheritFromGroupRequested -= OnInheritFromGroupRequested;
                    view.LicenseAddRequested -= OnLicenseAddRequested;
                    view.ImpersonateRequested -= OnImpersonateRequested;
                    view.ImpersonateExactRequested -= OnImpersonateExactRequested;
                    view.ContextMenuRequested -= OnContextMenuRequested;
                    view.UserSearch -= OnUserSearch;
                }

                if (model != null)
                {
                    // The role cache is cleared before the handlers are detached.
                    model.ClearRoleCache();
                    model.DataLoaded -= OnModelDataLoaded;
                    model.DataUpdated -= OnModelDataUpdated;
                }

                if (view != null)
                {
                    view.ShutDown();
                }
                // view is cleared only after its own ShutDown. Members that use view without a
                // null check will throw after this.
                view = null;

                base.ShutDown();
            }
            catch (Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        public override bool Initialize()
        {
            // The view is built and wired before the model exists. Any handler that touches model
            // must not fire before model is assigned below.
            view = new UserConfigNavigatorView(navigatorType);
            view.Parent = ComponentContainer;
            view.NavigatorType = navigatorType;
            view.ShowUsers = showUsers;
            view.ShowUnAllocatedUsers = ShowUnAllocatedUsers;
            view.ShowCheckBoxes = showCheckBoxes;
            view.ShowDifferences = false;
            view.UserConfigNavigatorController = this;
            view.Standalone = Standalone;
            view.ShowDifferencesChanged += OnViewShowDifferencesChanged;
            view.UserNodeSelected += OnUserNodeSelected;
            view.RoleNodeSelected += OnRoleNodeSelected;
            view.RoleNodeExpanded += OnRoleNodeExpanded;
            view.UserProfileNodeSelected += OnUserProfileNodeSelected;
            view.RefreshData += OnViewRefreshData;
            view.NodeSelected += OnNodeSelected;
            view.NodeSelecting += OnNodeSelecting;
            view.NodeMoveRequested += OnNodeMoveRequested;
            view.UserAddRequested += OnUserAddRequested;
            view.UserDeleteRequested += OnUserDeleteRequested;
            view.UserCopyRequested += OnUserCopyRequested;
            view.UserSpecificAddRequested += OnUserSpecificAddRequested;
            view.RoleDeleteRequested += OnRoleDeleteRequested;
            view.RoleAddRequested += OnRoleAddRequested;
            view.RoleNameChanged += OnRoleNameChanged;
            view.NodeCheckChanged += OnNodeCheckChanged;
            view.InheritAllRequested += OnInheritAllRequested;
            view.InheritFromGroupRequested += OnInheritFromGroupRequested;
            view.LicenseAddRequested += OnLicenseAddRequested;
            view.ImpersonateRequested += OnImpersonateRequested;
            view.ImpersonateExactRequested += OnImpersonateExactRequested;
            view.ContextMenuRequested += OnContextMenuRequested;
            view.UserSearch += OnUserSearch;

            // model.Initialize is skipped if the view fails, but LoadData below still runs in
            // either case.
            bool result = view.Initialize();

            // The model comes from a shared instance. ShutDown clears its role cache and only
            // detaches this controller's handlers.
            model = UserConfigNavigatorModel.GetInstance();
            model.AdminServiceUrl = AdminServiceUrl;
            model.AdminConfigServiceUrl = AdminConfigServiceUrl;
            // Handlers are attached before LoadData so that the first DataLoaded builds the tree.
            model.DataUpdated += OnModelDataUpdated;
            model.DataLoaded += OnModelDataLoaded;
            model.NavigatorType = NavigatorType;
            result = result && model.Initialize();

            model.LoadData();

            return result;
        }
        #endregion
        private void SetCheck(object key, bool isChecked)
        {
            string keyStr = key.ToString();
            // Keys that do not contain "CN=Profiles" are checked directly, with no search.
            if (keyStr.Contains("CN=Profiles"))
            {
                // Previously we needed this call for both search and recent check type
                // After change for MR1.7 recent functionality, we only need this call for search now
                model.SearchUsers(keyStr.Substring(3, keyStr.IndexOf(',') - 3));
            }
            // The search runs before the check is set, so a profile found only by search can be
            // added to the tree before it is checked.
            view.SetCheck(keyStr, isChecked);
        }

        public void SetCheck(ArrayList keys, bool isChecked)
        {
            foreach (object key in keys)
            {
                SetCheck(key, isChecked);
            }
        }

        /// <summary>
        /// Method which returns the distinguished names of the parents of the checked users
        /// </summary>
        /// <returns>A collection of distinguished names (Strings)</returns>
        public ArrayList GetCheckedParentDNs()
        {
            return view.GetCheckedParentDNs();
        }

        public void SetTreeNodeColour(ArrayList arr)
        {
            view.SetTreeNodeColour(arr);
        }


        public void Refresh(bool fromServer)
        {
            if (fromServer)
            {
                model.LoadData();
            }
            else
            {
                // The arguments come from the properties. These load from the server only if the
                // model has no data yet.
                model.LoadData(UserRoleData, LicenseInfoData);
            }
        }

        public void RefreshUsersForRole(RoleData.RoleRow roleRow)
        {
            //membership rules mean that we must load for every view
            model.ClearRoleFromCache(roleRow);
            model.LoadUsersForRole(roleRow);
        }

        public void LoadData()
        {
            model.LoadData();
        }


        private void LoadData(bool roles, bool license)
        {
            model.LoadData(roles, license);
        }

        public void LoadData(RoleData roleData, UserData userData)
        {
            // Only roleData and the model's current licence data are passed to the model.
            model.LoadData(roleData, model.LicenseInfoData);
        }

        public void DropRoleCacheforUserProfile(int userProfileID)
        {
            model.DropRoleCacheforUserProfile(userProfileID);
        }

        public void UpdatePreferencesConfigured(RoleData.UserProfileRow updatedProfile)
        {
            model.UpdatePreferencesConfigured(updatedProfile);
        }


        private void SetNavigatorType(NavigatorTypes type)
        {
            navigatorType = type;

            // Other navigator types keep their current ShowUsers and ShowCheckBoxes values.
            if ((type == NavigatorTypes.UserPreferences) || (type == NavigatorTypes.UserManagement))
            {
                ShowUsers = true;
                ShowCheckBoxes = false;
            }
        }

        /// <summary>
        /// Displays the view.
        /// </summary>
        public override void ShowView()
        {
            if (view != null)
            {
                view.Show();
            }
        }

        /// <summary>
        /// Hides the view.
        /// </summary>
        public override void HideView()
        {
            if (view != null)
            {
                view.Hide();
            }
        }

        /// <summary>
        /// Selects the active node (without renaming)
        /// </summary>
        public void SelectActiveNode()
        {
            // The events are raised in this order: selecting, selected, then the event for the row
            // type. The CancelEventArgs is new and its result is not read, so a listener cannot
            // stop the later events.
            if (SelectedNode != null && SelectedNode.Tag != null)
            {
                // fire the node selecting event
                if (NodeSelecting != null)
                {
                    // sender is this controller here, while OnNodeSelecting passes on the view's
                    // sender.
                    NodeSelecting(this, SelectedNode.Tag, new CancelEventArgs());
                }

                // fire the node selected event
                if (NodeSelected != null)
                {
                    NodeSelected(this, SelectedNode.FullPath, SelectedNode.Tag);
                }

                // fire the Role node selected event (only if it is a role)
                if (RoleNodeSelected != null && SelectedNode.Tag is RoleData.RoleRow)
                {
                    RoleNodeSelected(this, SelectedNode.Tag as RoleData.RoleRow);
                }

                // fire the UserProfile node selected event (only if it is a user profile)
                if (UserProfileNodeSelected != null && SelectedNode.Tag is RoleData.UserProfileRow)
                {
                    UserProfileNodeSelected(this, SelectedNode.Tag as RoleData.UserProfileRow);
                }

                // fire the user node selected event (only if it is a user)
                if (UserNodeSelected != null && SelectedNode.Tag is RoleData.UserRow)
                {
                    UserNodeSelected(this, SelectedNode.Tag as RoleData.UserRow);
                }
            }
        }

        /// <summary>
        /// selects the node using the key
        /// </summary>
        /// <param name="key"></param>
        public void SelectNode(object key)
        {
            SelectNode(key, false);
        }

        public void SelectNode(object key, bool autoRenameMode)
        {
            view.SelectNode(key, autoRenameMode);
        }

        public void SelectNode(object roleDN, object userProfileDN)
        {
            view.SelectNode(roleDN, userProfileDN);
        }

        public void SelectNodeNoEventGen(object roleDN)
        {
            SelectNodeNoEventGen(roleDN, false);
        }

        /// <summary>
        /// Selects the node using the key - but does not generate an event
        /// </summary>
        /// <param name="key"></param>
        public void SelectNodeNoEventGen(object roleDN, bool autoRenameMode)
        {
            if (view.InvokeRequired)
            {
                // The view is updated on its UI thread. BeginInvoke returns without waiting, so
                // the selection may not be done when this method returns.
                view.BeginInvoke(new MethodInvokerVoo(view.SelectNodeNoEventGen), new object[] { roleDN, null, autoRenameMode }); //(relating to the asynch update of the view)
            }
            else
            {
                view.SelectNodeNoEventGen(roleDN, null, autoRenameMode);
            }
        }

        public void SelectNodeNoEventGen(object roleDN, object userProfileDN)
        {
            // This overload calls the view directly from the caller's thread.
            view.SelectNodeNoEventGen(roleDN, userProfileDN);
        }

        /// <summary>
        /// adds a new node and corresponding row to the data tables
        /// </summary>
        /// <param name="text"></param>
        /// <param name="parentKey"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public object AddNode(string text, object parentKey, object key)
        {
            return view.AddNode(text, parentKey, key);
        }

        /// <summary>
        /// user node selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userRow"></param>
        void OnUserNodeSelected(object sender, RoleData.UserRow userRow)
        {
            if (UserNodeSelected != null)
            {
                UserNodeSelected(this, userRow);
            }
        }

        /// <summary>
        /// User profile node selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userProfileRow"></param>
        void OnUserProfileNodeSelected(object sender, RoleData.UserProfileRow userProfileRow)
        {
            if (UserProfileNodeSelected != null)
            {
                UserProfileNodeSelected(this, userProfileRow);
            }
        }

        /// <summary>
        /// user add requested
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow"></param>
        void OnUserAddRequested(object sender, object roleRow)
        {
            if (UserAddRequested != null)
            {
                UserAddRequested(sender, roleRow);
            }
        }

        /// <summary>
        /// user copy requested
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow"></param>
        /// <param name="user"></param>
        void OnUserCopyRequested(object sender, object roleRow, object user)
        {
            if (UserCopyRequested != null)
            {
                UserCopyRequested(sender, roleRow, user);
            }
        }

        /// <summary>
        /// Called when the user delete is requested.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userProfileRow"></param>
        void OnUserDeleteRequested(object sender, object userProfileRow, object roleRow)
        {
            if (UserDeleteRequested != null)
            {
                UserDeleteRequested(sender, userProfileRow, roleRow);
            }
        }

        /// <summary>
        /// User-specific add requested
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow"></param>
        /// <param name="user"></param>
        void OnUserSpecificAddRequested(object sender, object roleRow, object user)
        {
            if (UserSpecificAddRequested != null)
            {
                UserSpecificAddRequested(sender, roleRow, user);
            }
        }

        /// <summary>
        /// role node selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow"></param>
        void OnRoleNodeSelected(object sender, RoleData.RoleRow roleRow)
        {
            // Users are loaded before listeners hear of the selection, so they see the role's
            // users. A null role raises no event.
            if (roleRow != null)
            {
                LoadUsersForRole((RoleData.RoleRow)roleRow);
                if (RoleNodeSelected != null)
                {
                    RoleNodeSelected(this, roleRow);
                }
            }
        }

        /// <summary>
        /// role node expanded (this event only fires on user click)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="row"></param>
        private void OnRoleNodeExpanded(object sender, RoleData.RoleRow roleRow)
        {
            LoadUsersForRole(roleRow);
        }
        /// <summary>
        /// role delete requested
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow"></param>
        private void OnRoleDeleteRequested(object sender, object roleRow)
        {
            if (RoleDeleteRequested != null)
            {
                RoleDeleteRequested(sender, roleRow);
            }
        }

        /// <summary>
        /// role add requested
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="roleRow"></param>
        private void OnRoleAddRequested(object sender, object roleRow)
        {
            if (RoleAddRequested != null)
            {
                RoleAddRequested(sender, roleRow);
            }
        }

        /// <summary>
        /// called when the role node has been renamed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="row"></param>
        private bool OnRoleNameChanged(object sender, String newName, RoleData.RoleRow currentRole)
        {
            // The result is false when there is no listener. Otherwise it is the result of the
            // last handler called.
            return RoleNameChanged != null && RoleNameChanged(this, newName, currentRole);
        }

        /// <summary>
        /// Route the context menu request if we have one
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnContextMenuRequested(object sender, CancelEventArgs e)
        {
            if (ContextMenuRequested != null)
            {
                ContextMenuRequested(sender, e);
            }
        }

        /// <summary>
        /// called after a node has been selected. Fires an event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="path"></param>
        /// <param name="dataRow"></param>
        void OnNodeSelected(object sender, string path, object dataRow)
        {
            // Selections with no data row are not passed on.
            if (null != NodeSelected && dataRow != null)
            {
                NodeSelected(this, path, dataRow);
            }
        }

        /// <summary>
        /// called before a node is selected. fires an event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="rowObject"></param>
        /// <param name="e"></param>
        void OnNodeSelecting(object sender, object rowObject, System.ComponentModel.CancelEventArgs e)
        {
            if (null != NodeSelecting)
            {
                NodeSelecting(sender, rowObject, e);
            }
        }

        /// <summary>
        /// called when there is a move request. fires an event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnNodeMoveRequested(object sender, MoveRequestedEventArgs e)
        {
            if (null != NodeMoveRequested)
            {
                NodeMoveRequested(this, e);
            }
        }

        /// <summary>
        /// called when a node checkbox is checked/unchecked
        /// </summary>
        void OnNodeCheckChanged(object sender, object row, bool isChecked)
        {
            if (NodeCheckChanged != null)
            {
                NodeCheckChanged(sender, row, isChecked);
            }
        }

        /// <summary>
        /// called when the view wants the data to be refreshed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="row"></param>
        void OnViewRefreshData(object sender, object row)
        {
            view.ResetTree();

            //membership rules mean that we must load for every view, even though all the data is loaded
            //via search, when refresh we have to reload all

            model.ClearRoleFromCache(row as RoleData.RoleRow);
            model.RefreshData(row);
        }

        /// <summary>
        /// Occurs after the SelectivePreferenceConfigurator has loaded data.  This ensures that the preferences exist before this methid
        /// is called.  Hence when this event calls model.LaodData the preferences will be picked up
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="userDn"></param>
        public void UserPreferencesConfigured(string userDn)
        {
            //clear down the cache and set the user profile 
            model.UpdatePreferencesConfigured(userDn, true);
            view.UpdatePreferencesConfiguredInTree(userDn, true);
        }

        /// <summary>
        /// Called when the user tries to search by something other than by login id 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        void OnUserSearch(object sender, string expression)
        {
            List<DataRow> foundUserProfiles = model.SearchUsers(expression);

            view.SearchForUsers(foundUserProfiles);
        }

        /// <summary>
        /// called when some configuration data has been loaded
        /// </summary>
        /// <param name="sender"></param>
        void OnModelDataLoaded(object sender)
        {
            // LoadUsersForRole reads this flag while CreateTree runs. The finally block clears it
            // even if the build throws, so later selections and expansions are not treated as part
            // of a build.
            isTreeBeingCreated = true;
            try
            {
                view.CreateTree(model.UserInfoData, model.UserRoleData,model.LicenseInfoData);
            }
            finally
            {
                isTreeBeingCreated = false;
            }

            if (ShowCheckBoxes)
            {
                // CreateTree rebuilds the nodes, so the view's current checked set is read and
                // applied again after each rebuild.
                view.SetChecked(view.GetChecked());
            }
        }

        /// <summary>
        /// called when some data has been updated
        /// </summary>
        /// <param name="sender"></param>
        void OnModelDataUpdated(object sender)
        {
            if (view != null)
            {
                view.UpdateTree(model.UserInfoData, model.UserRoleData);
            }
        }

        #region Impersonation
        void OnImpersonateRequested(object sender, object row)
        {
            log.Debug("OnImpersonateRequested(): impersonation requested");

            // Empty strings are the default when the row is neither a role nor a profile. Then the
            // length check below stops the event.
            string userName = "";
            string userDN = "";
            string guid = "";
            string userProfileRole = "";
            bool isRole = false;

            GetImpersonateDetails(row, ref userName, ref userDN, ref guid, ref isRole, ref userProfileRole);

            // The non-short-circuit & evaluates both lengths. Both values are always non-null
            // here, so this matches &&.
            if (userName.Length > 0 & userDN.Length > 0)
            {
                FireApplicationEvent(this, new ImpersonateEventArgs(userName,userDN,guid,isRole,userProfileRole));
            }
        }

        void GetImpersonateDetails(object row, ref string userName, ref string userDN, ref string guid, ref bool isRole, ref string impersonatedUserRole)
        {
            // For a role, the role's own Guid is both the impersonated identity and its role.
            if (row is RoleData.RoleRow)
            {
                userName = ((RoleData.RoleRow)row).Name;
                impersonatedUserRole = ((RoleData.RoleRow)row).Guid;
                userDN = ((RoleData.RoleRow)row).DataSrcName;
                guid = ((RoleData.RoleRow)row).Guid;
                isRole = true;
            }
            else if (row is RoleData.UserProfileRow)
            {
                userName = ((RoleData.UserProfileRow)row).Name;
                // For a profile, the role Guid is looked up through the model by the profile ID.
                impersonatedUserRole = model.UserRoleGuid(((RoleData.UserProfileRow)row).ID);
                userDN = ((RoleData.UserProfileRow)row).DataSrcName;
                guid = ((RoleData.UserProfileRow)row).Guid;
                isRole = false;
            }
        }

        void OnImpersonateExactRequested(object sender, object row)
        {
            log.Debug("OnImpersonateExactRequested(): impersonation requested, without admin permissions");

            string userName = "";
            string userDN = "";
            string guid = "";
            string userProfileRole = "";
            bool isRole = false;

            GetImpersonateDetails(row, ref userName, ref userDN, ref guid, ref isRole, ref userProfileRole);

            if (userName.Length > 0 & userDN.Length > 0)
            {
                FireApplicationEvent(this, new ImpersonateExactEventArgs(userName, userDN, guid, isRole, userProfileRole));
            }
        }
        #endregion

        #region Inherit
        void OnInheritAllRequested(object sender, object row)
        {
            if (InheritAllRequested != null)
            {
                InheritAllRequested(sender, row);
            }
        }

        void OnInheritFromGroupRequested(object sender, string groupId, object userProfileRow)
        {
            if (InheritFromGroupRequested != null)
            {
                InheritFromGroupRequested(sender, groupId, userProfileRow);
            }
        }
        #endregion

        void OnLicenseAddRequested(object sender, object licensePoolRow)
        {
            if (LicenseAddRequested != null)
            {
                LicenseAddRequested(sender, licensePoolRow);
            }
        }

        void OnViewShowDifferencesChanged(object sender, bool showDifferences)
        {
            // Nothing is cleared when the differences are switched off.
            if (showDifferences)
            {
                view.SetDifferences(model.GetDifferingNodes());
            }
        }
        #region Properties
        public Boolean Enabled
        {
            get { return view.GetEnabled(); }
            set { view.SetEnabled(value); }
        }

        /// <summary>
        /// gets/sets the navigator type
        /// </summary>
        public NavigatorTypes NavigatorType
        {
            get { return navigatorType; }
            set
            {
                // The type is applied again whenever a view exists, even if it is unchanged, so
                // its ShowUsers and ShowCheckBoxes defaults reach the view. With no view, only a
                // real change is applied.
                if (navigatorType != value || view != null)
                {
                    SetNavigatorType(value);
                }

                if (view != null)
                {
                    view.NavigatorType = value;
                }

                if (model != null)
                {
                    model.NavigatorType = value;
                }
            }
        }

        /// <summary>
        /// gets the selected node
        /// </summary>
        public Node SelectedNode
        {
            get { return view.SelectedNode; }
        }

        /// <summary>
        /// Get the data row that relates to the currently selected node
        /// </summary>
        public object CurrentDataRow
        {
            get
            {
                // These getters return null, an empty string or 0 when nothing is selected. They
                // still need a view.
                if (view.SelectedNode == null)
                {
                    return null;
                }

                return view.SelectedNode.Tag;
            }
        }

        public string CurrentNodeName
        {
            get
            {
                if (view.SelectedNode == null)
                {
                    return "";
                }

                return view.SelectedNode.Text;
            }
        }

        /// <summary>
        /// Gets the data row that relates to the currently selected node's parent
        /// </summary>
        public object ParentDataRow
        {
            get
            {
                // A top-level node has no parent, so null is returned for it too.
                if (view.SelectedNode == null || view.SelectedNode.Parent == null)
                {
                    return null;
                }

                return view.SelectedNode.Parent.Tag;
            }
        }

        /// <summary>
        /// Returns the number of children of currently selected node
        /// </summary>
        public int CurrentDataRowChildCount
        {
            get {
                if (view.SelectedNode == null)
                {
                    return 0;
                }
                return view.SelectedNode.Nodes.Count;
            }
        }

        public bool ShowCheckBoxes
        {
            get { return showCheckBoxes; }
            set
            {
                showCheckBoxes = value;
                if(view != null)
                {
                    view.ShowCheckBoxes = value;
                }
            }
        }

        public RoleData UserRoleData
        {
            get
            {
                // This loads role data only, without licence data.
                if (model.UserRoleData == null)
                {
                    // not sure when this would occur?  
                    LoadData(true, false);
                }

                return model.UserRoleData;
            }
        }

        /// <summary>
        /// get UserInfoData
        /// </summary>
        public UserData UserInfoData
        {
            get
            {
                //makes sure the info data has been loaded at least once 
                if (model.UserInfoData == null)
                {
                    // Both flags are false here. What the model then loads is decided inside
                    // LoadData(bool, bool).
                    LoadData(false, false);
                }

                return model.UserInfoData;
            }
        }

        public void EnsureUserInfoDataNotNull()
        {
            if (model.UserInfoData == null)
            {
                // An empty user table is created in place of a load, so later reads of
                // UserInfoData get a non-null value without a server call.
                model.GenEmptyUserDataTable();
            }
        }

        public void LoadUsersForRole(RoleData.RoleRow roleRow)
        {
            //membership rules mean that we must load for every view, even though all the data is loaded
            //via search, when refresh we have to reload all
            if (roleRow == null)
            {
                return;
            }

            // If the role is root node and it has more than 10 users, the tree initialization will be too much time-consuming.
            // 10 is an arbitrary value. It corresponds to the maximum number of active children of root node defined at UsersNarrowSearch.xml
            bool isRootNodeWithTooMuchUsers = (isTreeBeingCreated && !roleRow.IsUserCountNull() && roleRow.UserCount > 10);

            if (!isRootNodeWithTooMuchUsers)
            {
                // The wait cursor covers a synchronous load. If the load throws, the cursor is
                // still set back by this method.
                view.Cursor = Cursors.WaitCursor;
                try
                {
                    model.LoadUsersForRole(roleRow);
                }
                finally
                {
                    view.Cursor = Cursors.Default;
                }
            }
        }

        /// <summary> Gets the license info data.</summary>
        /// <value>The license info data.</value>
        private User.Administration.Data.LicenseData LicenseInfoData
        {
            get
            {
                if (model.LicenseInfoData == null)
                {
                    // This loads licence data only.
                    LoadData(false, true) ;
                }

                return model.LicenseInfoData;
            }
          }
          /// <summary>
        /// Gets if the User tree should be shown.
        /// </summary>
        public bool ShowUsers
        {
            get { return showUsers; }
            set
            {
                // The view is refreshed from cached data only when the value really changes and a
                // view exists. The field is written after the refresh, so the getter returns the
                // old value while Refresh runs.
                if (showUsers != value)
                {
                    if (view != null)
                    {
                        view.ShowUsers = value;
                        // Refresh(false) reads UserRoleData and LicenseInfoData, which may load
                        // from the server if the model has none yet.
                        Refresh(false);
                    }

                    showUsers = value;
                }

            }
        }
        /// <summary>
        ///  Flag showing if UnAllocated user should be displayed in the UserConfigNavigatorController.
        /// </summary>
        public bool ShowUnAllocatedUsers
        {
            get
            {
                return showUnAllocatedUsers;
            }
            set
            {
                showUnAllocatedUsers = value;
                if (view != null)
                {
                    view.ShowUnAllocatedUsers = value;
                }
            }
              }

        #endregion
        /// <summary>
        /// get all the child node waypaths(DNs) in a node
        /// </summary>
        /// <param name="n"></param>
        /// <param name="childDNs"></param>
        static void GetChildNodeDNs(Node n, IList childDNs)
        {
            // An empty key adds nothing, but the node's children are still walked.
            String key = n.Key.ToString();
            //add waypath of node to list if not a Not configured Roles Profiles node
            if (!string.IsNullOrEmpty(key))
            {
                childDNs.Add(key);
            }

            //if node has child nodes then process each child node
            if (n.Nodes.Count > 0)
            {
                foreach (Node n2 in n.Nodes)
                {
                    GetChildNodeDNs(n2, childDNs);
                }
            }
        }

        public ArrayList GetChildDNs()
        {
            ArrayList keys = new ArrayList();
            // This needs a selected node. The selected node's own key is not included, only the
            // keys below it.
            foreach (Node n in SelectedNode.Nodes)
            {
                GetChildNodeDNs(n, keys);
            }
            return keys;
        }

        public bool Standalone { get; set; }
              
        #region Events
        /// <summary>
        /// The signature matches the three-argument view.SelectNodeNoEventGen used with
        /// BeginInvoke. The object[] arguments must stay in this order.
        /// </summary>
        private delegate void MethodInvokerVoo(object o1, object o2, bool o3);

        public delegate void InheritFromGroupRequestedEventHandler(object sender, string groupID, object userProfileRow);
        public event InheritFromGroupRequestedEventHandler InheritFromGroupRequested;

        public delegate void InheritAllRequestedEventHandler(object sender, object row);
        public event InheritAllRequestedEventHandler InheritAllRequested;

        public delegate void NodeCheckChangedEventHandler(object sender, object row, bool isChecked);
        public event NodeCheckChangedEventHandler NodeCheckChanged;

        public delegate void UserNodeSelectedEventHandler(object sender, RoleData.UserRow row);
        public event UserNodeSelectedEventHandler UserNodeSelected;

        
        public delegate void UserProfileNodeSelectedEventHandler(object sender, RoleData.UserProfileRow row);
        public event UserProfileNodeSelectedEventHandler UserProfileNodeSelected;

        
        public delegate void NodeSelectedEventHandler(object sender, string path, object row);
        public event NodeSelectedEventHandler NodeSelected;

        
        public delegate void NodeSelectingEventHandler(object sender, object rowObject, CancelEventArgs e);
        public event NodeSelectingEventHandler NodeSelecting;

        
        public delegate void RoleNodeSelectedEventHandler(object sender, RoleData.RoleRow row);
        public event RoleNodeSelectedEventHandler RoleNodeSelected;

        
        public delegate void RoleDeleteRequestedEventHandler(object sender, object roleRow);
        public event RoleDeleteRequestedEventHandler RoleDeleteRequested;

        
        public delegate void RoleAddRequestedEventHandler(object sender, object roleRow);
        public event RoleAddRequestedEventHandler RoleAddRequested;

        
        public delegate void UserAddRequestedEventHandler(object sender, object roleRow);
        public event UserAddRequestedEventHandler UserAddRequested;

        
        public delegate void UserDeleteRequestedEventHandler(object sender, object userProfileRow, object roleRow);
        public event UserDeleteRequestedEventHandler UserDeleteRequested;

        
        public delegate bool RoleNameChangedEventHandler(object sender, String newName, RoleData.RoleRow roleRow);
        public event RoleNameChangedEventHandler RoleNameChanged;

        
        public delegate void LicenseAddRequestedEventHandler(object sender, object roleRow);
        public event LicenseAddRequestedEventHandler LicenseAddRequested;

        
        public delegate void UserSpecificAddRequestedEventHandler(object sender, object roleRow, object user);
        public event UserSpecificAddRequestedEventHandler UserSpecificAddRequested;

        
        public delegate void CopyUserRequestedEventHandler(object sender, object roleRow, object user);
        public event CopyUserRequestedEventHandler UserCopyRequested;

        
        public delegate void MoveRequestedEventHandler(object sender, MoveRequestedEventArgs e);
        public event MoveRequestedEventHandler NodeMoveRequested;

        public event CancelEventHandler ContextMenuRequested;
        #endregion
    }
}
