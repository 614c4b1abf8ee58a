/*
 * Holds the single shared context for the finish-reporting dialog states, carrying the controller
 * and model they act on.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea
{
    class FinishReportingDialogContext : AbstractContext
    {
        public FinishReportingDialogController FinishReportingDialogController
        {
            get { return controller; }
            set { controller = value; }
        }

        public FinishReportingDialogModel Model
        {
            get { return model; }
            set { model = value; }
        }

        /// <summary>
        /// Must be set before any state runs, because the states call the controller without
        /// checking for null.
        /// </summary>
        private FinishReportingDialogController controller;

        private FinishReportingDialogModel model;

        public static readonly FinishReportingDialogContext Instance = new FinishReportingDialogContext();

        private FinishReportingDialogContext()
            : base()
        { 
        }
    }
}
