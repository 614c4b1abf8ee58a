// Stand-in for Managed DirectX (Microsoft.DirectX.DirectXException): the error the DirectX stand-ins raise.
using System;

namespace Microsoft.DirectX
{
    public class DirectXException : ApplicationException
    {
        public DirectXException() { }
        public DirectXException(string message) : base(message) { ErrorString = message; }
        public int ErrorCode { get; set; }
        public string ErrorString { get; set; }
    }
}
