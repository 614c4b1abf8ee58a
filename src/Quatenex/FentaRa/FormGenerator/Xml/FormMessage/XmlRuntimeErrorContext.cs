/*
 * Maps the required "qforms:context" element and exposes its text as Value; setting Value replaces
 * all of the element's child nodes with that text.
 */
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
	public class XmlRuntimeErrorContext : XmlRequiredNodeToPropertyMapper
	{
		internal XmlRuntimeErrorContext(XmlNode parentNode, XmlBaseNode previousNode) 
		: base(parentNode, "qforms:context", previousNode, XmlFormMessageNamespaceManager.Instance)
		{}

		internal string Value
		{
			get { return this.MappedNode.InnerText; }
			set { this.MappedNode.InnerText = value; }
		}

		#region Overridables of XmlBaseMapper

		protected internal override void RemapChildNodes()
		{}

		#endregion
	}

}
