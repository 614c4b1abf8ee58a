using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Collections.Specialized;
using System.Diagnostics;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Expander;

using log4net;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Summary description for ConfigXPander.
	/// </summary>
	public class ConfigXPander : XPander
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private ContextMenu popupMenu;
		/// <summary>
		/// Maps keys to display names. Menu items are matched back by display name, so two keys
		/// sharing a display name cannot be told apart.
		/// </summary>
		private NameValueCollection dropDownItems;
		private bool showDropdownList;

		private string selectedItem;

		// Flag to know when we are loading data
		private bool loading = false;

		private string previouslySelectedItem;

		Bitmap buttonBitmap;

		#region Event Handling

		public delegate void XPanderDrowdownItemSelectedHandler (string selectedItemText, string previouslySelectedItemText, EventArgs e);

		public event XPanderDrowdownItemSelectedHandler XPanderDropdownItemSelected ;
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets/sets the property which determines if the DropDown list is visible.
		/// </summary>
		public bool ShowDropdownList
		{
			get {return this.showDropdownList;}
			set {this.showDropdownList = value;}
		}

		/// <summary>
		/// Gets/sets the key of the selected dropdown item.
		/// </summary>
		public string SelectedItem
		{
			get 
			{
				return this.selectedItem;}
			set 
			{	// Make sure the item still exists
				// A key that is not present falls back to the first key. With an empty list,
				// GetKey(0) throws, the exception is swallowed, and the selection is left
				// unchanged.
				string val = this.dropDownItems.Get(value);
				if (val != null)
				{
					selectedItem = value;
					return;
				}

				try
				{
					selectedItem = this.dropDownItems.GetKey(0);

				}
				catch (Exception){}
				}
		}
		#endregion

		public ConfigXPander() : base (
			() => PriorityGroupingRulesModel.Instance.Rules,LoginSessionStore.Instance)
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Set the dropdown items to the preset list
			this.dropDownItems = new NameValueCollection();
			popupMenu = new ContextMenu();
			buttonBitmap = ImpaxGraphics.GetBitmap("BMP_announcementdrawer-open.bmp", GuiColors.ButtonBackColor);
		}

		public void AddItem (string key, string displayName)
		{
			// Adding an existing key makes NameValueCollection join both display names with a
			// comma, while a second menu item is still added, so the two lists diverge.
			dropDownItems.Add (key, displayName);
			MenuItem menuItem = new MenuItem (displayName, UserActionMenuItemClick);
			popupMenu.MenuItems.Add(menuItem);
		}

		public bool ContainsItem (string key)
		{
			return (dropDownItems.Get(key) != null);
		}


		public void RemoveItem (string key)
		{
			string displayName = dropDownItems.Get (key);
			if (displayName != null)
			{
				dropDownItems.Remove (key);
				// Only the first menu item whose text matches is removed.
				for (int i = 0; i < popupMenu.MenuItems.Count; i++)
				{
					if (popupMenu.MenuItems[i].Text == displayName)
					{
						popupMenu.MenuItems[i].Click -= UserActionMenuItemClick;
						popupMenu.MenuItems.RemoveAt (i);
						break;
					}
				}
			}
		}

		public void ClearPreviousSelection ()
		{
			previouslySelectedItem = null;
		}

		public void SetPreviouslySelectedItem (string previousItem)
		{
			previouslySelectedItem = previousItem;
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			try
			{
			if( disposing )
			{
					buttonBitmap.Dispose ();
					popupMenu.Dispose ();
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
			}
			catch (Exception ex)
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
			this.SuspendLayout();
			// 
			// ConfigXPander
			// 
			this.Name = "ConfigXPander";
			this.Size = new System.Drawing.Size(88, 56);
			this.ResumeLayout(false);

		}
		#endregion

		Font whichFont = null;

		/// <summary>
		/// Override the on paint method
		/// </summary>
		/// <param name="e">Paint event argument</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (whichFont == null)
				whichFont = GuiFonts.NormalRegular (this);
				
			base.OnPaint(e);

			// The two 20s pad past the caption texts. For example, caption 100 plus subcaption 50
			// gives 190, so the label box starts at 195.
			int captionTextEnd = base.CaptionWidth + base.SubCaptionWidth + 20 + 20;
                    
			this.selectedItemLabelLeft = captionTextEnd + 5;
			if (showDropdownList)
			{
				SizeF actionSize;
				actionSize = new SizeF();
				actionSize.Width = 0;

				// See how wide the action name texts are
				for (int i = 0; i < dropDownItems.Count; i++)
				{
					// The widest display name sets the box width, plus 7. With an empty list the
					// box is 7 pixels wide.
					SizeF newWidth = e.Graphics.MeasureString (dropDownItems.Get(i), whichFont);
					if (newWidth.Width > actionSize.Width)
						actionSize = newWidth;
				}
				int offset = 8;
				int actionHeight = this.CaptionHeight - offset;
				int actionWidth = (int) actionSize.Width + 7;
				int actionTextHeight = (int) actionSize.Height;
				Rectangle actionRectangle = new Rectangle (this.selectedItemLabelLeft, CaptionHeight/7 - 2, actionWidth, actionHeight);
			
				using (SolidBrush sb = new SolidBrush(GuiColors.XPanderBackColor))
					e.Graphics.FillRectangle (sb, actionRectangle);
				ControlPaint.DrawBorder3D (e.Graphics, actionRectangle);
				using (SolidBrush sb = new SolidBrush(GuiColors.LabelForeColor))
				{
					e.Graphics.DrawString (dropDownItems.Get (SelectedItem),
						whichFont, 
						sb,
						 captionTextEnd + 7, 
						 actionHeight/2 - actionTextHeight/2 + 4);
				}

		

				// Show the dropdown button
				Rectangle userActionButtonRectangle = new Rectangle (
					actionRectangle.Right + 2,
					actionRectangle.Top + 3, 
					(actionRectangle.Height - 6), 
                    (actionRectangle.Height - 6));
					
				// These bounds are kept for hit testing in the mouse handlers. They stay 0 until
				// the first paint with the list shown, so no click can hit the button before then.
				userActionButtonLeft   = userActionButtonRectangle.Left;
				userActionButtonRight  = userActionButtonRectangle.Right;
				userActionButtonTop    = userActionButtonRectangle.Top;
				userActionButtonBottom = userActionButtonRectangle.Bottom;

				
				using (SolidBrush sb = new SolidBrush (GuiColors.ButtonBackColor))
					e.Graphics.FillRectangle (sb, userActionButtonRectangle);

				
				using (ImageAttributes attributes = new ImageAttributes ())
				{
					// The colour of pixel (1,1) is treated as transparent for the whole bitmap.
					Color transparent = buttonBitmap.GetPixel (1, 1);
					attributes.SetColorKey (transparent, transparent);
					GraphicsUnit gu = GraphicsUnit.Pixel;
					e.Graphics.DrawImage (buttonBitmap, userActionButtonRectangle, 0, 0, 
						buttonBitmap.Width, buttonBitmap.Height, gu, attributes);
				}

                    
				Pen pen1;
				Pen pen2;
				Pen pen3;
				Pen pen4;

				// In the pressed state the light and dark edges swap, so the button looks sunken.
				if (buttonClicked)
				{
					pen1 = new Pen (Color.Black, 1);
					pen2 = new Pen (Color.Black, 1);
					pen3 = new Pen (Color.White, 1);
					pen4 = new Pen (Color.White, 1);
				}
				else
				{
					pen1 = new Pen (Color.White, 1);
					pen2 = new Pen (Color.White, 1);
					pen3 = new Pen (Color.Black, 1);
					pen4 = new Pen (Color.Black, 1);
				}

				using (pen1)
				{
					// draw top side of 3d rectangle
					e.Graphics.DrawLine(pen1, new Point (userActionButtonRectangle.Left, userActionButtonRectangle.Top), 
						new Point(userActionButtonRectangle.Right, userActionButtonRectangle.Top));
				}
				using (pen2)
				{
					// draw left side of 3d rectangle
					e.Graphics.DrawLine(pen2, new Point (userActionButtonRectangle.Left, userActionButtonRectangle.Top), 
						new Point(userActionButtonRectangle.Left, userActionButtonRectangle.Bottom));
				}
				using (pen3)
				{
					// draw bottom side of 3d rectangle
					e.Graphics.DrawLine(pen3, new Point (userActionButtonRectangle.Left, userActionButtonRectangle.Bottom), 
						new Point(userActionButtonRectangle.Right, userActionButtonRectangle.Bottom));
				}
				using (pen4)
				{
					// draw right side of 3d rectangle
					e.Graphics.DrawLine(pen4, new Point(userActionButtonRectangle.Right, userActionButtonRectangle.Top), 
						new Point(userActionButtonRectangle.Right, userActionButtonRectangle.Bottom));
				}
			}				
		}

		int userActionButtonLeft;
		int userActionButtonRight;
		int userActionButtonTop;
		int userActionButtonBottom;
		bool buttonClicked;
		int selectedItemLabelLeft;  // The left border of the area where the label of the selected item is displayed

		/// <summary>
		/// Intercept mouse clicks to show the user selection menu
		/// </summary>
		/// <param name="e">Mouse event</param>
		protected override void OnMouseDown (MouseEventArgs e)
		{
			// Clicks are ignored while a selection event is being raised.
			if (loading)
				return;
			base.OnMouseDown (e);
			if (e.Button == MouseButtons.Left  &&
				e.X > userActionButtonLeft && e.X < userActionButtonRight  &&
						e.Y > userActionButtonTop && e.Y < userActionButtonBottom)
			{
				// A second click on the button only releases it and does not show the menu.
				if (buttonClicked)
				{
					this.buttonClicked = false;
					this.Invalidate ();
					return;
				}
				else
				{
					this.buttonClicked = true;
					this.Invalidate();
				}
				this.popupMenu.Show (this, new Point (selectedItemLabelLeft, this.CaptionHeight));
			}
			else if (e.Button == MouseButtons.Left)
			{
				if (buttonClicked)
				{
					this.buttonClicked = false;
				}
			}
		}

		/// <summary>
		/// Intercept mouse clicks on the drop down area so that the xpander doesn't change its collapsed state
		/// </summary>
		/// <param name="e">Mouse event</param>
		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (loading || e.Button != MouseButtons.Left)
				return;
			// Releases over the drop-down region never reach the base, so the panel does not
			// toggle its collapsed state.
			if (e.X > selectedItemLabelLeft && e.X < this.userActionButtonRight)
				return;
						
			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Over the drop-down region the base cursor handling is skipped and the default cursor
			// is shown.
			if (e.X > selectedItemLabelLeft && e.X < this.userActionButtonRight)
			{
				this.Cursor = Cursors.Default;
				return;
			}

			base.OnMouseMove(e);
		}

		/// <summary>
		/// Loads the selected area in the config area
		/// </summary>
		public void LoadSelectedArea()
		{
			Debug.WriteLine ("XPander.LoadSelectedArea() loading: " + loading);
			if (loading)
				return;

			// This flag stops a re-entrant call while subscribers handle the event.
			loading = true;

			try
			{
				// Tell the main class that the content changed

				if (XPanderDropdownItemSelected != null)
				{
					EventArgs e = new EventArgs ();
					this.buttonClicked = false;
					this.Invalidate ();
					XPanderDropdownItemSelected (selectedItem, previouslySelectedItem, e);
					// previouslySelectedItem is updated only when a handler is attached.
					previouslySelectedItem = selectedItem;
				}
			}
			finally
			{
				loading = false;
			}
		}

		/// <summary>
		/// Fires when the user selects a new area in the Config area
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void UserActionMenuItemClick(object sender, EventArgs args)
		{
			MenuItem item = sender as MenuItem;
			if (item == null)
				return;

			Debug.WriteLine ("XPander.UserActionMenuItemClick() loading: " + loading);
			if (loading)
				return;

			loading = true;

			try
			{
				// Look up the menu item
				for (int i = 0; i < dropDownItems.Count; i++)
				{
					if (item.Text.Equals (dropDownItems.Get (i)))
					{
						// If the new item is not the same as the currently selected one, fire the xpander event
						if (dropDownItems.GetKey (i) != previouslySelectedItem)
						{
							selectedItem = dropDownItems.GetKey (i);
							this.buttonClicked = false;
							this.Invalidate ();
							if (XPanderDropdownItemSelected != null)
							{
								XPanderDropdownItemSelected(selectedItem, previouslySelectedItem, args); 
								previouslySelectedItem = selectedItem;
							}
							break;
						}
						else
						{
							// There is no change, so expand the selector and invalidate
							this.Expand();
							this.buttonClicked = false;
							this.Invalidate();
							break;
						}
					}
				}
				Invalidate();
			}
			finally
			{
				// The flag is cleared even if a subscriber throws.
				loading = false;
			}
		}
	}
}
