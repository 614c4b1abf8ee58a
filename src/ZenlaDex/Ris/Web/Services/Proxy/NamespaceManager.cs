/*
 * Holds one constant: the XML namespace shared by the service proxies.
 */
namespace ZenlaDex.Ris.Web.Services.Proxy {
    internal class NamespaceManager {
        
        public const string RisInfoServiceNamespace = "http://www.quatenex.com/hc";
        
        public NamespaceManager() {
        }
    }
}
