/*
 * Carries a certificate's name, expiry date text and warning flag, each as an XML attribute.
 */
using System.Xml.Serialization;

namespace ZenlaDex.User.Security.Data
{
	public class CertificateData
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public string ExpiryDate { get; set; }
    
		[XmlAttribute]
		public bool WarningPeriod { get; set; }  
	} // CertificateData
}
