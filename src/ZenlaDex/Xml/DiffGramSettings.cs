/*
 * Default diffgram settings. The constructor builds a diff-prefixed namespace declaration and
 * derives the status and id attribute names in that namespace. It sets a single pipe as the
 * separator, starts with no identifiers, and ignores only the status and id attributes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenlaDex.Xml
{
    internal class DiffGramSettings : IDiffGramSettings
    {
        /// <summary>
        /// Constructor for DiffGram settings
        /// The diff string will be available from the diff namespace
        /// </summary>
        public DiffGramSettings()
        {
            NamespaceAttribute = new XAttribute(XNamespace.Xmlns + "diff", "http://www.vendor.example/xmldiffgram");

            // The names are built from the attribute's value, so status and id share the declared
            // namespace URI, and changing the URI changes them too.
            var diffns = (XNamespace)NamespaceAttribute.Value;
            StatusAttribute = diffns + "status";
            IdAttribute = diffns + "id";

            Separator = "|";

            Identifiers = new List<string>();

            IgnoredAttributes = new List<XName>
                                    {
                                        StatusAttribute,
                                        IdAttribute
                                    };
        }

        public XAttribute NamespaceAttribute { get; private set; }
        public XName StatusAttribute { get; private set; }
        public XName IdAttribute { get; private set; }
        public string Separator { get; set; }
        public IList<string> Identifiers { get; private set; }
        public IList<XName> IgnoredAttributes { get; private set; }
    }
}
