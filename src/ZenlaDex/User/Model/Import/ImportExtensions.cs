using System.Xml;
using System.Xml.Linq;

namespace ZenlaDex.User.Model.Import {

  public static class ImportExtensions {

    /// <summary>
    /// Fetch the value of the named attribute - returns the empty string
    /// if the attribute does not exist, and doesn't throw any exceptions
    /// either.
    /// </summary>
    /// <param name="element">the element to take the attribute from</param>
    /// <param name="attributeName">the name of the attribute</param>
    public static string AttributeValue(this XElement element, string attributeName) {
      // A missing attribute yields the empty string rather than null, so callers can compare the
      // result directly.
      XAttribute attribute = element.Attribute(attributeName);
      return (attribute == null) ? string.Empty : attribute.Value;
    }


    public static XmlElement ToXmlElement(this XElement element) {

      // Converts through a reader into a fresh XmlDocument; the returned element belongs to that
      // new document, not to the source XElement.
      using (XmlReader reader = element.CreateReader()) {
        XmlDocument document = new XmlDocument();
        document.Load(reader);
        return document.DocumentElement;
      }
    }

  }
}
