namespace Quatenex.FentaRa.ConfigurableGui.View.Interfaces
{
	/// <summary>
	/// A view that defines the static interface of a UI.
	/// </summary>
	/// <remarks>A view contains controls (<see cref="IControlDefinition"/>.</remarks>
	public interface IView : IControlDefinition
	{
		/// <summary>
		/// A view is itself a control definition and also holds the child definitions.
		/// </summary>
		IControlDefinitionCollection ControlDefinitions {get;}
	}
}
