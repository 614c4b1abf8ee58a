namespace Quatenex.FentaRa.UI.WinForms.CooperControls
{
	/// <summary>
	/// Summary description for ArrowDirection.
	/// </summary>
	public enum ArrowDirection
	{
		/// <summary>
		/// Values are fixed at 0 to 3, so stored numbers keep their meaning if members are
		/// reordered.
		/// </summary>
		Left=0, 
		Right=1,
		Up=2,
		Down=3,
	}
}
