/*
 * A drop-enabled, auto-scrolling WinForms view built on the framework's base component view; the
 * constructor applies fixed layout settings, and shutdown defers to the base.
 */
using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class KeyImageView : ZenlaDex.Framework.BaseComponentView
    {
        public KeyImageView()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScroll = true;
            // 
            // KeyImageView
            // 
            this.Name = "KeyImageView";
            this.Size = new System.Drawing.Size(249, 324);
            this.AllowDrop = true;
            this.ResumeLayout(false);
        }

        public override void ShutDown()
        {
            base.ShutDown();
        }

        #region Members
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.KeyImageView");
        #endregion
    }
}
