/*
 * Runs the client in remote mode. It can pre-authenticate with credentials given at launch. It
 * then does one of three things with a running copy, through ImpaxClientApplicationRemoteAccess:
 * asks it to shut down, forwards a work list with launch settings, or flashes its window.
 * RunApplication drives this flow. It calls AuthenticateUser only when a server name, user ID and
 * password were all given. AuthenticateUser hooks CredentialsRequested onto the default login
 * session, so the stored credentials can answer a login without a prompt. Initialize,
 * PrepareApplication and ShutDown do no work.
 */
using System;
using System.Diagnostics;
namespace ZenlaDex.Pacs.Application.ApplicationStates
{
    using Framework = ZenlaDex.Framework;
    class ImpaxClientApplicationRemoteState : ImpaxClientApplicationState
    {
       public ImpaxClientApplicationRemoteState( ImpaxClientApplication impaxClientApplication )
          :
          base( impaxClientApplication )
       {
       }


       public override bool Initialize()
       {
          // NOP
          return true;
       }

       public override bool PrepareApplication()
       {
          // NOP
          return true;
       }

       /// <summary>
       /// Answers the session's credential request from the launch values. The stored values are
       /// used, and the modal dialog is suppressed, only when user ID, password and domain are all
       /// non-null and user ID and domain are non-empty; an empty password is accepted. If any of
       /// these is missing, performModalRequest stays true and the ref values are left as passed
       /// in. switchRoles is always false.
       /// </summary>
       void CredentialsRequested(Object sender, ref string userID, ref string password, ref string domain, ref bool performModalRequest, out bool switchRoles)
       {
           performModalRequest = true;
           switchRoles = false;
           if (ClientApplication.UserID != null && ClientApplication.Password != null && ClientApplication.Domain != null && ClientApplication.UserID.Length > 0 && ClientApplication.Domain.Length > 0)
           {
               domain = ClientApplication.Domain;
               userID = ClientApplication.UserID;
               password = ClientApplication.Password;
               performModalRequest = false;
           }
       }

       private bool AuthenticateUser()
       {
           Framework.LoginSession session = Framework.LoginSessionManager.GetDefaultSession();
           bool pickUser = true;
           // Kept in a local so that the same delegate can be detached. It is set to null after
           // the first Login, so later passes of the loop neither detach it twice nor run with it
           // attached.
           Framework.LoginSession.CredentialsRequestedEvent eventListener = CredentialsRequested;
           session.credentialsRequestedEvent += eventListener;
            // Repeats only while the login result is missing or demands a password change; any
            // other status, failures included, ends the loop.
            while (pickUser)
            {
                // user specified named server
                if(string.IsNullOrEmpty(ClientApplication.ServerName) == false)
                {
                    Uri uri = new Uri(session.LoginModule.Settings.LoginServiceUrl);
                    string newServerUrl = string.Concat(uri.Scheme, "://", ClientApplication.ServerName, uri.AbsolutePath);
                    log.DebugFormat("{0}" + "Connecting to the following login url according to the server name provided as a parameter: {1}", "AuthenticateUser(): ", newServerUrl);
                    session.LoginModule.Settings.LoginServiceUrl = newServerUrl;
                }
                // A false return is treated as cancellation: the handler is detached if it is
                // still attached, and authentication ends at once.
                if( session.Login() == false )
                {   // Failed Login
                    log.DebugFormat("{0}" + " Authentication cancelled", "AuthenticateUser(): ");
                    if (eventListener != null)
                    {
                        session.credentialsRequestedEvent -= eventListener;
                    }
                   return false;
                }
                if (eventListener != null)
                {
                    session.credentialsRequestedEvent -= eventListener;
                    eventListener = null;
                }
                if( session.LoginResult != null && ZenlaDex.User.Security.Data.AuthenticationStatus.MustChangePassword != session.LoginResult.Status )
                {   // AS_PassWordExpire will come from ShowPasswordChangeDialog, thus the other return values are all fatal
                    // pick user is false
                    pickUser = false;
                }
            }

           // LoginResult cannot be null here, because the loop only exits through the branch that
           // checked it.
           if( session.LoginResult.Status != User.Security.Data.AuthenticationStatus.Success )
           {
                log.DebugFormat("{0}" + " Authentication failed, unable to authenticate the user", "AuthenticateUser(): ");
              return false;
           }
           return true;
       }

        public override ZenlaDex.Pacs.Application.ApplicationStates.RunState RunApplication()
        {
           log.Debug(String.Format("{0}" + " Requesting user authentication...", "RunApplication(): "));

           // in case we got no servername --> use the loginServiceUrl
           // in case we got no userID & password --> we wont perform in this method (we will have to see what was entered)
           // else if we specified servername,userID and password --> try a prelogin
           if( string.IsNullOrEmpty(ClientApplication.ServerName) == false
                && string.IsNullOrEmpty(ClientApplication.UserID) == false 
                && string.IsNullOrEmpty(ClientApplication.Password) == false 
                && AuthenticateUser() == false )
           {
              // Reached only when a prelogin was attempted and failed or was cancelled; the run
              // stops with LoginFailed before anything is forwarded.
              log.Error(String.Format("{0}"+" Unable to authenticate the user...", "RunApplication(): "));
              Framework.GenericDialog.Show(null, ZenlaDex.LanguageResources.LR.GetString("LR_LOGIN_SERVER_NOT_FOUND"), ZenlaDex.LanguageResources.LR.GetString("LR_ERROR"), Framework.GenericDialog.GenericDialogButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
              
              return ZenlaDex.Pacs.Application.ApplicationStates.RunState.LoginFailed;
           }
           
           // Fetched before the shutdown check because both the shutdown request and the work-list
           // forwarding go through this instance.
           ImpaxClientApplicationRemoteAccess impaxClientApplicationRemoteAccess = ImpaxClientApplicationRemoteAccess.GetRemoteAccessInstance();
           // A shutdown request takes priority: it is sent to the running copy, and the run
           // reports Success without forwarding any work list.
           if( ClientApplication.ShutDownApplication )
           {
              impaxClientApplicationRemoteAccess.ShutDownApplication();
              return ZenlaDex.Pacs.Application.ApplicationStates.RunState.Success;
           }


          // Without an initial work list nothing is forwarded (the running copy is only flashed when
          // asked) and the run still reports Success.
          if (ClientApplication.InitialWorkList != null)
          {
             // Only non-empty launch values are copied below; the other fields keep whatever
             // defaults ClientRemoteLaunchParameters gives them.
             ZenlaDex.Pacs.Application.ClientRemoteLaunchParameters launchParameters = new ClientRemoteLaunchParameters();

             // SL-1169: There is a chance that the login was not successful. In this case
             //          no need to send a default session and also this will prevent
             //          the remote client to fail with NRE!!!!! much better way to 
             //          prevent this would be to return before the AddToDisplayList, but
             //          the current software design does not allow to stop the 
             //          entire application.
             //          therefore DefaultSession can be null
             if (Framework.LoginSessionManager.GetDefaultSession() != null &&
                   Framework.LoginSessionManager.GetDefaultSession().LoginResult != null)
             {
                 launchParameters.DefaultSession = Framework.LoginSessionManager.ExportSession();
             }

             if( string.IsNullOrEmpty(ClientApplication.ImageRepresentation) == false )
             {
                 launchParameters.ImageRepresentation = ClientApplication.ImageRepresentation;
             }

             if( string.IsNullOrEmpty(ClientApplication.LicenseType) == false )
             {
                 launchParameters.LicenseType = ClientApplication.LicenseType;
             }

             if (string.IsNullOrEmpty(ClientApplication.LogLevel) == false)
             {
                 launchParameters.LoggingLevel = ClientApplication.LogLevel;
             }

             if (string.IsNullOrEmpty(ClientApplication.ServerName) == false)
             {
                 launchParameters.ServerName = ClientApplication.ServerName;
             }

             if (ClientApplication.InitialWorkList != null)
             {
                impaxClientApplicationRemoteAccess.AddToDisplayList(ClientApplication.InitialWorkList, false, launchParameters);
             }
             else if (ClientApplication.FlashApplication)
             {
                FlashAndActivateRemoteApplication();
             }
          }
          else if (ClientApplication.FlashApplication)
          {
             FlashAndActivateRemoteApplication();
          }

          

          return ZenlaDex.Pacs.Application.ApplicationStates.RunState.Success;
        }

        public override void ShutDown()
        {
           // NOP
        }

        /// <summary>
        /// Flashes every other process that shares this executable's process name and brings it to
        /// the foreground. A process is skipped when its main window handle equals the current one,
        /// which excludes this process itself. Any exception is logged and not rethrown.
        /// </summary>
        private void FlashAndActivateRemoteApplication()
        {
            try
            {
                Process currentProcess = Process.GetCurrentProcess();
                Process[] runningProcesses = Process.GetProcessesByName(currentProcess.ProcessName);

                foreach(Process process in runningProcesses)
                {
                    if( currentProcess.MainWindowHandle != process.MainWindowHandle )
                    {
                        ZenlaDex.Framework.Win32Window window = new ZenlaDex.Framework.Win32Window(process.MainWindowHandle);
                        window.FlashWindow();
                        window.SetForegroundWindow();
                    }
                }
            }
            catch (Exception e)
            {
                ZenlaDex.Framework.ExceptionLogger.LogException(e, "FlashAndActivateRemoteApplication: Unable to flash window: ", true);
            }
        }
    }
}
