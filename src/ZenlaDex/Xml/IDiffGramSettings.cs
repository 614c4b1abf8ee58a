using System.Collections.Generic;
using System.Xml.Linq;

namespace ZenlaDex.Xml
{
    /// <summary>
    /// Settings of an XML diffgram: the diff namespace and its status and id attributes, how
    /// sibling elements are identified, and which attributes a comparison ignores.
    /// </summary>
    public interface IDiffGramSettings
    {
        XAttribute NamespaceAttribute { get; }
        XName StatusAttribute { get; }
        XName IdAttribute { get; }
        string Separator { get; set; }
        IList<string> Identifiers { get; }
        IList<XName> IgnoredAttributes { get; }
    }
}
