/*
 * Repairs preference XML in place by walking an element and each of its descendants and applying,
 * to each node, the first of four fix-ups that matches: wrapping script source in CDATA, or
 * turning escaped markup held as text back into real elements for access-control, favourite-search
 * and general nodes. Escaped text is HTML-decoded until no escaped "<" remains, and XML and
 * namespace declarations are cut so it can be assigned as inner XML. TryParse is the entry point;
 * it turns any exception into a false result and hands back the input element.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Xml;
using ZenlaDex.Tree;
using log4net;

namespace ZenlaDex.Framework
{
    /// <summary>
    /// Parser class responsible for fixing different known problems with preference nodes.
    /// </summary>
    public static class PreferenceParser
    {
        private static readonly ILog log =
            LogManager.GetLogger("ZenlaDex.Framework.UserPreferences");

        /// <summary>
        /// Predicates that decide which fix-up a node needs. FixNode tests them in the order
        /// ListAreaScript, ConfigAreaAccessControl, FavouriteSearches, General, and applies only
        /// the first that matches. The SOURCE test checks both InnerText and InnerXml, so script
        /// already wrapped in CDATA is left alone.
        /// </summary>
        private static readonly IDictionary<FixUp, Predicate<XmlNodeWrapper>> NeedsA =
            new Dictionary<FixUp, Predicate<XmlNodeWrapper>>
                {
                    {
                        FixUp.ListAreaScript,
                        node =>
                        node.Value is XmlElement && node.Value.Name == "SOURCE"
                        && !node.Value.InnerText.StartsWith("<![CDATA[")
                        && !node.Value.InnerXml.StartsWith("<![CDATA[")
                        },
                    {
                        FixUp.ConfigAreaAccessControl,
                        node =>
                        node.Value is XmlElement
                        && node.Value.Name == "ConfigAreaAccessControl"
                        },
                    {
                        FixUp.FavouriteSearches,
                        node =>
                        node.Value is XmlElement && node.Value.InnerText.Contains("FavouriteSearches")
                        },
                    {FixUp.General,
                            node =>
                                node.Value is XmlText && node.Value.InnerText != null
                                        && node.Value.InnerText.StartsWith("<")
                                },
                    };

        /// <summary>
        /// Static method to be used in Load Balancer mode.
        /// It is required to parse Preference XML to avoid XML escape character exceptions.
        /// </summary>
        /// <param name="node">XML preference node which is to be parsed.</param>
        /// <param name="newNode">New parsed preference node</param>
        /// <returns>True, if XML parsed successfully otherwise false.</returns>
        public static bool TryParse(XmlElement node, out XmlElement newNode)
        {
            // A null node counts as success and gives a null result.
            if (node == null)
            {
                newNode = null;
                return true;
            }
            try
            {
                newNode = Parse(node);
                return true;
            }
            catch (Exception e)
            {
                // Fixes are applied in place, so the element handed back here may already be
                // partly changed by the time the exception was thrown.
                newNode = node;
                log.Error(string.Format("{0} Problem parsing node: {1}", "TryParse(): ", node.Name), e);
                return false;
            }
        }

        /// <summary>
        /// Mutates the given element and returns that same instance.
        /// </summary>
        private static XmlElement Parse(XmlElement node)
        {
            var wrapper = new XmlNodeWrapper {Value = node};
            foreach (XmlNodeWrapper subNode in wrapper.GetDescendantsAndSelf())
            {
                FixNode(subNode);
            }
            return node;
        }

        private static void FixNode(XmlNodeWrapper node)
        {
            if (NeedsA[FixUp.ListAreaScript].Invoke(node))
            {
                // InnerText is used so any escaping is undone first; assigning the CDATA string to
                // InnerXml makes the script a CDATA section.
                node.Value.InnerXml = string.Format("<![CDATA[{0}]]>", node.Value.InnerText);
            }
            else if (NeedsA[FixUp.ConfigAreaAccessControl].Invoke(node))
            {
                // Cuts from the start through the first "?>", which drops a leading XML
                // declaration; newlines are removed before decoding.
                string configAreaAccessControlNode = RemoveXmlDeclaration(node.Value.InnerXml);
                configAreaAccessControlNode = FixRecursively(configAreaAccessControlNode.Replace("\n", ""));
                node.Value.InnerXml = configAreaAccessControlNode;
            }
            else if (NeedsA[FixUp.FavouriteSearches].Invoke(node))
            {
                string favouriteSearchNode = node.Value.InnerText;
                favouriteSearchNode = FixRecursively(favouriteSearchNode);

                // Only the first declaration is cut here, from where it starts; any later ones are
                // removed by the loop at the end of this method.
                if (favouriteSearchNode.IndexOf("<?")>=0)
                {
                    favouriteSearchNode = RemoveXmlDeclaration(favouriteSearchNode, favouriteSearchNode.IndexOf("<?"));
                }
                favouriteSearchNode = RemoveXmlNamespaceDeclaration(favouriteSearchNode);
                node.Value.InnerXml = favouriteSearchNode;
            }
            else if (NeedsA[FixUp.General].Invoke(node))
            {
                // Decoded markup is assigned to the parent's InnerXml, so the escaped text node is
                // replaced by real child elements.
                if (node.Parent != null) // Not Root
                {
                    string parentNode = FixRecursively(node.Value.InnerText);
                    while (parentNode.IndexOf("<?") >= 0)
                    {
                        parentNode = RemoveXmlDeclaration(parentNode, parentNode.IndexOf("<?"));
                    }

                    node.Parent.Value.InnerXml = parentNode;
                }
                else // Root
                {
                    string rootNode = FixRecursively(node.Value.InnerXml);

                    node.Value.InnerXml = rootNode;
                }
            }
            // Runs for every node, whatever fix-up matched, and removes declarations from the last
            // one backwards. For "<a/><?pi x?>", LastIndexOf("?>") + 2 is 12 and LastIndexOf("<?")
            // is 4, so 8 characters go and "<a/>" is left.
            while (node.Value.InnerXml.Contains("<?"))
            {
                int lastXmlDeclaration = node.Value.InnerXml.LastIndexOf("?>") + 2;
                string removeXmlDeclaration =
                    node.Value.InnerXml.Remove(
                        node.Value.InnerXml.LastIndexOf("<?"),
                        lastXmlDeclaration - node.Value.InnerXml.LastIndexOf("<?"));
                node.Value.InnerXml = removeXmlDeclaration;
            }
        }

        /// <summary>
        /// Decodes repeatedly because values can be escaped more than once:
        /// "&amp;amp;lt;a&amp;amp;gt;" becomes "&amp;lt;a&amp;gt;" and then "&lt;a&gt;", and
        /// recursion stops once neither pattern is present.
        /// </summary>
        private static string FixRecursively(string node)
        {
            if (node.Contains("&lt;") || node.Contains("amp;lt;"))
            {
                node = HttpUtility.HtmlDecode(node);
                node = FixRecursively(node);
            }

            return node;
        }

        private static string RemoveXmlNamespaceDeclaration(string node)
        {
            while (node.Contains("xmlns"))
            {
                int index = node.IndexOf("xmlns");
                // Removes from "xmlns" up to the next ">" or "/>", which leaves the element's
                // closing bracket in place.
                node = node.Remove(index, AttributeEnd(node, index) - index);
            }

            // Any later "xsi" that starts an attribute inside a tag is cut the same way; it must be
            // followed by a ">" somewhere after it.
            int searchFrom = 0;
            while (node.IndexOf("xsi", searchFrom) >= 0)
            {
                int index = node.IndexOf("xsi", searchFrom);
                if (index > 0 && char.IsWhiteSpace(node[index - 1])
                    && node.LastIndexOf('<', index) > node.LastIndexOf('>', index))
                {
                    node = node.Remove(index, AttributeEnd(node, index) - index);
                }
                else
                {
                    // An "xsi" in text or not preceded by whitespace is skipped by moving the
                    // search past it; after a removal the same position is searched again, since
                    // the string has shifted.
                    searchFrom = index + 3;
                }
            }

            return node;
        }

        /// <summary>
        /// Returns the position of the next "&gt;", or of the "/" just before it on a self-closing
        /// tag. For "&lt;a xmlns=\"u\"/&gt;" with index 3, "&gt;" is at 13 and "/" at 12, so 12 is
        /// returned and removal leaves "&lt;a /&gt;".
        /// </summary>
        private static int AttributeEnd(string node, int index)
        {
            int end = node.IndexOf(">", index);
            return node[end - 1] == '/' ? end - 1 : end;
        }

        private static string RemoveXmlDeclaration(string node)
        {
            return RemoveXmlDeclaration(node, 0);
        }

        /// <summary>
        /// Removes from startIndex through the first "?&gt;" in the string. For "&lt;?xml
        /// v?&gt;&lt;a/&gt;" with start 0, "?&gt;" is at 7, so 9 characters go and "&lt;a/&gt;" is
        /// left.
        /// </summary>
        private static string RemoveXmlDeclaration(string node, int startIndex)
        {
            if (node.Contains("<?"))
            {
                int lastIndex = node.IndexOf("?>") + 2 - startIndex;
                node = node.Remove(startIndex, lastIndex);
            }

            return node;
        }

        /// <summary>
        /// Only names the entries in NeedsA; which fix-up wins is set by the order of the tests in
        /// FixNode, not by these values.
        /// </summary>
        enum FixUp
        {
            ListAreaScript,
            ConfigAreaAccessControl,
            FavouriteSearches,
            General,
        }
    }
}
