/*
 * Declares a control's content as three collections: keyed item collections, hierarchies and
 * dynamic definitions.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IControlContentDefinition.
	/// </summary>
	public interface IControlContentDefinition
	{
		IItemCollectionCollection ItemCollections { get; }
		IHierarchyCollection Hierarchies { get; }
		IDynamicDefinitionCollection DynamicDefinitions { get; }
	}
}
