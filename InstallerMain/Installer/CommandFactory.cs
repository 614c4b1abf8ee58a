/*
 * Picks the ordered list of installer actions from the parsed command-line flags: the install list
 * when the install flag is present, otherwise the uninstall list, otherwise an empty list. Each
 * list is built fresh on every read, so every action captures the CommandLineWrapper values as
 * they are at that moment. Main runs the actions in list order.
 */
using System.Collections.Generic;
using ZenlaDex.PACS.Client.Setup;
using ZenlaDex.PACS.Client.Setup.Commands;
using ZenlaDex.PACS.Client.Updater;

namespace ZenlaDex.PACS.Client.Installer
{
    /// <summary>
    /// Provides a factory to get the commands for a client install or uninstall.
    /// </summary>
    public class CommandFactory
    {
        /// <summary>
        /// Provides the lsit of commands to execute on the client.
        /// </summary>
        public static List<IInstallerAction> Commands
        {
            get
            {
                // Install is tested first, so if both flags were given the install list would win;
                // Main rejects that combination before it reads this property.
                if (CommandLineWrapper.Install)
                {
                    return InstallCommands;
                }

                if (CommandLineWrapper.Uninstall)
                {
                    return UninstallCommands;
                }

                // With neither flag, Main's loop would run nothing and report success; Main stops
                // earlier, because ContainsRequiredArguments fails in that case.
                return new List<IInstallerAction>();
            }
        }

        private static List<IInstallerAction> InstallCommands
        {
            get
            {
                // Order matters: during an install Main stops at the first failing action, so
                // RegistryVersionSetter, placed last, runs only after every earlier step has
                // succeeded.
                return new List<IInstallerAction>
                {
                    new UpdateAppStartConfig(
                        CommandLineWrapper.InstallDirectory, CommandLineWrapper.Version
                        ),
                    new ConfigureImpaxSettings(
                        CommandLineWrapper.InstallDirectory, CommandLineWrapper.Version, CommandLineWrapper.AppServer, 
                        CommandLineWrapper.AuthenticationType
                        ),
                    new ConfigureUpdater(CommandLineWrapper.InstallDirectory),
                    new CreateUrlProtocol(CommandLineWrapper.RootRegistry, CommandLineWrapper.VersionPath),
                    new GDIRegistrySetter(),
                    new RegisterTypeLib(CommandLineWrapper.VersionPath, Files.IntegratedViewer),
                    // As in CustomActions.Install: the doc converter is registered only where the App Server's copy is not.
                    new RegisterDllServer(CommandLineWrapper.VersionPath, Files.QuadratDocConverter, () => !COMRegistrationHelper.AppServerDocConverterIsRegistered()),
                    new RegisterDllServer(CommandLineWrapper.VersionPath, Files.ContextServerWrapper, () => { return true; }), 
                    new ExecutableCopier(CommandLineWrapper.VersionPath),
                    new RegistryVersionSetter(CommandLineWrapper.VersionPath),
                };
            }
        }

        private static List<IInstallerAction> UninstallCommands
        {
            get
            {
                // During an uninstall Main logs failures and carries on, so each of these four
                // removals is attempted even if an earlier one fails.
                return new List<IInstallerAction>
                {
                    new RemoveUrlProtocolHandler(CommandLineWrapper.RootRegistry),
                    new UnregisterTypeLib(CommandLineWrapper.VersionPath, Files.IntegratedViewer),
                    // Nor unregistered where the App Server's copy is registered.
                    new UnregisterDllServer(CommandLineWrapper.VersionPath, Files.QuadratDocConverter, () => !COMRegistrationHelper.AppServerDocConverterIsRegistered()),
                    new UnregisterDllServer(CommandLineWrapper.VersionPath, Files.ContextServerWrapper, () => { return true; })
                };
            }
        }
    }
}
