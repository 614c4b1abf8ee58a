/*
 * Declares a collection of content definitions keyed by control name. It has a string indexer and
 * an Add that takes the name separately from the definition.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IControlContentDefinitionCollection.
	/// </summary>
	public interface IControlContentDefinitionCollection :System.Collections.ICollection
	{
		IControlContentDefinition this [string controlName] { get; }
		void Add (string controlName, IControlContentDefinition controlContentDefinition);
	}
}
