using Quatenex.FentaRa.FormGenerator.Xml.FormMessage;
using Quatenex.FentaRa.Services.Xml.Serializer;
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
    /// <summary>
    /// The 'available-control-definitions' xml element
    /// </summary>
    public class XmlRuntimeAvailableControlDefinitions : XmlOptionalNodeToPropertyMapper
    {
        internal XmlRuntimeAvailableControlDefinitions(XmlNode parentNode, XmlBaseNode previousNode) : base(parentNode, "qforms:available-control-definitions", previousNode, XmlFormMessageNamespaceManager.Instance) { }

        #region Element properties

        /// <summary>
        /// The element contents
        /// </summary>
        public string Value
        {
            // Same rule as the definition key: an empty value hides the element.
            get { return MappedNode.InnerText; }
            set
            {
                MappedNode.InnerText = value;
                AdaptMappedNodeVisibility();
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
