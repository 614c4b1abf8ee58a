/*
 * Shows download progress for one cycle entry as a down arrow followed by the inherited percent
 * label, restyled by activation and highlight state. Callers set Activated or call ShowHighlight
 * to pick the label color and arrow, and both invalidate so that OnPaint draws the matching arrow
 * and sizes the control. Mouse hit tests pass through it to the window beneath, and it disposes
 * the three bitmaps it loads.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.CycleControl
{
	public class CycleControlDownloadIndicator : ZenlaDex.Framework.DownloadIndicator
	{
		private const int WM_NCHITTEST = 0x0084;
        private const int HTTRANSPARENT = -1;
        private System.Drawing.Bitmap downArrowActivated = null;
		private System.Drawing.Bitmap downArrowDeactivated = null;
		private System.Drawing.Bitmap downArrowHighlighted = null;
		private bool highlighted = false;
		private bool activated = false; 

		public bool Activated
		{
			get	{ return activated;	}
			set
			{
				// Deactivating also clears the highlight, so the next paint uses the deactivated
				// arrow until ShowHighlight is called again.
				activated = value;
						
				if (activated)
				{
					BackColor = ZenlaDex.Framework.GuiColors.ButtonForeColor;
					percentCompleteLabel.ForeColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
				}
				else
				{
					highlighted = false;
					BackColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
					percentCompleteLabel.ForeColor = ZenlaDex.Framework.GuiColors.CycleListInactivePatient;
				}
			
				Invalidate();
			}
		}
	
		public CycleControlDownloadIndicator()
			: base()
		{
			BackColor = Color.Black;   
			Height = 30;
			downArrowDeactivated = ImpaxGraphics.GetBitmap("BMP_download_arrow_deactivated.bmp", System.Drawing.Color.Cyan);
			downArrowActivated = ImpaxGraphics.GetBitmap("BMP_download_arrow.bmp", System.Drawing.Color.Cyan);
			downArrowHighlighted = ImpaxGraphics.GetBitmap("bmp_download_arrow_highlighted.bmp", System.Drawing.Color.Cyan);

            percentCompleteLabel.ForeColor = Color.White;
            percentCompleteLabel.BackColor = Color.Transparent;
            // The label sits one pixel right of the arrow and is centered vertically; with Height
            // 30 and a label 13 high, its top is (30 - 13) / 2 = 8.
            percentCompleteLabel.Location = new System.Drawing.Point((downArrowActivated.Width) + 1, (Height - percentCompleteLabel.Height) / 2);
            Width = percentCompleteLabel.Width + downArrowActivated.Width;
		}

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Re-centers against a fixed 30 pixels rather than the current Height, the same height
            // the constructor sets.
            percentCompleteLabel.Location = new System.Drawing.Point((downArrowActivated.Width) + 1, (30 - percentCompleteLabel.Height) / 2);
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_NCHITTEST) 
            {
                // HTTRANSPARENT makes Windows pass the hit test to the window underneath in the
                // same thread, so this control never takes mouse input itself.
                m.Result = (IntPtr)HTTRANSPARENT;
                return;
            }
            base.WndProc(ref m);
        }

		protected override void Dispose(bool disposing)
		{
			if (disposing) 
			{
				if (downArrowActivated != null)
				{
					downArrowActivated.Dispose();
				}
				if (downArrowDeactivated != null)
				{
					downArrowDeactivated.Dispose();
				}
				if (downArrowHighlighted != null)
				{
					downArrowHighlighted.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			// Width follows the label's current width on every paint, and drops to 0 below when no
			// partial download is shown.
			Width = percentCompleteLabel.Width + downArrowActivated.Width;
           
			// Only a partial download shows anything: at 0, or at 100 and above, the label is
			// hidden. The arrow is chosen with activated first, then highlighted, then
			// deactivated.
			if ((percentComplete < 100)  && (percentComplete != 0)) 
			{
				percentCompleteLabel.Visible = true;
			
				if (activated) 
				{
                    if (downArrowActivated != null) 
					{
						e.Graphics.DrawImage(downArrowActivated, 0, 6);
					}
				}
				else if (highlighted)
				{
					if (downArrowHighlighted != null)
					{
						e.Graphics.DrawImage(downArrowHighlighted, 0, 6);
					}
				}
				else 
				{
					if (downArrowDeactivated != null)
					{
						e.Graphics.DrawImage(downArrowDeactivated, 0, 6);
					}
				}

			}
			else
			{
				percentCompleteLabel.Visible = false;
				Width = 0;
			}
		}
		#region MouseHandler methods

		public void ShowHighlight(bool highlight)
		{
			// While activated, the label keeps the activated color whatever the highlight; the
			// flag is stored either way but only picks the arrow when not activated.
			if (activated)
			{
				percentCompleteLabel.ForeColor = ZenlaDex.Framework.GuiColors.ButtonBackColor;
			}
			else if (highlight)
			{
				percentCompleteLabel.ForeColor = ZenlaDex.Framework.GuiColors.TextareaTextTitle;		
			}
			else
			{
				percentCompleteLabel.ForeColor = ZenlaDex.Framework.GuiColors.CycleListInactivePatient;		
			}

			this.highlighted = highlight;
			this.Invalidate();
		}

        #endregion
  
	}
}
