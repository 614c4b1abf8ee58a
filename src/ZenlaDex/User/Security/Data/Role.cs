using System.Xml.Serialization;

namespace ZenlaDex.User.Security.Data
{
	/// <summary>
	/// A role the user is a member of, as returned in LoginResult.Roles.
	/// </summary>
	public class Role
	{
		/// <summary>
		/// Distinguished name of the role; sent back when the role is selected.
		/// </summary>
		[XmlAttribute]
		public string Id { get; set; }

		[XmlAttribute]
		public string Name { get; set; }

		/// <summary>
		/// True for the user's default role, which the role selection preselects.
		/// </summary>
		[XmlAttribute]
		public bool DefaultRole { get; set; }
	} // Role
}
