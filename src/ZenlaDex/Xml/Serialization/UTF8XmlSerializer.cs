using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace ZenlaDex.Xml.Serialization
{
	/// <summary>
	/// Turns objects of one type into XML strings encoded as UTF-8 (the XML declaration says
	/// utf-8, not the utf-16 of a StringWriter) and back.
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
				using (XmlTextWriter writer = new XmlTextWriter(stream, new UTF8Encoding(false)))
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
