using System.Xml.Serialization;

namespace ZenlaDex.User.Security.Data
{
	/// <summary>
	/// A named enterprise service and the URL it answers on, as configured on the login server.
	/// </summary>
	public class Service
	{
		[XmlAttribute]
		public string Name { get; set; }

		[XmlAttribute]
		public string Url { get; set; }
	} // Service
}
