using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	/// <summary>
	/// One value of a multi-value data property: the element text is the value, the
	/// "display-value" attribute the text shown for it.
	/// </summary>
	public class XmlDataPropertyValue : XmlNodeToCollectionItemMapper
	{
		public XmlDataPropertyValue() : base("data:value", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlDataPropertyValue(XmlNode xmlNode) : base(xmlNode)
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
			return new XmlDataPropertyValue(importedNode);
		}

		public string Value
		{
			get { return MappedNode.InnerText; }
			set { MappedNode.InnerText = value; }
		}

		/// <summary>
		/// Falls back to Value when no display value is set.
		/// </summary>
		public string DisplayValue
		{
			get
			{
				string value = GetAttribute("display-value");
				return value != null ? value : Value;
			}
			set { SetAttribute("display-value", value); }
		}
	}
}
