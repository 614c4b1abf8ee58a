using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	/// <summary>
	/// Attribute and element helpers shared by the mapping classes. Prefixed names ("data:value")
	/// are resolved through the namespace manager passed in.
	/// </summary>
	internal class XmlManipulationHelper
	{
		private XmlManipulationHelper()
		{
		}

		/// <summary>
		/// Returns null when the node or the attribute does not exist.
		/// </summary>
		internal static string GetAttribute(XmlNode node, string attributeName)
		{
			if (node == null || node.Attributes == null)
			{
				return null;
			}
			XmlAttribute attribute = node.Attributes[attributeName];
			return attribute != null ? attribute.Value : null;
		}

		/// <summary>
		/// Creates the attribute when it is missing; a null value removes it.
		/// </summary>
		internal static void SetAttribute(XmlNode node, string attributeName, string attributeValue)
		{
			XmlAttribute attribute = node.Attributes[attributeName];
			if (attributeValue == null)
			{
				if (attribute != null)
				{
					node.Attributes.Remove(attribute);
				}
				return;
			}
			if (attribute == null)
			{
				attribute = node.OwnerDocument.CreateAttribute(attributeName);
				node.Attributes.Append(attribute);
			}
			attribute.Value = attributeValue;
		}

		internal static XmlNode CreateElement(XmlDocument xmlDocument, string elementTag, XmlNamespaceManager xmlNamespaceManager)
		{
			int colon = elementTag.IndexOf(':');
			if (colon > 0 && xmlNamespaceManager != null)
			{
				string namespaceUri = xmlNamespaceManager.LookupNamespace(elementTag.Substring(0, colon));
				if (namespaceUri != null)
				{
					return xmlDocument.CreateElement(elementTag, namespaceUri);
				}
			}
			return xmlDocument.CreateElement(elementTag);
		}
	}
}
