/*
 * Maps an optional "metadata:list-items-collection" node and its "metadata:list-items" children
 * onto typed XmlListItems wrappers that belong to an XmlMetaData owner. Adding an item switches
 * the owner's content type to List. Both Add and Clear then re-evaluate whether the mapped node is
 * shown, and it is hidden whenever the owner's content type is anything other than List.
 */
#region Using Directives

using System.Collections.Generic;
using System.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

#endregion

namespace Quatenex.FentaRa.FormGenerator.Xml.MetaData
{
    public class XmlListItemsCollection : XmlOptionalNodeToCollectionMapper
    {
        #region Fields

        private XmlMetaData _metaData;

        #endregion

        internal XmlListItemsCollection( XmlMetaData metaData, XmlNode xmlParentNode, XmlBaseNode previousNode )
            : base( xmlParentNode, "metadata:list-items-collection", "metadata:list-items", previousNode, XmlFormMessageNamespaceManager.Instance )
        {
			this._metaData = metaData;
        }

        public new XmlListItems this[ int index ]
        {
            get
            {
                // The "as" cast yields null for any child that is not an XmlListItems.
                // CreateChildNode always builds that type, so such children are only expected if
                // they are added by some other path.
                return base[index] as XmlListItems;
            }
        }

        public new int Add( XmlListItems xmlListItems )
        {
            // This must come before AdaptMappedNodeVisibility, because HideMappedNode reads
            // ContentType to decide whether the node is shown.
            _metaData.ContentType = ContentTypeEnum.List;
			int result =  base.Add( xmlListItems );
            this.AdaptMappedNodeVisibility();
			return result;
        }

        #region Public methods

		public new void Clear()
		{
			base.Clear();
			// Clear does not reset ContentType, so after clearing, the node's visibility still
			// follows whatever content type the owner holds.
			this.AdaptMappedNodeVisibility();
		}

		#endregion

		#region Protected methods

        protected internal override void RemapChildNodes()
        {
            // ignore this
        }

        protected internal override XmlBaseNode CreateChildNode( XmlNode innerNode )
        {
            return new XmlListItems( innerNode );
        }

        protected override bool HideMappedNode()
        {
            // Example: ContentType List gives false (shown); any other value gives true (hidden).
            return ( _metaData.ContentType == ContentTypeEnum.List ) ? false : true;
        }

        /// <summary>
        /// The "new" modifier re-exposes the base method as internal, so XmlMetaData-side code in
        /// this assembly can trigger a visibility refresh.
        /// </summary>
        internal new void AdaptMappedNodeVisibility()
        {
            base.AdaptMappedNodeVisibility();
        }

        #endregion
    }
}
