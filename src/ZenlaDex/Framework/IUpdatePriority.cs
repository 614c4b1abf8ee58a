/*
 * Changes the priority of a list of PACS studies and reports the outcome through the
 * UpdateStudyPriorityResult event.
 */
using System.Collections.Generic;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public interface IUpdatePriority
    {
        event UpdateStudyPriorityResultHandler UpdateStudyPriorityResult;
        void UpdateStudyPriority(List<PacsStudy> studies, StudyPriority priority);
    }
}
