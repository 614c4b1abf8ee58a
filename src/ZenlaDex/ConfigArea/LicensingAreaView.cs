/*
 * Provides an empty configuration panel that fills its parent and can be hosted in an XPander. The
 * constructor sets the fill docking. Initialize only defers to the base view and logs if that
 * fails. The IXPanderContent members supply fixed height bounds and request no captions. The two
 * events keep their subscribers in private delegate fields.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;
using log4net;
using ZenlaDex.Pacs.Data;
using System.Security.Cryptography;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for LicensingAreaView.
    /// </summary>
    internal class LicensingAreaView : BaseComponentView, IXPanderContent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The logger is named after the class's full type name and records only the failure in
        /// Initialize.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(LicensingAreaView).FullName);

        public LicensingAreaView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Suspending layout around the Dock change applies the fill docking without an
            // intermediate layout pass. ResumeLayout(false) does not force an immediate relayout.
            SuspendLayout();

            Dock = DockStyle.Fill;

            ResumeLayout(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose (disposing is true).
            // The base cleanup runs in both cases.
            if (disposing)
                if (components != null)
                    components.Dispose();
            base.Dispose(disposing);
        }

        public override bool Initialize()
        {
            // On a base failure the method returns false so the caller can stop. The view has no
            // setup of its own to run.
            if (!base.Initialize())
            {
                log.Error("Initialize(): call to base.Initialize() failed");
                return false;
            }

            return true;
        }

        #region Designer-generated


        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            Name = "LicensingAreaView";
            Size = new System.Drawing.Size(1235, 834);
        }
        #endregion  // Designer-generated


        #region IXPanderContent

        #region Interface implementation

        public int MaxHeight
        {
            get
            {
                // Together with MinHeight of 0, this lets the hosting XPander size the view
                // anywhere from 0 to 10000.
                return 10000; // XPANDER_MAX_CHILD_HEIGHT
            }
        }

        public int MinHeight
        {
            get
            {
                return 0;
            }
        }

        public virtual void GetXPanderCaptionRequest(out bool mainCaptionRequested, out string mainCaption, out bool subCaptionRequested, out string subCaption)
        {
            // Both request flags are false, so neither caption is asked for. The empty strings
            // only satisfy the out parameters.
            mainCaptionRequested = false;
            mainCaption = "";
            subCaptionRequested = false;
            subCaption = "";
        }

        /// <summary>
        /// The explicit accessors store handlers in this field. Adding to a null delegate yields
        /// just that handler, and removing an unknown handler leaves the field unchanged.
        /// </summary>
        ResizeRequestEventHandler resizeRequest;
        public event ResizeRequestEventHandler ResizeRequest
        {
            add { resizeRequest += value; }
            remove { resizeRequest -= value; }
        }

        XpanderCaptionRequestEventHandler xpanderCaptionRequest;
        public event XpanderCaptionRequestEventHandler XpanderCaptionRequest
        {
            add { xpanderCaptionRequest += value; }
            remove { xpanderCaptionRequest -= value; }
        }

        #endregion // Interface implementation

        #endregion // IXPanderContent

    }
}
