// Stand-in for the application server's work list metadata service (WorkListMetaDataWebService.asmx), the
// operations of the client's proxy WorkListMetaDataService (014) that the client calls: the default columns of a
// kind of work list from data/listcolumns.xml.
using System.Data;
using System.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public class WorkListMetaDataServiceHandler
	{
		private readonly DataStore data;

		public WorkListMetaDataServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>
		/// The default columns of the kind of work list (none for a kind the data does not name).
		/// </summary>
		public WorkListTypeMetaDataData GetUserColumnsByListType(WorkListTypes workListType)
		{
			WorkListTypeMetaDataData columns = data.ReadDataSet<WorkListTypeMetaDataData>("listcolumns");
			foreach (DataRow row in columns.DefaultListColumn.Rows.Cast<DataRow>().Where(r => (int)r["ListType"] != (int)workListType).ToList())
				row.Delete();
			foreach (DataRow row in columns.ListType.Rows.Cast<DataRow>().Where(r => (int)r["ListType"] != (int)workListType).ToList())
				row.Delete();
			columns.AcceptChanges();
			return columns;
		}
	}
}
