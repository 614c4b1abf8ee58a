namespace Quatenex.FentaRa.FormGenerator.Data.Interfaces
{
	/// <summary>
	/// Summary description for IDataDefinition.
	/// </summary>
	public interface IDataDefinition
	{
		/// <summary>
		/// Per-control content, keyed by control name.
		/// </summary>
		IControlContentDefinitionCollection ControlContentDefinitions{get;}
	}
}
