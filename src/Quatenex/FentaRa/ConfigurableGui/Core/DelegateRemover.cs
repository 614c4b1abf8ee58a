namespace Quatenex.FentaRa.ConfigurableGui.Core
{
	/// <summary>
	/// Removes one delegate from the event it belongs to.
	/// </summary>
	public delegate void DelegateRemover(System.Delegate del);
}
