using System.Windows.Forms;

namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// EventHandler for an <see cref="XpMouseEventArgs">xpander mouse move</see> events.
	/// </summary>
	public delegate void XPanderMouseMoveEventHandler(XPander sender, MouseEventArgs eventArgs);
}
