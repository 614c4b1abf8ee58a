/*
 * A popup form where the user picks a search attribute in a combo box and edits a favourites list
 * against two lists of available values, grouped and individual. The view changes no data itself:
 * each button click and combo change is re-raised as a public event, and a listener reads
 * SelectedAttribute, SelectedFavourites and SelectedAvailableValues to act on the model. The model
 * then pushes fresh lists back through its two change events, which refill the list boxes and
 * their count labels. The constructor subscribes to the model and builds the controls, Initialize
 * must run afterwards to style them and load the model's first contents, and form_Layout positions
 * everything on each Layout event.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
	public class EditFinderFavouritesView : BaseFormView
	{
		/// <summary>
		/// The model is stored before InitializeComponent runs because that method reads
		/// model.AllowEdit to decide whether editButton exists; swapping the two lines would throw
		/// a NullReferenceException.
		/// </summary>
		public EditFinderFavouritesView(EditFinderFavouritesModel model) : base()
		{
			this.model = model;
			model.CurrentAttributeChangedEvent   += new EditFinderFavouritesModel.CurrentAttributeChangedHandler  (model_CurrentAttributeChanged);
			model.CurrentFavouritesChangedEvent  += new EditFinderFavouritesModel.CurrentFavouritesChangedHandler (model_CurrentFavouritesChanged);
			InitializeComponent();
		}

		/// <summary>
		/// Always returns true.
		/// </summary>
		public override bool Initialize()
		{
			TopMost         = true;

            BackColor = GuiColors.PopupDialogBackColor;

			Text            = LR.GetString("LR_EDIT_FAVOURITE_SEARCH_ITEMS_FOR_BLAH", model.UserName);
			KeyPreview      = true;

			KeyPress       += new KeyPressEventHandler(EditFinderFavouritesView_KeyPress);

            Font = GuiFonts.NormalRegular(this);

			attributeComboLabel.ForeColor     = GuiColors.LabelForeColor;
			attributeComboLabel.Text          = LR.GetString("LR_SHOW_ITEMS_FOR_SEARCH_CRITERIA");

			favouritesListLabel.ForeColor     = GuiColors.LabelForeColor;

			groupListLabel.ForeColor          = GuiColors.LabelForeColor;

			flatListLabel.ForeColor           = GuiColors.LabelForeColor;

			// The counts come from the model's lists, not from the list boxes, so calling this
			// before the boxes are filled still shows the right numbers.
			updateListLabels();

			attributeCombo.BackColor          = GuiColors.GridBackColor;
			attributeCombo.ForeColor          = GuiColors.GridForeColor;
			attributeCombo.DisplayMember      = "DisplayValue";
			attributeCombo.Sorted             = true;
			attributeCombo.Items.Clear();
			attributeCombo.Items.AddRange(model.AvailableAttributes.ToArray());
			// When this changes the combo's selection it raises SelectedIndexChanged, which
			// forwards SelectedAttributeIndexChangedEvent to any listener already attached, so a
			// listener can be called during Initialize.
			attributeCombo.SelectedItem     = model.CurrentAttribute;

			groupListBox.BackColor            = GuiColors.GridBackColor;
			groupListBox.ForeColor            = GuiColors.GridForeColor;
			groupListBox.DisplayMember        = "DisplayValue";
			groupListBox.Sorted               = true;
			groupListBox.Items.Clear();
			groupListBox.Items.AddRange(model.AvailableGroupValues.ToArray());

			flatListBox.BackColor             = GuiColors.GridBackColor;
			flatListBox.ForeColor             = GuiColors.GridForeColor;
			flatListBox.DisplayMember         = "DisplayValue";
			flatListBox.Sorted                = true;
			flatListBox.Items.Clear();
			flatListBox.Items.AddRange(model.AvailableFlatValues.ToArray());

			favouritesListBox.BackColor       = GuiColors.GridBackColor;
			favouritesListBox.ForeColor       = GuiColors.GridForeColor;
			// Unlike the other three lists this box is not sorted, so its rows keep the order of
			// model.CurrentFavourites.
			favouritesListBox.Items.Clear();
			favouritesListBox.Items.AddRange(model.CurrentFavourites.ToArray());
			favouritesListBox.DisplayMember   = "DisplayValue";

			removeButton.BackColor            = GuiColors.ButtonBackColor;
			removeButton.ForeColor            = GuiColors.ButtonForeColor;
			removeButton.Image                = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_RIGHT.BMP", Color.Cyan);

			addButton.BackColor = GuiColors.ButtonBackColor;
			addButton.ForeColor = GuiColors.ButtonForeColor;
			addButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ALL_ITEMS_LEFT.BMP", Color.Cyan);

			moveDownButton.BackColor = GuiColors.ButtonBackColor;
			moveDownButton.ForeColor = GuiColors.ButtonForeColor;
			moveDownButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_TO_BOTTOM.BMP", Color.Cyan);

			moveUpButton.BackColor = GuiColors.ButtonBackColor;
			moveUpButton.ForeColor = GuiColors.ButtonForeColor;
			moveUpButton.Image               = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_TO_TOP.BMP", Color.Cyan);

			okButton.BackColor                = GuiColors.ButtonBackColor;
			okButton.ForeColor                = GuiColors.ButtonForeColor;
			okButton.Text                     = LR.GetString("LR_OK");

			GuiUtilities.SizeButton(this, okButton);

			// editButton exists only when AllowEdit is true, so every access to it in this class
			// sits behind the same test.
			if (model.AllowEdit)
			{
				editButton.BackColor              = GuiColors.ButtonBackColor;
				editButton.ForeColor              = GuiColors.ButtonForeColor;
				editButton.Text                   = LR.GetString("LR_EDIT_MASTER_LIST_OF_SEARCH_ITEMS") + "...";
				// AutoSize fits the width to the text, and form_Layout uses that width to
				// right-align the button with the flat list.
				editButton.AutoSize = true;
			}

			// okButton.Bottom comes from the last run of form_Layout. Height counts the border and
			// title bar, so the client area ends up shorter than okButton.Bottom + 5, and the
			// resize lays the form out again with the new ClientSize.
			Height                          = okButton.Bottom + 5;

			return true;
		}

		/// <summary>
		/// Removing the handlers stops the model from calling into this form once it is gone;
		/// removal with a new delegate works because delegates compare equal by target and method.
		/// AllowEdit must read the same here as when InitializeComponent ran, since editButton is
		/// null otherwise.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && !IsDisposed)
			{
				model.CurrentAttributeChangedEvent  -= new EditFinderFavouritesModel.CurrentAttributeChangedHandler (model_CurrentAttributeChanged);
				model.CurrentFavouritesChangedEvent -= new EditFinderFavouritesModel.CurrentFavouritesChangedHandler(model_CurrentFavouritesChanged);
				attributeCombo.Dispose();
				groupListBox.Dispose();
				flatListBox.Dispose();
				favouritesListBox.Dispose();
				addButton.Dispose();
				removeButton.Dispose();
				moveUpButton.Dispose();
				moveDownButton.Dispose();
				if (model.AllowEdit) editButton.Dispose();
				okButton.Dispose();
				attributeComboLabel.Dispose();
				favouritesListLabel.Dispose();
				groupListLabel.Dispose();
				flatListLabel.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Controls are created and wired between SuspendLayout and ResumeLayout, and form_Layout
		/// is attached last, so its first run sees every control added. The 600 by 500 client size
		/// is only the starting point for that layout.
		/// </summary>
		private void InitializeComponent()
		{
			attributeCombo = new System.Windows.Forms.ComboBox();
			groupListBox = new System.Windows.Forms.ListBox();
			flatListBox = new System.Windows.Forms.ListBox();
			favouritesListBox = new System.Windows.Forms.ListBox();
			addButton = new System.Windows.Forms.Button();
			removeButton = new System.Windows.Forms.Button();
			moveDownButton = new System.Windows.Forms.Button();
			moveUpButton = new System.Windows.Forms.Button();
			okButton = new System.Windows.Forms.Button();
			groupListLabel = new System.Windows.Forms.Label();
			flatListLabel = new System.Windows.Forms.Label();
			favouritesListLabel = new System.Windows.Forms.Label();
			attributeComboLabel = new System.Windows.Forms.Label();
			if (model.AllowEdit)
			{
				editButton = new System.Windows.Forms.Button();
			}

			SuspendLayout();

			groupListLabel.AutoSize      = true;
			groupListLabel.Name          = "GroupListLabel";

			flatListLabel.AutoSize       = true;
			flatListLabel.Name           = "FlatListLabel";

			favouritesListLabel.AutoSize = true;
			favouritesListLabel.Name     = "FavouritesListLabel";

			attributeComboLabel.AutoSize = true;
			attributeComboLabel.Name     = "AttributeComboBoxLabel";

			attributeCombo.DropDownStyle     = ComboBoxStyle.DropDownList;
			attributeCombo.SelectedIndexChanged += new EventHandler(attributeCombo_SelectedIndexChanged);
			attributeCombo.Name              = "AttributeComboBox";

			groupListBox.SelectionMode       = SelectionMode.MultiExtended;
			groupListBox.SelectedIndexChanged += new EventHandler(groupListBox_SelectedIndexChanged);
			groupListBox.Name                = "GroupListBox";

			flatListBox.SelectionMode        = SelectionMode.MultiExtended;
			flatListBox.SelectedIndexChanged += new EventHandler(flatListBox_SelectedIndexChanged);
			flatListBox.Name                 = "FlatListBox";

			favouritesListBox.SelectionMode    = SelectionMode.MultiExtended;
			favouritesListBox.SelectedIndexChanged += new EventHandler(favouritesListBox_SelectedIndexChanged);
			favouritesListBox.Name           = "FavouritesListBox";

			GuiUtilities.SizeButton(this, addButton);
			addButton.Click                 += new EventHandler(addButton_Click);
			addButton.Name                   = "AddButton";

			GuiUtilities.SizeButton(this, removeButton);
			removeButton.Click              += new EventHandler(removeButton_Click);
			removeButton.Name                = "RemoveButton";

			GuiUtilities.SizeButton(this, moveDownButton);
			moveDownButton.Click            += new EventHandler(moveDownButton_Click);
			moveDownButton.Name              = "MoveDownButton";

			GuiUtilities.SizeButton(this, moveUpButton);
			moveUpButton.Click              += new EventHandler(moveUpButton_Click);
			moveUpButton.Name                = "MoveUpButton";

			okButton.Click                  += new EventHandler(okButton_Click);
			okButton.Name                    = "OkButton";

			if (model.AllowEdit)
			{
				editButton.Click                += new EventHandler(editButton_Click);
				editButton.Name                  = "EditButton";
			}

			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			ClientSize = new System.Drawing.Size(600, 500);
			Controls.Add(attributeComboLabel);
			Controls.Add(attributeCombo);
			Controls.Add(okButton);
			Controls.Add(groupListBox);
			Controls.Add(groupListLabel);
			Controls.Add(flatListBox);
			Controls.Add(flatListLabel);
			Controls.Add(favouritesListBox);
			Controls.Add(favouritesListLabel);
			Controls.Add(addButton);
			Controls.Add(removeButton);
			Controls.Add(moveUpButton);
			Controls.Add(moveDownButton);
			if (model.AllowEdit)
			{
				Controls.Add(editButton);
			}
			Location = new System.Drawing.Point(0, 0);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "EditFinderFavouritesView";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Layout += new LayoutEventHandler(form_Layout);
			ResumeLayout();
		}

		private void updateListLabels()
		{
			favouritesListLabel.Text      = LR.GetString("LR_MY_FAVOURITE_SEARCH_ITEMS", model.CurrentFavourites.Count.ToString());
			groupListLabel.Text           = LR.GetString("LR_GROUPED_SEARCH_ITEMS",      model.AvailableGroupValues.Count.ToString());
			flatListLabel.Text            = LR.GetString("LR_INDIVIDUAL_SEARCH_ITEMS",   model.AvailableFlatValues.Count.ToString());
		}

		/// <summary>
		/// Replaces all three lists wholesale; clearing drops any selection, which is why
		/// model_CurrentFavouritesChanged saves and restores it around this call. A null list
		/// throws a NullReferenceException.
		/// </summary>
		private void updateListBoxes(ArrayList newCurrentFavourites, ArrayList newGroupValues, ArrayList newFlatValues)
		{
			favouritesListBox.Items.Clear();
			favouritesListBox.Items.AddRange(newCurrentFavourites.ToArray());

			groupListBox.Items.Clear();
			groupListBox.Items.AddRange(newGroupValues.ToArray());

			flatListBox.Items.Clear();
			flatListBox.Items.AddRange(newFlatValues.ToArray());
		}

		/// <summary>
		/// Selections stay on one side: picking an available value clears the favourites selection,
		/// and the favourites handler clears both available lists, though group and flat may be
		/// selected together. ClearSelected raises the other box's SelectedIndexChanged, but its
		/// index is then -1, so the handlers don't loop.
		/// </summary>
		private void groupListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (groupListBox.SelectedIndex != -1)
			{
				favouritesListBox.ClearSelected();
			}
		}

		private void flatListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (flatListBox.SelectedIndex != -1)
			{
				favouritesListBox.ClearSelected();
			}
		}

		private void favouritesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (favouritesListBox.SelectedIndex != -1)
			{
				groupListBox.ClearSelected();
				flatListBox.ClearSelected();
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Re-raises the change with the combo as sender; the listener reads SelectedAttribute to
		/// learn the new value.
		/// </summary>
		private void attributeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (SelectedAttributeIndexChangedEvent != null)
			{
				SelectedAttributeIndexChangedEvent(sender, e);
			}
		}

		/// <summary>
		/// Null when the combo has no selection; throws InvalidCastException if an item of another
		/// type was added.
		/// </summary>
		public EnumeratedValueAttribute SelectedAttribute
		{
			get 
			{
				return (EnumeratedValueAttribute)attributeCombo.SelectedItem;
			}
		}

		/// <summary>
		/// Copies the selected items into a new list, so the result stays usable after the boxes
		/// are refilled; it is empty when nothing is selected.
		/// </summary>
		public ArrayList SelectedFavourites
		{
			get
			{
				ArrayList newList = new ArrayList();
				ICollection selectedFavourites = favouritesListBox.SelectedItems;
				newList.AddRange(selectedFavourites);
				return newList;
			}
		}

		/// <summary>
		/// Group selections come first, then flat ones; because of the exclusive selection handlers
		/// this is usually empty while favourites are selected.
		/// </summary>
		public ArrayList SelectedAvailableValues
		{
			get
			{
				ArrayList newList = new ArrayList();
				ICollection selectedGroupValues = groupListBox.SelectedItems;
				ICollection selectedFlatValues = flatListBox.SelectedItems;
				newList.AddRange(selectedGroupValues);
				newList.AddRange(selectedFlatValues);
				return newList;
			}
		}

		/// <summary>
		/// Each button handler re-raises its click with the button as sender; the null test skips
		/// the call when nothing has subscribed.
		/// </summary>
		public event EventHandler AddButtonClickedEvent;
        private void addButton_Click(object sender, System.EventArgs e)
        {
			if (AddButtonClickedEvent != null)
			{
				AddButtonClickedEvent(sender, e);
			}
		}

		public event EventHandler RemoveButtonClickedEvent;
		private void removeButton_Click(object sender, System.EventArgs e)
		{
			if (RemoveButtonClickedEvent != null)
			{
				RemoveButtonClickedEvent(sender, e);
			}
		}

		public event EventHandler MoveUpButtonClickedEvent;
		private void moveUpButton_Click(object sender, System.EventArgs e)
		{
			if (MoveUpButtonClickedEvent != null)
			{
				MoveUpButtonClickedEvent(sender, e);
			}
		}

		public event EventHandler MoveDownButtonClickedEvent;
		private void moveDownButton_Click(object sender, System.EventArgs e)
		{
			if (MoveDownButtonClickedEvent != null)
			{
				MoveDownButtonClickedEvent(sender, e);
			}
		}

		public event EventHandler EditButtonClickedEvent;
		private void editButton_Click(object sender, System.EventArgs e)
		{
			if (EditButtonClickedEvent != null)
			{
				EditButtonClickedEvent(sender, e);
			}
		}

		public event EventHandler SelectedAttributeIndexChangedEvent;

		/// <summary>
		/// Places every control from the current ClientSize with 15-pixel outer margins and 5- or
		/// 10-pixel gaps. With a 600-wide client and a 30-wide addButton, the favourites width is
		/// (600 - 10 - 30 - 30) / 2 = 265, spanning 15 to 280; the group column starts at 280 + 10
		/// + 30 = 320 and ends at 585, leaving 15 on the right.
		/// </summary>
		private void form_Layout(object sender, LayoutEventArgs e)
		{
			attributeComboLabel.Left                         = 15;
			attributeComboLabel.Top                          = 15;

			attributeCombo.Left                              = attributeComboLabel.Right + 5;
			attributeCombo.Width                             = ClientRectangle.Right - attributeComboLabel.Right - 5 - 15;
			attributeCombo.Top                               = attributeComboLabel.Top;

			favouritesListLabel.Left                         = attributeComboLabel.Left;
			favouritesListLabel.Top                          = attributeComboLabel.Bottom + 15;

			favouritesListBox.Left                           = favouritesListLabel.Left;
			favouritesListBox.Width                          = (ClientSize.Width - 10 - addButton.Width - 30) / 2;
			favouritesListBox.Top                            = favouritesListLabel.Bottom + 5;

			groupListLabel.Left                              = favouritesListBox.Right + 10 + addButton.Width;
			groupListLabel.Top                               = favouritesListLabel.Top;

			groupListBox.Left                                = groupListLabel.Left;
			// Each available list gets half the height left after the margins, labels and button
			// rows. With a 500-high client, 13-high labels and 23-high buttons: (500 - 15 - 13 -
			// 15 - 13 - 5 - 15 - 13 - 5 - 5 - 23 - 30 - 23 - 15) / 2 = 155.
			groupListBox.Height                              = (ClientSize.Height - 15 - attributeComboLabel.Height - 15 - groupListLabel.Height - 5 - 15 - flatListLabel.Height - 5 - 5 - moveUpButton.Height - 30 - okButton.Height - 15) / 2;
			groupListBox.Width                               = favouritesListBox.Width;
			groupListBox.Top                                 = favouritesListBox.Top;

			flatListLabel.Left                               = groupListLabel.Left;
			flatListLabel.Top                                = groupListBox.Bottom + 15;

			flatListBox.Left                                 = flatListLabel.Left;
			flatListBox.Height                               = groupListBox.Height;
			flatListBox.Width                                = groupListBox.Width;
			flatListBox.Top                                  = flatListLabel.Bottom + 5;

			// The favourites list spans from the top of the group list to the bottom of the flat
			// list; this must follow the flat list's placement, and the button positions below
			// depend on it.
			favouritesListBox.Height                         = flatListBox.Bottom - groupListBox.Top;

			// Centres the move-up and move-down pair, 5 pixels apart, under the favourites list.
			moveUpButton.Left                                = favouritesListBox.Left + (favouritesListBox.Width - (moveUpButton.Width + moveDownButton.Width + 5)) / 2;
			moveUpButton.Top                                 = favouritesListBox.Bottom + 5;

			moveDownButton.Left                              = moveUpButton.Right + 5;
			moveDownButton.Top                               = moveUpButton.Top;

			addButton.Top                                    = favouritesListBox.Top + (favouritesListBox.Height - (addButton.Height + removeButton.Height + 5)) / 2;
			// Centres addButton in the gap between the columns; in the example above it lands at
			// 280 + (320 - 280 - 30) / 2 = 285.
			addButton.Left                                   = favouritesListBox.Right + (groupListBox.Left - favouritesListBox.Right - addButton.Width) / 2;

			removeButton.Top                                 = addButton.Bottom + 5;
			removeButton.Left                                = addButton.Left;

			if (model.AllowEdit)
			{
				editButton.Left                                  = flatListBox.Right - editButton.Width;
				editButton.Top                                   = flatListBox.Bottom + 10;
			}

			okButton.Left                                    = flatListBox.Right - okButton.Width;
			// The OK button sits 10 pixels under the edit button when that exists, else under the
			// flat list, right-aligned with it.
			okButton.Top                                     = ((model.AllowEdit)? editButton.Bottom : flatListBox.Bottom) + 10;
		}

		/// <summary>
		/// Keeps the user's selection across a refill: the selected items of all three boxes are
		/// saved before updateListBoxes clears them, then found again with IndexOf in the new
		/// lists. Favourites are restored first, and the available lists only if no favourite ended
		/// up selected. If a value selected in the group list has just moved into favourites, it is
		/// found and selected there, so the selection follows the item.
		/// </summary>
		private void model_CurrentFavouritesChanged(ArrayList newCurrentFavourites, ArrayList newGroupValues, ArrayList newFlatValues)
        {
			ArrayList oldSelectedValues = new ArrayList();
			oldSelectedValues.AddRange(favouritesListBox.SelectedItems);
			oldSelectedValues.AddRange(groupListBox.SelectedItems);
			oldSelectedValues.AddRange(flatListBox.SelectedItems);

			updateListBoxes(newCurrentFavourites, newGroupValues, newFlatValues);
			updateListLabels();
			
			foreach (object thisValue in oldSelectedValues)
			{
				int index = 0;
				index = favouritesListBox.Items.IndexOf(thisValue);
				if (index != -1)
				{
					favouritesListBox.SetSelected(index, true);
				}
			}

			if (favouritesListBox.SelectedIndex == -1)
			{
				// Each saved value is looked for in the group list first and in the flat list only
				// when absent there.
				foreach (object thisValue in oldSelectedValues)
				{
					int index = 0;
					index = groupListBox.Items.IndexOf(thisValue);
					if (index != -1)
					{
						groupListBox.SetSelected(index, true);
					}
					else
					{
						index = flatListBox.Items.IndexOf(thisValue);
						if (index != -1)
						{
							flatListBox.SetSelected(index, true);
						}
					}
				}
			}
		}
        /// <summary>
        /// The attribute is set first, so SelectedIndexChanged on the combo fires before the lists
        /// are refilled. If an attribute-changed listener raises this event again, that may
        /// re-enter here. The list labels are refreshed after the lists on this path.
        /// </summary>
        private void model_CurrentAttributeChanged(EnumeratedValueAttribute newAttribute, ArrayList newCurrentFavourites, ArrayList newGroupValues, ArrayList newFlatValues)
        {
			attributeCombo.SelectedItem = newAttribute;
			// Unlike model_CurrentFavouritesChanged, no earlier selection is restored here, so the
			// refilled lists start with nothing selected.
			updateListBoxes(newCurrentFavourites, newGroupValues, newFlatValues);
			updateListLabels();
		}

		private void EditFinderFavouritesView_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview, set in Initialize, lets the form see this key before the focused child
			// control does, so Escape reaches this handler from the lists and buttons too.
			if (e.KeyChar == (char)Keys.Escape)
			{
				Close();
			}
		}

		/// <summary>
		/// Subscribed to in the constructor and unsubscribed in Dispose; its AllowEdit decides
		/// whether editButton exists.
		/// </summary>
		private EditFinderFavouritesModel model;

        System.Windows.Forms.ComboBox attributeCombo;
        System.Windows.Forms.ListBox groupListBox;
        System.Windows.Forms.ListBox flatListBox;
        System.Windows.Forms.ListBox favouritesListBox;
        System.Windows.Forms.Button addButton;
        System.Windows.Forms.Button removeButton;
        System.Windows.Forms.Button moveUpButton;
        System.Windows.Forms.Button moveDownButton;
        /// <summary>
        /// Null when model.AllowEdit is false.
        /// </summary>
        System.Windows.Forms.Button editButton;
        System.Windows.Forms.Button okButton;
        System.Windows.Forms.Label attributeComboLabel;
        System.Windows.Forms.Label favouritesListLabel;
        System.Windows.Forms.Label groupListLabel;
		System.Windows.Forms.Label flatListLabel;
	}
}
