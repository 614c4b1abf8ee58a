using System.Collections.Generic;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// StudyRetrieveData: this class represents data to be passed to the study retrieve function
    /// It contains the priors of the given study. (The given study is the study
    /// for which archive retrieve will be triggered)
    ///</summary>
    public class StudyRetrieveData
    {
        //The studyId of the study for which retrieve will be triggered
        public GlobalStudyId StudyId { get; set; }
        //The priority of the priors that will be retrieved
        public int Priority { get; set; }
        //If true, only relevant priors of the given priority will be retrieved
        public bool OnlyGetRelevantPriors { get; set; }
        //The jobref identifying the retrieve of the given study and priority
        public long JobRef { get; set; }
        /// <summary>
        /// Priors of the same unit; GetRelevantPriors returns this list only for
        /// PriorType.PriorityRelevant.
        /// </summary>
        public List<StudyRetrieveData> PriorityRelevantPriors { get; set; }
        /// <summary>
        /// Priors for every other prior type; GetRelevantPriors falls back to this list.
        /// </summary>
        public List<StudyRetrieveData> RemainingRelevantPriors { get; set; }
        public bool ArchivedRelativePriors { get; set; }
        public long AeRef { get; set; }
        public string PatientId { get; set; }
        public string AccessionNum { get; set; }
        public bool ForceRetrieve { get; set; }

        /// <summary>
        /// Both prior lists start empty, so GetRelevantPriors never returns null unless a caller
        /// sets a list to null.
        /// </summary>
        public StudyRetrieveData()
        {
            PriorityRelevantPriors = new List<StudyRetrieveData>();
            RemainingRelevantPriors = new List<StudyRetrieveData>();
        }

        /// <summary>
        /// Returns the live list, not a copy, so adding to the result changes this object.
        /// </summary>
        public List<StudyRetrieveData> GetRelevantPriors(PriorType priorType)
        {

            if (priorType == PriorType.PriorityRelevant)
            {
                return PriorityRelevantPriors;
            }

            return RemainingRelevantPriors;

        }
    }
}
