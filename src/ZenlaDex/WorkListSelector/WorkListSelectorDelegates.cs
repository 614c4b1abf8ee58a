/*
 * Handler signatures for importing a worklist by node id and for exporting one worklist, a
 * scheduled worklist, or a list of scheduled worklists.
 */
using System.Collections.Generic;
using ZenlaDex.Framework;

namespace ZenlaDex.WorkListSelector
{
    public delegate void ImportWorklistHandler(object sender, string nodeId);
    public delegate void ExportWorklistHandler(object sender, ExportWorklistEventArgs args);
    public delegate void ExportScheduledWorklistHandler(object sender, ExportScheduledWorklistEventArgs args);
    public delegate void ExportAllWorklistsHandler(object sender, List<ScheduledWorkListMetaData> worklists);
}
