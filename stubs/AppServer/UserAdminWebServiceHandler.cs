// Stand-in for the application server's user administration service (UserAdminWebService.asmx), the operations
// of the client's proxy (036) the config area calls: the station tree of data/stations.xml.
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.User.Data;

namespace AppServer
{
	public class UserAdminWebServiceHandler
	{
		private readonly DataStore data;

		public UserAdminWebServiceHandler(DataStore data)
		{
			this.data = data;
		}

		/// <summary>
		/// The tree of containers and stations.
		/// </summary>
		public StationListData GetStationList()
		{
			var list = new StationListData();
			lock (data.SyncRoot)
			{
				var stations = data["stations"].Root.Elements("station").ToList();
				foreach (XElement station in stations)
				{
					StationListData.StationListRow row = list.StationList.NewStationListRow();
					row.ID = (int)station.Attribute("ID");
					row.Name = (string)station.Attribute("Name");
					row.DataSrcName = (string)station.Attribute("DataSrcName");
					row.ObjectClass = (string)station.Attribute("ObjectClass");
					row.IsConfigured = (bool)station.Attribute("IsConfigured");
					row.IsParentConfig = (bool)station.Attribute("IsParentConfig");
					row.IsDefaultStationContainer = (bool?)station.Attribute("IsDefaultStationContainer") == true;
					XElement parent = stations.FirstOrDefault(s => (string)s.Attribute("ID") == (string)station.Attribute("ParentID"));
					if (parent != null)
					{
						row.ParentID = (int)parent.Attribute("ID");
						row.ParentDataSrcName = (string)parent.Attribute("DataSrcName");
					}
					list.StationList.AddStationListRow(row);
				}
			}
			list.AcceptChanges();
			return list;
		}
	}
}
