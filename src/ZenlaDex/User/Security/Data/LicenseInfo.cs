using System.Xml.Serialization;

namespace ZenlaDex.User.Security.Data
{
	/// <summary>
	/// The licence a workstation asks for when it logs in, renews or logs out. The server answers
	/// with the LicenseTicket in the LoginResult; nothing here grants a licence by itself.
	/// </summary>
	public class LicenseInfo
	{
		/// <summary>
		/// Name of the requested licence (the client's licence type); empty asks for the default.
		/// </summary>
		[XmlAttribute]
		public string LicenseName { get; set; }

		/// <summary>
		/// Licence workstation id of the requested licence pool entry; compared with
		/// LicenseTicket.LwsID after a request.
		/// </summary>
		[XmlAttribute]
		public string LwsID { get; set; }
	} // LicenseInfo
}
