namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Display states of an XPander. Normal is the zero default.
	/// </summary>
	public enum XPanderState
	{
		Normal,
		Minimized,
		Maximized
	}
}
