/*
 * Mouse event data that copies the button, clicks, position and wheel delta from an existing
 * MouseEventArgs and adds a read-only flag telling whether the mouse was in the header.
 */
#region Using Directives

using System.Windows.Forms;

#endregion

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	public class XpMouseEventArgs : MouseEventArgs
	{
		#region Fields
		
		private bool _mouseInHeader = false;
		
		#endregion

		#region Public Constructors

		public XpMouseEventArgs( MouseEventArgs eventArgs, bool mouseInHeader )
			: base( eventArgs.Button, eventArgs.Clicks, eventArgs.X, eventArgs.Y, eventArgs.Delta )
			{
				_mouseInHeader	= mouseInHeader;
			}
		
		#endregion

		#region Public Properties

		public bool MouseInHeader
		{
			get
			{
				return _mouseInHeader;
			}
		}
		
		#endregion
	}
}
