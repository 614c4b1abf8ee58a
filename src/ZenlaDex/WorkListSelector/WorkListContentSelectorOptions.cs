using System.Collections;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.WorkListSelector
{
    /// <summary>
    /// What the work list selector dialog shows: set by the application before it builds a
    /// WorkListContentSelectorController, read once in its SetOptions.
    /// </summary>
    public class WorkListContentSelectorOptions
    {
        /// <summary>
        /// Tagging mode: only work lists a study can be tagged to are offered.
        /// </summary>
        public bool OnlyShowTaggableWorkLists { get; set; }

        /// <summary>
        /// Whether the scheduled work list tab is shown.
        /// </summary>
        public bool ShowScheduled { get; set; }

        /// <summary>
        /// The study the dialog adds to or removes from work lists; null when no study is given.
        /// </summary>
        public GlobalStudyId GlobalStudyId { get; set; }

        /// <summary>
        /// Modalities the licence allows.
        /// </summary>
        public ArrayList AllowedModalities { get; set; }
    }
}
