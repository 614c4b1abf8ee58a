namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog
{
    public enum ReportOptionsDialogResult
    {
        /// <summary>
        /// Cancel is the first value, zero, so an unset result counts as cancelled.
        /// </summary>
        Cancel,

        /// <summary>
        /// Indicates the user has chosen the ok button in the Report Options dialog.
        /// User has requested his reporting profile settings are saved.
        /// </summary>    
        Ok,

        Normal,

        /// <summary>
        /// Cancels the dialog but still asks for the view to be refreshed.
        /// </summary>
        CancelAndForceRefresh,
        
        Default
    }
}
