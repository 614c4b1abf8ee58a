using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
	/// <summary>
	/// One entry of a list: a value and the text shown for it.
	/// </summary>
	public class XmlListItem : XmlNodeToCollectionItemMapper
	{
		public XmlListItem() : base("metadata:list-item", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlListItem(XmlNode xmlNode) : base(xmlNode)
		{
			Initialize();
		}

		protected override void Initialize()
		{
		}

		protected internal override void RemapChildNodes()
		{
		}

		protected override XmlBaseNode Clone(XmlNode importedNode)
		{
			return new XmlListItem(importedNode);
		}

		public string Value
		{
			get { return GetAttribute("value"); }
			set { SetAttribute("value", value); }
		}

		/// <summary>
		/// Falls back to Value when no display value is set.
		/// </summary>
		public string DisplayValue
		{
			get
			{
				string displayValue = GetAttribute("display-value");
				return displayValue != null ? displayValue : Value;
			}
			set { SetAttribute("display-value", value); }
		}
	}
}
