namespace Quatenex.FentaRa.ConfigurableGui.Core.Interfaces
{
	/// <summary>
	/// Marks a control that serves as the container of a composed wrapper: the wrapper controls of
	/// the children are placed on it.
	/// </summary>
	public interface IComposedControl
	{
	}
}
