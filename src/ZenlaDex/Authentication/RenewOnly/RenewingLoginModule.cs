/*
 * Login module that rejects login, password-change and logout requests by throwing
 * NotImplementedException, each message prefixed with the module's Name; beyond that it only
 * supplies a Name and Description.
 */
using System;
using ZenlaDex.Framework;

namespace ZenlaDex.Authentication.RenewOnly {
    public class RenewingLoginModule : LoginModuleBase {
        public override bool Login(LoginSession loginSession)
        {
         	// Throws rather than returning false, so callers get an exception instead of an
         	// ordinary refusal.
         	throw new NotImplementedException(Name + " doesn't support Login requests");
        }

        public override bool ChangePassword(LoginSession loginSession)
        {
            throw new NotImplementedException(Name + " doesn't support ChangePassword requests");
        }

        public override void Logout(LoginSession loginSession)
        {
            throw new NotImplementedException(Name + " doesn't support Logout requests");
        }

        public override string Name {
            // This string is also the prefix of each exception message above.
            get { return "ZenlaDex.Authentication.RenewOnly.RenewingLoginModule"; }
        }

        public override string Description {
            get { return "Login Module that only knows how to renew tickets."; }
        }
    }
}
