// Stand-in for the application server's audit web service (AuditWebService.asmx), the operation of the client's proxy
// AuditWebService that the help menu's "send log files" (LogFileTransfer) calls: the text is kept in the
// server's log (data/serverlog.xml) with its named values (the log file's name, the station); the audit events the client
// sends (LogMapEvent: images shown, a card taken out) are kept there too.
using System.Collections;
using System.Xml.Linq;

namespace AppServer
{
	public class AuditWebServiceHandler
	{
		private readonly DataStore data;

		public AuditWebServiceHandler(DataStore data)
		{
			this.data = data;
		}

		public void LogException(string exception, bool terminating, bool handled, ArrayList names, ArrayList values)
		{
			var entry = new XElement("Exception", new XAttribute("Terminating", terminating), new XAttribute("Handled", handled), new XElement("Text", exception));
			for (int i = 0; names != null && values != null && i < names.Count && i < values.Count; i++)
				entry.Add(new XElement("Value", new XAttribute("Name", names[i]), values[i]));
			lock (data.SyncRoot)
			{
				data["serverlog"].Root.Add(entry);
				data.Save("serverlog");
			}
		}

		public ArrayList LogMapEvent(ZenlaDex.Security.Audit.Data.MapEventEntity[] mapEvents)
		{
			lock (data.SyncRoot)
			{
				foreach (var e in mapEvents ?? new ZenlaDex.Security.Audit.Data.MapEventEntity[0])
					data["serverlog"].Root.Add(new XElement("MapEvent", new XAttribute("Class", e.EVENT_CLASS), new XAttribute("Type", e.EVENT_TYPE), new XAttribute("User", e.USER_ID ?? ""), new XAttribute("Host", e.HOST ?? "")));
				data.Save("serverlog");
			}
			return new ArrayList();
		}
	}
}
