using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Histogram controller is the controller for Histogram usage.
    /// It manages the histogram flow.
    /// </summary>
    public class HistogramController : BaseController
    {
        #region Private Fields

        private HistogramView histogramForm;

        /// <summary>
        /// Checks if the controller is activated.
        /// </summary>
        private bool activated;

        /// <summary>
        /// Event handlers
        /// </summary>
        private readonly SelectionEventHandler selectionEvent;

        /// <summary>
        /// GII selection interface
        /// </summary>
        private readonly ISelection selectionInterface;

        #endregion Private Fields

        /// <summary>
        /// Constructor which takes ISelection as parameter:
        /// This interface will be used to communicate between the
        /// histogram selection component.
        /// </summary>
        /// <param name="sel"></param>
        public HistogramController(ISelection sel)
        {
            // Initialize events
            selectionEvent = selectionEvent_SelectionComplete;

            // Attach events
            selectionInterface = sel;
            // The subscription stays in place until ShutDown removes it, so the selection
            // interface keeps this controller alive until then.
            selectionInterface.SelectionComplete += selectionEvent;
        }

        /// <summary>
        /// This method is called only if the user presses the "Start Histogram" button.
        /// Then the selection interface is called to start region selection mode.
        /// </summary>
        public override bool Initialize()
        {
            // Activation must come before region selection starts, otherwise the completion event
            // would be ignored by the activated check.
            Activate();
            selectionInterface.StartRegionSelectionMode();
            return true;
        }

        /// <summary>
        /// Shut down the view.
        /// This method will be called when the viewer closes.
        /// </summary>
        public override void ShutDown()
        {
            // Unsubscribing first means no completion event can create a new form while the
            // current one is being disposed.
            if (selectionInterface != null && selectionEvent != null)
                selectionInterface.SelectionComplete -= selectionEvent;

            // The form is only created after a completed selection, so it may still be null here
            // if no histogram was ever shown.
            if (histogramForm != null)
            {
                histogramForm.ShutDown();
                histogramForm.Dispose();
                histogramForm = null;
            }
        }

        /// <summary>
        /// Selection event which occurs when a selection is completed.
        /// </summary>
        private void selectionEvent_SelectionComplete()
        {
            // Check if event came from the display controller.
            // This class can react on two events, one from display controller and one from worklist controller.
            // if the worklist controller triggers this event, nothing happens.
            if (!activated)
                return;

            if (histogramForm != null)
            {
                histogramForm.ShutDown();
                histogramForm.Dispose();
            }
            // creat the histogram instance
            histogramForm = new HistogramView { Histogram = selectionInterface.GetHistogram() };
            // init the view
            histogramForm.Initialize();
            // show the view
            histogramForm.ShowDialog();
        }

        /// <summary>
        /// Activates the histogram controller.
        /// </summary>
        public void Activate()
        {
            // Activation is never reset by showing the histogram; it stays set until Deactivate is
            // called, so later selections also open the view.
            activated = true;
        }

        /// <summary>
        /// Deactivates the histogram controller.
        /// </summary>
        public void Deactivate()
        {
            activated = false;
        }
    }
}
