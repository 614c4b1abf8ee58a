using System.Xml;
using System.Xml.Linq;

namespace ZenlaDex.Xml
{
	/// <summary>
	/// Conversions in both directions go through a reader. Nothing is shared between the two
	/// documents.
	/// </summary>
	public static class XmlExtensions
	{
		/// <summary>
		/// Convert XDocument to XmlDocument.
		/// </summary>
		public static XmlDocument ToXmlDocument( this XDocument xDocument )
		{
			var xmlDocument = new XmlDocument();
			xmlDocument.Load( xDocument.CreateReader() );
			return xmlDocument;
		}

		/// <summary>
		/// Convert XmlDocument to XDocument.
		/// </summary>
		public static XDocument ToXDocument( this XmlDocument xmlDocument )
		{
			using( var xReader = new XmlNodeReader( xmlDocument ) )
			{
				// This skips the XML declaration and any comments or processing instructions
				// before the root, so those are not carried into the XDocument.
				xReader.MoveToContent();
				return XDocument.Load( xReader );
			}
		}
	}
}
