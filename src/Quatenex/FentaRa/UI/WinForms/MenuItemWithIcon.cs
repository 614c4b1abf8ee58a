using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms
{
	/// <summary>
	/// Owner-drawn menu item that draws an optional image at the left and its text to the right of
	/// it.
	/// </summary>
	public class MenuItemWithIcon: MenuItem
	{
		#region Instance Variables
		private Image m_image = null;
		#endregion //Instance Variables

		#region MenuItemWithIcon()   -   Constructor
		public MenuItemWithIcon() : base()
		{
			// OwnerDraw is required, or WinForms never calls OnDrawItem or OnMeasureItem.
			this.OwnerDraw = true;
		}
		#endregion	//MenuItemWithIcon()   -   Constructor

		#region Constants
		const int c_nBorderLeft = 2;
		const int c_nBorderTop = 2;
		const int c_nBorderInbetween = 2;
		#endregion	//Constants

		#region Image   -   Get/Set
		public Image Image
		{
			get { return m_image; }
			set { m_image = value; }
		}
		#endregion	//Image   -   Get/Set

		#region OnDrawItem   -   Method
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			base.OnDrawItem (e);

			int x, y;
			// State is a combination of DrawItemEventState.  In order to apply some text effects
			// such as shadow-ing, we need to find them
            string	strState = e.State.ToString();
            e.DrawBackground();
            // The state flags are tested by searching the enum's ToString text, which names every
            // set flag, for example "Selected, Grayed".
            if (strState.IndexOf("Selected") > -1)
                e.Graphics.FillRectangle(System.Drawing.SystemBrushes.FromSystemColor(
                    System.Drawing.SystemColors.Highlight), e.Bounds);
            else
                e.Graphics.FillRectangle(System.Drawing.SystemBrushes.Menu, e.Bounds);

			// NOTE: We can also check for other kind of effect for e.State such as:
			// Checked - The menu item is checked. 
			// Disabled - The menu item is unavailable. 
			// HotLight - The menu item is the one under the cursor. 


			// Adjust the Image on the Menu item
			if (m_image!= null)
				e.Graphics.DrawImage(m_image, 
					x = e.Bounds.X + c_nBorderLeft, 
					y = e.Bounds.Y + c_nBorderTop);

			// Adjust the Text on the Menu item
		if (this.Text != String.Empty)
		{
			// x position should allow room for image position
			x = e.Bounds.X + c_nBorderLeft;
			// Text starts after the image plus a 2 px gap. With a 16 px image at bounds X = 0 it
			// starts at 2+16+2 = 20.
			if (m_image != null)
				x += m_image.Width + c_nBorderInbetween;

			// y position should still be the same
			y = e.Bounds.Y + c_nBorderTop;
			if (m_image != null)
			{
				// but, adjust it to fit the image height
				SizeF size;
				size = e.Graphics.MeasureString(base.Text, e.Font);
				// Text shorter than the image is centred vertically on it. For a 20 px image and
				// 14 px text, y moves down 3 px. Text taller than the image is not moved.
				if (size.Height < m_image.Height)
					y += (int) ((m_image.Height - size.Height) / 2);
			}
			

			// if grayed, draw the text in the gray text color, shadowed
			// with the highlight text color when the item is not selected
			if (strState.IndexOf("Grayed") > -1)
			{
				// check for selected effect
				if (strState.IndexOf("Selected") > -1)
				{
					e.Graphics.DrawString(this.Text, e.Font,
						System.Drawing.SystemBrushes.FromSystemColor(
						System.Drawing.SystemColors.GrayText), x, y);
				}
				else
				{
					// The highlight copy is drawn first, 1 px down and right, so the gray text
					// painted over it appears embossed.
					e.Graphics.DrawString(this.Text, e.Font,
						System.Drawing.SystemBrushes.HighlightText, x + 1, y + 1);
					e.Graphics.DrawString(this.Text, e.Font,
						System.Drawing.SystemBrushes.FromSystemColor(
						System.Drawing.SystemColors.GrayText), x, y);
				}
			}
			else
			{
				// check for selected effect
				if (strState.IndexOf("Selected") > -1)
				{
					e.Graphics.DrawString(this.Text, e.Font,
						System.Drawing.SystemBrushes.HighlightText, x, y);
				}
				else
				{
					e.Graphics.DrawString(this.Text, e.Font,
						System.Drawing.SystemBrushes.ControlText, x, y);
				}
			}
		}
		}
		#endregion	//OnDrawItem   -   Method

		#region OnMeasureItem   -   Method
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			int width = 0;
			int height = 0;

			base.OnMeasureItem (e);
			Font	font = SystemInformation.MenuFont;
			SizeF	size = e.Graphics.MeasureString(Text, font);

			height = Convert.ToInt32(size.Height);
			width = Convert.ToInt32(size.Width);

			// Both dimensions are clamped to at least 16, the space the measurement allows for the
			// image.
			if (height < 16)
				height = 16;
			if (width < 16)
				width = 16;

			// The width adds the left border plus 16 px for the image, then a further 4 px. The
			// measurement uses the system menu font, while drawing uses e.Font.
			width += c_nBorderLeft + 16;
			e.ItemWidth = width + 4;
			e.ItemHeight = height + 4;
		}
		#endregion	//OnMeasureItem   -   Method
	}
}
