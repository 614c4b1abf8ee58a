/*
 * Shapes a search results document for XmlSerializer: a results root holding item elements, each
 * with name, type and href attributes and an optional nested parent.
 */
using System;
using System.Xml.Serialization;

namespace ZenlaDex.Framework.Web.Rest
{
	[XmlRoot("results")]
	public class SearchResults
	{
		[XmlElement("item")]
		public SearchRef[] results { get; set; }
	}

	public class SearchRef
	{
		[XmlAttribute("name")]
		public String Name { get; set; }

		/// <summary>
		/// XmlSerializer's Specified pattern omits the name attribute when Name is null or empty;
		/// TypeSpecified does the same for type.
		/// </summary>
		public bool NameSpecified
		{
			get
			{
				return Name != null && Name.Length > 0;
			}
		}

		[XmlAttribute("type")]
		public String Type { get; set; }

		public bool TypeSpecified
		{
			get
			{
				return Type != null && Type.Length > 0;
			}
		}

		[XmlAttribute("href")]
		public String HRef { get; set; }

		/// <summary>
		/// Revision is never written to or read from the XML.
		/// </summary>
		[XmlIgnore]
		public String Revision { get; set; }

		[XmlElement("parent")]
		public SearchRef Parent { get; set; }
	}
}
