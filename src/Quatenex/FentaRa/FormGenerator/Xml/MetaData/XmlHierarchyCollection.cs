/*
 * Maps the optional "metadata:hierarchy-collection" element, holding "hierarchy:hierarchy"
 * children as XmlHierarchy items. Unlike the count-based collections, its visibility depends on
 * the owning metadata's ContentType being Hierarchy.
 */
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
	/// <summary>
	/// Mapper class to an xmlcollection
	/// </summary>
	public class XmlHierarchyCollection : XmlOptionalNodeToCollectionMapper
	{
		private XmlMetaData _metaData;

		#region Constructor

		internal XmlHierarchyCollection(XmlMetaData metaData, XmlNode xmlParentNode, XmlBaseNode previousNode) 
		: base(xmlParentNode, "metadata:hierarchy-collection", "hierarchy:hierarchy", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
			_metaData = metaData;
		}

		#endregion

		#region Properties

		public XmlHierarchy this[int index] 
		{ 
			get { return base[index] as XmlHierarchy; }
		}
		#endregion
		
		#region Operations

		public int Add(XmlHierarchy xmlHierarchy)
		{
			// The content type is switched before the visibility update, so HideMappedNode already
			// returns false when visibility is adapted after an add.
			_metaData.ContentType = ContentTypeEnum.Hierarchy;
			int returnValue = base.Add(xmlHierarchy);
			this.AdaptMappedNodeVisibility();
			return returnValue;
		}

		public void Clear()
		{
			// Clear leaves ContentType as it is, so an emptied collection is not hidden while the
			// metadata is still of type Hierarchy.
			base.Clear();
			this.AdaptMappedNodeVisibility();
		}

		#endregion

		#region Overrides of XmlBaseCollectionMapper

		protected internal override void RemapChildNodes()
		{}

		protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
		{
			return new XmlHierarchy(innerNode);
		}

		protected override bool HideMappedNode()
		{
			return _metaData.ContentType != ContentTypeEnum.Hierarchy;
		}

		internal new void AdaptMappedNodeVisibility()
		{
			base.AdaptMappedNodeVisibility();
		}

		#endregion
	}
}
