using System;

namespace Quatenex.Healthcare.Impax.Integrations.Embedded
{
    /// <summary>
    /// Handler for when the ActiveX control requests login credentials
    /// </summary>
    /// <param name="userID">The user ID</param>
    /// <param name="password">The password</param>
    /// <param name="domain">The domain</param>
    /// <param name="promptUser">If true, the host is assumed to want to prompt the user for additional information</param>
    /// <param name="cancel">If the host should cancel the display call</param>
    public delegate void CredentialsRequestedHandler(ref string userID, ref string password, ref string domain, ref Boolean promptUser, ref Boolean cancel);
}
