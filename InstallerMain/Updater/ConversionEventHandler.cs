namespace ZenlaDex.PACS.Client.Updater {
  using System.Reflection;
  using System.Runtime.InteropServices;

  /// <summary>
  /// Called during the assembly to TypeLibrary Process
  /// This is not being used for anything throughout this class
  /// but this class is part of the requirments for converting
  /// assemblies to TypeLibraries.
  /// </summary>
  [ComVisible(false)]
  public class ConversionEventHandler : ITypeLibExporterNotifySink {
    /// <summary>
    /// Empty interop ReportEvent method
    /// </summary>
    /// <param name="eventKind">event kind</param>
    /// <param name="eventCode">event code</param>
    /// <param name="eventMsg">event message</param>
    public void ReportEvent(ExporterEventKind eventKind,
                            int eventCode,
                            string eventMsg) {
    }

    /// <summary>
    /// Returns null
    /// </summary>
    /// <param name="asm">unused</param>
    /// <returns>null</returns>
    public object ResolveRef(Assembly asm) {
      // Returning null means referenced assemblies are not converted along with this one.
      return null;
    }
  }
}
