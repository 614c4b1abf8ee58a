using System;
using System.IO;
using System.Security.Principal;
using ZenlaDex.PACS.Client.Setup;
using log4net;
using Microsoft.Win32;

namespace ZenlaDex.PACS.Client.Installer
{
    /// <summary>
    /// Provides a singleton-like wrapper around the command line arguments that the installer may pass in.  Provides functionality
    /// that operates on the command line arguments such as determining the install drive.
    /// </summary>
    public static class CommandLineWrapper
    {
        /// <summary>
        /// Parsed once in the static constructor and shared by every property below.
        /// </summary>
        private static readonly CommandLineArguments commandLine;
        private static readonly ILog log;

        static CommandLineWrapper()
        {
            log = LogManager.GetLogger("ZenlaDex.PACS.Client.Installer.CommandLineWrapper");
            // The raw command line is logged before it is parsed, so bad input can still be traced
            // if parsing throws.
            log.Info("CommandLineWrapper: Command line arguments: " + Environment.CommandLine);
            commandLine = new CommandLineArguments(Environment.CommandLine);
        }

        /// <summary>
        /// Determines whether we are performing an install or uninstall.
        /// </summary>
        public static bool Install
        {
            // Only the presence of -install counts. Any value given with it is ignored.
            get
            {
                return (null != commandLine["install"]);
            }
        }

        /// <summary>
        /// Determines whether we are performing an install or uninstall.
        /// </summary>
        public static bool Uninstall
        {
            get
            {
                return (null != commandLine["uninstall"]);
            }
        }

        /// <summary>
        /// The directory we are installing to.
        /// </summary>
        public static string InstallDirectory
        {
            get
            {
                // This may be null when -d is absent. ContainsRequiredArguments rejects null or
                // empty here for both install and uninstall.
                return commandLine["d"];
            }
        }

        /// <summary>
        /// The version being installed.
        /// </summary>
        public static string Version
        {
            get
            {
                return commandLine["v"];
            }
        }

        /// <summary>
        /// The directory for this particular version of the client
        /// (InstallDirectory/Version).
        /// </summary>
        public static string VersionPath
        {
            get
            {
                // Path.Combine throws on a null argument, so this should only be read after
                // ContainsRequiredArguments has passed. Example: "C:\Client" and "5.0" give
                // "C:\Client\5.0".
                return Path.Combine(InstallDirectory, Version);
            }
        }

        /// <summary>
        /// The App Server to set in Impax.settings
        /// </summary>
        public static string AppServer
        {
            get
            {
                return commandLine["as"];
            }
        }

        /// <summary>
        /// The authentication type to set in Impax.settings
        /// </summary>
        public static AuthenticationType AuthenticationType
        {
            get
            {
                string authenticationType = commandLine["auth"];
                // Only "2" and "3" map to a known type. A missing flag or any other value, such as
                // "1", falls through to Unknown rather than failing.
                // The codes name InformationSystems (2: the product's own login) and ActiveDirectory (3: the Windows login).
                switch (authenticationType)
                {
                    case "2":
                        return AuthenticationType.Impax;
                    case "3":
                        return AuthenticationType.Windows;
                    default:
                        return AuthenticationType.Unknown;
                }
            }
        }

        /// <summary>
        /// Whether or not we should register for all users.  This has no effect unless we're running
        /// with elevated privileges.
        /// </summary>
        public static bool AllUsers
        {
            get
            {
                // Only the exact value "1" turns this on. Values like "true" or "yes" leave it
                // off.
                return (commandLine["a"] == "1");
            }
        }

        /// <summary>
        /// Determines which registry hive to use based on -a flag and whether the user can install
        /// for all users.
        /// </summary>
        public static RegistryKey RootRegistry
        {
            get
            {
                // Asking for all users falls back to the current user's hive when the process
                // isn't an administrator, so the same command line can write to different hives
                // depending on who runs it.
                if (AllUsers)
                {
                    WindowsIdentity current = WindowsIdentity.GetCurrent();
                    if (current == null)
                    {
                        throw new ApplicationException("Could not determine Windows Identity");
                    }
                    var principal = new WindowsPrincipal(current);
                    if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                    {
                        return Registry.LocalMachine;
                    }
                }
                return Registry.CurrentUser;
            }
        }

        /// <summary>
        /// Determine whether or not the command line contained enough arguments
        /// to proceed with an install or uninstall.
        /// </summary>
        public static bool ContainsRequiredArguments
        {
            get
            {
                // Exactly one of -install and -uninstall must be present.
                if (!Install && !Uninstall)
                {
                    log.Error("ContainsRequiredArguments: Must provide one of these arguments: -install, -uninstall");
                    return false;
                }

                if (Install && Uninstall)
                {
                    log.Error("ContainsRequiredArguments: We can't both install and uninstall");
                    return false;
                }

                if (Install)
                {
                    if (string.IsNullOrEmpty(InstallDirectory))
                    {
                        log.Error("ContainsRequiredArguments: Required install directory argument (-d) was not passed in");
                        return false;
                    }
                    if (string.IsNullOrEmpty(Version))
                    {
                        log.Error("ContainsRequiredArguments: Required version argument (-v) was not passed in");
                        return false;
                    }
                    // The App Server is required only for install. Removal needs just the
                    // directory and version to locate what it unregisters.
                    if (string.IsNullOrEmpty(AppServer))
                    {
                        log.Error("ContainsRequiredArguments: Required App Server argument (-as) was not passed in");
                        return false;
                    }
                }

                if (Uninstall)
                {
                    if (string.IsNullOrEmpty(InstallDirectory))
                    {
                        log.Error("ContainsRequiredArguments: Required install directory argument (-d) was not passed in");
                        return false;
                    }
                    if (string.IsNullOrEmpty(Version))
                    {
                        log.Error("ContainsRequiredArguments: Required version argument (-v) was not passed in");
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
