using Quatenex.FentaRa.FormGenerator.Xml.DataSection;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;
using System.Collections;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
    /// <summary>
    /// The 'data-section' xml element
    /// </summary>
    public class XmlFormDataSection : XmlOptionalNodeToCollectionMapper
    {
        /// <summary>
        /// Child elements are "data:data-root" entries under "qforms:data-section".
        /// </summary>
        internal XmlFormDataSection(XmlNode xmlParentNode, XmlBaseNode previousNode) : base(xmlParentNode, "qforms:data-section", "data:data-root", previousNode, XmlFormMessageNamespaceManager.Instance) {}

        #region Collection properties

        /// <summary>
        /// Retrieve contained instances of the type 
        /// 'data-root' by index
        /// </summary>
        public XmlDataRoot this[int index]
        {
            get { return base[index] as XmlDataRoot; }
        }

        #endregion

        #region Collection methods

        /// <summary>
        /// Retrieve a list of data-root elements by type
        /// </summary>
        /// <param name="type">the type of data-root element</param>
        /// <returns></returns>
        public IList GetDataRoots(DataSection.DataRootType type)
        {
            // This compares each root's CLR type with the type argument, which is a DataRootType
            // value, so the match depends on how those two types relate.
            ArrayList listDataRoots = new ArrayList(this.Count);

            foreach (XmlDataRoot dataRoot in InnerList)
            {           
                if (dataRoot.Type.Equals(type))
                    listDataRoots.Add(dataRoot);
            }

            return listDataRoots;
        }

        /// <summary>
        /// The name and read-only flag must both match; the first match wins, and null is returned
        /// when none matches. A null name throws.
        /// </summary>
        public XmlDataRoot GetDataRoot(string name, bool readOnly)
        {
            foreach(XmlDataRoot xmlDataRoot in InnerList)
            {
                if(name.Equals(xmlDataRoot.Name) && xmlDataRoot.ReadOnly == readOnly)
                    return xmlDataRoot;
            }
            return null;
        }

        /// <summary>
        /// adds the data-root element to the underlying list
        /// and stores it in the xml document maintained by the
        /// XmlBaseNode infrastructure
        /// </summary>
        /// <param name="xmlDataRoot"></param>
        /// <returns></returns>
        public int Add(XmlDataRoot xmlDataRoot)
        {
            // A null argument is ignored and reported as -1 instead of an index.
            if (xmlDataRoot == null) return -1;

            int listIndex = base.Add(xmlDataRoot);
            // Adding, removing and clearing all refresh the visibility, so the section appears
            // only when it holds at least one root.
            AdaptMappedNodeVisibility();
            return listIndex;
        }

        /// <summary>
        /// removes all data-root elements
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            AdaptMappedNodeVisibility();
        }

        /// <summary>
        /// removes the given xmlDataRoot from the underlying
        /// list and the xml document
        /// </summary>
        /// <param name="xmlDataRoot"></param>
        public new void Remove(XmlDataRoot xmlDataRoot)
        {
            base.Remove(xmlDataRoot);
            AdaptMappedNodeVisibility();
        }

        #endregion

        #region Data section data retrieving methods

        /// <summary>
        /// 
        /// Gotcha: the returned xml data property instance
        /// can no longer be downcasted because it's been
        /// cloned
        /// 
        /// </summary>
        /// <param name="propertyKey"></param>
        /// <returns></returns>
        public XmlDataProperty RetrieveValueNode(XmlDataPropertyKey propertyKey)
        {
            // The result is a clone, so edits to it do not reach the document; use StoreValue to
            // write back.
            XmlDataProperty propertyHit = propertyKey.ResolveFor(this);
            if (propertyHit == null)
                return null;
            return (XmlDataProperty) propertyHit.Clone();
        }

        /// <summary>
        /// 
        /// Detail: the given value property is copied to the
        /// tree instance selected by the propertyKey
        /// 
        /// Gotcha: currently the operation only works for
        /// single value, i.e. single and range properties
        /// 
        /// </summary>
        /// <param name="propertyKey"></param>
        /// <param name="xmlValue"></param>
        public void StoreValue(XmlDataPropertyKey propertyKey, XmlDataProperty xmlValue)
        {
            XmlDataProperty xmlTarget = propertyKey.ResolveFor(this);
            // A key that resolves to nothing leaves the document unchanged.
            if (xmlTarget == null)
                return;

            xmlTarget.DisplayValue = xmlValue.DisplayValue;

            // Multi-valued targets replace their whole value list with clones, so the source
            // property's nodes are never moved into this tree.
            if (xmlTarget.IsMultiple)
            {
                xmlTarget.DataPropertyValues.Clear();
                foreach (XmlDataPropertyValue xmlDataPropertyValue in xmlValue.DataPropertyValues)
                {
                    xmlTarget.DataPropertyValues.Add((XmlDataPropertyValue) xmlDataPropertyValue.Clone());
                }
            }
            else
            {
                xmlTarget.SingleValue = xmlValue.SingleValue;                
            }
        }

        #endregion

        #region Overridables

        /// <summary>
        /// Remap child nodes of mapped node.
        /// Overriden to do nothing
        /// </summary>
        protected internal override void RemapChildNodes() { /* do nothing */ }

        /// <summary>
        /// Create a child node by its type and wrap
        /// it in an instance
        /// </summary>
        /// <param name="innerNode"></param>
        /// <returns></returns>
        protected internal override XmlBaseNode CreateChildNode(XmlNode innerNode)
        {
            // Every child is wrapped as XmlDataRoot regardless of its actual element name.
            return new XmlDataRoot(innerNode);
        }

        /// <summary>
        /// The element is rendered if it contains at
        /// least one data-root element.
        /// </summary>
        /// <returns></returns>
        protected override bool HideMappedNode()
        {
            return Count == 0;
        }

        #endregion
    }
}
