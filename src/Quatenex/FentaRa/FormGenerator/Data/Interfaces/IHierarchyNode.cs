/*
 * Declares a tree node with a key, caption, object type and node type, whose child Nodes form the
 * tree. Checked is its only writable member.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IHierarchyNode.
	/// </summary>
	public interface IHierarchyNode
	{
		string Key 
		{  
			get; 
		}

		string Caption 
		{		
			get; 
		}

		string ObjectType 
		{
			get; 
		}

		bool Selectable 
		{ 
			get; 
		}

		string NodeType 
		{
			get; 
		}

		bool Checked 
		{	
			get; set; 
		}

		bool Collapsed 
		{ 
			get;
		}

		IHierarchyNodeCollection Nodes 
		{	
			get;
		}
	}
}
