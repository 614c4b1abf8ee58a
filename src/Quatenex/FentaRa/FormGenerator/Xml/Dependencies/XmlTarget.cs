/*
 * Maps one target element of a dependency and exposes only its control-id attribute. It has no
 * child elements, so Initialize and RemapChildNodes do nothing.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.Dependencies
{
	/// <summary>
	/// One "dependencies:target" element: the control a dependency acts on.
	/// </summary>
	public class XmlTarget : XmlNodeToCollectionItemMapper
	{
		public XmlTarget() : base("dependencies:target", XmlFormMessageNamespaceManager.Instance)
		{
			Initialize();
		}

		internal XmlTarget(XmlNode xmlNode) : base(xmlNode)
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
			return new XmlTarget(importedNode);
		}

		/// <summary>
		/// Read and written as stored; nothing here ties it to an existing control id.
		/// </summary>
		public string ControlId
		{
			get { return GetAttribute("control-id"); }
			set { SetAttribute("control-id", value); }
		}
	}
}
