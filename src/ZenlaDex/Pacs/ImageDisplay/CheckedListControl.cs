using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Control for choosing multiple items from the list
	/// </summary>
	public class CheckedListControl : BaseComponentView
	{

		// constants
		private const int CheckboxSize = 16;
		private const int ScrollbarSize = 16;
		private const int LabelOffset = 20;
		private const int ItemSpacing = 3;
		private const int MouseWheelDeltaDivider = 120;

		/// <summary>
		/// Type for 'selection has changed' callback
		/// </summary>
		public delegate void SelectionChangedHandler();

		/// <summary>
		/// Event fires when the user checks or unchecks an item
		/// </summary>
		public event SelectionChangedHandler SelectionChanged = null;

		/// <summary>
		///  Maximum number of items for control full height 
		/// </summary>
		private int m_iMaxItemsDisplayed = 10;
		/// <summary/>
		private int m_iMaxWidth;
		/// <summary/>
		private int m_iMaxHeight;
		/// <summary/>
		private int m_iHeight;
		/// <summary/>
		private readonly ScrollBar m_scrollBar = new VScrollBar();
		/// <summary/>
		private readonly CheckedListItemCollection m_items = new CheckedListItemCollection();

		/// <summary>
		///  Constructor
		/// </summary>
		public CheckedListControl()
		{
			// if client code change observed property (i.e. index's setter of list collection property), 
			// one may need to call Invalidate  or updateSize to refresh the appearance of the control.
			SetStyle(ControlStyles.SupportsTransparentBackColor, false);
			// Applies the style change to the existing window so the control keeps painting an
			// opaque background.
			UpdateStyles();

			// Any add, insert, remove or clear in the collection re-measures every row and resets
			// the scrollbar range.
			Items.CollectionChanged += UpdateSize;

			m_scrollBar.ValueChanged += new EventHandler(m_scrollBar_ValueChanged);
			m_scrollBar.Visible = false;
			Controls.Add(m_scrollBar);
		}

		/// <summary>
		///  Get list collection
		/// </summary>
		public CheckedListItemCollection Items
		{
			get
			{
				return m_items;
			}
		}

		/// <summary>
		///  Get/Set maximum items displayed at once
		/// </summary>
		public int MaxItemsDisplayed
		{
			get
			{
				return m_iMaxItemsDisplayed;
			}
			set
			{
				m_iMaxItemsDisplayed = value;
			}
		}


		/// <summary>
		///  Get item size (width, height)
		/// </summary>
		/// <param name="index">item index</param>
		/// <param name="g">graphics context</param>
		/// <returns>item size</returns>
		private Size GetItemSize(int index, Graphics g)
		{
			// calculate the size of the item
			string text = m_items[index].Text;
			// The extra "W" is measured as padding so that the widest character still fits after
			// rounding the width down to an int.
			SizeF size = g.MeasureString(text + "W", Font);
			// Width adds LabelOffset to make room for the checkbox; height adds ItemSpacing
			// between rows. For example, a 180.6 x 13.2 measurement gives a 200 x 16 item.
			Size itemSize = new Size((int)size.Width + LabelOffset, (int)size.Height + ItemSpacing);

			return itemSize;
		}


		/// <summary>
		/// Called when the handle is created (the window is displayed)
		/// </summary>
		/// <param name="e"></param>
		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			// CreateGraphics in UpdateSize needs a window handle, so the sizes are computed again
			// once the handle exists.
			UpdateSize();
		}


		/// <summary>
		/// Called when user rolles the wheel
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseWheel(MouseEventArgs e)
		{
			base.OnMouseWheel(e);

			// One wheel notch (delta 120) scrolls one SmallChange, which is the height of the last
			// measured row. A positive delta (wheel away from the user) scrolls up.
			int value = m_scrollBar.Value - (e.Delta / MouseWheelDeltaDivider) * m_scrollBar.SmallChange;

			// check boundaries
			if (value < m_scrollBar.Minimum)
				value = m_scrollBar.Minimum;
			else if (value > m_scrollBar.Maximum)
				value = m_scrollBar.Maximum;

			m_scrollBar.Value = value;
		}


		/// <summary>
		/// Called when user presses the left mouse button
		/// </summary>
		/// <param name="e"></param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// v is the top of the current row in client coordinates, so it starts above zero when
			// the list is scrolled.
			int v = -m_scrollBar.Value;
			int i = 0;

			using (Graphics g = CreateGraphics())
			{
				foreach (CheckedListItem item in m_items)
				{
					Size itemSize = GetItemSize(i, g);
					if (v <= e.Y && e.Y < v + itemSize.Height)
					{
						// A click on a disabled row is consumed without toggling or raising
						// SelectionChanged.
						if (!item.Enabled)
							break;
						item.Checked = !item.Checked;
						Invalidate();
						if (SelectionChanged != null)
							SelectionChanged();
						break;
					}

					v += itemSize.Height;
					// Stops when the next row already starts below the click, so the scan never
					// walks the rows that are not visible below it.
					if (v > e.Y)
						break;
					i += 1;
				}
			}
		}

		/// <summary>
		/// Called when the window changes its size
		/// </summary>
		/// <param name="e"></param>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);

			m_scrollBar.Height = Height;
			m_scrollBar.Top = 0;
			m_scrollBar.Width = ScrollbarSize;
			m_scrollBar.Left = Width - ScrollbarSize;
			// LargeChange equals the visible height, so a page click moves by one screen of rows.
			m_scrollBar.LargeChange = Height;
			m_scrollBar.Maximum = m_iMaxHeight;

			Invalidate();
		}


		/// <summary>
		/// Called when the window must be repainted
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);


			// draw controls
			int i = 0;
			// Rows are drawn shifted up by the scroll offset; rows above the top are skipped by
			// the visibility test below.
			int y = -m_scrollBar.Value;

			foreach (CheckedListItem item in m_items)
			{
				// enabled items colors 
				Color background = GuiColors.CaptionTextColor;

				if (!item.Enabled)
				{
					background = Color.Gray;
				}

				Size itemSize = GetItemSize(i, e.Graphics);
				// Only rows that overlap the client area are drawn, but every row is still
				// measured so that y stays correct.
				if (y + itemSize.Height >= 0 && y < Height)
				{
					// draw the "checkbox"
					Rectangle rectCheckBox = new Rectangle(0, y + (itemSize.Height - CheckboxSize) / 2, CheckboxSize, CheckboxSize);
					ControlPaint.DrawCheckBox(e.Graphics, rectCheckBox, item.Checked ? ButtonState.Checked : ButtonState.Normal);

					// draw the text
					Rectangle rectItem = new Rectangle(LabelOffset, y, itemSize.Width, itemSize.Height);
					using (SolidBrush sb = new SolidBrush(background))
					{
						e.Graphics.DrawString(item.Text, Font, sb, rectItem, StringFormat.GenericDefault);
					}
				}

				// Stops once a row starts at or below the bottom edge, because no later row can be
				// visible.
				if (y >= Height)
					break;
				y += itemSize.Height;
				i += 1;
			}
		}

		/// <summary>
		/// Uncheck all items
		/// </summary>
		public void UncheckAll()
		{
			// Only the Checked flags change here. No Invalidate or SelectionChanged follows, so
			// the caller must refresh.
			foreach (CheckedListItem item in m_items)
			{
				item.Checked = false;
			}
		}

		/// <summary>
		/// Update the height and width of the control, based on the items
		/// Runs a loop through a list of items, measures them and updates the scrollbar)
		/// </summary>
		private void UpdateSize()
		{
			// Runs on every collection change. Measurement cost grows with the item count.
			m_iHeight = 0;
			m_iMaxHeight = 0;
			m_iMaxWidth = 0;
			Size itemSize = new Size(0, 0);

			if (m_items.Count > 0)
			{
				using (Graphics g = CreateGraphics())
				{
					for (int i = 0; i < m_items.Count; i++)
					{
						itemSize = GetItemSize(i, g);
						// m_iHeight covers only the first MaxItemsDisplayed rows and becomes the
						// preferred menu height. m_iMaxHeight covers all rows and becomes the
						// scroll range.
						if (i < m_iMaxItemsDisplayed)
							m_iHeight += itemSize.Height;
						m_iMaxHeight += itemSize.Height;
						if (m_iMaxWidth < itemSize.Width)
							m_iMaxWidth = itemSize.Width;
					}
				}
			}
			// The scrollbar appears only when some rows fall beyond MaxItemsDisplayed, and the
			// preferred width then grows by its width.
			if (m_iHeight < m_iMaxHeight)
			{
				m_iMaxWidth += ScrollbarSize;
				m_scrollBar.Visible = true;
			}
			else
			{
				m_scrollBar.Visible = false;
			}
			m_scrollBar.Minimum = 0;
			// With no items, SmallChange becomes 0, so the mouse wheel does nothing.
			m_scrollBar.SmallChange = itemSize.Height;
			m_scrollBar.LargeChange = Height;
			m_scrollBar.Maximum = m_iMaxHeight;
		}

		/// <summary>
		///  Get menu's preferred size
		/// </summary>
		public Size MenuPreferredSize
		{
			get
			{
				// Valid only after UpdateSize has run; before that it is 0 x 0.
				return new Size(m_iMaxWidth, m_iHeight);
			}
		}


		/// <summary>
		/// Called when the scrollbar value is changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_scrollBar_ValueChanged(object sender, EventArgs e)
		{
			// the value may change to a noninitial one although the scrollbar is not visible - so, reset it back
			if (!m_scrollBar.Visible && m_scrollBar.Value != 0)
			{
				// Setting the value raises ValueChanged again, and this re-entry then falls into
				// the invalidate branch.
				m_scrollBar.Value = 0;
			}
			else
				// check boundaries
				if (m_scrollBar.Value > (m_iMaxHeight - Height) && m_iMaxHeight > Height)
				{
					// The re-entrant ValueChanged triggered by this assignment performs the
					// repaint.
					m_scrollBar.Value = m_iMaxHeight - Height;
				}
				else
					Invalidate();
		}
	}
}
