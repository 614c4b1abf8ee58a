using System.Drawing;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// The standard DateTimePicker extended with
	/// - a change on painting the background: see BackColor and WndProc
	/// </summary>
	public class ExtendedDateTimePicker : DateTimePicker 
	{

	#region Properties

		/// <summary>
		/// In Microsoft's implementation, their DateTimePickerTextBoxPane will repaint itself with the 
		/// form's background color, not the base control's background color.  Unfortunately, they have hardcoded a lot
		/// of stuff to control type DateTimePickerTextBox.  So, we hack an override of WndProc, where we paint the background
		/// with our own background color.
		/// </summary>
		public override Color BackColor 
		{ 
			get 
			{
				return base.BackColor;
			}
		
			set 
			{
				// The erase handler below paints with BackColor, so the control is invalidated to
				// repaint at once with the new colour.
				base.BackColor = value;
				this.Invalidate();
			}
		}

	#endregion

	#region Protected methods
	
		/// <summary>
		/// In Microsoft's implementation, their DateTimePickerTextBoxPane will repaint itself with the 
		/// form's background color, not the base control's background color.  Unfortunately, they have hardcoded a lot
		/// of stuff to control type DateTimePickerTextBox.  So, we hack an override of WndProc, where we paint the background
		/// with our own background color.
		/// </summary>
		/// <param name="m">The Message struct passed by reference for the base control's WndProc() to process</param>
		protected override void WndProc(ref Message m)
		{             
			// WM_ERASEBKGND is handled here and not passed on, so the default erase cannot paint
			// over the fill with the form's colour.
			if (m.Msg == WM_ERASEBKGND) 
			{
				// For this message WParam holds the device context to paint into.
				using(Graphics g = Graphics.FromHdc(m.WParam)) 
				{
					using(Brush backBrush = new SolidBrush(BackColor)) 
					{
						// The whole client rectangle is filled with BackColor, which covers the
						// text pane's background.
						g.FillRectangle(backBrush, this.ClientRectangle);
					}
				}
			}
			else
			{
				base.WndProc(ref m);
			}
		}	

	#endregion

	#region Variable declarations
		private const int WM_ERASEBKGND = 0x0014;
	#endregion
	}
}
