/*
 * Changes the priority of a batch of PACS studies through the study operations service and reports
 * the outcome through an event. UpdateStudyPriority keeps only the studies the login session may
 * edit, sends their global ids in one service call, and on full success writes the priority's
 * display text into each study's column data. Every path, including a null or empty list, ends by
 * raising UpdateStudyPriorityResult with true or false.
 */
using System;
using log4net;
using System.Collections.Generic;


namespace ZenlaDex.Framework
{
    public class PriorityUpdater : IUpdatePriority
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PriorityUpdater));


        #region IUpdatePriority Members

        public event ZenlaDex.Framework.UpdateStudyPriorityResultHandler UpdateStudyPriorityResult;

        public void UpdateStudyPriority(System.Collections.Generic.List<ZenlaDex.Pacs.Framework.PacsStudy> studies, ZenlaDex.Pacs.Data.StudyPriority priority)
        {
            // Stays false unless the service confirms every study; a null or empty list goes
            // straight to the event with false.
            Boolean priorityUpdated = false;

            if (studies != null && studies.Count > 0)
            {
                ZenlaDex.Framework.Services.StudyOpsService studyOps = new ZenlaDex.Framework.Services.StudyOpsService();
                try
                {
                    List<ZenlaDex.Clinical.Data.GlobalStudyId> gsidList = new List<ZenlaDex.Clinical.Data.GlobalStudyId>();
                    foreach (ZenlaDex.Pacs.Framework.PacsStudy ps in studies)
                    {
                        // Null entries and studies the current login session is not authorized to
                        // edit are left out of the ids sent to the service.
                        if (ps != null &&
                            LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.EDIT_STUDY_PRIORITY", ps.GlobalStudyId))
                        {
                            gsidList.Add(ps.GlobalStudyId);
                        }
                    }
                    ZenlaDex.Clinical.Data.GlobalStudyId[] gsid = gsidList.ToArray();
                    int rows = studyOps.UpdateStudyPriority(gsid, priority);
                    // -1 from the service means failure. Otherwise the row count is checked
                    // against the full input count, not the filtered one, so any study dropped
                    // above makes the result false, e.g. 3 studies with one unauthorized sends 2
                    // ids, and 2 rows against 3 gives false.
                    if (rows == -1)
                    {
                        log.Error("UpdateStudyPriority(): there was an error updating the studies");
                        priorityUpdated = false;
                    }
                    else if (rows != studies.Count)
                    {
                        log.Error("UpdateStudyPriority(): did not update all studies");
                        priorityUpdated = false;
                    }
                    else
                    {
                        // need to set the data in the study!
                        string labelText = Utilities.MapStudyPriorityToString(priority);
                        // Writes the priority's display text into each study's column data under
                        // study.study_priority_id, overwriting an existing entry or adding a
                        // missing one.
                        foreach (ZenlaDex.Pacs.Framework.PacsStudy studyInList in studies)
                        {
                            if (studyInList.ColumnData.Contains("study.study_priority_id"))
                                studyInList.ColumnData["study.study_priority_id"] = labelText;
                            else
                                studyInList.ColumnData.Add("study.study_priority_id", labelText);
                        }
                        log.Debug("UpdateStudyPriority(): updated all studies");
                        priorityUpdated = true;
                    }
                }
                catch (Exception e)
                {
                    log.Error("UpdateStudyPriority(): could not set priority for studies", e);
                    priorityUpdated = false;
                }
            } // if studies OK            

            // Raised after the try block on every path, with the caller's original list, so
            // subscribers also hear about failures.
            if (null != UpdateStudyPriorityResult)
            {
                UpdateStudyPriorityResult(this, studies, priorityUpdated, priority);
            }


        }

        #endregion
    }// PriorityUpdater
}
