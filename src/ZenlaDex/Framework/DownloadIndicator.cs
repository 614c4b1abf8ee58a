/*
 * Abstract double-buffered user control that owns a centered, transparent percentage label and
 * keeps a completion value clamped to 0..100; setting PercentComplete updates the label text and
 * requests a repaint.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;

using log4net;

namespace ZenlaDex.Framework
{
	public abstract class DownloadIndicator : UserControl
	{
		#region Member Variables
		protected PercentCompleteLabel percentCompleteLabel;
		/// <summary>
		/// Starts at 100, but the label shows no text until PercentComplete is first assigned.
		/// </summary>
		protected double percentComplete = 100.0;
		#endregion

		#region Properties
		public double PercentComplete
		{
			get { return percentComplete; }
			// The label shows the floored whole value with the current UI culture's percent
			// symbol, so 57.9 reads as 57 followed by that symbol.
			set 
			{ 
				// Stored first and then clamped, so 150 becomes 100 and -3 becomes 0.
				percentComplete = value;

				// Safety checks.
				if(percentComplete < 0.0) percentComplete = 0.0;
				if(percentComplete > 100.0) percentComplete = 100.0;

				// Update the label.
				percentCompleteLabel.Text = Math.Floor(percentComplete).ToString("F0") + System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.PercentSymbol;

				// Redraw.
				this.Invalidate();
			}
		}
		#endregion

		public DownloadIndicator()
		{
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw 
				| ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.UpdateStyles();

			percentCompleteLabel = new PercentCompleteLabel();
			percentCompleteLabel.AutoSize = true;
			percentCompleteLabel.BackColor = Color.Transparent;
			percentCompleteLabel.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(percentCompleteLabel);
		}
	}
}
