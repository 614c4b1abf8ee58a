namespace ZenlaDex.PACS.Client.Installer {
  using System;
  using System.IO;
  using System.ServiceProcess;
  using System.Security.Principal;
  using Microsoft.Win32;
  using System.Xml;
  using lanrovel;
  using ZenlaDex.PACS.Client.Updater;

  /// <summary>
  /// Calls to this class generally take place after all
  /// other actions in the installation package have taken
  /// place.
  /// </summary>
  internal class CustomActions {
    #region Files

    private const string AppStartConfigFile = "AppStart.exe.config";
    private const string MainClientExeFile = "impax-client-main.exe";

    #endregion Files

    #region XPath

    private const string XMLFileDestXPath = "configuration/appUpdater/UpdaterConfiguration/application/server/xmlFileDest";

    #endregion XPath

    /// <summary>
    /// Enumaration for install or uninstall tasks
    /// </summary>
    internal enum InstallTask {
      /// <summary>
      /// Install the IMPAX client
      /// </summary>
      Install = 0,

      /// <summary>
      /// Unintall the IMPAX client
      /// </summary>
      Uninstall = 1
    }

    /// <summary>
    /// Enumaration for install status
    /// </summary>
    internal enum InstallStatus {
      /// <summary>
      /// Client install or uninstall successful
      /// </summary>
      InstallSuccess = 0,

      /// <summary>
      /// Client install or uninstall unsucessful
      /// </summary>
      InstallError = 1
    }

    /// <summary>
    /// AuthenticationMode arrives as a code string; any value other than these two, including null,
    /// selects Basic.
    /// </summary>
    private const string WindowsAuthenticationCode = "2";
    private const string IxleliaAuthenticationCode = "3";
    private const string ProtocolHandlerName = "ZenlaDex";
    private const string UpdaterServiceName = "PACS Client Updater";
    private const int UpdaterServiceControlTimeout = 20; //timeouts in seconds
    private const string baseManifestLocation = "http://{0}/ClientInstaller";

    /// <summary>
    /// Gets or sets the target directory
    /// </summary>
    internal string TargetDir {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the version
    /// </summary>
    internal string Version {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the app server
    /// </summary>
    internal string AppServer {
      get;
      set;
    }

    /// <summary>
    /// Only "1" means install for all users; every other value, null included, uses the current
    /// user hive.
    /// </summary>
    internal string AllUsers {
      get;
      set;
    }

    /// <summary>
    /// Gets or sets the value for authentication mode
    /// </summary>
    internal string AuthenticationMode {
      get;
      set;
    }

    /// <summary>
    /// Log hepler used for installer logging
    /// </summary>
    private readonly ILogHelper logger = new InstallerLogHelper();

    /// <summary>
    /// Custom action used to install the client
    /// </summary>
    /// <param name="installForAllUsers">stores value indicating weather to install for all users on the machine or only for the current user</param>
    internal CustomActions(string installForAllUsers) {
      // Repeats the field initializer, so the instance always has a logger before any step runs.
      this.logger = new InstallerLogHelper();
      this.AllUsers = installForAllUsers;
    }

    /// <summary>
    /// Custom action used to install the client
    /// </summary>
    /// <param name="IMPAXVersion">version of the client to install</param>
    /// <param name="clientInstallDir">directory to install the client into</param>
    /// <param name="installForAllUsers">install for all users on the machine ?Yes?No</param>
    /// <param name="applicationServer">application server which the client should connect to</param>
    /// <param name="authMode">value indicating the authentication mode we are using</param>
    internal CustomActions(string IMPAXVersion, string clientInstallDir, string installForAllUsers, string applicationServer, string authMode)
      : this(installForAllUsers) {
      this.Version = IMPAXVersion;
      this.TargetDir = clientInstallDir;
      this.AppServer = applicationServer;
      this.AuthenticationMode = authMode;
    }

    /// <summary>
    /// Update the AppStart config file with the assembly version
    /// </summary>
    /// <returns>Success or Failure</returns>
    private InstallStatus UpdateAppStartConfig() {
      // The AppStart config sits in the target root, not in the versioned subfolder.
      string appStarterConfigFilePath = Path.Combine(this.TargetDir, AppStartConfigFile);
      this.logger.LogMessageDebug("UpdateAppStartConfig(): Full path to appstart config file is " + appStarterConfigFilePath);

      //Check the client starter config file is there for configuration
      if (!File.Exists(appStarterConfigFilePath)) {
        this.logger.LogMessageError("Install(): Unable to find config file " + appStarterConfigFilePath + ". Aborting.");
        return InstallStatus.InstallError;
      }

      this.logger.LogMessageDebug("UpdateAppStartConfig(): " + string.Format("Getting FileInfo object for {0}.", appStarterConfigFilePath));
      FileInfo configFileInfo = new FileInfo(appStarterConfigFilePath);
      this.logger.LogMessageDebug("UpdateAppStartConfig(): Got FileInfo, updating the file.");
      //Update the appstart config file
      if (this.ConfigureAppStarter(configFileInfo) == InstallStatus.InstallError) {
        this.logger.LogMessageError("Install(): Unable to update appstart configuration file. Aborting.");
        return InstallStatus.InstallError;
      }

      return InstallStatus.InstallSuccess;
    }

    /// <summary>
    /// Performs custom client setup actions during install
    /// </summary>
    /// <returns>InstallSuccess or InstallError</returns>
    internal InstallStatus Install() {
      try {
        //Update the appstart config file
        if (this.UpdateAppStartConfig() == InstallStatus.InstallError) {
          return InstallStatus.InstallError;
        }

        // Versioned files live under TargetDir\Version, e.g. "C:\Client" and "6.1" give
        // "C:\Client\6.1\ImpaxSettings.template".
        string impaxSettingsTemplateFile = Path.Combine(Path.Combine(this.TargetDir, this.Version), "ImpaxSettings.template");

        // Settings are migrated before the server and authentication overrides below, so the
        // installer values win over migrated ones.
        ImpaxSettingsMigrator.MigrateSettings(impaxSettingsTemplateFile);
        // An empty server keeps whatever server the migrated settings already hold.
        if (!string.IsNullOrEmpty(this.AppServer)) {
          ImpaxSettings.CurrentAppServer = this.AppServer;
        }
        switch (this.AuthenticationMode) {
          case WindowsAuthenticationCode:
            ImpaxSettings.AuthenticationMethod = "Windows";
            break;
          case IxleliaAuthenticationCode:
            ImpaxSettings.AuthenticationMethod = "Ixlelia";
            break;
          default:
            ImpaxSettings.AuthenticationMethod = "Basic";
            break;
        }

        // Updater configuration
        FileInfo updaterConfigFileInfo = new FileInfo(Path.Combine(this.TargetDir, "Quatenex.Client.Updater.Service.exe.config"));

        // if the Updater config file does not exist we should exit
        if (!updaterConfigFileInfo.Exists) {
          this.logger.LogMessageError("The Updater config file is missing.");
          return InstallStatus.InstallError;
        }

        //Update the updater config file
        if (InstallStatus.InstallError == this.ConfigureAppUpdater(updaterConfigFileInfo)) {
          return InstallStatus.InstallError;
        }

        this.logger.LogMessageDebug("Install(): Finished updating updater file");

        // The main exe path is quoted so paths with spaces survive, and %1 passes the clicked link
        // to the client.
        if (false == this.CreateURLProtocol(ProtocolHandlerName, "\"" + this.GetMainExePath() + "\" %1")) {
          this.logger.LogMessageError("Can not create URL protocol for current user.\nThere is not enough privilege for this action. (110001)");
          return InstallStatus.InstallError;
        }

        this.logger.LogMessageDebug("Finished creating URL protocol");

        // Never fails the install; errors are only logged inside.
        GDIRegistrySetter.SetRegGDICounters(this.logger);

        // register the integrated viewer assembly using the COM registration helper
        FileInfo integratedViewerDll = new FileInfo(Path.Combine(Path.Combine(this.TargetDir, this.Version), "impax-client-integrated-viewer.dll"));
        if (integratedViewerDll.Exists) {
          // If the type library fails to register, the COM registration is rolled back so no
          // half-registered component remains; neither failure fails the install.
          if (COMRegistrationHelper.RegisterAssembly(integratedViewerDll)) {
            if (TypeLibRegistrationHelper.RegisterTypeLib(integratedViewerDll)) {
              this.logger.LogMessageDebug("Install(): Registered " + integratedViewerDll.Name);
            }
            else {
              COMRegistrationHelper.UnregisterAssembly(integratedViewerDll);
              this.logger.LogMessageDebug("Install(): " + integratedViewerDll.Name + " was not registered (TypeLib registration failure)");
            }
          }
          else {
            this.logger.LogMessageDebug("Install(): " + integratedViewerDll.Name + " was not registered (COM registration failure)");
          }
        }
        else {
          this.logger.LogMessageDebug("Install(): " + integratedViewerDll.FullName + " does not exist, not available for registration");
        }

        //if the doc converter and app server arent on the same machine register
        //the doc converter for this case
        COMRegistrationHelper comRegistrationHelper = new COMRegistrationHelper(new InstallerLogHelper());
        // The doc converter is registered only when the app server's copy is not already
        // registered on this machine.
        if (!COMRegistrationHelper.AppServerDocConverterIsRegistered()) {
          FileInfo docConverterDll = new FileInfo(Path.Combine(Path.Combine(this.TargetDir, this.Version), "QuadratMSDocConverter.dll"));
          comRegistrationHelper.RegisterDLLServer(docConverterDll);
        }
      }
      catch (Exception installException) {
        this.logger.LogMessageError("Install(): " + installException.Message + "\n\n" + installException.StackTrace);
        return InstallStatus.InstallError;
      }

      // adjust the product and version registry key info to include the version number
      RegistryVersionSetter.SetRegistryVersion(this.logger, this.GetMainExePath());

      // If we got this far then everything we were supposed to do has
      // been done. Return success.
      this.logger.LogMessageDebug("Install(): Installation of custom actions complete");
      return InstallStatus.InstallSuccess;
    }

    /// <summary>
    /// Gets the path to IMPAX main client executable.
    /// </summary>
    /// <returns>Full path to IMPAX main client executable.</returns>
    private string GetMainExePath()
    {
      // Path used both for the protocol command and for reading the file version.
      return Path.Combine(Path.Combine(this.TargetDir, this.Version), MainClientExeFile);
    }

    /// <summary>
    /// Unregisters the integrated viewer COM assembly
    /// </summary>
    /// <param name="path">path to the COM component</param>
    /// <param name="filename">name of the file that contains the COM component</param>
    /// <returns>Status (true if found and unregistered, else false)</returns>
    internal bool UnregisterCOMComponent(string path, string filename) {
      // The type library is unregistered first, because its path comes from the DLL and its
      // registration was added after the COM registration.
      FileInfo fi = new FileInfo(System.IO.Path.Combine(path, filename));
      if (fi.Exists) {
        if (TypeLibRegistrationHelper.UnRegisterTypeLib(fi)) {
          this.logger.LogMessageDebug("UnregisterCOMComponent(): Unregistered TypeLib " + fi.FullName);
        }
        else {
          this.logger.LogMessageDebug("UnregisterCOMComponent(): " + fi.FullName + " TypeLib was not unregistered");
        }

        if (COMRegistrationHelper.UnregisterAssembly(fi)) {
          this.logger.LogMessageDebug("UnregisterCOMComponent(): Unregistered " + fi.FullName);
        }
        else {
          this.logger.LogMessageDebug("UnregisterCOMComponent(): " + fi.FullName + " was not unregistered");
        }

        // Returns true whenever the file exists, even if one or both unregister steps failed.
        return true;
      }

      this.logger.LogMessageDebug("UnregisterCOMComponent(): " + fi.FullName + " does not exist, not available for unregistration");
      return false;
    }

    /// <summary>
    /// Removes the URL protocol handler registry entries
    /// For being called in ExecuteUnInstall
    /// </summary>
    /// <returns>bool value</returns>
    internal bool DeleteUrlProtocolHandler() {
      return this.DeleteURLProtocol(CustomActions.ProtocolHandlerName);
    }

    /// <summary>
    /// Configures the AppStart configuration file
    /// </summary>
    /// <param name="appStarterConfigFileInfo">appstart config file</param>
    /// <returns>install outcome (success or failure)</returns>
    private InstallStatus ConfigureAppStarter(FileSystemInfo appStarterConfigFileInfo) {
      this.logger.LogMessageDebug("ConfigureAppStarter(): Updating '" + appStarterConfigFileInfo.FullName + "' file with appropriate version number");

      //Create new XML Document and load the start up config file
      XmlDocument configurationFileXML = new XmlDocument();
      // No external DTDs or entities are resolved while loading the config.
      configurationFileXML.XmlResolver = null;
      configurationFileXML.Load(appStarterConfigFileInfo.FullName);

      //Replace the installed version
      this.logger.LogMessageDebug("ConfigureAppStarter(): changing the installed version");
      XmlNode thisNode = configurationFileXML.SelectSingleNode("configuration/appStart/ClientApplicationInfo/installedVersion");
      if (thisNode == null) {
        this.logger.LogMessageError("ConfigureAppStarter(): Starter config file did not contain an installedVersion node.");
        return InstallStatus.InstallError;
      }
      // Each node must already hold a text child; an empty element makes FirstChild null and
      // throws.
      thisNode.FirstChild.Value = this.Version;

      //Replace the previously installed version
      this.logger.LogMessageDebug("ConfigureAppStarter(): Changing the previous version");
      XmlNode previousInstalledVersionNode = configurationFileXML.SelectSingleNode("configuration/appStart/ClientApplicationInfo/previouslyInstalledVersion");
      if (previousInstalledVersionNode == null) {
        this.logger.LogMessageError("ConfigureAppStarter(): Starter config file did not contain a previouslyInstalledVersion node.");
        return InstallStatus.InstallError;
      }
      // Previous and installed version are both set to the new version.
      previousInstalledVersionNode.FirstChild.Value = this.Version;

      //Replace the application folder with the versioned target directory
      this.logger.LogMessageDebug("ConfigureAppStarter(): Changing application folder name");
      XmlNode appFolderNameNode = configurationFileXML.SelectSingleNode("configuration/appStart/ClientApplicationInfo/appFolderName");
      if (appFolderNameNode == null) {
        this.logger.LogMessageError("ConfigureAppStarter(): Starter config file did not contain an appFolderName node.");
        return InstallStatus.InstallError;
      }
      // The app folder becomes the versioned folder, e.g. "C:\Client\6.1".
      appFolderNameNode.FirstChild.Value = Path.Combine(this.TargetDir, this.Version);

      //Write the starter config file
      this.logger.LogMessageDebug("ConfigureAppStarter(): Writing new config file");
      configurationFileXML.Save(appStarterConfigFileInfo.FullName);

      return InstallStatus.InstallSuccess;
    }

    /// <summary>
    /// Configures the AppUpdater configuration file
    /// </summary>
    /// <param name="appUpdaterConfigFileInfo">appupdater config file</param>
    /// <returns>install outcome (success or failure)</returns>
    private InstallStatus ConfigureAppUpdater(FileSystemInfo appUpdaterConfigFileInfo) {
      this.logger.LogMessageDebug("In ConfigureAppUpdater()");

      //Create new XML Document and load the updater config file
      XmlDocument configurationFileXML = new XmlDocument();
      // Whitespace is kept so the saved updater config keeps its layout.
      configurationFileXML.PreserveWhitespace = true;
      configurationFileXML.XmlResolver = null;
      configurationFileXML.Load(appUpdaterConfigFileInfo.FullName);

      // set server
      if (!string.IsNullOrEmpty(this.AppServer)) {
        ImpaxSettings.UpdaterUrl = string.Format(baseManifestLocation, this.AppServer);
      }

      //Change File Location so the file goes into the correct place
      XmlNode thisNode = configurationFileXML.SelectSingleNode(CustomActions.XMLFileDestXPath);
      if (thisNode == null) {
        this.logger.LogMessageError("ConfigureAppUpdater()Starter config file did not contain a server xmlFileDest node.");
        return InstallStatus.InstallError;
      }
      // The existing value is treated as relative and is rooted at TargetDir. Running this twice
      // on an already absolute value keeps it absolute, since Path.Combine returns the second path
      // when it is rooted.
      thisNode.FirstChild.Value = Path.Combine(this.TargetDir, thisNode.FirstChild.Value);

      //Change Base Directory of client
      XmlNode appInfoNode = configurationFileXML.SelectSingleNode("configuration/appUpdater/UpdaterConfiguration/application/client");
      if (appInfoNode == null) {
        this.logger.LogMessageError("ConfigureAppUpdater()Updater config file did not contain an application client node.");
        return InstallStatus.InstallError;
      }
      // Child elements with other names are left untouched, and a missing baseDir, xmlFile or
      // tempDir is not reported.
      foreach (XmlNode upgradeNode in appInfoNode) {
        switch (upgradeNode.Name) {
          case "baseDir":
            upgradeNode.FirstChild.Value = this.TargetDir;
            break;
          case "xmlFile":
            upgradeNode.FirstChild.Value = Path.Combine(this.TargetDir, upgradeNode.FirstChild.Value);
            break;
          case "tempDir":
            upgradeNode.FirstChild.Value = Path.Combine(this.TargetDir, upgradeNode.FirstChild.Value);
            break;
        }
      }
      configurationFileXML.Save(appUpdaterConfigFileInfo.FullName);

      // Runs only after the config is saved, so a stopped service reads the rewritten paths when
      // it starts.
      this.StartUpdaterService();

      return InstallStatus.InstallSuccess;
    }

    /// <summary>
    /// Start updater service to guaranty correct automatic start even if reboot is postponed.
    /// </summary>
    private void StartUpdaterService() {
      // start the updater service
      // A missing service makes Status throw; that case is logged and skipped without failing the
      // install.
      using (ServiceController serviceController = new ServiceController { ServiceName = UpdaterServiceName }) {
      var timeout = new TimeSpan(0, 0, UpdaterServiceControlTimeout);
      ServiceControllerStatus serviceStatus;
      try {
        serviceStatus = serviceController.Status;
      }
      catch (Exception e) {
        this.logger.LogMessageError("StartUpdaterService(): Could not find the status of the updater service 'PACS Client Updater'", e);
        return;
      }

      // Only a Stopped service is started; running or pending states are left alone.
      if (serviceStatus == ServiceControllerStatus.Stopped) {
        try {
          serviceController.Start();
          try {
            // Waits up to 20 seconds; a timeout is logged but does not fail the install.
            serviceController.WaitForStatus(ServiceControllerStatus.Running, timeout);
            this.logger.LogMessageDebug("StartUpdaterService(): The updater service has been successfully started");
          }
          catch (System.ServiceProcess.TimeoutException toex) {
            this.logger.LogMessageError("StartUpdaterService(): The updater service was not successfully started", toex);
            return;
          }
        }
        catch (Exception ex) {
          this.logger.LogMessageError("StartUpdaterService(): Could not start the updater service.", ex);
        }
      }
      }
    }

    /// <summary>
    /// Creates the registry keys and subkeys necessary for
    /// URL handling for the application
    /// </summary>
    /// <param name="Name">protocol handler name</param>
    /// <param name="Command">command</param>
    /// <returns>success or failure</returns>
    public bool CreateURLProtocol(string Name, string Command) {
      this.logger.LogMessageDebug("In CreateURLProtocol()");

      // Null here means a for-all-users install by a non-admin who is also not in the Users role,
      // and the protocol is then reported as failed.
      RegistryKey applicationClasses = this.GetRootRegistry();
      if (applicationClasses != null) {
        using (RegistryKey rk_Classes = applicationClasses.OpenSubKey(@"Software\Classes", true)) {
          // Existing keys are reused so a reinstall overwrites values instead of failing.
          RegistryKey rk_Sub = rk_Classes.OpenSubKey(Name, true) ?? rk_Classes.CreateSubKey(Name);
          // An empty "URL Protocol" value is what marks the key as a URL protocol for Windows.
          rk_Sub.SetValue(@"URL Protocol", "");

          RegistryKey rk_Shell = rk_Sub.OpenSubKey("shell", true) ?? rk_Sub.CreateSubKey("shell");
          RegistryKey rk_Open = rk_Shell.OpenSubKey("open", true) ?? rk_Shell.CreateSubKey("open");
          // Looks for "command" under shell but creates it under open, so a fresh install always
          // writes shell\open\command.
          RegistryKey rk_Command = rk_Shell.OpenSubKey("command", true) ?? rk_Open.CreateSubKey("command");
          rk_Command.SetValue(null, Command);
          rk_Command.Close();
          rk_Open.Close();
          rk_Shell.Close();

          rk_Sub.SetValue(null, "URL:" + Name + " URL Protocol Handler");
          rk_Sub.Close();
          rk_Classes.Close();
        }
        applicationClasses.Close();
      }
      else {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Indicates what registry key the install should be using (local machine or current user)
    /// </summary>
    /// <returns>returns the registry key to use (local machine, current user, or null if the person batch install and lacks rights)</returns>
    private RegistryKey GetRootRegistry() {

      // For all users, admins write to HKLM; other members of Users quietly fall back to HKCU.
      if (this.AllUsers == "1") {
        // determine if user is admin or user
        WindowsPrincipal currentUser = new WindowsPrincipal(WindowsIdentity.GetCurrent());

        if (currentUser.IsInRole(WindowsBuiltInRole.Administrator)) {
          //admins always can install for all users
          return Registry.LocalMachine;
        }

        if (!currentUser.IsInRole(WindowsBuiltInRole.User)) {
          return  null;
        }

        return Registry.CurrentUser;
      }
      
      return Registry.CurrentUser;
    }


    /// <summary>
    /// Deletes the subkeys and URL protocol handler
    /// </summary>
    /// <param name="Name">protocol name</param>
    /// <returns>success or failure</returns>
    private bool DeleteURLProtocol(string Name) {
      RegistryKey applicationClasses = this.GetRootRegistry();
      if (applicationClasses != null) {
        using (var rk_Classes = applicationClasses.OpenSubKey(@"Software\Classes", true)) {
          using (var rk_DeleteTarget = rk_Classes.OpenSubKey(Name, true)) {
            // Only keys carrying the "URL Protocol" value are deleted, so a non-protocol key with
            // the same name is kept; a missing key still returns true.
            if (rk_DeleteTarget != null && rk_DeleteTarget.GetValue("URL Protocol", null) != null)
            {
              //Recursive delete
              this.DeleteURLProtocol_Recursively(rk_DeleteTarget);
              // Subkeys are emptied first, then the key itself is removed.
              rk_Classes.DeleteSubKey(Name, true);
            }
          }
        }
        applicationClasses.Close();
      }
      else {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Recursively deletes the registry values and subkeys
    /// </summary>
    /// <param name="rk_DeleteKey">key to work with</param>
    private void DeleteURLProtocol_Recursively(RegistryKey rk_DeleteKey) {
      // Depth-first delete: values and children go before the parent key is removed.
      foreach (string ValueKeyName in rk_DeleteKey.GetValueNames()) {
        rk_DeleteKey.DeleteValue(ValueKeyName, false);
      }

      foreach (string SubKeyName in rk_DeleteKey.GetSubKeyNames()) {
        var rk_DeleteSubKey = rk_DeleteKey.OpenSubKey(SubKeyName, true);
        System.Diagnostics.Debug.Assert(rk_DeleteSubKey != null, "rk_DeleteSubKey != null");

        this.DeleteURLProtocol_Recursively(rk_DeleteSubKey);
        rk_DeleteSubKey.Close();
        rk_DeleteKey.DeleteSubKey(SubKeyName, false);
      }
    }
  }
}
