namespace Quatenex.FentaRa.UI.WinForms.CooperControls.XPander
{
	/// <summary>
	/// Pairs a height with an XPanderState. Being a struct, it is copied on assignment.
	/// </summary>
	public struct RestoreState
	{
		public int Height;
		public XPanderState State;	
	}
}
