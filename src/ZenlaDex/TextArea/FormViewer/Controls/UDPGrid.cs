/*
 * Shows a caption label above a grid of user-definable properties, one row per entry, with the
 * label, value and unit in three equal-width columns. MemoryPaint measures and draws the rows once
 * into an off-screen bitmap, and OnPaint then copies that bitmap in below the label. The bitmap is
 * rebuilt on Update, on ClearContent, on resizes to a non-zero width and on changes to Highlight.
 * Update sets the control's height to the label plus the bitmap, and blocks the second rebuild
 * that its own resize would cause.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using Quatenex.FentaRa.UI.WinForms.CooperControls;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.TextArea.FormViewer.Controls
{
	/// <summary>
	/// This control displays a UserDefinableProperty[] in a grid format (up to 3 columns).
	/// </summary>
	public class UDPGrid : UserControl, ILabelText, IClickableControl, IHighlightable
	{
		private System.Windows.Forms.Label _lblLabel;
		private System.Drawing.Bitmap memBmp;
		private UserDefinableProperty[] _udps;
		private System.Collections.ArrayList _dragControls;
        /// <summary>
        /// Field initialisers run before the constructor, so this is already set when
        /// InitializeComponent reads it to choose the label font.
        /// </summary>
        private int screenIndex = ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen;

		public UDPGrid()
		{
			InitializeComponent();
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            _lblLabel.Font = GuiFonts.NormalRegular(screenIndex);
			_dragControls = new System.Collections.ArrayList();
			// Only the caption label is registered as clickable, because the grid is painted and
			// is not a child control.
			_dragControls.Add (_lblLabel);
		}



		protected override void Dispose( bool disposing )
		{
            if (memBmp != null)
            {
                memBmp.Dispose();
            }          

			base.Dispose( disposing );
		}



		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this._lblLabel = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			// _lblLabel
			// 
			this._lblLabel.AutoSize = true;
			this._lblLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._lblLabel.Font = GuiFonts.NormalRegular(this.screenIndex);
			this._lblLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(204)), ((System.Byte)(204)), ((System.Byte)(204)));
			this._lblLabel.Location = new System.Drawing.Point(0, 0);
			this._lblLabel.Name = "_lblLabel";
			this._lblLabel.Size = new System.Drawing.Size(34, 17);
			this._lblLabel.TabIndex = 0;
			this._lblLabel.Text = "label1";
			// 
			// UDPGrid
			// 
			this.BackColor = System.Drawing.Color.Empty;
			this.Controls.Add(this._lblLabel);
			this.Name = "UDPGrid";
			this.Size = new System.Drawing.Size(160, 152);
			this.ResumeLayout(false);
		}

		#endregion


		public void Update(UserDefinableProperty[] udps)
		{
			_udps = udps;

            // MemoryPaint divides Width into columns and creates a bitmap of that width, so it is
            // skipped while the control has no width.
            if (Width != 0)
                MemoryPaint();

			// Setting Size below raises OnResize, which would run MemoryPaint a second time; this
			// flag stops that.
			suppressMemoryPaint = true;

			int height = _lblLabel.Bottom;

			// With no bitmap, as for an empty array, the control shrinks to the bottom edge of the
			// label.
			if (memBmp != null)
				height = _lblLabel.Bottom + memBmp.Height;

			this.Size = new Size(Width, height);
			suppressMemoryPaint = false;
		}


		/// <summary>
		/// The old bitmap is freed when entries are cleared, so OnPaint draws only the label
		/// and the control shrinks to label height.
		/// </summary>
		public void ClearContent()
		{
			_udps = null;

			if (memBmp != null)
			{
				memBmp.Dispose();
				memBmp = null;
			}

            if (Width != 0)
                MemoryPaint();

			int height = _lblLabel.Bottom;

			this.Size = new Size(Width, height);
		}


		protected override void OnResize(EventArgs e)
		{
			if (!suppressMemoryPaint && Width > 0)
				MemoryPaint();

			base.OnResize(e);
		}


		/// <summary>
		/// Works in two passes. First it measures each row's three cells, wrapping the text to a
		/// third of the width, and stacks the rows to find the bitmap height. Then, if there are
		/// any rows, it fills the bitmap with the background and draws each text into its measured
		/// rectangle.
		/// </summary>
		protected void MemoryPaint()
		{
			Graphics g = this.CreateGraphics();

			int closedTextY = 0;
			int textHeight = 0;
			SizeF sz1, sz2, sz3;

			// For a Width of 160, the columns start at x 0, 53 and 106.
			int partWidth = Width / 3;

			System.Collections.ArrayList rectSetsList = null;
			Font font =	GuiFonts.NormalRegular(this.screenIndex);
            if (_udps != null)
            {
                rectSetsList = new System.Collections.ArrayList(_udps.Length);

                for (int i = 0; i < _udps.Length; i++)
                {
                    RectangleF[] rects = new RectangleF[3];

                    sz1 = g.MeasureString(_udps[i].Label, font, partWidth);
                    sz2 = g.MeasureString(_udps[i].Value, font, partWidth);
                    sz3 = g.MeasureString(_udps[i].Unit, font, partWidth);

                    rects[0] = new RectangleF(0, closedTextY, sz1.Width, sz1.Height);
                    rects[1] = new RectangleF(partWidth, closedTextY, sz2.Width, sz2.Height);
                    rects[2] = new RectangleF(partWidth * 2, closedTextY, sz3.Width, sz3.Height);

                    // A row is as tall as its tallest cell, so cell heights of 17, 34 and 17 move
                    // the next row down by 34.
                    textHeight = (int)Math.Max(sz1.Height, sz2.Height);
                    closedTextY += (int)Math.Max(textHeight, sz3.Height);

                    rectSetsList.Add(rects);
                }

                if (memBmp != null)
                    memBmp.Dispose();

                // With an empty array closedTextY stays 0 and the Bitmap constructor would throw on a
                // zero height, so no bitmap is kept then.
                memBmp = closedTextY > 0 ? new Bitmap(this.Width, closedTextY) : null;
            }

            g.Dispose();


            Graphics gfx = null;

            // When _udps is null, both passes are skipped and any existing bitmap is neither
            // replaced nor redrawn.
            if (_udps != null && memBmp != null)
            {
                gfx = Graphics.FromImage(memBmp);

                // Highlight swaps the two greys between text and background.
                Brush textBrush = new SolidBrush(highlight ? CooperColors.Grey1 : CooperColors.Grey4);
                Brush backBrush = new SolidBrush(highlight ? CooperColors.Grey4 : CooperColors.Grey1);

                // Fill record background completely (rows!).
                gfx.FillRectangle(backBrush, 0, 0, memBmp.Width, memBmp.Height);

                for (int i = 0; i < _udps.Length; i++)
                {
                    gfx.DrawString(_udps[i].Label, font, textBrush, ((RectangleF[])rectSetsList[i])[0]);
                    gfx.DrawString(_udps[i].Value, font, textBrush, ((RectangleF[])rectSetsList[i])[1]);
                    gfx.DrawString(_udps[i].Unit, font, textBrush, ((RectangleF[])rectSetsList[i])[2]);
                }

                gfx.Dispose();
                textBrush.Dispose();
                backBrush.Dispose();
            }
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// The label is docked at the top, so the grid starts at its bottom edge.
			if (memBmp != null)
				e.Graphics.DrawImage(memBmp, 0, _lblLabel.Bottom);
		}


		#region ILabelText Members
		string ILabelText.LabelText
		{
			get
			{
				return _lblLabel.Text;
			}
			set
			{
				_lblLabel.Text = value;
			}
		}
		#endregion


		public bool Highlight
		{
			set
			{
				highlight = value;
				// highlight is set before Update because MemoryPaint reads it to choose the greys;
				// Invalidate(true) then repaints the label as well.
				BackColor = value ? GuiColors.TextareaText : GuiColors.TextareaBackground;

				_lblLabel.ForeColor = ForeColor = value ? GuiColors.TextareaBackground : GuiColors.TextareaText;

				Update(_udps);
				Invalidate(true);
			}
			get
			{
				return highlight;
			}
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
			set
			{
			}
		}
		#endregion

		/// <summary>
		/// True only while Update resizes the control, so OnResize skips the bitmap rebuild that
		/// Update has just done.
		/// </summary>
		private bool suppressMemoryPaint;
		private bool highlight;
	}
}
