using System;
using Microsoft.Win32;
using System.Windows.Forms;
using log4net;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// A static class to encapsulate the Voxar 3D settings, like the Voxar executable path and
    /// the startup command line.
    /// </summary>
    /// <IsComplete>No known missing tests</IsComplete>
    /// <UnitTestCoverageList>
    ///     <UnitTestCoverage covered="yes">Test the POST command line: VoxarSettings_TestSettingsPost</UnitTestCoverage>
    ///     <UnitTestCoverage covered="yes">Test the color mode settings: VoxarSettings_TestSettingsColorMode</UnitTestCoverage>
    ///     <UnitTestCoverage covered="yes">Test options disablement: VoxarSettings_TestSettingsDisabledFunctionsXpRole, VoxarSettings_TestSettingsDisabledFunctionsNatPhysicianRole, VoxarSettings_TestSettingsDisabledFunctionsAdministratorRole</UnitTestCoverage>
    /// </UnitTestCoverageList>
    internal sealed class Settings
    {
        /// <summary>
        /// Holds the Voxar 3D executable path and command line; both are computed once in the
        /// constructor, and errors there are reported to the user rather than thrown.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ZenlaDex.Pacs.VoxarIntegration.Settings));

        private string voxar3dPath = String.Empty;
        private string voxar3dCmdLine = "";

        // Assume a 4:3 resolution screen - window size settings
        private int left = 0;
        private int top = 0;
        private int right = 1024;
        private int bottom = 768;


        /// <summary>
        /// Defines Voxar3d color handling.
        /// </summary>
        public enum ColorMode
        {
            Autodetect,
            ForceColor,         // Force Voxar3d to load all images in full color mode
            ForceGrayscale      // Force Voxar3d to load all images as grayscale
        };

        private ColorMode colorMode = ColorMode.Autodetect;



        /// <summary>
        /// Class constructor.
        /// </summary>
        public Settings()
        {
            // Compute the Voxar 3D path and command line
            try
            {
                // If path lookup throws, the command line is never built and stays empty.
                voxar3dPath = SetupVoxar3dPath();
                voxar3dCmdLine = SetupVoxar3dCmdLine();
            }
            catch (VoxarIntegrationException Ex)
            {
                ExceptionLogger.LogException(Ex, "Voxar Integration Error", true);
                // Silent integration errors are logged only; every other error also shows a
                // dialog.
                if (!Ex.Silent)
                    GenericDialog.Show(null, "Voxar Integration Error", "", GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
            }
            // Catch any other exception
            catch (Exception Ex)
            {
                ExceptionLogger.LogException(Ex, "Unexpected Error", true);
                GenericDialog.Show(null, "Unexpected Error", "", GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Property to read the V3d executable path
        /// </summary>
        public string Voxar3dPath
        {
            get
            {
                // Since the V3d path is needed to show the bundle, retrieve it the first time it is
                // requested.

                if (voxar3dPath == String.Empty)
                {
                    try
                    {
                        voxar3dPath = SetupVoxar3dPath();
                    }
                    catch
                    {
                        // return an empty string
                        return String.Empty;
                    }
                }
                return voxar3dPath;
            }
        }

        /// <summary>
        /// Property to retrieve the V3d startup command line
        /// </summary>
        public string Voxar3dCmdLine
        {
            get
            {
                return voxar3dCmdLine;
            }
        }


        /// <summary>
        /// This routine looks up the Voxar executable path in the registry.
        /// </summary>
        /// <returns>The Voxar's executable path.</returns>
        private string SetupVoxar3dPath()
        {
            // If the path was already discovered, return it
            if ((voxar3dPath != null) && (voxar3dPath != ""))
                return voxar3dPath;


            string V3dFullPath = String.Empty;
            // open key for file path
            string keyName = "Software\\Voxar\\Voxar 3D";
            RegistryKey registryKey = null;
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(keyName);
            }
            catch (Exception ex)
            {
                log.Debug("SetupVoxar3dPath(): " + ex.Message);
            }
            if (registryKey != null)
            {
                // on 64-bit systems, this behaves differently than on 32-bit systems:
                //  * the actual key for 64-bit systems is located under HKEY_LOCAL_MACHINE/SOFTWARE/Wow6432Node/Voxar/Voxar 3D
                //  * the above key resolves to the 64-bit system's 32-bit compatibility layer
                // and that resolution will be
                // handled directly by Windows, so no code needs to be added for that here.
                V3dFullPath = (string)registryKey.GetValue("V3dPath");
                registryKey.Close();
                registryKey = null;
                // A missing value leaves V3dFullPath null, so the code falls through to the
                // installer-component key below.
                if (V3dFullPath != null)
                {
                    // the path might be incomplete
                    if (V3dFullPath.IndexOf("Voxar3D.exe") < 0)
                        V3dFullPath += "\\Voxar3D.exe";

                    return V3dFullPath;
                }
            }

            // open key for file path
            keyName = "Software\\Microsoft\\Windows\\CurrentVersion\\Installer\\UserData\\S-1-5-18\\Components\\F5A635DB2E3892348809D18443D7048D";
            try
            {
                registryKey = Registry.LocalMachine.OpenSubKey(keyName);
            }
            catch (Exception ex)
            {
                log.Debug("SetupVoxar3dPath(): " + ex.Message);
            }
            if (registryKey != null)
            {
                V3dFullPath = (string)registryKey.GetValue("D8E37DFEE0990AE4886705C51003B5E5");
                registryKey.Close();
            }
            // Returns an empty string, never null, when neither key yields a path, so callers can
            // test against String.Empty.
            if (registryKey == null || V3dFullPath == null)
            {
                log.Debug("SetupVoxar3dPath(): Could not open registry key " + keyName + ", this is probably because you do not have Voxar 3D installed at the client");
                V3dFullPath = string.Empty;
            }

            return V3dFullPath;

        }


        /// <summary>
        /// This routine defines and sets up the Voxar3D startup command line.
        /// </summary>
        /// <returns>The selected command line</returns>
        public string SetupVoxar3dCmdLine()
        {
            // compute default image display screen position
            int NumberOfScreens = ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen // this will be the left monitor
                + (ApplicationConfiguration.Current.GuiSetup.NumberOfMonitorsForImageDisplay - 1); // take the right (=last) monitor

            // check if the Voxar window should be placed on the extended monitor?
            // is the Voxar window on a seperate monitor?
            bool VoxarOnExtMonitor = ApplicationConfiguration.Current.VoxarOnExtendedMonitor;
            if (VoxarOnExtMonitor)
            {
                log.Debug("SetupVoxar3dCmdLine(): placing Voxar window on the extended monitor.");
                // The extended-monitor setting replaces the computed index entirely.
                NumberOfScreens = ApplicationConfiguration.Current.GuiSetup.DisplayExtendedMonitor;
            }

            if (NumberOfScreens >= 0 && NumberOfScreens < SortedScreen.AllScreens.Length)
            {
                left = SortedScreen.AllScreens[NumberOfScreens].Bounds.Left;
                top = SortedScreen.AllScreens[NumberOfScreens].Bounds.Top;
                // Right and bottom are built from the screen's origin plus its working-area size,
                // so the taskbar height is left out; a 1920x1080 screen at 0,0 with a 40-pixel
                // taskbar gives 0,0,1920,1040.
                right = left + SortedScreen.AllScreens[NumberOfScreens].WorkingArea.Width;
                bottom = top + SortedScreen.AllScreens[NumberOfScreens].WorkingArea.Height;
            }
            
            // Base command line
            string CmdLine = "/var= /inboxonstartup=no /warnings=no ";

            // Adjust Voxar window position to cover application work area
            log.Debug("SetupVoxar3dCmdLine():  Positioning Voxar window at {" + left + "," + top + "," + right + "," + bottom + "}");
            // A trailing space separates the screen area from any following color switch.
            CmdLine += "/fixedscreenarea=" + left + "," + top + "," + right + "," + bottom + " ";

            // Adjust Voxar 3D color functionality
            if (this.colorMode == ColorMode.ForceColor)
            {
                CmdLine += "/forcecolor ";
            }
            else if (this.colorMode == ColorMode.ForceGrayscale)
            {
                CmdLine += "/forcegrayscale ";
            }

            // Disable VoxarTools based on License and Roles
            CmdLine += GetDisabledOptions();

            return CmdLine;
        }

        private string GetDisabledOptions()
        {
            // Pushcapture and slices are always disabled; the 3D tools and color are added to the
            // list only for users without 3D authorization.
            string returnValue = " /disable=pushcapture";

            // disable Slices
            returnValue += ",slices";

            // Disable 3D options for users without 3D authorization
            if (!LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.IMAGE_AREA.3D"))
            {
                returnValue += ",3dreview,3dtargetedreview,3dsegmentation,vesselmetrix";
                returnValue += ",color";
            }

            return returnValue;
        }
    }
}
