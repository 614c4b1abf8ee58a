/*
 * Shows roles as a tree with their child roles nested under them, each role's user profiles below
 * it and, in user management, a licence pool, together with a user search box and a
 * show-differences check box. The tree is filled from typed role and licence datasets by
 * CreateTree and later extended by UpdateTree and SearchForUsers. Handlers then turn selects,
 * expands, checks, label edits, drags, Enter in the search box and context menu clicks into events
 * that carry the node's Tag row. The suppressEvents flag is shared by the building and selecting
 * methods, so changes made from code are not reported back. Initialize must run before any event
 * is raised or any configured node is drawn in bold, because it attaches every handler and creates
 * both fonts; ShutDown detaches the same handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.Magic.Controls;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Administration.Data;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The tree of roles, their user profiles and (for user management) the licence pool, with a
    /// search box for users. Nodes are keyed by the rows' DataSrcName (the DN) and carry the row
    /// in Tag. The view only shows and reports: selections, expansions, checks, renames, moves
    /// and context menu commands are raised as events for the navigator controller.
    /// </summary>
    public class UserConfigNavigatorView : BaseComponentView
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.UserConfigNavigatorView");

        /// <summary>
        /// The row passed is the Tag of the node concerned: a RoleRow, UserProfileRow or
        /// LicenseRow.
        /// </summary>
        public delegate void RowEventHandler(object sender, object row);

        public delegate void ShowDifferencesChangedEventHandler(object sender, bool showDifferences);

        public delegate void UserSearchEventHandler(object sender, string expression);

        /// <summary>
        /// Raised from menu_Opening with the menu's own CancelEventArgs; a listener that sets
        /// Cancel stops the menu from opening.
        /// </summary>
        public event CancelEventHandler ContextMenuRequested;
        public event RowEventHandler ImpersonateRequested;
        public event RowEventHandler ImpersonateExactRequested;
        public event UserConfigNavigatorController.InheritAllRequestedEventHandler InheritAllRequested;
        public event UserConfigNavigatorController.InheritFromGroupRequestedEventHandler InheritFromGroupRequested;
        public event UserConfigNavigatorController.LicenseAddRequestedEventHandler LicenseAddRequested;
        public event UserConfigNavigatorController.NodeCheckChangedEventHandler NodeCheckChanged;
        public event UserConfigNavigatorController.MoveRequestedEventHandler NodeMoveRequested;
        public event UserConfigNavigatorController.NodeSelectedEventHandler NodeSelected;
        public event UserConfigNavigatorController.NodeSelectingEventHandler NodeSelecting;
        public event RowEventHandler RefreshData;
        public event UserConfigNavigatorController.RoleAddRequestedEventHandler RoleAddRequested;
        public event UserConfigNavigatorController.RoleDeleteRequestedEventHandler RoleDeleteRequested;
        public event UserConfigNavigatorController.RoleNameChangedEventHandler RoleNameChanged;
        /// <summary>
        /// Raised before a role node expands, with its row; expansions made while suppressEvents is
        /// set (the first node in CreateTree) are not reported.
        /// </summary>
        public event UserConfigNavigatorController.RoleNodeSelectedEventHandler RoleNodeExpanded;
        public event UserConfigNavigatorController.RoleNodeSelectedEventHandler RoleNodeSelected;
        public event ShowDifferencesChangedEventHandler ShowDifferencesChanged;
        public event UserConfigNavigatorController.UserAddRequestedEventHandler UserAddRequested;
        public event UserConfigNavigatorController.CopyUserRequestedEventHandler UserCopyRequested;
        public event UserConfigNavigatorController.UserDeleteRequestedEventHandler UserDeleteRequested;
        public event UserConfigNavigatorController.UserNodeSelectedEventHandler UserNodeSelected;
        public event UserConfigNavigatorController.UserProfileNodeSelectedEventHandler UserProfileNodeSelected;
        public event UserSearchEventHandler UserSearch;
        public event UserConfigNavigatorController.UserSpecificAddRequestedEventHandler UserSpecificAddRequested;

        private readonly TreeControl tree;
        private readonly TextBox searchBox;
        private readonly CheckBox showDifferencesCheckBox;
        private readonly ContextMenuStrip menu;
        /// <summary>
        /// The parent of the licence nodes while the tree holds one; it has no Tag, so it gets no
        /// context menu and raises no NodeSelecting.
        /// </summary>
        private Node licensePoolNode;
        /// <summary>
        /// While true, the select, expand and check handlers report nothing; CreateTree,
        /// SelectNodeNoEventGen and SetCheck set it around their changes, but the drag, menu and
        /// search handlers do not read it.
        /// </summary>
        private bool suppressEvents;
        private bool showDifferences;
        /// <summary>
        /// Both fonts stay null until Initialize, and MarkConfigured leaves node fonts alone until
        /// then.
        /// </summary>
        private Font regularFont;
        private Font configuredFont;

        public UserConfigNavigatorView(NavigatorTypes navigatorType)
        {
            NavigatorType = navigatorType;
            ShowUsers = true;

            // The Fill tree is added first: docking lays out controls from the last added back, so
            // the check box and search box claim their edges before the tree takes the rest.
            tree = new TreeControl();
            tree.Dock = DockStyle.Fill;
            tree.HideSelection = false;
            // Renaming is off here; Initialize turns it on for user management only.
            tree.LabelEdit = false;
            tree.AllowDrop = true;
            tree.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            tree.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            searchBox = new TextBox();
            searchBox.Dock = DockStyle.Top;
            searchBox.BackColor = GuiColors.GridBackColor;
            searchBox.ForeColor = GuiColors.GridForeColor;

            showDifferencesCheckBox = new CheckBox();
            showDifferencesCheckBox.Dock = DockStyle.Bottom;
            showDifferencesCheckBox.Text = LR.GetString("LR_SHOW_DIFFERENCES");
            showDifferencesCheckBox.Visible = false;

            menu = new ContextMenuStrip();
            // The menu starts empty; menu_Opening fills it again each time for the selected node.
            tree.ContextMenuStrip = menu;

            Controls.Add(tree);
            Controls.Add(searchBox);
            Controls.Add(showDifferencesCheckBox);
            BackColor = GuiColors.ConfigAreaBackground;
            // The navigator fills its panel of the config view.
            Dock = DockStyle.Fill;
        }

        public NavigatorTypes NavigatorType { get; set; }

        public bool ShowCheckBoxes
        {
            get { return tree.CheckBoxes; }
            set { tree.CheckBoxes = value; }
        }

        /// <summary>
        /// Defaults to true in the constructor; when false, CreateRoleNode adds no user profiles
        /// and UpdateTree does nothing.
        /// </summary>
        public bool ShowUsers { get; set; }

        /// <summary>
        /// When set, CreateTree adds at top level the user profiles that have no RoleUserProfile
        /// link to any role.
        /// </summary>
        public bool ShowUnAllocatedUsers { get; set; }

        /// <summary>
        /// When set, the context menu offers no impersonate items.
        /// </summary>
        public bool Standalone { get; set; }

        public UserConfigNavigatorController UserConfigNavigatorController { get; set; }

        /// <summary>
        /// Whether the nodes with configured preferences are marked; the box for it is shown in
        /// the preferences navigator only.
        /// </summary>
        public bool ShowDifferences
        {
            get { return showDifferences; }
            // The field is written before the box: setting Checked fires CheckedChanged, and
            // because the values already match there, no ShowDifferencesChanged is raised for a
            // change made from code. Swapping the two lines would report it.
            set
            {
                showDifferences = value;
                showDifferencesCheckBox.Checked = value;
            }
        }

        public Node SelectedNode
        {
            get { return tree.SelectedNode; }
        }

        /// <summary>
        /// Fonts are made from this control here, so nodes built before Initialize keep the tree
        /// font whatever their configured state.
        /// </summary>
        public override bool Initialize()
        {
            bool result = base.Initialize();
            regularFont = GuiFonts.NormalRegular(this);
            configuredFont = GuiFonts.NormalBold(this);
            tree.Font = regularFont;
            showDifferencesCheckBox.Visible = NavigatorType == NavigatorTypes.UserPreferences;
            tree.LabelEdit = NavigatorType == NavigatorTypes.UserManagement;

            tree.BeforeSelect += tree_BeforeSelect;
            tree.AfterSelect += tree_AfterSelect;
            tree.BeforeExpand += tree_BeforeExpand;
            tree.AfterCheck += tree_AfterCheck;
            tree.AfterLabelEdit += tree_AfterLabelEdit;
            tree.ItemDrag += tree_ItemDrag;
            tree.DragOver += tree_DragOver;
            tree.DragDrop += tree_DragDrop;
            tree.MouseDown += tree_MouseDown;
            menu.Opening += menu_Opening;
            searchBox.KeyDown += searchBox_KeyDown;
            showDifferencesCheckBox.CheckedChanged += showDifferencesCheckBox_CheckedChanged;
            return result;
        }

        /// <summary>
        /// Detaches exactly the handlers Initialize attached, so after this the view raises none of
        /// its tree, menu or search events.
        /// </summary>
        public override void ShutDown()
        {
            tree.BeforeSelect -= tree_BeforeSelect;
            tree.AfterSelect -= tree_AfterSelect;
            tree.BeforeExpand -= tree_BeforeExpand;
            tree.AfterCheck -= tree_AfterCheck;
            tree.AfterLabelEdit -= tree_AfterLabelEdit;
            tree.ItemDrag -= tree_ItemDrag;
            tree.DragOver -= tree_DragOver;
            tree.DragDrop -= tree_DragDrop;
            tree.MouseDown -= tree_MouseDown;
            menu.Opening -= menu_Opening;
            searchBox.KeyDown -= searchBox_KeyDown;
            showDifferencesCheckBox.CheckedChanged -= showDifferencesCheckBox_CheckedChanged;
            base.ShutDown();
        }

        #region Building the tree

        /// <summary>
        /// Builds the tree again: the roles as a hierarchy, each with its user profiles, and the
        /// licence pool.
        /// </summary>
        public void CreateTree(UserData userData, RoleData roleData, LicenseData licenseData)
        {
            // Clearing the nodes and selecting again would otherwise raise NodeSelecting and
            // NodeSelected to the controller.
            suppressEvents = true;
            // The node shown stays selected in the tree built again (a refresh after a save).
            object selectedKey = tree.SelectedNode == null ? null : tree.SelectedNode.Key;
            // The key is read above, before ResetTree drops the nodes that hold it.
            tree.BeginUpdate();
            try
            {
                ResetTree();
                if (roleData != null)
                {
                    foreach (RoleData.RoleRow role in roleData.Role.Rows)
                    {
                        // A role is a root when it has no parent, is its own parent, or names a
                        // parent not in the table. Example: roles 1 (no parent), 2 (parent 1), 3
                        // (parent 9, no role 9) give roots 1 and 3, with 2 nested under 1 by
                        // CreateRoleNode. RowState is tested first because reading a deleted row's
                        // fields throws.
                        if (role.RowState != DataRowState.Deleted && (role.IsNull("ParentID") || role.ParentID == role.ID || roleData.Role.Select("ID = " + role.ParentID).Length == 0))
                        {
                            tree.Nodes.Add(CreateRoleNode(roleData, role));
                        }
                    }
                    // Example: profile 7 with no link row in RoleUserProfile appears at top level;
                    // Select skips deleted link rows, so a profile whose only link was deleted
                    // counts as unallocated.
                    if (ShowUnAllocatedUsers)
                    {
                        foreach (RoleData.UserProfileRow profile in roleData.UserProfile.Rows)
                        {
                            if (profile.RowState != DataRowState.Deleted && roleData.RoleUserProfile.Select("UserProfileID = " + profile.ID).Length == 0)
                            {
                                tree.Nodes.Add(CreateProfileNode(profile));
                            }
                        }
                    }
                }
                // The pool is built only for user management, one child node per licence keyed by
                // its DataSrcName.
                if (licenseData != null && NavigatorType == NavigatorTypes.UserManagement)
                {
                    licensePoolNode = new Node { Text = LR.GetString("LR_LICENSES") };
                    foreach (LicenseData.LicenseRow license in licenseData.License.Rows)
                    {
                        licensePoolNode.Nodes.Add(new Node { Text = license.Name, Key = license.DataSrcName, Tag = license });
                    }
                    tree.Nodes.Add(licensePoolNode);
                }
                // Only the first top-level node is opened; any others stay collapsed.
                if (tree.Nodes.Count > 0)
                {
                    tree.Nodes[0].Expand();
                }
                // This happens while suppressEvents is still true, so reselecting the previous
                // node raises no selection events.
                if (selectedKey != null && tree.GetNodeFromKey(selectedKey) != null)
                {
                    tree.SelectedNode = tree.GetNodeFromKey(selectedKey);
                }
            }
            finally
            {
                // In finally, so drawing resumes and events are reported again even if building
                // throws.
                tree.EndUpdate();
                suppressEvents = false;
            }
        }

        /// <summary>
        /// Adds the user profiles read since the tree was built under their roles.
        /// </summary>
        public void UpdateTree(UserData userData, RoleData roleData)
        {
            // Only adds: nodes already present are never removed or renamed here.
            if (roleData == null || !ShowUsers)
            {
                return;
            }
            tree.BeginUpdate();
            try
            {
                // Each link joins a role and a profile; links whose role or profile row is missing
                // from the tables are skipped.
                foreach (RoleData.RoleUserProfileRow link in roleData.RoleUserProfile.Rows)
                {
                    if (link.RowState == DataRowState.Deleted)
                    {
                        continue;
                    }
                    DataRow[] roles = roleData.Role.Select("ID = " + link.RoleID);
                    DataRow[] profiles = roleData.UserProfile.Select("ID = " + link.UserProfileID);
                    if (roles.Length == 0 || profiles.Length == 0)
                    {
                        continue;
                    }
                    // A profile whose role has no node is left out, and FindChild keeps a second
                    // call from adding the same profile under the same role twice.
                    Node roleNode = tree.GetNodeFromKey(((RoleData.RoleRow)roles[0]).DataSrcName);
                    RoleData.UserProfileRow profile = (RoleData.UserProfileRow)profiles[0];
                    if (roleNode != null && FindChild(roleNode, profile.DataSrcName) == null)
                    {
                        roleNode.Nodes.Add(CreateProfileNode(profile));
                    }
                }
            }
            finally
            {
                tree.EndUpdate();
            }
        }

        /// <summary>
        /// Drops every node, the licence pool included; the role and licence rows are not touched.
        /// </summary>
        public void ResetTree()
        {
            tree.Nodes.Clear();
            licensePoolNode = null;
        }

        /// <summary>
        /// Adds a node under the node with parentKey (at the top when there is none) and returns it; under a role, with a
        /// new user profile row.
        /// </summary>
        public object AddNode(string text, object parentKey, object key)
        {
            // With no parent key, or a key that matches no node, the node goes to the top level
            // without a Tag.
            Node node = new Node { Text = text, Key = key };
            Node parent = parentKey == null ? null : tree.GetNodeFromKey(parentKey);
            if (parent == null)
            {
                tree.Nodes.Add(node);
            }
            else
            {
                // Under a node that is not a role the new node gets no Tag, so it is never vetoed
                // by NodeSelecting and gets no context menu.
                RoleData.RoleRow role = parent.Tag as RoleData.RoleRow;
                if (role != null)
                {
                    // the row of a user added under a role: a profile kept out of the tables until the user is saved
                    RoleData.UserProfileRow profile = ((RoleData)role.Table.DataSet).UserProfile.NewUserProfileRow();
                    // key must not be null on this path, as its text becomes the profile's DN; the
                    // Guid stays empty until the user is saved.
                    profile.Name = text;
                    profile.DataSrcName = key.ToString();
                    profile.Guid = "";
                    node.Tag = profile;
                }
                parent.Nodes.Add(node);
                // The parent is expanded so the new node is visible, ready for SelectNode to start
                // renaming it.
                parent.Expand();
            }
            return node;
        }

        /// <summary>
        /// Recursive: each role brings its child roles, sorted by name, and then its user profiles.
        /// Root roles keep the order of the table.
        /// </summary>
        private Node CreateRoleNode(RoleData roleData, RoleData.RoleRow role)
        {
            Node node = new Node { Text = role.Name, Key = role.DataSrcName, Tag = role };
            // The typed getter throws on a null column, so IsNull is tested first; a null flag
            // counts as not configured.
            MarkConfigured(node, !role.IsNull("IsPreferenceConfigured") && role.IsPreferenceConfigured);
            foreach (RoleData.RoleRow child in roleData.Role.Select("ParentID = " + role.ID, "Name"))
            {
                // A role that is its own parent matches its own ParentID query; skipping it keeps
                // the recursion from repeating it forever.
                if (child.ID != role.ID)
                {
                    node.Nodes.Add(CreateRoleNode(roleData, child));
                }
            }
            if (ShowUsers)
            {
                // Profiles are reached through the link table; a profile linked to several roles
                // gets a node under each, all with the same key.
                foreach (RoleData.RoleUserProfileRow link in roleData.RoleUserProfile.Select("RoleID = " + role.ID))
                {
                    foreach (RoleData.UserProfileRow profile in roleData.UserProfile.Select("ID = " + link.UserProfileID))
                    {
                        node.Nodes.Add(CreateProfileNode(profile));
                    }
                }
            }
            return node;
        }

        private Node CreateProfileNode(RoleData.UserProfileRow profile)
        {
            Node node = new Node { Text = profile.Name, Key = profile.DataSrcName, Tag = profile };
            MarkConfigured(node, !profile.IsNull("IsPreferenceConfigured") && profile.IsPreferenceConfigured);
            return node;
        }

        /// <summary>
        /// Looks at direct children only; Equals also compares boxed keys by value and accepts null
        /// keys.
        /// </summary>
        private static Node FindChild(Node parent, object key)
        {
            foreach (Node child in parent.Nodes)
            {
                if (Equals(child.Key, key))
                {
                    return child;
                }
            }
            return null;
        }

        /// <summary>
        /// Bold for configured, regular otherwise; does nothing before Initialize has made the
        /// fonts.
        /// </summary>
        private void MarkConfigured(Node node, bool configured)
        {
            if (configuredFont != null)
            {
                node.NodeFont = configured ? configuredFont : regularFont;
            }
        }

        #endregion

        #region Selection

        /// <summary>
        /// Unlike CreateTree, this raises the selection events, as suppressEvents is not set.
        /// </summary>
        public void SelectRootNode()
        {
            if (tree.Nodes.Count > 0)
            {
                tree.SelectedNode = tree.Nodes[0];
            }
        }

        /// <summary>
        /// Never opens the label for editing. A second argument typed object picks the DN overload
        /// instead of the bool one.
        /// </summary>
        public void SelectNode(object key)
        {
            SelectNode(key, false);
        }

        /// <summary>
        /// Selects the node with the key; in rename mode its label is opened for editing.
        /// </summary>
        public void SelectNode(object key, bool autoRenameMode)
        {
            // A key with no node is logged and leaves the selection as it was.
            Node node = key == null ? null : tree.GetNodeFromKey(key);
            if (node == null)
            {
                log.Debug("SelectNode(): no node for " + key);
                return;
            }
            tree.SelectedNode = node;
            node.EnsureVisible();
            // Editing starts only when the tree allows it, that is in user management.
            if (autoRenameMode && tree.LabelEdit)
            {
                node.BeginEdit();
            }
        }

        /// <summary>
        /// Selects a user profile under a role, or the role itself when no profile is given.
        /// </summary>
        public void SelectNode(object roleDN, object userProfileDN)
        {
            // Raises the selection events, which NodeSelecting may veto.
            Node node = FindNode(roleDN, userProfileDN);
            if (node != null)
            {
                tree.SelectedNode = node;
                node.EnsureVisible();
            }
        }

        public void SelectNodeNoEventGen(object roleDN, object userProfileDN)
        {
            SelectNodeNoEventGen(roleDN, userProfileDN, false);
        }

        public void SelectNodeNoEventGen(object roleDN, object userProfileDN, bool autoRenameMode)
        {
            // Same lookup as SelectNode(roleDN, userProfileDN) but silent; the try/finally makes
            // sure events come back even if selecting throws.
            suppressEvents = true;
            try
            {
                Node node = FindNode(roleDN, userProfileDN);
                if (node != null)
                {
                    tree.SelectedNode = node;
                    node.EnsureVisible();
                    if (autoRenameMode && tree.LabelEdit)
                    {
                        node.BeginEdit();
                    }
                }
            }
            finally
            {
                suppressEvents = false;
            }
        }

        private Node FindNode(object roleDN, object userProfileDN)
        {
            // The same profile DN can key a node under several roles, so the role narrows the
            // search first. Example: a profile under roles A and B, asked with role B, gives the
            // node under B.
            Node roleNode = roleDN == null ? null : tree.GetNodeFromKey(roleDN);
            if (userProfileDN == null)
            {
                return roleNode;
            }
            if (roleNode != null)
            {
                Node profileNode = FindChild(roleNode, userProfileDN);
                if (profileNode != null)
                {
                    return profileNode;
                }
            }
            // Fallback when the role has no node or the profile is not under it: the tree-wide
            // lookup by the profile DN. With both DNs null the result is null.
            return tree.GetNodeFromKey(userProfileDN);
        }

        #endregion

        #region Checks, colours and marks

        public void SetCheck(string key, bool isChecked)
        {
            Node node = tree.GetNodeFromKey(key);
            if (node != null)
            {
                // Only the node the key lookup returns is changed, and AfterCheck raises no
                // NodeCheckChanged for it.
                suppressEvents = true;
                node.Checked = isChecked;
                suppressEvents = false;
            }
        }

        /// <summary>
        /// Only checks; nodes whose keys are not in the list keep their state.
        /// </summary>
        public void SetChecked(ArrayList keys)
        {
            foreach (object key in keys)
            {
                SetCheck(key.ToString(), true);
            }
        }

        /// <summary>
        /// The keys of the checked nodes.
        /// </summary>
        public ArrayList GetChecked()
        {
            // Walks the whole tree in pre-order; nodes without a key, such as the licence pool
            // parent, are never listed.
            ArrayList keys = new ArrayList();
            foreach (Node node in AllNodes(tree.Nodes))
            {
                if (node.Checked && node.Key != null)
                {
                    keys.Add(node.Key);
                }
            }
            return keys;
        }

        /// <summary>
        /// The DNs of the checked nodes (roles or user profiles) whose parent is not checked: the
        /// levels SetCheck checked.
        /// </summary>
        public ArrayList GetCheckedParentDNs()
        {
            ArrayList dns = new ArrayList();
            foreach (Node node in AllNodes(tree.Nodes))
            {
                // Example: role R checked with its profile P checked gives only R; P checked under
                // an unchecked R gives P. A profile shown under several unchecked roles is listed
                // once.
                if (node.Checked && node.Key != null && (node.Parent == null || !node.Parent.Checked) && !dns.Contains(node.Key))
                {
                    dns.Add(node.Key);
                }
            }
            return dns;
        }

        public bool GetEnabled()
        {
            // Reports the tree only; SetEnabled also changes the search box.
            return tree.Enabled;
        }

        public void SetEnabled(bool enabled)
        {
            tree.Enabled = enabled;
            searchBox.Enabled = enabled;
        }

        /// <summary>
        /// Highlights the nodes with the given keys; the others get the normal colour.
        /// </summary>
        public void SetTreeNodeColour(ArrayList keys)
        {
            // A null list gives every node the tree's colour. Contains compares with Equals, so
            // the keys must be of the same type as the node keys.
            foreach (Node node in AllNodes(tree.Nodes))
            {
                node.ForeColor = keys != null && node.Key != null && keys.Contains(node.Key) ? GuiColors.ConfigAreaHighlightTextColor : tree.ForeColor;
            }
        }

        /// <summary>
        /// Marks the nodes with the given DNs as differing.
        /// </summary>
        public void SetDifferences(string[] differingNodes)
        {
            // Null entries are dropped and a null array clears every highlight. Node keys are
            // compared as text.
            List<string> dns = new List<string>();
            if (differingNodes != null)
            {
                foreach (string dn in differingNodes)
                {
                    if (dn != null)
                    {
                        dns.Add(dn);
                    }
                }
            }
            // This and SetTreeNodeColour both write ForeColor, so the later call decides each
            // node's colour.
            foreach (Node node in AllNodes(tree.Nodes))
            {
                node.ForeColor = node.Key != null && dns.Contains(node.Key.ToString()) ? GuiColors.ConfigAreaHighlightTextColor : tree.ForeColor;
            }
        }

        public void UpdatePreferencesConfiguredInTree(string dn, bool isConfigured)
        {
            // Every node with that DN is marked, so a profile shown under several roles changes in
            // each place.
            foreach (Node node in AllNodes(tree.Nodes))
            {
                if (Equals(node.Key, dn))
                {
                    MarkConfigured(node, isConfigured);
                }
            }
        }

        /// <summary>
        /// Shows a user profile's new name; a null name keeps the old one, a null profile names no node.
        /// </summary>
        public void UpdateUserNameInTree(string userProfileDn, string newName)
        {
            if (newName == null || userProfileDn == null)
            {
                return;
            }
            // Changes only node text, not the profile row; every node with the DN is renamed.
            foreach (Node node in AllNodes(tree.Nodes))
            {
                if (Equals(node.Key, userProfileDn))
                {
                    node.Text = newName;
                }
            }
        }

        /// <summary>
        /// Shows the user profiles a search found under their roles and selects the first.
        /// </summary>
        public void SearchForUsers(List<DataRow> foundUserProfiles)
        {
            Node first = null;
            foreach (DataRow row in foundUserProfiles)
            {
                // Rows that are not user profiles are skipped; an empty list leaves the selection
                // as it was.
                RoleData.UserProfileRow profile = row as RoleData.UserProfileRow;
                if (profile == null)
                {
                    continue;
                }
                // A profile already in the tree is reused; otherwise its node is made and added
                // here.
                Node node = tree.GetNodeFromKey(profile.DataSrcName);
                if (node == null)
                {
                    RoleData roleData = (RoleData)profile.Table.DataSet;
                    Node parent = null;
                    // With several links, the lookup for the last one decides; when it finds no
                    // role node, the profile goes to the top level.
                    foreach (RoleData.RoleUserProfileRow link in roleData.RoleUserProfile.Select("UserProfileID = " + profile.ID))
                    {
                        foreach (RoleData.RoleRow role in roleData.Role.Select("ID = " + link.RoleID))
                        {
                            parent = tree.GetNodeFromKey(role.DataSrcName);
                        }
                    }
                    node = CreateProfileNode(profile);
                    if (parent == null)
                    {
                        tree.Nodes.Add(node);
                    }
                    else
                    {
                        parent.Nodes.Add(node);
                    }
                }
                if (first == null)
                {
                    first = node;
                }
            }
            // Selecting the first match raises the selection events, which NodeSelecting may veto.
            if (first != null)
            {
                tree.SelectedNode = first;
                first.EnsureVisible();
            }
        }

        /// <summary>
        /// Lazy pre-order walk: each node comes before its children, so in GetCheckedParentDNs a
        /// parent is seen before the nodes below it.
        /// </summary>
        private static IEnumerable<Node> AllNodes(NodeCollection nodes)
        {
            foreach (Node node in nodes)
            {
                yield return node;
                foreach (Node child in AllNodes(node.Nodes))
                {
                    yield return child;
                }
            }
        }

        #endregion

        #region Tree events

        private void tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            // Nodes without a Tag are never vetoed; otherwise the listener's Cancel is copied onto
            // the tree's, so it can keep the current selection.
            if (suppressEvents || NodeSelecting == null || e.Node == null || e.Node.Tag == null)
            {
                return;
            }
            CancelEventArgs cancel = new CancelEventArgs();
            NodeSelecting(this, e.Node.Tag, cancel);
            e.Cancel = cancel.Cancel;
        }

        /// <summary>
        /// NodeSelected always comes first, with the node's path and its row, which may be null;
        /// then at most one of the typed events follows. Licence rows raise only NodeSelected.
        /// </summary>
        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (suppressEvents || e.Node == null)
            {
                return;
            }
            object row = e.Node.Tag;
            if (NodeSelected != null)
            {
                NodeSelected(this, e.Node.FullPath, row);
            }
            if (row is RoleData.RoleRow && RoleNodeSelected != null)
            {
                RoleNodeSelected(this, (RoleData.RoleRow)row);
            }
            else if (row is RoleData.UserProfileRow && UserProfileNodeSelected != null)
            {
                UserProfileNodeSelected(this, (RoleData.UserProfileRow)row);
            }
            else if (row is RoleData.UserRow && UserNodeSelected != null)
            {
                UserNodeSelected(this, (RoleData.UserRow)row);
            }
        }

        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            RoleData.RoleRow role = e.Node.Tag as RoleData.RoleRow;
            if (!suppressEvents && role != null && RoleNodeExpanded != null)
            {
                RoleNodeExpanded(this, role);
            }
        }

        /// <summary>
        /// The row may be null, for the licence pool parent or a node from AddNode without a role
        /// parent.
        /// </summary>
        private void tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!suppressEvents && NodeCheckChanged != null)
            {
                NodeCheckChanged(this, e.Node.Tag, e.Node.Checked);
            }
        }

        private void tree_AfterLabelEdit(TreeControl tc, Crownwood.Magic.Controls.LabelEditEventArgs e)
        {
            // Only roles may be renamed: on any other node the edit is cancelled and the old text
            // stays. An unchanged or missing label on a role is accepted without raising
            // RoleNameChanged.
            RoleData.RoleRow role = e.Node == null ? null : e.Node.Tag as RoleData.RoleRow;
            if (role == null || e.Label == null || e.Label == role.Name)
            {
                e.Cancel = role == null;
                return;
            }
            // The listener returns false to refuse the name, which cancels the edit and puts the
            // old name back; with no listener the new label is kept.
            if (RoleNameChanged != null && !RoleNameChanged(this, e.Label, role))
            {
                e.Cancel = true;
            }
        }

        private void tree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            Node node = e.Item as Node;
            // Only user management drags, and only role, user profile and licence nodes; untagged
            // nodes such as the pool parent cannot be dragged.
            if (NavigatorType == NavigatorTypes.UserManagement && node != null && (node.Tag is RoleData.RoleRow || node.Tag is RoleData.UserProfileRow || node.Tag is LicenseData.LicenseRow))
            {
                // a user dropped with Ctrl held joins the role it is dropped on and keeps its own
                tree.DoDragDrop(node, node.Tag is RoleData.UserProfileRow ? DragDropEffects.Move | DragDropEffects.Copy : DragDropEffects.Move);
            }
        }

        private void tree_DragOver(object sender, DragEventArgs e)
        {
            Point point = tree.PointToClient(new Point(e.X, e.Y));
            Node target = tree.GetNodeAt(point.X, point.Y);
            // Drops are allowed only onto role nodes and only for dragged tree nodes. Example: a
            // profile dragged over a role with Ctrl held shows Copy; a licence with Ctrl shows
            // Move, as only Move was allowed for it in ItemDrag.
            e.Effect = target == null || !(target.Tag is RoleData.RoleRow) || !e.Data.GetDataPresent(typeof(Node)) ? DragDropEffects.None
                : CtrlHeld(e) && (e.AllowedEffect & DragDropEffects.Copy) != 0 ? DragDropEffects.Copy : DragDropEffects.Move;
        }

        /// <summary>Ctrl held during the drag (Mono's drag reports no key state: then the keyboard's).</summary>
        private static bool CtrlHeld(DragEventArgs e)
        {
            // Bit 8 of KeyState is the Ctrl key; when it is not set, ModifierKeys reads the
            // keyboard directly.
            return (e.KeyState & 8) != 0 || (ModifierKeys & Keys.Control) != 0;
        }

        private void tree_DragDrop(object sender, DragEventArgs e)
        {
            // Drop positions arrive in screen coordinates and are turned into tree coordinates
            // before the hit test.
            Point point = tree.PointToClient(new Point(e.X, e.Y));
            Node target = tree.GetNodeAt(point.X, point.Y);
            Node moving = e.Data.GetData(typeof(Node)) as Node;
            // Dropping a node onto itself or onto a node that is not a role does nothing.
            if (target == null || moving == null || moving == target || !(target.Tag is RoleData.RoleRow))
            {
                return;
            }
            if (moving.Tag is LicenseData.LicenseRow)
            {
                // LicenseAddRequested carries only the licence row, so the target role is selected
                // first; this also raises the selection events.
                tree.SelectedNode = target;
                if (LicenseAddRequested != null)
                {
                    LicenseAddRequested(this, moving.Tag);
                }
            }
            else if (CtrlHeld(e) && moving.Tag is RoleData.UserProfileRow)
            {
                // Ctrl on a profile adds it to the target role; the profile's other role links are
                // left to the listener.
                if (UserSpecificAddRequested != null)
                {
                    UserSpecificAddRequested(this, target.Tag, moving.Tag);
                }
            }
            else if (NodeMoveRequested != null)
            {
                // the move takes its source from the selected node: the one dragged, as Windows' tree selects it on the press
                tree.SelectedNode = moving;
                // Both rows go with the request: the dragged role or profile and the role it was
                // dropped on.
                NodeMoveRequested(this, new MoveRequestedEventArgs(moving.Tag, target.Tag));
            }
        }

        private void tree_MouseDown(object sender, MouseEventArgs e)
        {
            // A right press selects the node under the cursor, because menu_Opening builds its
            // items from SelectedNode; if NodeSelecting vetoes that, the menu is built for the old
            // selection.
            if (e.Button == MouseButtons.Right)
            {
                Node node = tree.GetNodeAt(e.X, e.Y);
                if (node != null)
                {
                    tree.SelectedNode = node;
                }
            }
        }

        private void searchBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Only Enter with text that is not blank searches; the text is trimmed before it is
            // sent.
            if (e.KeyCode == Keys.Enter && UserSearch != null && searchBox.Text.Trim().Length > 0)
            {
                // Keeps the Enter key from reaching the text box as a key press.
                e.SuppressKeyPress = true;
                UserSearch(this, searchBox.Text.Trim());
            }
        }

        private void showDifferencesCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only a real change is reported; the ShowDifferences setter has already written the
            // field, so its own updates stop here.
            if (showDifferences != showDifferencesCheckBox.Checked)
            {
                showDifferences = showDifferencesCheckBox.Checked;
                if (ShowDifferencesChanged != null)
                {
                    ShowDifferencesChanged(this, showDifferences);
                }
            }
        }

        #endregion

        #region Context menu

        /// <summary>
        /// Builds the menu for the selected node; a listener of ContextMenuRequested may cancel it.
        /// </summary>
        private void menu_Opening(object sender, CancelEventArgs e)
        {
            // Items from the previous opening are removed first, since the menu is built for one
            // node at a time.
            menu.Items.Clear();
            Node node = tree.SelectedNode;
            if (node == null || node.Tag == null)
            {
                // Nodes without a row, such as the licence pool parent, get no menu.
                e.Cancel = true;
                return;
            }
            if (ContextMenuRequested != null)
            {
                ContextMenuRequested(this, e);
                if (e.Cancel)
                {
                    return;
                }
            }
            // The delegates below capture these rows now, so a click acts on the node the menu was
            // opened for even if the selection changes meanwhile.
            object row = node.Tag;
            object parentRow = node.Parent == null ? null : node.Parent.Tag;
            if (NavigatorType == NavigatorTypes.UserManagement)
            {
                if (row is RoleData.RoleRow)
                {
                    AddItem("LR_ADD_ROLE", delegate { if (RoleAddRequested != null) RoleAddRequested(this, row); });
                    AddItem("LR_DELETE_ROLE", delegate { if (RoleDeleteRequested != null) RoleDeleteRequested(this, row); });
                    AddItem("LR_ADD_USER", delegate { if (UserAddRequested != null) UserAddRequested(this, row); });
                }
                else if (row is RoleData.UserProfileRow)
                {
                    // Copy passes the parent role first and the profile second, while delete
                    // passes them the other way round; for a top-level profile the parent is null.
                    AddItem("LR_COPY_USER", delegate { if (UserCopyRequested != null) UserCopyRequested(this, parentRow, row); });
                    AddItem("LR_DELETE_USER", delegate { if (UserDeleteRequested != null) UserDeleteRequested(this, row, parentRow); });
                }
            }
            if (NavigatorType == NavigatorTypes.UserPreferences && row is RoleData.UserProfileRow)
            {
                AddItem("LR_INHERIT_ALL", delegate { if (InheritAllRequested != null) InheritAllRequested(this, row); });
                RoleData.RoleRow parentRole = parentRow as RoleData.RoleRow;
                if (parentRole != null)
                {
                    // Offered only when the profile sits under a role, whose DN is passed along
                    // with the profile row.
                    AddItem("LR_INHERIT_FROM_GROUP", delegate { if (InheritFromGroupRequested != null) InheritFromGroupRequested(this, parentRole.DataSrcName, row); });
                }
            }
            if (!Standalone && (row is RoleData.RoleRow || row is RoleData.UserProfileRow))
            {
                AddItem("LR_IMPERSONATE", delegate { if (ImpersonateRequested != null) ImpersonateRequested(this, row); });
                AddItem("LR_IMPERSONATE_EXACT", delegate { if (ImpersonateExactRequested != null) ImpersonateExactRequested(this, row); });
            }
            // Offered for every node that has a row, licences included, with that row as the
            // argument.
            AddItem("LR_REFRESH", delegate { if (RefreshData != null) RefreshData(this, row); });
        }

        private void AddItem(string key, EventHandler onClick)
        {
            // The item text is the resource string for the key, shown without an image.
            menu.Items.Add(LR.GetString(key), null, onClick);
        }

        #endregion
    }
}
