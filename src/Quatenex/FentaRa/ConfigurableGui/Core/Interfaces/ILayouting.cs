namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	/// <summary>
	/// Something that lays out its children. CancelLayouting and ContinueLayouting nest: layout
	/// runs again when every CancelLayouting has been matched.
	/// </summary>
	public interface ILayouting
	{
		void RecalculateLayout();
		void CancelLayouting();
		void ContinueLayouting();
		/// <summary>
		/// Drops all pending CancelLayouting calls (used after an error broke the pairing).
		/// </summary>
		void ResetLayoutCounter();
		void DoLayout();
	}
}
