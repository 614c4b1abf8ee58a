using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.User.Data;

namespace ZenlaDex.TextArea.EmbeddedReporting.ReportStates
{
    /// <summary>
    /// Implementation of state context.
    /// </summary>
    [System.Diagnostics.DebuggerStepThrough]
    public class EmbeddedReportingContext : AbstractContext
    {
        /// <summary>
        /// Creates the context.
        /// </summary>
        private EmbeddedReportingContext()
        {
            // The context always starts uninitialized; states are shared flyweights bound to this
            // single instance.
            CurrentState = FlyweightStateFactory<UnInitializedState>.GetFlyweight(this);
            // The reporting licence heartbeat runs while a report is new or being edited with dictation.
            RegisterTransitionInterceptor(new Licensing.LicenseTransitionInterceptor());
            // The worklist flag is read once when the singleton is built, so later profile changes
            // are not seen here.
            ActiveWorkList = EmbeddedReportingProfile.Instance.ActiveWorkList;
        }

        /// <summary>Singleton instance of EmbeddedReportingContext.</summary>
        public static readonly EmbeddedReportingContext Instance = new EmbeddedReportingContext();

        /// <summary>
        /// Gets and sets the <see cref="EmbeddedReportingModel"/>.
        /// </summary>
        public EmbeddedReportingModel EmbeddedReportingModel { get; set; }

        /// <summary>
        /// Gets the <see cref="AddendumController"/>.
        /// </summary>
        public AddendumController AddendumController
        {
            // Resolved from the registry on each access, so it reflects whatever controller is
            // registered at that time.
            get { return ControllerRegistry.Instance.AddendumController; }
        }

        /// <summary>
        /// Gets and sets the value of ActiveWorkList from worklist mode.
        /// </summary>
        public bool ActiveWorkList { get; set; }

        /// <summary>Gets RisParameters for TaskData.</summary>
        public RisParameters RisParameters
        {
            get { return TaskData.Instance.RisParameters; }
        }

        /// <summary>Gets RisServerParameters for TaskData.</summary>
        public RisServerParameters RisServerParameters
        {
            get { return TaskData.Instance.RisServerParameters; }
        }

        /// <summary>
        /// Checks to see if the Reporting Text Area is either in edit mode
        /// (descendant of Edit report states) or creating a new report (descendant of New Report states).
        /// </summary>
        /// <returns>True if the Reporting Text Area is either in edit mode, false otherwise.</returns>
        public bool IsTypedOrOnlineInEditMode()
        {
            // Descendants count too, so a new subclass of any listed state is treated as editing
            // without changing this list.
            return CurrentState.IsAnyOfTheseTypesOrDescendants(
                typeof(EditReportState),
                typeof(EditReportOnOnlineEnabledStationState),
                typeof(NewTypedReportState),
                typeof(NewOnlineDictationState),
                typeof(AbstractEditOnlineDictationState),
                typeof(EditOnlineDictationOnOnlineEnabledStationState),
                typeof(EditAddendumOnOnlineEnabledStationState),
                typeof(NewTypedAddendumState),
                typeof (ZenlaDex.TextArea.Addendum.EditAddendumState),
                typeof (AbstractNewInlineAddendumState),
                typeof(AbstractEditOnlineAddendumDictationState)
                );
        }
    }
}
