/*
 * Gives OperationLRMapEntries a public parameterless constructor whose body is empty.
 */
using System.Security.Permissions;

using log4net;
namespace ZenlaDex.ConfigArea
{
    partial class OperationLRMapEntries
    {
        public OperationLRMapEntries() { }
    }
}
