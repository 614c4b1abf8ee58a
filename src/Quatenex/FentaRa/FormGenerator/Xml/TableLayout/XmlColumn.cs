using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.TableLayout
{
	/// <summary>
	/// One "tablelayout:column" element of a table layout.
	/// </summary>
	public class XmlColumn : XmlNodeToCollectionItemMapper
	{
		public XmlColumn() : base("tablelayout:column", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlColumn(XmlNode xmlNode) : base(xmlNode)
		{
			Initialize();
		}

		protected override void Initialize()
		{
			// The collection looks columns up by name, so the name is never null.
			if (ColumnName == null)
			{
				ColumnName = "";
			}
		}

		protected internal override void RemapChildNodes()
		{
		}

		protected override XmlBaseNode Clone(XmlNode importedNode)
		{
			return new XmlColumn(importedNode);
		}

		public string ColumnName
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}
	}
}
