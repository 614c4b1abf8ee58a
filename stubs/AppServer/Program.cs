// Stand-in for the application server the client talks to: a console program answering the client's SOAP
// services on the address and port of its App.config, from the data files beside the exe. Start it before
// the client: mono AppServer.exe
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Threading;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace AppServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			string address = ConfigurationManager.AppSettings["Address"];
			string port = ConfigurationManager.AppSettings["Port"];
			string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["DataFolder"]);

			SoapServer server = CreateServer("http://" + address + ":" + port + "/", folder);
			server.Start();
			Messaging.Of(server).Start(IPAddress.Parse(address), int.Parse(ConfigurationManager.AppSettings["MessagingPort"]));
			Console.WriteLine("Stand-in application server on http://{0}:{1}/, data in {2}", address, port, folder);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// The server with every service it answers, on the given listener prefix (http://address:port/),
		/// with the data of the given folder; not started.
		/// </summary>
		public static SoapServer CreateServer(string prefix, string dataFolder)
		{
			var data = new DataStore(dataFolder);
			var server = new SoapServer(prefix);
			var login = new LoginServiceHandler(data);
			server.Register("LoginService", typeof(LoginService), login);
			server.Register("RoleSelectionWebService", typeof(RoleSelectionService), login);
			var mediaExport = new MediaExportServiceHandler(data, dataFolder);
			server.Register("MediaExportService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.MediaExportWebService), mediaExport);
			server.RegisterDownload("ImagePixelDataService", mediaExport.Volume);
			server.RegisterDownload("FileDownloadService", new FileDownloadServiceHandler(dataFolder).Download);
			server.Register("StudyOpsService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.StudyOpsWebService), new StudyOpsServiceHandler(data, login));
			server.Register("NetworkManagementWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.NetworkManagementWebService), new NetworkManagementServiceHandler(data));
			server.RegisterPost("DicomScuService", new DicomScuServiceHandler(data, dataFolder).Store);
			server.RegisterDownload("VoiceCommentService", new VoiceCommentServiceHandler(dataFolder).Answer);
			var staticData = new StaticDataServiceHandler(data, dataFolder);
			server.RegisterPost("ImageMetaDataService", staticData.DataDictionary);
			server.RegisterPost("LastUpdatedService", staticData.LastUpdated);
			server.Register("JobMonitorWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.JobMonitorWebService), new JobMonitorServiceHandler(data, login));
			server.Register("PrintWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.PrinterService), new PrinterServiceHandler(data));
			StudyMessages.Register(data, Messaging.Register(server, login), login);
			server.Register("UserWebService", typeof(ZenlaDex.User.Web.Services.Proxy.UserWebService), new UserWebServiceHandler(data, login));
			var adminConfig = new AdminConfigHandler(data, dataFolder);
			server.Register("AdminConfigService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService), adminConfig);
			server.Register("EnumeratedValuesWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.AdminConfigService), adminConfig);
			server.Register("WorkListWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.WorkListService), new WorkListServiceHandler(data, login));
			server.Register("WorkListMetaDataWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.WorkListMetaDataService), new WorkListMetaDataServiceHandler(data));
			LicenseManagerServiceHandler.Register(server, prefix);
			server.Register("KeyObjectWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.KeyObjectService), new KeyObjectServiceHandler(data));
			server.Register("StudyInfoService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.EnterpriseStudyInfoService), new StudyInfoServiceHandler(data));
			server.Register("OrderInfoService", typeof(ZenlaDex.Clinical.Web.Services.Proxy.OrderInfoService), new OrderInfoServiceHandler(data));
			server.Register("PatientInfoService", typeof(ZenlaDex.Clinical.Web.Services.Proxy.PatientInfoService), new PatientInfoServiceHandler(data));
			server.Register("RisDistributionService", typeof(ZenlaDex.Ris.Web.Services.Proxy.DocDistributionService), new DocDistributionServiceHandler(data));
			server.Register("TeachingFileService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.TeachingFileWebService), new TeachingFileServiceHandler(data));
			server.Register("HolidayMaintenanceWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.HolidayMaintenanceWebService), new HolidayMaintenanceServiceHandler(data));
			server.Register("StationWebService", typeof(ZenlaDex.User.Web.Services.Proxy.StationWebService), new StationWebServiceHandler(data, login));
			server.Register("UserAdminWebService", typeof(ZenlaDex.User.Administration.Web.Services.Proxy.UserAdminWebService), new UserAdminWebServiceHandler(data));
			server.Register("AccessControlAdminWebService", typeof(ZenlaDex.User.Administration.Web.Services.Proxy.AccessControlAdminWebService), new AccessControlAdminWebServiceHandler(data));
			server.Register("RisGenericInfoService", typeof(ZenlaDex.Ris.Web.Services.Proxy.RisInfoService), new RisInfoServiceHandler(data, login));
			server.Register("RisSignoffService", typeof(ZenlaDex.Ris.Web.Services.Proxy.SignoffService), new SignoffServiceHandler(data, login));
			server.Register("ReportService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.ReportService), new ReportServiceHandler(data));
			server.Register("AuditWebService", typeof(ZenlaDex.Pacs.Web.Services.Proxy.AuditWebService), new AuditWebServiceHandler(data));
			return server;
		}
	}
}
