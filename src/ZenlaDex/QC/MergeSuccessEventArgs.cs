/*
 * Merge success data: the target study fills the inherited StudyToModify, and the merged-ids array
 * reference is kept exactly as passed.
 */
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.QC
{
    public class MergeSuccessEventArgs : QCSuccessEventArgs
    {
        public GlobalStudyId [] StudiesMerged;


        public MergeSuccessEventArgs(GlobalStudyId studyToMergeInto, GlobalStudyId [] studiesMerged)
            : base(studyToMergeInto)
        {
            StudiesMerged = studiesMerged;
        }
    }
}
