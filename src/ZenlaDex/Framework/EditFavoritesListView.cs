/*
 * A dialog with available items in a left list and favorite items in a right list, both
 * multi-select, plus add, remove, move-up, move-down and OK buttons. The view changes no list
 * itself: the four move buttons only raise public events, and their subscribers read
 * SelectedAvailableItems or SelectedFavoriteItems and act on the model. When the model raises
 * FavoriteItemsChangedEvent, both lists are refilled from the event's arguments and the earlier
 * selection is restored where equal items remain. TitleLabel, FavoritesLabel and AvailableLabel
 * must be set before Initialize, which formats them, and form_Layout recomputes every position on
 * each layout pass.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// View for a component made up of two list boxes for available items and favorite items. 
	/// Displays five buttons for adding, removing, and moving favorite items and for closing the view.  
	/// Uses the text in the TitleLabel, FavoritesLabel, and AvailableLabel properties to customize 
	/// the title and the list labels.
	/// </summary>
    public class EditFavoritesListView : BaseFormView
	{
		private System.Windows.Forms.ListBox availableItemsListBox;
		private System.Windows.Forms.ListBox favoriteItemsListBox;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.Button removeButton;
		private System.Windows.Forms.Button moveUpButton;
		private System.Windows.Forms.Button moveDownButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Label availableItemsListLabel;
		private System.Windows.Forms.Label favoriteItemsListLabel;

		/// <summary>
		/// Subscribed to in the constructor and unsubscribed in Dispose, so the model stops calling
		/// into this view once it is disposed.
		/// </summary>
		private readonly EditFavoritesListModel model;

		/// <summary>
		/// Returns a new list on each call, so changing the result leaves the list box selection
		/// untouched; SelectedAvailableItems works the same way.
		/// </summary>
		public ArrayList SelectedFavoriteItems
		{
			get
			{
				ArrayList items = new ArrayList();
				items.AddRange(favoriteItemsListBox.SelectedItems);
				return items;
			}
		}

		/// <summary>
		/// Passed to LR.GetString with the model's user name in Initialize, so it has to be set
		/// before Initialize runs.
		/// </summary>
		public string TitleLabel
		{
			get;
			set;
		}

		public string FavoritesLabel
		{
			get;
			set;
		}

		public string AvailableLabel
		{
			get;
			set;
		}

		public ArrayList SelectedAvailableItems
		{
			get
			{
				ArrayList items = new ArrayList();
				items.AddRange(availableItemsListBox.SelectedItems);
				return items;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EditFavoritesListView"/> class.
		/// </summary>
		/// <param name="model"><see cref="EditFavoritesListModel"/> instance.</param>
		public EditFavoritesListView(EditFavoritesListModel model)
		{
			this.model = model;
			model.FavoriteItemsChangedEvent += model_FavoriteItemsChanged;

			InitializeComponent();

		}

		public override bool Initialize()
		{
			TopMost = true;

			this.BackColor = GuiColors.PopupDialogBackColor;
			this.Text = LR.GetString(this.TitleLabel, this.model.UserName);

			// With KeyPreview on, the form sees key presses before the focused control, so ESC
			// closes the dialog whichever list has focus.
			KeyPreview = true;
			this.KeyPress += EditItemsFavoritesView_KeyPress;

			this.Font = GuiFonts.NormalRegular(this);

			availableItemsListLabel.ForeColor = GuiColors.LabelForeColor;
			favoriteItemsListLabel.ForeColor = GuiColors.LabelForeColor;
			updateListLabels();

			availableItemsListBox.BackColor = GuiColors.GridBackColor;
			availableItemsListBox.ForeColor = GuiColors.GridForeColor;
			availableItemsListBox.DisplayMember = "DisplayValue";
			// The available list stays sorted by display text, while the favorites list keeps the
			// order it is given, which is the order that move up and move down change.
			availableItemsListBox.Sorted = true;
			availableItemsListBox.HorizontalScrollbar = true;
			availableItemsListBox.Items.Clear();
			availableItemsListBox.Items.AddRange(model.AvailableItems.ToArray());

			favoriteItemsListBox.BackColor = GuiColors.GridBackColor;
			favoriteItemsListBox.ForeColor = GuiColors.GridForeColor;
			favoriteItemsListBox.DisplayMember = "DisplayValue";
			favoriteItemsListBox.Sorted = false;
			favoriteItemsListBox.HorizontalScrollbar = true;
			favoriteItemsListBox.Items.Clear();
			favoriteItemsListBox.Items.AddRange(model.FavoriteItems.ToArray());

			removeButton.BackColor = GuiColors.ButtonBackColor;
			removeButton.ForeColor = GuiColors.ButtonForeColor;
			removeButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ITEM_LEFT.BMP", Color.Cyan);

			addButton.BackColor = GuiColors.ButtonBackColor;
			addButton.ForeColor = GuiColors.ButtonForeColor;
			addButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ITEM_RIGHT.BMP", Color.Cyan);

			moveDownButton.BackColor = GuiColors.ButtonBackColor;
			moveDownButton.ForeColor = GuiColors.ButtonForeColor;
			moveDownButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ITEM_DOWN.BMP", Color.Cyan);

			moveUpButton.BackColor = GuiColors.ButtonBackColor;
			moveUpButton.ForeColor = GuiColors.ButtonForeColor;
			moveUpButton.Image = ImpaxGraphics.GetBitmap("featureButtonBitmaps.BMP_MOVE_ITEM_UP.BMP", Color.Cyan);

			okButton.BackColor = GuiColors.ButtonBackColor;
			okButton.ForeColor = GuiColors.ButtonForeColor;
			okButton.Text = LR.GetString("LR_OK");
			GuiUtilities.SizeButton(this, okButton);

			// Fits the client height to end 5 pixels below the OK button as it is placed at this
			// point; ResumeLayout(false) restores layout without forcing an immediate pass.
			SuspendLayout();
			ClientSize = new Size(ClientSize.Width, okButton.Bottom + 5);
			ResumeLayout(false);

			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The IsDisposed guard keeps a second Dispose call from unsubscribing and
				// disposing the child controls again.
				if (!IsDisposed)
				{
					model.FavoriteItemsChangedEvent -= model_FavoriteItemsChanged;
					favoriteItemsListBox.Dispose();
					availableItemsListBox.Dispose();
					addButton.Dispose();
					removeButton.Dispose();
					moveUpButton.Dispose();
					moveDownButton.Dispose();
					okButton.Dispose();
					availableItemsListLabel.Dispose();
					favoriteItemsListLabel.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			availableItemsListBox = new ListBox();
			favoriteItemsListBox = new ListBox();
			addButton = new Button();
			removeButton = new Button();
			moveDownButton = new Button();
			moveUpButton = new Button();
			okButton = new Button();
			availableItemsListLabel = new Label();
			favoriteItemsListLabel = new Label();

			SuspendLayout();
			// 
			// availableItemsListLabel
			// 
			availableItemsListLabel.AutoSize = true;
			availableItemsListLabel.Name = "availableItemsListLabel";
			// 
			// favoriteItemsListLabel
			// 
			favoriteItemsListLabel.AutoSize = true;
			favoriteItemsListLabel.Name = "favoriteItemsListLabel";
			// 
			// availableItemsListBox
			// 
			availableItemsListBox.SelectionMode = SelectionMode.MultiExtended;
			availableItemsListBox.SelectedIndexChanged += availableItemsListBox_SelectedIndexChanged;
			availableItemsListBox.Name = "availableItemsListBox";
			// 
			// favoriteItemsListBox
			// 
			favoriteItemsListBox.SelectionMode = SelectionMode.MultiExtended;
			favoriteItemsListBox.SelectedIndexChanged += favoriteItemsListBox_SelectedIndexChanged;
			favoriteItemsListBox.Name = "favoriteItemsListBox";
			// 
			// addButton
			// 
			GuiUtilities.SizeButton(this, addButton);
			addButton.Click += addButton_Click;
			addButton.Name = "addButton";
			// 
			// removeButton
			// 
			GuiUtilities.SizeButton(this, removeButton);
			removeButton.Click += removeButton_Click;
			removeButton.Name = "removeButton";
			// 
			// moveDownButton
			// 
			GuiUtilities.SizeButton(this, moveDownButton);
			moveDownButton.Click += moveDownButton_Click;
			moveDownButton.Name = "moveDownButton";
			// 
			// moveUpButton
			// 
			GuiUtilities.SizeButton(this, moveUpButton);
			moveUpButton.Click += moveUpButton_Click;
			moveUpButton.Name = "moveUpButton";
			// 
			// okButton
			// 
			okButton.Click += okButton_Click;
			okButton.Name = "okButton";
			// 
			// EditFavoritesListView
			// 
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
			ClientSize = new System.Drawing.Size(800, 500);

			Controls.Add(okButton);
			Controls.Add(availableItemsListBox);
			Controls.Add(availableItemsListLabel);
			Controls.Add(favoriteItemsListBox);
			Controls.Add(favoriteItemsListLabel);
			Controls.Add(addButton);
			Controls.Add(removeButton);
			Controls.Add(moveUpButton);
			Controls.Add(moveDownButton);
			Location = new System.Drawing.Point(0, 0);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "EditFavoritesListView";
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Layout += form_Layout;
			ResumeLayout();
		}

		private void updateListLabels()
		{
			// Counts come from the model, e.g. three favorites pass "3" to the format; the labels
			// are AutoSize, so their width follows the text.
			favoriteItemsListLabel.Text = LR.GetString(this.FavoritesLabel, model.FavoriteItems.Count.ToString());
			availableItemsListLabel.Text = LR.GetString(this.AvailableLabel, model.AvailableItems.Count.ToString());
		}

		/// <summary>
		/// Fills both lists from the given lists rather than from the model; the available list
		/// re-sorts itself because it is Sorted.
		/// </summary>
		private void updateListBoxes(ArrayList newFavouriteItems, ArrayList newAvailableItems)
		{
			availableItemsListBox.Items.Clear();
			availableItemsListBox.Items.AddRange(newAvailableItems.ToArray());

			favoriteItemsListBox.Items.Clear();
			favoriteItemsListBox.Items.AddRange(newFavouriteItems.ToArray());
		}

		/// <summary>
		/// Selecting in one list clears the other, so at most one list has a selection when a move
		/// button is clicked. ClearSelected raises the other list's handler, but that list's
		/// SelectedIndex is then -1, so the two handlers do not loop.
		/// </summary>
		private void availableItemsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (availableItemsListBox.SelectedIndex != -1)
			{
				favoriteItemsListBox.ClearSelected();
			}
		}

		private void favoriteItemsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (favoriteItemsListBox.SelectedIndex != -1)
			{
				availableItemsListBox.ClearSelected();
			}
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		public event System.EventHandler AddButtonClickedEvent;

		/// <summary>
		/// The null check skips raising the event when there are no subscribers; the other three
		/// buttons do the same.
		/// </summary>
		private void addButton_Click(object sender, System.EventArgs e)
		{
			if (AddButtonClickedEvent != null)
				AddButtonClickedEvent(sender, e);
		}

		public event System.EventHandler RemoveButtonClickedEvent;

		private void removeButton_Click(object sender, System.EventArgs e)
		{
			if (RemoveButtonClickedEvent != null)
				RemoveButtonClickedEvent(sender, e);
		}

		public event System.EventHandler MoveUpButtonClickedEvent;

		private void moveUpButton_Click(object sender, System.EventArgs e)
		{
			if (MoveUpButtonClickedEvent != null)
				MoveUpButtonClickedEvent(sender, e);
		}

		public event System.EventHandler MoveDownButtonClickedEvent;

		private void moveDownButton_Click(object sender, System.EventArgs e)
		{
			if (MoveDownButtonClickedEvent != null)
				MoveDownButtonClickedEvent(sender, e);
		}


		/// <summary>
		/// Worked example for a client width of 800 and an add button 40 wide: each list is (790 -
		/// 40 - 30) / 2 = 360 wide, the available list spans 15 to 375, and the favorites list runs
		/// from 375 + 10 + 40 = 425 to 785, leaving a 15-pixel right margin.
		/// </summary>
		private void form_Layout(object sender, LayoutEventArgs e)
		{
			availableItemsListLabel.Left = 15;
			availableItemsListLabel.Top = 15;
			availableItemsListBox.Left = availableItemsListLabel.Left;
			availableItemsListBox.Width = ((ClientSize.Width - 10) - addButton.Width - 30) / 2;
			availableItemsListBox.Top = availableItemsListLabel.Bottom + 5;
			// The list height leaves room for the label, the move buttons, the 30-pixel gap and
			// the OK button, so the OK button ends 15 pixels above the client bottom when both
			// labels are equally tall.
			availableItemsListBox.Height = ClientSize.Height - 15 - favoriteItemsListLabel.Height - 5 - 5 - moveUpButton.Height - 30 - okButton.Height - 15;

			favoriteItemsListLabel.Left = availableItemsListBox.Right + 10 + addButton.Width;
			favoriteItemsListLabel.Top = availableItemsListLabel.Top;
			favoriteItemsListBox.Left = favoriteItemsListLabel.Left;
			favoriteItemsListBox.Height = availableItemsListBox.Height;
			favoriteItemsListBox.Width = availableItemsListBox.Width;
			favoriteItemsListBox.Top = availableItemsListBox.Top;

			// The two move buttons, with the 5-pixel gap between them, are centered under the
			// favorites list.
			moveUpButton.Left = favoriteItemsListBox.Left + (favoriteItemsListBox.Width - (moveUpButton.Width + moveDownButton.Width + 5)) / 2;
			moveUpButton.Top = favoriteItemsListBox.Bottom + 5;
			moveDownButton.Left = moveUpButton.Right + 5;
			moveDownButton.Top = moveUpButton.Top;

			addButton.Top = favoriteItemsListBox.Top + (favoriteItemsListBox.Height - (addButton.Height + removeButton.Height + 5)) / 2;
			// Centers the add button in the gap between the lists: with the numbers above, 785 +
			// (15 - 785 - 40) / 2 = 380, leaving 5 pixels on each side within the 375-to-425 gap.
			addButton.Left = favoriteItemsListBox.Right + (availableItemsListBox.Left - favoriteItemsListBox.Right - addButton.Width) / 2;

			removeButton.Top = addButton.Bottom + 5;
			removeButton.Left = addButton.Left;

			okButton.Left = favoriteItemsListBox.Right - okButton.Width;
			okButton.Top = moveUpButton.Bottom + 30;
		}

		/// <summary>
		/// If the items in the model have changed, repopulate the
		/// list boxes to reflect those changes.  However, try
		/// to keep items selected in the list box that were
		/// selected before the reset.
		/// </summary>
		/// <param name="newFavoriteItems"></param>
		/// <param name="newAvailableItems"></param>
		private void model_FavoriteItemsChanged(ArrayList newFavoriteItems, ArrayList newAvailableItems)
		{
			// save selected items
			ArrayList selectedItems = new ArrayList();
			selectedItems.AddRange(availableItemsListBox.SelectedItems);
			selectedItems.AddRange(favoriteItemsListBox.SelectedItems);

			// update items lists with new items
			updateListBoxes(newFavoriteItems, newAvailableItems);
			updateListLabels();

			// restore favorites selections
			foreach (object item in selectedItems)
			{
				// IndexOf matches with Equals, so a selection survives only if the new lists hold
				// equal items. For example, an item selected in the available list and then added
				// to favorites is found in the favorites list and stays selected there.
				int index = favoriteItemsListBox.Items.IndexOf(item);

				if (index != -1)
				{
					favoriteItemsListBox.SetSelected(index, true);
				}
			}

			// restore available selections, if there is no favorite selection
			if (favoriteItemsListBox.SelectedIndex == -1)
			{
				// Available selections are restored only when no favorite matched, which keeps the
				// rule that just one list has a selection.
				foreach (object item in selectedItems)
				{
					int index = availableItemsListBox.Items.IndexOf(item);

					if (index != -1)
					{
						availableItemsListBox.SetSelected(index, true);
					}
				}
			}
		}

		/// <summary>
		/// Character 27 is ESC, and it closes the dialog the same way the OK button does.
		/// </summary>
		private void EditItemsFavoritesView_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == 27 /* ESC */)
			{
				Close();
			}
		}
	}
}
