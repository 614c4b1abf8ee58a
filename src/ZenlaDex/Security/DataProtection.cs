using System.Security.Cryptography;

namespace ZenlaDex.Security
{
    /// <summary>
    /// Decrypts values that were protected with DPAPI for the local machine, such as passwords in
    /// configuration files.
    /// </summary>
    public static class DataProtection
    {
        public static byte[] DecryptLocalMachine(byte[] cipherValue, byte[] entropy)
        {
            return ProtectedData.Unprotect(cipherValue, entropy, DataProtectionScope.LocalMachine);
        }
    }
}
