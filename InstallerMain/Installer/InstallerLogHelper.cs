/*
 * Passes each ILogHelper call to the matching static InstallerMain logging method, so installer
 * code can log through the interface.
 */
namespace ZenlaDex.PACS.Client.Installer {
  using ZenlaDex.PACS.Client.Updater;

  public class InstallerLogHelper : ILogHelper {
    public void LogMessageDebug(string message) {
      InstallerMain.logDebug(message);
    }

    public void LogMessageInfo(string message) {
      InstallerMain.logInfo(message);
    }

    public void LogMessageError(string message) {
      InstallerMain.logError(message);
    }

    /// <summary>
    /// This overload hands the exception on together with the message.
    /// </summary>
    public void LogMessageError(string message, System.Exception ex) {
      InstallerMain.logError(message, ex);
    }
  }
}
