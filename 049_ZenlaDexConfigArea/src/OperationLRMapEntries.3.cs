using System.Security.Permissions;

using log4net;
using ZenlaDex.LR;
using ZenlaDex.Common.Data.Diagnostics.Constants;
namespace ZenlaDex.ConfigArea
{
    partial class OperationLRMapEntries
    {
        /// <summary>
        /// Public parameterless constructor; its body performs no initialization of its own.
        /// </summary>
        public OperationLRMapEntries() { }
    }
}
