/*
 * Maps the optional "data:data-properties" element, whose "data:data-property" children become
 * XmlDataProperty items. The container is shown only while it holds at least one item.
 * HideMappedNode reads Count, and Add, Remove and Clear each change the list first and then call
 * AdaptMappedNodeVisibility, so the shown state follows the new count.
 */
using System;
using System.Collections.Generic;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.DataSection
{
	public class XmlDataProperties : XmlOptionalNodeToCollectionMapper
	{
        internal XmlDataRoot _dataRoot;
		internal XmlDataProperties (XmlDataRoot dataRoot, XmlNode parentNode, XmlBaseNode previousNode) 
		: base(parentNode, "data:data-properties", "data:data-property", previousNode, XmlFormMessageNamespaceManager.Instance)
		{
            _dataRoot = dataRoot;
            Initialize();
        }

		#region Overrides of XmlBaseCollectionMapper

		protected internal override void RemapChildNodes()
		{}

        protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
		{
			// Each existing child element is wrapped with this collection as its owner.
			return new XmlDataProperty(this, innerNode);
		}

        protected override bool HideMappedNode()
		{
            return this.Count == 0;
		}

        protected override void Initialize()
        {
        }

		#endregion

        #region Properties

        public XmlDataProperty this[int index]
        {
            // The as cast yields null instead of throwing when the item at the index is not an
            // XmlDataProperty.
            get { return base[index] as XmlDataProperty; }
        }

        public XmlDataProperty this[string dataPath]
        {
            get
            {
                // Returns the first item whose DataPath equals the argument, or null when none
                // does; later items with the same path are not reached.
                foreach (XmlDataProperty XmlDataProperty in this.InnerList)
                {
                    if (XmlDataProperty.DataPath.Equals(dataPath))
                    {
                        return XmlDataProperty;
                    }
                }

                return null;
            }
        }

        #endregion

        #region Operations

        public void Clear()
        {
            base.Clear();
            this.AdaptMappedNodeVisibility();
        }

        public int Add(XmlDataProperty xmlDataProperty)
        {
            int returnValue = base.Add(xmlDataProperty);
            this.AdaptMappedNodeVisibility();
            return returnValue;
        }

        public void Remove(XmlDataProperty xmlDataProperty)
        {
            base.Remove(xmlDataProperty);
            this.AdaptMappedNodeVisibility();
        }

        internal new void AdaptMappedNodeVisibility()
        {
            base.AdaptMappedNodeVisibility();
        }

        #endregion
	}
}
