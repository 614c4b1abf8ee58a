/*
 * Reports the outcome of a priority update: the affected studies, a success flag and the priority.
 */
using System.Collections.Generic;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Framework
{
    public delegate void UpdateStudyPriorityResultHandler(object sender, List<PacsStudy> studies, bool result, StudyPriority priority);
}
