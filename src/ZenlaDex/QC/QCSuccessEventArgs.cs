/*
 * Event data for a successful QC action, carrying the modified study's id in a public, writable
 * field.
 */
using System;

using ZenlaDex.Clinical.Data;

namespace ZenlaDex.QC
{
    public class QCSuccessEventArgs : EventArgs
    {
        public GlobalStudyId StudyToModify;

        public QCSuccessEventArgs(GlobalStudyId studyToModify)
        {
            StudyToModify = studyToModify;
        }
    }
}
