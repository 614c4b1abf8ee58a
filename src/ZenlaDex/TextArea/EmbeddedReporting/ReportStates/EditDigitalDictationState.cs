namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Digital variant. All its behaviour comes from the shared base class.
    /// </summary>
    public class EditDigitalDictationState : AbstractEditDigitalOrOfflineDictationState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EditDigitalDictationState"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public EditDigitalDictationState(Infrastructure.AbstractContext context) : base(context)
        {
            // Constructor empty
        }
    }
}
