/*
 * Supplies the shared XmlNamespaceManager that form-message mappers such as XmlTargetCollection
 * and XmlFormDataSection pass to their base constructors, so that qualified tags like
 * dependencies:target or data:data-root can be resolved. The instance is created on the first read
 * of Instance, and GetNamespaceUri answers prefix lookups against that same manager.
 */
using Quatenex.FentaRa.Services.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml
{
    /// <summary>
    /// Wrapper for the XmlNamespaceManager class
    /// </summary>
    public class XmlFormMessageNamespaceManager : XmlNamespaceManagerBase
    {
        private static XmlFormMessageNamespaceManager _instance;

        private XmlFormMessageNamespaceManager() { }

        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static System.Xml.XmlNamespaceManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new XmlFormMessageNamespaceManager();

                return _instance.NamespaceManager;
            }
        }

        #region XmlNamespaceManagerBase Members

        /// <summary>
        /// Populates the xml namespace
        /// </summary>
        protected override void AddNamespaces()
        {
            // Mapper tag strings, for example qforms:data-section, rely on their prefixes being
            // registered here.
            NamespaceManager.AddNamespace("qforms", "http://forms.example/ns/qforms");
            NamespaceManager.AddNamespace("hierarchy", "http://forms.example/ns/hierarchy");
            NamespaceManager.AddNamespace("metadata", "http://forms.example/ns/metadata");
            NamespaceManager.AddNamespace("controls", "http://forms.example/ns/controls");
            NamespaceManager.AddNamespace("areadef", "http://forms.example/ns/area-definition");
            NamespaceManager.AddNamespace("tabular", "http://forms.example/ns/tabular");
            NamespaceManager.AddNamespace("dependencies", "http://forms.example/ns/dependencies");
            NamespaceManager.AddNamespace("tablelayout", "http://forms.example/ns/tablelayout");
            NamespaceManager.AddNamespace("data", "http://forms.example/ns/data");
        }

        /// <summary>
        /// Extracts the namespace uri given declared by a prefix
        /// </summary>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string GetNamespaceUri(string prefix)
        {
            // Enumerating an XmlNamespaceManager yields its declared prefixes, including built-in
            // ones such as xml and xmlns. The loop therefore only checks that the prefix is known
            // before LookupNamespace is called, and an unknown prefix returns an empty string
            // instead of null.
            foreach (string s in Instance)
            {
                if (prefix.Equals(s))
                    return Instance.LookupNamespace(prefix);
            }
            return "";
        }

        #endregion
    }
}
