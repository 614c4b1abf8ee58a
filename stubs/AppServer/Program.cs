// Stand-in for the application server the client talks to: a console program answering the client's SOAP
// services on the address and port of its App.config, from the data files beside the exe. Start it before
// the client: mono AppServer.exe
using System;
using System.Configuration;
using System.IO;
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
			var data = new DataStore(folder);

			var server = new SoapServer("http://" + address + ":" + port + "/");
			var login = new LoginServiceHandler(data);
			server.Register("LoginService", typeof(LoginService), login);
			server.Register("RoleSelectionWebService", typeof(RoleSelectionService), login);

			Console.WriteLine("Stand-in application server on http://{0}:{1}/, data in {2}", address, port, folder);
			server.Run();
		}
	}
}
