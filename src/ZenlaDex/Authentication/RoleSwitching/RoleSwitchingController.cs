/*
 * Drives the role and affiliation step of login: it fetches the user's roles and affiliations from
 * the session proxy and picks them automatically when there is no real choice. Otherwise it shows
 * the view modally and waits for its selection event. It then performs the domain login and checks
 * both the authentication status and the license result. A dialog choice reaches the session
 * through the view's RoleAndAffiliationSelected event, whose handler sets wasSelectionMade, and
 * LoginUser reads that flag once the modal Show returns. Initialize must run before LoginUser so
 * that handler is attached; ShutDown detaches it and shuts the view down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenlaDex.Framework;

namespace ZenlaDex.Authentication.RoleSwitching
{
    /// <summary>
    /// Controls view for role switching.
    /// </summary>
    public class RoleSwitchingController : BaseController
    {
        readonly LoginSession loginSession;
        readonly List<string> availableAffiliations = new List<string>();
        /// <summary>
        /// Maps the short role name produced by RoleUtilities.GetRoleSubString, which is what the
        /// view lists and sends back, to the full role string that ends up in LoginSession.RoleDN.
        /// </summary>
        readonly Dictionary<string, string> availableRoles = new Dictionary<string, string>();
        readonly IRoleSwitchingView roleSwitchingView;
        /// <summary>
        /// Set by the automatic path in LoginUser or by the view's selection handler; LoginUser
        /// resets it on entry, so false after the dialog closes means no selection was made.
        /// </summary>
        bool wasSelectionMade;
        static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.Authentication.RoleSwitchingController");

        /// <summary>
        /// Create a new instance of the RoleSwitchingController class.
        /// </summary>
        /// <param name="loginSession">Current login session.</param>
        /// <param name="roleSwitchingView">IRoleSwitchingView implementation.</param>
        public RoleSwitchingController(LoginSession loginSession, IRoleSwitchingView roleSwitchingView)
        {
            if (loginSession == null)
            {
                throw new ArgumentNullException("loginSession");
            }

            if (roleSwitchingView == null)
            {
                throw new ArgumentNullException("roleSwitchingView");
            }

            this.loginSession = loginSession;
            this.roleSwitchingView = roleSwitchingView;
        }

        /// <inheritdoc cref="BaseController.ShutDown" />
        ~RoleSwitchingController()
        {
            ShutDown();
        }

        /// <inheritdoc cref="BaseController.Initialize" />
        /// <remarks>Must call this method prior to use.</remarks>
        public override bool Initialize()
        {
            log.Debug("Initialize: Setting up role switching controller.");

            roleSwitchingView.Initialize();
            roleSwitchingView.RoleAndAffiliationSelected += RoleAndAffiliationSelected;
            return true;
        }

        /// <inheritdoc cref="BaseController.ShutDown" />
        /// <remarks>Must call this method to remove event handlers from subscribing objects and finish
        /// updates.</remarks>
        public override void ShutDown()
        {
            if (roleSwitchingView != null)
            {
                roleSwitchingView.RoleAndAffiliationSelected -= RoleAndAffiliationSelected;
                roleSwitchingView.ShutDown();
            }
        }
        
        /// <summary>
        /// Login the user with a corresponding role and affiliation.
        /// This method is blocking even if its called from within another thread.
        /// </summary>
        /// <returns>The current login status.</returns>
        public bool LoginUser()
        {
            wasSelectionMade = false;
            
            // Defensively clear role / affiliation
            loginSession.Role = "";
            loginSession.RoleDN = "";
            loginSession.Affiliation = "";

            // Fails when the proxy returns no membership or the user has no roles, leaving the
            // session's role and affiliation fields empty.
            if (!RetrieveRolesAndAffiliations())
            {
                return false;
            }

            // if the user has only one role and 0/1 affiliation values - no role switching dialog is displayed;
            // the user gets logged in automatically - else, roles and affiliations dialog is shown
            if (availableRoles.Count == 1 && availableAffiliations.Count <= 1)
            {
                // Example: roles {A} with affiliations {} or {X} take this branch with no dialog,
                // while two roles, or one role with two affiliations, show the dialog.
                KeyValuePair<string, string> role = availableRoles.First();

                log.Debug("LoginUser: User has one role " + role + " and " + (availableAffiliations.Count) + " affiliation(s).");
                
                loginSession.Role = role.Key;
                loginSession.RoleDN = role.Value;

                // With zero affiliations, Affiliation keeps the empty string set above.
                if (availableAffiliations.Count == 1)
                {
                    loginSession.Affiliation = availableAffiliations.First();
                }

                wasSelectionMade = true;
            }
            else
            {
                // Only the short role names are shown; the full role value is recovered from
                // availableRoles in the selection handler.
                roleSwitchingView.PopulateRoles(availableRoles.Keys);
                roleSwitchingView.PopulateAffiliations(availableAffiliations);
                
                log.Debug("LoginUser: User has multiple roles or affiliations - showing role switching dialog.");
                // Blocks until the view closes. Continue raises the selection event, whose handler
                // closes the view, while cancel or the timeout close it without a selection.
                roleSwitchingView.Show();
            }

            // Reached after cancel or timeout, or when no handler is attached because Initialize
            // was not called.
            if (!wasSelectionMade)
            {
                return false;
            }

            log.Debug("LoginUser: Role [" + loginSession.Role + "] " +
                     (String.IsNullOrEmpty(loginSession.Affiliation) ? "" : "and affiliation [" + loginSession.Affiliation + "] ") +
                     "has been successfully selected - attempting login.");

            ClientPerformanceLogger.LoginStep(new Pacs.Instrumentation.Timestamp(), "LoginToDomainWithLicenseAndRole");
            loginSession.LoginToDomainWithLicenseAndRole();
            ClientPerformanceLogger.LoginEnd(new Pacs.Instrumentation.Timestamp());

            // Both the authentication status and the license checkout must succeed; either failure
            // returns false with the session's role fields still set.
            if (loginSession.LoginResult.Status != ZenlaDex.User.Security.Data.AuthenticationStatus.Success)
            {
                log.Error("LoginUser: Login was not successful, status is " +
                    (loginSession.LoginResult.Status) + ".");
                return false;
            }

            if (loginSession.LicenseCheckoutStatus != LoginConstraints.LicenseCheckoutStatusType.LicenseObtained)
            {
                log.Error("LoginUser: License was not obtained, status is " +
                    (loginSession.LicenseCheckoutStatus) + ".");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rebuilds both collections from the proxy for loginSession.Domain, so repeated LoginUser
        /// calls never carry over old entries.
        /// </summary>
        bool RetrieveRolesAndAffiliations()
        {
            availableRoles.Clear();
            availableAffiliations.Clear();

            log.Debug("RetrieveRolesAndAffiliations: Retrieving list of available roles and affiliations.");

            User.Security.Data.UserSessionMembership userSessionMembership =
                loginSession.Proxy.GetRolesAndAffiliations(loginSession.Domain);

            if (userSessionMembership == null)
            {
                log.Error("RetrieveRolesAndAffiliations: There was a problem getting user session membership. Please check login service log.");
                return false;
            }

            if (userSessionMembership.Roles != null)
            {
                foreach (string role in userSessionMembership.Roles)
                {
                    // Dictionary.Add throws ArgumentException if two full roles give the same
                    // short name.
                    availableRoles.Add(User.Data.RoleUtilities.GetRoleSubString(role), role);
                }
            }

            // A missing or empty Roles list is a failure, whereas a missing Affiliations list is
            // allowed and leaves that list empty.
            if (availableRoles.Count == 0)
            {
                log.Error("RetrieveRolesAndAffiliations: User does not have any available roles.");
                return false;
            }

            if (userSessionMembership.Affiliations != null)
            {
                availableAffiliations.AddRange(userSessionMembership.Affiliations);
            }

            return true;
        }
        
        /// <summary>
        /// Looks the role up first, so a name that is not a key throws KeyNotFoundException before
        /// any session field changes; the view offers only the keys passed to PopulateRoles.
        /// Closing the view ends its modal Show, so LoginUser continues.
        /// </summary>
        void RoleAndAffiliationSelected(object sender, SelectionEventArgs arguments)
        {
            loginSession.RoleDN = availableRoles[arguments.Role];
            loginSession.Role = arguments.Role;
            loginSession.Affiliation = arguments.Affiliation;

            wasSelectionMade = true;
            roleSwitchingView.Close();
        }
    }
}
