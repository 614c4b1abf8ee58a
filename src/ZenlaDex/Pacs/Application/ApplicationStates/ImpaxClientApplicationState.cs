namespace ZenlaDex.Pacs.Application.ApplicationStates
{
    using log4net;

    /// <summary>
    /// Base of the run states of the ImpaxClientApplication (main, URL, embedded, remote): each state
    /// initializes, prepares, runs and shuts down the application in its own way.
    /// </summary>
    internal abstract class ImpaxClientApplicationState
    {
        protected static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.Application.ApplicationStates.ImpaxClientApplicationState");
        protected static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        private readonly ImpaxClientApplication clientApplication;
        private RunState currentRunState = RunState.NotInitialized;

        /// <summary>
        /// Creates the state for the given application.
        /// </summary>
        /// <param name="impaxClientApplication">Application that runs with this state's behaviour</param>
        protected ImpaxClientApplicationState(ImpaxClientApplication impaxClientApplication)
        {
            this.clientApplication = impaxClientApplication;
        }

        /// <summary>
        /// The application this state belongs to.
        /// </summary>
        public ImpaxClientApplication ClientApplication
        {
            get { return this.clientApplication; }
        }

        /// <summary>
        /// Where the application stands after the last start or stop.
        /// </summary>
        public RunState CurrentRunState
        {
            get { return this.currentRunState; }
            set { this.currentRunState = value; }
        }

        public abstract bool Initialize();

        public abstract bool PrepareApplication();

        public abstract RunState RunApplication();

        public abstract void ShutDown();

        /// <summary>
        /// Hands the patients and studies of the work list to the application controller for display.
        /// </summary>
        /// <returns>false when no application controller is running</returns>
        public virtual bool AddToDisplayList(WorkListContents workListContents, bool clearExistingDisplayList)
        {
            if (this.ClientApplication.ApplicationController == null || workListContents == null)
            {
                log.Error("AddToDisplayList(): No application controller to add the worklist to");
                return false;
            }

            return this.ClientApplication.ApplicationController.AddToDisplayList(workListContents, clearExistingDisplayList);
        }
    }
}
