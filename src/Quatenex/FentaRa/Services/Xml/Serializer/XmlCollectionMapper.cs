using System.Collections;
using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	/// <summary>
	/// Keeps the item list of a collection mapper and the child elements of its collection node in
	/// step. Items are wrapped by the owner's CreateChildNode.
	/// </summary>
	internal class XmlCollectionMapper
	{
		private ArrayList _innerList = new ArrayList();
		private string _childNodesTag;
		private XmlNamespaceManager _xmlNamespaceManager;
		private XmlRequiredNodeToCollectionMapper _owner;
		private XmlBaseNode _previousNodeForCollectionItems;

		internal XmlCollectionMapper(XmlMappedDocument xmlMappedDocument, XmlNode parentNode, string collectionTag, string childNodesTag, XmlNamespaceManager xmlNamespaceManager, XmlRequiredNodeToCollectionMapper owner)
		{
			_childNodesTag = childNodesTag;
			_xmlNamespaceManager = xmlNamespaceManager;
			_owner = owner;
			MapNodeForItems(xmlMappedDocument, parentNode);
		}

		internal object this[int index]
		{
			get { return _innerList[index]; }
		}

		internal ArrayList InnerList
		{
			get { return _innerList; }
		}

		/// <summary>
		/// Items are inserted after this node; null puts them after the last item.
		/// </summary>
		internal XmlBaseNode PreviousNodeForCollectionItems
		{
			get { return _previousNodeForCollectionItems; }
			set { _previousNodeForCollectionItems = value; }
		}

		/// <summary>
		/// Rebuilds the item list from the child elements of the collection node.
		/// </summary>
		internal void MapNodeForItems(XmlMappedDocument xmlMappedDocument, XmlNode parentNode)
		{
			_innerList.Clear();
			if (xmlMappedDocument.MappedNode == null)
			{
				return;
			}
			foreach (XmlNode childNode in xmlMappedDocument.MappedNode.SelectNodes(_childNodesTag, _xmlNamespaceManager))
			{
				XmlBaseNode item = _owner.CreateChildNode(childNode);
				item.ItemAddedInCollection = true;
				_innerList.Add(item);
			}
		}

		internal int Add(XmlMappedDocument xmlMappedDocument, XmlBaseNode xmlBaseNode)
		{
			XmlNode itemNode = AdoptNode(xmlMappedDocument, xmlBaseNode);
			XmlNode previousNode = null;
			if (_innerList.Count > 0)
			{
				previousNode = ((XmlBaseNode)_innerList[_innerList.Count - 1]).MappedNode;
			}
			else if (_previousNodeForCollectionItems != null)
			{
				previousNode = _previousNodeForCollectionItems.MappedNode;
			}
			if (previousNode != null && previousNode.ParentNode == xmlMappedDocument.MappedNode)
			{
				xmlMappedDocument.MappedNode.InsertAfter(itemNode, previousNode);
			}
			else
			{
				xmlMappedDocument.MappedNode.AppendChild(itemNode);
			}
			return _innerList.Add(xmlBaseNode);
		}

		internal void Insert(int index, XmlMappedDocument xmlMappedDocument, XmlBaseNode xmlBaseNode)
		{
			if (index >= _innerList.Count)
			{
				Add(xmlMappedDocument, xmlBaseNode);
				return;
			}
			XmlNode itemNode = AdoptNode(xmlMappedDocument, xmlBaseNode);
			xmlMappedDocument.MappedNode.InsertBefore(itemNode, ((XmlBaseNode)_innerList[index]).MappedNode);
			_innerList.Insert(index, xmlBaseNode);
		}

		internal void Remove(XmlMappedDocument xmlMappedDocument, XmlBaseNode xmlBaseNode)
		{
			XmlNode itemNode = xmlBaseNode.MappedNode;
			if (itemNode != null && itemNode.ParentNode != null)
			{
				itemNode.ParentNode.RemoveChild(itemNode);
			}
			xmlBaseNode.ItemAddedInCollection = false;
			_innerList.Remove(xmlBaseNode);
		}

		internal void Clear(XmlMappedDocument xmlMappedDocument)
		{
			foreach (XmlBaseNode xmlBaseNode in new ArrayList(_innerList))
			{
				Remove(xmlMappedDocument, xmlBaseNode);
			}
		}

		/// <summary>
		/// A node of another document is imported, and the item is remapped on the copy so that it
		/// keeps working on the node that now sits in the collection.
		/// </summary>
		private XmlNode AdoptNode(XmlMappedDocument xmlMappedDocument, XmlBaseNode xmlBaseNode)
		{
			XmlNode itemNode = xmlBaseNode.MappedNode;
			XmlDocument ownerDocument = xmlMappedDocument.MappedNode.OwnerDocument;
			if (itemNode.OwnerDocument != ownerDocument)
			{
				itemNode = ownerDocument.ImportNode(itemNode, true);
				xmlBaseNode.MappedDocument.MappedNode = itemNode;
				xmlBaseNode.RemapChildNodes();
			}
			else if (itemNode.ParentNode != null)
			{
				itemNode.ParentNode.RemoveChild(itemNode);
			}
			xmlBaseNode.ItemAddedInCollection = true;
			return itemNode;
		}
	}
}
