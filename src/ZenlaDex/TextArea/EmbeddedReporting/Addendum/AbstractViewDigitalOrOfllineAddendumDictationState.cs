/*
 * Declares an abstract state type that adds no members of its own beyond a constructor passing its
 * arguments to AddendumBaseState.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    public abstract class AbstractViewDigitalOrOfllineAddendumDictationState : AddendumBaseState
    {
        /// <summary>
        /// Protected, so only subclasses can construct it; the context and dictation mode go
        /// unchanged to the base constructor.
        /// </summary>
        protected AbstractViewDigitalOrOfllineAddendumDictationState(AbstractContext context, DictationMode dictationMode)
            : base(context, dictationMode)
        {
        }
    }
}
