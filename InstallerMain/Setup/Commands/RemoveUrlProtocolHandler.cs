/*
 * Opens Software\Classes of the given hive for writing and looks for the protocol key that
 * CreateUrlProtocol writes. Only when that key carries the "URL Protocol" value is the whole key
 * tree deleted. Execute returns true on every path, including a missing Classes key or protocol
 * key.
 */
using log4net;
using Microsoft.Win32;

namespace ZenlaDex.PACS.Client.Setup.Commands
{
    /// <summary>
    /// Removes the URL protocol key that CreateUrlProtocol wrote. A key of that name without the
    /// "URL Protocol" value is not ours and is kept.
    /// </summary>
    public class RemoveUrlProtocolHandler : IInstallerAction
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.PACS.Client.Setup.Commands.RemoveUrlProtocolHandler");
        private readonly RegistryKey root;

        public RemoveUrlProtocolHandler(RegistryKey root)
        {
            this.root = root;
        }

        public string Name
        {
            get
            {
                return "Remove URL protocol " + CreateUrlProtocol.ProtocolHandlerName;
            }
        }

        public bool Execute()
        {
            // Write access is needed on Classes because the delete runs against this key.
            using (RegistryKey classes = root.OpenSubKey(@"Software\Classes", true))
            {
                if (classes == null)
                {
                    return true;
                }
                // This read-only handle is disposed before the delete.
                using (RegistryKey protocol = classes.OpenSubKey(CreateUrlProtocol.ProtocolHandlerName))
                {
                    // GetValue returns null only for an absent value; the empty string
                    // CreateUrlProtocol writes is not null, so that key is deleted.
                    if (protocol == null || protocol.GetValue("URL Protocol") == null)
                    {
                        return true;
                    }
                }
                log.Info("Execute: Deleting " + classes.Name + @"\" + CreateUrlProtocol.ProtocolHandlerName);
                classes.DeleteSubKeyTree(CreateUrlProtocol.ProtocolHandlerName);
            }
            return true;
        }
    }
}
