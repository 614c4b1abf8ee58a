/*
 * Gives typed access to the list-item elements under a "metadata:items" element. The base mapper
 * stores them, and CreateChildNode wraps each found child as an XmlListItem. Add and Clear only
 * pass through to the base.
 */
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
	/// <summary>
	/// The items of one list ("metadata:items" holding "metadata:list-item" elements).
	/// </summary>
	public class XmlListItemCollection : XmlRequiredNodeToCollectionMapper
	{
		internal XmlListItemCollection(XmlNode xmlParentNode, XmlBaseNode previousNode)
			: base(xmlParentNode, "metadata:items", "metadata:list-item", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
		}

		public new XmlListItem this[int index]
		{
			// The as cast gives null for an item of another type.
			get { return base[index] as XmlListItem; }
		}

		public int Add(XmlListItem xmlListItem)
		{
			return base.Add(xmlListItem);
		}

		public new void Clear()
		{
			base.Clear();
		}

		protected internal override void RemapChildNodes()
		{
		}

		protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
		{
			return new XmlListItem(innerNode);
		}
	}
}
