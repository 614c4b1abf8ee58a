namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Indicates the result of the UpdateUserWorklistMetaData operation.
    /// </summary>
    public enum UpdateUserWorkListMetaDataResult
    {
        /// <summary>
        /// The worklist meta data was successfully updated.
        /// </summary>
        Success,
        /// <summary>
        /// Failed to update the worklist meta data.
        /// </summary>
        Failure,

        // Result no member above means
        WorkListNoLongerExists = 2
    }
}
