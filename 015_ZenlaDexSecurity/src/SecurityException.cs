using System;

namespace ZenlaDex.Security
{
    /// <summary>
    /// Raised when the current user is not authorized for a function; the function authorizers hand
    /// it back (out parameter) or throw it.
    /// </summary>
    [Serializable]
    public class SecurityException : ApplicationException
    {
        public SecurityException(string message) : base(message)
        {
        }
    }
}
