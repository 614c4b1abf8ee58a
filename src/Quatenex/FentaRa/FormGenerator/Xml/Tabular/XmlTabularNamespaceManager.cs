/*
 * Supplies one shared XmlNamespaceManager with the msdata and xs prefixes. The base constructor
 * builds the manager on a fresh NameTable and calls AddNamespaces, so both prefixes are registered
 * before Instance first hands it out.
 */
using Quatenex.FentaRa.Services.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.Tabular
{
    /// <summary>
    /// Wrapper for the XmlNamespaceManager class
    /// </summary>
    public class XmlTabularNamespaceManager : XmlNamespaceManagerBase
    {
        private static XmlTabularNamespaceManager _instance;

        private XmlTabularNamespaceManager() { }

        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static System.Xml.XmlNamespaceManager Instance
        {
            get
            {
                // Built on the first read of Instance; every later read returns the same manager.
                if (_instance == null)
                    _instance = new XmlTabularNamespaceManager();

                return _instance.NamespaceManager;
            }
        }

        /// <summary>
        /// Populates the xml namespace
        /// </summary>
        protected override void AddNamespaces()
        {
            NamespaceManager.AddNamespace("msdata", "urn:schemas-microsoft-com:xml-msdata");
            NamespaceManager.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
        }
    }
}
