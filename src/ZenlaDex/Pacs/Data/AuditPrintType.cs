namespace ZenlaDex.Pacs.Data
{
    /// <summary>
    /// Defines the available PrintTypes for Audit Messsage
    /// </summary>
    public enum AuditPrintType
    {
        /// <summary>
        /// Print Paper
        /// </summary>
        PaperPrint = 0,

        /// <summary>
        /// Export JPEG
        /// </summary>
        ExportToJPEG = 1,

        // Print kinds no member above means
        Preview = 2
    }
}
