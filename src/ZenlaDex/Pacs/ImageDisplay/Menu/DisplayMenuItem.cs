/*
 * Draws one entry of a nested image-display menu and manages the pop-up holding its sub-items.
 * Sub-items are stacked vertically in itemsContainer and all given the widest child's width. This
 * happens whenever the item list changes or a child reports a larger size through ItemChanged.
 * Expand places the container beside the item, moving it left or up at screen edges, and shows it
 * when it is a Form. Clicks and mouse-enter events travel up the ParentMenu chain. The
 * layoutInProgress and relocationInProgress flags stop layout and repositioning from re-entering
 * themselves.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.Pacs.Framework;

using log4net;

namespace ZenlaDex.Pacs.ImageDisplay.Menu
{
	public class DisplayMenuItem : BaseComponentView, IComparable
	{

		private static readonly log4net.ILog log =
			log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.Menu.DisplayMenuItem");

		/// <summary>
		/// Shared by every instance. Each constructor overwrites it with the normal or small font
		/// according to the configuration, so all items use the last choice made.
		/// </summary>
		private static Font menuFont = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);

		protected static readonly int DEFAULT_PADDING_PX = 4;
		/// <summary>
		/// Channel-by-channel midpoint of the button fore and back colors, using integer division;
		/// for white on black this is (127,127,127). It is used for disabled text and for the
		/// highlighted background.
		/// </summary>
		private static readonly Color INTERPOLATED_COLOR = Color.FromArgb(
				(GuiColors.ButtonForeColor.R + GuiColors.ButtonBackColor.R) / 2,
				(GuiColors.ButtonForeColor.G + GuiColors.ButtonBackColor.G) / 2,
				(GuiColors.ButtonForeColor.B + GuiColors.ButtonBackColor.B) / 2);
		private static readonly Bitmap expandIcon = GetExpandBitmap();

		protected Image image = null;
		protected static readonly int textPaddingX = DEFAULT_PADDING_PX;
		protected static readonly int textPaddingY = DEFAULT_PADDING_PX;
		/// <summary>
		/// With the default padding of 4 this is 8 pixels, the floor UpdateBounds applies to the
		/// computed height.
		/// </summary>
		protected static readonly int minHeight = 2 * DEFAULT_PADDING_PX;
		/// <summary>
		/// Where OnPaint draws the text; UpdateBounds recomputes it from the measured caption, the
		/// padding and any image offset.
		/// </summary>
		private Rectangle captionBounds;

		/// <summary>
		/// Top-level control of the current parent, recorded by OnParentChanged; RepositionMenu
		/// does nothing while it is null.
		/// </summary>
		private Control currentParent = null;
		private bool isExpanded = false;
		private bool relocationInProgress = false;
		private bool layoutInProgress = false;
		private bool allowMouseMoveEffect = true;
		private int minWidth = 0;
		private bool updateInProgress = false;

		protected DisplayMenuItemCollection menuItems;
		protected Control itemsContainer;

		private int imageOffset = 0;
		/// <summary>
		/// When nonzero, UpdateBounds adds this offset to the width and caption position instead of
		/// adding the image width.
		/// </summary>
		public int ImageOffset
		{
			set
			{
				imageOffset = value;
				if (!updateInProgress)
					UpdateBounds();
			}
		}

		private CustomToolTip toolTip = null;

		#region ItemChanged event management

		private event ItemChangedHandler ItemChanged;

		private ItemChangedHandler itemChangedHandler;
		private EventHandler itemClickHandler;

		private void OnChildItemChanged(DisplayMenuItem item)
		{
			UpdateBounds();
			LayoutSubitems();
		}

		#endregion

		private static Bitmap GetExpandBitmap()
		{
			Bitmap bmp = ImpaxGraphics.GetBitmap("bmp_play.bmp", Color.Cyan);
			return bmp;
		}

		public bool SelectedByKeyboard
		{
			get;
			set;
		}

		public bool EditState
		{
			get;
			set;
		}

		/// <summary>
		/// Turning the effect on also clears EditState, so OnPaint's hover fill can show again.
		/// </summary>
		public bool AllowMouseMoveEffect
		{
			get
			{
				return allowMouseMoveEffect;
			}
			set
			{
				if (value)
					EditState = false;

				allowMouseMoveEffect = value;
			}
		}

		public bool ClearSelectionHighlight
		{
			get;
			set;
		}

		public DisplayMenuItem() : base()
		{
			InvertImage = true;
			ClearSelectionHighlight = false;
			EditState = false;
			SelectedByKeyboard = false;

			Index = 0;
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			UpdateStyles();
			// Runs before menuItems is created, so an override of SetupMenuItemsContainer must not
			// touch the item collection.
			SetupMenuItemsContainer();
			menuItems = new DisplayMenuItemCollection();
			menuItems.itemListChanged +=
				menuItems_itemListChanged;
			Size = new Size(0, 0);
			if (ApplicationConfiguration.Current.UseNormalFonts)
			{
				menuFont = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
			}
			else
			{
				menuFont = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
			}
			Font = menuFont;
			captionBounds = new Rectangle(0, 0, 
				2 * DEFAULT_PADDING_PX, 2 * DEFAULT_PADDING_PX);
			isExpanded = false;
			ForeColor = GuiColors.ButtonForeColor;
			BackColor = GuiColors.ButtonBackColor;
			// Kept in fields so LayoutSubitems can remove and re-add the same delegates on each
			// child and never attach them twice.
			itemChangedHandler =
				new ItemChangedHandler(OnChildItemChanged);
			itemClickHandler += OnChildItemClicked;
			toolTip = new CustomToolTip(ToolTipType.Normal);
			toolTip.Initial = 700;
			toolTip.AutoPop = 3000;
			toolTip.EnableTracking = true;
		}

		private void menuItems_itemListChanged(
			DisplayMenuItemCollection source)
		{
			LayoutSubitems();
		}

		public int Index
		{
			get;
			set;
		}

		#region Text and image manipulations

		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
				// The container's text follows the caption with a fixed suffix.
				itemsContainer.Text = value + "::MenuItemContainer";
				if (!updateInProgress)
					UpdateBounds();
			}
		}

		public string ToolTipText
		{
			set
			{
				toolTip.SetBalloonText(this, value);
			}
		}

		public virtual Image Image
		{
			set
			{
				image = value;
				if (!updateInProgress)
					UpdateBounds();
			}
		}

		public bool InvertImage
		{
			get;
			set;
		}

		private bool highlight = false;
		public bool Highlight
		{
			set
			{
				highlight = value;
				this.Refresh();
			}
		}

		#endregion


		#region Menu item container management

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Disposing the container also disposes any sub-items currently placed in its
				// Controls collection.
				if (itemsContainer != null)
					itemsContainer.Dispose();
				if (menuItems != null)
				{
					menuItems.itemListChanged -=
						menuItems_itemListChanged;
					menuItems.Clear();
				}
				itemChangedHandler = null;
				if (toolTip != null)
				{
					toolTip.Dispose();
					toolTip = null;
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Receives clicks from child items. A click from a non-menu source or a leaf item
		/// collapses this level, and the same source is passed to every ancestor. A leaf click
		/// therefore collapses each level above it, while clicking an item that has sub-items
		/// collapses none.
		/// </summary>
		protected virtual void OnChildItemClicked(
			object source, EventArgs e)
		{
			DisplayMenuItem item = source as DisplayMenuItem;
			if ((item == null) || (item.MenuItems.Count == 0))
				this.Collapse();
			if (ParentMenu != null)
				ParentMenu.OnChildItemClicked(source, e);
		}

		/// <summary>
		/// Places the sub-item container to the right of this item, in screen coordinates. Example:
		/// on a 1920-pixel-wide screen, a right edge at X=1850 with a 200-pixel container
		/// overflows. X then drops by the item width (100) plus 200, to 1550, so the pop-up opens
		/// on the left.
		/// </summary>
		protected void RepositionMenu()
		{
			if (relocationInProgress || (menuItems.Count == 0) ||
				(currentParent == null) || (Parent == null))
			{
				return;
			}
			relocationInProgress = true;
			// The container can still be empty if items were added before this item had a parent,
			// because LayoutSubitems returns early without one.
			if ((menuItems.Count > 0) && (itemsContainer.Controls.Count == 0))
			{
				LayoutSubitems();
			}
			if (!(itemsContainer is Form))
			{
				relocationInProgress = false;
				return;
			}

			Point position = Parent.PointToScreen(new Point(Right, Top));
			Rectangle screenBounds = Screen.FromPoint(position).Bounds;
			if (position.X + itemsContainer.Width > screenBounds.Right)
			{
				
				position.X -= Width + itemsContainer.Width;
			}
			if (position.Y + itemsContainer.Height > screenBounds.Bottom)
				position.Y = screenBounds.Bottom - itemsContainer.Height;
			// A container that belongs to another form needs coordinates relative to that form's
			// client area.
			if ((itemsContainer as Form).ParentForm != null)
				position = (itemsContainer as Form).ParentForm.PointToClient(position);
			itemsContainer.Location = position;
			relocationInProgress = false;
		}

		/// <summary>
		/// Rebuilds the container from the visible sub-items, top to bottom in collection order.
		/// Example: visible items of 60x20 and 80x24 give an 80x44 container, and both items are
		/// widened to 80. Invisible items stay out of the container but still receive the width.
		/// </summary>
		private void LayoutSubitems()
		{
			if (layoutInProgress || (Parent == null))
				return;
			// Guards against re-entry, because item.UpdateBounds below can raise ItemChanged,
			// whose handler calls back into this method.
			layoutInProgress = true;
			if (menuItems.Count == 0)
			{
				layoutInProgress = false;
				return;
			}

			itemsContainer.SuspendLayout();
			itemsContainer.Controls.Clear();
			int maxWidth = 0;
			Point pos = new Point(0, 0);
			foreach (DisplayMenuItem item in menuItems)
			{
				if (!item.Visible)
					continue;
				item.UpdateBounds();
				itemsContainer.Controls.Add(item);
				item.ItemChanged -= itemChangedHandler;
				item.Click -= itemClickHandler;
				item.ItemChanged += itemChangedHandler;
				item.Click += itemClickHandler;
				item.ParentMenu = this;
				item.Location = pos;
				pos.Y += item.Height;
				if (maxWidth < item.Width)
					maxWidth = item.Width;
			}
			itemsContainer.Size = new Size(maxWidth, pos.Y);
			foreach (DisplayMenuItem item in menuItems)
			{
				item.Width = maxWidth;
			}
			itemsContainer.ResumeLayout();
			layoutInProgress = false;
		}

		#endregion

		/// <summary>
		/// Returning true delivers every key, including arrows and Tab, to this control's key
		/// events instead of form navigation.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			return true;
		}

		#region Interface

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics gr = e.Graphics;
			Color fg = this.ForeColor;
			if (!Enabled)
				fg = INTERPOLATED_COLOR;
			Brush bkgnd = null;
			if (highlight)
			{
				bkgnd = new SolidBrush(INTERPOLATED_COLOR);
			}
			else
			{
				bkgnd = new SolidBrush(this.BackColor);
			}
			gr.FillRectangle(bkgnd, this.ClientRectangle);
			bkgnd.Dispose();
			// With InvertImage set, the image is drawn before the selection overlays so they tint
			// it; otherwise it is drawn last, on top of them.
			if (InvertImage && (image != null))
			{
				gr.DrawImageUnscaled(image, 0, (Height - image.Height) / 2);
			}
			using (Brush fgBkgnd = new SolidBrush(fg))
			{
				gr.DrawString(this.Text, this.Font, fgBkgnd,
					 new PointF(captionBounds.Left, captionBounds.Top));
			}
			if (menuItems.Count > 0)
				gr.DrawImage(expandIcon, this.Width - expandIcon.Width, (Height - expandIcon.Height) / 2);

			// Keyboard selection and edit state always get the semi-transparent fill. Otherwise
			// hover or an open submenu decides: IsLButton draws a thin line near the top edge
			// instead of the fill.
			if (!ClearSelectionHighlight)
			{
				if (SelectedByKeyboard)
				{
					GuiUtilities.FillRect(gr, ClientRectangle, GuiColors.ButtonForeColor, GuiUtilities.DrawingMode.SemiTransparent);
				}
				else if (EditState)
						GuiUtilities.FillRect(gr, ClientRectangle, GuiColors.ButtonForeColor, GuiUtilities.DrawingMode.SemiTransparent);
				else
				{
					Rectangle clientRect = this.ClientRectangle;
					Point juptedPoint = this.PointToClient(Control.MousePosition);
					if (clientRect.Contains(juptedPoint) || isExpanded)
					{
						if (IsLButton)
						{
							using (Pen sunkenPen = new Pen(GuiColors.LightLine, 1))
							{
								gr.DrawLine(sunkenPen, this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Left + 10, this.ClientRectangle.Top + 2);
								gr.DrawLine(sunkenPen, this.ClientRectangle.Left, this.ClientRectangle.Top + 4, this.ClientRectangle.Left + 10, this.ClientRectangle.Top + 2);

								gr.DrawLine(sunkenPen, this.ClientRectangle.Right, this.ClientRectangle.Top, this.ClientRectangle.Right - 10, this.ClientRectangle.Top + 2);
								gr.DrawLine(sunkenPen, this.ClientRectangle.Right, this.ClientRectangle.Top + 4, this.ClientRectangle.Right - 10, this.ClientRectangle.Top + 2);

								gr.DrawLine(sunkenPen, this.ClientRectangle.Left + 10, this.ClientRectangle.Top + 2, this.ClientRectangle.Right - 10, this.ClientRectangle.Top + 2);
							}
						}
						else if (allowMouseMoveEffect)
						{
							GuiUtilities.FillRect(gr, ClientRectangle, GuiColors.ButtonForeColor, GuiUtilities.DrawingMode.SemiTransparent);
						}
					}
				}
			}

			if (!InvertImage && (image != null))
			{
				gr.DrawImageUnscaled(image, 0, (Height - image.Height) / 2);
			}
		}

		/// <summary>
		/// Measures the caption and computes the size the item needs. Example: a 50x14 caption with
		/// padding 4, a 16x16 image and no offset gives width 74, height 22 and a caption at
		/// (20,4); sub-items add the expand icon width. The control only grows. If it is already
		/// big enough, its size stays and ItemChanged is not raised, so parents re-lay out only
		/// when a child needs more room.
		/// </summary>
		protected void UpdateBounds()
		{
			Size captionSize = Size.Empty;
			using (Graphics gr = this.CreateGraphics())
			{
				captionSize = gr.MeasureString(this.Text, this.Font).ToSize();
			}
			int newWidth = captionSize.Width + 2 * textPaddingX;
			int newHeight = captionSize.Height + 2 * textPaddingY;
			int captionX = textPaddingX;
			newWidth += imageOffset;
			captionX += imageOffset;
			if (image != null)
			{
				if (imageOffset == 0)
				{
					newWidth += image.Width;
					captionX += image.Width;
				}
				if (newHeight < image.Height)
					newHeight = image.Height;
			}
			if(menuItems.Count > 0)
			{
				newWidth += expandIcon.Width;
				if (newHeight < expandIcon.Height)
					newHeight = expandIcon.Height;
			}
			if (newHeight < minHeight)
				newHeight = minHeight;
			captionBounds = new Rectangle(captionX, (newHeight - captionSize.Height) / 2,
				captionSize.Width, captionSize.Height);
			if (newWidth < minWidth)
				newWidth = minWidth;
			if ((Width < newWidth) || (Height < newHeight))
			{
				Size = new Size(newWidth, newHeight);
				if (ItemChanged != null)
					ItemChanged(this);
			}
			this.Refresh();
		}

		#endregion

		/// <summary>
		/// Records the top-level control so that RepositionMenu knows the item sits in a window.
		/// </summary>
		protected override void OnParentChanged(EventArgs e)
		{
			base.OnParentChanged (e);
			if (Parent != null)
				currentParent = Parent.TopLevelControl;
		}

		/// <summary>
		/// Any visibility change of this item, shown or hidden, hides a pop-up container; failures
		/// are only logged at debug level.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (itemsContainer is Form)
			{
				try
				{
					itemsContainer.Hide();
				}
				catch (Exception ex)
				{
					if (log.IsDebugEnabled)
					{
						log.Debug(ex.Message);
					}
				}
			}
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if (ParentMenu != null)
				ParentMenu.ChildInFocus(this);
		}

		/// <summary>
		/// Forwards the hovered item up the chain to the item that has no ParentMenu; overrides
		/// receive every descendant the mouse enters.
		/// </summary>
		protected virtual void ChildInFocus(DisplayMenuItem item)
		{
			if (ParentMenu != null)
				ParentMenu.ChildInFocus(item);
		}

		// Allow subclasses to override this function and set up their own classes
		protected virtual void SetupMenuItemsContainer()
		{
			itemsContainer = new DisplayMenuContainer();
			itemsContainer.Visible = false;
			itemsContainer.Size = new Size(0, 0);
		}

		public DisplayMenuItemCollection MenuItems
		{
			get
			{
				return menuItems;
			}
		}

		public DisplayMenuItem ParentMenu
		{
			get;
			private set;
		}

		/// <summary>
		/// Searches depth first, so it returns true for any descendant, not only for direct
		/// children.
		/// </summary>
		public bool IsParentOf(DisplayMenuItem item)
		{
			if (MenuItems.Contains(item))
				return true;
			foreach (DisplayMenuItem child in MenuItems)
			{
				if (child.IsParentOf(item))
					return true;
			}
			return false;
		}

		/// <summary>
		/// Only an item with a ParentMenu clears isExpanded and hides its container; a top-level
		/// item just repaints.
		/// </summary>
		public void Collapse()
		{
			if (ParentMenu != null)
			{
				isExpanded = false;
				if ((itemsContainer != null) && (itemsContainer is Form))
				{
					try
					{
						itemsContainer.Hide();
					}
					catch (Exception ex)
					{
						if (log.IsDebugEnabled)
						{
							log.Debug(ex.Message);
						}
					}
				}
			}

			Refresh();
		}

		/// <summary>
		/// Only an item with sub-items expands; the container is positioned before Show so it
		/// appears directly at its final place.
		/// </summary>
		public void Expand()
		{
			this.Refresh();
			if (MenuItems.Count > 0)
			{
				isExpanded = true;
				RepositionMenu();
				if ((itemsContainer != null) && (itemsContainer is Form))
				{
					try
					{
						itemsContainer.Show();
						itemsContainer.BringToFront();
					}
					catch (Exception ex)
					{
						if (log.IsDebugEnabled)
						{
							log.Debug(ex.Message);
						}
					}
				}
			}
		}

		public bool IsLButton
		{
			get;
			set;
		}

		/// <summary>
		/// Setting it recomputes the bounds at once, and UpdateBounds then keeps the width at least
		/// this large.
		/// </summary>
		public int MinimumWidth
		{
			set
			{
				minWidth = value;
				UpdateBounds();
			}
		}

		/// <summary>
		/// Judged from the mouse position, not keyboard focus: true when the cursor is over the
		/// item, or over its container while that is visible.
		/// </summary>
		public virtual bool HasFocus
		{
			get
			{
				
				Point screenPos = Control.MousePosition;

				Rectangle bounds = ClientRectangle;
				if (!bounds.Contains(PointToClient(screenPos)))
				{
					if (itemsContainer.Visible)
						return itemsContainer.ClientRectangle.Contains(itemsContainer.PointToClient(screenPos));
					return false;
				}
				
				return true;
			}
		}

		/// <summary>
		/// Orders items by caption text. A null argument returns -1, placing this item first, and a
		/// non-menu object throws InvalidCastException.
		/// </summary>
		public virtual int CompareTo(object obj)
		{
			if (obj == null)
				return -1;
			DisplayMenuItem item = obj as DisplayMenuItem;
			if (item != null)
				return this.Text.CompareTo(item.Text);
			throw new System.InvalidCastException("Unable to compare: " + obj.GetType().FullName + " to DisplayMenuItem!");
		}

	}
}
