using System;
using System.Drawing;
using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// Drawing code shared by the Cooper controls: flat 3D buttons, chapter (expander) headers and
	/// borders, in the colours of CooperColors and the fonts of CooperFonts.
	/// </summary>
	public class CooperControlPaint
	{
		public enum EBorderType
		{
			Inset = 0,
			Outset
		}

		private const int DROPDOWN_ARROW_WIDTH = 12;
		private const int IMAGE_TEXT_SPACING = 4;

		private CooperControlPaint() {}

		/// <summary>
		/// Draws a button: its face in backColor with a 3D edge lighter and darker than the
		/// container, the image and the caption centred, and a drop-down arrow on the right when
		/// asked. A pushed button has its edge inverted and its content moved by one pixel.
		/// </summary>
		public static void DrawButton(Graphics g, Rectangle rect, ButtonState state, bool focused,
			Color containerColor, Color backColor, Color foreColor, Font font,
			string text, Image image, bool showDropDownButton)
		{
			bool pushed = (state & ButtonState.Pushed) != 0;
			bool inactive = (state & ButtonState.Inactive) != 0;

			using (Brush background = new SolidBrush(containerColor))
			{
				g.FillRectangle(background, rect);
			}
			Rectangle face = new Rectangle(rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
			using (Brush faceBrush = new SolidBrush(backColor))
			{
				g.FillRectangle(faceBrush, face);
			}
			DrawBorder3D(g, face, pushed ? EBorderType.Inset : EBorderType.Outset, backColor);

			int buttonWidth;
			Size captionSize;
			CalcButtonCaptionMetrics(g, font, text, image, showDropDownButton, out buttonWidth, out captionSize);
			int offset = pushed ? 1 : 0;
			int x = rect.X + (rect.Width - buttonWidth) / 2 + offset;
			int y = rect.Y + offset;

			if (image != null)
			{
				Rectangle imageRect = new Rectangle(x, y + (rect.Height - image.Height) / 2, image.Width, image.Height);
				if (inactive)
				{
					ControlPaint.DrawImageDisabled(g, image, imageRect.X, imageRect.Y, backColor);
				}
				else
				{
					g.DrawImage(image, imageRect);
				}
				x += image.Width + (captionSize.Width > 0 ? IMAGE_TEXT_SPACING : 0);
			}
			if (text != null && text.Length > 0)
			{
				Rectangle textRect = new Rectangle(x, y + (rect.Height - captionSize.Height) / 2, captionSize.Width, captionSize.Height);
				TextRenderer.DrawText(g, text, font, textRect, inactive ? CooperColors.Grey3 : foreColor, TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
				x += captionSize.Width;
			}
			if (showDropDownButton)
			{
				DrawArrow(g, new Rectangle(x + IMAGE_TEXT_SPACING, y, DROPDOWN_ARROW_WIDTH, rect.Height), inactive ? CooperColors.Grey3 : foreColor);
			}
			if (focused)
			{
				Rectangle focusRect = Rectangle.Inflate(face, -3, -3);
				ControlPaint.DrawFocusRectangle(g, focusRect, foreColor, backColor);
			}
		}

		/// <summary>
		/// Measures a button's content: buttonWidth is the width of image, caption and drop-down
		/// arrow together, captionSize the size of the caption alone.
		/// </summary>
		public static void CalcButtonCaptionMetrics(Graphics g, Font font, string text, Image image,
			bool showDropDownButton, out int buttonWidth, out Size captionSize)
		{
			captionSize = (text == null || text.Length == 0)
				? Size.Empty
				: TextRenderer.MeasureText(g, text, font, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
			buttonWidth = captionSize.Width;
			if (image != null)
			{
				buttonWidth += image.Width + (captionSize.Width > 0 ? IMAGE_TEXT_SPACING : 0);
			}
			if (showDropDownButton)
			{
				buttonWidth += IMAGE_TEXT_SPACING + DROPDOWN_ARROW_WIDTH;
			}
		}

		/// <summary>
		/// Draws the header of an expander: a dark bar with the main caption (highlighted when the
		/// mouse is over it), the sub caption after it and an arrow showing whether the expander is
		/// minimised. captionRect is where the main caption was drawn.
		/// </summary>
		public static void DrawChapterHeader(Graphics g, Rectangle headerRect, string mainCaption, string subCaption,
			bool minimised, bool highlighted, out Rectangle captionRect)
		{
			using (Brush background = new SolidBrush(CooperColors.Grey1))
			{
				g.FillRectangle(background, headerRect);
			}
			g.DrawLine(CooperPens.Grey3, headerRect.Left, headerRect.Bottom - 1, headerRect.Right, headerRect.Bottom - 1);

			Rectangle arrowRect = new Rectangle(headerRect.Left + 6, headerRect.Top, DROPDOWN_ARROW_WIDTH, headerRect.Height);
			DrawArrow(g, arrowRect, CooperColors.Grey4, minimised ? ArrowDirection.Right : ArrowDirection.Down);

			Font captionFont = CooperFonts.NormalBold;
			string caption = mainCaption == null ? String.Empty : mainCaption;
			Size captionSize = TextRenderer.MeasureText(g, caption, captionFont, new Size(int.MaxValue, int.MaxValue), TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
			int x = arrowRect.Right + 6;
			captionRect = new Rectangle(x, headerRect.Top + (headerRect.Height - captionSize.Height) / 2, Math.Min(captionSize.Width, Math.Max(0, headerRect.Right - x)), captionSize.Height);
			TextRenderer.DrawText(g, caption, captionFont, captionRect, highlighted ? CooperColors.White : CooperColors.Grey4, TextFormatFlags.SingleLine | TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis);

			if (subCaption != null && subCaption.Length > 0 && captionRect.Right + 8 < headerRect.Right)
			{
				Rectangle subRect = new Rectangle(captionRect.Right + 8, captionRect.Top, headerRect.Right - captionRect.Right - 8, captionRect.Height);
				TextRenderer.DrawText(g, subCaption, CooperFonts.NormalRegular, subRect, CooperColors.Grey3, TextFormatFlags.SingleLine | TextFormatFlags.NoPadding | TextFormatFlags.EndEllipsis);
			}
		}

		/// <summary>
		/// Draws a one pixel border just inside rect: topLeftPen on the top and left edges,
		/// bottomRightPen on the bottom and right ones.
		/// </summary>
		public static void Draw1pixelOuterBorder(Graphics g, Rectangle rect, Pen topLeftPen, Pen bottomRightPen)
		{
			int right = rect.Right - 1;
			int bottom = rect.Bottom - 1;
			g.DrawLine(topLeftPen, rect.Left, rect.Top, right, rect.Top);
			g.DrawLine(topLeftPen, rect.Left, rect.Top, rect.Left, bottom);
			g.DrawLine(bottomRightPen, rect.Left, bottom, right, bottom);
			g.DrawLine(bottomRightPen, right, rect.Top, right, bottom);
		}

		/// <summary>
		/// Draws a 3D edge around rect, lighter and darker than color: raised for Outset, sunken
		/// for Inset.
		/// </summary>
		public static void DrawBorder3D(Graphics g, Rectangle rect, EBorderType borderType, Color color)
		{
			using (Pen light = new Pen(ControlPaint.Light(color)))
			using (Pen dark = new Pen(ControlPaint.Dark(color)))
			{
				if (borderType == EBorderType.Outset)
				{
					Draw1pixelOuterBorder(g, rect, light, dark);
				}
				else
				{
					Draw1pixelOuterBorder(g, rect, dark, light);
				}
			}
		}

		private static void DrawArrow(Graphics g, Rectangle rect, Color color)
		{
			DrawArrow(g, rect, color, ArrowDirection.Down);
		}

		private static void DrawArrow(Graphics g, Rectangle rect, Color color, ArrowDirection direction)
		{
			int cx = rect.Left + rect.Width / 2;
			int cy = rect.Top + rect.Height / 2;
			Point[] points;
			switch (direction)
			{
				case ArrowDirection.Left:
					points = new Point[] { new Point(cx + 2, cy - 4), new Point(cx + 2, cy + 4), new Point(cx - 2, cy) };
					break;
				case ArrowDirection.Right:
					points = new Point[] { new Point(cx - 2, cy - 4), new Point(cx - 2, cy + 4), new Point(cx + 2, cy) };
					break;
				case ArrowDirection.Up:
					points = new Point[] { new Point(cx - 4, cy + 2), new Point(cx + 4, cy + 2), new Point(cx, cy - 2) };
					break;
				default:
					points = new Point[] { new Point(cx - 4, cy - 2), new Point(cx + 4, cy - 2), new Point(cx, cy + 2) };
					break;
			}
			using (Brush brush = new SolidBrush(color))
			{
				g.FillPolygon(brush, points);
			}
		}
	}
}
