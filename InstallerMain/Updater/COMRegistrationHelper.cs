/*
 * Registers and unregisters COM components for an installer in two ways. Managed assemblies go
 * through RegistrationServices in-process, and native DLL servers are handed to regsvr32 in a
 * silent child process. While a managed assembly loads, a temporary AssemblyResolve handler looks
 * for its dependencies in the same folder, using a static path that the register and unregister
 * methods set before loading. A separate static check reads the class registry to see whether the
 * doc converter COM class points at a DLL under a path containing "Web.Services". All logging goes
 * through one static ILogHelper that only the public constructor sets, so a helper must be
 * constructed before that check is called.
 */
using System;
using System.Runtime.InteropServices;
using System.Reflection;
using System.IO;
using Microsoft.Win32;
using System.Diagnostics;

namespace ZenlaDex.PACS.Client.Updater
{
    public class COMRegistrationHelper
    {
        public const string INTEGRATED_VIEWER_ASSEMBLY = "impax-client-integrated-viewer.dll";
        public const string QUADRAT_DOCCONVERTER_ASSEMBLY = "QuadratMSDocConverter.dll";
        private const string REGSVR32 = "regsvr32.exe";
        /// <summary>
        /// The {0} placeholder takes the DLL's full path inside quotes, so a path with spaces stays
        /// one argument; /s keeps regsvr32 from showing message boxes, and /u in the unregister
        /// form selects unregistration.
        /// </summary>
        private const string RegisterArgsBase = "/s \"{0}\"";
        private const string UnregisterArgsBase = "/s /u \"{0}\"";

        // Static so the static AppServerDocConverterIsRegistered logs where the last constructed helper logs.
        private static ILogHelper logger;

        private COMRegistrationHelper() { }

        /// <summary>
        /// Each construction replaces the shared logger, so every instance and the static check
        /// write to whichever logger was passed most recently.
        /// </summary>
        public COMRegistrationHelper( ILogHelper logger ) {
            COMRegistrationHelper.logger = logger;
        }

        /// <summary>
        /// Folder of the assembly currently being registered or unregistered. It is set before
        /// Assembly.LoadFile so the resolve handler can find dependencies beside the file; it keeps
        /// the last folder used after the call ends.
        /// </summary>
        private static string asmLocation;

        /// <summary>
        /// Returns false when the file is missing; otherwise it returns what RegistrationServices
        /// reports. SetCodeBase writes the file's location into the registry so COM clients can
        /// load the assembly from its install folder.
        /// </summary>
        public static bool RegisterAssembly( FileInfo activeXDLL ) {

            try {
                if (!activeXDLL.Exists) {
                    return false;
                }

                // The handler stays attached only while the assembly loads and registers; the
                // finally block detaches it even when loading or registration throws, and on the
                // early false return the removal of a never-added handler does nothing.
                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                asmLocation = activeXDLL.Directory.FullName;

                RegistrationServices registrationServices = new RegistrationServices();
                Assembly assembly = Assembly.LoadFile(activeXDLL.FullName);
                return registrationServices.RegisterAssembly( assembly, AssemblyRegistrationFlags.SetCodeBase );
            }
            finally {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
        }

        /// <summary>
        /// Works like RegisterAssembly, with the same resolve handler and folder, but removes the
        /// assembly's COM registration instead.
        /// </summary>
        public static bool UnregisterAssembly(FileInfo activeXDLL) {

            try {
                if (!activeXDLL.Exists) {
                    return false;
                }

                AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
                asmLocation = activeXDLL.Directory.FullName;

                RegistrationServices registrationServices = new RegistrationServices();
                Assembly assembly = Assembly.LoadFile(activeXDLL.FullName);
                return registrationServices.UnregisterAssembly( assembly );
            }
            finally {
                AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            }
        }

        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args) {
            string assemblyFile = args.Name;	//format is "ProdRef.COMClient, Version=6.6.1.0, Culture=neutral, PublicKeyToken=21c12be6310b7aeb, processorArchitecture=X86"
            if (assemblyFile.IndexOf(',') != -1) {
                assemblyFile = args.Name.Split(',')[0] + ".dll";
            }
            else {
                assemblyFile = args.Name + ".dll";
            }
            string assemblyPath = Path.Combine( asmLocation, assemblyFile );	//this is known to work as we enter with a full path
            FileInfo assemblyFileInfo = new FileInfo(assemblyPath);
            if (assemblyFileInfo.Exists) {
                return Assembly.LoadFile(assemblyPath);
            }

            return null;
        }

        /// <summary>
        /// Follows two registry hops: the ProgID's CLSID default value gives the class ID, then
        /// CLSID\{id}\InprocServer32's default value gives the DLL path. Any missing key or empty
        /// value returns false, as does any exception, which is logged rather than thrown.
        /// </summary>
        public static bool AppServerDocConverterIsRegistered() {
            logger.LogMessageDebug("AppServerDocConverterIsRegistered: About to check if the QuadratMSDocConverter DLL is registered by the App Server");
            try {
                using (RegistryKey root = Registry.ClassesRoot) {
                    string subKeyName = "QuadratMSDocConverter.MSDocConverter\\CLSID";
                    RegistryKey subKey = root.OpenSubKey(subKeyName);
                    if (subKey == null) {
                        logger.LogMessageDebug("AppServerDocConverterIsRegistered: QuadratMSDocConverter is not registered");
                        return false;
                    }

                    // An empty name reads the key's default value; a value of another type becomes
                    // null through the as cast and is treated like a missing one.
                    string classID = subKey.GetValue("") as string;
                    subKey.Close();
                    if (classID == null || classID.Length == 0) {
                        logger.LogMessageDebug("AppServerDocConverterIsRegistered: QuadratMSDocConverter appears to be only partially registered: It has no classID");
                        return false;
                    }

                    logger.LogMessageDebug("Class ID is " + classID);
                    string classSubKeyName = string.Format("CLSID\\{0}\\InprocServer32", classID);
                    RegistryKey classSubKey = root.OpenSubKey(classSubKeyName);
                    if ( classSubKey == null ) {
                        logger.LogMessageDebug("AppServerDocConverterIsRegistered: " + string.Format("QuadrarMSDocConverter appears to parially registered: Could not find the {0} subKey", classSubKeyName));
                        return false;
                    }

                    string dllPath = classSubKey.GetValue("") as string;
                    classSubKey.Close();
                    if (dllPath == null || dllPath.Length == 0 ) {
                        logger.LogMessageDebug("AppServerDocConverterIsRegistered: QuadratMSDocConverter appears to be only partially registered: No path could be found");
                        return false;
                    }

                    logger.LogMessageDebug("AppServerDocConverterIsRegistered: The QuadratMSDocConverter DLL is registered from the path " + dllPath);
                    // The match is case-sensitive, so a path spelled with other casing falls
                    // through to false.
                    if (dllPath.IndexOf("Web.Services") > -1) {
                        logger.LogMessageDebug("AppServerDocConverterIsRegistered: The QuadratMSDocConverter DLL appears to be registered from an App Server install");
                        return true;
                    }

                    logger.LogMessageDebug("AppServerDocConverterIsRegistered: The QuadratMSDocConverter DLL is registered, but not from an App Server installation");
                }
            }
            catch (Exception ex) {
                logger.LogMessageError("AppServerDocConverterIsRegistered: Could not read QuadratMSDocConverter information from registy", ex);
            }

            return false;               
        }

        /// <summary>
        /// Runs regsvr32 without a window and blocks until it exits. The exit code is not read, so
        /// the finish message is logged however regsvr32 ended, and only a failure to start the
        /// process reaches the catch.
        /// </summary>
        public void RegisterDLLServer(FileInfo dllToRegister) {
            logger.LogMessageDebug("Will attempt to register DLL " + dllToRegister.FullName);
            try {
                ProcessStartInfo psi = new ProcessStartInfo(REGSVR32, string.Format(RegisterArgsBase, dllToRegister.FullName));
                psi.CreateNoWindow = true;
                psi.ErrorDialog = false;
                psi.UseShellExecute = false;
                Process process = Process.Start(psi);
                process.WaitForExit();
                process.Dispose();
                logger.LogMessageDebug("Finished registering DLL");
            }
            catch (Exception ex) {
                logger.LogMessageError("Caught exception trying to register DLL", ex);
            }
        }

        /// <summary>
        /// Same steps as RegisterDLLServer, with the /u arguments so regsvr32 removes the DLL's
        /// registration.
        /// </summary>
        public void UnregisterDLLServer(FileInfo dllToUnregister) {
            logger.LogMessageDebug("Will attempt to unregister DLL " + dllToUnregister.FullName);
            try {
                ProcessStartInfo psi = new ProcessStartInfo(REGSVR32, string.Format(UnregisterArgsBase, dllToUnregister.FullName));
                psi.CreateNoWindow = true;
                psi.ErrorDialog = false;
                psi.UseShellExecute = false;
                Process process = Process.Start(psi);
                process.WaitForExit();
                process.Dispose();
                logger.LogMessageDebug("Finished unregistering DLL");
            }
            catch (Exception ex) {
                logger.LogMessageError("Caught exception trying to unregister DLL", ex);
            }
        }
    }

    /// <summary>
    /// Logging sink handed to the constructor; the helper writes a debug message for each step and
    /// an error message together with any caught exception.
    /// </summary>
    public interface ILogHelper {
        void LogMessageDebug( string message );
        void LogMessageInfo( string message );
        void LogMessageError( string message );
        void LogMessageError( string message, Exception ex );
    }
}
