using System;

namespace Quatenex.Healthcare.Impax.Integrations.Embedded
{
    /// <summary>
    /// Handler for when the ActiveX control requests a password change
    /// </summary>
    /// <param name="userID">The user ID</param>
    /// <param name="oldPassword">The current password</param>
    /// <param name="newPassword">The new password</param>
    /// <param name="promptUser">If true, the host is assumed to want to prompt the user for additional information</param>
    public delegate void PasswordChangeRequestedHandler(ref String userID, ref String oldPassword, ref String newPassword, ref Boolean promptUser);
}
