/*
 * Shows the study access rules of one permission in an owner-drawn list box and lets the user add,
 * edit, copy, paste, delete and rename them through a context menu, keyboard shortcuts and an
 * inline rename box. LoadData fills the list from an AccessControlModel and restores the sticky
 * selection, and every later selection change writes that selection back. The list box is kept
 * disabled except while the pointer is over one of its scrollbars or the rename box is open, so
 * clicks reach this control, which converts them into list coordinates with GetOffset. No change
 * is stored here; each is reported through StudyRuleAdded, StudyRuleEdited or StudyRuleDeleted,
 * and StudyRuleChanging lets the owner veto actions while another field is invalid. A static
 * clipboard rule is shared by all instances and is cleared after an edit, paste, delete or rename.
 */
#region Using declarations

using System;
using System.Text;
using System.ComponentModel;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.User.Data;

using log4net;

#endregion

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Inherits its ShutDown lifecycle from BaseComponentView; the override below detaches every
	/// handler before it disposes the child controls.
	/// </summary>
	public class StudyRulesControl : BaseComponentView
	{
		#region Constants

		/// <summary>
		/// Padding added both above and below the measured text height; for example, if "Aq"
		/// measures 13 px, the item height is 13 + 2 * 2 = 17 px.
		/// </summary>
		const int FONT_HEIGHT_OFFSET = 2;
		/// <summary>
		/// Fixed list box height that RedrawView always applies; the control's own height then
		/// follows from it.
		/// </summary>
		const int MIN_LISTBOX_HEIGHT = 260;

		#endregion

		#region Private Members

		private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Static, so a rule copied in one instance can be pasted in another that shows a different
		/// permission. It holds a reference to the listed rule; the clone is only made when the
		/// rule is pasted.
		/// </summary>
		private static StudyRule clipboardStudyRule = null;
		/// <summary>
		/// RedrawView does nothing while this is false. It becomes true only at the end of the
		/// constructor, once every child exists, and false again at the start of ShutDown, so
		/// layout passes outside that window never touch missing controls.
		/// </summary>
		private bool initialized = false;
		private System.Windows.Forms.Label lblHeading;
        private System.Windows.Forms.Label lblHint;
		private System.Windows.Forms.ListBox lbStudyRules;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.MenuItem miEdit;
		private System.Windows.Forms.MenuItem miCopy;
		private System.Windows.Forms.MenuItem miPaste;
		private System.Windows.Forms.MenuItem miPasteLink;
		private System.Windows.Forms.MenuItem miDelete;
		private System.Windows.Forms.MenuItem miRename;
		private System.Windows.Forms.MenuItem miSeparator1;
		/// <summary>
		/// Inline rename box. It is a child of the list box, so item rectangles can be used
		/// directly as its coordinates.
		/// </summary>
		private System.Windows.Forms.TextBox tbox;
		/// <summary>
		/// Inherited rules are drawn with the "disabled" pair of icons and the permission's own
		/// rules with the "enabled" pair.
		/// </summary>
		private System.Drawing.Image disabledVipListItemImage;
		private System.Drawing.Image enabledVipListItemImage;
		private System.Drawing.Image disabledUnverifiedListItemImage;
		private System.Drawing.Image enabledUnverifiedListItemImage;
		private CustomToolTip toolTip;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// -1 when the model has no current permission, and the context menu then stays empty.
		/// Paste compares this value with the clipboard rule's id to decide between a renamed copy
		/// and a link.
		/// </summary>
		private int displayedByPermissionID = -1;
        /// <summary>
        /// Part of the sticky-selection key. After LoadData it holds "" rather than null when there
        /// is no current permission.
        /// </summary>
        private string displayedByPermissionGUID = null;
		/// <summary>
		/// When true, New, Edit, Paste and Rename return at once and the context menu disables
		/// them.
		/// </summary>
		private bool inheritedPermissionSelected = false;
		/// <summary>
		/// Set by MouseDown from whether an item lies under the pointer; contextMenu_Popup uses it
		/// to choose between the item menu and the empty-area menu.
		/// </summary>
		private bool buildSelectedItemPopup = false;
		/// <summary>
		/// Rules whose last rename failed validation. Lookups go through ArrayList.Contains and
		/// Remove, so whether an entry matches depends on how StudyRule defines Equals.
		/// </summary>
		private ArrayList rulesWithErrors = new ArrayList();
		/// <summary>
		/// Last state recorded by DebugScrollbarState.
		/// </summary>
		private bool scrollbarsEnabled = false;
		
		# endregion

		#region Constructors

		public StudyRulesControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
			// The balloon text is set per mouse move by ShowToolTip and shows the description of
			// the rule under the pointer.
			toolTip = new CustomToolTip(ToolTipType.Normal);
			toolTip.EnableTracking = true;
			toolTip.MaximumWidth = 300;
			toolTip.Initial = 1000;
			toolTip.AutoPop = 32;

			// Load the images for displaying in the list box
			this.disabledVipListItemImage = ImpaxGraphics.GetBitmap("GIF_lock_gray3_153.gif");
			this.enabledVipListItemImage = ImpaxGraphics.GetBitmap("GIF_lock_gray4_204.gif");
			this.disabledUnverifiedListItemImage = ImpaxGraphics.GetBitmap("GIF_wrench_gray3_153.gif");
			this.enabledUnverifiedListItemImage = ImpaxGraphics.GetBitmap("GIF_wrench_gray4_204.gif");


			// Colors
			this.BackColor = GuiColors.ConfigAreaBackground;
			this.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			this.lbStudyRules.BackColor = GuiColors.ConfigAreaListBoxBackColor;
			this.lbStudyRules.Name = "lbStudyRules";
			using (Graphics g = this.CreateGraphics())
			{
				// Every row has the same height because the list is OwnerDrawFixed.
				// Convert.ToInt32 rounds the measured float height.
				this.lbStudyRules.ItemHeight = Convert.ToInt32(g.MeasureString("Aq", this.Font).Height) + (FONT_HEIGHT_OFFSET * 2);
			}
			// Disable the listbox by default, so mouse input
			// is handled by this control
			this.lbStudyRules.Enabled = false;

			// Strings
			this.lblHeading.Text = LR.GetString("LR_WITH_ACCESS_TO_STUDIES");
			this.lblHeading.AutoSize = true;
			lblHint.Text = LR.GetString("LR_MODIFY_ACCESS_HINT");
		
			// Context Menu
			this.miNew = new MenuItem(LR.GetString("LR_NEW"), new EventHandler(miNew_Click), Shortcut.CtrlN);
			this.miEdit = new MenuItem(LR.GetString("LR_EDIT"), new EventHandler(miEdit_Click));
			this.miCopy = new MenuItem(LR.GetString("LR_COPY"), new EventHandler(miCopy_Click), Shortcut.CtrlC);
			this.miPaste = new MenuItem(LR.GetString("LR_PASTE"), new EventHandler(miPaste_Click), Shortcut.CtrlV);
			// Shares miPaste_Click and Ctrl+V with miPaste. The handler itself decides between a
			// copy and a link by comparing permission ids, and contextMenu_Popup adds only one of
			// the two items.
			this.miPasteLink = new MenuItem(LR.GetString("LR_PASTE_LINK"), new EventHandler(miPaste_Click), Shortcut.CtrlV);
			this.miDelete = new MenuItem(LR.GetString("LR_DELETE"), new EventHandler(miDelete_Click));
			this.miRename = new MenuItem(LR.GetString("LR_RENAME"), new EventHandler(miRename_Click), Shortcut.F2);	
			// A MenuItem whose text is "-" is drawn as a separator line.
			miSeparator1 = new MenuItem("-");

			// Rename TextBox
			this.tbox = new TextBox();
			this.tbox.KeyPress += new KeyPressEventHandler(tbox_KeyPress);
			this.tbox.LostFocus += new EventHandler(tbox_LostFocus);
			this.tbox.BackColor = GuiColors.ConfigAreaListBoxSelectedItemBackColor;
			this.tbox.ForeColor = GuiColors.ConfigAreaListBoxForeColorNormal;
			this.tbox.BorderStyle = BorderStyle.None;
			this.tbox.Visible = false;
			// Because the box is hosted in the list box, it is hidden or shown together with the
			// list, and ShowTextBox must enable the list before the box can take focus.
			this.lbStudyRules.Controls.Add(this.tbox);


			// Set only after every child exists, so the Layout handler attached next can run
			// RedrawView safely.
			this.initialized = true;

			this.Layout += new System.Windows.Forms.LayoutEventHandler(StudyRulesControl_Layout);
		}
		
		#endregion

		/// <summary>
		/// Returns true as soon as any listed rule carries a non-empty ValidationMessage; an empty
		/// list gives false.
		/// </summary>
		public bool HasValidationErrors()
		{
			if (lbStudyRules.Items.Count > 0)
			{
				foreach (StudyRule rule in lbStudyRules.Items)
				{
					if (rule.ValidationMessage != null && rule.ValidationMessage.Length != 0)
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns a new ArrayList holding the same rule objects in display order. Changing the
		/// returned list leaves the list box alone, but the rules themselves are shared.
		/// </summary>
		public ArrayList GetStudyRules()
		{
			ArrayList studyRules = new ArrayList();

			foreach (StudyRule rule in this.lbStudyRules.Items)
			{
				studyRules.Add(rule);
			}

			return studyRules;
		}

		public Control StudyRulesListBox
		{
			get { return lbStudyRules; }
		}

		#region Load Data Method

		/// <summary>
		/// The order matters. The ids are set before ApplyStickySettings reads them,
		/// lastSelectedIndex is reset before the rows are added because DrawItem updates it, and
		/// the selection comes last. Selecting raises SelectedIndexChanged, which runs
		/// SaveStickySettings.
		/// </summary>
		public void LoadData(AccessControlModel model)
		{
			displayedByPermissionID = model.CurrentStudyPermission != null ? model.CurrentStudyPermission.ID : -1;
			displayedByPermissionGUID = model.CurrentStudyPermission != null ? model.CurrentStudyPermission.GUID : "";
			inheritedPermissionSelected = model.InheritedPermissionSelected;
			lbStudyRules.Items.Clear();
			lastSelectedIndex = -1;

			// CurrentStudyAccessRules must be non-null here, because ToArray is called on it
			// directly.
			this.lbStudyRules.Items.AddRange(model.CurrentStudyAccessRules.ToArray());
			this.Refresh();

			// A null message reports the list as valid, which clears any error shown for the
			// previously loaded rules.
			OnControlValidated(ValidationHelper.FillEventArgs(this.lbStudyRules, null));

			ApplyStickySettings();
		}

		/// Helper that selects the rule whose GUID was saved as sticky value
		private void ApplyStickySettings()
		{
			// check that we have items in the list
			if (lbStudyRules.Items.Count > 0)
			{
				// The navigator's row is null when it is not a RoleRow, and the sticky lookup is
				// then skipped.
				RoleData.RoleRow role = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;

				bool ruleSelected = false;
				if ( null != role )
				{
					// The sticky value is keyed by sticky type, role GUID and
					// displaying-permission GUID, so each role and permission pair remembers its
					// own selected rule.
					string ruleGuid = AccessControlController.Sticky.GetStudyRule(ACStickyType.Study, role.Guid, displayedByPermissionGUID);
					if ( null!=ruleGuid )
					{
						for (int i=0; i<lbStudyRules.Items.Count; i++)
						{
							StudyRule rule = lbStudyRules.Items[i] as StudyRule;
							if ( rule.GUID == ruleGuid )
							{
								// SetSelected raises SelectedIndexChanged, which writes the same
								// GUID back through SaveStickySettings.
								lbStudyRules.SetSelected(i, true);
								ruleSelected = true;
							break;
							}
						}
					}
				}

				// select first item if nothing to select preserved from sticky
				if (!ruleSelected)
				{
					// Used when no role is current, when no sticky GUID exists, or when the stored
					// GUID matches none of the listed rules.
					lbStudyRules.SetSelected(0, true);
				}
			}
		}

		/// Helper that initializes sticky guid from current selection
		private void SaveStickySettings()
		{
			// check that we have items in the list
			if (lbStudyRules.Items.Count == 0 || lbStudyRules.SelectedIndex == -1)
			{
				// Nothing is stored while the list is empty or has no selection, so the previous
				// sticky value survives.
				return;
			}

			// get item from current selected index
			StudyRule rule = lbStudyRules.Items[lbStudyRules.SelectedIndex] as StudyRule;

			RoleData.RoleRow role = UserConfigController.Navigator.CurrentDataRow as RoleData.RoleRow;

			if ( null!=role)
			{
				// Stores under the same three-part key that ApplyStickySettings reads.
				AccessControlController.Sticky.SetStudyRule(ACStickyType.Study, role.Guid, displayedByPermissionGUID, rule.GUID);
			}

		}
		#endregion

		#region ShutDown Related Methods

		/// <summary>
		/// Nulling the tooltip after disposing it makes ShutDown's null check skip it.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}

				if (this.toolTip != null)
				{
					this.toolTip.Dispose();
					this.toolTip = null;
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Clears initialized first so layout passes during teardown skip RedrawView. It then
		/// removes all handlers before disposing any control, and finally nulls the fields. Any
		/// exception goes to HandleShutDownException and stops the remaining steps, base.ShutDown
		/// included.
		/// </summary>
		public override void ShutDown()
		{
			try
			{
				this.initialized = false;

				// Removing a newly created delegate works because delegates compare equal by
				// target and method.
				this.Paint -= new System.Windows.Forms.PaintEventHandler(StudyRulesControl_Paint);
				this.MouseDown -= new System.Windows.Forms.MouseEventHandler(StudyRulesControl_MouseDown);
				this.MouseMove -= new MouseEventHandler(StudyRulesControl_MouseMove);
				this.DoubleClick -= new EventHandler(StudyRulesControl_DoubleClick);
				this.MouseUp -= new MouseEventHandler(StudyRulesControl_MouseUp);
                this.Layout -= new System.Windows.Forms.LayoutEventHandler(StudyRulesControl_Layout);

				if (this.tbox != null)
				{
					this.tbox.KeyPress -= new KeyPressEventHandler(tbox_KeyPress);
					this.tbox.LostFocus -= new EventHandler(tbox_LostFocus);
				}

				if (this.lbStudyRules != null)
				{
					this.lbStudyRules.DrawItem -= new DrawItemEventHandler(lbStudyRules_DrawItem);
					this.lbStudyRules.SelectedIndexChanged -= new EventHandler(lbStudyRules_SelectedIndexChanged);
					this.lbStudyRules.MouseMove -= new MouseEventHandler(lbStudyRules_MouseMove);
				}

				if (this.contextMenu != null)
				{
					this.contextMenu.Popup -= new EventHandler(contextMenu_Popup);
				}

				if (this.miNew != null)
				{
					this.miNew.Click -= new EventHandler(miNew_Click);
				}
				if (this.miEdit != null)
				{
					this.miEdit.Click -= new EventHandler(miEdit_Click);
				}
				if (this.miCopy != null)
				{
					this.miCopy.Click -= new EventHandler(miCopy_Click);
				}
				if (this.miPaste != null)
				{
					this.miPaste.Click -= new EventHandler(miPaste_Click);
				}
				if (this.miPasteLink != null)
				{
					this.miPasteLink.Click -= new EventHandler(miPaste_Click);
				}
				if (this.miDelete != null)
				{
					this.miDelete.Click -= new EventHandler(miDelete_Click);
				}
				if (this.miRename != null)
				{
					this.miRename.Click -= new EventHandler(miRename_Click);
				}

				if (this.lbStudyRules != null)
				{
					this.lbStudyRules.Dispose();
				}
				if (this.miNew != null)
				{
					this.miNew.Dispose();
				}
				if (this.miEdit != null)
				{
					this.miEdit.Dispose();
				}
				if (this.miCopy != null)
				{
					this.miCopy.Dispose();
				}
				if (this.miPaste != null)
				{
					this.miPaste.Dispose();
				}
				if (this.miPasteLink != null)
				{
					this.miPasteLink.Dispose();
				}
				if (this.miDelete != null)
				{
					this.miDelete.Dispose();
				}
				if (this.miRename != null)
				{
					this.miRename.Dispose();
				}
				if (this.miSeparator1 != null)
				{
					this.miSeparator1.Dispose();
				}
				if (this.contextMenu != null)
				{
					this.contextMenu.Dispose();
				}
				if (this.tbox != null)
				{
					this.tbox.Dispose();
				}
				if (this.disabledVipListItemImage != null)
				{
					this.disabledVipListItemImage.Dispose();
				}
				if (this.enabledVipListItemImage != null)
				{
					this.enabledVipListItemImage.Dispose();
				}
				if (this.disabledUnverifiedListItemImage != null)
				{
					this.disabledUnverifiedListItemImage.Dispose();
				}
				if (this.enabledUnverifiedListItemImage != null)
				{
					this.enabledUnverifiedListItemImage.Dispose();
				}
				if (this.toolTip != null)
				{
					this.toolTip.Dispose();
				}
				this.lbStudyRules = null;
				this.rulesWithErrors = null;
				this.miNew = null;
				this.miEdit = null;
				this.miCopy = null;
				this.miPaste = null;
				this.miPasteLink = null;
				this.miDelete = null;
				this.miRename = null;
				this.miSeparator1 = null;
				this.contextMenu = null;
				this.tbox = null;
				this.disabledVipListItemImage = null;
				this.enabledVipListItemImage = null;
				this.disabledUnverifiedListItemImage = null;
				this.enabledUnverifiedListItemImage = null;
				this.toolTip = null;

				// Called last, after this control's own children are released.
				base.ShutDown();
			}
			catch (Exception eq) 
			{
				ConfigAreaHelper.HandleShutDownException(eq);			
			}
		}

		#endregion
		
		#region Designer Generated Methods
		
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lbStudyRules = new System.Windows.Forms.ListBox();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.lblHeading = new System.Windows.Forms.Label();
			this.lblHint = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lbStudyRules
			// 
			this.lbStudyRules.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbStudyRules.HorizontalScrollbar = true;	
			this.lbStudyRules.Location = new System.Drawing.Point(8, 64);			
			this.lbStudyRules.Name = "lbStudyRules";
			this.lbStudyRules.Size = new System.Drawing.Size(264, 259);
			this.lbStudyRules.TabIndex = 0;
			this.lbStudyRules.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbStudyRules_DrawItem);
			this.lbStudyRules.SelectedIndexChanged += new System.EventHandler(this.lbStudyRules_SelectedIndexChanged);
			this.lbStudyRules.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbStudyRules_MouseMove);
			// 
			// contextMenu
			//
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			// 
			// lblHeading
			// 
			this.lblHeading.Location = new System.Drawing.Point(8, 16);
			this.lblHeading.Name = "lblHeading";
			this.lblHeading.Size = new System.Drawing.Size(264, 40);
			this.lblHeading.TabIndex = 1;
			this.lblHeading.Text = "lblHeading";
			// 
			// lblHint
			// 
			this.lblHint.Location = new System.Drawing.Point(8, 352);
			this.lblHint.Name = "lblHint";
			this.lblHint.Size = new System.Drawing.Size(264, 40);
			this.lblHint.TabIndex = 2;
			this.lblHint.Text = "lblHint";
			// 
			// StudyRulesControl
			// 
			this.Controls.Add(this.lblHint);
			this.Controls.Add(this.lblHeading);
			this.Controls.Add(this.lbStudyRules);
			this.Name = "StudyRulesControl";
			this.Size = new System.Drawing.Size(288, 400);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.StudyRulesControl_Paint);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.StudyRulesControl_MouseDown);
			this.DoubleClick += new EventHandler(StudyRulesControl_DoubleClick);
			this.MouseUp += new MouseEventHandler(StudyRulesControl_MouseUp);
			this.MouseMove += new MouseEventHandler(StudyRulesControl_MouseMove);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// While the rename box is visible, keys pass to the base class so that Ctrl+C, Ctrl+V and
		/// F2 act on the text. Otherwise the four shortcuts call the menu handlers directly and
		/// return true, which stops further processing. Ctrl+V always goes to miPaste_Click, and
		/// that handler chooses between a copy and a link.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (this.tbox.Visible)
			{
				return base.ProcessDialogKey (keyData);
			}

			switch(keyData)
			{
				case Keys.Control | Keys.N:
					miNew_Click(this, EventArgs.Empty);
					return true;
				case Keys.Control | Keys.C:
					miCopy_Click(this, EventArgs.Empty);
					return true;
				case Keys.Control | Keys.V:
					miPaste_Click(this, EventArgs.Empty);
					return true;
				case Keys.F2:
					miRename_Click(this, EventArgs.Empty);
					return true;
			}
			return base.ProcessDialogKey (keyData);
		}

		#region Display handling methods

		/// <summary>
		/// Stacks heading, list and hint vertically with a 10 px left margin and 20 px gaps. The
		/// list fills the client width minus both margins: a client width of 288 gives a 268 px
		/// list. With a heading 30 px tall, the list top is 10 + 30 + 20 = 60.
		/// </summary>
		private void RedrawView()
		{
			if(!this.initialized) return;

			this.SuspendLayout();

			this.lblHeading.Location = new System.Drawing.Point(10, 10);

			this.lbStudyRules.Location = new Point(10, lblHeading.Bottom + 20);
			this.lbStudyRules.Size = new Size(this.ClientSize.Width - (lbStudyRules.Left * 2), MIN_LISTBOX_HEIGHT);

			this.lblHint.Location = new Point (10, lbStudyRules.Bottom + 20);
			// The hint keeps only the left margin, so it is 10 px wider than the list.
			this.lblHint.Size = new Size(this.ClientSize.Width - lblHint.Left, ConfigAreaHelper.ControlHeight(lblHint));

			// The control's height shrinks or grows to end exactly at the hint's bottom edge.
			this.Height = this.lblHint.Bottom;

			this.ResumeLayout();
		}
		#endregion

		#region List Box Drawing

		/// <summary>
		/// Turns the horizontal scrollbar on, with an extent equal to the widest overflowing row,
		/// or off when every row fits. Example: a 264 px list with a widest row of 310 px gives an
		/// extent of 310.
		/// </summary>
		private void ManageHorizontalScrollbar()
		{
			int longestWidth = -1;

			// if no items are wider than our current width, unshow horizontal scrollbar
			if (-1 == (longestWidth = GetLongestItemWidthExceedingControlWidth()))
			{
				// reset to show no horizontal scrollbar
				this.lbStudyRules.HorizontalScrollbar = false;
			}
			else if (longestWidth > -1)
			{
				// we probably want horizScroll.
				this.lbStudyRules.HorizontalScrollbar = true;
				this.lbStudyRules.HorizontalExtent = longestWidth;
			}
		}

		/// <summary>
		/// Measures each row's text with a layout width of 1000 and returns the largest width that
		/// exceeds the list box width, or -1 when none does. Only the text is measured, not the
		/// icons drawn after it.
		/// </summary>
		private int GetLongestItemWidthExceedingControlWidth()
		{
			int longestWidth = -1;
			using (Graphics g = this.lbStudyRules.CreateGraphics())
			{
				foreach (StudyRule srf in this.lbStudyRules.Items)
				{
					int width = (int)g.MeasureString(srf.ToString(), lbStudyRules.Font, 1000).Width;
					if (width > lbStudyRules.Width && longestWidth < width)
					{
						longestWidth = width;
					}
				}
			}
			return longestWidth;
		}

		#endregion

		#region Methods For Working With Rename TextBox

		/// <summary>
		/// Places the box over the selected row's rectangle, inset 1 px on the left, and fills it
		/// with the row text. The list box is enabled first because a child of a disabled control
		/// can't take focus.
		/// </summary>
		private void ShowTextBox()
		{
			// Nothing is opened unless DrawItem has recorded a row.
			if (this.lastSelectedIndex == -1) return;

			// Get the rectangle of the current listbox selection to give
			// us the coords to display the popup textbox
			Rectangle r = lbStudyRules.GetItemRectangle(lastSelectedIndex);
			this.lbStudyRules.Enabled = true;
			this.tbox.Location = new Point(r.X + 1, r.Y);
			this.tbox.Size = new Size(r.Width - 1, r.Height);
			this.tbox.Text = (this.lbStudyRules.Items[lastSelectedIndex]).ToString();
			this.tbox.SelectAll();
			this.tbox.Show();
			this.tbox.Focus();
		}

		/// <summary>
		/// Commits a rename when the box loses focus or on a right-click. It needs
		/// lastSelectedIndex to point at a row. The trimmed text is validated against
		/// StudyRuleNames, with LastValidName as the old name. The new name is applied even when
		/// invalid. A valid name raises StudyRuleEdited and becomes the new LastValidName, while an
		/// invalid one lands in rulesWithErrors. After that it reports validation, hides the box,
		/// disables the list again and clears the clipboard.
		/// </summary>
		private void HideTextBox()
		{

			StudyRule srf = this.lbStudyRules.Items[lastSelectedIndex] as StudyRule;

			// save the current iteration of the name for the next validation
			if (srf.LastValidName == null) 
			{
				// Seeded on the first rename, so the rule's current name counts as the known-good
				// name during validation.
				srf.LastValidName = srf.Name;
			}

			// validate the name on the way out
			string tboxName = tbox.Text.Trim();
			string validationMessage = ValidationHelper.ValidateRename(tboxName, srf.LastValidName, AccessControlModel.StudyRuleNames);

			bool newErrorWithExistingItem = false;
			// Probe carrying the old name and the new message, used only to find and remove an
			// earlier error entry; a match sets NewErrorWithExistingItem.
			StudyRule srfTemp = new StudyRule();
			srfTemp.Name = srf.Name;
			srfTemp.ValidationMessage = validationMessage;
			if (this.rulesWithErrors.Contains(srfTemp))
			{
				newErrorWithExistingItem = true;
				this.rulesWithErrors.Remove(srfTemp);
			}

			// update the item
			srf.Name = tboxName;
			srf.ValidationMessage = validationMessage;

			// if there is no new error, call event AfterControlsEdit
			// Otherwise, call event ControlValidated
			if (validationMessage == null)
			{
				AccessControlEventArgs e = new AccessControlEventArgs();
				e.StudyRule = srf;
				// Read before LastValidName is overwritten below. For a rename of "A" to "B", the
				// event carries "A" while LastValidName becomes "B".
				e.OriginalStudyRuleName = srf.LastValidName;

				// we do this so we only do the comparison once, and so
				// we can save various states and other stuff if necessary

				srf.LastValidName = tboxName;
				this.OnStudyRuleEdited(e);
			}
			else
			{
				this.rulesWithErrors.Add(srf);
			}

			ValidationEventArgs validationArgs = ValidationHelper.FillEventArgs(
				this.lbStudyRules, validationMessage); 
			validationArgs.NewErrorWithExistingItem = newErrorWithExistingItem;
			this.OnControlValidated(validationArgs);

			this.tbox.Hide();
			this.lbStudyRules.Enabled = false;
			this.ManageHorizontalScrollbar();
			
			clipboardStudyRule = null;
		}
		#endregion

		#region Helper Private Methods

		/// <summary>
		/// Converts this control's client coordinates into list box coordinates by subtracting the
		/// list's Location. With the list at (10, 60), the point (30, 80) becomes (20, 20).
		/// </summary>
		private System.Drawing.Point GetOffset(int x, int y)
		{
			return new System.Drawing.Point(GetXOffset(x), GetYOffset(y));
		}
	
		private int GetXOffset(int x)
		{
			return x - lbStudyRules.Location.X;
		}

		private int GetYOffset(int y)
		{
			return y - lbStudyRules.Location.Y;
		}

		/// <summary>
		/// All four edges are inclusive, so a point at exactly left + Width still counts as inside.
		/// </summary>
		private bool IsWithinListBox(Point p)
		{
			int leftBound = lbStudyRules.Location.X;
			int topBound = lbStudyRules.Location.Y;
			int rightBound = leftBound + lbStudyRules.Width;
			int bottomBound = topBound + lbStudyRules.Height;

			return ((leftBound <= p.X  && p.X <= rightBound) && 
				(topBound <= p.Y && p.Y <= bottomBound));
		}
		#endregion

		#region Event Handing Methods

		/// <summary>
		/// Index is -1 when the list paints with no rows. Each row gets a selected or normal
		/// background, text in the inherited or normal colour, and VIP and unverified icons placed
		/// after the text's end point.
		/// </summary>
		private void lbStudyRules_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			if (e.Index == -1)
			{
				return;
			}

			ListBoxPainter dataPainter = new ListBoxPainter(e.Graphics, e.Bounds);

			ArrayList imagesToDraw = new ArrayList();
			// Get a color for the background of a selected or unselected list item
			if (((e.State & DrawItemState.Selected) > 0))
			{
				// The using statement disposes the brush right after its single drawing statement.
				using (Brush forecolor = new SolidBrush(GuiColors.ConfigAreaListBoxSelectedItemBackColor))
				dataPainter.DrawBackground(forecolor);
			}
			else
			{
				using (Brush forecolor = new SolidBrush(GuiColors.ConfigAreaListBoxBackColor))
				dataPainter.DrawBackground(forecolor);
			}

			// highlight current slot handling
			StudyRule srf = this.lbStudyRules.Items[e.Index] as StudyRule;

			// Inherited rules take the grey ("disabled") icon variants; the flags decide which of
			// the two icons appear.
			if (srf.Inherited)
			{
				if(srf.IncludeVipStudies) imagesToDraw.Add(this.disabledVipListItemImage);
				if(srf.IncludeUnverifiedStudies) imagesToDraw.Add(this.disabledUnverifiedListItemImage);
			}
			else
			{
				if(srf.IncludeVipStudies) imagesToDraw.Add(this.enabledVipListItemImage);
				if(srf.IncludeUnverifiedStudies) imagesToDraw.Add(this.enabledUnverifiedListItemImage);
			}
				
			using (Brush forecolor = srf.Inherited ?
					  new SolidBrush(GuiColors.ConfigAreaListBoxForeColorInherited) :
					  new SolidBrush(GuiColors.ConfigAreaListBoxForeColorNormal))
				dataPainter.DrawText(srf.ToString(), this.lbStudyRules.Font, forecolor);
		
			if(imagesToDraw.Count > 0)
			{
				int y = dataPainter.DetermineTextEndpoint(srf.ToString(), this.lbStudyRules.Font);
				dataPainter.DrawImages(y, imagesToDraw.ToArray(typeof(Image)) as Image[]);
			}
		
			// lastSelectedIndex is refreshed on every row draw. It therefore reflects the
			// selection only after a repaint, and it keeps its old value when the selection is
			// cleared.
			lastSelectedIndex = ((this.lbStudyRules.SelectedIndex == -1)? lastSelectedIndex : this.lbStudyRules.SelectedIndex);
		}

		/// <summary>
		/// Opens the edit dialog unless the row under the last mouse release carries a validation
		/// error. When called off the UI thread, the edit is queued with BeginInvoke.
		/// </summary>
		private void StudyRulesControl_DoubleClick(object sender, EventArgs e)
		{
			if (!SelectionHasValidationErrors(lastMouseUpOn))
			{
				if (this.InvokeRequired)
				{
					this.BeginInvoke(new EventHandlerInvoker(miEdit_Click), new object[] {this, EventArgs.Empty});
				}
				else
				{
					this.miEdit_Click(this, EventArgs.Empty);
				}
			}
		}

		private void StudyRulesControl_MouseUp(object sender, MouseEventArgs e)
		{
			// The pointer is read in this control's coordinates, as in MouseDown.
			Point p = PointToClient(MousePosition);
			// A right-click inside the list's bounds opens the context menu, which rebuilds itself
			// in contextMenu_Popup.
			if (e.Button == MouseButtons.Right && IsWithinListBox(p))
			{
				contextMenu.Show(this, GetOffset(p.X, p.Y));
			}
			// Stored for DoubleClick, which fires after MouseUp; IndexFromPoint gives -1 when no
			// row is under the pointer.
			lastMouseUpOn = this.lbStudyRules.IndexFromPoint(GetOffset(p.X, p.Y));
		}

		/// <summary>
		/// Selection goes through this handler because the list box is normally disabled. In a
		/// valid state a right-click first commits an open rename, and the clicked row is then
		/// selected. In an invalid state the selection stays put, and clicking a different row
		/// shows an error dialog.
		/// </summary>
		private void StudyRulesControl_MouseDown(object sender, MouseEventArgs e)
		{
			// Mono hands a click on the disabled list box to this control at the list box's own
			// coordinates, so the pointer is read in this control's.
			Point p = PointToClient(MousePosition);
			int index = lbStudyRules.IndexFromPoint(GetOffset(p.X, p.Y));
			// Set before the menu is shown on MouseUp, so contextMenu_Popup knows whether the
			// click hit a row.
			this.buildSelectedItemPopup = (index != -1);

			// test for invalid state
			if (!InvalidState())
			{
				// valid, handle textbox
				if (e.Button == MouseButtons.Right && tbox.Visible)
				{
					HideTextBox();
				}

				// set selected
				if (index != -1)
				{
					lbStudyRules.SetSelected(index, true);
				}
			}
			else // invalid state 
			{
				// if we clicked another item, show the error
				if (index != -1
					&& index != lastSelectedIndex)
				{
					GenericDialog.Show(this, LR.GetString("LR_FIX_VALIDATION_BEFORE_CONTINUING"), 
						LR.GetString("LR_INVALID_FIELD_ENTRY"), 
						GenericDialog.GenericDialogButtons.OK, 
						ImpaxGraphics.GetIcon("ICON_ValidationError.ico"));
				}
			}
		}
		
		/// <summary>
		/// Only records the new state; the callers invoke it when debug logging is enabled.
		/// </summary>
		private void DebugScrollbarState(bool enabled)
		{
			if (scrollbarsEnabled != enabled)
			{
				scrollbarsEnabled = enabled;
			}
		}


		/// <summary>
		/// Fires only while the list is enabled. Unless a rename is open, moving off the scrollbar
		/// strip into the rows disables the list again, so clicks return to this control.
		/// </summary>
		private void lbStudyRules_MouseMove(object sender, MouseEventArgs e)
		{
			if (this.tbox.Visible == false)
			{
				this.lbStudyRules.Enabled = false;
			}
		}

		private void StudyRulesControl_MouseMove(object sender, MouseEventArgs e)
		{
			// e.X and e.Y are in this control's coordinates; the helpers convert them with
			// GetOffset.
			Point p = new Point(e.X, e.Y);
			if (IsWithinListBox(p))
			{
				// The list box is enabled only while the pointer is over its scrollbar strip, so
				// scrolling works but clicks on items still go to this control; while the rename box is
				// open it stays enabled, so that the box's Enter can hand the focus to the list.
				if (ConfigAreaHelper.IsVerticalScrollBarVisible(this.lbStudyRules) && PointerIsInVerticalScrollbarArea(e.X))
				{
					// over the vertical scrollbar, enable the listbox so it can be scrolled
					this.lbStudyRules.Enabled = true;
					if (log.IsDebugEnabled) this.DebugScrollbarState(true);
				}
				else if (ConfigAreaHelper.IsHorizontalScrollBarVisible(this.lbStudyRules) && PointerIsInHorizontalScrollbarArea(e.Y))
				{
					// over the horizontal scrollbar, enable the listbox so it can be scrolled
					this.lbStudyRules.Enabled = true;
					if (log.IsDebugEnabled) this.DebugScrollbarState(true);
				}
				else if (this.tbox.Visible == false)
				{
					// not over a scrollbar and no rename open, so keep it disabled
					this.lbStudyRules.Enabled = false;
					if (log.IsDebugEnabled) this.DebugScrollbarState(false);
				}
			}
			
			// don't show tooltip if the textbox is open -- doesn't check for
			// validation errors since the tip still shows when no validation error exists
			if (this.tbox.Visible == false)
			{
				// Refreshed on every move, so the balloon follows the row under the pointer.
				this.ShowToolTip(p);
			}
		}

		/// <summary>
		/// Shows the Description of the rule under the pointer when it is not blank, and clears the
		/// balloon otherwise. When the description equals the text already attached to the list
		/// box, the balloon is cleared as well.
		/// </summary>
		private void ShowToolTip(Point mousePoint)
		{
			int index = this.lbStudyRules.IndexFromPoint(this.GetOffset(mousePoint.X, mousePoint.Y));
			if (index != -1)
			{
				StudyRule srf = this.lbStudyRules.Items[index] as StudyRule;

				string msg = null;

				if (srf != null && srf.Description != null && srf.Description.Trim().Length > 0)
				{
					msg = srf.Description;
				}

				if (msg != null && msg != this.toolTip.GetBalloonText(this.lbStudyRules))
				{
					// Give it to the rest of this class
					this.toolTip.SetBalloonText(this, msg);
				}
				else
				{
					// Set balloon to empty string
					this.toolTip.SetBalloonText(this, "");
				}
			}
			else
			{
				// Not shown over a valid slot
				toolTip.SetBalloonText(this, "");
			}
		}

		/// <summary>
		/// True within the rightmost scrollbar-width strip of the list. Example: a 268 px list with
		/// 17 px scrollbars gives true for list offsets of 251 and above.
		/// </summary>
		private bool PointerIsInVerticalScrollbarArea(int x)
		{
			return (GetXOffset(x) >= lbStudyRules.Width - SystemInformation.VerticalScrollBarWidth) ? true : false;
		}

		/// <summary>
		/// Same test along the bottom edge, using the system's horizontal scrollbar height.
		/// </summary>
		private bool PointerIsInHorizontalScrollbarArea(int y)
		{
			return (GetYOffset(y) >= lbStudyRules.Height - SystemInformation.HorizontalScrollBarHeight) ? true : false;
		}

		/// <summary>
		/// -1 means no row was hit, which counts as no error.
		/// </summary>
		private bool SelectionHasValidationErrors(int index)
		{ 
			if (index == -1)
			{
				return false;
			}

			StudyRule srf = this.lbStudyRules.Items[index] as StudyRule;
			return (srf.ValidationMessage != null && srf.ValidationMessage.Length != 0) ? true : false;
		}

		/// <summary>
		/// Raises StudyRuleChanging with a fresh CancelEventArgs, and a subscriber sets Cancel when
		/// another field is invalid. With no subscriber the result is false, meaning the state is
		/// valid.
		/// </summary>
		private bool InvalidState()
		{
			CancelEventArgs e = new CancelEventArgs();
			this.OnStudyRuleChanging(e);
			return e.Cancel;
		}
		#endregion

		#region Context Menu and Context Menu Event Handlers

		/// <summary>
		/// Rebuilds the item list on every popup from the same MenuItem objects, so the old entries
		/// are cleared first. The menu stays empty without a real permission. A click on a row
		/// gives New, Edit, Copy, a paste item, Delete and Rename; a click on empty space gives
		/// only New and a paste item.
		/// </summary>
		private void contextMenu_Popup(object sender, EventArgs e)
		{
			this.contextMenu.MenuItems.Clear();

			// don't allow a popup if the displayed by permission is not a real one
			if (displayedByPermissionID == -1)
			{
				return;
			}

			ArrayList menuItems = new ArrayList();

			// get validity first
			bool validState = !InvalidState();

			if (this.buildSelectedItemPopup)
			{
				// Relies on MouseDown having selected the clicked row; buildSelectedItemPopup is
				// true only when a row was hit.
				StudyRule srf = this.lbStudyRules.Items[this.lbStudyRules.SelectedIndex] as StudyRule;
				if (this.inheritedPermissionSelected)
				{
					this.miNew.Enabled = false;
					this.miEdit.Enabled = false;
					this.miDelete.Enabled = false;
					this.miRename.Enabled = false;
				}
				else
				{
					this.miNew.Enabled = validState;
					this.miEdit.Enabled = validState;
					// For the permission's own rules, Delete and Rename stay enabled even in an
					// invalid state.
					this.miDelete.Enabled = true;
					this.miRename.Enabled = true;
				}

				this.miCopy.Enabled = validState;

				menuItems.Add(this.miNew);
				menuItems.Add(this.miEdit);
				menuItems.Add(this.miSeparator1);
				menuItems.Add(this.miCopy);
				// should only allow paste when the thing copied is in a different
				// displayed by permission than we are displaying now
				if (clipboardStudyRule == null)
				{
					this.miPaste.Enabled = false;
					menuItems.Add(this.miPaste);
				}
				else
				{
					if (this.inheritedPermissionSelected)
					{
						this.miPaste.Enabled = false;
						this.miPasteLink.Enabled = false;
					}
					else
					{
						this.miPaste.Enabled = validState;
						this.miPasteLink.Enabled = validState;
					}

					// A rule copied from this same permission is pasted as a renamed copy (Paste);
					// one copied from another permission is pasted as a link (Paste Link).
					if (displayedByPermissionID != -1 
						&& displayedByPermissionID == clipboardStudyRule.DisplayedByPermissionID)
					{
						menuItems.Add(this.miPaste);
					}
					else
					{
						menuItems.Add(this.miPasteLink);
					}
				}
				menuItems.Add(this.miDelete);
				menuItems.Add(this.miRename);
			}
			else
			{
				if(this.inheritedPermissionSelected)
				{
					miNew.Enabled = false;
				}
				else
				{
					miNew.Enabled = validState;
				}
				menuItems.Add(miNew);
				menuItems.Add(miSeparator1);

				// should only allow paste when the thing copied is in a different
				// displayed by permissions than we are displaying now
				if (clipboardStudyRule == null)
				{
					miPaste.Enabled = false;
					menuItems.Add(miPaste);
				}
				else
				{
					if (this.inheritedPermissionSelected)
					{
						miPaste.Enabled = false;
						miPasteLink.Enabled = false;
					}
					else
					{
						miPaste.Enabled = validState;
						miPasteLink.Enabled = validState;
					}
						
					if (displayedByPermissionID != -1
						&& displayedByPermissionID == clipboardStudyRule.DisplayedByPermissionID)
					{
						menuItems.Add(this.miPaste);
					}
					else
					{
						menuItems.Add(this.miPasteLink);
					}
				}
			}

			// Indexes are reassigned in list order so AddRange places the reused items in this
			// order.
			MenuItem[] mia = (menuItems.ToArray( typeof(MenuItem) )) as MenuItem[];
			for (int i = 0; i < mia.Length; i++)
			{
				mia[i].Index = i;
			}

			this.contextMenu.MenuItems.AddRange(mia);
		}

		/// <summary>
		/// Hands a blank rule to the dialog, which fills it in on OK. The rule is then stamped with
		/// the displaying permission and marked as not inherited, added, reported with a null
		/// original name, and selected as the last row. Cancel adds nothing, and the dialog is
		/// always closed and disposed.
		/// </summary>
		private void miNew_Click(object sender, EventArgs e)
		{
			// Can't add a new StudyRule
			if (this.inheritedPermissionSelected)
			{
				return;
			}

			if (this.InvalidState())
			{
				return;
			}

			this.toolTip.SetBalloonText(this, "");

			// make a new blank rule and show the add dialog
			StudyRule newStudyRule = new StudyRule();
	
			AccessControlRuleDialog dialog = null;
			try
			{
				dialog = new AccessControlRuleDialog(newStudyRule);
				dialog.ShowDialog();

				if (dialog.DialogResult == DialogResult.OK)
				{
					if (log.IsDebugEnabled) log.Debug("miNew_Click(): OK Clicked");
					newStudyRule.DisplayedByPermissionID = this.displayedByPermissionID;
					newStudyRule.Inherited = false;
					this.lbStudyRules.Items.Add(newStudyRule);
					this.ManageHorizontalScrollbar();

					AccessControlEventArgs args = new AccessControlEventArgs();
					args.StudyRule = newStudyRule;
					args.OriginalStudyRuleName = null;
					args.OriginalPermissionID = this.displayedByPermissionID;
					this.OnStudyRuleAdded(args);

					this.lbStudyRules.SetSelected(this.lbStudyRules.Items.Count - 1, true);
					this.lbStudyRules.Focus();
				}
				else if (dialog.DialogResult == DialogResult.Cancel)
				{
					if (log.IsDebugEnabled) log.Debug("miNew_Click(): Cancel Clicked");
				}	
			}
			finally
			{
				//dispose of dialog
				if (dialog != null)
				{
					dialog.Close();
					dialog.Dispose();
					dialog = null;
				}
			}
		}

		/// <summary>
		/// The dialog edits the listed rule in place. The event args are built first, so
		/// OriginalStudyRuleName keeps the name from before the edit.
		/// </summary>
		private void miEdit_Click(object sender, EventArgs e)
		{
			if (lastSelectedIndex == -1) return;

			// Can't edit inherited Study Rules
			if (this.inheritedPermissionSelected)
			{
				return;
			}

			this.toolTip.SetBalloonText(this, "");

			StudyRule oldStudyRule = this.lbStudyRules.Items[lastSelectedIndex] as StudyRule;

			AccessControlEventArgs args = new AccessControlEventArgs();
			args.StudyRule = oldStudyRule;
			args.OriginalStudyRuleName = oldStudyRule.Name;

			AccessControlRuleDialog dialog = null;
			try
			{
				// show the Edit Dialog
				dialog = new AccessControlRuleDialog(oldStudyRule);
				dialog.ShowDialog();

				if (dialog.DialogResult == DialogResult.OK)
				{
					// the rule has already been updated by the dialog
					if (log.IsDebugEnabled) log.Debug("miEdit_Click(): OK Clicked");
					// render the edited row
					lbStudyRules.Items[lastSelectedIndex] = oldStudyRule;
					lbStudyRules.SetSelected(lastSelectedIndex, true);

					// Let the parent know that we edited the record
					this.OnStudyRuleEdited(args);
					clipboardStudyRule = null;
				}
				else if (dialog.DialogResult == DialogResult.Cancel)
				{
					if (log.IsDebugEnabled) log.Debug("miEdit_Click(): Cancel Clicked");
				}
			}
			finally
			{
				//dispose of dialog
				if (dialog != null)
				{
					dialog.Close();
					dialog.Dispose();
					dialog = null;
				}
			}			
		}

		/// <summary>
		/// Stores a reference, not a copy. Edits made to the original before pasting therefore
		/// appear in the pasted rule, because the clone is made only at paste time.
		/// </summary>
		private void miCopy_Click(object sender, EventArgs e)
		{
			if (lastSelectedIndex == -1) return;

			if (this.InvalidState())
			{
				return;
			}

			this.toolTip.SetBalloonText(this, "");

			// set public member for copied StudyRule
			clipboardStudyRule = this.lbStudyRules.Items[lastSelectedIndex] as StudyRule;
		}

		/// <summary>
		/// Clones the clipboard rule and attaches it to the displayed permission as a non-inherited
		/// rule. For the same permission it becomes a uniquely named copy with DataSrcName and GUID
		/// cleared; for another permission it keeps its name and GUID and so acts as a link.
		/// StudyRuleAdded is raised before the row is added, and the clipboard is cleared so each
		/// copy pastes once.
		/// </summary>
		private void miPaste_Click(object sender, EventArgs e)
		{
			// Can't add a new Study Rule
			if (this.inheritedPermissionSelected)
			{
				return;
			}

			if (this.InvalidState())
			{
				return;
			}
			this.toolTip.SetBalloonText(this, "");

			if (clipboardStudyRule == null)
			{
				return;
			}

			// Adjust the copy
			StudyRule copiedStudyRule = clipboardStudyRule.Clone() as StudyRule;
			copiedStudyRule.DisplayedByPermissionID = this.displayedByPermissionID;
            copiedStudyRule.Inherited = false;
        
			// Dispatch the Add event
			AccessControlEventArgs args = new AccessControlEventArgs();
			args.StudyRule = copiedStudyRule;
			args.OriginalStudyRuleName = clipboardStudyRule.Name;
   			args.OriginalPermissionID = this.displayedByPermissionID;

            // make a renamed copy only if the permissions are the same, otherwise a link
			if (displayedByPermissionID != -1 
				&& displayedByPermissionID == clipboardStudyRule.DisplayedByPermissionID)
			{    
				// get LR with possible trailing space and make sure it ends with a space
				string copyOf = LR.GetString("LR_COPY_OF");
				// Guarantees exactly one separating space, so a text without a trailing space gets
				// one appended.
				copyOf = (copyOf.EndsWith(" "))
					 ? copyOf
					 : copyOf + " ";

				// IncrementStringCopy is given the existing rule names so the copy's name differs
				// from them.
				copiedStudyRule.Name = ConfigAreaHelper.IncrementStringCopy(AccessControlModel.StudyRuleNames, copyOf + copiedStudyRule.Name);
				if (CNStringState.InvalidLength == ConfigAreaHelper.CheckCNStringState(copiedStudyRule.Name))
				{
					// When the name's length is reported invalid, it is cut to its first 64
					// characters and made unique again, with 64 passed as a third argument.
					copiedStudyRule.Name = ConfigAreaHelper.IncrementStringCopy(AccessControlModel.StudyRuleNames, copiedStudyRule.Name.Substring(0,64), 64);
				}
                
                // we don't copy things under the same permission and we don't want anything to believe
                // this study rule has already been added, so clear things out(the data set, too)
                copiedStudyRule.DataSrcName = null;
                copiedStudyRule.GUID = null;
			}
			this.OnStudyRuleAdded(args);

			// Add it to the list
			this.lbStudyRules.Items.Add(copiedStudyRule);
			this.ManageHorizontalScrollbar();
			this.lbStudyRules.SetSelected(this.lbStudyRules.Items.Count - 1, true);

			// Clear out the copy
			clipboardStudyRule = null;
		}

		/// <summary>
		/// Removes the rule at lastSelectedIndex and reports it, then reselects. If that index is
		/// still in range, the row that moved up takes it; otherwise the last row is selected, or
		/// -1 is stored when the list is empty. Example: with three rows, deleting index 2 selects
		/// index 1, and deleting index 0 selects the former second row.
		/// </summary>
		private void miDelete_Click(object sender, EventArgs e)
		{
			this.toolTip.SetBalloonText(this, "");

			StudyRule rule = this.lbStudyRules.Items[lastSelectedIndex] as StudyRule;
			this.lbStudyRules.Items.Remove(rule);
			this.ManageHorizontalScrollbar();

			// Dispatch the remove event
			AccessControlEventArgs args = new AccessControlEventArgs();
			args.StudyRule = rule;
			args.OriginalPermissionID = this.displayedByPermissionID;
			this.OnStudyRuleDeleted(args);

			// If the deleted item won't fit anymore, repoint the slot
			if (this.lbStudyRules.Items.Count > lastSelectedIndex)
			{
				lbStudyRules.SetSelected(lastSelectedIndex, true);
			}
			else if (this.lbStudyRules.Items.Count > 0)
			{
				lbStudyRules.SetSelected(this.lbStudyRules.Items.Count - 1, true);
			}
			else
			{
				this.lastSelectedIndex = -1;
			}

			clipboardStudyRule = null;
		}

		private void miRename_Click(object sender, EventArgs e)
		{
			if (lastSelectedIndex == -1) return;

			// Can't rename an inherited StudyRule
			if (this.inheritedPermissionSelected)
			{
				return;
			}

			this.toolTip.SetBalloonText(this, "");

			ShowTextBox();
		}

		/// <summary>
		/// Enter only moves focus to the list, and the resulting LostFocus runs HideTextBox, which
		/// validates and commits. Escape (character 27) first restores the rule's current name, so
		/// the commit that follows the hide and focus change applies the unchanged name.
		/// </summary>
		private void tbox_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				this.lbStudyRules.Focus();
			}
			else if (e.KeyChar == (char)  27)
			{
				StudyRule rule = this.lbStudyRules.Items[lastSelectedIndex] as StudyRule;
				this.tbox.Text = rule.Name;
				this.tbox.Hide();
				this.lbStudyRules.Focus();
			}
		}

		private void tbox_LostFocus(object sender, EventArgs e)
		{
			this.HideTextBox();
		}
		#endregion

		#region label and listbox handlers

		/// <summary>
		/// Every layout pass, including those caused by resizing, restacks the children through
		/// RedrawView.
		/// </summary>
		private void StudyRulesControl_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
		{
			RedrawView();
		}
		
		/// <summary>
		/// The scrollbar extent is recomputed on each paint, so it follows renames, additions and
		/// deletions.
		/// </summary>
		private void StudyRulesControl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			ManageHorizontalScrollbar();
		}
		#endregion

		#region Helper Private Events

		/// <summary>
		/// Each On method below raises its event only when a handler is attached.
		/// </summary>
		protected void OnStudyRuleChanging(CancelEventArgs e)
		{
			if (this.StudyRuleChanging != null)
			{
				this.StudyRuleChanging(this, e);
			}
		}

		protected void OnStudyRuleAdded(AccessControlEventArgs e)
		{
			if (this.StudyRuleAdded != null)
			{
				this.StudyRuleAdded(this, e);
			}
		}

		protected void OnStudyRuleEdited(AccessControlEventArgs e)
		{
			if (this.StudyRuleEdited != null)
			{
				this.StudyRuleEdited(this, e);
			}
		}

		protected void OnStudyRuleDeleted(AccessControlEventArgs e)
		{
			if (this.StudyRuleDeleted != null)
			{
				this.StudyRuleDeleted(this, e);
			}
		}

		protected void OnControlValidated(ValidationEventArgs e)
		{
			if (this.ControlValidated != null)
			{
				this.ControlValidated(this, e);
			}
		}

		#endregion

		#region Event Set 

		/// <summary>
		/// The owner subscribes to these to store changes; this control keeps no state beyond the
		/// list box rows.
		/// </summary>
		public event AccessControlEventHandler StudyRuleAdded;
		public event AccessControlEventHandler StudyRuleEdited;
		public event AccessControlEventHandler StudyRuleDeleted;
		public event ValidationHandler ControlValidated;
		/// <summary>
		/// Handlers set Cancel to block selection changes, menu actions and shortcuts while data is
		/// invalid.
		/// </summary>
		public event System.ComponentModel.CancelEventHandler StudyRuleChanging;
	
		#endregion

        /// <summary>
        /// The row that menu and keyboard actions act on, or -1 when none. DrawItem, LoadData and
        /// miDelete update it.
        /// </summary>
        private int lastSelectedIndex = -1;
        /// <summary>
        /// Row under the last mouse release, or -1; DoubleClick reads it.
        /// </summary>
        private int lastMouseUpOn = -1;

        /// <summary>
        /// Reports the newly selected rule's validation message, with null clearing any shown
        /// error, and then saves the sticky selection. SaveStickySettings returns early when the
        /// selection is cleared.
        /// </summary>
        private void lbStudyRules_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (this.lbStudyRules.SelectedIndex != -1)
            {
                StudyRule rule = (this.lbStudyRules.SelectedItem as StudyRule);
                string validationMessage = null;

                if (rule.ValidationMessage != null)
                {
                    validationMessage = rule.ValidationMessage;
                }

                this.OnControlValidated(
                       ValidationHelper.FillEventArgs(this.lbStudyRules, validationMessage));
            }

            this.SaveStickySettings();
        }

        /// <summary>
        /// Matches the signature of the menu handlers so miEdit_Click can be queued with
        /// BeginInvoke.
        /// </summary>
        private delegate void EventHandlerInvoker(object caller, EventArgs args);

    }
}
