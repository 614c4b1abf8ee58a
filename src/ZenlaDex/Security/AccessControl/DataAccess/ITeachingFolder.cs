/*
 * Extends the access-control context with a teaching folder's reference, its cluster identifier
 * and a flag for system folders.
 */
using ZenlaDex.Security.AccessControl.Data;

namespace ZenlaDex.Security.AccessControl.DataAccess
{
    public interface ITeachingFolder : IContext
    {
        string FolderReference
        {
            get;
        }
        bool IsSystem
        {
            get;
        }
        string ClusterId
        {
            get;
        }
    }
}
