/*
 * Shows two lists for the attribute chosen in the combo box: grouped values on the left and flat
 * values on the right, both read from the shared model. User actions such as adding, renaming,
 * deleting and ticking a flat item into a group are not applied here; the view raises its public
 * events, and the model's change events come back to rebuild the lists, restoring the previous
 * selection by Tag. When exactly one group is selected and the group list is editable, the flat
 * list shows check boxes that mirror that group's members. Renames go through ListView label
 * editing, and follow-up work is deferred with BeginInvoke so the control finishes its own edit
 * first. The lists are first filled in Initialize, not in the constructor.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.WorkListConstraints;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Holds no list data of its own: every row carries its model value in Tag, and selection,
	/// checking and renaming all read the value back through Tag.
	/// </summary>
	public class EditEnumeratedValuesView : BaseFormView
	{
		public delegate void AddFlatValueHandler(FavouriteItemValue newValue);
		public delegate void AddGroupValueHandler(GroupedFavouriteItemValue newValue);
		public delegate void AddItemToGroupHandler(GroupedFavouriteItemValue groupVal, IFavouriteItemValue val);
		public delegate void ChangeFlatValueHandler(FavouriteItemValue valToChange, FavouriteItemValue newValue);
		public delegate void ChangeGroupValueHandler(GroupedFavouriteItemValue valToChange, GroupedFavouriteItemValue newValue);
		/// <summary>
		/// Used only with BeginInvoke, to restart an edit or reset a row's text after the current
		/// label-edit notification has returned.
		/// </summary>
		private delegate void NoArgDelegate();
		public delegate void RemoveItemFromGroupHandler(GroupedFavouriteItemValue groupVal, IFavouriteItemValue val);

		/// <summary>
		/// Raised first in attributeCombo_SelectedIndexChanged, so the editability flags read right
		/// after it see any model change a listener makes.
		/// </summary>
		public event EventHandler SelectedAttributeIndexChangedEvent;
		/// <summary>
		/// Carries only sender and args; the rows to remove are exposed through SelectedFlatValues
		/// and SelectedGroupValues.
		/// </summary>
		public event EventHandler RemoveFlatButtonClickedEvent;
		public event EventHandler RemoveGroupButtonClickedEvent;
		/// <summary>
		/// The change and add events are raised through BeginInvoke from the after-label-edit
		/// handlers, so they fire only after the ListView has finished the edit.
		/// </summary>
		public event ChangeFlatValueHandler ChangeFlatValueEvent;
		public event AddFlatValueHandler AddFlatValueEvent;
		public event ChangeGroupValueHandler ChangeGroupValueEvent;
		public event AddGroupValueHandler AddGroupValueEvent;
		/// <summary>
		/// Raised from flatListView_ItemCheck with the Tag of the first selected group row and the
		/// Tag of the row being ticked or unticked.
		/// </summary>
		public event AddItemToGroupHandler AddItemToGroupEvent;
		public event RemoveItemFromGroupHandler RemoveItemFromGroupEvent;

		/// <summary>
		/// Source of all list contents and editability flags; its four change events are subscribed
		/// in the constructor and removed in Dispose.
		/// </summary>
		private readonly EditEnumeratedValuesModel model;

		private System.Windows.Forms.Button   addGroupButton;
		private System.Windows.Forms.Button   removeGroupButton;
		private System.Windows.Forms.Button   addFlatButton;
		private System.Windows.Forms.Button   removeFlatButton;
		private System.Windows.Forms.Label    groupListLabel;
		private System.Windows.Forms.Label    flatListLabel;
		private System.Windows.Forms.Label    attributeComboLabel;
		private System.Windows.Forms.ComboBox attributeCombo;
		private System.Windows.Forms.Button   okButton;

		private System.Windows.Forms.ListView groupListView;
		private System.Windows.Forms.ListView flatListView;

		private System.Windows.Forms.ContextMenu flatListPopupMenu;
		private System.Windows.Forms.ContextMenu groupListPopupMenu;

		private System.Windows.Forms.MenuItem flatListRenameMenuItem;
		private System.Windows.Forms.MenuItem groupListRenameMenuItem;

		private System.Windows.Forms.ErrorProvider errorProvider;

		/// <summary>
		/// Returns null when the combo has no selection.
		/// </summary>
		public EnumeratedValueAttribute SelectedAttribute
		{
			get
			{
				return (EnumeratedValueAttribute)attributeCombo.SelectedItem;
			}
		}

		/// <summary>
		/// Builds a new list of the model values held in each selected row's Tag; empty when
		/// nothing is selected.
		/// </summary>
		public ArrayList SelectedFlatValues
		{
			get
			{
				ArrayList result = new ArrayList();
				foreach(ListViewItem i in flatListView.SelectedItems)
				{
					result.Add(i.Tag);
				}
				return result;
			}
		}

		/// <summary>
		/// Same as SelectedFlatValues, for the group list.
		/// </summary>
		public ArrayList SelectedGroupValues
		{
			get
			{
				ArrayList result = new ArrayList();
				foreach(ListViewItem i in groupListView.SelectedItems)
				{
					result.Add(i.Tag);
				}
				return result;
			}
		}

		/// <summary>
		/// Subscribes to the model before building the controls; both lists stay empty until
		/// Initialize fills them.
		/// </summary>
		public EditEnumeratedValuesView(EditEnumeratedValuesModel model)
		{
			this.model = model;

			model.AvailableFlatValuesChangedEvent += new EditEnumeratedValuesModel.AvailableFlatValuesChangedHandler(model_AvailableFlatValuesChanged);
			model.AvailableGroupValuesChangedEvent += new EditEnumeratedValuesModel.AvailableGroupValuesChangedHandler(model_AvailableGroupValuesChanged);
			model.CurrentAttributeChangedEvent += new EditEnumeratedValuesModel.CurrentAttributeChangedHandler(model_CurrentAttributeChanged);
			model.GroupContentsChangedEvent += new EditEnumeratedValuesModel.GroupContentsChangedHandler(model_GroupContentsChanged);

			InitializeComponent();
		}

		/// <summary>
		/// Applies colours, fonts and localised text, fills both lists, then loads the combo;
		/// always returns true.
		/// </summary>
		public override bool Initialize()
		{
			this.BackColor = GuiColors.PopupDialogBackColor;
			this.Text = LanguageResources.LR.GetString("LR_EDIT_MASTER_LIST_OF_SEARCH_ITEMS");
			this.KeyPreview = true;

			this.Font = GuiFonts.NormalRegular(this);

			attributeComboLabel.ForeColor = GuiColors.LabelForeColor;
			attributeComboLabel.Text = LanguageResources.LR.GetString("LR_SHOW_ITEMS_FOR_SEARCH_CRITERIA");

			flatListView.BackColor = GuiColors.GridBackColor;
			flatListView.ForeColor = GuiColors.GridForeColor;
			flatListView.View = View.Details;
			flatListView.FullRowSelect = true;
			flatListView.GridLines = false;
			flatListView.Sorting = SortOrder.Ascending;
			flatListView.HeaderStyle = ColumnHeaderStyle.None;
			// A width of -2 sizes the column to its header text; form_Layout later resizes it to
			// the list width anyway.
			flatListView.Columns.Add("Flat Column", -2, HorizontalAlignment.Left);
			// Check boxes stay off until exactly one group is selected; see
			// groupListView_SelectedIndexChanged.
			flatListView.CheckBoxes = false;
			fillFlatListView();

			flatListLabel.ForeColor = GuiColors.LabelForeColor;

			groupListView.BackColor = GuiColors.GridBackColor;
			groupListView.ForeColor = GuiColors.GridForeColor;
			groupListView.FullRowSelect = true;
			groupListView.View = View.Details;
			groupListView.GridLines = false;
			groupListView.Sorting = SortOrder.Ascending;
			groupListView.HeaderStyle = ColumnHeaderStyle.None;
			groupListView.Columns.Add("Group Column", -2, HorizontalAlignment.Left);
			fillGroupListView();

			groupListLabel.ForeColor = GuiColors.LabelForeColor;

			attributeCombo.BackColor = GuiColors.GridBackColor;
			attributeCombo.ForeColor = GuiColors.GridForeColor;

			attributeCombo.DisplayMember = "DisplayValue";
			attributeCombo.Sorted = true;
			attributeCombo.Items.Clear();
			attributeCombo.Items.AddRange(model.AvailableAttributes.ToArray());
			// Setting SelectedItem fires attributeCombo_SelectedIndexChanged, which raises
			// SelectedAttributeIndexChangedEvent and sets the add buttons before the lines below
			// set them again.
			attributeCombo.SelectedItem = model.CurrentAttribute;

			removeGroupButton.BackColor = GuiColors.ButtonBackColor;
			removeGroupButton.ForeColor = GuiColors.ButtonForeColor;
			removeGroupButton.Text = LanguageResources.LR.GetString("LR_DELETE");
			// The delete buttons start disabled because nothing is selected yet; the selection
			// handlers enable them.
			removeGroupButton.Enabled = false;
			GuiUtilities.SizeButton(this, removeGroupButton);

			addGroupButton.BackColor = GuiColors.ButtonBackColor;
			addGroupButton.ForeColor = GuiColors.ButtonForeColor;
			addGroupButton.Text = LanguageResources.LR.GetString("LR_ADD");
			// Adding follows the same model flag that fillGroupListView uses for LabelEdit, since
			// a new row is named through label editing.
			addGroupButton.Enabled = model.IsAvailableGroupListEditable;
			GuiUtilities.SizeButton(this, addGroupButton);

			removeFlatButton.BackColor = GuiColors.ButtonBackColor;
			removeFlatButton.ForeColor = GuiColors.ButtonForeColor;
			removeFlatButton.Text = LanguageResources.LR.GetString("LR_DELETE");
			removeFlatButton.Enabled = false;
			GuiUtilities.SizeButton(this, removeFlatButton);

			addFlatButton.BackColor = GuiColors.ButtonBackColor;
			addFlatButton.ForeColor = GuiColors.ButtonForeColor;
			addFlatButton.Text = LanguageResources.LR.GetString("LR_ADD");
			addFlatButton.Enabled = model.IsAvailableFlatListEditable;
			GuiUtilities.SizeButton(this, addFlatButton);

			okButton.BackColor = GuiColors.ButtonBackColor;
			okButton.ForeColor = GuiColors.ButtonForeColor;
			okButton.Text = LanguageResources.LR.GetString("LR_OK");
			GuiUtilities.SizeButton(this, okButton);

			return true;
		}

		/// <summary>
		/// Unhooks the model's events so the model keeps no delegates pointing at this form, then
		/// the control handlers, then disposes each control; the IsDisposed check stops a repeated
		/// call from doing this twice.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
            if (disposing && !IsDisposed)
            {
                #region Remove Event Handlers

                model.AvailableFlatValuesChangedEvent -= new EditEnumeratedValuesModel.AvailableFlatValuesChangedHandler(model_AvailableFlatValuesChanged);
                model.AvailableGroupValuesChangedEvent -= new EditEnumeratedValuesModel.AvailableGroupValuesChangedHandler(model_AvailableGroupValuesChanged);
                model.CurrentAttributeChangedEvent -= new EditEnumeratedValuesModel.CurrentAttributeChangedHandler(model_CurrentAttributeChanged);
                model.GroupContentsChangedEvent -= new EditEnumeratedValuesModel.GroupContentsChangedHandler(model_GroupContentsChanged);

                flatListView.SelectedIndexChanged -= new EventHandler(flatListView_SelectedIndexChanged);
                flatListView.ItemCheck -= new ItemCheckEventHandler(flatListView_ItemCheck);
                flatListView.MouseUp -= new MouseEventHandler(flatListView_MouseUp);
                flatListView.AfterLabelEdit -= new LabelEditEventHandler(flatListView_AfterLabelEdit);
                flatListView.BeforeLabelEdit -= new LabelEditEventHandler(flatListView_BeforeLabelEdit);

                groupListView.SelectedIndexChanged -= new EventHandler(groupListView_SelectedIndexChanged);
                groupListView.MouseUp -= new MouseEventHandler(groupListView_MouseUp);
                groupListView.AfterLabelEdit -= new LabelEditEventHandler(groupListView_AfterLabelEdit);
                groupListView.BeforeLabelEdit -= new LabelEditEventHandler(groupListView_BeforeLabelEdit);

                flatListRenameMenuItem.Click -= new EventHandler(flatListView_RenameMenuItemClick);
                groupListRenameMenuItem.Click -= new EventHandler(groupListView_RenameMenuItemClick);

                attributeCombo.SelectedIndexChanged -= new EventHandler(attributeCombo_SelectedIndexChanged);
                addGroupButton.Click -= new EventHandler(addGroupButton_Click);
                removeGroupButton.Click -= new EventHandler(removeGroupButton_Click);
                addFlatButton.Click -= new EventHandler(addFlatButton_Click);
                removeFlatButton.Click -= new EventHandler(removeFlatButton_Click);
                okButton.Click -= new EventHandler(okButton_Click);

                #endregion

                addGroupButton.Dispose();
                removeGroupButton.Dispose();
                addFlatButton.Dispose();
                removeFlatButton.Dispose();
                groupListLabel.Dispose();
                flatListLabel.Dispose();
                attributeComboLabel.Dispose();
                attributeCombo.Dispose();
                okButton.Dispose();
                groupListView.Dispose();
                flatListView.Dispose();
                flatListPopupMenu.Dispose();
                groupListPopupMenu.Dispose();
                flatListRenameMenuItem.Dispose();
				groupListRenameMenuItem.Dispose();
				errorProvider.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Private methods

		/// <summary>
		/// Creates the controls and wires their handlers; Dispose removes these control handlers
		/// one by one, so a handler added here needs a matching removal line there.
		/// </summary>
		private void InitializeComponent()
		{
			this.addGroupButton = new System.Windows.Forms.Button();
			this.removeGroupButton = new System.Windows.Forms.Button();
			this.addFlatButton = new System.Windows.Forms.Button();
			this.removeFlatButton = new System.Windows.Forms.Button();
			this.groupListLabel = new System.Windows.Forms.Label();
			this.flatListLabel = new System.Windows.Forms.Label();
			this.attributeComboLabel = new System.Windows.Forms.Label();
			this.attributeCombo = new System.Windows.Forms.ComboBox();
			this.okButton = new System.Windows.Forms.Button();
			this.groupListView = new System.Windows.Forms.ListView();
			this.flatListView = new System.Windows.Forms.ListView();
			this.flatListPopupMenu = new System.Windows.Forms.ContextMenu();
			this.groupListPopupMenu = new System.Windows.Forms.ContextMenu();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this);
			this.SuspendLayout();
			// 
			// EditEnumeratedValuesView
			// 
			this.KeyPreview = true;
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.EditEnumeratedValuesView_KeyPress);
			this.Icon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");
			// 
			// errorProvider
			// 
			this.errorProvider.Icon = ZenlaDex.GraphicsResources.ImpaxGraphics.GetIcon("ICON_ValidationError.ico");
			this.errorProvider.SetIconAlignment(this.groupListView, System.Windows.Forms.ErrorIconAlignment.TopRight);
			//
			// flatListView
			//
			this.flatListView.Name = "FlatListView";
			this.flatListView.SelectedIndexChanged += new System.EventHandler(this.flatListView_SelectedIndexChanged);
			this.flatListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.flatListView_ItemCheck);
			this.flatListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.flatListView_MouseUp);
			this.flatListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.flatListView_AfterLabelEdit);
			this.flatListView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.flatListView_BeforeLabelEdit);
			//
			// groupListView
			//
			this.groupListView.Name = "GroupListView";
			this.groupListView.SelectedIndexChanged += new System.EventHandler(this.groupListView_SelectedIndexChanged);
			this.groupListView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.groupListView_MouseUp);
			this.groupListView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.groupListView_AfterLabelEdit);
			this.groupListView.BeforeLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.groupListView_BeforeLabelEdit);
			//
			// flatListRenameMenuItem
			//
			this.flatListRenameMenuItem = new System.Windows.Forms.MenuItem(LanguageResources.LR.GetString("LR_RENAME"), new EventHandler(this.flatListView_RenameMenuItemClick));
			flatListPopupMenu.MenuItems.Add(flatListRenameMenuItem);
			//
			// groupListRenameMenuItem
			//
			this.groupListRenameMenuItem = new System.Windows.Forms.MenuItem(LanguageResources.LR.GetString("LR_RENAME"), new EventHandler(this.groupListView_RenameMenuItemClick));
			groupListPopupMenu.MenuItems.Add(groupListRenameMenuItem);
			//
			// groupListLabel
			//
			this.groupListLabel.AutoSize = true;
			this.groupListLabel.Name = "GroupListLabel";
			//
			// flatListLabel
			//
			this.flatListLabel.AutoSize = true;
			this.flatListLabel.Name = "FlatListLabel";
			//
			// attributeComboLabel
			//
			this.attributeComboLabel.AutoSize = true;
			this.attributeComboLabel.Name = "AttributeComboBoxLabel";
			// 
			// attributeCombo
			// 
			this.attributeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.attributeCombo.SelectedIndexChanged += new System.EventHandler(this.attributeCombo_SelectedIndexChanged);
			this.attributeCombo.Name = "AttributeComboBox";
			// 
			// addGroupButton
			// 
			this.addGroupButton.Width = 50;
			this.addGroupButton.Click += new System.EventHandler(this.addGroupButton_Click);
			this.addGroupButton.Name = "AddGroupButton";
			// 
			// removeGroupButton
			// 
			this.removeGroupButton.Width = 50;
			this.removeGroupButton.Click += new System.EventHandler(this.removeGroupButton_Click);
			this.removeGroupButton.Name = "RemoveGroupButton";
			// 
			// addFlatButton
			// 
			this.addFlatButton.Width = 50;
			this.addFlatButton.Click += new System.EventHandler(this.addFlatButton_Click);
			this.addFlatButton.Name = "AddFlatButton";
			// 
			// removeFlatButton
			// 
			this.removeFlatButton.Width = 50;
			this.removeFlatButton.Click += new System.EventHandler(this.removeFlatButton_Click);
			this.removeFlatButton.Name = "RemoveFlatButton";
			// 
			// okButton
			// 
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// EditEnumeratedValuesView
			// 
			this.ClientSize = new System.Drawing.Size(600, 500);
			this.MinimumSize = this.Size;
			this.Controls.Add(this.attributeComboLabel);
			this.Controls.Add(this.attributeCombo);
			this.Controls.Add(this.groupListView);
			this.Controls.Add(this.flatListView);
			this.Controls.Add(this.addGroupButton);
			this.Controls.Add(this.removeGroupButton);
			this.Controls.Add(this.addFlatButton);
			this.Controls.Add(this.removeFlatButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.flatListLabel);
			this.Controls.Add(this.groupListLabel);
			this.Location = new System.Drawing.Point(0, 0);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditEnumeratedValuesView";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.form_Layout);
			this.ResumeLayout();
		}

		#region Group ListView stuff

		/// <summary>
		/// Rebuilds the group rows from the model, each row's Tag holding its
		/// GroupedFavouriteItemValue. Sorting is reset to Ascending because addGroupButton_Click
		/// sets it to None to keep a new row at the bottom. Also refreshes the count in the label
		/// and the empty-group warning.
		/// </summary>
		private void fillGroupListView()
		{
			// LabelEdit follows the model flag on every refill, just as
			// attributeCombo_SelectedIndexChanged sets it.
			groupListView.LabelEdit = model.IsAvailableGroupListEditable;

			groupListView.BeginUpdate();
			groupListView.Items.Clear();
			groupListView.Sorting = SortOrder.Ascending;
			foreach(GroupedFavouriteItemValue item in model.AvailableGroupValues)
			{
				ListViewItem lvi = new ListViewItem(item.DisplayValue);
				lvi.Tag = item;
				groupListView.Items.Add(lvi);
			}
			groupListView.EndUpdate();

			// The count comes from the model's list; three groups give a label text formatted with
			// "3".
			groupListLabel.Text = LanguageResources.LR.GetString("LR_GROUPED_SEARCH_ITEMS", model.AvailableGroupValues.Count.ToString());
			
			checkForEmptyGroups();
		}

		#endregion

		#region Flat ListView stuff

		/// <summary>
		/// Same rebuild as fillGroupListView for flat values, but without the empty-group check.
		/// </summary>
		private void fillFlatListView()
		{
			// LabelEdit follows the flat-list flag on every refill.
			flatListView.LabelEdit = model.IsAvailableFlatListEditable;

			flatListView.BeginUpdate();
			flatListView.Items.Clear();
			flatListView.Sorting = SortOrder.Ascending;
			foreach(FavouriteItemValue val in model.AvailableFlatValues)
			{
				ListViewItem lvi = new ListViewItem(val.DisplayValue);
				lvi.Tag = val;
				flatListView.Items.Add(lvi);
			}
			flatListView.EndUpdate();

			flatListLabel.Text = LanguageResources.LR.GetString("LR_INDIVIDUAL_SEARCH_ITEMS", model.AvailableFlatValues.Count.ToString());
		}

		/// <summary>
		/// With exactly one group selected, loads that group's members from the model; with none or
		/// several, uses an empty list so every flat row ends up unticked.
		/// </summary>
		private void updateCheckedFlatItems()
		{
			ArrayList items;
			if(this.groupListView.SelectedIndices.Count == 1)
			{
				items = model.GetGroupItems((GroupedFavouriteItemValue)groupListView.SelectedItems[0].Tag);
			}
			else
			{
				items = new ArrayList();
			}
			updateCheckedFlatItems(items);
		}

		/// <summary>
		/// Matching uses ArrayList.Contains, so a row is ticked when its Tag Equals a member, not
		/// only when it is the same instance. Every Checked change here reaches
		/// flatListView_ItemCheck unless the caller has detached it.
		/// </summary>
		private void updateCheckedFlatItems(ArrayList checkedItems)
		{
			foreach(ListViewItem flatItem in flatListView.Items)
			{
				flatItem.Checked = checkedItems.Contains(flatItem.Tag);
			}
		}

		private void clearGroupListViewSelection()
		{
			foreach(ListViewItem lvi in groupListView.Items)
			{
				lvi.Selected = false;
			}
		}

		private void clearFlatListViewSelection()
		{
			foreach(ListViewItem lvi in flatListView.Items)
			{
				lvi.Selected = false;
			}
		}

		#endregion

		#region Miscellaneous methods

		/// <summary>
		/// Scans the group rows and stops at the first whose NumberOfMembers is 0, then shows the
		/// warning beside groupListLabel if one was found and clears it otherwise.
		/// </summary>
		private void checkForEmptyGroups()
		{
			bool foundEmptyGroup = false;
			GroupedFavouriteItemValue groupVal;
			foreach(ListViewItem item in groupListView.Items)
			{
				groupVal = (GroupedFavouriteItemValue)item.Tag;
				if(groupVal.NumberOfMembers == 0)
				{
					foundEmptyGroup = true;
					break;
				}
			}
			if(foundEmptyGroup)
			{
				errorProvider.SetError(this.groupListLabel, LanguageResources.LR.GetString("LR_EMPTY_GROUPS_DELETED"));
			}
			else
			{
				errorProvider.SetError(this.groupListLabel, string.Empty);
			}
		}

		#region Editing, renaming until name conditions are met

		/// <summary>
		/// This is called in a weird manner as a BeginInvoked delegate to allow the label edit handler
		/// to properly finish, so that the selected item in the listview is in edit mode.
		/// </summary>
		private void startSelectedGroupEdit()
		{
			// Does nothing unless exactly one row is selected, since otherwise there is no single
			// row to edit.
			if(groupListView.SelectedIndices.Count == 1)
			{
				ListViewItem item = groupListView.SelectedItems[0];
				item.BeginEdit();
			}
		}

		/// <summary>
		/// This is called in a weird manner as a BeginInvoked delegate to allow the label edit handler
		/// to properly finish, so that the selected item in the listview is in edit mode.
		/// </summary>
		private void startSelectedFlatEdit()
		{
			if(flatListView.SelectedIndices.Count == 1)
			{
				ListViewItem item = flatListView.SelectedItems[0];
				item.BeginEdit();
			}
		}

		/// <summary>
		/// This is called in a weird manner as a BeginInvoked delegate to allow the label edit handler
		/// to properly finish, so that the item visually flips back to original name for edited items.
		/// </summary>
		private void resetSelectedGroupName()
		{
			// Restores the row text from the Tag's DisplayValue, replacing whatever text the
			// finished edit left behind.
			if(groupListView.SelectedIndices.Count == 1)
			{
				ListViewItem item = groupListView.SelectedItems[0];
				IFavouriteItemValue val = (IFavouriteItemValue)item.Tag;
				item.Text = val.DisplayValue;
			}
		}

		/// <summary>
		/// This is called in a weird manner as a BeginInvoked delegate to allow the label edit handler
		/// to properly finish, so that the item visually flips back to original name for edited items.
		/// </summary>
		private void resetSelectedFlatName()
		{
			// Same as resetSelectedGroupName, for the flat list.
			if(flatListView.SelectedIndices.Count == 1)
			{
				ListViewItem item = flatListView.SelectedItems[0];
				IFavouriteItemValue val = (IFavouriteItemValue)item.Tag;
				item.Text = val.DisplayValue;
			}
		}

		#endregion

		#region ListView highlighting

		/// <summary>
		/// Gives selected rows the system highlight colours and resets the others to Color.Empty,
		/// so they fall back to the list's own colours.
		/// </summary>
		private void highlightSelected(ListView.ListViewItemCollection items, ListView.SelectedIndexCollection selectedIndices)
		{
            foreach (ListViewItem lvi in items)
            {
                if (selectedIndices.Contains(lvi.Index))
                {
                    lvi.ForeColor = SystemColors.HighlightText;
                    lvi.BackColor = SystemColors.Highlight;
                }
                else
                {
                    lvi.ForeColor = Color.Empty;
                    lvi.BackColor = Color.Empty;
                }
            }
        }

		#endregion

		#region ListView label status functions

		/// <summary>
		/// Treats all labels as one column. It returns true when X lies within the first row's
		/// label bounds horizontally and Y lies between the first row's label top and the last
		/// row's label bottom. For example, with labels spanning X 4–200, the first starting at Y 0
		/// and the last ending at Y 160, a point (50, 100) returns true. Returns false for an empty
		/// list.
		/// </summary>
		private bool isPointInLabels(Point pt, ListView.ListViewItemCollection items)
		{
			if(items.Count < 1) return false;

			if(pt.X >= items[0].GetBounds(ItemBoundsPortion.Label).Left
				&& pt.X <= items[0].GetBounds(ItemBoundsPortion.Label).Right)
			{
				if(pt.Y >= items[0].GetBounds(ItemBoundsPortion.Label).Top
					&& pt.Y <= items[items.Count-1].GetBounds(ItemBoundsPortion.Label).Bottom)
				{
					return true;
				}
			}

			return false;
		}

		#endregion

		#region model event handlers

		/// <summary>
		/// Do stuff when we get notified about the flat values changing.
		/// </summary>
		private void model_AvailableFlatValuesChanged(ArrayList availFlatVals)
		{
		    // Selection is remembered by Tag, not by index, because the refill creates new rows
		    // and sorts them; rows whose Tag Equals a remembered value are selected again
		    // afterwards.
		    ArrayList selectedTags = new ArrayList();
		    foreach (ListViewItem i in flatListView.SelectedItems)
		    {
		        selectedTags.Add(i.Tag);
		    }
		    clearFlatListViewSelection();
		    // ItemCheck is detached while rows are rebuilt and re-ticked, so restoring the
		    // selected group's ticks does not raise AddItemToGroupEvent or
		    // RemoveItemFromGroupEvent.
		    flatListView.ItemCheck -= new ItemCheckEventHandler(flatListView_ItemCheck);
		    fillFlatListView();
		    updateCheckedFlatItems();
		    flatListView.ItemCheck += new ItemCheckEventHandler(flatListView_ItemCheck);
		    foreach (ListViewItem i in flatListView.Items)
		    {
		        if (selectedTags.Contains(i.Tag))
		        {
		            i.Selected = true;
		        }
		    }
		    // Scrolls so that the first reselected row is visible.
		    if (flatListView.SelectedIndices.Count > 0)
		    {
		        flatListView.EnsureVisible(flatListView.SelectedIndices[0]);
		    }
		}

		/// <summary>
		/// Do stuff when we get notified about the group values changing.
		/// </summary>
		private void model_AvailableGroupValuesChanged(ArrayList availGroupVals)
		{
		    // Remembers the group selection by Tag across the refill, in the same way as the flat
		    // handler.
		    ArrayList selectedTags = new ArrayList();
		    foreach (ListViewItem i in groupListView.SelectedItems)
		    {
		        selectedTags.Add(i.Tag);
		    }
		    clearGroupListViewSelection();

		    fillGroupListView();
		    foreach (ListViewItem i in groupListView.Items)
		    {
		        if (selectedTags.Contains(i.Tag))
		        {
		            i.Selected = true;
		        }
		    }
		    if (groupListView.SelectedIndices.Count > 0)
		    {
		        groupListView.EnsureVisible(groupListView.SelectedIndices[0]);
		    }
		}

		/// <summary>
		/// Do stuff when we get notified about the type of attribute changing.
		/// </summary>
		private void model_CurrentAttributeChanged(EnumeratedValueAttribute newAttr)
		{
			// Setting SelectedItem to a different item raises attributeCombo_SelectedIndexChanged
			// and, through it, SelectedAttributeIndexChangedEvent.
			attributeCombo.SelectedItem = newAttr;
		}

		/// <summary>
		/// Re-ticks the flat list only when the changed group is the single selected one; ItemCheck
		/// stays attached here. The matching row's Tag is then replaced with the passed instance,
		/// so checkForEmptyGroups reads its updated NumberOfMembers, and the row text is refreshed.
		/// </summary>
		private void model_GroupContentsChanged(GroupedFavouriteItemValue groupThatChanged, ArrayList groupMembers)
		{
			if (groupListView.SelectedIndices.Count == 1 && groupListView.SelectedItems[0].Tag.Equals(groupThatChanged))
			{
				updateCheckedFlatItems(groupMembers);
			}
			foreach (ListViewItem lvi in groupListView.Items)
			{
				if (lvi.Tag.Equals(groupThatChanged))
				{
					lvi.Tag = groupThatChanged;
					lvi.Text = groupThatChanged.DisplayValue;
					break;
				}
			}
			
			checkForEmptyGroups();
		}

		#endregion

		#endregion

		#endregion

		#region Control event handlers

		#region attribute combo box

		private void attributeCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(this.SelectedAttributeIndexChangedEvent != null)
			{
				this.SelectedAttributeIndexChangedEvent(sender, e);
			}
			
			// Re-read from the model after listeners have run; LabelEdit copies the button state
			// so renaming is allowed exactly when adding is.
			addGroupButton.Enabled = model.IsAvailableGroupListEditable;
			groupListView.LabelEdit = addGroupButton.Enabled;

			addFlatButton.Enabled = model.IsAvailableFlatListEditable;
			flatListView.LabelEdit = addFlatButton.Enabled;
		}

		#endregion

		#region control buttons
		/// <summary>
		/// Only adds a row to the view. The model learns of the group when the user ends the label
		/// edit and groupListView_AfterLabelEdit raises AddGroupValueEvent.
		/// </summary>
		private void addGroupButton_Click(object sender, EventArgs e)
		{
		    GroupedFavouriteItemValue newGroupFiv = new GroupedFavouriteItemValue(LanguageResources.LR.GetString("LR_NEW_GROUP"));

		    // Finds a free default name by changing GroupName on the same instance until Contains
		    // fails. For example, if the base name and base name 1 are taken, the loop tries 1,
		    // then 2, and stops at base name 2.
		    int uniquifier = 1;
		    while (model.AvailableGroupValues.Contains(newGroupFiv))
		    {
		        newGroupFiv.GroupName = LanguageResources.LR.GetString("LR_NEW_GROUP") + " " + uniquifier;
		        ++uniquifier;
		    }

		    // The row text is Value rather than DisplayValue, so groupListView_BeforeLabelEdit
		    // finds them equal and lets the edit start directly.
		    ListViewItem newGroupLvi = new ListViewItem(newGroupFiv.Value);
		    newGroupLvi.Tag = newGroupFiv;

		    // Sorting None keeps the new row last, where EnsureVisible(Count - 1) looks for it;
		    // the next fill sets Ascending again.
		    groupListView.Sorting = SortOrder.None;
		    groupListView.BeginUpdate();
		    groupListView.Items.Add(newGroupLvi);
		    groupListView.EndUpdate();
		    groupListView.EnsureVisible(groupListView.Items.Count - 1);
		    newGroupLvi.BeginEdit();
		}

		private void removeGroupButton_Click(object sender, EventArgs e)
		{
			if(this.RemoveGroupButtonClickedEvent != null)
			{
				this.RemoveGroupButtonClickedEvent(sender, e);
			}
		}

		/// <summary>
		/// Same as addGroupButton_Click, but each retry builds a new FavouriteItemValue carrying
		/// the selected attribute's DataFormat.
		/// </summary>
		private void addFlatButton_Click(object sender, EventArgs e)
		{
			FavouriteItemValue newFlatFiv = new FavouriteItemValue(LanguageResources.LR.GetString("LR_NEW_ITEM"), this.SelectedAttribute.DataFormat);

			int uniquifier = 1;
			while (model.AvailableFlatValues.Contains(newFlatFiv))
			{
				newFlatFiv = new FavouriteItemValue(LanguageResources.LR.GetString("LR_NEW_ITEM") + " " + uniquifier, this.SelectedAttribute.DataFormat);
				++uniquifier;
			}

			ListViewItem newFlatLvi = new ListViewItem(newFlatFiv.Value);
			newFlatLvi.Tag = newFlatFiv;

			flatListView.Sorting = SortOrder.None;
			flatListView.BeginUpdate();
			flatListView.Items.Add(newFlatLvi);
			flatListView.EndUpdate();
			flatListView.EnsureVisible(flatListView.Items.Count-1);
			newFlatLvi.BeginEdit();
		}

		private void removeFlatButton_Click(object sender, EventArgs e)
		{
			if(this.RemoveFlatButtonClickedEvent != null)
			{
				this.RemoveFlatButtonClickedEvent(sender, e);
			}
		}
		#endregion

		#region Form event handlers
		/// <summary>
		/// Lays out every control by hand with 15-pixel margins. The combo fills the row to the
		/// right of its label, and the two lists split the remaining width equally. With a client
		/// width of 600, each list is (600 - 45) / 2 = 277 wide, and the flat list starts at 15 +
		/// 277 + 15 = 307.
		/// </summary>
		private void form_Layout(object sender, LayoutEventArgs e)
		{
			this.attributeComboLabel.Left = 15;
			this.attributeComboLabel.Top = 15;

			this.attributeCombo.Left = this.attributeComboLabel.Right + 5;
			this.attributeCombo.Width = this.ClientRectangle.Right - this.attributeComboLabel.Right - 5 - 15;
			this.attributeCombo.Top = this.attributeComboLabel.Top;

			this.groupListLabel.Left = this.attributeComboLabel.Left;
			this.groupListLabel.Top = this.attributeComboLabel.Bottom + 15;
			this.groupListView.Left = this.groupListLabel.Left;
			this.groupListView.Width = (this.ClientSize.Width - 45)/2;
			this.groupListView.Top = this.groupListLabel.Bottom + 5;
			// Subtracts from the client height the top margin, the combo label, the 15 gap, the
			// group label, the 5 gaps above and below the list, the add button, the 30 gap, the OK
			// button and the bottom margin.
			this.groupListView.Height = this.ClientSize.Height - 15 - this.attributeComboLabel.Height - 15 - this.groupListLabel.Height - 5 - 5 - this.addGroupButton.Height - 30 - this.okButton.Height - 15;
			if(this.groupListView.Columns.Count > 0)
			{
				// The column is 25 pixels narrower than its list.
				this.groupListView.Columns[0].Width = this.groupListView.Width - 25;
			}

			this.flatListLabel.Left = this.groupListView.Right + 15;
			this.flatListLabel.Top = this.groupListLabel.Top;
			this.flatListView.Left = this.flatListLabel.Left;
			this.flatListView.Width = this.groupListView.Width;
			this.flatListView.Top = this.groupListView.Top;
			this.flatListView.Height = this.groupListView.Height;
			if(this.flatListView.Columns.Count > 0)
			{
				this.flatListView.Columns[0].Width = this.flatListView.Width - 25;
			}

			this.addGroupButton.Top = this.groupListView.Bottom + 5;
			// Centres the add and delete pair under the list; with both 50 wide and a list 277
			// wide, add starts (277 - 50 - 5 - 50) / 2 = 86 pixels in.
			this.addGroupButton.Left = this.groupListView.Left + (this.groupListView.Width - this.addGroupButton.Width - 5 - this.removeGroupButton.Width)/2;
			this.removeGroupButton.Top = this.addGroupButton.Top;
			this.removeGroupButton.Left = this.addGroupButton.Right + 5;

			this.addFlatButton.Top = this.flatListView.Bottom + 5;
			this.addFlatButton.Left = this.flatListView.Left + (this.flatListView.Width - this.addFlatButton.Width - 5 - this.removeFlatButton.Width)/2;
			this.removeFlatButton.Top = this.addFlatButton.Top;
			this.removeFlatButton.Left = this.addFlatButton.Right + 5;

			this.okButton.Top = this.addFlatButton.Bottom + 30;
			// OK sits 30 below the buttons and is right-aligned with a 15-pixel margin.
			this.okButton.Left = this.ClientRectangle.Right - 15 - this.okButton.Width;
		}

		#endregion

		#region listview event handlers
		/// <summary>
		/// Delete is enabled only when rows are selected and the flat list is editable; the
		/// highlight colours are then repainted.
		/// </summary>
		private void flatListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(this.flatListView.SelectedIndices.Count > 0)
			{
				this.removeFlatButton.Enabled = this.model.IsAvailableFlatListEditable;
			}
			else
			{
				this.removeFlatButton.Enabled = false;
			}
			highlightSelected(flatListView.Items, flatListView.SelectedIndices);
		}

		/// <summary>
		/// Flat check boxes appear only while exactly one group is selected, and only if the group
		/// list is editable. When they are switched on from off, ItemCheck is detached while that
		/// group's ticks are loaded. With zero or several groups selected they are switched off.
		/// </summary>
		private void groupListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(this.groupListView.SelectedIndices.Count > 0)
			{
				this.removeGroupButton.Enabled = this.model.IsAvailableGroupListEditable;
				if(this.groupListView.SelectedIndices.Count == 1)
				{
					if(!flatListView.CheckBoxes)
					{
						flatListView.ItemCheck -= new ItemCheckEventHandler(flatListView_ItemCheck);
						flatListView.CheckBoxes = this.model.IsAvailableGroupListEditable;
						updateCheckedFlatItems();
						flatListView.ItemCheck += new ItemCheckEventHandler(flatListView_ItemCheck);
					}
				}
				else
				{
					flatListView.CheckBoxes = false;
				}
			}
			else
			{
				this.removeGroupButton.Enabled = false;
				this.flatListView.CheckBoxes = false;
			}
			highlightSelected(groupListView.Items, groupListView.SelectedIndices);
		}

		/// <summary>
		/// e.NewValue is the state about to be applied: Checked raises AddItemToGroupEvent,
		/// Unchecked raises RemoveItemFromGroupEvent, and Indeterminate raises nothing. It reads
		/// groupListView.SelectedItems[0], so it relies on a group being selected.
		/// </summary>
		private void flatListView_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if(e.NewValue == CheckState.Checked)
			{
				if(this.AddItemToGroupEvent != null)
				{
					GroupedFavouriteItemValue groupVal = (GroupedFavouriteItemValue)groupListView.SelectedItems[0].Tag;
					FavouriteItemValue val = (FavouriteItemValue)flatListView.Items[e.Index].Tag;
					this.AddItemToGroupEvent(groupVal, val);
				}
			}
			else if(e.NewValue == CheckState.Unchecked)
			{
				if(this.RemoveItemFromGroupEvent != null)
				{
					GroupedFavouriteItemValue groupVal = (GroupedFavouriteItemValue)groupListView.SelectedItems[0].Tag;
					FavouriteItemValue val = (FavouriteItemValue)flatListView.Items[e.Index].Tag;
					this.RemoveItemFromGroupEvent(groupVal, val);
				}
			}
		}

		/// <summary>
		/// Rows display DisplayValue but are edited as Value. When they differ, the row text is
		/// swapped to Value, this edit is cancelled and editing is restarted through BeginInvoke;
		/// on that second pass Text equals Value and the edit proceeds.
		/// </summary>
		private void flatListView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
		{
			ListViewItem lvi = flatListView.Items[e.Item];
			IFavouriteItemValue item = (IFavouriteItemValue)lvi.Tag;
			if(!lvi.Text.Equals(item.Value))
			{
				lvi.Text = item.Value;
				e.CancelEdit = true;
				BeginInvoke(new NoArgDelegate(this.startSelectedFlatEdit));
			}
		}

		/// <summary>
		/// e.Label is null when the edit was cancelled or left unchanged; the current row text is
		/// then checked as the name.
		/// </summary>
		private void flatListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
		    // Restores the MultiSelect that flatListView_RenameMenuItemClick switched off.
		    flatListView.MultiSelect = true;
		    ListViewItem lvi = flatListView.Items[e.Item];
		    string updatedName;
		    if (ReferenceEquals(e.Label, null))
		    {
		        updatedName = lvi.Text;
		    }
		    else
		    {
		        updatedName = e.Label.Trim();
		    }

		    // A blank name shows an error, cancels the edit and reopens the editor, so the user
		    // stays in the edit until the name is valid.
		    if (string.Equals(updatedName, string.Empty))
		    {
		        errorProvider.SetError(this.flatListLabel, LanguageResources.LR.GetString("LR_NAME_CANNOT_BE_BLANK"));
		        e.CancelEdit = true;
		        lvi.BeginEdit();
		        return;
		    }

		    // namesAreTheSame is true when any model value Equals the new one, and that includes
		    // the row's own value when the text did not change.
		    FavouriteItemValue newVal = new FavouriteItemValue(updatedName, this.SelectedAttribute.DataFormat);
		    bool namesAreTheSame = model.AvailableFlatValues.Contains(newVal);
		    if (!ReferenceEquals(e.Label, null))
		    {
		        // A typed name is rejected only when it matches a value other than this row's Tag:
		        // renaming A to B while B exists fails, while renaming A to A passes and is
		        // handled as unchanged below.
		        if (namesAreTheSame && (!(newVal.Equals(lvi.Tag))))
		        {
		            errorProvider.SetError(this.flatListLabel, LanguageResources.LR.GetString("LR_NAME_ALREADY_EXISTS"));
		            e.CancelEdit = true;
		            lvi.BeginEdit();
		            return;
		        }
		    }

		    errorProvider.SetError(this.flatListLabel, string.Empty);
		    lvi.Selected = true;

		    // For an unchanged name the edit is cancelled, and the display text is restored after
		    // the ListView finishes.
		    if (namesAreTheSame)
		    {
		        BeginInvoke(new NoArgDelegate(resetSelectedFlatName));
		        e.CancelEdit = true;
		    }
		    else
		    {
                // A Tag already in the model means a rename, so the old Tag and the new value are
                // sent. Otherwise the row came from addFlatButton_Click: its Tag is replaced with
                // the final value, then AddFlatValueEvent is raised. Both run through BeginInvoke,
                // so the model's refill happens after this edit completes.
                if (model.AvailableFlatValues.Contains(lvi.Tag))
                {
                    if (this.ChangeFlatValueEvent != null)
                    {
                        object[] args = { lvi.Tag, newVal };
                        BeginInvoke(new ChangeFlatValueHandler(this.ChangeFlatValueEvent), args);
                    }
                }
                else
                {
                    if (this.AddFlatValueEvent != null)
                    {
                        lvi.Tag = newVal;
                        object[] args = { newVal };
                        BeginInvoke(new AddFlatValueHandler(this.AddFlatValueEvent), args);
                    }
                }
		    }
		}

		private void groupListView_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
		    groupListView.MultiSelect = true;
		    ListViewItem lvi = groupListView.Items[e.Item];
		    string updatedName;
		    if (ReferenceEquals(e.Label, null))
		    {
		        updatedName = lvi.Text;
		    }
		    else
		    {
		        // Group names have percent signs and asterisks removed and double quotes turned
		        // into single quotes before trimming; for example ` "A*b%" ` becomes `'Ab'`.
		        updatedName = e.Label;
		        updatedName = updatedName.Replace("%", string.Empty);
		        updatedName = updatedName.Replace("*", string.Empty);
		        updatedName = updatedName.Replace("\"", "'");
		        updatedName = updatedName.Trim();
		    }

		    // Blank names are handled as in the flat list, with the error shown beside
		    // groupListLabel.
		    if (string.Equals(updatedName, string.Empty))
		    {
		        errorProvider.SetError(this.groupListLabel, LanguageResources.LR.GetString("LR_NAME_CANNOT_BE_BLANK"));
		        e.CancelEdit = true;
		        lvi.BeginEdit();
		        return;
		    }

		    GroupedFavouriteItemValue newVal = new GroupedFavouriteItemValue(updatedName);
		    bool namesAreTheSame = model.AvailableGroupValues.Contains(newVal);
		    if (!ReferenceEquals(e.Label, null))
		    {
		        // Rejects a typed name that matches a different existing group, as the flat
		        // handler does.
		        if (namesAreTheSame && (!(newVal.Equals(lvi.Tag))))
		        {
		            errorProvider.SetError(this.groupListLabel, LanguageResources.LR.GetString("LR_NAME_ALREADY_EXISTS"));
		            e.CancelEdit = true;
		            lvi.BeginEdit();
		            return;
		        }
		    }
		    lvi.Selected = true;
		    if (namesAreTheSame)
		    {
		        BeginInvoke(new NoArgDelegate(resetSelectedGroupName));
		        e.CancelEdit = true;
		        // Re-running checkForEmptyGroups replaces any blank-name or duplicate message on
		        // groupListLabel with the current empty-group state.
		        checkForEmptyGroups();
		    }
		    else
		    {
		        // A Tag already in the model means a rename; otherwise this is a new row from
		        // addGroupButton_Click, whose Tag is updated before AddGroupValueEvent is raised.
		        if (model.AvailableGroupValues.Contains(lvi.Tag))
		        {
		            if (this.ChangeGroupValueEvent != null)
		            {
		                object[] args = { lvi.Tag, newVal };
		                BeginInvoke(new ChangeGroupValueHandler(this.ChangeGroupValueEvent), args);
		            }
		        }
		        else
		        {
		            if (this.AddGroupValueEvent != null)
		            {
		                lvi.Tag = newVal;
		                object[] args = { newVal };
		                BeginInvoke(new AddGroupValueHandler(this.AddGroupValueEvent), args);
		            }
		        }
		    }
		}

		/// <summary>
		/// Same swap-and-restart as flatListView_BeforeLabelEdit, so group rows are also edited as
		/// Value.
		/// </summary>
		private void groupListView_BeforeLabelEdit(object sender, LabelEditEventArgs e)
		{
			ListViewItem lvi = groupListView.Items[e.Item];
			IFavouriteItemValue item = (IFavouriteItemValue)lvi.Tag;
			if(!lvi.Text.Equals(item.Value))
			{
				lvi.Text = item.Value;
				e.CancelEdit = true;
				BeginInvoke(new NoArgDelegate(this.startSelectedGroupEdit));
			}
		}
		#endregion

		#region MouseUp handlers

		private void flatListView_MouseUp(object sender, MouseEventArgs e)
		{
		    // Acts only on right-clicks over a non-empty list, and uses the cursor position
		    // converted to list coordinates.
		    if (e.Button == MouseButtons.Right && flatListView.Items.Count > 0)
		    {
		        Point pt = flatListView.PointToClient(Cursor.Position);
		        // The menu appears only over the label column and only when the flat list is
		        // editable; a right-click elsewhere clears the selection.
		        if (isPointInLabels(pt, flatListView.Items) && this.model.IsAvailableFlatListEditable)
		        {
		            // The search starts at TopItem because rows above it are scrolled out of view.
		            int topLvi = flatListView.TopItem.Index;
		            for (int i = topLvi; i < flatListView.Items.Count; i++)
		            {
		                ListViewItem lvi = flatListView.Items[i];
		                if (lvi.GetBounds(ItemBoundsPortion.Label).Contains(pt))
		                {
		                    // Clicking a selected row keeps the current multi-selection; clicking
		                    // an unselected one makes it the only selection.
		                    if (lvi.Selected)
		                    {
		                        break;
		                    }
		                    else
		                    {
		                        clearFlatListViewSelection();
		                        lvi.Selected = true;
		                        break;
		                    }
		                }
		            }

		            // Rename is enabled only for a single selection, since label editing works on
		            // one row.
		            this.flatListPopupMenu.MenuItems[this.flatListRenameMenuItem.Index].Enabled = (flatListView.SelectedIndices.Count == 1);
		            this.flatListPopupMenu.Show(this, this.PointToClient(Cursor.Position));
		        }
		        else
		        {
		            clearFlatListViewSelection();
		        }
		    }
		}

		private void flatListView_RenameMenuItemClick(object sender, EventArgs e)
		{
			// MultiSelect is turned off for the edit and turned back on by
			// flatListView_AfterLabelEdit.
			if(flatListView.SelectedIndices.Count == 1)
			{
				flatListView.MultiSelect = false;
				ListViewItem lvi = flatListView.SelectedItems[0];
				lvi.BeginEdit();
			}
		}

		private void groupListView_MouseUp(object sender, MouseEventArgs e)
		{
		    // Same as flatListView_MouseUp, except that the menu is shown without checking the
		    // group list's editable flag.
		    if (e.Button == MouseButtons.Right && groupListView.Items.Count > 0)
		    {
		        Point pt = groupListView.PointToClient(Cursor.Position);
		        if (isPointInLabels(pt, groupListView.Items))
		        {
		            int topLvi = groupListView.TopItem.Index;
		            for (int i = topLvi; i < groupListView.Items.Count; i++)
		            {
		                ListViewItem lvi = groupListView.Items[i];
		                if (lvi.GetBounds(ItemBoundsPortion.Label).Contains(pt))
		                {
		                    if (lvi.Selected)
		                    {
		                        break;
		                    }
		                    else
		                    {
		                        clearGroupListViewSelection();
		                        lvi.Selected = true;
		                        break;
		                    }
		                }
		            }

		            this.groupListPopupMenu.MenuItems[this.groupListRenameMenuItem.Index].Enabled = (groupListView.SelectedIndices.Count == 1);
		            this.groupListPopupMenu.Show(this, this.PointToClient(Cursor.Position));
		        }
		        else
		        {
		            clearGroupListViewSelection();
		        }
		    }
		}

		private void groupListView_RenameMenuItemClick(object sender, EventArgs e)
		{
			// MultiSelect is turned off for the edit and turned back on by
			// groupListView_AfterLabelEdit.
			if(groupListView.SelectedIndices.Count == 1)
			{
				groupListView.MultiSelect = false;
				ListViewItem lvi = groupListView.SelectedItems[0];
				lvi.BeginEdit();
			}
		}

		#endregion

		#region Key handler

		private void EditEnumeratedValuesView_KeyPress(object sender, KeyPressEventArgs e)
		{
			// The escape character closes the form from any control, because KeyPreview lets the
			// form see the key first.
			if(e.KeyChar == '\x1b')
			{
				this.Close();
			}
		}

		#endregion

		private void okButton_Click(object sender, EventArgs e)
		{
			// Only closes the form, since every change was already passed on through the events as
			// it happened.
			this.Close();
		}

		#endregion
	}
}
