/*
 * Declares a login module: login, password change, renewal and logout of a LoginSession, plus a
 * forced lockout call. It also has events for forced logout, forced lockout and unlocking it.
 */
using System.Windows.Forms;
using ZenlaDex.User.Security.Web.Services.Proxy;

namespace ZenlaDex.Framework
{
	/// <summary>
	/// Login module interface.
	/// </summary>
	public interface ILogin
	{
		event ForcedLogoutEvent ApplicationForcedLogout;

		event ForcedLockoutEvent ApplicationForcedLockout;

		event UnlockForcedLockoutEvent ApplicationUnlockForcedLockout;

		bool Login(LoginSession loginSession);

		bool ChangePassword(LoginSession loginSession);

		void Logout(LoginSession loginSession);

		bool Renew(LoginSession loginSession);

		LoginModuleSettings Settings
		{ get; }

		string Name
		{ get; }

		IWin32Window LockoutParentForm
		{ set; }

		void Lockout(LockOutType typeIn, int timeOut);
	}
}
