using System;
using System.Windows.Forms;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Label showing a completion percentage that lets mouse hits pass through to the control beneath it.
	/// </summary>
	public class PercentCompleteLabel : Label
	{
		#region WndProc Code
		// constants
		private const int WM_NCHITTEST = 0x84;
		/// <summary>
		/// HTTRANSPARENT makes Windows send the mouse hit to the window underneath, so clicks on
		/// the label reach the control beneath it.
		/// </summary>
		private const int HTTRANSPARENT = (-1);

		// methods
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_NCHITTEST)
			{
				m.Result = (IntPtr) HTTRANSPARENT;
				return;
			}

			base.WndProc(ref m);
		}
		#endregion
	}
}
