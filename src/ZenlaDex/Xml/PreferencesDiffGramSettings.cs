/*
 * Diffgram settings for preference documents. They use the same diff namespace and the same status
 * and id attribute names as DiffGramSettings. They differ in a multi-character separator, a fixed
 * list of identifier names and paths, and extra ignored attributes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ZenlaDex.Xml
{
    public class PreferencesDiffGramSettings : IDiffGramSettings
    {
        /// <summary>
        /// Constructor for DiffGram settings
        /// The diff string will be available from the diff namespace
        /// </summary>
        public PreferencesDiffGramSettings()
        {
            NamespaceAttribute = new XAttribute(XNamespace.Xmlns + "diff", "http://www.vendor.example/xmldiffgram");

            var diffns = (XNamespace)NamespaceAttribute.Value;
            StatusAttribute = diffns + "status";
            IdAttribute = diffns + "id";

            // A longer token than the single pipe in DiffGramSettings is used as the separator.
            Separator = "|diff:separator|";

            // Entries mix plain names with path-like forms, such as a wildcard child step or a
            // trailing @ attribute step. The list can still be changed after construction, even
            // though the property has no public setter.
            Identifiers = new List<string>
                              {
                                  "Name",
                                  "Key",
                                  "ListRef",
                                  "WorklistRef",
                                  "QueryItem/*",
                                  "toolbar_id",
                                  "id",
                                  "Mapping",
                                  "AttrName",
                                  "AttributeMessageIdentifier",
                                  "attrValue",
                                  "wizard_id",
                                  "TabUid",
                                  "SNAPSHOT/ROOT/SNAPSHOT/PATIENT/STUDY/@study_ref",
                                  "PACS_STUDY/@study_ref"
                              };

            // String entries convert implicitly to XName with no namespace, so levelID, levelName
            // and levelIndex match only unqualified attributes, while the first two names are in
            // the diff namespace.
            IgnoredAttributes = new List<XName>
                                    {
                                        StatusAttribute,
                                        IdAttribute,
                                        "levelID",
                                        "levelName",
                                        "levelIndex"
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
