using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Document;
using ZenlaDex.TextArea.EmbeddedReporting.Document.States;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Session;
using ZenlaDex.TextArea.EmbeddedReporting.Shortcuts;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    /// <summary>
    /// Adds no members of its own beyond AddendumBaseState.
    /// </summary>
    public abstract class AbstractViewDigitalOrOfllineAddendumDictationState : AddendumBaseState
    {
        /// <summary>
        /// Protected, so only derived states construct it; context and mode go to AddendumBaseState
        /// unchanged.
        /// </summary>
        protected AbstractViewDigitalOrOfllineAddendumDictationState(AbstractContext context, DictationMode dictationMode)
            : base(context, dictationMode)
        {
        }
    }
}
