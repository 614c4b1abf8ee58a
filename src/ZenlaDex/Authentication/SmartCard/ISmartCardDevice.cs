using ZenlaDex.User.Security.Data;


namespace ZenlaDex.Authentication.SmartCard
{
	/// <summary>
	/// Calls report expected outcomes through SmartCardDeviceCode and throw for other errors.
	/// </summary>
	public interface ISmartCardDevice
	{
		SmartCardDeviceCode Login(string smartCardPIN);
		SmartCardDeviceCode Logout();
		SmartCardDeviceCode GetToken(ref ImpaxToken token);

		/// <summary> Determines if a smartcard is present in this client. </summary>
		bool CardPresent
		{
			get;
		}

		/// <summary> Returns the user's ID (CN) from their digital certificate </summary>
		string UserId
		{
			get;
		}
	}	// End public interface ISmartCardDevice


	/// <summary>
	/// 0 means success. Callers compare against named values.
	/// </summary>
	public enum SmartCardDeviceCode : uint
	{
		SUCCESS = 0,
		FAILURE = 1,
		NO_CARD_IN_SLOT = 2,
		WRONG_PIN = 3,
	}	// End enum SmartCardDeviceCode
}
