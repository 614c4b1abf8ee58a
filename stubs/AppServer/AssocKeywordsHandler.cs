// Stand-in for the application server's admin configuration service, the system keywords (the keywords every user
// may give a study): data/assockeywords.xml, which the server keeps (keywords added and removed).
using System.Linq;
using System.Xml.Linq;

namespace AppServer
{
	public partial class AdminConfigHandler
	{
		public string[] GetAllAssocKeywords()
		{
			lock (data.SyncRoot)
				return data["assockeywords"].Root.Elements("Keyword").Select(k => k.Value).ToArray();
		}

		/// <summary>Adds the keywords not yet kept; answers how many were added.</summary>
		public int AddAssocKeywords(string[] keywords)
		{
			lock (data.SyncRoot)
			{
				string[] added = keywords.Distinct().Except(GetAllAssocKeywords()).ToArray();
				data["assockeywords"].Root.Add(added.Select(k => new XElement("Keyword", k)));
				data.Save("assockeywords");
				return added.Length;
			}
		}

		/// <summary>Removes the keywords kept; answers how many were removed.</summary>
		public int DeleteAssocKeywords(string[] keywords)
		{
			lock (data.SyncRoot)
			{
				XElement[] removed = data["assockeywords"].Root.Elements("Keyword").Where(k => keywords.Contains(k.Value)).ToArray();
				foreach (XElement keyword in removed)
					keyword.Remove();
				data.Save("assockeywords");
				return removed.Length;
			}
		}
	}
}
