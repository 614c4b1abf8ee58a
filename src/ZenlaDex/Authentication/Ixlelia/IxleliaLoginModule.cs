using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Windows.Forms;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.User.Security.Data;
using ZenlaDex.Authentication.SmartCard;
using ZenlaDex.Authentication.CardWatcher;
using ZenlaDex.Authentication.TokenGeneratorFactory;
using ZenlaDex.Authentication.Common;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Authentication.Ixlelia
{
   /// <summary>
   /// Login module for smart-card sign-on. It tries the identity agent first, falls back to a PIN
   /// against the card, then does role selection. While logged in it watches the card and locks the
   /// client on removal, renewal failure or role change.
   /// </summary>
   public class IxleliaLoginModule : LoginModuleBase
   {
      #region Declarations
      private LockOutForm lockoutForm;
      private string userCertificate;
      private SmartCardWatcher cardWatcher;
      /// <summary>
      /// Set by the card-inserted handler and by reAuthenticate, and cleared only at the end of
      /// reAuthenticate. Renew spins on it, so a reauthentication that never reaches its end would
      /// hold Renew in that loop.
      /// </summary>
      private bool reAuthenticating = false;
      private Role selectedRole = null;
      protected int ixleliaCardPulledTimeoutSeconds;
      protected int ixleliaScreenLockFailsafePeriodSeconds = 0;
      private string loginDomain = "Ixlelia";

      private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Authentication.Ixlelia.IxleliaLoginModule");

      #endregion
      #region public properties
      /// <summary>
      /// Gets/Sets the user selected role
      /// </summary>
      public Role SelectedRole
      {
         get { return this.selectedRole; }
         set { this.selectedRole = value; }
      }

      /// <summary>
      /// Gets/sets the number of seconds to display the lockscreen if the smart card is pulled
      /// </summary>
      public int IxleliaCardPulledTimeoutSeconds
      {
         get { return this.ixleliaCardPulledTimeoutSeconds; }
         set { this.ixleliaCardPulledTimeoutSeconds = value; }
      }

      /// <summary>
      /// Gets/sets the number of seconds to display the lockscreen for any other lockscreens presented
      /// </summary>
      public int IxleliaScreenLockFailsafePeriodSeconds
      {
         get { return this.ixleliaScreenLockFailsafePeriodSeconds; }
         set { this.ixleliaScreenLockFailsafePeriodSeconds = value; }
      }

      #endregion

      #region ILoginModule Members

      public override string Name
      {
         get { return "IxleliaLoginModule"; }
      }

      public override string Description
      {
         get { return "Login Module for the Ixlelia integration project."; }
      }

      public override event ForcedLogoutEvent ApplicationForcedLogout;
      public override event ForcedLockoutEvent ApplicationForcedLockout;
      public override event UnlockForcedLockoutEvent ApplicationUnlockForcedLockout;

      /// <summary>
      /// Method to login.
      /// </summary>
      /// <param name="loginSession"></param>
      /// <returns></returns>
      public override bool Login(LoginSession loginSession)
      {
         ZenlaDex.User.Security.Data.ImpaxToken identityAgentToken = null;
         TokenGeneratorFactory.TokenResult retVal;
         bool success=false;
         bool setRole = false;
         bool successfulLogin = false;

         //Shared with ALCS for performance logging
         ClientPerformanceLogger.LoginBegin(new ZenlaDex.Pacs.Instrumentation.Timestamp());

         LoginSession thisSession = loginSession;

         if (thisSession == null)
         {
            // can't proceed without a session
            this.showGenericFailure();
            log.Error("Login: no ixlelia login session");
            return false;
         }

         SmartCardUtilities.Instance.ShowSplash();

         thisSession.Url = settings.LoginServiceUrl;
         thisSession.Domain = loginDomain;
         try
         {
            ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "CryptokiDevice.PKCS11Initialize");
           CryptokiDevice.PKCS11Initialize();

            retVal = this.getNHSToken(out identityAgentToken);

            // The loop exists only for the offline transition during role selection. That path
            // sets retVal to NoSmartCard and goes round again for a PIN login. Every other path
            // breaks out.
            while (true)
            {
               if (retVal == TokenGeneratorFactory.TokenResult.FAILED)
               {
                  //IA failed to login and doesn't know about smart card
                  log.Error("Login: Identity Agent failed to login user, quitting.");
               }
               else if (retVal == TokenGeneratorFactory.TokenResult.SUCCESS && identityAgentToken != null)
               {
                  //IA knew about a smart card and we are attempting to log in with the supplied token
                  log.Debug("Login: Successfully obtained IA token, attempting login.");

                  //set the credential with the IA token and login
                  LoginSessionManager.GetDefaultSession().SetCredentials(identityAgentToken.ToString(), "");
                  ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "LoginUsingCredentials");
                  LoginSessionManager.GetDefaultSession().LoginUsingCredentials();

                  // DemandOfflineTicket means the app server cannot validate the agent token
                  // online. The token is replaced by one signed on the card with a PIN, and
                  // setRole marks the later role selection as offline.
                  if (thisSession.LoginResult != null && AuthenticationStatus.DemandOfflineTicket == thisSession.LoginResult.Status)
                  {
                     setRole = true;
                     log.Debug("Login: App server is asking for an offline ticket.");
                     SmartCardUtilities.Instance.StopSplash();
                     // attemptLogin is true here, so a successful PIN read logs in again with the
                     // card-signed token. The result lands on the default session, which is the
                     // same object as thisSession only if the caller passed it in.
                     success = this.getSmartCardTokenWithPIN(out identityAgentToken, true);
                  }
                  else if (thisSession.LoginResult != null && thisSession.LoginResult.Status == AuthenticationStatus.Success)
                  {
                     // On an online success the token from the agent is passed through the card
                     // generator without a PIN and without logging in again. This only sets
                     // success; the login result is already in place.
                     success = this.getSmartCardToken(identityAgentToken, false);
                  }
               }
               else if (retVal == TokenGeneratorFactory.TokenResult.SELF_SIGNED)
               {
                  setRole = true;
                  log.Debug("Login: Attempting self signed login");
                  SmartCardUtilities.Instance.StopSplash();
                  success = this.getSmartCardTokenWithPIN(out identityAgentToken, true);
               }
               else
               {
                  log.Error("Login: Invalid response returned from getNHSToken.");
               }

               // getSmartCardTokenWithPIN returns true on cancel as well, but it clears
               // LoginResult in that case. This null check therefore sends a cancel to the failure
               // branch.
               if (  success &&
                     thisSession.LoginResult != null &&
                     thisSession.LoginResult.Status == AuthenticationStatus.Success)
               {
                  //This domainid string is used for auditing and is used as the unique user ID in Ixlelia
                  string userDomainId = identityAgentToken.SignedContent.UserId;

                  // The time from the AppServer is in minutes, so we multiply it by 60
                  ApplicationConfiguration.Current.MaxIdleTimeUserSeconds = (thisSession.LoginResult.MaxIdleTime * 60);

                  SmartCardUtilities.Instance.StopSplash();

                  // setRole is true for the PIN/offline paths and is passed to the form as its
                  // Offline flag.
                  IxleliaRoleSelectionStatus roleStatus = this.DoRoleSelection(setRole);

                  if (roleStatus == IxleliaRoleSelectionStatus.Success)
                  {
                     log.Debug("Login: Login and role Selection completed Succesfully.");

                     userCertificate = identityAgentToken.UserSigningCertificate.GetCertHashString();

                     successfulLogin = true;
                     // This runs before the user-ID check because cardWatcher.UserId below reads
                     // from the newly started watcher. If the watcher is not created, cardWatcher
                     // stays null and the comparison throws into the outer catch.
                     success = startSmartCardWatcher();

                     //Check user didn't switch cards
                     if (userDomainId != cardWatcher.UserId)
                     {
                        log.Error("Login: User switched smart cards. Logging out of application.");
                        lockoutForm = new LockOutForm(LockOutType.UserSwitched, 0);
                        lockoutForm.ShowDialog();

                        LockOutForm shownForm = lockoutForm;
                        lockoutForm = null;
                        shownForm.Dispose();

                        successfulLogin = false;
                        thisSession.Logout();
                     }

                     // success may be false here if the watcher failed to start. The session is
                     // then still logged in, but the generic failure is shown and Login returns
                     // false.
                     break;
                  }
                  else if (roleStatus == IxleliaRoleSelectionStatus.Failure)
                  {
                     // Applies only when the first attempt was online (setRole false) and the
                     // server switched to demanding an offline ticket during SelectRole. Retrying
                     // offline is then legitimate. A failure on the offline path is not retried,
                     // which avoids looping.
                     if (!setRole && thisSession.LoginResult.Status == AuthenticationStatus.DemandOfflineTicket)
                     {
                        log.Debug("Login: Transitioned to offline during role selection.  Attempting offline authentication");
                        //success transitioned to offline - Try offline authentication
                        retVal = TokenGeneratorFactory.TokenResult.SELF_SIGNED;
                     }
                     else
                     {
                        //Failure
                        lockoutForm = new LockOutForm(LockOutType.RoleInvalid, 0);
                        lockoutForm.ShowDialog();

                        log.Error("Login: Role selection failed, quitting.");

                        LockOutForm shownForm = lockoutForm;
                        lockoutForm = null;
                        shownForm.Dispose();

                        thisSession.Logout();
                        break;
                     }
                  }
                  else if (roleStatus == IxleliaRoleSelectionStatus.Cancelled)
                  {
                     log.Debug("Login: The role selection dialog was cancelled. Logging out of the system.");
                     thisSession.Logout();
                     break;
                  }

               }
               else //Credentials not right logging off
               {
                  // If LoginResult is null (the PIN dialog was cancelled), success keeps its
                  // earlier value. A cancel reports true from the PIN helper, so the generic
                  // failure is skipped, but successfulLogin is still false.
                  if (thisSession.LoginResult != null && thisSession.LoginResult.Status != AuthenticationStatus.Success)
                  {
                     success = false;
                     log.Error("Login: App server authentication failed, quitting.");
                  }
                  break; //never retry
               }
            }
         }
         catch (Exception e)
         {
            string msg = "Login: could not login: " + e.Message;
            log.Error(msg);
         }
         finally
         {
           SmartCardUtilities.Instance.StopSplash();
         }

         // Exceptions in the try leave success false, so every thrown fault ends up on the generic
         // failure screen.
         if (!success)
         {
            this.showGenericFailure();
            log.Error("Login: Fault trying to authenticate, quitting."); 
         }

         ClientPerformanceLogger.LoginEnd(new ZenlaDex.Pacs.Instrumentation.Timestamp());

         // Both flags are needed. success covers token and watcher steps, successfulLogin covers
         // role selection and the card-match check.
         if (success)
         {
            return successfulLogin;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Method to logout.
      /// </summary>
      /// <param name="loginSession"></param>
      public override void Logout(LoginSession loginSession)
      {
         // The watcher is stopped before PKCS#11 is finalized, so no card event fires against a
         // finalized library.
         this.stopSmartCardWatcher();
         CryptokiDevice.PKCS11Finalize();
         log.Debug("Logout: ixlelia login module logging out.");
      }

      /// <summary>
      /// Renew Ticket. no need to retry network error. LoginSession will do it.
      /// </summary>
      /// <param name="loginSession"></param>
      /// <returns></returns>
      public override bool Renew(LoginSession loginSession)
      {
         string currentCapability = loginSession.LoginResult.Capability;
         // The role and capability are captured before renewal so they can be compared with the
         // renewed ticket. Groups is assumed to have at least one entry.
         string currentRoleId = loginSession.LoginResult.Groups[0];

         //if we are currently reauthenticating don't try to renew the users credentials as
         //this will cause a forced logout, just wait until we have finished reauthenticating
         //and let next renewal continue in the normal way
         while (reAuthenticating)
         {
            System.Threading.Thread.Sleep(500);
         }

         bool success = base.Renew(loginSession);

         if (!success)
         {
            log.Debug("IxleliaLoginModule.Renew: Ticket renewal failed.");

            //if the renewal fails lock out the client
            this.stopSmartCardWatcher();

            //renewal failure may have just been a fault, may not want to call a forced logout here
            success = true;

            lockoutClient(LockOutType.Failure);
         }
         else
         {
            if (currentRoleId != loginSession.LoginResult.Groups[0])
            {
               log.Error("IxleliaLoginModule.Renew: Ticket renewal showed user role changed.");

               //if the role has changed for the user, lock the system off and force a reauthentication.
               this.stopSmartCardWatcher();

               lockoutClient(LockOutType.RoleInvalid);
            }
            else
            {
               // Capability is compared only when the role ID is unchanged. A role change already
               // locks the client.
               if (currentCapability != loginSession.LoginResult.Capability)
               {
                  log.Error("IxleliaLoginModule.Renew: Ticket renewal showed user capabilities changed.");

                  //if the role capabilities have changed for the user, lock the system off and force a reauthentication.
                  this.stopSmartCardWatcher();

                  lockoutClient(LockOutType.PermissionsChanged);
               }
            }
         }
         return success;
      }

      /// <summary>
      /// Process a lockout received from the client. Display's the lockout form to the end user
      /// informing him of the reason for lockout.
      /// </summary>
      /// <param name="typeIn">The specific lockout type</param>
      /// <param name="timeOut">Timeout before lockout is applied</param>
      public override void Lockout(LockOutType typeIn, int timeOut)
      {
         lockoutForm = new LockOutForm(typeIn, timeOut);
         DialogResult result = lockoutForm.ShowDialog(this.lockoutParentForm);
         // Abort and Cancel both mean logout. Any other result, for example the OK from CloseOK
         // after reauthentication, resumes the session.
         if (result == DialogResult.Abort || result == DialogResult.Cancel)
         {
            log.Debug("Lockout: Lock form closed and logout comencing.");

            if (this.ApplicationForcedLogout != null)
            {
               // The watcher is stopped only when a logout listener exists. With no listener the
               // watcher stays running.
               this.stopSmartCardWatcher();
               this.ApplicationForcedLogout();
            }
            else
            {
               log.Error("Lockout: no one listenting to log out event!");
            }
         }
         else
         {
            log.Debug("Lockout: Lock form closed and continuing the session.");

            if (this.ApplicationUnlockForcedLockout != null)
            {
               this.ApplicationUnlockForcedLockout();
            }
            else
            {
               log.Error("Lockout: no one listenting to unlock event!");
            }
         }

         // Cleared after the dialog closes. The card handlers test this field to tell whether a
         // lock screen is up.
         LockOutForm shownForm = lockoutForm;
         lockoutForm = null;
         if (shownForm != null)
         {
            shownForm.Dispose();
         }
      }

      /// <summary>
      /// No support for change of user password (when trigged from Logged in application).
      /// </summary>
      /// <param name="loginSession"></param>
      /// <returns></returns>
      public override bool ChangePassword(LoginSession loginSession)
      {
         log.Warn("ChangePassword:  Password change is not supported by Ixlelia Authentication");
         return false;
      }
      
      #endregion
      #region Private Methods


      /// <summary>
      /// Function to return the NHS token from Identity Agent.
      /// </summary>
      /// <param name="IAToken">On success the NHS token is Stored in this param</param>
      /// <returns>TokenResult class that shows possible return values. The token is stored in the IAToken variable if the 
      /// operation was successful</returns>
      private TokenGeneratorFactory.TokenResult getNHSToken(out ZenlaDex.User.Security.Data.ImpaxToken IAToken)
      {
         IAToken = null;
         TokenGeneratorFactory.TokenResult retVal;
         try
         {
            //This operation is time consuming and will block the thread
            TokenGeneratorFactory.IAuthenticate smartCardTokenGenerator =
                   ZenlaDex.Authentication.TokenGeneratorFactory.TokenGenerator.Create(AuthenticateTypeEnum.NHS);

            ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "GetToken");

            // Returns Success with a token, NoSmartCard if the agent has no card, or Failure. Any
            // exception is mapped to Failure.
            retVal = smartCardTokenGenerator.GetToken(ref IAToken, "");
         }
         catch (Exception ex)
         {
            retVal = TokenGeneratorFactory.TokenResult.FAILED;
            log.Error("getNHSToken: Failed to collect credentials from smart card: " + ex.Message);
         }

         return retVal;
      }

      /// <summary>
      /// This function gets us a token from the IMPAX smart card by obtaining the PIN code from the
      /// login form.
      /// </summary>
      /// <param name="identityAgentToken">On success the token is Stored in this param</param>
      /// <returns>true/false depending on success of operation, true if the user cancelled</returns>
      private bool getSmartCardTokenWithPIN(out ImpaxToken identityAgentToken, bool attemptLogin)
      {
         identityAgentToken = null;
         string PIN = this.getUserPIN(LR.GetString("LR_ENTER_YOUR_SMART_CARD_PIN"));
         TokenGeneratorFactory.IAuthenticate smartCardTokenGenerator =
               TokenGeneratorFactory.TokenGenerator.Create(TokenGeneratorFactory.AuthenticateTypeEnum.SMART_CARD);
         TokenGeneratorFactory.TokenResult result = TokenGeneratorFactory.TokenResult.FAILED;

         bool retry = false;

         // retry actually means "done". The loop ends on Success or Failure, or when the user
         // cancels a PIN prompt (PIN becomes null). BadPIN and NoCardInReader prompt again. Any
         // other result repeats GetToken with the same PIN.
         while (!retry && PIN != null)
         {
            try
            {
               log.Debug("getSmartCardTokenAndLogin: creating ImpaxToken - ClientTimeOffset = " + LoginSessionManager.GetDefaultSession().ClientTimeOffset);
               identityAgentToken = new ZenlaDex.User.Security.Data.ImpaxToken();
               // The token creation time is shifted into server time using the session's clock
               // offset, so the server does not see a skewed timestamp.
               DateTime creationTime = DateTime.UtcNow.Subtract(LoginSessionManager.GetDefaultSession().ClientTimeOffset);
               identityAgentToken.SetCreationTime(creationTime);

               ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "GetToken");

               // this operation is time consuming and will block this thread.
               result = smartCardTokenGenerator.GetToken(ref identityAgentToken, PIN);

               //the generator is smart enough to know which of these are fatal, we don't need to know
               //about it.
               switch (result)
               {
                  case TokenGeneratorFactory.TokenResult.SUCCESS:
                  case TokenGeneratorFactory.TokenResult.FAILED: 
                     retry = true;
                     break;
                  case TokenGeneratorFactory.TokenResult.INVALID_PIN:
                     PIN = this.getUserPIN(LR.GetString("LR_INVALID_SMART_CARD_PIN"));
                     break;
                  case TokenGeneratorFactory.TokenResult.NO_CARD:
                     PIN = this.getUserPIN(LR.GetString("LR_NO_SMART_CARD"));
                     break;
               }
            }
            catch (Exception ex)
            {
               log.Error("getSmartCardTokenAndLogin: Failed to collect credentials from smart card: " + ex.Message);
               retry = true;
            }
         }

         if (PIN == null)
         {
            log.Debug("getSmartCardTokenAndLogin: User Cancelled login attempt.");
            if (attemptLogin && LoginSessionManager.GetDefaultSession().LoginResult != null)
            {
               // Clearing the result makes Login's success check fail, so a cancel never passes as
               // a login.
               LoginSessionManager.GetDefaultSession().LoginResult = null;
            }
            return true;
         }
         else if (result == TokenGeneratorFactory.TokenResult.FAILED || identityAgentToken == null)
         {
            log.Error("getSmartCardTokenAndLogin: Could not obtain token from smart card, quitting.");
         }
         else
         {
            if (attemptLogin)
            {
               log.Debug("getSmartCardTokenAndLogin: Obtained smart card details, logging in.");

               //We've got a token, time to log back in
               LoginSessionManager.GetDefaultSession().SetCredentials(identityAgentToken.ToString(), "");
               ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "LoginUsingCredentials");
               LoginSessionManager.GetDefaultSession().LoginUsingCredentials();
            }            
            return true;
         }

         return false;
      }

      /// <summary>
      /// This function gets us a token from the IMPAX smart card without the PIN code to be used with identity agent.
      /// </summary>
      /// <param name="IAToken">On success the token is Stored in this param</param>
      /// <param name="attemptLogin">pass in a boolean to state if this method should attempt to login with newly generated token</param>
      /// <returns>true/false depending on success of operation</returns>
      private bool getSmartCardToken(ImpaxToken IAToken, bool attemptLogin)
      {
         TokenGeneratorFactory.TokenResult retVal;

         try
         {
            TokenGeneratorFactory.IAuthenticate smartCardTokenGenerator =
                    ZenlaDex.Authentication.TokenGeneratorFactory.TokenGenerator.Create(AuthenticateTypeEnum.SMART_CARD);

            ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "GetToken");

            // The agent's token is passed by ref, but the updated value is not returned to the
            // caller. The caller keeps its own reference.
            retVal = smartCardTokenGenerator.GetToken(ref IAToken, "");
         }
         catch (Exception ex)
         {
            retVal = TokenGeneratorFactory.TokenResult.FAILED;
            log.Error("getSmartCardTokenAndLogin: Failed to collect credentials from smart card: " + ex.Message);
         }

         if (retVal == TokenGeneratorFactory.TokenResult.FAILED || IAToken == null)
         {
            log.Error("getSmartCardTokenAndLogin: Could not obtain token from smart card, quitting.");
         }
         else
         {
            if (attemptLogin)
            {
               log.Debug("getSmartCardTokenAndLogin: Obtained smart card details, logging in.");

               //We've got a token, time to log back in
               LoginSessionManager.GetDefaultSession().SetCredentials(IAToken.ToString(), "");
               ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "LoginUsingCredentials");
               LoginSessionManager.GetDefaultSession().LoginUsingCredentials();
            }
            return true;
         }

         return false;
      }

      /// <summary>
      /// Show the PIN entry dialog and obtain the PIN code from the user
      /// </summary>
      /// <param name="messageString"></param>
      /// <returns></returns>
      private string getUserPIN(string messageString)
      {
         SmartCardPinForm pinForm = new SmartCardPinForm(true);
         
         ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "getUserPIN_pinForm.ShowDialog");
         pinForm.MessageString = messageString;
         pinForm.ShowDialog();
         // Only Abort counts as cancel. Any other result, including closing the form another way,
         // returns UserPIN.
         if (pinForm.DialogResult == DialogResult.Abort)
         {
            log.Debug("getUserPIN: User Cannceled IMPAX smart card authentication");
            pinForm.Dispose();
            return null;
         }
         string userPIN = pinForm.UserPIN;
         pinForm.Dispose();
         return userPIN;
      }

      /// <summary>
      /// Function to pop the user selection form and delegate login to identity agent if any exists
      /// </summary>
      /// <param name="offline"></param>
      /// <returns></returns>
      private IxleliaRoleSelectionStatus DoRoleSelection(bool offline)
      {
         log.Debug("DoRoleSelection: Launching the role selection form.");

         // With exactly one role no form is shown. That role still goes through setSelectRole,
         // because the server must validate the ticket for it.
         if (LoginSessionManager.GetDefaultSession().LoginResult.Roles.GetLength(0) == 1)
         {
            log.Debug("DoRoleSelection: User only has one valid role. Using: " +
               LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Id.ToString() +
               " and not showing role selection form.");

            //just set the role to the only role on the login result.
            this.selectedRole = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0];
         }
         else
         {
            IxleliaRoleSelectionForm roleSelectionForm = new IxleliaRoleSelectionForm();
            //Set up the user name and roles in the role selection form.

            roleSelectionForm.UserName = LoginSessionManager.GetDefaultSession().UserName;
            roleSelectionForm.RoleList = LoginSessionManager.GetDefaultSession().LoginResult.Roles;
            roleSelectionForm.Offline = offline;
            roleSelectionForm.Initialize();

            ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "DoRoleSelection_roleSelectionForm.ShowDialog");

            DialogResult result = roleSelectionForm.ShowDialog();
            // The selection is read before Dispose, while the form is still valid. A null
            // selection with a non-Cancel result gives Failure, not Cancelled.
            this.selectedRole = roleSelectionForm.SelectedRole;

            roleSelectionForm.Dispose();
            roleSelectionForm = null;
            if (result == DialogResult.Cancel)
            {
               return IxleliaRoleSelectionStatus.Cancelled;
            }
         }

         //Doesn't support remote login on different client yet, so localsession is OK.
         if (this.selectedRole != null)
         {
            LoginSession thisSession = LoginSessionManager.GetDefaultSession();

            if (this.setSelectRole(this.selectedRole, thisSession))
            {
               return IxleliaRoleSelectionStatus.Success;
            }
            else
            {
               return IxleliaRoleSelectionStatus.Failure;
            }
         }
         else
         {
            log.Debug("DoRoleSelection: No role selected.");
            return IxleliaRoleSelectionStatus.Failure;
         }
      }

      /// <summary>
      /// Causes a lockout of the client with the specified reason.  Will function type specific
      /// timeout for screen dialog.
      /// </summary>
      /// <param name="lockType">The type of lockout event</param>
      private void lockoutClient(LockOutType lockType)
      {
         int timeout;

         switch (lockType)
         {
            case LockOutType.Idle:
            case LockOutType.Locked:
            case LockOutType.Failure:
            case LockOutType.RoleInvalid:
            case LockOutType.PermissionsChanged:
            case LockOutType.IdentityAgentUnavailable:
               // Every non-card lock uses the failsafe period.
               timeout = ApplicationConfiguration.Current.IxleliaScreenLockFailsafePeriodSeconds;
               break;

            case LockOutType.SmartCardRemoved:
               timeout = ApplicationConfiguration.Current.IxleliaCardPulledTimeoutSeconds;
               // A card-pulled timeout of 0 is treated as "not configured". The lock falls back to
               // the failsafe period as a plain Locked type. Example: card-pulled 0 and failsafe
               // 30 give a Locked screen for 30 s.
               if (timeout == 0)
               {
                  //if we have no timeout for smart card pulled, we want a failsafe
                  //use the other configured failsafe, and convert type to normal lockscreen
                  //enfore a failsafe
                  timeout = ApplicationConfiguration.Current.IxleliaScreenLockFailsafePeriodSeconds;
                  lockType = LockOutType.Locked;
               }
               break;

            default:
               timeout = ApplicationConfiguration.Current.IxleliaScreenLockFailsafePeriodSeconds;
               break;
         }

         log.Debug("lockoutClient: Lock form about to be shown.");

         if (this.ApplicationForcedLockout != null)
         {
            this.ApplicationForcedLockout(lockType, timeout);
         }
         else
         {
            log.Error("lockoutClient: no one listenting to lock out event!");
         }   
      }

      /// <summary>
      /// Sets up the proxy to the AppServer and issues the user selected role command to the application
      /// server.  This is required even if the user has only one role to select from, as the ticket still needs
      /// to be validated for them and the roles collection will be empty until this is done.
      /// </summary>
      /// <param name="selectedRole">The users selected application role</param>
      /// <param name="thisSession">The LoginSession in question, allows this to be performed independant of the GLOBAL session
      /// which is required if users can log in from multipel remote sessions independant of the client app.</param>
      /// <returns></returns>
      private bool setSelectRole(Role selectedRole, LoginSession thisSession)
      {
         // now set the webservice url
         RoleSelectionService sp = new ZenlaDex.User.Security.Web.Services.Proxy.RoleSelectionService();

         //Get the select role webservice url from the application server
         foreach (Service serv in LoginSessionManager.GetDefaultSession().LoginResult.EnterpriseUrls)
         {
            // If several entries share the name, the last one wins. If none match, Url stays unset
            // and the method returns false without a call.
            if (serv.Name == "RoleSelectionWebService")
            {
               sp.Url = serv.Url;
            }
         }

         if (sp.Url != null)
         {
            try
            {
               sp.Credentials = thisSession.Credentials;
               // The returned result replaces the session's LoginResult even when it is a failure.
               // The caller's status checks then read the new status.
               thisSession.LoginResult = sp.SelectRole(thisSession.LoginResult.TicketId, thisSession.LoginResult.Ticket, selectedRole.Id);

               //the login result was a failed login attempt probably as a result of the session timing out.
               //Treat as an authentication error and attempt reauthentication.
               if (thisSession.LoginResult.Status != AuthenticationStatus.Success)
               {
                  log.Error("setSelectRole: Role selection failed on the appserver, quitting.");
                  return false;    
               }
            }
            catch (Exception ex)
            {
               log.Error("setSelectRole: Could not set the users selected Role: " + ex.ToString());
               return false;
            }

            return true;
         }

         return false;
      }

      /// <summary>
      /// Displays the generic failure screen on the client
      /// </summary>
      private void showGenericFailure()
      {
         lockoutForm = new LockOutForm(LockOutType.Failure, 0);
         lockoutForm.ShowDialog();
         LockOutForm shownForm = lockoutForm;
         lockoutForm = null;
         shownForm.Dispose();
      }

      /// <summary>
      /// Trys to reauthenticate the user after a smart card has been removed.
      /// </summary>
      private void reAuthenticate()
      {
         ZenlaDex.User.Security.Data.ImpaxToken tokenIn = null;
         TokenGeneratorFactory.TokenResult retVal;
         bool success = false;
         bool differentUser = false;
         bool successfulLogin = false;

         ClientPerformanceLogger.LoginBegin(new ZenlaDex.Pacs.Instrumentation.Timestamp());
         
         // Stopped first so further insert or remove events cannot start a second reauthentication
         // while this one runs.
         this.stopSmartCardWatcher();

         reAuthenticating = true;

         // The insert handler starts this thread only when lockoutForm was non-null, but it may be
         // cleared concurrently, so a local copy is checked.
         LockOutForm currentLockForm = lockoutForm;
         if (currentLockForm != null)
         {
            currentLockForm.StopCountDown(LR.GetString("LR_ATTEMPTING_REAUTHENTICATE"));
         }

         try
         {
            retVal = this.getNHSToken(out tokenIn);

            if (retVal != TokenGeneratorFactory.TokenResult.FAILED)
            {
               //there is a card in the reader or self signed remains enabled.
               if (retVal == TokenGeneratorFactory.TokenResult.SUCCESS && tokenIn != null)
               {
                  //IA knew about a smart card
                  success = this.getSmartCardToken(tokenIn, false);
               }
               else if (retVal == TokenGeneratorFactory.TokenResult.SELF_SIGNED)
               {
                  //IA didn't know about smart card
                  success = this.getSmartCardTokenWithPIN(out tokenIn, false);
               }

               if (success)
               {
                  //we have a token, now check the user is the one that logged in
                  //else we will treat this as an error rather than as a user changed smart cards event.
                  if (tokenIn.UserSigningCertificate.GetCertHashString() == userCertificate)
                  {
                     //OK it is the same user, attempt the login
                     if (retVal == TokenGeneratorFactory.TokenResult.SELF_SIGNED)
                     {
                        log.Debug("reAuthenticate: Attempting to re-authenticated (offline) after smart card pulled.");
                     }
                     else
                     {
                        log.Debug("reAuthenticate: Attempting to re-authenticated (online) after smart card pulled.");
                     }

                     // The offline/online choice is only logged. tryNewLogin itself detects
                     // DemandOfflineTicket and asks for a PIN.
                     successfulLogin = this.tryNewLogin(tokenIn);
                  }
                  else
                  {
                     log.Error("reAuthenticate: The new smart card does not belong to the current user, quitting.");
                     differentUser = true; //needed to allow perminent closure of session
                  }
               }
               else
               {
                  log.Error("reAuthenticate: Re-authentication failed, could not get token from smart card.");
               }
            }
            else
            {
               log.Error("reAuthenticate: Re-authentication failed, could not get token from identity agent.");
            }
         }
         catch (Exception ex)
         {
            log.Error("reAuthenticate: Failed to re-authenticate user on card insertion, " + ex.Message);
         }

         //allow plain renewals to complete
         reAuthenticating = false;

         if (successfulLogin)
         {
            //restart watching the smart card
            successfulLogin = this.startSmartCardWatcher();
         }
         
         if (successfulLogin)
         {
            //Update the lockform
            log.Debug("reAuthenticate: Successfully recovered from smart card pulled event.");
            if (lockoutForm != null)
            {
               lockoutForm.CloseOK();
            }
            else
            {
               //queue event form not available as someone forced the client to logout during the lockout
               //they may be on a different thread to this one so the real logout has already progressed
               log.Error("reAuthenticate: No lockout form. User likely forced logout.");        
            }
         }
         else
         {
            if (lockoutForm != null)
            {
               if (differentUser)
               {
                  //Smart card is present but did not sign as the same user
                  //abort the endeavor
                  lockoutForm.ForceAbort();
               }
               else
               {
                  //Tell the user that the reauthentication failed
                  lockoutForm.ReAuthenticationFailed();
               }
            }
            else
            {
               //queue event form not available as someone forced the client to logout during the lockout
               //they may be on a different thread to this one so the real logout has already progressed
               log.Error("reAuthenticate: No lockout form. User likely forced logout.");
            }
         }

         ClientPerformanceLogger.LoginEnd(new ZenlaDex.Pacs.Instrumentation.Timestamp());
      }

      /// <summary>
      /// Support function to reauthenticate a user after the smart card has been removed and returned.
      /// </summary>
      /// <param name="tokenIn"></param>
      /// <returns></returns>
      private bool tryNewLogin(ZenlaDex.User.Security.Data.ImpaxToken tokenIn)
      {
         LoginSession newLoginSession = new LoginSession();
         newLoginSession.Url = settings.LoginServiceUrl;
         newLoginSession.Domain = loginDomain;

         //save the old session, we may need it
         LoginResult previousLoginResult = LoginSessionManager.GetDefaultSession().LoginResult;

         log.Info("tryNewLogin: Attempting re-authentication");

         //firstly try the token we've got
         newLoginSession.SetCredentials(tokenIn.ToString(), "");
         // Logs in against the existing ticket rather than a fresh login, so the server can tie
         // the new credentials to the current session.
         newLoginSession.LoginWithTicket(previousLoginResult.TicketId, previousLoginResult.Ticket);

         if (newLoginSession.LoginResult.Status == AuthenticationStatus.DemandOfflineTicket)
         {
            log.Debug("tryNewLogin: Re-authentication result indicates that an offline login attempt should be made");
            //app server is not contactable, retry with a new token from the smart card
            if (this.getSmartCardTokenWithPIN(out tokenIn, false))
            {
               if (tokenIn != null)
               {
                  log.Info("tryNewLogin: Attempting offline re-authentication");
                  //try login again with new token.
                  newLoginSession.SetCredentials(tokenIn.ToString(), "");
                  newLoginSession.LoginWithTicket(previousLoginResult.TicketId, previousLoginResult.Ticket);
               }
            }
            else
            {
               //quit
               log.Debug("tryNewLogin: Re-authentication against the application server failed - couldn't generate ImpaxToken.");
               return false;
            }
         }

         if (newLoginSession.LoginResult.Status == AuthenticationStatus.Success)
         {
            log.Debug("tryNewLogin: Successfully re-authenticated after smart card pulled.");
            // The role and capability come from the previous result, so the user continues in the
            // role they held before the card was pulled.
            string currentRoleId = previousLoginResult.Groups[0];
            string currentCapability = previousLoginResult.Capability;

            if (this.checkAndSetRoles(currentRoleId, currentCapability, newLoginSession))
            {
               log.Debug("tryNewLogin: Successfully re-authenticated and set Role.");
               // The global session is updated only after the role and capability checks pass. A
               // failed attempt leaves the old session untouched.
               this.updateCurrentLoginSession(newLoginSession);
               
               return true;
            }
         }
         else
         {
            log.Debug("tryNewLogin: Re-authentication against the application server failed.");
         }
         return false;
      }

      /// <summary>
      /// Updates the GLOBAL current session with the details of the new login session.
      /// </summary>
      /// <param name="newLoginSession"></param>
      private void updateCurrentLoginSession(LoginSession newLoginSession)
      {
         log.Debug("updateCurrentLoginSession: Going to update the current session with new session details.");

         LoginSession currentSession = LoginSessionManager.GetDefaultSession();
         // Assumes the credentials are a NetworkCredential. Only the user name, which holds the
         // token string, is copied.
         NetworkCredential currentCredentials = newLoginSession.Credentials as NetworkCredential;
         currentSession.CheckTicketExpiry = newLoginSession.CheckTicketExpiry;
         currentSession.SetCredentials(currentCredentials.UserName, "");
         currentSession.LicenseId = newLoginSession.LicenseId;
         currentSession.LoginResult = newLoginSession.LoginResult;
      }

      /// <summary>
      /// Ensure that the users role has not changed after the reauthentication, this will lead to
      /// problems if they don't as ALCS will report a different role and force a logoff.
      /// </summary>
      /// <param name="roleID"></param>
      /// <param name="capability"></param>
      /// <param name="newLoginSession"></param>
      /// <returns></returns>
      private bool checkAndSetRoles(string roleID, string capability, LoginSession newLoginSession)
      {
         bool success = false;
         //Scan the new roles to see if our old role is present
         foreach (Role role in newLoginSession.LoginResult.Roles)
         {
            // Only the previously held role is accepted. Other roles the user may now have are
            // ignored.
            if (role.Id == roleID)
            {
               //The role is still there, pass the session in to react to the new login session
               //without updating the GLOBAL session.
               success = this.setSelectRole(role, newLoginSession);
               break;
            }
         }

         if (success)
         {
            //now check the role capabilities have remained the same
            if (capability == newLoginSession.LoginResult.Capability)
            {
               log.Debug("checkAndSetRoles: User's role capabilities have not changed.");

               return true;
            }
            else
            {
               log.Info("checkAndSetRoles: User's role capabilities have changed, user will need to reauthenticate. Logging out.");
               //Return false to trigger logout.
            }
         }
         else
         {
            log.Info("checkAndSetRoles: Role " + roleID + "  is no longer available to the user, user will need to reauthenticate. Logging out.");
            //Return false to trigger logout.
         }
         return false;
      }

      /// <summary>
      /// Cancels the smart card watcher if it is running
      /// </summary>
      private void stopSmartCardWatcher()
      {
         ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "stopSmartCardWatcher");

         SmartCardWatcher watcher = System.Threading.Interlocked.Exchange(ref this.cardWatcher, null);
         if (watcher != null)
         {
            // Handlers are removed before Dispose so a late event cannot reach this module through
            // a disposed watcher.
            watcher.CardInsertedEvent -= new SmartCardWatcher.CardInsertedEventHandler(cardWatcher_CardInsertedEvent);
            watcher.CardRemovedEvent -= new SmartCardWatcher.CardRemovedEventHandler(cardWatcher_CardRemovedEvent);
            watcher.CardWatcherFailureEvent -= new SmartCardWatcher.CardWatcherFailureEventHandler(cardWatcher_CardWatcherFailureEvent);
      
            watcher.Dispose();
         }
      }

      /// <summary>
      /// Starts the smart card watcher.  Will return false immediately if a smart card
      /// is not present.
      /// </summary>
      /// <returns></returns>
      private bool startSmartCardWatcher()
      {
         try
         {
            ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "startSmartCardWatcher");

            // The watcher is created and assigned before the presence check. With no card it stays
            // assigned but without handlers, and Login's UserId check still reads it.
            cardWatcher = new SmartCardWatcher(0x00000001);
            if (!cardWatcher.SmartCardPresent)
            {
               return false;
            }
            cardWatcher.CardInsertedEvent += new SmartCardWatcher.CardInsertedEventHandler(cardWatcher_CardInsertedEvent);
            cardWatcher.CardRemovedEvent += new SmartCardWatcher.CardRemovedEventHandler(cardWatcher_CardRemovedEvent);
            cardWatcher.CardWatcherFailureEvent += new SmartCardWatcher.CardWatcherFailureEventHandler(cardWatcher_CardWatcherFailureEvent);
         }
         catch (Exception e)
         {
            log.Debug("startSmartCardWatcher: Failed to create smart card watcher: " + e.Message);
            return false;
         }
         return true; 
      }

      /// <summary>
      /// Handles the reauthentication tasks that may need to be done if a smart card has been
      /// reinserted.
      /// </summary>
      private void cardWatcher_CardInsertedEvent()
      {
         ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "cardWatcher_CardInsertedEvent");

         if (lockoutForm != null)
         {
            //spawn a background cardInsertedThread so it triggers ALCS when it happens, using a background thread
            //rather than a worker thread because the reauthentication process may involve modal message boxes
            log.Debug("cardWatcher_CardInsertedEvent: Caught smart card inserted event, starting thread to re-authenticate.");
            // Set here on the event thread, before the worker starts, to close the window in which
            // Renew could slip in.
            reAuthenticating = true;
            lockoutForm.DisableLogoutButton();
			//Starts the check in background
            System.Threading.Thread cardInsertedThread = new System.Threading.Thread(reAuthenticate);
            //Sets the thread Name
			cardInsertedThread.Name = "cardInsertedThread";
			cardInsertedThread.Start();
         }
         else
         {
            log.Error("cardWatcher_CardInsertedEvent: Caught smart card inserted event, but we didn't know it was removed.");
         }
      }

      /// <summary>
      /// Handles the usual events that happen when a smart card is removed.
      /// </summary>
      private void cardWatcher_CardRemovedEvent()
      {
         ClientPerformanceLogger.LoginStep(new ZenlaDex.Pacs.Instrumentation.Timestamp(), "cardWatcher_CardRemovedEvent");
         //spawn a background cardRemovedThread so it triggers ALCS when it happens, using a background thread
         //rather than a worker thread because the locking of the client may involve modal message boxes
         log.Debug("cardWatcher_CardRemovedEvent: Caught smart card removed event, starting thread to lock client.");
         IxleliaLoginAudit audit = new IxleliaLoginAudit();
         audit.AuditCardRemoved();
         // Run on its own thread so the lock dialog does not block the watcher's event callback.
         System.Threading.Thread cardRemovedThread = new System.Threading.Thread(smartCardLock);
			cardRemovedThread.Name = "cardRemovedThread";
		   cardRemovedThread.Start();
      }

      /// <summary>
      /// Checks settings and invokes appropriate lock type.  Also accounts for a 0 second timeout being set
      /// which leads to a forcelogout.
      /// </summary>
      private void smartCardLock()
      {
         //see if the smart card watcher should be allowed to be running - we want failsafe behaviour where
         //the setting is 0
         if (ApplicationConfiguration.Current.IxleliaCardPulledTimeoutSeconds == 0)
         {
            //stop the smart card watcher - this way we can't get the insert event which would mean we cancel the 
            //lockscreen and the failsafe is never called
            this.stopSmartCardWatcher();
         }
         // Renews first and locks only if the renewal succeeds. A failed renewal already locks
         // through Renew, which avoids two lock screens.
         if (LoginSessionManager.GetDefaultSession().Renew())
         {
            this.lockoutClient(LockOutType.SmartCardRemoved);
         }
      }

      /// <summary>
      /// Handle the smart card watcher failing - we can no longer monitor smart card status
      /// therefore we need to kill the application.
      /// </summary>
      private void cardWatcher_CardWatcherFailureEvent()
      {
         //something really really bad has happened (i.e. smart card stack has crashed or
         //the smartcard resource has been stolen) and we cannot monitor the smart card
         //status at all - therefore treat this as fatal.  Put up a lock screen first though

         log.Error("cardWatcher_CardWatcherFailureEvent: The card watcher has encountered an error, we can no longer monitor the smart card's presence. Treating as a fatal error.");

         this.stopSmartCardWatcher();

         // Same as card removal: the lock is shown only when renewal succeeds, because a failed
         // renewal locks on its own.
         if (LoginSessionManager.GetDefaultSession().Renew())
         {
            this.lockoutClient(LockOutType.IdentityAgentUnavailable);
         }               
      }

      #endregion
   }
}
