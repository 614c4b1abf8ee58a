using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
    /// <summary>
    /// The 'runtime-definition-key' xml element
    /// </summary>
    public class XmlRuntimeDefinitionKey : XmlOptionalNodeToPropertyMapper
    {
        internal XmlRuntimeDefinitionKey(XmlNode parentNode, XmlBaseNode previousNode) : base(parentNode, "qforms:definition-key", previousNode, XmlFormMessageNamespaceManager.Instance) { }

        #region Element properties

        /// <summary>
        /// The element contents
        /// </summary>
        public string Value
        {
            // Setting this to null or an empty string hides the element.
            get { return MappedNode.InnerText; }
            set
            {
                MappedNode.InnerText = value;
                // The visibility must be recomputed after every write, or the element's presence
                // would lag behind its text.
                AdaptMappedNodeVisibility();
            }
        }

        /// <summary>
        /// attribute 'attribute-name'
        /// </summary>
        public string AttributeName
        {
            get { return this.GetAttribute("attribute-name"); }
            set { this.SetAttribute("attribute-name", value); }
        }

        #endregion

        #region Overridables

        /// <summary>
        /// Remap child nodes of mapped node.
        /// Overriden to do nothing
        /// </summary>
        protected internal override void RemapChildNodes() { /* do nothing */ }

        /// <summary>
        /// The element is rendered if its
        /// inner text is set.
        /// </summary>
        /// <returns></returns>
        protected override bool HideMappedNode()
        {
            return Value == null || Value == "";
        }

        #endregion
    }
}
