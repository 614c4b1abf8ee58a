using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.Addendum
{
    /// <summary>
    /// This is the Edit Addendum State for a Station that does not have online dictation enabled
    /// </summary>
    internal class EditAddendumOnTypedOnlyStationState : ZenlaDex.TextArea.Addendum.EditAddendumState
    {
        /// <summary>
        /// constructor
        /// </summary>        
        public EditAddendumOnTypedOnlyStationState(AbstractContext context) : base(context)
        { 
        }
    }
}
