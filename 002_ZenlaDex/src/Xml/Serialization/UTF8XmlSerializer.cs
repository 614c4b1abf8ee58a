using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZenlaDex.Xml.Serialization
{
	/// <summary>
	/// An XmlSerializer for one type that writes to and reads from strings; the text written is
	/// UTF-8 encoded XML with its declaration.
	/// </summary>
	public class UTF8XmlSerializer
	{
		private readonly XmlSerializer serializer;

		public UTF8XmlSerializer(Type type)
		{
			serializer = SerializerFactory.Create(type);
		}

		public string Serialize(object o)
		{
			using (MemoryStream stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
				{
					serializer.Serialize(writer, o);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		public object Deserialize(string xml)
		{
			using (StringReader reader = new StringReader(xml))
			{
				return serializer.Deserialize(reader);
			}
		}
	}
}
