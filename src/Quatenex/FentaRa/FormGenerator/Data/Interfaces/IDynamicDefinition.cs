/*
 * Declares dynamic content: its content type, output format and query name, plus read-only
 * collections for key infos, hierarchies and input parameters. Those collections have only
 * getters, so they are filled through their own Add methods.
 */
namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for Dynamic.
	/// </summary>
	public interface IDynamicDefinition
	{
		DynamicContentTypeEnum DynamicContentType 
		{	
			get;
			set;
		}

		DynamicContentOutputFormatEnum DynamicContentOutputFormat 
		{	
			get;
			set;
		}

		IItemCollection KeyInfos 
		{	
			get;			
		}

		IHierarchyCollection Hierarchies 
		{	
			get; 
		}

		string QueryName 
		{	
			get;
			set;
		}

		IItemCollection InputParameters 
		{	
			get; 
		}
	}
}
