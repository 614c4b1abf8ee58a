using System.Xml;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	/// <summary>
	/// Keeps an optional node in or out of its parent: while hidden an empty placeholder stands in
	/// its place, so the node can be put back at the same position.
	/// </summary>
	internal class XmlOptionalNodeMapper
	{
		private XmlMappedDocument _xmlMappedDocument;
		private XmlNode _emptyNode;

		internal XmlOptionalNodeMapper(XmlMappedDocument xmlMappedDocument, XmlNode parentNode, string nodeTag, XmlNamespaceManager xmlNamespaceManager)
		{
			_xmlMappedDocument = xmlMappedDocument;
			XmlDocument ownerDocument = parentNode.OwnerDocument != null ? parentNode.OwnerDocument : (XmlDocument)parentNode;
			_emptyNode = ownerDocument.CreateTextNode(string.Empty);
			// A node found in the parent is attached already; a missing one starts hidden.
			_xmlMappedDocument.CurrentlyAttachedNode = _xmlMappedDocument.MappedNode != null ? _xmlMappedDocument.MappedNode : _emptyNode;
		}

		internal XmlNode EmptyNode
		{
			get { return _emptyNode; }
		}

		internal void UpdateVisibilityOfMappedNode(bool hide)
		{
			XmlNode attachedNode = _xmlMappedDocument.CurrentlyAttachedNode;
			XmlNode wantedNode = hide ? _emptyNode : _xmlMappedDocument.MappedNode;
			if (wantedNode == null || attachedNode == wantedNode)
			{
				return;
			}
			if (attachedNode != null && attachedNode.ParentNode != null)
			{
				attachedNode.ParentNode.ReplaceChild(wantedNode, attachedNode);
			}
			_xmlMappedDocument.CurrentlyAttachedNode = wantedNode;
		}
	}
}
