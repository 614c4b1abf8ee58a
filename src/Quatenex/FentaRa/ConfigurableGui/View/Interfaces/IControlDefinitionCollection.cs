/*
 * Declares a collection of control definitions that can be looked up by a string name, with add
 * and remove operations.
 */
namespace Quatenex.FentaRa.ConfigurableGui.View.Interfaces
{
	/// <summary>
	/// A collection of ControlDefinitions.
	/// </summary>
	public interface IControlDefinitionCollection: System.Collections.ICollection
	{
		IControlDefinition this [string name] {get;}

		void Add(IControlDefinition controlDefinition);
		void Remove(IControlDefinition controlDefinition);
	}
}
