using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Encapsulates the functionalities that are unique for digital dictations
    /// that are beeing created (as opposed to online dictations)
    /// </summary>
    public class NewDigitalDictationState : AbstractNewDigitalOrOfflineDictationState
    {
       
        public NewDigitalDictationState(AbstractContext context)
            : base(context) {}

    }
}
