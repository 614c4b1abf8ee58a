/*
 * Rebuilds or refreshes work lists, by default not rebuilding the cycle list, and hands out
 * patient link ids.
 */
using System;

namespace ZenlaDex.Framework
{
    public interface IWorkListContainerController
	{
		void RebuildWorklists(RebuildWorklistsOption reBuildCycleList = RebuildWorklistsOption.DoNotRebuildCycleList);
	    void RefreshWorkList(Int64 listRef);
        int GetNextAvailablePatientLinkId();
	}
}
