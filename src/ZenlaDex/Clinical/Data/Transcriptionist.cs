/*
 * XML type that pairs an integer key with a name; Key is always written and defaults to 0 when
 * absent.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{	
	[XmlTypeAttribute(Namespace="http://www.quatenex.com/hc")]
	public class Transcriptionist
	{
        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int Key;

        [System.Xml.Serialization.XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name;
	}
}
