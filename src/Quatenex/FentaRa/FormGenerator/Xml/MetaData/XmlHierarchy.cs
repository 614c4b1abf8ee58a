/*
 * Maps one hierarchy element of the metadata, whose only mapped value is its name attribute; it
 * has no child elements to map.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
	/// <summary>
	/// One "hierarchy:hierarchy" element of the metadata, identified by its name.
	/// </summary>
	public class XmlHierarchy : XmlNodeToCollectionItemMapper
	{
		public XmlHierarchy() : base("hierarchy:hierarchy", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlHierarchy(XmlNode xmlNode) : base(xmlNode)
		{
			Initialize();
		}

		protected override void Initialize()
		{
			// A missing name is written as an empty string when the object is built, so Name reads
			// "" rather than null until it is set again.
			if (Name == null)
			{
				Name = "";
			}
		}

		protected internal override void RemapChildNodes()
		{
		}

		protected override XmlBaseNode Clone(XmlNode importedNode)
		{
			return new XmlHierarchy(importedNode);
		}

		public string Name
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}
	}
}
