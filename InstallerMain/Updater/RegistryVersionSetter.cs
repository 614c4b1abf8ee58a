/*
 * Rewrites the product name and version that Windows shows for the installed client, taking them
 * from the file version of the main client executable. Execute builds that executable's path from
 * the version folder given to the constructor. SetRegistryVersion then scans the Windows Installer
 * product keys under HKCR and the Uninstall keys under HKLM for names starting with "QUATENEX
 * IMPAX Client" or equal to "IMPAX Client". Any exception ends the scan but is only logged, so
 * callers carry on.
 */
namespace ZenlaDex.PACS.Client.Updater {
  using System.Diagnostics;

  using System.IO;
  using Microsoft.Win32;
  using ZenlaDex.PACS.Client.Installer;
  using ZenlaDex.PACS.Client.Setup;
  using ZenlaDex.PACS.Client.Setup.Commands;

  internal class RegistryVersionSetter : IInstallerAction {
    private readonly string versionPath;

    public RegistryVersionSetter(string versionPath) {
      this.versionPath = versionPath;
    }

    public string Name {
      get { return "Set the product version in the registry"; }
    }

    /// <summary>
    /// Installer step: takes the version of the main client exe in the version folder; failures
    /// are only logged, as in SetRegistryVersion.
    /// </summary>
    public bool Execute() {
      SetRegistryVersion(new InstallerLogHelper(), Path.Combine(versionPath, Files.MainClientExeFile));
      return true;
    }

    public static void SetRegistryVersion(ILogHelper logger, string mainExe) {
      RegistryKey HKLM = Registry.LocalMachine;
      RegistryKey HKCR = Registry.ClassesRoot;

      try {
        // set product info based on contents of registry
        string clientVersion = FileVersionInfo.GetVersionInfo(mainExe).FileVersion;
        string appName = "QUATENEX IMPAX Client " + clientVersion;

        logger.LogMessageInfo(string.Format("Will set Product Name to {0} and Product Version to {1}", appName, clientVersion));

        // the Installer config part
        using (var rkPackages = HKCR.OpenSubKey("Installer\\Products", true)) {
          // Only the first matching product whose name differs from appName is renamed, and the
          // break ends the scan there. A match that already carries appName is skipped and the
          // scan goes on.
          foreach (string productName in rkPackages.GetSubKeyNames()) {
            using (RegistryKey rkProduct = rkPackages.OpenSubKey(productName, true)) {
              object oldProductName = rkProduct.GetValue("ProductName");
              if (oldProductName != null && (oldProductName is string) && (((string)oldProductName).StartsWith("QUATENEX IMPAX Client") || (string)oldProductName == "IMPAX Client")) {
                string currentProductName = rkProduct.GetValue("ProductName") as string;
                if (currentProductName != null && currentProductName != appName && currentProductName.Length > 0) {
                  rkProduct.SetValue("ProductName", appName);
                  break;
                }
              }
            }
          }
        }

        // the Add/Remove Programs and config part
        using (RegistryKey dir = HKLM.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall", true)) {
          foreach (string name in dir.GetSubKeyNames()) {
            using (RegistryKey subkey = dir.OpenSubKey(name, true)) {
              object oldProductName = subkey.GetValue("DisplayName");
              if (oldProductName != null && (oldProductName is string) && (((string)oldProductName).StartsWith("QUATENEX IMPAX Client") || (string)oldProductName=="IMPAX Client")) {
                string version = subkey.GetValue("DisplayVersion") as string;
                string progName = subkey.GetValue("DisplayName") as string;

                // Convert.ToInt32 on a char yields its character code, not its digit. A
                // DisplayVersion of "5.2" therefore compares 53 against 6.
                if (version != null && version != clientVersion && version.Length > 0 && System.Convert.ToInt32(version[0]) >= 6) {
                  subkey.SetValue("DisplayVersion", clientVersion);
                }
                if (progName != null && progName != appName && progName.Length > 0) {
                  subkey.SetValue("DisplayName", appName);
                }
                // progName and version were read before the writes. The scan stops at the first
                // matching entry where either value actually changed, while an entry that is
                // already up to date lets the loop continue.
                if (progName != (subkey.GetValue("DisplayName") as string) || version != (subkey.GetValue("DisplayVersion") as string)) {
                  break;
                }
              }
            }
          }
        }
      }
      catch (System.Exception e) {
        // Execute still returns true after this, and CustomActions.Install goes on to report
        // success.
        logger.LogMessageError("Unable to update the IMPAX version in the Add/Remove Programs registry key.", e);
      }
    }
  }
}
