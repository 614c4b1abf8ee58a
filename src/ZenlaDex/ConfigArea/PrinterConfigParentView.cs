/*
 * Hosts a navigator panel and a details panel divided by cooperSplitter, all set up in
 * InitializeComponent, and repaints both panels whenever the splitter's size changes. The
 * initialized flag is set once the constructor finishes and cleared by ShutDown, and the repaint
 * handler does nothing while it is false. ShutDown also detaches the handler before the base
 * teardown runs.
 */
using ZenlaDex.Framework;
using log4net;
using System;
using System.Windows.Forms;

namespace ZenlaDex.ConfigArea
{

    public class PrinterConfigParentView : BaseConfigView
    {
        private bool initialized = false;

        private System.ComponentModel.Container components = null;

        public PrinterConfigParentView()
        {
            InitializeComponent();

            // Set after InitializeComponent, so size changes raised during setup are ignored.
            initialized = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        public override void ShutDown()
        {
            try
            {
                initialized = false;

                if (cooperSplitter != null)
                    this.cooperSplitter.SizeChanged -= new System.EventHandler(this.cooperSplitter_SizeChanged);

                base.ShutDown();
            }
            catch (Exception e)
            {
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        private void InitializeComponent()
        {
            this.cooperSplitter.MinSize = 0;
            this.cooperSplitter.Name = "cooperSplitter";
            this.cooperSplitter.SizeChanged += new System.EventHandler(this.cooperSplitter_SizeChanged);
            this.navigatorPanel.Name = "navigatorPanel";
            this.navigatorPanel.Size = new System.Drawing.Size(200, 834);

            this.detailsPanel.Location = new System.Drawing.Point(207, 0);
            this.detailsPanel.Name = "detailsPanel";
            this.detailsPanel.Size = new System.Drawing.Size(1028, 834);

            this.Name = "StationConfigView";
            this.Size = new System.Drawing.Size(1235, 834);
        }

        private void cooperSplitter_SizeChanged(object sender, EventArgs e)
        {
            if (!initialized)
                return;

            // Invalidate(true) also repaints the child controls of each panel.
            this.navigatorPanel.Invalidate(true);
            this.detailsPanel.Invalidate(true);
        }

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.ConfigArea.PrinterConfigParentView");
    }
}
