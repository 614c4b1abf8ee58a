namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Generic class that defines the hierarchies for front-end display
	/// </summary>
	public interface IHierarchy
	{
		/// <summary>
		/// Both the hierarchy's Key and the SelectedNodeKey are plain strings.
		/// </summary>
		string Key 
		{	
			get; 
		}

		string ObjectType 
		{	
			get; 
		}

		/// <summary>
		/// Key of the selected node.
		/// </summary>
		string SelectedNodeKey 
		{	
			get; 
		}

		string SelectedNodeObjectType 
		{
			get; 
		}

		IHierarchyNodeCollection Nodes 
		{	
			get; 
		}
	}
}
