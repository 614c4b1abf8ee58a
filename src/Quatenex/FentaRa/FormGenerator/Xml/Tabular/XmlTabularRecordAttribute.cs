/*
 * Holds one tabular record attribute: id, type, raw and formatted values, and their type names.
 * Xml renders it as a single element named by Id, whose text is the formatted value.
 */
using System.Xml;

namespace Quatenex.FentaRa.FormGenerator.Xml.Tabular
{
	public class XmlTabularRecordAttribute
	{
		private string _type;
		private string _valueType;
		private string _value;
		private string _formattedValue;
		private string _formattedValueType;
		private string _attributeId;

		public XmlTabularRecordAttribute(string id, string type, string value, string formattedValue)
		{
			Id = id;
			Type = type;
			Value = value;
			FormattedValue = formattedValue;
		}

		public string Xml
		{
			get
			{
				// A throwaway document builds the element; Id must be a valid XML name, and
				// InnerText escapes the formatted value.
				XmlDocument doc = new XmlDocument();
				XmlNode attributeNode = doc.CreateElement(Id);
				attributeNode.InnerText = FormattedValue;
				doc.AppendChild(attributeNode);
				return doc.OuterXml;
			}
		}

		public string Id
		{
			get { return _attributeId; }
			set { _attributeId = value; }
		}

		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}

		public string Value
		{
			get
			{
				// Value, FormattedValue and ValueType replace null with an empty string on first
				// read, so they never return null; Type and FormattedValueType can.
				if (_value == null)
				{
					_value = string.Empty;
				}
				return _value;
			}
			set { _value = value; }
		}

		public string FormattedValue
		{
			get
			{
				if (_formattedValue == null)
				{
					_formattedValue = string.Empty;
				}
				return _formattedValue;
			}
			set { _formattedValue = value; }
		}

		public string FormattedValueType
		{
			get { return _formattedValueType; }
			set { _formattedValueType = value; }
		}

		public string ValueType
		{
			get
			{
				if (_valueType == null)
				{
					_valueType = string.Empty;
				}
				return _valueType;
			}
			set { _valueType = value; }
		}
	}
}
