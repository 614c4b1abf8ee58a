/*
 * Holds, as constants, the bare file names the installer works with. Callers join them to a folder
 * themselves.
 */
namespace ZenlaDex.PACS.Client.Setup
{
    public class Files
    {
        public const string IntegratedViewer = "impax-client-integrated-viewer.dll";
        public const string QuadratDocConverter = "QuadratMSDocConverter.dll";
        public const string ContextServerWrapper = "htmlcontextserverwrap.dll";
        public const string RegSvr32 = "regsvr32.exe";
        public const string AppStartConfigFile = "AppStart.exe.config";
        public const string MainClientExeFile = "impax-client-main.exe";
        public const string MainClientConfigFile = "impax-client-main.exe.config";
        
        public const string ImpaxSettingsConfig = "ImpaxSettings.config";
        /// <summary>
        /// ConfigureImpaxSettings migrates the file with this name, found under path\version, and
        /// not the one named by ImpaxSettingsConfig.
        /// </summary>
        public const string ImpaxSettingsTemplate = "ImpaxSettings.Template";
        public const string UpdaterConfigFile = "Quatenex.Client.Updater.Service.exe.config";
        public const string VisualCppRuntime = "vcredist_x86.exe";
        public const string SetAcl = "SetACL.exe";
        public const string ReplaceUpdater = "ReplaceUpdater.exe";
        public const string PostProcessorScript = "postrun.vbs";
        public const string WScript = "wscript.exe";
    }
}
