namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Indicates the result of the UpdateStudyStatus operation.
    /// </summary>
    public enum StudyStatusUpdateResult
    {
        /// <summary>
        /// The study status was successfully updated.
        /// </summary>
        Success,

        /// <summary>
        /// Failed to update the study status.
        /// </summary>
        Failure,

        /// <summary>
        /// No need to modify the study status.
        /// </summary>
        StatusNotChanged,
    }
}
