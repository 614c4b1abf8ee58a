using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Base of the states in which a study (with or without its report, dictation or addendum) is shown
    /// in the embedded reporting area, as opposed to the initialisation, audio wizard and dialog states.
    /// </summary>
    public abstract class StudyState : AbstractApplicationState
    {
        protected StudyState(AbstractContext context) : base(context)
        {
        }
    }
}
