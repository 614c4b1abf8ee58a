/*
 * Configuration view whose splitter divides a navigator panel from a details panel, repainting
 * both panels when the splitter's size changes. The initialized flag is set only after designer
 * setup and font assignment and is cleared first in ShutDown. As a result, splitter size events
 * during construction or teardown do no repainting. ShutDown also detaches the splitter handler
 * before base shutdown and passes any exception to a shared handler instead of rethrowing. Two
 * helpers show the validation prompt and a yes/no prompt after a failed save.
 */
namespace ZenlaDex.ConfigArea {
    using ZenlaDex.Framework;
    using ZenlaDex.LanguageResources;
    using log4net;
    using System;
    using System.Windows.Forms;

    public class StationConfigView : BaseConfigView {
        private static readonly ILog log = LogManager.GetLogger(typeof(StationConfigView));

        private bool initialized;

        private System.ComponentModel.Container components;

        public StationConfigView() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            Font = GuiFonts.NormalRegular(this);
            initialized = true;
        }

        public GenericDialog.GenericDialogResult ShowValidationMessage() {
            return GenericDialog.Show(this);
        }

        public GenericDialog.GenericDialogResult ShowSaveFailureMessage() {
            // Asks whether to continue despite the failed save; the caller reads the Yes or No
            // answer from the returned result.
            return GenericDialog.Show(
                this,
                LR.GetString("LR_UNABLE_TO_SAVE_PROMPT_CONTINUE"),
                LR.GetString("LR_SAVE_FAILED_TITLE"),
                GenericDialog.GenericDialogButtons.YesNo,
                MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public override void ShutDown() {
            try {
                initialized = false;
                // The null check lets shutdown proceed when the splitter is absent.
                if (cooperSplitter != null) {
                    this.cooperSplitter.SizeChanged -= new System.EventHandler(this.cooperSplitter_SizeChanged);
                }

                base.ShutDown();
            }
            catch (Exception ex) {
                ConfigAreaHelper.HandleShutDownException(ex);
            }
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.cooperSplitter.MinSize = 0;
            this.cooperSplitter.Name = "cooperSplitter";
            this.cooperSplitter.SizeChanged += new System.EventHandler(this.cooperSplitter_SizeChanged);

            this.navigatorPanel.Name = "navigatorPanel";
            this.navigatorPanel.Size = new System.Drawing.Size(210, 834);

            this.detailsPanel.Location = new System.Drawing.Point(207, 0);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new System.Drawing.Size(1028, 834);

            base.Name = "StationConfigView";
            base.Size = new System.Drawing.Size(1235, 834);
        }
        #endregion

        private void cooperSplitter_SizeChanged(System.Object sender, System.EventArgs e) {
            if (!initialized) {
                return;
            }

            // Invalidate(true) also marks each panel's child controls for repaint.
            this.navigatorPanel.Invalidate(true);
            this.detailsPanel.Invalidate(true);
        }
    }
}
