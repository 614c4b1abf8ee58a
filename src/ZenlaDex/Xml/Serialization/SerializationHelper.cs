using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ZenlaDex.Xml.Serialization
{
	/// <summary>
	/// Turns objects into XML strings and back with the XmlSerializer. Plain XML has no XML
	/// declaration and no namespace declarations of its own; qualified XML puts its elements in a
	/// given namespace.
	/// </summary>
	public static class SerializationHelper
	{
		public static string ToXml(object o)
		{
			XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
			namespaces.Add(string.Empty, string.Empty);
			XmlWriterSettings settings = new XmlWriterSettings { OmitXmlDeclaration = true };
			return Write(SerializerFactory.Create(o.GetType()), o, namespaces, settings);
		}

		/// <summary>
		/// Writes o with its elements in namespace ns, declared with the given prefix.
		/// </summary>
		public static string ToQualifiedXml(object o, string prefix, string ns, XmlWriterSettings settings)
		{
			XmlSerializerNamespaces namespaces = new XmlSerializerNamespaces();
			namespaces.Add(prefix, ns);
			return Write(SerializerFactory.Create(o.GetType(), ns), o, namespaces, settings);
		}

		public static object FromXml(Type type, string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return SerializerFactory.Create(type).Deserialize(reader);
			}
		}

		public static T FromXml<T>(this string xml)
		{
			return (T)FromXml(typeof(T), xml);
		}

		public static T FromXml<T>(this XElement element)
		{
			using (XmlReader reader = element.CreateReader())
			{
				return (T)SerializerFactory.Create(typeof(T)).Deserialize(reader);
			}
		}

		/// <summary>
		/// Reads XML whose elements stand in a namespace; the namespace is taken from its root
		/// element.
		/// </summary>
		public static object FromQualifiedXml(Type type, string xml)
		{
			string ns;
			using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
			{
				reader.MoveToContent();
				ns = reader.NamespaceURI;
			}
			using (StringReader reader = new StringReader(xml))
			{
				return SerializerFactory.Create(type, ns).Deserialize(reader);
			}
		}

		private static string Write(XmlSerializer serializer, object o, XmlSerializerNamespaces namespaces, XmlWriterSettings settings)
		{
			StringBuilder sb = new StringBuilder();
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				serializer.Serialize(writer, o, namespaces);
			}
			return sb.ToString();
		}
	}
}
