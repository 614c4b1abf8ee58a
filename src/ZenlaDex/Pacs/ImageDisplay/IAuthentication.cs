using System.Runtime.InteropServices;

namespace ZenlaDex.Pacs.ImageDisplay
{
    //
    // Interface for the Authentication Class
    //
    public interface IAuthentication
    {
        /// <summary>
        /// The flag chooses between encoded and raw ticket forms.
        /// </summary>
        string GetTicket([MarshalAs(UnmanagedType.U1)] bool isEncoded);
    }
}
