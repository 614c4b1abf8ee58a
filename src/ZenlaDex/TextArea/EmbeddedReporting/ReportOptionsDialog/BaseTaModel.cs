/*
 * Empty abstract base with a protected constructor, derived by ReportOptionsDialogModel.
 */
namespace ZenlaDex.TextArea.EmbeddedReporting.ReportOptionsDialog {
    public abstract class BaseTaModel {
        protected BaseTaModel() {
        }
    }
}
