/*
 * Reads and writes the name and type attributes of one "controls:property" element. It has no
 * child elements, so Initialize and RemapChildNodes do nothing, and Clone wraps an imported node
 * in a new instance.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.ControlDefinition
{
	/// <summary>
	/// One property a control takes: its name and its schema type name ("integer", "boolean",
	/// "string", ...).
	/// </summary>
	public class XmlControlPropertyDefinition : XmlNodeToCollectionItemMapper
	{
		public XmlControlPropertyDefinition() : base("controls:property", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlControlPropertyDefinition(XmlNode xmlNode) : base(xmlNode)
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
			return new XmlControlPropertyDefinition(importedNode);
		}

		public string Name
		{
			get { return GetAttribute("name"); }
			set { SetAttribute("name", value); }
		}

		/// <summary>
		/// Type is the attribute text as stored, not a .NET Type; it is not converted here.
		/// </summary>
		public string Type
		{
			get { return GetAttribute("type"); }
			set { SetAttribute("type", value); }
		}
	}
}
