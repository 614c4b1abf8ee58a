namespace ZenlaDex.User.Security.Data
{
	/// <summary>
	/// The roles (distinguished names) and affiliations a logged-in user may choose from when
	/// switching roles. Either array is null when the server has none to offer.
	/// </summary>
	public class UserSessionMembership
	{
		public string[] Roles { get; set; }

		public string[] Affiliations { get; set; }
	} // UserSessionMembership
}
