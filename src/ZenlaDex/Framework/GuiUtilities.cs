using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Layout and drawing helpers the client's forms and controls share.
	/// </summary>
	public static class GuiUtilities
	{
		/// <summary>
		/// Pixels between controls side by side.
		/// </summary>
		public const int HorizontalSpacing = 8;

		/// <summary>
		/// Pixels between controls one above the other.
		/// </summary>
		public const int VerticalSpacing = 8;

		private const int ButtonMinimumWidth = 75;
		private const int ButtonPadding = 16;
		private const int WM_SETREDRAW = 0x000B;
		private const int GR_GDIOBJECTS = 0;

		public enum DrawingMode
		{
			Opaque,
			SemiTransparent
		}

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		private static extern int GetGuiResources(IntPtr hProcess, int uiFlags);

		/// <summary>
		/// Sizes the button to its text in the parent's font, at least the standard button width. A push button grows
		/// with a text or font it gets later (callers set their strings after sizing; a button not yet placed takes
		/// the parent's font once placed), so its caption is never cut short; a check box sized so would shrink to it.
		/// </summary>
		public static void SizeButton(Control parent, ButtonBase button)
		{
			Font font = button.Font ?? parent.Font;
			Size text = TextRenderer.MeasureText(button.Text ?? string.Empty, font);
			int imageWidth = button.Image != null ? button.Image.Width + 4 : 0;
			button.Width = Math.Max(ButtonMinimumWidth, text.Width + imageWidth + ButtonPadding);
			button.Height = Math.Max(button.Height, Math.Max(text.Height, button.Image != null ? button.Image.Height : 0) + 10);
			if (button is Button)
				button.AutoSize = true;
		}

		/// <summary>
		/// The height the control needs for its text in its font.
		/// </summary>
		public static int ControlHeight(Control control)
		{
			Size text = TextRenderer.MeasureText(string.IsNullOrEmpty(control.Text) ? "Xg" : control.Text, control.Font);
			return text.Height + control.Padding.Vertical + 4;
		}

		/// <summary>
		/// Stops (freeze true) or restarts the painting of the control, to change it without flicker.
		/// </summary>
		public static void FreezePainting(Control control, bool freeze)
		{
			if (control == null || !control.IsHandleCreated)
				return;

			SendMessage(control.Handle, WM_SETREDRAW, freeze ? IntPtr.Zero : new IntPtr(1), IntPtr.Zero);
			if (!freeze)
				control.Invalidate(true);
		}

		/// <summary>
		/// The width of the text as drawn, without the padding MeasureString adds.
		/// </summary>
		public static int MeasureDisplayStringWidth(Graphics graphics, string text, Font font)
		{
			if (string.IsNullOrEmpty(text))
				return 0;

			StringFormat format = new StringFormat(StringFormat.GenericTypographic);
			format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
			return (int)Math.Ceiling(graphics.MeasureString(text, font, int.MaxValue, format).Width);
		}

		/// <summary>
		/// Makes the label as high as its text needs at the given width (at least the given height).
		/// </summary>
		public static void AutoGrowLabel(Label label, int minimumHeight, int width)
		{
			Size text = TextRenderer.MeasureText(label.Text ?? string.Empty, label.Font, new Size(width, int.MaxValue), TextFormatFlags.WordBreak);
			label.Width = width;
			label.Height = Math.Max(minimumHeight, text.Height);
		}

		/// <summary>
		/// A greyed, partly transparent copy of the image for a disabled button (transparency 0
		/// to 1, 1 fully transparent).
		/// </summary>
		public static Bitmap GetDisabledImage(Image image, float transparency)
		{
			if (image == null)
				return null;

			Bitmap result = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
			float alpha = Math.Max(0f, Math.Min(1f, 1f - transparency));
			ColorMatrix matrix = new ColorMatrix(new[]
			{
				new[] { 0.3f, 0.3f, 0.3f, 0f, 0f },
				new[] { 0.59f, 0.59f, 0.59f, 0f, 0f },
				new[] { 0.11f, 0.11f, 0.11f, 0f, 0f },
				new[] { 0f, 0f, 0f, alpha, 0f },
				new[] { 0f, 0f, 0f, 0f, 1f }
			});
			using (ImageAttributes attributes = new ImageAttributes())
			using (Graphics graphics = Graphics.FromImage(result))
			{
				attributes.SetColorMatrix(matrix);
				graphics.DrawImage(image, new Rectangle(0, 0, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
			}
			return result;
		}

		/// <summary>
		/// Fills the rectangle in the colour, fully or half transparent.
		/// </summary>
		public static void FillRect(Graphics graphics, Rectangle rectangle, Color color, DrawingMode mode)
		{
			Color fill = mode == DrawingMode.SemiTransparent ? Color.FromArgb(128, color) : color;
			using (SolidBrush brush = new SolidBrush(fill))
			{
				graphics.FillRectangle(brush, rectangle);
			}
		}

		/// <summary>
		/// Word wraps the text so that no line is wider than the width.
		/// </summary>
		public static string WordWrap(string text, int width, Graphics graphics, Font font)
		{
			if (string.IsNullOrEmpty(text) || width <= 0)
				return text;

			StringBuilder result = new StringBuilder();
			string line = string.Empty;
			foreach (string word in text.Split(' '))
			{
				string candidate = line.Length == 0 ? word : line + " " + word;
				if (line.Length > 0 && MeasureDisplayStringWidth(graphics, candidate, font) > width)
				{
					result.Append(line).Append(Environment.NewLine);
					line = word;
				}
				else
				{
					line = candidate;
				}
			}
			return result.Append(line).ToString();
		}

		/// <summary>
		/// The width the grid's visible columns take, with its borders and vertical scroll bar; none for
		/// a grid not made (the column selector's RIS grid in its single-grid layout).
		/// </summary>
		public static int GetGridWidth(C1FlexGrid grid)
		{
			if (grid == null)
				return 0;
			int width = 0;
			foreach (Column column in grid.Cols)
			{
				if (column.Visible)
					width += column.WidthDisplay;
			}
			return width + SystemInformation.VerticalScrollBarWidth + 2 * SystemInformation.BorderSize.Width;
		}

		/// <summary>
		/// The scroll bars the scrollable control shows now.
		/// </summary>
		public static ScrollBars GetVisibleScrollbars(ScrollableControl control)
		{
			bool horizontal = control.HorizontalScroll.Visible;
			bool vertical = control.VerticalScroll.Visible;
			if (horizontal && vertical)
				return ScrollBars.Both;
			if (horizontal)
				return ScrollBars.Horizontal;
			return vertical ? ScrollBars.Vertical : ScrollBars.None;
		}

		/// <summary>
		/// The number of GDI objects this process holds.
		/// </summary>
		public static int GetGDIObjects()
		{
			using (System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess())
			{
				return GetGuiResources(process.Handle, GR_GDIOBJECTS);
			}
		}

		/// <summary>
		/// Whether the cycle list is kept when the image area closes (display preference).
		/// </summary>
		public static bool SaveCycleList
		{
			get { return UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxCycleViewGeneral", "save_cycle_list"); }
		}

		/// <summary>
		/// A value of the general display preferences: "study_order" gives the sort order of the
		/// studies (SortFlags); null when it is not set.
		/// </summary>
		public static object DisplayPreferenceImpaxDisplayGeneral(string preferenceKey)
		{
			string value = UserPreferences.GetString(UserPreferences.DisplayGeneral, preferenceKey, false, null);
			if (string.IsNullOrEmpty(value))
				return null;

			if (preferenceKey == "study_order")
			{
				return value.IndexOf("asc", StringComparison.OrdinalIgnoreCase) >= 0 ? SortFlags.Ascending : SortFlags.Descending;
			}
			return value;
		}

		/// <summary>
		/// Restores the form's position and size from the preference when it loads, and keeps
		/// them there when it closes.
		/// </summary>
		public static void CreateWindowPersister(string preferenceGroup, string preferenceKey, Form form)
		{
			form.Load += (sender, e) =>
			{
				string bounds = UserPreferences.GetString(preferenceGroup, preferenceKey, false, null);
				if (string.IsNullOrEmpty(bounds))
					return;

				string[] parts = bounds.Split(',');
				int x, y, width, height;
				if (parts.Length == 4
					&& int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out x)
					&& int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out y)
					&& int.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out width)
					&& int.TryParse(parts[3], NumberStyles.Integer, CultureInfo.InvariantCulture, out height))
				{
					Rectangle rectangle = new Rectangle(x, y, width, height);
					if (Screen.FromRectangle(rectangle).WorkingArea.IntersectsWith(rectangle))
					{
						form.StartPosition = FormStartPosition.Manual;
						form.Bounds = rectangle;
					}
				}
			};
			form.FormClosing += (sender, e) =>
			{
				Rectangle rectangle = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
				UserPreferences.Set(preferenceGroup, preferenceKey,
					string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height), false);
			};
		}
	}
}
