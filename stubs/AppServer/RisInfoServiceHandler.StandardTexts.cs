// Stand-in for the RIS information service's operations (RisInfoService) that the standard text tree's editor and
// delete call: the caller's own standard texts and folders, kept in data/ris.xml as StandardReport elements of the
// physician (User), which GetStandardReportsForUser and GetStandardReportByKey list again.
using System.Linq;
using System.Text;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;

namespace AppServer
{
	public partial class RisInfoServiceHandler
	{
		/// <summary>
		/// Keeps the caller's standard text or folder: a new one (Key 0) under the next key, else over the caller's own of
		/// its key; its key, or -1 where the caller is no physician of the RIS or has no standard text of that key.
		/// </summary>
		public int SaveStandardReport(StandardReport standardReport)
		{
			PersonInfoType author;
			bool resident;
			string[] departments;
			int[] proxies;
			if (!GetUserAsAuthor(out author, out resident, out departments, out proxies))
				return -1;
			lock (data.SyncRoot)
			{
				XElement kept = standardReport.Key == 0
					? new XElement("StandardReport", new XAttribute("Key", Ris.Elements("StandardReport").Select(r => (int)r.Attribute("Key")).DefaultIfEmpty(0).Max() + 1))
					: Ris.Elements("StandardReport").FirstOrDefault(r => (int)r.Attribute("Key") == standardReport.Key && (string)r.Attribute("User") == author.Id.IdText);
				if (kept == null)
					return -1;
				kept.ReplaceAttributes(kept.Attribute("Key"), new XAttribute("Code", standardReport.Code ?? ""), new XAttribute("User", author.Id.IdText),
					new XAttribute("Name", standardReport.Name ?? ""), new XAttribute("Text", standardReport.Text == null ? "" : Encoding.UTF8.GetString(standardReport.Text)),
					new XAttribute("DataType", standardReport.DataType ?? ""), new XAttribute("Parent", standardReport.Parent), new XAttribute("IsGroup", standardReport.IsGroup),
					new XAttribute("Spoken", standardReport.Spoken ?? ""), new XAttribute("Phonetic", standardReport.Phonetic ?? ""), new XAttribute("LanguageId", standardReport.LanguageId));
				if (kept.Parent == null)
					Ris.Add(kept);
				data.Save("ris");
				return (int)kept.Attribute("Key");
			}
		}

		/// <summary>
		/// Deletes the caller's standard texts of the keys (a folder's texts come with its key); false where one is not theirs.
		/// </summary>
		public bool DeleteStandardReports(int[] keys)
		{
			PersonInfoType author;
			bool resident;
			string[] departments;
			int[] proxies;
			GetUserAsAuthor(out author, out resident, out departments, out proxies);
			lock (data.SyncRoot)
			{
				XElement[] deleted = Ris.Elements("StandardReport").Where(r => keys.Contains((int)r.Attribute("Key"))).ToArray();
				if (author == null || deleted.Length != keys.Length || deleted.Any(r => (string)r.Attribute("User") != author.Id.IdText))
					return false;
				deleted.Remove();
				data.Save("ris");
				return true;
			}
		}
	}
}
