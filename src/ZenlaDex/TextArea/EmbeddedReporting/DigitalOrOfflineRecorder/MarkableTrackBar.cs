/*
 * Custom-drawn horizontal track bar with a draggable slider and an optional coloured mark span,
 * all in the same integer units as Length. Setting Position, Length, MarkBegin or MarkEnd converts
 * those units to pixel coordinates and repaints. OnResize recomputes the bar layout before that
 * conversion. Dragging the slider turns the mouse X back into a Position and raises
 * PositionChangedEvent. Each layout pass forces Width to RealWidth, so the control's width follows
 * RealWidth rather than a width set from outside.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.TextArea.EmbeddedReporting.DigitalOrOfflineRecorder
{
	public class MarkableTrackBar : Control
	{
		public delegate void PositionChangedEventHandler(int position);
		/// <summary>
		/// Pixel gap on each side, so the bar runs from border to Width - border.
		/// </summary>
		private static readonly int border = 5;
		private static readonly int barHeight = 4;
		private static readonly int sliderHeight = 23;
		private static readonly int sliderWidth = 5;

		private int realWidth;

		private int barX;
		private int barY;
		private int barWidth;

		private int sliderY;
		private int sliderX;

		private bool markVisible;
		private int markX;
		private int markWidth;

		private bool sliderClicked;

		private Color markColor = Color.Green;
        
		private int length;
		private int position;
		/// <summary>
		/// -1 means no mark, and the mark stays hidden until MarkBegin is set to another value.
		/// </summary>
		private int markBegin = -1;
		/// <summary>
		/// 0 means the mark is open-ended and runs up to the current Position.
		/// </summary>
		private int markEnd;

		public PositionChangedEventHandler PositionChangedEvent;

        		
		public MarkableTrackBar()
		{	
			DoubleBuffered = true;
			CalculateSeize();
			CalculateSliderPosition();
		}


		private void CalculateSeize()
		{
			// Setting Width raises OnResize, which calls this method again. The second pass finds
			// the widths equal.
			if (Width != realWidth)
			{
				Width = realWidth;
			}
			barX = border;
			barWidth = Width - (border * 2);
			// Bar and slider are centred vertically. With Height 23, the slider starts at 0 and
			// the bar at 9.
			barY = (Height - barHeight) / 2;

			sliderY = (Height - sliderHeight) / 2;
		}

		private void CalculateSliderPosition()
		{
			if (Length == 0)
			{
				sliderX=border-2;
			}
			else
			{
				// Example: barWidth 200, Position 50 and Length 100 give 5 + 100 - 2 = 103. The -2
				// centres the 5-pixel slider on that point.
				sliderX = border + barWidth * Position / Length-2;
			}
		}

		private void CalculateColorPosition()
		{
			// Hidden when no mark is set or Length is 0, which also keeps the divisions below from
			// dividing by zero.
			if (MarkBegin == -1 || length == 0)
			{
				markVisible = false;
				return;
			}
		
			markVisible = true;
			markX = border + barWidth * markBegin / length;
			if(markEnd == 0)
			{
				// For an open mark the width follows Position. For example, MarkBegin 20, Position
				// 50, Length 100 and barWidth 200 give 60 + 1 = 61 pixels.
				markWidth = ((position - MarkBegin)* barWidth / length) + 1;
			}
			else
			{
				markWidth = ((MarkEnd - MarkBegin) * barWidth /length) +1;
			}
			
			// A Position before MarkBegin gives a zero or negative width, which is raised to one
			// pixel.
			if(markWidth <= 0)
				markWidth = 1;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			
			Graphics g = e.Graphics;

			using (Brush brushGray50 = new SolidBrush(Color.Gray))
			using (Brush brushGray75 = new SolidBrush(Color.DimGray))
			using (Brush brushWhite = new SolidBrush(Color.White))
			using (Brush brushMark = new SolidBrush(this.markColor))

			{
				//drawing bar
				g.FillRectangle(brushWhite, barX, barY, barWidth, barHeight);
				// The white fill shows through on the bottom and right edges, and the dim grey
				// inset leaves grey on the top and left, giving a sunken look.
				g.FillRectangle(brushGray50, barX, barY, barWidth-1, barHeight-1);
				g.FillRectangle(brushGray75, barX + 1, barY + 1, barWidth-2, barHeight-2);

				//drawing mark 
				if (markVisible)
				{
					g.FillRectangle(brushMark, markX, barY, markWidth, barHeight-1);
				}
	
				//drawing slider
					g.FillRectangle(brushGray75, sliderX, sliderY, sliderWidth, sliderHeight);
					// Inverse layering to the bar: light on the top and left, dark on the bottom
					// and right, so the slider looks raised.
					g.FillRectangle(brushWhite, sliderX, sliderY, sliderWidth-1, sliderHeight-1);
					g.FillRectangle(brushGray50, sliderX + 1, sliderY + 1, sliderWidth-2, sliderHeight-2);
			}
		}


		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);

			CalculateSeize();
			CalculateColorPosition();
			CalculateSliderPosition();

			Invalidate();
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A drag starts only when the press lands inside the slider rectangle; clicks
			// elsewhere on the bar move nothing.
			if (e.X >= sliderX && e.X <= sliderX + sliderWidth &&
				e.Y >= sliderY && e.Y <= sliderY + sliderHeight)
			{
				sliderClicked = true;
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (sliderClicked)
			{
				sliderClicked = false;
				// A release at or beyond Width only ends the drag, without setting Position.
				if (e.X < Width)
				{
					if (e.X >= barX + barWidth)
					{
						Position = this.length;
					}
					else if (e.X <= border)
					{
						Position=0;
					}
					else
					{
						// Inverse of the slider formula. X 105, with border 5, Length 100 and
						// barWidth 200, gives Position 50.
						Position = (e.X - border) * length / barWidth;
					}
					this.NotifyPositionChanged();
				}
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Same mapping as on release, applied on every move while the slider is held.
			if (sliderClicked && e.X < Width)
			{
				if (e.X >= barX + barWidth)
				{
					Position = this.length;
				}
				else if (e.X <= border)
				{
					Position = 0;
				}
				else
				{
					Position = (e.X - border) * length / barWidth;
				}
				this.NotifyPositionChanged();
			}
		}

		private void NotifyPositionChanged()
		{
			if (this.PositionChangedEvent != null)
			{
				// Passes the stored value after the Position setter has already moved the slider
				// and mark.
				this.PositionChangedEvent(this.position);
			}
		}


		public Color MarkColor
		{
			set
			{
				// No repaint here, so the new colour shows at the next paint.
				this.markColor = value;
			}
		}

		public int Position
		{
			get
			{
				return this.position;
			}

			set
			{
				this.position = value;
				// The value is stored as given, without range checks.
				CalculateSliderPosition();
				CalculateColorPosition();
				Invalidate();
			}
		}

		public int Length
		{
			get
			{
				return this.length;
			}

			set
			{
				this.length = value;
				CalculateSliderPosition();
				CalculateColorPosition();
				Invalidate();
			}
		}

		public int MarkBegin
		{
			get
			{
				return this.markBegin;
			}

			set
			{
				this.markBegin = value;
				CalculateColorPosition();
				Invalidate();
			}
		}


		public int MarkEnd
		{
			get
			{
				return this.markEnd;
			}

			set
			{
				this.markEnd = value;
				CalculateColorPosition();
				Invalidate();
			}
		}

		public int RealWidth
		{
			get
			{
				return this.realWidth;
			}
			set
			{
				// Only stored; it takes effect at the next layout pass, for example a resize.
				this.realWidth = value;
			}
		}
	}
}
