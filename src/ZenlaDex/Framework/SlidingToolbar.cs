/*
 * A toolbar control that holds a list of named buttons sorted by ordinal. It shrinks to a
 * collapsed height, or stays expanded with scrolling when pinned, and lays the buttons out in rows
 * that wrap. AddButton and RemoveButton keep the buttons list, the Controls collection and the
 * tool tip collection in step, then widen every button to match the widest text and trigger
 * layout. AddButton also records an owner for each button. A right-click builds a context menu
 * based on authorization and on whether the clicked button's recorded owner equals UserDn. The
 * clicked button is remembered so that a later menu click can report its name through the matching
 * event.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.LanguageResources;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Framework 
{
	public class SlidingToolbar : BaseComponentView
	{
		/// <summary>
		/// Compared with each button's recorded owner to decide whether Remove and Edit are
		/// offered; a button added with an empty owner matches this default.
		/// </summary>
		private string userDn = "";
		private ArrayList buttons = new ArrayList();
		private int collapsedHeight = 20;
		private NameValueCollection toolTips = new NameValueCollection();
		private int expandedHeight = 40;

		private Button pinButton;

		private bool pinned = false;
		private System.ComponentModel.IContainer components;
		private Bitmap pinnedImage;
		private Bitmap unpinnedImage;
		/// <summary>
		/// Maps a button name to the owner string passed to AddButton; read when building the
		/// context menu.
		/// </summary>
		private Hashtable buttonDns;
		/// <summary>
		/// Chooses which height the size setters apply; only the Pinned setter changes it.
		/// </summary>
		private bool expanded;
		/// <summary>
		/// The button most recently right-clicked, or null when the toolbar background was clicked;
		/// menuItemClick reads it to name the target of Remove and Edit.
		/// </summary>
		private Button menuButton;
		private ToolTip toolTipButtons;
		private Label wizardLabel;

		public event SlidingToolbarButtonClicked slidingToolbarButtonClicked;
		public event SlidingToolbarAddMenuItemSelected slidingToolbarAddMenuItemSelected;
		public event SlidingToolbarRemoveMenuItemSelected slidingToolbarRemoveMenuItemSelected;
		public event SlidingToolbarEditMenuItemSelected slidingToolbarEditMenuItemSelected;
		public event SlidingToolbarImportMenuItemSelected slidingToolbarImportMenuItemSelected;
		public event SlidingToolbarExportMenuItemSelected slidingToolbarExportMenuItemSelected;
		public event SlidingToolbarNewMenuItemSelected slidingToolbarNewMenuItemSelected;

		public string UserDn
		{
			get
			{
				return userDn;
			}
			set
			{
				userDn = value;
			}
		}

		public ArrayList Buttons
		{
			get
			{
				return buttons;
			}
			set
			{
				buttons = value;
			}
		}

		public bool Pinned
		{
			get 
			{
				return pinned;
			}
			set
			{
				pinned = value;
				// Scrolling is enabled only while pinned, because only the expanded height can
				// hold wrapped rows.
				AutoScroll = pinned;
				
				if(pinned)
				{
					expanded = true;
					Height = expandedHeight;
					pinButton.Image = pinnedImage;
				}
				else
				{
					expanded = false;					
					Height = collapsedHeight;
					pinButton.Image = unpinnedImage;
					Invalidate();
				}
			}
		}

		public int CollapsedHeight
		{
			get 
			{
				return collapsedHeight;
			}
			set
			{
				collapsedHeight = value;
				// Clamped between the pin button's height and expandedHeight: with an 18-pixel pin
				// button and expandedHeight 40, setting 10 gives 18 and setting 60 gives 40.
				if(collapsedHeight<pinButton.Height)
				{
					collapsedHeight = pinButton.Height;
				}

				if(collapsedHeight>expandedHeight)
				{
					collapsedHeight = expandedHeight;
				}
				if(!expanded)
				{
					this.Height = collapsedHeight;
				}
			}
		}

		public NameValueCollection ToolTips
		{
			get
			{
				return toolTips;
			}
			set
			{
				toolTips = value;
			}
		}

		public int ExpandedHeight
		{
			get 
			{
				return expandedHeight;
			}
			set
			{
				expandedHeight = value;
				// Keeps expandedHeight at or above collapsedHeight, so expanding never shrinks the
				// control.
				if(expandedHeight<collapsedHeight) 
				{
					expandedHeight = collapsedHeight;
				}
				if(expanded)
				{
					Height = expandedHeight;
				}
			}
		}

		public 	SlidingToolbar()
		{
			InitializeComponent();
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			
			buttonDns = new Hashtable();

			pinnedImage = ImpaxGraphics.GetIcon("ICON_pin_in.ico").ToBitmap();
			unpinnedImage = ImpaxGraphics.GetIcon("ICON_pin_out.ico").ToBitmap();

			toolTipButtons = new ToolTip();
			this.AutoScroll = pinned;
			this.Size = new Size(100, collapsedHeight);
			this.MouseUp += new MouseEventHandler(OnMouseUp);
			pinButton = new Button();
			pinButton.Name = "pinButton";
			pinButton.Text = "";
			pinButton.TabStop = false;
			pinButton.Image = unpinnedImage;
			// The pin button is sized to its image plus a 2-pixel margin, so CollapsedHeight's
			// lower bound depends on the icon.
			pinButton.Width = pinButton.Image.Width+2;
			pinButton.Height = pinButton.Image.Height+2;
			pinButton.BackColor = GuiColors.ButtonBackColor;
			pinButton.ForeColor = GuiColors.ButtonForeColor;

			
			pinButton.Click += new System.EventHandler(pinButton_Click);
			this.Controls.Add(pinButton);

			wizardLabel = new Label();
			wizardLabel.Text = LR.GetString("LR_WIZARDS")+":";
			wizardLabel.AutoSize = true;
			wizardLabel.ForeColor = GuiColors.LabelForeColor;

			this.Controls.Add(wizardLabel);
			// Every layout pass, including those from SizeButtons and resizing, places the label,
			// the pin button and the buttons.
			this.Layout+=new LayoutEventHandler(SlidingToolbar_Layout);
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(toolTipButtons!=null)
				{
					toolTipButtons.Dispose();
				}
			}
			// The pin bitmaps are disposed whether or not disposing is true.
			pinnedImage.Dispose();
			unpinnedImage.Dispose();
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.toolTipButtons = new System.Windows.Forms.ToolTip(this.components);
			this.toolTipButtons.Active = false;
			// 
			// SlidingToolbar
			// 
			this.AllowDrop = true;
			this.Name = "SlidingToolbar";
			this.Size = new System.Drawing.Size(440, 40);
			this.MouseHover += new System.EventHandler(this.OnMouseHover);
		}
		#endregion
		
		private void SlidingToolbar_Layout(object sender, LayoutEventArgs e)
		{
			SuspendLayout();
			wizardLabel.Location = new Point(3, 3);

			// Pinned to the top-right corner, 2 pixels in from the edge.
			pinButton.Location = new Point(this.ClientSize.Width-pinButton.Width-2, 0);
			int left = wizardLabel.Left+wizardLabel.Width+5;

			int x = left;
			int y = 0;
			int measuredWidth;

			// Each button goes at x, and x then moves on by its width plus 10. The first row loses
			// the pin button's width plus 5. A row wraps when another button of the current width
			// would not fit. Example: client width 400 with a 20-pixel pin, left 60 and 100-pixel
			// buttons. The first button sits at 60, giving x=170, and 280 ≤ 375. The second sits
			// at 170, giving x=280, and 390 > 375, so the next row starts at x=60 below it.
			foreach(Button b in buttons)
			{
				b.Location = new Point(x, y);
				x = x+b.Width+10;
				measuredWidth = this.ClientSize.Width;
				if(y==0)
				{
					measuredWidth = measuredWidth - pinButton.Width-5;
				}				
				if(x+b.Width+10>measuredWidth)
				{
					x = left;
					y = b.Top+b.Height+10;
				} 
			}
			ResumeLayout();
		}

		private void pinButton_Click(object sender, System.EventArgs e)
		{
			if(pinned)
			{
				Pinned = false;
			} 
			else
			{
				Pinned = true;
			}			
		}

		/// <summary>
		/// Matches on the button Name, not its displayed text.
		/// </summary>
		public bool Contains(string wizardName)
		{
			foreach(Button b in Buttons)
			{
				if(b.Name==wizardName) return true;
			}
			return false;
		}

		/// <summary>
		/// Returns false and changes nothing when a button with this name already exists. The
		/// ordinal goes into Tag, which ButtonComparer uses to sort.
		/// </summary>
		public bool AddButton(string name, string displayText, string tooltip, int ordinal, string buttonDn)
		{
			foreach(Button tempButton in buttons)
			{
				if(tempButton.Name==name) return false;
			}
			Button button = new Button();
			button.Name = name;
			button.Text = displayText;
			button.Tag = ordinal;
			button.ForeColor = GuiColors.ButtonForeColor;
			button.BackColor = GuiColors.ButtonBackColor;
			button.Font = this.Font;
			button.TabStop = false;
			// The owner given here replaces any owner left from an earlier button of the same
			// name.
			buttonDns[name] = buttonDn;
			// Tool tips are keyed by button name and read back on hover.
			toolTips.Add(name, tooltip);

			Graphics g = CreateGraphics();
			try 
			{
				// The starting width is measured from the name plus 40. SizeButtons replaces it
				// with the widest displayed text; the height stays as the name's height plus 10.
				button.Width = Convert.ToInt32(g.MeasureString(name, button.Font).Width)+40;
				button.Height = Convert.ToInt32(g.MeasureString(name, button.Font).Height)+10;
			} 
			finally 
			{
				g.Dispose();
			}
			button.Click += new System.EventHandler(this.button_Click);
			button.MouseUp += new MouseEventHandler(this.OnMouseUp);
			button.MouseHover+=new EventHandler(OnMouseHover);
			buttons.Add(button);
			Controls.Add(button);
			// Sorting after each add keeps layout order by ordinal whatever order the buttons were
			// added in.
			buttons.Sort(new ButtonComparer());

			SizeButtons();
			Refresh();
			return true;
		}
		
		public void RemoveAllButtons()
		{
			// Iterates from the end because buttons are removed from the list inside the loop.
			for(int i=buttons.Count-1; i>=0; i--)
			{
				Button toggleButton = buttons[i] as Button;
				toolTips.Remove(toggleButton.Name);
				Controls.Remove(toggleButton);	
				buttons.Remove(toggleButton);
				toggleButton.Dispose();
			}			
		}

		/// <summary>
		/// Removes and disposes the first button with this name and returns true, or returns false
		/// when none matches.
		/// </summary>
		public bool RemoveButton(string name)
		{
			Button buttonOut = null;
			foreach(Button tempButton in buttons)
			{
				if(tempButton.Name==name)
				{
					buttonOut = tempButton;
					break;
				}
			}
			if(buttonOut!=null) 
			{
				toolTips.Remove(buttonOut.Name);
				Controls.Remove(buttonOut);
				buttons.Remove(buttonOut);
				buttonOut.Dispose();
			}
			if(buttonOut!=null)
			{
				SizeButtons();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Gives every button the same width: the widest displayed text plus 40. For example, texts
		/// measuring 62 and 85 give 102 and 125, so all become 125. With no buttons nothing changes
		/// except a layout pass.
		/// </summary>
		private void SizeButtons()
		{
			int maxWidth = 0;
			int newWidth;

			Graphics g = this.CreateGraphics();
			try
			{
				foreach(Button tempButton in buttons)
				{
					newWidth = Convert.ToInt32(g.MeasureString(tempButton.Text, tempButton.Font).Width)+40;
					if(newWidth>maxWidth) 
					{
						maxWidth = newWidth;
					}
				}
				foreach(Button tempButton in buttons)
				{
					tempButton.Width = maxWidth;
				}
				PerformLayout();
			} 
			finally 
			{
				g.Dispose();
			}
		}

		private void button_Click(object sender, EventArgs e)
		{
			Button toggleButton = sender as Button;
			if(toggleButton!=null)
			{
				// Subscribers receive the button Name, not its displayed text.
				if(slidingToolbarButtonClicked!=null) slidingToolbarButtonClicked(this, toggleButton.Name);
			}
		}

		/// <summary>
		/// Attached both to the toolbar and to every button, so sender tells whether a button or
		/// the background was right-clicked.
		/// </summary>
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Right)
			{
				ContextMenu cm = new ContextMenu();
				if(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.SCRIPTING.CONFIGURE_BUTTONS"))
				{
					MenuItem addItem = new MenuItem(LR.GetString("LR_NEW"), new EventHandler(this.menuItemClick));
					cm.MenuItems.Add(addItem);
					MenuItem importItem = new MenuItem(LR.GetString("LR_IMPORT"), new EventHandler(this.menuItemClick));
					cm.MenuItems.Add(importItem);
					MenuItem exportItem = new MenuItem(LR.GetString("LR_EXPORT"), new EventHandler(this.menuItemClick));
					cm.MenuItems.Add(exportItem);
				}
				// Overwritten on every right-click, so a later menu click always refers to the
				// button under the most recent right-click.
				menuButton = sender as Button;
				if(menuButton!=null && LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.SCRIPTING.CONFIGURE_BUTTONS"))
				{
					string buttonDn = buttonDns[menuButton.Name] as string;
			
					// Remove and Edit appear only for buttons whose recorded owner equals UserDn.
					if(buttonDn!=null && buttonDn==this.userDn)
					{
						MenuItem removeItem = new MenuItem(LR.GetString("LR_REMOVE"), new EventHandler(this.menuItemClick));
						MenuItem editItem = new MenuItem(LR.GetString("LR_EDIT"), new EventHandler(this.menuItemClick));
						

						cm.MenuItems.Add(removeItem);
						cm.MenuItems.Add("-");
						cm.MenuItems.Add(editItem);
					}
				}
				// Nothing is shown when no items were added, for example when the user lacks the
				// permission.
				if(cm.MenuItems.Count>0)
				{
					// Cursor.Position is in screen coordinates, so it is converted to this
					// control's client coordinates for Show.
					cm.Show(this, this.PointToClient(Cursor.Position));
				}
			}
		}

		/// <summary>
		/// Chooses the event by comparing the item's text with freshly looked-up localized strings,
		/// so it relies on LR returning the same text that built the menu.
		/// </summary>
		private void menuItemClick(object sender, EventArgs args)
		{
			MenuItem menuItem = sender as MenuItem;
			if(menuItem==null) return;
			if(menuItem.Text==LR.GetString("LR_ADD"))
			{
				if(slidingToolbarAddMenuItemSelected!=null)
				{
					slidingToolbarAddMenuItemSelected(this);
				}
			} 
			else if(menuItem.Text==LR.GetString("LR_REMOVE"))
			{
				if(slidingToolbarRemoveMenuItemSelected!=null)
				{
					if(menuButton!=null)
						slidingToolbarRemoveMenuItemSelected(this, menuButton.Name);
				}
			}
			else if(menuItem.Text==LR.GetString("LR_EDIT"))
			{
				if(slidingToolbarEditMenuItemSelected!=null)
				{
					if(menuButton!=null)
						slidingToolbarEditMenuItemSelected(this, menuButton.Name);
				}
			}
			else if(menuItem.Text==LR.GetString("LR_NEW"))
			{
				if(slidingToolbarNewMenuItemSelected!=null) 
				{
					slidingToolbarNewMenuItemSelected(this);
				}
			} 
			else if(menuItem.Text==LR.GetString("LR_IMPORT"))
			{
				if(slidingToolbarImportMenuItemSelected!=null) 
				{
					slidingToolbarImportMenuItemSelected(this);
				}
			} 
			else if(menuItem.Text==LR.GetString("LR_EXPORT"))
			{
				if(slidingToolbarExportMenuItemSelected!=null) 
				{
					slidingToolbarExportMenuItemSelected(this);
				}
			} 
		}

		private void OnMouseHover(object sender, EventArgs e)
		{
			Button button = sender as Button;
			if(button!=null) 
			{
				// The tip is looked up by the button's name in the collection filled by AddButton.
				toolTipButtons.SetToolTip(button, toolTips[button.Name]);
				toolTipButtons.Active = true;
			}
		}

		public delegate void SlidingToolbarButtonClicked(object sender, string buttonName);
		public delegate void SlidingToolbarAddMenuItemSelected(object sender);
		public delegate void SlidingToolbarRemoveMenuItemSelected(object sender, string buttonName);
		public delegate void SlidingToolbarEditMenuItemSelected(object sender, string name);
		public delegate void SlidingToolbarImportMenuItemSelected(object sender);
		public delegate void SlidingToolbarExportMenuItemSelected(object sender);
		public delegate void SlidingToolbarNewMenuItemSelected(object sender);

	}

	/// <summary>
	/// Orders buttons by the int held in Tag, treating a null Tag as 0.
	/// </summary>
	public class ButtonComparer : IComparer
	{
		public int Compare(object firstButton, object secondButton)
		{
			// Casts to Button, so a non-Button element throws InvalidCastException.
			return Compare((Button)firstButton, (Button)secondButton);
		}

		public int Compare(Button firstButton, Button secondButton)
		{
			int firstIndex = 0;
			int secondIndex = 0;
			if(firstButton.Tag!=null) 
			{
				firstIndex = (int)firstButton.Tag;
			}
			if(secondButton.Tag!=null) 
			{
				secondIndex = (int)secondButton.Tag;
			}
			return firstIndex-secondIndex;
		}
	}
}
