namespace ZenlaDex.TextArea.EmbeddedReporting
{
    /// <summary>
    /// Enumeration that determines the report initializing result
    /// </summary>
    public enum InitializeReportResult { Cancel, Typed, InterActive, Digital, Offline, NoLicense }
    /// <summary>
    /// Enumeration used by TextAreaStudyPanel to decide what to do with the taskpanel when perform button is clicked
    /// The panel to minimize is the panel right of the fold when the taskpanel has fold orientation top/left, 
    /// the panel to minimize is the panel left of the fold when the taskpanel has fold orientation bottom/right
    /// </summary>
    public enum PanelBehaviour
    {
        /// <summary>
        /// Enumeration defining that the taskpanel shouldn't show all panels
        /// </summary>
        LeavePanel,
        /// <summary>
        /// Enumeration defining that the taskpanel should be minimized
        /// </summary>
        MinimizePanel,
        /// <summary>
        /// Enumeration defining that the taskpanel should show all panels
        /// </summary>
        MaximizePanel
    }
}
