using System.Xml;

namespace Quatenex.FentaRa.Services.Xml
{
    /// <summary>
    /// Wrapper class for the XmlNamespaceManager class
    /// </summary>
    public abstract class XmlNamespaceManagerBase
    {
        private XmlNamespaceManager _xmlNamespaceManager;

        /// <summary>
        /// Template method for subclasses to implement
        /// </summary>
        protected abstract void AddNamespaces();

        /// <summary>
        /// Constructor
        /// </summary>
        protected XmlNamespaceManagerBase()
        {
            // Each manager gets its own NameTable, so names are not shared with other documents'
            // tables.
            NameTable nametable = new NameTable();
            _xmlNamespaceManager = new XmlNamespaceManager(nametable);
            // This virtual call runs before the subclass constructor body, so AddNamespaces must
            // not depend on subclass fields.
            AddNamespaces();
        }

        /// <summary>
        /// Public access to the XmlNamespaceManager
        /// </summary>
        public XmlNamespaceManager NamespaceManager
        {
            get { return _xmlNamespaceManager; }
        }
    }
}
