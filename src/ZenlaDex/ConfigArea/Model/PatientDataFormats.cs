/*
 * Holds one patient-data display format, stored as a string drawn from four named constants, and
 * converts it to and from XML. The format can be read or written either as the DisplayFormat
 * string or through four boolean flags, and at most one flag is true at a time. The DisplayFormat
 * setter works by calling the matching flag setter, so both views always agree. Only DisplayFormat
 * is written to XML, because every flag is marked XmlIgnore. CreateFromXml returns null for one
 * exact empty-preferences document and otherwise deserializes with DTD processing prohibited.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using log4net;

namespace ZenlaDex.ConfigArea.Model
{
    [XmlRoot()]
    public class PatientDataFormats
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PatientDataFormats));

        public const string PLAIN_TEXT = "PlainText";
        public const string SINGLE_BYTE = "SingleByte";
        public const string PHONETIC = "Phonetic";
        public const string IDEOGRAPHIC = "Ideographic";
        public const string DEFAULT = SINGLE_BYTE;

        private string displayFormat;

        public PatientDataFormats()
        {
            // Goes through the property setter, so the backing field is filled by the SingleByte
            // flag setter and the field is never left null after construction.
            DisplayFormat = DEFAULT;
        }

        public string DisplayFormat
        {
            get { return displayFormat; }
            set
            {
                if (value == PLAIN_TEXT)
                {
                    PlainText = true;
                }
                else if (value == SINGLE_BYTE)
                {
                    SingleByte = true;
                }
                else if (value == PHONETIC)
                {
                    Phonetic = true;
                }
                else if (value == IDEOGRAPHIC)
                {
                    Ideographic = true;
                }
                else
                {
                    log.Error("[PatientDataFormats]DisplayFormat - An invalid display format string has been passed. Setting default value.");
                    // This recursive call takes the SINGLE_BYTE branch, so it ends after one more
                    // step. A null value also lands here, because null equals none of the
                    // constants.
                    DisplayFormat = DEFAULT;
                }
            }
        }

        /// <summary>
        /// Left out of XML so the format is persisted once, as the DisplayFormat string, and the
        /// flags are rebuilt from it on load.
        /// </summary>
        [XmlIgnore()]
        public bool PlainText
        {
            get { return displayFormat == PLAIN_TEXT; }
            // Assigning false does nothing. A flag is cleared only by setting another flag or
            // DisplayFormat, which keeps exactly one of the four getters true.
            set { if (value) displayFormat = PLAIN_TEXT; }
        }

        [XmlIgnore()]
        public bool SingleByte
        {
            get { return displayFormat == SINGLE_BYTE; }
            set { if (value) displayFormat = SINGLE_BYTE; }
        }

        [XmlIgnore()]
        public bool Phonetic
        {
            get { return displayFormat == PHONETIC; }
            set { if (value) displayFormat = PHONETIC; }
        }

        [XmlIgnore()]
        public bool Ideographic
        {
            get { return displayFormat == IDEOGRAPHIC; }
            set { if (value) displayFormat = IDEOGRAPHIC; }
        }

        public string ToXml()
        {
            XmlSerializer serializer = new XmlSerializer(this.GetType());

            StringWriter sw = new StringWriter();
            XmlTextWriter xtw = new XmlTextWriter(sw);
            xtw.WriteRaw("");
            serializer.Serialize(xtw, this);

            // The serialized document is whatever text has built up in the StringWriter behind the
            // XmlTextWriter.
            return sw.ToString();
        }

        public static PatientDataFormats CreateFromXml(string xml)
        {
            // fast escape
            if (string.Compare(xml, "<preferences xmlns=\"\"><groups Revision=\"1\"></groups></preferences>", true) == 0)
            {
                return null;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(PatientDataFormats));

            StringReader reader = new StringReader(xml);

            XmlReaderSettings settings = new XmlReaderSettings();
            // With DTDs prohibited and no resolver, a document containing a DOCTYPE fails to read,
            // and no external resources are fetched.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;

            using (XmlReader xmlReader = XmlReader.Create(reader, settings))
            {
                // XmlSerializer assigns DisplayFormat through its public setter, so an unknown
                // stored format is logged and becomes SingleByte. A root element other than
                // PatientDataFormats makes Deserialize throw instead of returning null.
                return serializer.Deserialize(xmlReader) as PatientDataFormats;
            }
        }


    }

    
}
