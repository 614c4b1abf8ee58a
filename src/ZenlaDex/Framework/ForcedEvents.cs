using System;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Delegate that is used for the ForcedLogout event of the Login class
	/// </summary>
	public delegate void ForcedLogoutEvent();

	/// <summary>
	/// Delegate that is used for the ForcedLockout event of the Login class
	/// </summary>
	public delegate void ForcedLockoutEvent(LockOutType typeIn, int timeOut);
}
