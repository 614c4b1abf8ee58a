namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Event handler for checking if a resize can be started.
	/// </summary>
	public delegate void CheckResizeAllowedEventHandler(object sender, CheckResizeAllowedEventArgs eventArgs);
}
