/*
 * Provides a view that fills its parent and can be hosted in an XPander panel. It reports a height
 * range of 0 to 10000 and requests no captions. The constructor runs the designer setup before
 * docking, and Initialize adds only error logging on top of the base class.
 */
namespace ZenlaDex.ConfigArea {
    using ZenlaDex.Framework;
    using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
    using log4net;
    using System.Windows.Forms;

    internal class AccessControlAreaView : BaseComponentView, IXPanderContent {
        private static readonly ILog log = LogManager.GetLogger(typeof(AccessControlAreaView));

        private System.ComponentModel.Container components;

        public AccessControlAreaView() {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Layout is suspended around the Dock change, and ResumeLayout(false) resumes without
            // forcing an immediate layout pass.
            this.SuspendLayout();

            this.Dock = DockStyle.Fill;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The designer container is released only on explicit disposal, not when disposing is
            // false.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Overrides BaseComponentView
        public override bool Initialize() {
            // Returns false whenever base initialization fails and logs the failure; this class
            // adds no setup of its own.
            if (!base.Initialize()) {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            return true;
        }
        #endregion

        #region Component Designer generated code

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            base.Name = "AccessControlAreaView";
            base.Size = new System.Drawing.Size(1235, 834);
        }
        #endregion

        #region IXPanderContent Members
        public int MaxHeight => 10000;

        public int MinHeight => 0;

        public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption) {
            // Every flag is false and every caption empty, so neither a main nor a sub caption is
            // requested.
            mainCaptionRequested = false;
            mainCaption = "";
            subCaptionRequested = false;
            subCaption = "";
        }

        public event ResizeRequestEventHandler ResizeRequest;

        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest;
        #endregion
    }
}
