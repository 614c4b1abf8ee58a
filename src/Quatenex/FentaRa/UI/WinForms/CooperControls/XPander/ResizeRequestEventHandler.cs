namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Delegate for resize request events, taking the sender and a ResizeRequestEventArgs.
	/// </summary>
	public delegate void ResizeRequestEventHandler(object sender, ResizeRequestEventArgs eventArgs);
}
