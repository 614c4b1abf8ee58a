/*
 * Holds the property definitions of one control definition and finds them by index or by name. The
 * base mapper keeps the items, and CreateChildNode wraps each "controls:property" child as an
 * XmlControlPropertyDefinition.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.ControlDefinition
{
	/// <summary>
	/// The property definitions of a control definition ("controls:properties").
	/// </summary>
	public class XmlControlPropertyDefinitionCollection : XmlRequiredNodeToCollectionMapper
	{
		internal XmlControlPropertyDefinitionCollection(XmlNode xmlParentNode, XmlBaseNode previousNode)
			: base(xmlParentNode, "controls:properties", "controls:property", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
		}

		public new XmlControlPropertyDefinition this[int index]
		{
			get { return base[index] as XmlControlPropertyDefinition; }
		}

		/// <summary>
		/// Returns the definition of the property with the name, or null.
		/// </summary>
		public XmlControlPropertyDefinition this[string propertyName]
		{
			get
			{
				foreach (XmlControlPropertyDefinition propertyDefinition in this.InnerList)
				{
					// The search is linear and case-sensitive and returns the first match. Equals
					// is called on the argument, so a null propertyName throws
					// NullReferenceException, while an item with no name simply does not match.
					if (propertyName.Equals(propertyDefinition.Name))
					{
						return propertyDefinition;
					}
				}
				return null;
			}
		}

		protected internal override void RemapChildNodes()
		{
		}

		protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
		{
			return new XmlControlPropertyDefinition(innerNode);
		}
	}
}
