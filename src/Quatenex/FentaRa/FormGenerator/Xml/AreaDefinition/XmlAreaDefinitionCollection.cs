/*
 * Maps the qforms:area-definitions element and its areadef:area-definition children onto a list of
 * XmlAreaDefinition items, and exposes the element's attributes as string properties. Add, Remove
 * and Clear each call the owning XmlFormDefinitionSection's AdaptMappedNodeVisibility after
 * changing the list, so the owner can adjust its mapped nodes to the new content. CreateChildNode
 * gives the base mapper the wrapper for each child node, and lookup by name is a linear scan.
 */
namespace Quatenex.FentaRa.FormGenerator.Xml.AreaDefinition
{
    using System;
    using System.Xml;
    using Quatenex.FentaRa.Services.Xml.Serializer;
    using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;

    public class XmlAreaDefinitionCollection : XmlRequiredNodeToCollectionMapper
    {
        private XmlFormDefinitionSection _formDefinition;

        internal XmlAreaDefinitionCollection(XmlFormDefinitionSection formDefinition, XmlNode xmlParentNode, XmlBaseNode previousNode)
            : base(xmlParentNode, "qforms:area-definitions", "areadef:area-definition", previousNode, XmlFormMessageNamespaceManager.Instance)
        {
            this._formDefinition = formDefinition;
            // All nodes are required, including the attributes, so set to default value if they are empty
            if (DefaultPrintView == null)
            {
                // Only null is replaced; an attribute that already holds text, even an empty
                // string, is left as read.
                DefaultPrintView = "";
            }
            if (DefaultReadOnlyView == null)
            {
                DefaultReadOnlyView = "";
            }
            if (DefaultEditableView == null)
            {
                DefaultEditableView = "";
            }
            if (RootObject == null)
            {
                RootObject = "";
            }
        }
        public XmlAreaDefinition this[int index]
        {
            get
            {
                // The as cast yields null instead of throwing when the item at that index is not
                // an XmlAreaDefinition; an index outside the list is left to the base indexer.
                return base[index] as XmlAreaDefinition;
            }
        }

        public XmlAreaDefinition this[string areaDefinitionName] // overloaded property
        {
            get
            {
                // Exact, case-sensitive comparison; with duplicate names the first in list order
                // wins, and no match returns null.
                foreach (XmlAreaDefinition xmlAreaDefinition in this.InnerList)
                    if (xmlAreaDefinition.Name.Equals(areaDefinitionName))
                        return xmlAreaDefinition;
                return null;
            }
        }

        /// <summary>
        /// new hides the base Clear, so only calls made through this type reach the visibility
        /// update; a call through a base-typed reference skips it.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            this._formDefinition.AdaptMappedNodeVisibility();
        }

        public int Add(XmlAreaDefinition xmlAreaDefinition)
        {
            var result = base.Add(xmlAreaDefinition);
            this._formDefinition.AdaptMappedNodeVisibility();
            return result;
        }

        public void Remove(XmlAreaDefinition xmlAreaDefinition)
        {
            base.Remove(xmlAreaDefinition);
            this._formDefinition.AdaptMappedNodeVisibility();
        }
        
        public string DefaultPrintView
        {
            get 
            { 
                return GetAttribute("default-print-view"); 
            }
            set 
            { 
                SetAttribute("default-print-view", value); 
            }
        }
        
        public string DefaultReadOnlyView
        {
            get 
            { 
                return GetAttribute("default-readonly-view"); 
            }
            set 
            { 
                SetAttribute("default-readonly-view", value); 
            }
        }

        public string DefaultEditableView
        {
            get 
            { 
                return GetAttribute("default-editable-view"); 
            }
            set 
            { 
                SetAttribute("default-editable-view", value); 
            }
        }
        public string RootObject
        {
            get 
            { 
                return GetAttribute("root-object"); 
            }
            set 
            { 
                SetAttribute("root-object", value); 
            }
        }
        /// <summary>
        /// Unlike the four attributes above, description gets no default in the constructor, so it
        /// reads as whatever GetAttribute returns when the attribute is absent.
        /// </summary>
        public string Description
        {
            get 
            { 
                return GetAttribute("description"); 
            }
            set 
            { 
                SetAttribute("description", value); 
            }
        }

        protected internal override void RemapChildNodes() 
        {
        }

        /// <summary>
        /// Each child node is wrapped as an XmlAreaDefinition, which the typed indexers then cast
        /// back to.
        /// </summary>
        protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
        {
            return new XmlAreaDefinition(innerNode);
        }
    }

}
