/*
 * Parses XML text into an XDocument that collects every namespace prefix declared anywhere in the
 * tree, so XPath queries can use those prefixes without the caller building a namespace manager.
 */
using System.Linq;
using System.Xml.Linq;
using System.Xml;
using System.Xml.XPath;
using System;

namespace ZenlaDex.Xml
{
    public class XDocumentWithNamespaces : XDocument
    {
        private readonly XmlNamespaceManager namespaces;

        public XDocumentWithNamespaces(string documentText) : base(XDocument.Parse(documentText))
        {
            this.namespaces = this.FindNamespacesInDocument();
        }

        public XElement XPathSelectElement(string expression)
        {
            return System.Xml.XPath.Extensions.XPathSelectElement(this, expression, this.namespaces);
        }

        /// <summary>
        /// Groups all xmlns attributes by prefix, and the first URI in document order wins, so with
        /// p bound to urn:x on the root and urn:y on a child, p means urn:x.
        /// </summary>
        private XmlNamespaceManager FindNamespacesInDocument()
        {
            if (this.Root == null)
            {
                throw new InvalidOperationException("document root is null");
            }
            var namespaces = this.Root.DescendantsAndSelf()
                .SelectMany(element => element.Attributes())
                .Where(attribute => attribute.IsNamespaceDeclaration)
                .GroupBy(
                    namespaceDeclaration => GetNamespaceName(namespaceDeclaration),
                    namespaceDeclaration => GetNamespaceUri(namespaceDeclaration) );

            var namespaceManager = new XmlNamespaceManager(new NameTable());

            foreach (var nameSpace in namespaces)
            {
                namespaceManager.AddNamespace(nameSpace.Key, nameSpace.First().NamespaceName);
            }

            return namespaceManager;
        }

        private static string GetNamespaceName(XAttribute attribute)
        {
            // A default xmlns declaration maps to the empty prefix; an xmlns:p declaration maps to
            // p.
            return attribute.Name.Namespace == XNamespace.None ? String.Empty : attribute.Name.LocalName;
        }

        private static XNamespace GetNamespaceUri(XAttribute attribute)
        {
            return XNamespace.Get(attribute.Value);
        }
    }
}
