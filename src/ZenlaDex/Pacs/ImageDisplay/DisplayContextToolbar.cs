using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Summary description for DisplayToolbar.
    /// </summary>
    public class DisplayContextToolbar : DisplayBaseToolbar
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// This is the constructor for a DisplayToolbar object.
        /// </summary>
        public DisplayContextToolbar()
            : base("CONTEXT_TOOLBAR", true)
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The colour is set after InitializeComponent so the designer's setup cannot override
            // it.
            this.BackColor = GuiColors.ButtonBackColor;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
