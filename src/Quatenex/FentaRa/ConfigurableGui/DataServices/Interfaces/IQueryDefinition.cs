namespace Quatenex.FentaRa.ConfigurableGui.DataServices.Interfaces
{
	/// <summary>
	/// A query handed to IDataBroker.ExecuteQuery; its content is known to the broker only.
	/// </summary>
	public interface IQueryDefinition
	{
	}
}
