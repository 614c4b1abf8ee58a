/*
 * Declares a broker that stores and retrieves values under an arbitrary object key and runs query
 * definitions. A query's result is handed back through a QueryFinishedDelegate, which receives the
 * data object and an object caller context.
 */
namespace Quatenex.FentaRa.ConfigurableGui.DataServices.Interfaces
{
	/// <summary>
	/// Summary description for IDataBroker.
	/// </summary>
	public interface IDataBroker
	{
		object RetieveValue(object valueRetrievalKey);
		void StoreValue(object valueRetrievalKey, object value);
		void UpdateUsedData(object data);
		void ExecuteQuery(IQueryDefinition queryDefinition, System.Windows.Forms.Control controlOnThread, QueryFinishedDelegate callBack, IQueryCallContext callerContext);		
	}	

	public interface IQueryCallContext
	{
		object CallerContext { get;}
		object EnvironmentContext { get;}
	}

	public delegate void QueryFinishedDelegate(object dataObject, object callerContext);
}
