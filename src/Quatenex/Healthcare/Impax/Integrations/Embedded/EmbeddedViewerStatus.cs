namespace Quatenex.Healthcare.Impax.Integrations.Embedded
{
    /// <summary>
    /// Summarizes the exit codes from the Display method
    /// </summary>
    public enum EmbeddedViewerStatus
    {
        /// <summary>The image was displayed</summary>
        Success = 0,

        /// <summary>The authentication failed</summary>
        LoginFailed = 1,

        /// <summary>An exception was not properly handled by the ActiveX wrapper</summary>
        ProgramException = 2,

        /// <summary>A license error occurred.  Make sure the embedded crystal reports are not expired.</summary>
        InvalidLicense = 3,

        /// <summary>The integrated viewer was not initialized.  Internal Error</summary>
        NotInitialized = 4,

        /// <summary>The login credentials request was not fulfilled.  This constant is returned by the host application</summary>
        LoginRequestCancelled = 9999
    }
}
