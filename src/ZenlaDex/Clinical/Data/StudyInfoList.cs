/*
 * Root element named Studies that holds StudyInfo entries as repeated unqualified Study children,
 * with no extra wrapper element.
 */
using System.Xml.Serialization;

namespace ZenlaDex.Clinical.Data
{
    [XmlRootAttribute(ElementName="Studies", Namespace="http://www.quatenex.com/hc", IsNullable=false)]
    [XmlTypeAttribute(TypeName="StudyInfoList", Namespace="http://www.quatenex.com/hc")]
	public class StudyInfoList
	{
        [XmlElement("Study", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public StudyInfo[] Study;
	}
}
