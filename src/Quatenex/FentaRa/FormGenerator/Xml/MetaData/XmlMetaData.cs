using System;
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
	/// <summary>
	/// The "metadata:metadata" element of a control: says whether its content is dynamic, a list or
	/// a hierarchy, and holds the lists and hierarchies. Only the collection that matches the content
	/// type is written.
	/// </summary>
	public class XmlMetaData : XmlRequiredNodeToPropertyMapper
	{
		private XmlListItemsCollection _listItemsCollection;
		private XmlHierarchyCollection _hierarchies;

		internal XmlMetaData(XmlNode parentNode, XmlBaseNode previousNode)
			: base(parentNode, "metadata:metadata", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
			_listItemsCollection = new XmlListItemsCollection(this, MappedNode, null);
			_hierarchies = new XmlHierarchyCollection(this, MappedNode, _listItemsCollection);
		}

		/// <summary>
		/// A missing or unknown content type reads as None.
		/// </summary>
		public ContentTypeEnum ContentType
		{
			get
			{
				string contentType = GetAttribute("content-type");
				if (contentType == null || !Enum.IsDefined(typeof(ContentTypeEnum), contentType))
				{
					return ContentTypeEnum.None;
				}
				return (ContentTypeEnum)Enum.Parse(typeof(ContentTypeEnum), contentType);
			}
			set
			{
				SetAttribute("content-type", value.ToString());
				// The collections are shown or hidden by the content type.
				if (_listItemsCollection != null)
				{
					_listItemsCollection.AdaptMappedNodeVisibility();
				}
				if (_hierarchies != null)
				{
					_hierarchies.AdaptMappedNodeVisibility();
				}
			}
		}

		public XmlListItemsCollection ListItemsCollection
		{
			get { return _listItemsCollection; }
		}

		public XmlHierarchyCollection Hierarchies
		{
			get { return _hierarchies; }
		}

		protected internal override void RemapChildNodes()
		{
			_listItemsCollection.MapChildNode(MappedNode, null);
			_hierarchies.MapChildNode(MappedNode, _listItemsCollection);
		}
	}
}
