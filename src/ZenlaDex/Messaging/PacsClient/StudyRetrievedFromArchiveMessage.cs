/*
 * A distinct message type for study data retrieved from an archive. It adds no members, and both
 * constructors pass straight through to AbstractStudyDataArrivedMessage.
 */
using ZenlaDex.Messaging.Common;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Messaging.PacsClient
{
    public class StudyRetrievedFromArchiveMessage : AbstractStudyDataArrivedMessage
    {
        public StudyRetrievedFromArchiveMessage()
        {
        }

        public StudyRetrievedFromArchiveMessage(long studyRef, string studyUid, string clusterId, long numberOfImages, long numberOfObjects, StudyLocation bestStudyLocation)
            : base(studyRef, studyUid, clusterId, numberOfImages, numberOfObjects, bestStudyLocation)
        {
        }
    }
}
