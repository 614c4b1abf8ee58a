namespace ZenlaDex.Data
{
    /// <summary>
    /// Specifies the enumeration values for teaching file functions.
    /// </summary>
    public enum TeachingFunction
    {
        /// <summary>
        /// ZENLADEX_PACS_CLIENT_TEACHING_FILES_ADD_FOLDER
        /// </summary>
        ZENLADEX_PACS_CLIENT_TEACHING_FILES_ADD_FOLDER,

        /// <summary>
        /// ZENLADEX_PACS_CLIENT_TEACHING_FILES_DELETE_FOLDER
        /// </summary>
        ZENLADEX_PACS_CLIENT_TEACHING_FILES_DELETE_FOLDER,

        /// <summary>
        /// ZENLADEX_PACS_CLIENT_TEACHING_FILES_READ_FOLDER
        /// </summary>
        ZENLADEX_PACS_CLIENT_TEACHING_FILES_READ_FOLDER,

        /// <summary>
        /// ZENLADEX_PACS_CLIENT_TEACHING_FILES_SET_SECURITY
        /// </summary>
        ZENLADEX_PACS_CLIENT_TEACHING_FILES_SET_SECURITY,

        /// <summary>
        /// ZENLADEX_PACS_CLIENT_TEACHING_FILES_UPDATE_FOLDER
        /// </summary>
        ZENLADEX_PACS_CLIENT_TEACHING_FILES_UPDATE_FOLDER,
    }
}
