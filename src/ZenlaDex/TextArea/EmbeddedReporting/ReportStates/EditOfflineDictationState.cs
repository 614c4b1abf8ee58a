namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Offline variant. All its behaviour comes from the shared base class.
    /// </summary>
    public class EditOfflineDictationState : AbstractEditDigitalOrOfflineDictationState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditOfflineDictationState"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public EditOfflineDictationState(Infrastructure.AbstractContext context) : base(context)
        {
            // Constructor empty
        }
    }
}
