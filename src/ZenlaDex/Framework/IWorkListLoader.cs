/*
 * Loads work list metadata for the selected work lists, given as strings.
 */
using System.Collections.Generic;

namespace ZenlaDex.Framework
{
    public interface IWorkListLoader
    {
        List<WorkListMetaData> LoadWorkListDetails(List<string> selectedWorkLists);
    }
}
