namespace ZenlaDex.PACS.Client.Updater {

  using System;
  using Microsoft.Win32;
  using ZenlaDex.PACS.Client.Installer;
  using ZenlaDex.PACS.Client.Setup.Commands;

  /// <summary>
  /// The purpose of this class is to manage Registry keys associated
  /// with COM GDI counters. Default values are not suitible
  /// when more than 10,000 GDI objects are being used.
  /// </summary>
  public class GDIRegistrySetter : IInstallerAction {
    public string Name {
      get { return "Set GDI and USER handle quotas"; }
    }

    /// <summary>
    /// Installer step: failures are only logged, as in SetRegGDICounters.
    /// </summary>
    public bool Execute() {
      SetRegGDICounters(new InstallerLogHelper());
      return true;
    }

    /// <summary>
    /// Sets the process and user handle quotas to the appropriate values
    /// for Win2000 or greater since these are the only values supported
    /// by this application. (GDI objects are process specific and USER
    /// objects are user specific)
    /// </summary>
    /// <param name="logger">logger service to use</param>
    public static void SetRegGDICounters(ILogHelper logger) {
      // Only assigned after the version checks below; an OS with major version below 5 returns
      // before any registry write.
      int GDIQuotaValue;
      OperatingSystem OS = Environment.OSVersion;

      // not clear what value should be used for gdi process handle quota     
      if (OS.Version.Major < 5) //win 95, win 98, winNT 4.0 
      {
        logger.LogMessageError("This is an unsupported Operating System.  GDIProcessHandleQuota not set");
        return;
      }
      if (OS.Version.Major == 5 && OS.Version.Minor == 0) //win2000
      {
        // Windows 2000 (5.0) gets 0x4000 (16384) GDI handles; every later version gets 0x8000
        // (32768).
        GDIQuotaValue = 0x4000;
      }
      else // win2003, winxp
      {
        GDIQuotaValue = 0x8000;
      }

      //sets the key in local machine
      RegistryKey HKLM = Registry.LocalMachine;

      try {
        // Needs write access to HKLM; without admin rights this throws and is logged by the catch,
        // so install continues without raising limits.
        using (RegistryKey rkGDIHandleKey = HKLM.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows", true)) {
        rkGDIHandleKey.SetValue("GDIProcessHandleQuota", GDIQuotaValue);
        logger.LogMessageDebug(string.Format("Set {0} to {1} in registry key {2}", "GDIProcessHandleQuota", GDIQuotaValue, rkGDIHandleKey.Name));
        // The USER handle quota is always 0x4000 (16384), whatever the OS version.
        rkGDIHandleKey.SetValue("UserProcessHandleQuota", 0x4000);
        logger.LogMessageDebug(string.Format("Set {0} to {1} in registry key {2}", "UserProcessHandleQuota", 0x4000, rkGDIHandleKey.Name));
        }
      }
      catch (Exception e) //unable to set registry key
      {
        // Failure is logged, never rethrown, so the caller cannot tell whether the quotas were
        // set.
        logger.LogMessageError(string.Format("ERROR: Could not set {0} and {1} in registry key: HKEY_LOCAL_MACHINE\\{2}", "GDIProcessHandleQuota", "UserProcessHandleQuota", @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows"), e);
      }
    }
  }
}
