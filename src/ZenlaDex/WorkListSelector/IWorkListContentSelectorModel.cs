/*
 * Declares role id lookups for a worklist and for a scheduled library worklist; each returns a
 * string and may update the caller's personal flag through ref.
 */
using System;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.WorkListSelector
{
    public interface IWorkListContentSelectorModel
    {
        string GetRoleIdForWorklist(WorkListMetaDataData workListMetaDataData, ref Boolean personal);
        string GetRoleIdForScheduledWorklist(ScheduledWorkListLibraryMetaDataData scheduledWorkListMetaDataData, ref Boolean personal);
    }
}
