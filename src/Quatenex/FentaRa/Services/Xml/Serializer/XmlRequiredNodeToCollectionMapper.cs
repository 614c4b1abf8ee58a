/*
 * Base for an element that holds a list of child elements; the container is always present, found
 * or created under the parent. Storage and XML updates are delegated to an XmlCollectionMapper,
 * which receives the shared mapped document on each Add, Remove, Clear and Insert. Subclasses
 * supply CreateChildNode to wrap an inner node as an item. Count and enumeration read the mapper's
 * inner list.
 */
using System.Xml;
using System.Collections;

namespace Quatenex.FentaRa.Services.Xml.Serializer
{
	public abstract class XmlRequiredNodeToCollectionMapper : XmlBaseNode, IEnumerable
	{
		/// <summary>
		/// Assigned only after the base constructor has mapped the container.
		/// </summary>
		internal XmlCollectionMapper _collectionMapper;

		/// <summary>
		/// Raised with empty arguments before each Add, ahead of the collection mapper change.
		/// </summary>
		public event XmlMappingHandler EnsureAtMapping;

		protected override void Initialize()
		{
		}

		protected XmlRequiredNodeToCollectionMapper(System.Xml.XmlNode parentNode, string collectionTag, string childNodesTag, XmlBaseNode previousNode, System.Xml.XmlNamespaceManager xmlNamespaceManager) : base(parentNode, collectionTag, previousNode, xmlNamespaceManager)
		{
			// The child tag lets the mapper find the item elements under the container.
			_collectionMapper = new XmlCollectionMapper(_xmlMappedDocument, parentNode, collectionTag, childNodesTag, xmlNamespaceManager, this);
		}
		protected XmlRequiredNodeToCollectionMapper(System.Xml.XmlNode parentNode, string collectionTag, string childNodesTag, XmlBaseNode previousNode) : this(parentNode, collectionTag, childNodesTag, previousNode, null)
		{
		}

        internal override void InitializeAfterMappedNodeCreation(System.Xml.XmlNode parentNode, string nodeTag, System.Xml.XmlNamespaceManager xmlNamespaceManager)
		{
		}

		internal override System.Xml.XmlNode GetNodeToInsert()
		{
			return MappedNode;
		}

		protected internal abstract XmlBaseNode CreateChildNode(System.Xml.XmlNode innerNode);

		protected object this[int index]
		{
			get
			{
				return _collectionMapper[index];
			}
		}

		protected XmlBaseNode PreviousNodeForCollectionItems
		{
			get
			{
				return _collectionMapper.PreviousNodeForCollectionItems;
			}
			set
			{
				_collectionMapper.PreviousNodeForCollectionItems = value;
			}
		}

        protected internal ArrayList InnerList
        {
			get
			{
				return _collectionMapper.InnerList;
			}
		}

		protected int Add(XmlBaseNode xmlBaseNode)
		{
			// Raised only when there is a subscriber.
			if (EnsureAtMapping != null) EnsureAtMapping(this, System.EventArgs.Empty);
			return _collectionMapper.Add(_xmlMappedDocument, xmlBaseNode);
		}

		protected void Remove(XmlBaseNode xmlBaseNode)
		{
			_collectionMapper.Remove(_xmlMappedDocument, xmlBaseNode);
		}

		protected void Clear()
		{
			_collectionMapper.Clear(_xmlMappedDocument);
		}

		protected void Insert(int index, XmlBaseNode xmlBaseNode)
		{
			_collectionMapper.Insert(index, _xmlMappedDocument, xmlBaseNode);
		}

        public int Count
        {
			get
			{
				return _collectionMapper.InnerList.Count;
			}
		}

		public override void MapChildNode(System.Xml.XmlNode parentNode, XmlBaseNode previousNode)
		{
			// The base call remaps the container and already runs RemapChildNodes once.
			base.MapChildNode(parentNode, previousNode);
			if (_collectionMapper != null)
			{
				// Items are re-pointed at the new container, and RemapChildNodes then runs a
				// second time.
				_collectionMapper.MapNodeForItems(_xmlMappedDocument, parentNode);
				RemapChildNodes();
			}
		}

        public IEnumerator GetEnumerator()
        {
			// Enumerates the ArrayList directly, so adding or removing items while enumerating
			// throws.
			return _collectionMapper.InnerList.GetEnumerator();
		}
	}
}
