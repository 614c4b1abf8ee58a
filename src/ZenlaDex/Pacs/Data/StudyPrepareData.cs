using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// StudyPrepareData: a study to be prepared (made available) on a destination AE, and whether
    /// the service prepared it.
    ///</summary>
    public class StudyPrepareData
    {
        //The studyId of the study to prepare
        public GlobalStudyId StudyId { get; set; }
        //The priority of the prepare job
        public int Priority { get; set; }
        //The AE title the study is prepared on
        public string DestinationAETitle { get; set; }
        //Set by the service when the study was prepared
        public bool Prepared { get; set; }
    }
}
