namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    using PanelBehaviour = ZenlaDex.TextArea.EmbeddedReporting.PanelBehaviour;
    using ViewRegistry = ZenlaDex.TextArea.Views.ViewRegistry;

    /// <summary>
    /// Encapsulates all methods/function and values around the panel behaviour of a xpander.
    /// </summary>
    public class PanelBehaviourController : AbstractEmbeddedReportingController
    {
        // The name of the panel that handles the reports.
        private const string REPORT_PANEL_NAME = "Report";

        /// <summary>
        /// The panel behaviour setting.
        /// </summary>
        public PanelBehaviour CurrentPanelBehaviour { get; set; }

        /// <summary>Manages the panel behaviour differ between minimizing, maximizing or leaving unchanged.</summary>
        /// <param name="digital">True when digital study. Always ignored!</param>
        public void ManagePanelBehaviour(bool digital, bool refresh)
        {
            // The digital flag never affects the outcome; only CurrentPanelBehaviour and refresh
            // decide whether the report pane changes.
            switch (CurrentPanelBehaviour)
            {
                case PanelBehaviour.MaximizePanel:
                    // Without refresh the pane keeps its current size even when maximizing is
                    // configured.
                    if (refresh)
                    {
                        MaximizePane(REPORT_PANEL_NAME);
                    }

                    break;
                case PanelBehaviour.MinimizePanel:
                    if (refresh)
                    {
                        MinimizePane(REPORT_PANEL_NAME);
                    }

                    break;
                case PanelBehaviour.LeavePanel:
                    break;
            }

            // The xpander positions are saved on every call, including LeavePanel and unmatched
            // values, so the stored layout always reflects the state after this method.
            ViewRegistry.Instance.TextAreaView.SaveXPandersPosition();
        }

        /// <summary>Minimizes the dictation panel.</summary>
        /// <param name="pane">Pane to minimize</param>
        private void MinimizePane(string pane)
        {
            ViewRegistry.Instance.TextAreaView.MinimizeXpander(pane);
        }

        /// <summary>Maximizes the dictation panel.</summary>
        /// <param name="pane">Pane to maximize</param>
        private void MaximizePane(string pane)
        {
            ViewRegistry.Instance.TextAreaView.MaximizeXpander(pane);
        }
    }
}
