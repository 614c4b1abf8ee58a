/*
 * Draws a small square spacer that shows a centred vertical bar glyph when single-line layout is
 * on, and otherwise paints only its background. It keeps each side at least 12 pixels. For the
 * clickable-control contract it offers itself as its only clickable child and supports normal mode
 * only.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Quatenex.FentaRa.UI.WinForms.CooperControls;


namespace ZenlaDex.TextArea.FormViewer.Controls
{
	public class Separator : System.Windows.Forms.UserControl, IClickableControl
	{
		/// <summary>
		/// Both the starting size and the smallest size, in pixels, that OnResize allows for each
		/// side.
		/// </summary>
		private const int	c_dimension		=	12;


		private System.ComponentModel.Container components = null;
		private bool				_singleLineLayout;
		private System.Collections.ArrayList _dragControls;


		public Separator()
		{
			InitializeComponent();
			Width = c_dimension;
			Height = c_dimension;
			_dragControls = new System.Collections.ArrayList();
			// The separator has no child controls, so it lists itself as its own clickable area.
			_dragControls.Add (this);
		}


		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion


		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);

			// paint vertical line only if single-line-layout
			if (_singleLineLayout)
			{
				Graphics graphics = e.Graphics;
				// The glyph is measured so that it can be centred; in a 12x12 control with a 6x14
				// glyph, x = 6 - 3 = 3 and y = 6 - 7 = -1.
				Size size = graphics.MeasureString("|", Font).ToSize();
				
				int x = (this.Width / 2) - (size.Width / 2);
				int y = (this.Height / 2) - (size.Height / 2);

				Color color;

				Color backColor = this.BackColor;

                // On a background darker than the fore colour, the bar is drawn in the
                // CooperColors grey instead of ForeColor.
                if (backColor.GetBrightness() < this.ForeColor.GetBrightness())
                    color = CooperColors.Grey3;
				else
					color = ForeColor;


				using (SolidBrush fontBrush = new SolidBrush(color))
				{
					e.Graphics.DrawString("|", Font, fontBrush, x, y);
				}
			}

		
		}


		public bool SingleLineLayout
		{
			get
			{
				return _singleLineLayout;
			}
			// Setting this does not invalidate the control, so the bar appears or disappears only
			// at the next repaint.
			set
			{
				_singleLineLayout = value;
			}
		}


		/// <summary>
		/// Pushes each side back up to c_dimension; setting Width or Height here raises one more
		/// resize, which then finds nothing to change.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			if (Width < c_dimension)
				Width = c_dimension;
			if (Height < c_dimension)
				Height = c_dimension;
		}



		#region IClickableControl Members


		Control[] IClickableControl.ClickableChildControls
		{
			get
			{
				return (Control[])_dragControls.ToArray(typeof(Control));
			}
		}

		bool IClickableControl.SupportsInteractionMode(ControlInteractionModes mode)
		{
			switch (mode)
			{
				case ControlInteractionModes.NormalMode:
					return true;

				case ControlInteractionModes.EditMode:
					return false;
			}

			return false;
		}

		ControlInteractionModes IClickableControl.InteractionMode
		{
			get
			{
				return ControlInteractionModes.NormalMode;
			}
			// The value is ignored, so the mode always reads as NormalMode.
			set
			{
			}
		}

		#endregion
	}
}
