using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Security;
using ZenlaDex.Security.AccessControl.Data;
using ZenlaDex.User.Data;
using log4net;
using PermissionType = ZenlaDex.Security.AccessControl.Data.PermissionType;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// <see cref="UserControl"/> class to display a list of <see cref="Permission"/>s owned by a selected role.
    /// </summary>
    public class PermissionsControl : BaseComponentView
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int MIN_LISTBOX_HEIGHT = 260; // the minimum height of the listbox
        private const int FONT_HEIGHT_OFFSET = 2;   // adds extra space to the listbox items

        /// <summary>
        ///	Holds a copy of the permission that has been copied to the clipboard.
        /// </summary>
        private static Permission clipboardPermission = null;
        private static ArrayList clipboardOperations = null; // permission operations assigned to the copied permission
        private static ArrayList clipboardStudyRules = null; // permission study rules assigned to the copied permission

        private bool initialized = false;

        private bool KeyColouring = false; //key colouring for permissions stick in permissionscontrol rather than treenodes as it is unique to permissionscontrl
        private Label lblHeading;           // heading for the listbox - e.g. "For role:"
        private Label lblHint1;             // hint displayed to the right of the listbox
        private ListBox lbPermissions;      // lists the permissions
        private ContextMenu contextMenu;    // a context menu associated with the ListBox

        // these arraylists are to sort the nodes into down the tree and study security permissions
        // node with any key colouring applied to them add to this.
        private ArrayList permissionNodesGeneral = new ArrayList();
        private ArrayList permissionNodesStudy = new ArrayList();

        // current role displayed in the permission list box.
        private string displayedByRole = null;

        // this function type is to determine whether we are modifying user or study permissions.
        private int lastSelectedIndex = -1;  // the index of the last item selected by the user
        private int indexForIndexChanged = -1;  // used by lbPermissions_SelectedIndexChanged to determine if we should act on the trigger
        private FunctionType functionType;

        // flag used in MouseDown to tell if the item under the mouse is a context menu or a right click, to determine which context menu to build
        private bool buildSelectedItemPopup = false;
        // scroll bar status - is it enabled or not
        private bool scrollbarsEnabled = false;

        // ContextMenu Item Definitions
        private MenuItem miNew;
        private MenuItem miEnableKeyColour;
        private MenuItem miCopy;
        private MenuItem miPaste;
        private MenuItem miPasteLink;
        private MenuItem miDelete;
        private MenuItem miRename;
        private MenuItem miSeparator1;
        private MenuItem miSeparator2;
        private MenuItem miSeparator3;
        private DeluxeMenuItem miEmergency;
        private MenuItem miGoToRoleName;
        private TextBox tbox;
        private Image disabledEmergencyListItemImage;
        private Image enabledEmergencyListItemImage;
        private Button btnShowMerged;

        private int nextColour;  // next available colour index.  colour is unique for a given role.

        // Component designer variables

        #region Component Designer variables

        private Container components = null;

        // Event Definitions


        public event AccessControlEventHandler PermissionChanged;
        public event AccessControlEventHandler PermissionAdded;
        public event AccessControlEventHandler PermissionEdited;
        public event AccessControlEventHandler PermissionDeleted;
        public event AccessControlEventHandler ChangeRole;
        public event AccessControlEventHandler BeforePermissionCopied;
        public event AccessControlEventHandler OperationsReportRequested;
        public event CancelEventHandler PermissionChanging;
        public event ValidationHandler ControlValidated;

        #endregion

        public PermissionsControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            disabledEmergencyListItemImage = ImpaxGraphics.GetBitmap("GIF_lock_gray3_153.gif");
            enabledEmergencyListItemImage = ImpaxGraphics.GetBitmap("GIF_lock_gray4_204.gif");

            this.BackColor = GuiColors.ConfigAreaBackground;
            this.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            lbPermissions.BackColor = GuiColors.ConfigAreaListBoxBackColor;

            lbPermissions.Name = "lbPermissions";

            // Row height is the measured text height plus 2 pixels above and below.
            using (Graphics g = this.CreateGraphics())
                lbPermissions.ItemHeight = Convert.ToInt32(g.MeasureString("Aq", this.Font).Height) + (FONT_HEIGHT_OFFSET * 2);

            lbPermissions.Enabled = false;  // starts off disabled - enable when a node is selected which needs permissions
            lblHeading.Text = LR.GetString("LR_FOR_PERMISSION");
            lblHint1.Text = LR.GetString("LR_MODIFY_PERMISSIONS_HINT1");

            miNew = new MenuItem(LR.GetString("LR_NEW"), new EventHandler(miNew_Click), Shortcut.CtrlN);
            miEnableKeyColour = new MenuItem(LR.GetString("LR_COLOR"), new EventHandler(miColourActive_Click));
            miCopy = new MenuItem(LR.GetString("LR_COPY"), new EventHandler(miCopy_Click), Shortcut.CtrlC);
            miPaste = new MenuItem(LR.GetString("LR_PASTE"), new EventHandler(miPaste_Click), Shortcut.CtrlV);
            miPasteLink = new MenuItem(LR.GetString("LR_PASTE_LINK"), new EventHandler(miPaste_Click), Shortcut.CtrlV);
            miDelete = new MenuItem(LR.GetString("LR_DELETE"), new EventHandler(miDelete_Click));
            miRename = new MenuItem(LR.GetString("LR_RENAME"), new EventHandler(miRename_Click), Shortcut.F2);

            miSeparator1 = new MenuItem("-");
            miSeparator2 = new MenuItem("-");
            miSeparator3 = new MenuItem("-");

            miGoToRoleName = new MenuItem("", new EventHandler(miGoToRoleName_Click));

            btnShowMerged.BackColor = GuiColors.ButtonBackColor;
            btnShowMerged.ForeColor = GuiColors.ButtonForeColor;
            btnShowMerged.Text = LR.GetString("LR_SHOW_MERGED_OPERATIONS");
            btnShowMerged.AutoSize = true;

            Image enabledBitmap = ImpaxGraphics.GetBitmap("GIF_lock_black.gif");
            Image disabledBitmap = ImpaxGraphics.GetBitmap("GIF_lock_disable_gray_172_168_153.gif");
            miEmergency = new DeluxeMenuItem(LR.GetString("LR_USE_FOR_EMERGENCY_ACCESS"), new EventHandler(miEmergency_Click), enabledBitmap, disabledBitmap);

            // set up our Textbox to protrude from the ListBox.  Visibility, location and size are determined later
            tbox = new TextBox();
            tbox.KeyPress += new KeyPressEventHandler(tbox_KeyPress);
            tbox.LostFocus += new EventHandler(tbox_LostFocus);
            tbox.BackColor = GuiColors.ConfigAreaListBoxSelectedItemBackColor;
            tbox.ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
            tbox.BorderStyle = BorderStyle.None;
            tbox.Visible = false;
            lbPermissions.Controls.Add(tbox);

            // Set flag after we've loaded our widgets so that Size() functions return 'actual sizes'.
            initialized = true;

            // initial setup of control
            this.Layout += new LayoutEventHandler(PermissionsControl_Layout);

            // check whether we should colouring the permissions, default is no
            GetColourSetting();
        }

        /// <summary>
        /// Querys the setting of the user.
        /// </summary>
        private void GetColourSetting()
        {
            // The preference is kept as the string form of a bool; anything other than "True"
            // means colouring is off.
            string colouring = UserPreferences.GetString("zenlaDex-PreferencesImpaxConfigAreaSticky", "EnableKeyColour", false, false.ToString());

            KeyColouring = false;

            if (colouring == true.ToString())
            {
                KeyColouring = true;
            }
        }

        /// <summary>
        /// Returns true if any permission has a validation message
        /// </summary>
        /// <returns></returns>
        public bool HasValidationErrors()
        {
            bool hasErrors = false;
            // Any item with a non-empty validation message counts as an error.
            if (lbPermissions.Items.Count > 0)
                foreach (Permission p in lbPermissions.Items)
                    if (p.ValidationMessage != null && p.ValidationMessage.Length > 0)
                    {
                        hasErrors = true;
                        break;
                    }

            return hasErrors;
        }

        /// <summary>
        /// Re - sort the permissions and ColourTreeNodes based on colour
        /// </summary>
        void ColourRoleNodes()
        {
            GetColourSetting();
            if (this.Visible)
            {
                permissionNodesGeneral.Clear();
                permissionNodesStudy.Clear();
                // With colouring off, empty lists are sent so the tree colours are cleared.
                if (KeyColouring)
                {
                    foreach (Permission p in lbPermissions.Items)
                    {
                        if (p.FunctionType == FunctionType.Study)
                        {
                            permissionNodesStudy.Add(p);
                        }
                        else if (p.FunctionType == FunctionType.Navigator)
                        {
                            permissionNodesGeneral.Add(p);
                        }
                    }
                }
                //For security, if is FunctionType.Study we colour the study node first, so that incase the merge node is selected (user node) the colour is not lost.
                if (this.functionType == FunctionType.Study)
                {
                    UserConfigController.Navigator.SetTreeNodeColour(permissionNodesStudy);
                }
                else if (this.functionType == FunctionType.Navigator)
                {
                    UserConfigController.Navigator.SetTreeNodeColour(permissionNodesGeneral);
                }
            }
        }

        public void SetNavigatorForFunction()
        {
            this.ColourRoleNodes();
        }

        /// <summary>
        /// Displays all the permissions for this <paramref name="model"/>'s CurrentRoleDN.
        /// </summary>
        /// <remarks>
        /// This method works out the id of the currently selected permission then sets that to be selected 
        /// once the load of permissions is complete.
        /// </remarks>
        public void LoadData(AccessControlModel model)
        {
            displayedByRole = model.CurrentRoleDN;
            nextColour = model.GetColour(displayedByRole);
            GetColourSetting();

            // The selection is matched by display text after reloading, since the items are new
            // objects.
            Permission selected = lbPermissions.SelectedItem as Permission;

            //This has to be done here cos writing the items to the list causes non 'selected index changed events to fire.

            this.lbPermissions.Items.Clear();
            this.lastSelectedIndex = -1;
            this.indexForIndexChanged = -1;
            if (this.functionType == FunctionType.Study)
            {
                this.lbPermissions.Items.AddRange(model.CurrentStudyPermissions.ToArray());
            }
            else if (this.functionType == FunctionType.Navigator)
            {
                this.lbPermissions.Items.AddRange(model.CurrentUserPermissions.ToArray());
            }
            // Refresh paints now, which also updates the horizontal scrollbar through the Paint
            // handler.
            this.Refresh();   // directly calls our OnPaint, skipping message queue
            this.OnControlValidated(ValidationHelper.FillEventArgs(lbPermissions, null));   //clear validation conditions
            bool selectLastPermission = true;
            if (selected != null)
            {
                int index = 0;
                foreach (object item in lbPermissions.Items)
                {
                    Permission perm = item as Permission;
                    // re-select the permission they were on before - don't reselect inherited permissions if the user had something else selected.
                    if (perm != null && !perm.Inherited && perm.ToString().CompareTo(selected.ToString()) == 0)
                    {
                        lbPermissions.SetSelected(index, true);
                        selectLastPermission = false;
                        break;
                    }
                    index++;
                }
            }
            // If we didn't go back to the previously selected permission the user
            // wants to be at the end of the added permissions - this makes the
            // scroll look like it's working properly
            if (selectLastPermission && lbPermissions.Items.Count > 0)
            {
                lbPermissions.SetSelected((lbPermissions.Items.Count - 1), true);
            }
            //set colours for roles
            this.ColourRoleNodes();
        }



        /// <summary>
        ///  Clean up any unmanaged resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            try
            {
                // Cleared first so layout events raised during teardown do nothing.
                initialized = false;

                this.Paint -= new PaintEventHandler(PermissionsControl_Paint);
                this.MouseUp -= new MouseEventHandler(this.PermissionsControl_MouseUp);
                this.MouseDown -= new MouseEventHandler(this.PermissionsControl_MouseDown);
                this.MouseMove -= new MouseEventHandler(this.PermissionsControl_MouseMove);
                this.Layout -= new LayoutEventHandler(this.PermissionsControl_Layout);

                if (tbox != null)
                {
                    tbox.KeyPress -= new KeyPressEventHandler(tbox_KeyPress);
                    tbox.LostFocus -= new EventHandler(tbox_LostFocus);
                }

                if (lbPermissions != null)
                {
                    lbPermissions.DrawItem -= new DrawItemEventHandler(this.lbPermissions_DrawItem);
                    lbPermissions.SelectedIndexChanged -= new EventHandler(this.lbPermissions_SelectedIndexChanged);
                    lbPermissions.MouseMove -= new MouseEventHandler(this.lbPermissions_MouseMove);
                }

                if (contextMenu != null)
                {
                    contextMenu.Popup -= new EventHandler(this.contextMenu_Popup);
                }

                if (btnShowMerged != null)
                {
                    btnShowMerged.Click -= new EventHandler(this.btnShowMerged_Click);
                }

                if (miNew != null)
                {
                    miNew.Click -= new EventHandler(this.miNew_Click);
                }

                if (miEnableKeyColour != null)
                {
                    miEnableKeyColour.Click -= new EventHandler(this.miColourActive_Click);
                }

                if (miCopy != null)
                {
                    miCopy.Click -= new EventHandler(this.miCopy_Click);
                }

                if (miPaste != null)
                {
                    miPaste.Click -= new EventHandler(this.miPaste_Click);
                }

                if (miPasteLink != null)
                {
                    miPasteLink.Click -= new EventHandler(this.miPaste_Click);
                }

                if (miDelete != null)
                {
                    miDelete.Click -= new EventHandler(this.miDelete_Click);
                }

                if (miRename != null)
                {
                    miRename.Click -= new EventHandler(this.miRename_Click);
                }

                if (miGoToRoleName != null)
                {
                    miGoToRoleName.Click -= new EventHandler(this.miGoToRoleName_Click);
                }

                if (miEmergency != null)
                {
                    miEmergency.Click -= new EventHandler(this.miEmergency_Click);
                }

                if (lbPermissions != null)
                {
                    lbPermissions.Dispose();
                }

                if (miNew != null)
                {
                    miNew.Dispose();
                }

                if (miEnableKeyColour != null)
                {
                    miEnableKeyColour.Dispose();
                }

                if (miCopy != null)
                {
                    miCopy.Dispose();
                }

                if (miPaste != null)
                {
                    miPaste.Dispose();
                }

                if (miPasteLink != null)
                {
                    miPasteLink.Dispose();
                }

                if (miDelete != null)
                {
                    miDelete.Dispose();
                }

                if (miRename != null)
                {
                    miRename.Dispose();
                }

                if (miSeparator1 != null)
                {
                    miSeparator1.Dispose();
                }

                if (miSeparator2 != null)
                {
                    miSeparator2.Dispose();
                }

                if (miSeparator3 != null)
                {
                    miSeparator3.Dispose();
                }

                if (miEmergency != null)
                {
                    miEmergency.Dispose();
                }

                if (miGoToRoleName != null)
                {
                    miGoToRoleName.Dispose();
                }

                if (contextMenu != null)
                {
                    contextMenu.Dispose();
                }

                if (tbox != null)
                {
                    tbox.Dispose();
                }

                if (disabledEmergencyListItemImage != null)
                {
                    disabledEmergencyListItemImage.Dispose();
                }

                if (enabledEmergencyListItemImage != null)
                {
                    enabledEmergencyListItemImage.Dispose();
                }

                if (btnShowMerged != null)
                {
                    btnShowMerged.Dispose();
                }

                lbPermissions = null;
                miNew = null;
                miEnableKeyColour = null;
                miCopy = null;
                miPaste = null;
                miPasteLink = null;
                miDelete = null;
                miRename = null;
                miSeparator1 = null;
                miSeparator2 = null;
                miSeparator3 = null;
                miEmergency = null;
                miGoToRoleName = null;
                contextMenu = null;
                tbox = null;
                disabledEmergencyListItemImage = null;
                enabledEmergencyListItemImage = null;
                btnShowMerged = null;

                // Errors during teardown go to ConfigAreaHelper instead of reaching the caller.
                base.ShutDown();
            }
            catch(Exception ex)
            {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbPermissions = new System.Windows.Forms.ListBox();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.lblHeading = new System.Windows.Forms.Label();
            this.lblHint1 = new System.Windows.Forms.Label();
            this.btnShowMerged = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbPermissions
            // 
            this.lbPermissions.DrawMode = DrawMode.OwnerDrawFixed;
            lbPermissions.HorizontalScrollbar = true;
            this.lbPermissions.Location = new System.Drawing.Point(8, 64);
            this.lbPermissions.Name = "lbPermissions";
            this.lbPermissions.Size = new System.Drawing.Size(264, 259);
            this.lbPermissions.TabIndex = 0;
            this.lbPermissions.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbPermissions_DrawItem);
            this.lbPermissions.SelectedIndexChanged += new System.EventHandler(this.lbPermissions_SelectedIndexChanged);
            this.lbPermissions.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbPermissions_MouseMove);
            // 
            // contextMenu
            // 
            contextMenu.Popup += new EventHandler(this.contextMenu_Popup);
            // 
            // lblHeading
            // 
            this.lblHeading.Location = new System.Drawing.Point(8, 16);
            this.lblHeading.Name = "lblHeading";
            this.lblHeading.AutoSize = true;
            this.lblHeading.TabIndex = 1;
            this.lblHeading.Text = "lblHeading";
            // 
            // lblHint1
            // 
            this.lblHint1.Location = new System.Drawing.Point(8, 384);
            this.lblHint1.Name = "lblHint1";
            this.lblHint1.Size = new System.Drawing.Size(264, 40);
            this.lblHint1.TabIndex = 2;
            this.lblHint1.Text = "lblHint1";
            // 
            // btnShowMerged
            // 
            this.btnShowMerged.Location = new System.Drawing.Point(8, 344);
            this.btnShowMerged.Name = "btnShowMerged";
            this.btnShowMerged.Size = new System.Drawing.Size(120, 23);
            this.btnShowMerged.TabIndex = 4;
            this.btnShowMerged.Text = "btnShowMerged";
            this.btnShowMerged.Click += new System.EventHandler(this.btnShowMerged_Click);
            // 
            // PermissionsControl
            // 
            this.Controls.Add(this.btnShowMerged);
            this.Controls.Add(this.lblHint1);
            this.Controls.Add(this.lblHeading);
            this.Controls.Add(this.lbPermissions);
            this.Name = "PermissionsControl";
            this.Size = new System.Drawing.Size(288, 528);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.PermissionsControl_Paint);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.PermissionsControl_MouseUp);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.PermissionsControl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PermissionsControl_MouseMove);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Checks for Ctrl + C and V keypresses and handles ContextMenu item shortcuts accordingly
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            // While the rename box is open, Ctrl+C, Ctrl+V and F2 go to the text box, not to the
            // permission commands.
            if (tbox.Visible)
                return base.ProcessDialogKey(keyData);
            else
            {
                Keys key = keyData;
                switch (key)
                {
                    // Handled here as well as by the menu shortcuts because the context menu is
                    // rebuilt only on popup.
                    case Keys.Control | Keys.N:
                        miNew_Click(this, new EventArgs());
                        return true;
                    case Keys.Control | Keys.C:
                        miCopy_Click(this, new EventArgs());
                        return true;
                    case Keys.Control | Keys.V:
                        miPaste_Click(this, new EventArgs());
                        return true;
                    case Keys.F2:
                        miRename_Click(this, new EventArgs());
                        return true;
                    default:
                        return base.ProcessDialogKey(keyData);
                }
            }
        }

        /// <summary>
        /// Refreshes our view by changing locations and heights of widgets.
        /// </summary>
        private void RedrawView()
        {
            // Don't try to redraw until widgets are really available - otherwise you get
            // a lot of '0,0' sizes when Size methods are called.
            if (!initialized)
                return;

            this.SuspendLayout();
            int topMargin = 10;
            int leftMargin = 10;
            int lblsGap = 20;
            int firstTop = topMargin;
            int firstLeft = leftMargin;

            lblHeading.Location = new Point(firstLeft, firstTop);
            lbPermissions.Location = new Point(firstLeft, lblHeading.Bottom + lblsGap);
            btnShowMerged.Location = new Point(firstLeft, lbPermissions.Bottom + lblsGap);
            lblHint1.Location = new Point(firstLeft, btnShowMerged.Bottom + lblsGap);

            // Set the hint1 size
            lblHint1.Width = this.ClientSize.Width - lblHint1.Left;
            lblHint1.Height = ConfigAreaHelper.ControlHeight(lblHint1);

            // The control's height ends at the hint label.
            this.Height = lblHint1.Bottom;

            this.ResumeLayout();
        }

        /// <summary>
        /// Sets the horizontal scroll bar if one of the entries exceeds the width of the control
        /// </summary>
        void ManageHorizontalScrollbar()
        {
            int longestItemWidth = -1;
            if ((longestItemWidth = GetLongestItemWidthExceedingControlWidth()) != -1)
            {
                lbPermissions.HorizontalScrollbar = true;
                lbPermissions.HorizontalExtent = longestItemWidth;
            }
            else
            {
                lbPermissions.HorizontalScrollbar = false;
            }
        }

        int GetLongestItemWidthExceedingControlWidth()
        {
            int largestWidth = -1;
            using (Graphics g = lbPermissions.CreateGraphics())
            {
                int width;
                foreach (Permission listBoxItem in lbPermissions.Items)
                {
                    // Measure this column string the way the listbox would draw it
                    width = (int)g.MeasureString(listBoxItem.ToString(), lbPermissions.Font, 1000).Width;
                    // Emergency items get 30 extra pixels for the lock image drawn after the text.
                    if (listBoxItem.PermissionType == PermissionType.Emergency)
                    {
                        width += 30;
                    }
                    // See if we're wider than the control
                    if (width > lbPermissions.Width && largestWidth < width)
                    {
                        largestWidth = width;
                    }
                }
            }
            return largestWidth;
        }

        /// <summary>
        /// Positions and reveals our text box for modifying permission names.
        /// </summary>
        private void ShowTextBox()
        {
            if (lastSelectedIndex == -1)
                return;
            // Places the rename box over the selected item's row inside the list box.
            Rectangle itemRect = lbPermissions.GetItemRectangle(lastSelectedIndex);
            lbPermissions.Enabled = true;
            tbox.Location = new Point((itemRect.X + 1), itemRect.Y);
            tbox.Size = new Size((itemRect.Width - 1), itemRect.Height);
            tbox.Text = lbPermissions.Items[lastSelectedIndex].ToString();
            tbox.SelectAll();
            tbox.Show();
            tbox.Focus();
        }

        /// <summary>
        /// Hides our our text box, setting the Name property of the selected control.
        /// </summary>
        private void HideTextBox()
        {
            // Assumes lastSelectedIndex still points at the edited item; tbox is only shown when
            // it is not -1.
            Permission p = lbPermissions.Items[lastSelectedIndex] as Permission;
            // LastValidName keeps the name from before the first failed rename, so later
            // validation compares with the stored name, not an invalid one.
            if (p.LastValidName == null)
                p.LastValidName = p.Name;
            string newName = tbox.Text.Trim();
            string vMsg = ValidationHelper.ValidateRename(newName, p.LastValidName, AccessControlModel.PermissionNames);
            bool previousError = (p.ValidationMessage != null && p.ValidationMessage.Length > 0);
            // The name is set even when validation fails, so the invalid text stays visible with
            // its validation message until it is corrected.
            p.Name = newName;
            p.ValidationMessage = vMsg;
            // PermissionEdited is raised only for a valid name; an invalid one stays local.
            if (vMsg == null)
            {
                AccessControlEventArgs aArgs = new AccessControlEventArgs();
                aArgs.Permission = p;
                p.LastValidName = newName;
                OnPermissionEdited(aArgs);
            }
            ValidationEventArgs vArgs = ValidationHelper.FillEventArgs(lbPermissions, vMsg);
            // Tells validation listeners whether this item already had an error before the rename.
            vArgs.NewErrorWithExistingItem = previousError;
            OnControlValidated(vArgs);
            tbox.Hide();
            // The list box is kept disabled except while renaming or over a scrollbar; see the
            // MouseMove handlers.
            lbPermissions.Enabled = false;
            ManageHorizontalScrollbar();

            // invalidate potential ctrl+v on textbox when Permission.Name doesnt match Copied Permission name
            clipboardPermission = null;
            clipboardOperations = null;
            clipboardStudyRules = null;
        }

        /// <summary>
        /// Gets the point offset by the listbox's start point.
        /// </summary>
        private Point GetOffset(int x, int y)
        {
            return new Point(GetXOffset(x), GetYOffset(y));
        }

        /// <summary>
        /// Gets x-coordinate offset by the listbox's beginning
        /// </summary>
        private int GetXOffset(int x)
        {
            return x - lbPermissions.Location.X;
        }

        /// <summary>
        /// Gets the y-coordinate offset by the listbox's beginning
        /// </summary>
        private int GetYOffset(int y)
        {
            return y - lbPermissions.Location.Y;
        }

        /// <summary>
        /// Return true if p is within listbox coordinates.  p should not contain the offset.
        /// </summary>
        private bool IsWithinListBox(Point p)
        {
            int left, top, right, bottom;
            Point pos = lbPermissions.Location;
            left = pos.X;
            top = lbPermissions.Location.Y;
            right = (left + lbPermissions.Width);
            bottom = (top + lbPermissions.Height);

            return ((left <= p.X) && (p.X <= right) && (top <= p.Y) && (p.Y <= bottom));
        }

        #region Event Handlers

        /// <summary>
        /// Handles the drawing of each node which also colours the backcolours of each node,
        /// which is then passed to the treeview to colour the corrersponding items
        /// </summary>
        private void lbPermissions_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (e.Index == -1)
                return;
            // use this to draw nodes
            ListBoxPainter painter = new ListBoxPainter(e.Graphics, e.Bounds);
            Image additionalImage = null;
            // Determine background
            if ((e.State & DrawItemState.Selected) > 0)
            {
                using (Brush backBrush = new SolidBrush(GuiColors.ConfigAreaListBoxSelectedItemBackColor))
                {
                    painter.DrawBackground(backBrush);
                }
            }
            else
            {
                using (Brush backBrush = new SolidBrush(GuiColors.ConfigAreaListBoxBackColor))
                {
                    painter.DrawBackground(backBrush);
                }
            }
            Permission p = lbPermissions.Items[e.Index] as Permission;
            // if inherited, permission stays disabled.  Otherwise, a permission can be toggled to be used as an emergency override.
            if (p.Inherited)
            {
                if (p.PermissionType == PermissionType.Emergency)
                    additionalImage = this.disabledEmergencyListItemImage;
            }
            else if (p.PermissionType == PermissionType.Emergency)
                additionalImage = this.enabledEmergencyListItemImage;

            //colour nodes
            Color backcolor = GuiColors.ConfigAreaListBoxForeColorNormal;
            // Colour 0 means none; the normal text colour is used.
            if (KeyColouring && p.Colour != 0)
            {
                backcolor = Color.FromArgb(p.Colour);
            }
            using (Brush foreBrush = new SolidBrush(backcolor))
            {
                Font itemFont = lbPermissions.Font;
                // Linked permissions are drawn underlined.
                if (p.IsLinked)
                {
                    itemFont = new Font(lbPermissions.Font, FontStyle.Underline);
                }

                painter.DrawText(p.ToString(), itemFont, foreBrush);
                if (itemFont != lbPermissions.Font)
                    itemFont.Dispose();
            }

            if (additionalImage != null)
            {
                int textEnd = painter.DetermineTextEndpoint(p.ToString(), lbPermissions.Font);
                painter.DrawImages(textEnd, additionalImage);
            }
            //save the most recent selected index
            this.lastSelectedIndex = (lbPermissions.SelectedIndex == -1) ? lastSelectedIndex : lbPermissions.SelectedIndex;
        }

        private void PermissionsControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // If in the ListBox and using the right mouse button, show my context menu. As in
            // MouseDown, the pointer is read in this control's coordinates.
            Point p = PointToClient(MousePosition);
            if ((e.Button == MouseButtons.Right) &&
                IsWithinListBox(p))
            {
                contextMenu.Show(this, p);
                return;
            }
        }

        private void PermissionsControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Mono hands a press on the disabled list box to this control at the list box's own
            // coordinates, so the pointer is read in this control's; the list box position is
            // subtracted first.
            Point p = PointToClient(MousePosition);
            int index = lbPermissions.IndexFromPoint(GetOffset(p.X, p.Y));
            this.buildSelectedItemPopup = (index != -1);
            // While a rename is invalid, listeners cancel the change and the selection stays on
            // the invalid item.
            if (!InvalidState())
            {
                // A right click ends an open rename first so the menu acts on the saved name.
                if (e.Button == MouseButtons.Right && tbox.Visible)
                {
                    HideTextBox();
                }
                if (index != -1)
                    lbPermissions.SetSelected(index, true);
            }
            else
            {
                // only show validation error if we are NOT clicking on the item that caused the original problem.  Handles Right Click fixing problems with context menu 
                if (index != -1 && index != indexForIndexChanged)
                    GenericDialog.Show(this, LR.GetString("LR_FIX_VALIDATION_BEFORE_CONTINUING"),
                        LR.GetString("LR_INVALID_FIELD_ENTRY"), GenericDialog.GenericDialogButtons.OK, ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
            }
        }

        /// <summary>
        /// logs whether the scrollbars are enabled or not, if state changes or we first enter prog,
        /// doesnt matter if disabled or disabled at start of prog cos the scrollers CANNOT be enabled
        /// at the start of prog
        /// Warning : can produce a lot of noise if you turn on the logs
        /// </summary>
        /// <param name="enabled"></param>
        private void DebugScrollbarState(bool enabled)
        {
            // Logs only when the state changes.
            if (this.scrollbarsEnabled != enabled)
            {
                if (log.IsDebugEnabled)
                    log.Debug("DebugScrollbarState(): Scrollbars are now " + (enabled ? "enabled" : "disabled"));
                this.scrollbarsEnabled = enabled;
            }
        }

        /// <summary>
        /// Prevents the ListBox from obstructing the scrollbars.  I was unabled to modify the listbox properties to make it happen.
        /// </summary>
        private void lbPermissions_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Leaving the scrollbar disables the list box again unless a rename is in progress.
            if (!tbox.Visible)
                lbPermissions.Enabled = false;
            if (log.IsDebugEnabled)
            {
                DebugScrollbarState(false);
            }
        }

        /// <summary>
        /// Prevents the ListBox from obstructing the scrollbars.  I was unabled to modify the listbox properties to make it happen.
        /// </summary>
        private void PermissionsControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Turns the list box on only while the pointer is over a visible scrollbar so it can
            // be scrolled; elsewhere it stays off so clicks reach this control's mouse handlers, except
            // while the rename box is open, so that the box's Enter can hand the focus to the list.
            if (IsWithinListBox(new Point(e.X, e.Y)))
            {
                // Listbox.Enabled = false prevents us from using the listbox class, but provides
                // us a way to view tooltips for auto-wrapped items.
                if (ConfigAreaHelper.IsVerticalScrollBarVisible(lbPermissions) && PointerIsInVerticalScrollbarArea(e.X))
                {
                    lbPermissions.Enabled = true;
                    if (log.IsDebugEnabled)
                    {
                        DebugScrollbarState(true);
                    }
                }
                else if (ConfigAreaHelper.IsHorizontalScrollBarVisible(lbPermissions) && PointerIsInHorizontalScrollbarArea(e.Y))
                {
                    lbPermissions.Enabled = true;
                    if (log.IsDebugEnabled)
                    {
                        DebugScrollbarState(true);
                    }
                }
                else if (!tbox.Visible)
                {
                    lbPermissions.Enabled = false; // false - prevents the listbox form obstructing the scrollbars, so we won't be able to drag or use the scroller
                    if (log.IsDebugEnabled)
                    {
                        DebugScrollbarState(false);
                    }
                }
            }
        }

        private bool PointerIsInVerticalScrollbarArea(int x)
        {
            // The scrollbar strip is the list box width minus the system scrollbar width, e.g. 264
            // - 17 = 247 and beyond.
            return (GetXOffset(x) >= lbPermissions.Width - SystemInformation.VerticalScrollBarWidth);
        }

        private bool PointerIsInHorizontalScrollbarArea(int y)
        {
            return (GetYOffset(y) >= lbPermissions.Height - SystemInformation.HorizontalScrollBarHeight);
        }

        private bool SelectionHasValidationErrors(int index)
        {
            if (index == -1)
                return false;
            else
            {
                Permission p = lbPermissions.Items[index] as Permission;
                return (p.ValidationMessage != null && p.ValidationMessage.Length > 0);
            }
        }

        private bool InvalidState()
        {
            CancelEventArgs e = new CancelEventArgs();
            OnPermissionChanging(e);
            return e.Cancel;
        }

        /// <summary>
        /// Display the right menu for the item under the cursor, only used on RIGHT click.
        /// </summary>
        private void contextMenu_Popup(object sender, System.EventArgs e)
        {
            if (this.displayedByRole == null)
                return;
            this.contextMenu.MenuItems.Clear();
            ArrayList menuItems = new ArrayList();
            bool notInInvalidState = !InvalidState();
            // buildSelectedItemPopup is set in MouseDown from the item under the pointer, so this
            // branch runs only for a right click on an item.
            if (buildSelectedItemPopup)
            {
                // Reads SelectedIndex, which MouseDown set to the clicked item before the menu
                // opened.
                Permission p = (Permission)lbPermissions.Items[lbPermissions.SelectedIndex];
                miEnableKeyColour.Enabled = true;
                miEnableKeyColour.Checked = KeyColouring;
                // 1020 - new, copy, separator, paste(+links) delete, rename
                // 1010 - new, copy, separator, paste, {violation search}, delete, rename
                // 1000 - new, copy, separator, {violation search}, delete, rename
                miNew.Enabled = notInInvalidState;
                miCopy.Enabled = notInInvalidState;
                menuItems.Add(miNew);
                menuItems.Add(miSeparator1);
                menuItems.Add(miCopy);

                //check is clipboard is already in used
                if (clipboardPermission == null)
                {
                    this.miPaste.Enabled = false;
                    menuItems.Add(miPaste);
                }
                else if (functionType != clipboardPermission.FunctionType) // if the copied permission is the wrong type, Recursive, Study
                {
                    this.miPaste.Enabled = false;     //just so paste gets disabled as it was stick as enabled from the previous if
                    this.miPasteLink.Enabled = false;

                    //if the collection of permissions already contains the copied one / or it already owns the copied one, give the option for link
                    if (PasteToSameHierarchy(clipboardPermission.OwnedByRole))
                    {
                        menuItems.Add(miPaste);
                    }
                    else
                    {
                        menuItems.Add(miPasteLink);
                    }
                }
                else
                {
                    // if no name change and no collecitons contains copey
                    this.miPaste.Enabled = notInInvalidState;       //Can only paste when it's not in an Invalid state. That is when in Rename mode when there is no keyboard input
                    this.miPasteLink.Enabled = notInInvalidState;

                    //if the collection of permissions already contains the copied one / or it already owns the copied one, give the option for link
                    if (PasteToSameHierarchy(clipboardPermission.OwnedByRole))
                    {
                        menuItems.Add(miPaste);
                    }
                    else
                    {
                        menuItems.Add(miPasteLink);
                    }
                }

                //For security purposes if the permission is owned by itself(ie not inherited) you should be able to delete it
                if (p.Inherited)
                {
                    this.miDelete.Enabled = false;
                    this.miRename.Enabled = false;
                    this.miEmergency.Enabled = false;
                }
                else
                {
                    this.miDelete.Enabled = true;
                    this.miRename.Enabled = true;
                    this.miEmergency.Enabled = true;
                }

                menuItems.Add(miDelete);
                menuItems.Add(miRename);

                // 020 - new, copy, separator, go to shared, {violation search}, delete, {emergency}, separator, rename
                if (p.Inherited)
                {
                    string gotoLabelText = LR.GetString("LR_GOTO");
                    // Makes sure there is one space between the localized "go to" text and the
                    // role name.
                    gotoLabelText = gotoLabelText.EndsWith(" ") ? gotoLabelText : gotoLabelText + " ";
                    this.miGoToRoleName.Text = gotoLabelText + p.OwnedByRoleName;
                    menuItems.Add(miSeparator2);
                    menuItems.Add(miGoToRoleName);
                }
                if (p.IsLinked)
                {
                    // 1020 - new, copy, separator, go to shared, {violation search}, delete, {emergency}, link(s), separator, rename
                    menuItems.Add(miSeparator2);
                    string linkLabelText = LR.GetString("LR_LINK_APPLIES_TO");
                    MenuItem miLink = new MenuItem(linkLabelText);
                    MenuItem linkItem;
                    // Submenu items are created on every popup; each carries its role row in Tag
                    // for miLink_click.
                    foreach (RoleData.RoleRow rRow in p.LinkedRoles)
                    {
                        linkItem = new MenuItem();
                        linkItem.Text = rRow.Name;
                        linkItem.Tag = rRow;
                        linkItem.Click += new EventHandler(miLink_click);
                        miLink.MenuItems.Add(linkItem);
                    }
                    menuItems.Add(miLink);
                    menuItems.Add(miSeparator2);
                }
                // The emergency item is offered only for study permissions.
                if (functionType == FunctionType.Study)
                {
                    menuItems.Add(miSeparator3);
                    menuItems.Add(miEmergency);
                }
                menuItems.Add(miEnableKeyColour);
            }
            else
            {
                //process case for no items selected in listbox
                this.miNew.Enabled = notInInvalidState;
                miEnableKeyColour.Enabled = true;
                miEnableKeyColour.Checked = KeyColouring;
                menuItems.Add(miNew);
                menuItems.Add(miSeparator1);
                // Process the paste options
                if (clipboardPermission == null)
                {
                    this.miPaste.Enabled = false;
                    menuItems.Add(miPaste);
                }
                else if (functionType != clipboardPermission.FunctionType)
                {
                    this.miPaste.Enabled = false;     //just so paste gets disabled as it was stick as enabled from the previous if
                    this.miPasteLink.Enabled = false;

                    //if the collection of permissions already contains the copied one / or it already owns the copied one, give the option for link
                    if (PasteToSameHierarchy(clipboardPermission.OwnedByRole))
                    {
                        menuItems.Add(miPaste);
                    }
                    else
                    {
                        menuItems.Add(miPasteLink);
                    }
                }
                else
                {
                    // if no name change and no collecitons contains copey
                    this.miPaste.Enabled = notInInvalidState;       //Can only paste when it's not in an Invalid state. That is when in Rename mode when there is no keyboard input
                    this.miPasteLink.Enabled = notInInvalidState;

                    //if the collection of permissions already contains the copied one / or it already owns the copied one, give the option for link
                    if (PasteToSameHierarchy(clipboardPermission.OwnedByRole))
                    {
                        menuItems.Add(miPaste);
                    }
                    else
                    {
                        menuItems.Add(miPasteLink);
                    }
                }

                menuItems.Add(miEnableKeyColour);

            }

            //populate the actual context menu with the filtered items
            MenuItem[] menuItemArray = menuItems.ToArray(typeof(MenuItem)) as MenuItem[];
            int i;
            for (i = 0; i < menuItemArray.Length; i++)
            {
                menuItemArray[i].Index = i;
            }
            this.contextMenu.MenuItems.AddRange(menuItemArray);
        }

        /// <summary>
        /// Creates and activates a new permission.
        /// </summary>
        /// <param name="sender">Passed Events</param>
        /// <param name="e">Event Data</param>
        private void miNew_Click(object sender, System.EventArgs e)
        {
            if (this.displayedByRole == null)
                return;
            if (InvalidState())
                return;

            // New permissions are Recursive, owned by the role selected in the navigator, with ID
            // -1 to mark them as not yet stored, and get the role's next colour.
            Permission p = new Permission();
            p.DisplayedByRole = this.displayedByRole;
            p.FunctionType = this.functionType;
            p.Inherited = false;
            p.Name = ConfigAreaHelper.IncrementStringCopy(AccessControlModel.PermissionNames,
                LR.GetString("LR_NEW_PERMISSION"));

            p.PermissionType = PermissionType.Recursive;
            p.DataSrcName = null;
            p.Colour = this.nextColour;
            // Fixed level used for every new permission.
            p.Level = 999;
            p.ID = -1;

            // Assumes the navigator's current row is a role row; otherwise current is null and the
            // next line throws.
            RoleData.RoleRow current = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;
            p.OwnedByRole = current.DataSrcName;
            p.OwnedByRoleName = current.Name;
            p.OwnedByRoleGUID = current.Guid;

            lbPermissions.Items.Add(p);
            //Add the horizontal bar to check if it needs it
            ManageHorizontalScrollbar();
            AccessControlEventArgs e2 = new AccessControlEventArgs();
            e2.Permission = p;
            e2.KeyColouring = this.KeyColouring;
            e2.OriginalPermissionID = -1;
            OnPermissionAdded(e2);
            // Selecting the new item must come before the rename call, which uses
            // lastSelectedIndex.
            lbPermissions.SetSelected(lbPermissions.Items.Count - 1, true);  // the last element is the one we just added.
            //allow modification of name
            miRename_Click(this, new EventArgs());
        }

        /// <summary>
        /// Colours permissions
        /// </summary>
        private void miColourActive_Click(object sender, EventArgs e)
        {
            // The toggle is saved to user preferences so GetColourSetting reads it back on the
            // next load or colour pass.
            KeyColouring = !KeyColouring;
            UserPreferences.Set("zenlaDex-PreferencesImpaxConfigAreaSticky", "EnableKeyColour", KeyColouring.ToString(), false);
            this.SetNavigatorForFunction();

            lbPermissions.Refresh();

            Permission selectedPermission = null;
            if (lbPermissions.SelectedIndex >= 0)
            {
                selectedPermission = (Permission)lbPermissions.Items[lbPermissions.SelectedIndex];
            }

            AccessControlEventArgs aaArgs = new AccessControlEventArgs();
            aaArgs.Permission = selectedPermission;
            aaArgs.KeyColouring = KeyColouring;
            OnPermissionChanged(aaArgs);
        }

        /// <summary>
        /// Makes a copy of the active permission.
        /// </summary>
        private void miCopy_Click(object sender, System.EventArgs e)
        {
            if (lastSelectedIndex == -1)
                return;
            if (InvalidState())
                return;
            // The list item itself is stored, not a copy; the clone is made at paste time.
            clipboardPermission = (Permission)lbPermissions.Items[lastSelectedIndex];

            AccessControlEventArgs e2 = new AccessControlEventArgs();
            e2.Permission = clipboardPermission;
            e2.KeyColouring = this.KeyColouring;
            OnBeforePermissionCopied(e2);
            // Listeners of BeforePermissionCopied fill the operations and study rules lists; they
            // are read back here and replayed on paste.
            clipboardOperations = e2.OperationsList;
            clipboardStudyRules = e2.StudyRulesList;
        }

        private void miPaste_Click(object sender, System.EventArgs e)
        {
            if (this.displayedByRole == null)
                return;
            if (InvalidState())
                return;

            //If Ctrl+C and V copies are pasted while we do not allow it. Means the user can select another tree Node and paste again 
            //Copying a study permission to user permissions yields the wrong results
            if (clipboardPermission == null)
                return;

            // A study permission must never be pasted into navigator permissions or the reverse.
            if (this.functionType != clipboardPermission.FunctionType)//this should not be matching else return
                return;

            // Works on a clone so the copied permission in the source role keeps its owner and
            // flags.
            Permission p = (Permission)clipboardPermission.Clone();
            p.Inherited = false;
            p.DisplayedByRole = this.displayedByRole;
            RoleData.RoleRow current = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;
            p.OwnedByRole = current.DataSrcName;
            p.OwnedByRoleName = current.Name;
            p.OwnedByRoleGUID = current.Guid;

            AccessControlEventArgs e2 = new AccessControlEventArgs();
            e2.Permission = p;
            e2.OriginalPermissionID = clipboardPermission.ID;
            e2.OperationsList = clipboardOperations;
            e2.StudyRulesList = clipboardStudyRules;
            bool modified = false;

            //Determine if we are copying and pasting to the same tree hierarchy, if case we do a 'rename'
            if (PasteToSameHierarchy(clipboardPermission.OwnedByRole))
            {
                string copyOfLabelText = LR.GetString("LR_COPY_OF");

                copyOfLabelText = copyOfLabelText.EndsWith(" ") ? copyOfLabelText : copyOfLabelText + " ";
                // if the copied name already exists give it an incremental name which is equal to or less than 64 uni code which is the cn limit
                p.Name = ConfigAreaHelper.IncrementStringCopy(AccessControlModel.PermissionNames, copyOfLabelText + p.Name);
                // If the prefixed name exceeds the length limit it is cut to 64 characters before
                // a unique suffix is added, again within 64.
                if (ConfigAreaHelper.CheckCNStringState(p.Name) == CNStringState.InvalidLength)
                    p.Name = ConfigAreaHelper.IncrementStringCopy(AccessControlModel.PermissionNames, p.Name.Substring(0, 64), 64);

                p.DataSrcName = null;
                p.GUID = null;
                p.ID = -1;
                OnPermissionAdded(e2);
                modified = true;
            }
                //Determine if we already have a the Permission as a link, if so do nothing
            else if (!lbPermissions.Items.Contains(p))
            {
                // A name already known to the model means the permission exists, so it is linked
                // by editing, not created again.
                if (AccessControlModel.PermissionNames.ContainsKey(p.Name))
                {
                    OnPermissionEdited(e2);//Link to an existing permission
                }
                else
                {
                    OnPermissionAdded(e2);//This is a totally new permission, and must be created
                }

                modified = true;
            }

            if (modified)
            {
                lbPermissions.Items.Add(p);
                //Add the horizontal bar to check if it needs it
                ManageHorizontalScrollbar();
                lbPermissions.SelectedItem = lbPermissions.Items[lbPermissions.Items.Count - 1];
            }
            //paste only once :)
            clipboardPermission = null;
            clipboardOperations = null;
            clipboardStudyRules = null;
        }

        /// <summary>
        /// Checks if a copy and past is in the same hiearchy as the current tree selection.
        /// Mainly because if it is, we need to do a rename
        /// e.g. Just Moved or copying a role to and from the Shared Tree and the User Tree directory 
        /// </summary>
        /// <param name="copyFromRoleDN"></param>
        /// <returns></returns>
        private bool PasteToSameHierarchy(string copyFromRoleDN)
        {
            // True when the source role is the current role, one of its ancestors, or any
            // descendant.
            RoleData.RoleRow roleRow = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;
            RoleData data = (RoleData)UserConfigController.Navigator.UserRoleData;

            // Determine if we are copying from a parent
            RoleData.RoleRow current = roleRow;
            while (current != null)
            {
                if (current.DataSrcName == copyFromRoleDN)
                    return true;
                if (!current.IsParentIDNull())
                    current = data.Role.FindByID(current.ParentID);
                else
                    current = null;
            }

            // Determine if we are copying from a child.
            RoleData.RoleRow[] children = (RoleData.RoleRow[])data.Role.Select("ParentID = " + roleRow.ID);
            foreach (RoleData.RoleRow child in children)
            {
                if (ChildIsInHierarchy(copyFromRoleDN, child))
                    return true;
            }
            return false;
        }

        private bool ChildIsInHierarchy(string copyFromRoleDN, RoleData.RoleRow row)
        {
            if (row.DataSrcName == copyFromRoleDN)
                return true;
            RoleData data = UserConfigController.Navigator.UserRoleData;
            RoleData.RoleRow[] children = (RoleData.RoleRow[])data.Role.Select("ParentID = " + row.ID);
            foreach (RoleData.RoleRow child in children)
            {
                if (ChildIsInHierarchy(copyFromRoleDN, child))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Deletes the selected permission.
        /// </summary>
        private void miDelete_Click(object sender, System.EventArgs e)
        {

            // Assumes lastSelectedIndex is a valid index; with -1 or a stale index the indexer
            // throws.
            Permission p = (Permission)lbPermissions.Items[lastSelectedIndex];
            lbPermissions.Items.Remove(p);
            ManageHorizontalScrollbar();//Readjust the scroll bar levels to adjust to the new size
            AccessControlEventArgs e2 = new AccessControlEventArgs();
            e2.Permission = p;
            OnPermissionDeleted(e2);
            // Keeps the selection at the same position after removal, e.g. deleting index 2 of 5
            // selects the item that moved into index 2; deleting the last item selects the new
            // last one, and an empty list resets the index to -1.
            if (lbPermissions.Items.Count > lastSelectedIndex)
                lbPermissions.SetSelected(lastSelectedIndex, true);
            else if (lbPermissions.Items.Count > 0)
                lbPermissions.SetSelected(lbPermissions.Items.Count - 1, true);
            else
                lastSelectedIndex = -1;

            // invalidate potential ctrl+v on textbox when Permission.Name doesnt match Copied Permission name
            clipboardPermission = null;
            clipboardOperations = null;
            clipboardStudyRules = null;
        }

        /// <summary>
        /// Makes permission name editable.
        /// </summary>
        private void miRename_Click(object sender, System.EventArgs e)
        {
            if (lastSelectedIndex == -1)
                return;
            Permission p = (Permission)lbPermissions.Items[lastSelectedIndex];
            // Inherited permissions are not editable.
            if (p.Inherited)
                return;
            ShowTextBox();
        }

        /// <summary>
        /// Toggles the emergency and normal setting for active permission.
        /// </summary>
        private void miEmergency_Click(object sender, System.EventArgs e)
        {
            // Toggles between Emergency and Recursive only; any other type becomes Emergency.
            Permission p = (Permission)lbPermissions.Items[lastSelectedIndex];
            p.PermissionType = (p.PermissionType == PermissionType.Emergency) ? PermissionType.Recursive : PermissionType.Emergency;
            AccessControlEventArgs e2 = new AccessControlEventArgs();
            e2.Permission = p;
            OnPermissionEdited(e2);
            this.lbPermissions.Refresh();
        }

        ///<summary>
        /// Changes to the owner of the active permission
        ///</summary>
        private void miGoToRoleName_Click(object sender, System.EventArgs e)
        {
            // Jumps to the role that owns the selected permission, which the menu offers only for
            // inherited items.
            Permission p = (Permission)lbPermissions.Items[lastSelectedIndex];
            AccessControlEventArgs e2 = new AccessControlEventArgs();
            e2.RoleDN = p.OwnedByRole;
            OnChangeRole(e2);
        }

        ///<summary>
        /// Changes to the owner of the active link
        ///</summary>
        private void miLink_click(object sender, EventArgs e)
        {
            MenuItem linkItem = sender as MenuItem;
            if (linkItem != null)
            {
                RoleData.RoleRow roleRow = linkItem.Tag as RoleData.RoleRow;
                if (roleRow != null)
                {
                    AccessControlEventArgs e2 = new AccessControlEventArgs();
                    e2.RoleDN = roleRow.DataSrcName;
                    OnChangeRole(e2);
                }
            }
        }


        #endregion //of EventHandlers

        #region Properties

        /// <summary>
        /// Gets or sets the functionType (used for permission display purpous)
        /// </summary>
        public FunctionType FunctionType
        {
            get
            {
                return functionType;
            }
            set
            {
                this.functionType = value;
            }
        }



        /// <summary>
        /// Gets the number of items in permissions list box
        /// </summary>
        public int Count
        {
            get
            {
                return lbPermissions == null ? 0 : lbPermissions.Items.Count;
            }
        }

        /// <summary>
        /// Gets the wrapped control(s)
        /// </summary>
        public Control PermissionsListBox
        {
            get
            {
                return lbPermissions;
            }
        }

        #endregion //of Properites

        #region Internal Event Handlers

        /// <summary>
        ///  Internal keypress handle used by tbox to modify Name
        /// </summary>
        private void tbox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // User <Enter> key - change the permission name, move to listbox
            if (e.KeyChar == (System.Char)(13))
            {
                // Enter moves focus away so LostFocus saves the name through HideTextBox.
                lbPermissions.Focus();
                return;
            }

            // User <Esc> key - revert to previous text
            if (e.KeyChar == (System.Char)(27))
            {
                // Esc puts back the name and hides the box without validating or saving it.
                Permission p = lbPermissions.Items[lastSelectedIndex] as Permission;
                tbox.Text = p.Name;
                tbox.Hide();
                lbPermissions.Focus();
            }
        }

        /// <summary>
        /// Internal lose focus handle used by tbox to modify Name
        /// </summary>
        private void tbox_LostFocus(object sender, System.EventArgs e)
        {
            HideTextBox();
        }

        /// <summary>
        /// Internal indexchange handle used by lbPermissions display selected permission properties.
        ///  Also solely responsible for notifying parent widgets of selection changes.
        /// </summary>
        private void lbPermissions_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Acts only when the selection really moved; LoadData resets indexForIndexChanged to
            // -1 so the first selection after a reload always notifies listeners, and MouseDown
            // compares against it to find the item that caused a validation error.
            if (this.indexForIndexChanged != this.lbPermissions.SelectedIndex)
            {
                if (lbPermissions.SelectedIndex != -1)
                {
                    Permission p = (Permission)lbPermissions.Items[lbPermissions.SelectedIndex];
                    AccessControlEventArgs aaArgs = new AccessControlEventArgs();
                    aaArgs.Permission = p;
                    aaArgs.KeyColouring = this.KeyColouring;
                    this.SetNavigatorForFunction();
                    OnPermissionChanged(aaArgs);
                    OnControlValidated(ValidationHelper.FillEventArgs(lbPermissions, p.ValidationMessage));   //set validation conditions
                }
                else
                {
                    OnPermissionChanged(new AccessControlEventArgs());
                }
                // Recorded after listeners run, so a selection change raised while they handle
                // this one is compared against the old index and is not swallowed.
                this.indexForIndexChanged = this.lbPermissions.SelectedIndex;
            }
        }

        private void PermissionsControl_Layout(object sender, LayoutEventArgs e)
        {
            RedrawView();
        }

        private void PermissionsControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            ManageHorizontalScrollbar();
        }

        private void btnShowMerged_Click(object sender, System.EventArgs e)
        {
            AccessControlEventArgs e2 = new AccessControlEventArgs();
            OnOperationsReportRequested(e2);
        }

        #endregion //of Internal Event Handlers

        #region Event-Raising

        protected void OnPermissionChanging(CancelEventArgs e)
        {
            if (PermissionChanging != null)
                PermissionChanging(this, e);
        }

        protected void OnPermissionChanged(AccessControlEventArgs e)
        {
            if (this.PermissionChanged != null)
                this.PermissionChanged(this, e);
        }

        protected void OnPermissionAdded(AccessControlEventArgs e)
        {
            if (this.PermissionAdded != null)
                this.PermissionAdded(this, e);
        }

        protected void OnPermissionEdited(AccessControlEventArgs e)
        {
            if (this.PermissionEdited != null)
                this.PermissionEdited(this, e);
        }

        protected void OnPermissionDeleted(AccessControlEventArgs e)
        {
            if (this.PermissionDeleted != null)
                this.PermissionDeleted(this, e);
        }

        protected void OnChangeRole(AccessControlEventArgs e)
        {
            if (this.ChangeRole != null)
                this.ChangeRole(this, e);
        }

        protected void OnBeforePermissionCopied(AccessControlEventArgs e)
        {
            if (this.BeforePermissionCopied != null)
                this.BeforePermissionCopied(this, e);
        }

        protected void OnControlValidated(ValidationEventArgs e)
        {
            if (this.ControlValidated != null)
                this.ControlValidated(this, e);
        }

        protected void OnOperationsReportRequested(AccessControlEventArgs e)
        {
            if (this.OperationsReportRequested != null)
                this.OperationsReportRequested(this, e);
        }

        #endregion //of Event-Raising

    }
}
