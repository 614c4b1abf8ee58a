using System;
using System.Xml;
using Quatenex.FentaRa.Services.Xml;
using Quatenex.FentaRa.Services.Xml.Serializer;

namespace Quatenex.FentaRa.FormGenerator.Xml.FormMessage
{
    /// <summary>
    /// The 'runtime-security-info' xml element
    /// </summary>
    public class XmlRuntimeSecurityInfo : XmlOptionalNodeToPropertyMapper
    {
        /// <summary>
        /// Initialize runs here, so any flag that is absent from an existing node is set to true as
        /// soon as it is wrapped.
        /// </summary>
        internal XmlRuntimeSecurityInfo(XmlNode parentNode, XmlBaseNode previousNode) : base(parentNode, "qforms:security-info", previousNode, XmlFormMessageNamespaceManager.Instance)
        {
            Initialize();
        }

        #region Overridables

        private void InitializeSecurityFlag(string securityFlag)
        {
            // A missing or empty attribute is filled with "true", so the default permissions allow
            // every operation; an explicit "false" is kept.
            string securityAttribute = GetAttribute(securityFlag);
            if (securityAttribute == null || securityAttribute == "")
                this.SetAttribute(securityFlag, true.ToString().ToLower());
        }

        /// <summary>
        /// attribute 'modify-allowed'
        /// </summary>
        public bool ModifyAllowed
        {
            // Convert.ToBoolean accepts "true" or "false" in any case; other text throws a
            // FormatException.
            get { return Convert.ToBoolean(GetAttribute("modify-allowed")); }
            // Written in lower case so the XML holds "true" or "false" rather than "True" or
            // "False".
            set { SetAttribute("modify-allowed", value.ToString().ToLower()); }
        }

        /// <summary>
        /// attribute 'delete-allowed'
        /// </summary>
        public bool DeleteAllowed
        {
            get { return Convert.ToBoolean(GetAttribute("delete-allowed")); }
            set { SetAttribute("delete-allowed", value.ToString().ToLower()); }
        }

        /// <summary>
        /// attribute 'save-allowed'
        /// </summary>
        public bool SaveAllowed
        {
            get { return Convert.ToBoolean(GetAttribute("save-allowed")); }
            set { SetAttribute("save-allowed", value.ToString().ToLower()); }
        }

        /// <summary>
        /// attribute 'validate-allowed'
        /// </summary>
        public bool ValidateAllowed
        {
            get { return Convert.ToBoolean(GetAttribute("validate-allowed")); }
            set { SetAttribute("validate-allowed", value.ToString().ToLower()); }
        }

        /// <summary>
        /// attribute 'unvalidate-allowed'
        /// </summary>
        public bool UnvalidateAllowed
        {
            get { return Convert.ToBoolean(GetAttribute("unvalidate-allowed")); }
            set { SetAttribute("unvalidate-allowed", value.ToString().ToLower()); }
        }

        /// <summary>
        /// Initialize element contents
        ///
        /// It is not advisable to initiliaze xml attributes in the constructor,
        /// because by using XmlAttributeOverrides the client can configure the serialization
        /// of a class to map xml attributes to strongly typed properties.
        /// Be aware that initializing xml attributes in the constructor makes an XmlBaseNode
        /// class unfit for such an XmlAttributeOverrides configuration.
        /// </summary>
        protected override void Initialize()
        {
            InitializeSecurityFlag("modify-allowed");
            InitializeSecurityFlag("delete-allowed");
            InitializeSecurityFlag("save-allowed");
            InitializeSecurityFlag("validate-allowed");
            InitializeSecurityFlag("unvalidate-allowed");

            // The visibility is applied after the flags are filled in; HideMappedNode is always
            // false, so the element is always kept.
            AdaptMappedNodeVisibility();
        }

        /// <summary>
        /// Remap child nodes of mapped node.
        /// Overriden to do nothing
        /// </summary>
        protected internal override void RemapChildNodes() { /* do nothing */ }

        /// <summary>
        /// The element is always rendered.
        /// </summary>
        /// <returns></returns>
        protected override bool HideMappedNode()
        {
            return false;
        }

        #endregion
    }
}
