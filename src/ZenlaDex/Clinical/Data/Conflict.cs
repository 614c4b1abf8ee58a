using System.Collections.Generic;

namespace ZenlaDex.Clinical.Data
{
    /// <summary>
    /// Conflict for a target study, holding the conflicts found in each source study.
    /// </summary>
    public class Conflict : BaseConflict
    {
        public List<SourceConflict> SourceStudyConflictList { get; set; }
    }

    /// <summary>
    /// Adds patient, accession and global study identity to a source study conflict.
    /// </summary>
    public class SourceConflict : BaseConflict
    {
        public string PatientId { get; set; }

        public string Accession { get; set; }

        public GlobalStudyId GlobalStudyId { get; set; }
    }

    /// <summary>
    /// Reference and number fields shared by all conflicts; long refs default to 0 when not set.
    /// </summary>
    public class BaseConflict
    {
        /// <remarks>
        /// studyRef for update conflict
        /// </remarks>
        public long StudyRef { get; set; }

        /// <remarks>
        /// seriesRef for update conflict
        /// </remarks>
        public long SeriesRef { get; set; }

        /// <remarks>
        /// objectRef for update conflict
        /// </remarks>
        public long ObjectRef { get; set; }

        /// <remarks>
        /// SeriesNumber for update conflict
        /// </remarks>
        public string SeriesNumber { get; set; }

        /// <remarks>
        /// ImageNumber for update conflict
        /// </remarks>
        public string ImageNumber { get; set; }

        /// <remarks>
        /// SOPInstanceUid for update conflict
        /// </remarks>
        public string SopInstanceUid { get; set; }
    }
}
