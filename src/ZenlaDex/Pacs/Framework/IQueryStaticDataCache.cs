/*
 * Returns the last updated static data as an untyped ArrayList.
 */
using System.Collections;

namespace ZenlaDex.Pacs.Framework
{
    public interface IQueryStaticDataCache
    {
        ArrayList GetLastUpdatedData();
    }
}
