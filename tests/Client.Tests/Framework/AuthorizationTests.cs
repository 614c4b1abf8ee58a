/*
 * These tests check that LoginSessionManager grants a function only when the authorization context
 * lists it and its bit is set in the login's capability mask, and grants nothing without a login.
 * They also check that RoleCache reads the directory again after a lookup that failed. Each test
 * changes shared static state (the context, the default session's LoginResult, its session data
 * caches, the RoleCache delegate) and puts it back in finally, so the next test starts from a
 * clean session.
 */
using ZenlaDex.Framework;
using ZenlaDex.Security.Client;
using ZenlaDex.User.Security.Data;
using Xunit;

namespace Client.Tests.Framework
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, which matters because every class in
    /// this collection changes the same static login session.
    /// </summary>
    [Collection("Login session")]
    public class AuthorizationTests
    {
        /// <summary>
        /// The assertions expect the mask's bits to follow this order: bit 0 is USERS, bit 1 is
        /// CHANGE_PASSWORD, bit 2 is PRINTERS.
        /// </summary>
        private const string Context =
            "<authorization><userfunctions>" +
            "<function name=\"ZENLADEX.PACS_CLIENT.CONFIG_AREA.USERS\"/>" +
            "<function name=\"ZENLADEX.PACS_CLIENT.CHANGE_PASSWORD\"/>" +
            "<function name=\"ZENLADEX.PACS_CLIENT.CONFIG_AREA.PRINTERS\"/>" +
            "</userfunctions></authorization>";

        [Fact]
        public void AUserHoldsExactlyTheFunctionsSetInTheCapabilityMask()
        {
            // Three bits, with bit 0 left false, so USERS is listed in the context but must still
            // be refused.
            var mask = new ClientCapability(3);
            mask[1] = true;
            mask[2] = true;
            LoginSessionManager.SetAuthorizationContext(Context);
            LoginSessionManager.GetDefaultSession().LoginResult = new LoginResult { Capability = mask.Encode() };
            try
            {
                Assert.False(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.USERS"));
                Assert.True(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CHANGE_PASSWORD"));
                Assert.True(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CONFIG_AREA.PRINTERS"));
                // A name missing from the context is refused even though the mask has bits set.
                Assert.False(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.NOT_IN_THE_CONTEXT"));
            }
            finally
            {
                // Clearing the login here keeps this test's rights from leaking into later tests
                // in the collection.
                LoginSessionManager.GetDefaultSession().LoginResult = null;
                LoginSessionManager.ClearAuthorizationContext();
            }
        }

        [Fact]
        public void NoLoginMeansNoRights()
        {
            LoginSessionManager.SetAuthorizationContext(Context);
            // The context allows the function, but with no LoginResult the answer must still be
            // false.
            LoginSessionManager.GetDefaultSession().LoginResult = null;
            try
            {
                Assert.False(LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.CHANGE_PASSWORD"));
            }
            finally
            {
                LoginSessionManager.ClearAuthorizationContext();
            }
        }

        [Fact]
        public void ARoleLookupAfterTheDirectoryFailedOnceReadsTheDirectoryAgain()
        {
            var sessionData = LoginSessionManager.GetDefaultSession().SessionData;
            // The real directory reader is kept so that finally can restore it.
            var directory = RoleCache.GetLdapRoleTree;
            // Both caches are removed first, so the lookup cannot be answered from an earlier
            // test's entries.
            sessionData.Remove("RoleGuidCache");
            sessionData.Remove("RoleDnCache");
            try
            {
                // The directory fails (null), so the first lookup gives null; the second lookup
                // must not reuse that failure.
                RoleCache.GetLdapRoleTree = () => null;
                Assert.Null(RoleCache.GetDnFromGuid("g1"));
                RoleCache.GetLdapRoleTree = () => "<roles><tree><role ID=\"g1\" DN=\"CN=Radiologist,OU=Roles\"/></tree></roles>";
                Assert.Equal("CN=Radiologist,OU=Roles", RoleCache.GetDnFromGuid("g1"));
            }
            finally
            {
                RoleCache.GetLdapRoleTree = directory;
                sessionData.Remove("RoleGuidCache");
                sessionData.Remove("RoleDnCache");
            }
        }
    }
}
