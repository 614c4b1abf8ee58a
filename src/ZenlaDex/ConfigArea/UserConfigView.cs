/*
 * An empty configuration view that only sets its name and size, leaving shutdown and disposal to
 * BaseConfigView.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// Summary description for UserConfigView.
    /// </summary>
    public class UserConfigView : BaseConfigView
    {
        /// <summary>
        /// InitializeComponent never fills this container, so Dispose skips it while it stays null.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public UserConfigView()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        #region Code Region: Dispose
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Code Region: Shutdown
        public override void ShutDown()
        {
            base.ShutDown();
        }

        #endregion



        #region Code Region: InitializeComponent
        /// <summary>
        /// Sets a 368 by 344 default size; no child controls are created.
        /// </summary>
        private void InitializeComponent()
        {

            this.Name = "UserConfigView";
            this.Size = new System.Drawing.Size(368, 344);
        }
        #endregion
    }
}
