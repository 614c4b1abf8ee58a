namespace ZenlaDex.Framework
{
	/// <summary>
	/// Holds a password.
	/// </summary>
	public interface IPasswordManager
	{
		/// <summary>
		/// Holds the password as plain string data.
		/// </summary>
		string Password
		{ get; set; }
	}
}
