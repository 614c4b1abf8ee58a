// Stand-in for the application server's station service (StationWebService.asmx), the operations the client's
// proxy StationWebService calls at login and in the config area's Clients section: the stations of data/stations.xml, a computer not known
// yet added to the default container, and the configuration the client stores (the station allocator's IP ranges too).
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Client.Core.Data;
using ZenlaDex.User.Data;

namespace AppServer
{
	public class StationWebServiceHandler
	{
		private readonly DataStore data;
		private readonly LoginServiceHandler login;

		public StationWebServiceHandler(DataStore data, LoginServiceHandler login)
		{
			this.data = data;
			this.login = login;
		}

		/// <summary>
		/// The station by its DN or its computer's id, with the server's services (as login gives them) for its cluster.
		/// </summary>
		public StationEntity GetStation(string identifier)
		{
			lock (data.SyncRoot)
			{
				XElement stations = data["stations"].Root;
				XElement station = stations.Elements("station").FirstOrDefault(s => (string)s.Attribute("DataSrcName") == identifier || (string)s.Attribute("MachineSid") == identifier);
				if (station == null)
				{
					XElement container = stations.Elements("station").First(s => (bool?)s.Attribute("IsDefaultStationContainer") == true);
					station = new XElement("station", new XAttribute("ID", stations.Elements("station").Max(s => (int)s.Attribute("ID")) + 1),
						new XAttribute("Name", identifier), new XAttribute("DataSrcName", "cn=" + identifier + "," + (string)container.Attribute("DataSrcName")),
						new XAttribute("ParentID", (string)container.Attribute("ID")), new XAttribute("ObjectClass", "zenlaDex-WorkstationProfile"),
						new XAttribute("IsConfigured", false), new XAttribute("IsParentConfig", true), new XAttribute("MachineSid", identifier));
					stations.Add(station);
					data.Save("stations");
				}
				XElement parent = stations.Elements("station").FirstOrDefault(s => (string)s.Attribute("ID") == (string)station.Attribute("ParentID"));
				return new StationEntity
				{
					DataSrcName = (string)station.Attribute("DataSrcName"),
					Name = (string)station.Attribute("Name"),
					ParentDataSrcName = parent == null ? null : (string)parent.Attribute("DataSrcName"),
					ObjectClass = (string)station.Attribute("ObjectClass"),
					IsConfigured = (bool)station.Attribute("IsConfigured"),
					IsParentConfig = (bool)station.Attribute("IsParentConfig"),
					Description = (string)station.Element("Description"),
					CommonConfigXml = (string)station.Element("CommonConfigXml"),
					StationConfigXml = (string)station.Element("StationConfigXml"),
					StationContainerConfigXml = (string)station.Element("StationContainerConfigXml"),
					DefaultServiceUrlXml = DefaultServiceUrlXml()
				};
			}
		}

		/// <summary>
		/// The station tree with every station and container as GetStation gives it (the station allocator reads the
		/// containers' IP ranges from their StationContainerConfigXml).
		/// </summary>
		public StationContainerData GetStations()
		{
			lock (data.SyncRoot)
				return new StationContainerData
				{
					StationListData = new UserAdminWebServiceHandler(data).GetStationList(),
					StationEntities = data["stations"].Root.Elements("station").Select(s => GetStation((string)s.Attribute("DataSrcName"))).ToList()
				};
		}

		private string DefaultServiceUrlXml()
		{
			var services = new StationContainerCustomData();
			StationContainerCustomData.ServicesAccessRow access = services.ServicesAccess.NewServicesAccessRow();
			services.ServicesAccess.AddServicesAccessRow(access);
			foreach (var service in login.ServiceUrls())
			{
				StationContainerCustomData.ServiceRow row = services.Service.NewServiceRow();
				row.ServicesAccessId = access.ServicesAccessId;
				row.Name = service.Name;
				row.Url = service.Url;
				services.Service.AddServiceRow(row);
			}
			return services.GetXml();
		}

		/// <summary>
		/// Stores the station's configuration; 1 when stored, 0 for a station not known.
		/// </summary>
		public int UpdateStation(StationEntity entity)
		{
			lock (data.SyncRoot)
			{
				XElement station = data["stations"].Root.Elements("station").FirstOrDefault(s => (string)s.Attribute("DataSrcName") == entity.DataSrcName);
				if (station == null)
					return 0;
				station.SetAttributeValue("IsConfigured", entity.IsConfigured);
				station.SetElementValue("Description", entity.Description);
				station.SetElementValue("CommonConfigXml", entity.CommonConfigXml);
				station.SetElementValue("StationConfigXml", entity.StationConfigXml);
				station.SetElementValue("StationContainerConfigXml", entity.StationContainerConfigXml);
				data.Save("stations");
				return 1;
			}
		}

		/// <summary>
		/// Stores each station's configuration (the station allocator's containers with their IP ranges).
		/// </summary>
		public bool UpdateStations(System.Collections.Generic.List<StationEntity> stationEntities)
		{
			foreach (StationEntity entity in stationEntities)
				UpdateStation(entity);
			return true;
		}
	}
}
