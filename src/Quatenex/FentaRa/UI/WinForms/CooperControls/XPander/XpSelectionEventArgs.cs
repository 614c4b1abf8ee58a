/*
 * Immutable event data carrying a single selected or unselected state that is fixed at
 * construction.
 */
#region Using Directives

using System;

#endregion

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	public class XpSelectionEventArgs : EventArgs
	{
		#region Fields

		private bool _selected;
		
		#endregion

		#region Public Constructors

		public XpSelectionEventArgs( bool selected )
		{
			_selected		= selected;
		}
		
		#endregion

		#region Public Properties

		public bool Selected 
		{
			get
			{
				return _selected;
			}
		}
		
		#endregion
	}
}
