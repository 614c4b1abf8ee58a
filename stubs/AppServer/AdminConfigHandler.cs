// Stand-in for the application server's admin configuration service, the operations of the client's proxy
// AdminConfigService that the client calls after login; the client reaches it as AdminConfigService
// and as EnumeratedValuesWebService. Enumerated values come from data/enumeratedvalues.xml, the site
// configuration from data/site.xml, the columns a work list (of a kind) can show from data/availablecolumns.xml,
// the global AE ids of station containers' AE titles in data/networklocations.xml.
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;

namespace AppServer
{
	public partial class AdminConfigHandler
	{
		private readonly DataStore data;

		public AdminConfigHandler(DataStore data, string dataFolder)
		{
			this.data = data;
			file = Path.Combine(dataFolder, "displayconfig.xml");
		}

		public EnumeratedValuesData GetEnumeratedValues()
		{
			return data.ReadDataSet<EnumeratedValuesData>("enumeratedvalues");
		}

		/// <summary>
		/// Keeps the changed master list rows (a finder favourite's LR_EDIT...): added, changed and deleted values by
		/// class, name and value.
		/// </summary>
		public void UpdateEnumeratedValues(EnumeratedValuesData updates)
		{
			lock (data.SyncRoot)
			{
				EnumeratedValuesData values = GetEnumeratedValues();
				values.Merge(updates);
				values.AcceptChanges();
				data.WriteDataSet("enumeratedvalues", values);
			}
		}

		/// <summary>
		/// Every column with the kinds of work list that can show it: a row of kind 0 (any kind) once for each kind the
		/// client names (the client keeps the rows of the kind it asks for), but for a kind with a row of its own for the attribute.
		/// </summary>
		public AvailableColumnsData GetAllAvailableColumns()
		{
			AvailableColumnsData columns = data.ReadDataSet<AvailableColumnsData>("availablecolumns");
			int[] kinds = Enum.GetValues(typeof(WorkListTypes)).Cast<int>().Where(k => k != 0).Distinct().ToArray();
			foreach (AvailableColumnsData.AvailableColumnsRow row in columns.AvailableColumns.Where(r => r.AttributeListType == 0).ToList())
				foreach (int kind in kinds.Where(k => !columns.AvailableColumns.Any(r => r.AttributeListType == k && r.AttributeClass == row.AttributeClass && r.AttributeName == row.AttributeName)))
				{
					AvailableColumnsData.AvailableColumnsRow copy = columns.AvailableColumns.NewAvailableColumnsRow();
					copy.ItemArray = row.ItemArray;
					copy.AttributeListType = kind;
					columns.AvailableColumns.AddAvailableColumnsRow(copy);
				}
			return columns;
		}

		/// <summary>
		/// The columns a work list of the constraints' kind can show (AttributeListType 0: any kind).
		/// </summary>
		public AvailableColumnsData GetAvailableColumns(AvailableColumnsConstraint[] acConstraints)
		{
			AvailableColumnsData columns = data.ReadDataSet<AvailableColumnsData>("availablecolumns");
			foreach (AvailableColumnsData.AvailableColumnsRow row in columns.AvailableColumns.Rows.Cast<AvailableColumnsData.AvailableColumnsRow>().ToList())
				if (!(acConstraints ?? new AvailableColumnsConstraint[0]).Any(c => row.AttributeListType == 0 || row.AttributeListType == c.ListType))
					row.Delete();
			columns.AcceptChanges();
			return columns;
		}

		/// <summary>
		/// The global AE id of an AE title (a station container's storage commitment AE): the one data/networklocations.xml
		/// keeps for it, else a new one there with the next AE ref (after the search locations' refs too) in the site's cluster.
		/// </summary>
		public GlobalAeId CreateGlobalAeId(string aeTitle)
		{
			lock (data.SyncRoot)
			{
				XElement root = data["networklocations"].Root;
				XElement ae = root.Elements("ae").FirstOrDefault(a => (string)a.Attribute("AeTitle") == aeTitle);
				if (ae == null)
				{
					long aeRef = root.Elements("ae").Select(a => (long)a.Attribute("AeRef")).Concat(data["searchlocations"].Root.Descendants("AeRef").Select(r => (long)r)).DefaultIfEmpty().Max() + 1;
					ae = new XElement("ae", new XAttribute("AeTitle", aeTitle), new XAttribute("AeRef", aeRef), new XAttribute("ClusterId", GetSiteConfiguration().ClusterId));
					root.Add(ae);
					data.Save("networklocations");
				}
				return new GlobalAeId { AeTitle = aeTitle, AeRef = (long)ae.Attribute("AeRef"), ClusterId = (string)ae.Attribute("ClusterId") };
			}
		}

		public SiteInformation GetSiteConfiguration()
		{
			return data.Read<SiteInformation>("site");
		}
	}
}
