/*
 * Decides whether a study can be fetched from the archive, starts such fetches and remembers the
 * Uid of each requested study. Studies are looked up in the PacsStudyCache singleton, and
 * retrieval is handed to StudyRetrieveManager. Callers track outstanding requests through
 * CheckRetrieveRequests and clear them with FinishRetrieveRequests.
 */
using System;
using System.Collections.Generic;

using log4net;

using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class StudyRetrieve : IStudyRetrieve
    {
        private static readonly log4net.ILog log =
        log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.StudyRetrieve");

        /// <summary>
        /// Uids of requested studies; a study requested twice appears twice.
        /// </summary>
        System.Collections.ArrayList retrieveRequests;

        public StudyRetrieve()
            : base()
        {
            retrieveRequests = new System.Collections.ArrayList();
        }

        public bool IsStudyAvailableFromArchive(GlobalStudyId globalStudyId)
        {
            if (globalStudyId == null) return false;

            PacsStudy pacsStudy = ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);

            if (pacsStudy != null)
            {
                // Archived and CD-online studies count as retrievable; a null id or a study
                // missing from the cache gives false.
                if (pacsStudy.BestLocation == StudyLocation.Archived || pacsStudy.BestLocation == StudyLocation.CDOnline)
                {
                    return true;
                }
                else
                {
                    // We still have to check if our study bestlocation = cache
                    // but is does not reside in the cache
                    // But it was CD_ARCHIVED
                    // i.e. lossy_compressed : C
                    string lossyCompressed = pacsStudy.ColumnData["study.lossy_compressed_status"] as string;
                    if (lossyCompressed != null && lossyCompressed == "C")
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Always returns 0; a study missing from the cache is neither recorded nor requested.
        /// </summary>
        public int RetrieveStudyFromArchive(GlobalStudyId globalStudyId)
        {
            if (globalStudyId == null) return 0;

            PacsStudy pacsStudy = ZenlaDex.Pacs.Framework.PacsStudyCache.GetInstance().GetPacsStudy(globalStudyId);

            if (pacsStudy != null)
            {
                if (retrieveRequests != null && pacsStudy.GlobalStudyId != null)
                {
                    retrieveRequests.Add(pacsStudy.GlobalStudyId.StudyUid);
                }

                ZenlaDex.Pacs.Framework.StudyRetrieveManager.Instance.MakeStudyAvailable(pacsStudy, true);
            }

            return 0;
        }

        public bool CheckRetrieveRequests(string studyUid)
        {
            // An empty Uid is never reported as pending.
            return retrieveRequests != null &&
                studyUid != string.Empty &&
                retrieveRequests.Contains(studyUid);
        }

        /// <summary>
        /// Removes one occurrence only, so a study requested twice needs two calls before
        /// CheckRetrieveRequests reports false.
        /// </summary>
        public void FinishRetrieveRequests(string studyUid)
        {
            if(CheckRetrieveRequests(studyUid)){
                retrieveRequests.Remove(studyUid);            
            }
        }
    }
}
