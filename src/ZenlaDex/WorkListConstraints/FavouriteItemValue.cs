/*
 * Holds one saved constraint value, kept in SQL wildcard form with % and shown for display with *.
 * Values from the constructor and from ReadXml both pass through NormalizeValue, which also
 * reshapes comma-separated person names when the format is dicom_name. DisplayValue reverses the
 * wildcard swap on first request and caches the result. Equality and hashing ignore trailing
 * whitespace, and WriteXml stores the value and format so ReadXml can read them back.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZenlaDex.WorkListConstraints
{
    public class FavouriteItemValue : IFavouriteItemValue, IXmlSerializable
    {
        /// <summary>
        /// Turns on person-name handling in NormalizeValue and FormatValueForDisplay; ReadXml also
        /// infers it from five known attribute names.
        /// </summary>
        private const string DicomNameFormat = "dicom_name";

        public string DisplayValue
        {
            get { return displayValue ?? (displayValue = FormatValueForDisplay()); }
        }

        public string Value { get; private set; }

        private const string AttributeNameElement = "attributeName";
        private const string AttributeDataFormatElement = "AttributeDataFormat";
        private const string AttributeValueElement = "attrValue";

        private string AttributeDataFormat { get; set; }

        private string displayValue;


        public string GetModifiedSqlConstraintString(string sqlConstraintString)
        {
            // Do nothing
            return sqlConstraintString;
        }

        public FavouriteItemValue() {}

        /// <summary>
        /// The format is set first because NormalizeValue reads AttributeDataFormat to decide
        /// whether to reshape the name.
        /// </summary>
        public FavouriteItemValue(string attributeValue, string attributeDataFormat)
        {
            AttributeDataFormat = attributeDataFormat;
            Value = NormalizeValue(attributeValue);
        }

        /// <summary>
        /// attributeValue must not be null, since Replace is called on it in every case. Example:
        /// "SMITH*" becomes "SMITH%". Only dicom_name values that contain a comma are split and
        /// handed to ConstraintUtilities.FormatDicomFullName.
        /// </summary>
        private string NormalizeValue(string attributeValue)
        {
            if (AttributeDataFormat == DicomNameFormat)
            {
                if (attributeValue.Contains(","))
                {
                    // This is a person name in DICOM format, convert it
                    attributeValue = ConstraintUtilities.FormatDicomFullName(attributeValue.Split(','));
                }
            }

            return attributeValue.Replace('*', '%');
        }

        /// <summary>
        /// Returns "" when Value is null, as after ReadXml on an empty element. Example: a stored
        /// "SMITH%" displays as "SMITH*"; a % the user typed is also shown as *.
        /// </summary>
        private string FormatValueForDisplay()
        {
            string displayValue = Value;
            if (displayValue == null)
            {
                return "";
            }
            if (AttributeDataFormat == DicomNameFormat)
            {
                displayValue = ConstraintUtilities.FormatName(Value);
            }

            return displayValue.Replace("%", "*");
        }

        /// <summary>
        /// Only Value is compared, with trailing whitespace ignored, so "ABC " equals "ABC"; the
        /// format is not compared. GetHashCode trims the same way so equal values hash alike.
        /// </summary>
        public override bool Equals(object obj)
        {
            FavouriteItemValue itemValue = obj as FavouriteItemValue;

            if (itemValue == null)
            {
                return false;
            }
            string value1 = (!ReferenceEquals(Value, null)) ? Value.TrimEnd() : null;
            string value2 = (!ReferenceEquals(itemValue.Value, null)) ? itemValue.Value.TrimEnd() : null;

            return string.Equals(value1, value2);
        }

        public override int GetHashCode()
        {
            return (ReferenceEquals(Value, null)) ? 0 : Value.TrimEnd().GetHashCode();
        }

        #region IXmlSerializable Members

        public XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Expects the wrapper element to be current. An empty wrapper is skipped and the method
        /// returns early, so Value stays null.
        /// </summary>
        public void ReadXml(XmlReader reader)
        {
            // Stays "" if no attrValue child is read, so Value ends up "" rather than null.
            string attrValue = "";
            if (reader.IsEmptyElement)
            {
                reader.Read();
                return;
            }
            reader.Read();
            while (reader.IsStartElement())
            {
                // The empty flag and name are captured before Read moves off the start tag. An
                // empty child such as an empty attrValue element is then skipped without a
                // ReadEndElement call.
                bool isEmptyElement = reader.IsEmptyElement;
                string elementName = reader.Name;
                reader.Read();
                if (!isEmptyElement)
                {
                    string elementValue = reader.ReadString();
                    if (elementName == AttributeValueElement)
                    {
                        attrValue = elementValue;
                    }
                    else if (elementName == AttributeDataFormatElement)
                    {
                        AttributeDataFormat = elementValue;
                    }
                    else if ((AttributeDataFormat == null) && (elementName == AttributeNameElement))
                    {
                        switch (elementValue)
                        {
                            case "name_of_physicians_reading_study":
                            case "operator_name":
                            case "performing_physician_name":
                            case "referring_physician_name":
                            case "requesting_physician":
                                AttributeDataFormat = DicomNameFormat;
                                break;
                        }
                    }
                    reader.ReadEndElement();
                }
            }
            reader.ReadEndElement();
            // Normalised only after every child is read, because the result depends on the format,
            // which may follow the value.
            Value = NormalizeValue(attrValue);
        }

        /// <summary>
        /// Writes no attributeName element, so on reading back the format comes only from
        /// AttributeDataFormat; null or empty fields are left out.
        /// </summary>
        public void WriteXml(XmlWriter writer)
        {
            if (!String.IsNullOrEmpty(Value))
            {
                writer.WriteElementString(AttributeValueElement, Value);
            }
            if (!String.IsNullOrEmpty(AttributeDataFormat))
            {
                writer.WriteElementString(AttributeDataFormatElement, AttributeDataFormat);
            }
        }

        #endregion
    }
}
