/*
 * Imports a worklist file. It returns a bool and fills five out parameters: studies, sort column
 * XML, worklist metadata, and scheduled worklist metadata.
 */
using System.Collections;
using System.Collections.Generic;
using ZenlaDex.Pacs.Data;

namespace ZenlaDex.Pacs.Framework
{
    public interface IWorklistImporterExporter
    {
        bool Import(string file, out Hashtable studyList, out string sortColumnsXml, out List<WorkListMetaDataData> worklistMetaDataData, out Dictionary<ScheduledWorkListLibraryMetaDataData, WorkListMetaDataData> scheduledWorklistMetaDataData);
    }
}
