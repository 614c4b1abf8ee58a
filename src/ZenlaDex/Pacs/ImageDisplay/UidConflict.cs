using System.Collections.Generic;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// The UID conflict being shown: the study whose objects conflict and the conflicts found for it (each with the
    /// source studies that hold objects of the same UIDs).
    /// </summary>
    public class UidConflict
    {
        private IList<Conflict> conflictList = new List<Conflict>();

        public PacsStudy ConflictStudy { get; set; }

        public IList<Conflict> ConflictList
        {
            get { return conflictList; }
            set { conflictList = value ?? new List<Conflict>(); }
        }

        public void Clear()
        {
            ConflictStudy = null;
            conflictList = new List<Conflict>();
        }

        /// <summary>
        /// Whether the study is the conflict study or a source study of one of its conflicts.
        /// </summary>
        public bool IsConflicted(PacsStudy study)
        {
            if (study == null || ConflictStudy == null)
            {
                return false;
            }
            if (SameStudy(study.GlobalStudyId, ConflictStudy.GlobalStudyId))
            {
                return true;
            }
            foreach (Conflict conflict in conflictList)
            {
                if (conflict.SourceStudyConflictList == null)
                {
                    continue;
                }
                foreach (SourceConflict source in conflict.SourceStudyConflictList)
                {
                    if (SameStudy(study.GlobalStudyId, source.GlobalStudyId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool SameStudy(GlobalStudyId first, GlobalStudyId second)
        {
            return first != null && second != null && first.StudyUid == second.StudyUid && first.StudyRef == second.StudyRef;
        }
    }
}
