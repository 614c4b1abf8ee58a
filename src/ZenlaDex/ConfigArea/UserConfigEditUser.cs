/*
 * Edits one user account in a form of labelled text boxes and a check box that is built in code.
 * NodeChanged loads the account behind the navigator's current user profile. When the selected
 * node is the NEW_USER node, it loads a blank new row instead. NodeChanged also stores the role
 * and profile DNs in static fields, which GetActiveNode returns. Edits mark the form modified
 * through Changed, except while a load is running. ValidateAndSave checks the name and password,
 * copies every field into the row, and then either adds the new user or sends only the DataSet's
 * changes to the server. When the server call fails, it rolls back the local changes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.User.Data;
using log4net;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// The information tab of a user: the account of the user profile selected in the navigator
    /// (name, login name, password, contact details, disabled). Changes are stored by
    /// ValidateAndSave through the user configuration controller.
    /// </summary>
    public class UserConfigEditUser : UserConfigUserFormBase
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.UserConfigEditUser");

        // The node being edited, for pages that select it again after a change.
        private static string activeRoleDN = "";
        /// <summary>
        /// These fields are static, so they are shared by all instances and can be read through
        /// GetActiveNode without an instance.
        /// </summary>
        private static string activeUserProfileDN = "";

        private readonly TextBox nameText = new TextBox();
        private readonly TextBox loginNameText = new TextBox();
        private readonly TextBox passwordText = new TextBox();
        private readonly TextBox confirmPasswordText = new TextBox();
        private readonly TextBox emailText = new TextBox();
        private readonly TextBox phoneText = new TextBox();
        private readonly TextBox companyText = new TextBox();
        private readonly TextBox addressText = new TextBox();
        private readonly CheckBox disabledCheck = new CheckBox();

        private UserData userData;
        private UserData.UserRow userRow;
        // The role a new user (the navigator's "NEW_USER" node) is added to; null for an existing user.
        private RoleData.RoleRow newUserRole;
        /// <summary>
        /// Set by UserProfileSelectionPending and cleared by NodeChanged once that profile is
        /// shown.
        /// </summary>
        private string pendingUserProfile;
        /// <summary>
        /// True while NodeChanged fills the controls, so the TextChanged and CheckedChanged events
        /// raised by that filling do not set modified.
        /// </summary>
        private bool loading;
        private bool modified;

        public UserConfigEditUser()
        {
            passwordText.UseSystemPasswordChar = true;
            confirmPasswordText.UseSystemPasswordChar = true;
            disabledCheck.Text = LR.GetString("LR_DISABLED");
            // Each AddField call places a row at top and advances top by 28 pixels. The eight
            // fields therefore sit at 10, 38, 66 through 206, and the check box sits at 234.
            int top = 10;
            AddField("LR_NAME", nameText, ref top);
            AddField("LR_LOGIN_NAME", loginNameText, ref top);
            AddField("LR_PASSWORD", passwordText, ref top);
            AddField("LR_CONFIRM_PASSWORD", confirmPasswordText, ref top);
            AddField("LR_EMAIL", emailText, ref top);
            AddField("LR_PHONE", phoneText, ref top);
            AddField("LR_COMPANY", companyText, ref top);
            AddField("LR_ADDRESS", addressText, ref top);
            disabledCheck.Location = new Point(150, top);
            disabledCheck.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            disabledCheck.CheckedChanged += delegate { Changed(); };
            panelLeft.Controls.Add(disabledCheck);
            // The panel ends 10 pixels below the check box, the last control.
            panelLeft.Height = disabledCheck.Bottom + 10;
            // The form stays disabled until NodeChanged finds a row to show.
            Enabled = false;
        }

        private void AddField(string labelKey, TextBox box, ref int top)
        {
            Label label = new Label();
            label.Text = LR.GetString(labelKey) + ":";
            label.Location = new Point(10, top + 3);
            label.AutoSize = true;
            label.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            box.Location = new Point(150, top);
            box.Width = 250;
            box.BackColor = GuiColors.ConfigAreaUserControlBackColor;
            box.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            box.TextChanged += delegate { Changed(); };
            // In the page's left panel (the page's panels cover what is added beside them).
            panelLeft.Controls.Add(label);
            panelLeft.Controls.Add(box);
            top += 28;
        }

        private void Changed()
        {
            if (!loading)
            {
                modified = true;
            }
        }

        /// <summary>
        /// The role and the user profile of the node whose user is shown (empty when none).
        /// </summary>
        public static void GetActiveNode(ref string nodeText, ref string nodeTag)
        {
            // Both ref arguments are overwritten; their incoming values are ignored.
            nodeText = activeRoleDN;
            nodeTag = activeUserProfileDN;
        }

        /// <summary>
        /// Another user profile is about to be selected; it is shown when the selection arrives.
        /// </summary>
        public void UserProfileSelectionPending(string dataSrcName)
        {
            pendingUserProfile = dataSrcName;
        }

        /// <summary>
        /// Shows the account of the user profile now selected in the navigator.
        /// </summary>
        public override void NodeChanged()
        {
            loading = true;
            try
            {
                // State is reset before the lookup, so a profile without an account shows empty
                // fields and ends up disabled.
                userRow = null;
                modified = false;
                errorProvider.SetError(nameText, "");
                errorProvider.SetError(loginNameText, "");
                errorProvider.SetError(confirmPasswordText, "");
                RoleData.UserProfileRow profile = UserConfigController.Navigator.CurrentDataRow as RoleData.UserProfileRow;
                RoleData.RoleRow role = UserConfigController.Navigator.ParentDataRow as RoleData.RoleRow;
                activeRoleDN = role == null ? "" : role.DataSrcName;
                activeUserProfileDN = profile == null ? "" : profile.DataSrcName;
                if (profile != null && profile.DataSrcName == pendingUserProfile)
                {
                    pendingUserProfile = null;
                }
                // No account data is looked up when the current node is not a user profile.
                userData = profile == null ? null : UserConfigController.Navigator.UserInfoData;
                if (userData != null)
                {
                    RoleData roles = (RoleData)profile.Table.DataSet;
                    // Each account row of the profile is matched to UserInfoData by DataSrcName,
                    // with quotes escaped for the filter. If several rows match, the last one
                    // found is kept.
                    foreach (RoleData.UserRow account in roles.User.Select("ProfileId = " + profile.ID))
                    {
                        foreach (UserData.UserRow row in userData.User.Select("DataSrcName = '" + DataSetHelper.EscapeString(account.DataSrcName) + "'"))
                        {
                            userRow = row;
                        }
                    }
                }
                Show(userRow);
                Crownwood.Magic.Controls.Node node = UserConfigController.Navigator.view.SelectedNode;
                // A NEW_USER node uses its parent role as the role to add to. It gets a new
                // detached row, which AddUser attaches to its table.
                newUserRole = node != null && Equals(node.Key, "NEW_USER") ? role : null;
                if (newUserRole != null)
                {
                    userData = new UserData();
                    userRow = userData.User.NewUserRow();
                }
                Enabled = userRow != null;
            }
            finally
            {
                // The finally block resets loading even if the lookup throws, so later edits are
                // still tracked.
                loading = false;
            }
        }

        private void Show(UserData.UserRow row)
        {
            // Null columns are checked first, because a typed row's property getter throws on a
            // DBNull value.
            nameText.Text = row == null || row.IsNull("Name") ? "" : row.Name;
            loginNameText.Text = row == null || row.IsNull("LoginName") ? "" : row.LoginName;
            // Password fields always start empty. At save, an empty password field leaves the
            // stored password unchanged.
            passwordText.Text = "";
            confirmPasswordText.Text = "";
            emailText.Text = row == null || row.IsNull("Email") ? "" : row.Email;
            phoneText.Text = row == null || row.IsNull("Phone") ? "" : row.Phone;
            companyText.Text = row == null || row.IsNull("Company") ? "" : row.Company;
            addressText.Text = row == null || row.IsNull("Address") ? "" : row.Address;
            disabledCheck.Checked = row != null && !row.IsNull("Disabled") && row.Disabled;
        }

        /// <summary>
        /// Checks the changes and stores them; true when there was nothing to store or it was
        /// stored.
        /// </summary>
        public bool ValidateAndSave()
        {
            // There is nothing to store when nothing was edited or no account is shown.
            if (!modified || userRow == null)
            {
                return true;
            }
            // Both checks run before returning, so both errors can show at once. Two empty
            // password fields count as matching.
            bool valid = true;
            if (nameText.Text.Trim().Length == 0)
            {
                errorProvider.SetError(nameText, LR.GetString("LR_SPECIFY_NAME"));
                valid = false;
            }
            if (passwordText.Text != confirmPasswordText.Text)
            {
                errorProvider.SetError(confirmPasswordText, LR.GetString("LR_PASSWORDS_DO_NOT_MATCH"));
                valid = false;
            }
            if (!valid)
            {
                return false;
            }
            userRow.Name = nameText.Text.Trim();
            userRow.LoginName = loginNameText.Text.Trim();
            if (passwordText.Text.Length > 0)
            {
                userRow.Password = passwordText.Text;
            }
            userRow.Email = emailText.Text;
            userRow.Phone = phoneText.Text;
            userRow.Company = companyText.Text;
            userRow.Address = addressText.Text;
            userRow.Disabled = disabledCheck.Checked;
            if (newUserRole != null)
            {
                return AddUser();
            }
            // GetChanges returns null when the DataSet has no pending changes. Only the changed
            // rows are sent to the server.
            UserData changes = (UserData)userData.GetChanges();
            if (changes == null)
            {
                modified = false;
                return true;
            }
            int result = UserConfigController.ControllerWSSaveUser(changes);
            log.Debug("ValidateAndSave(): user " + userRow.Name + " saved with result " + result);
            // A negative result means the server refused the save. RejectChanges puts the row back
            // to its last accepted values, while the text boxes keep the input and modified stays
            // true.
            if (result < 0)
            {
                userData.RejectChanges();
                return false;
            }
            // Accepting the changes means the next GetChanges only carries edits made after this
            // save.
            userData.AcceptChanges();
            modified = false;
            return true;
        }

        /// <summary>
        /// Adds the new user to its role; a login name the server already has (rc -1/-2) is refused.
        /// </summary>
        private bool AddUser()
        {
            RoleData.RoleRow role = newUserRole;
            UserData added = userData;
            // Adding the row to the table marks it as Added, so RejectChanges below removes it
            // again.
            userData.User.AddUserRow(userRow);
            // the add selects the new user's node, which shows it in this form
            newUserRole = null;
            modified = false;
            // added is passed by ref. The rows rolled back on failure are those in userData,
            // whatever the call assigns to added.
            int result = UserConfigController.ControllerWSAddUser(ref added, role, true, null, null);
            log.Debug("AddUser(): user " + loginNameText.Text + " added with result " + result);
            if (result >= 0)
            {
                return true;
            }
            // Restoring newUserRole and modified lets the user correct the fields and save again
            // as a new user.
            userData.RejectChanges();
            newUserRole = role;
            modified = true;
            // Other negative results give no field error; the method only returns false.
            if (result == -1 || result == -2)
            {
                errorProvider.SetError(loginNameText, LR.GetString("LR_VALUE_ALREADY_EXISTS"));
            }
            return false;
        }
    }
}
