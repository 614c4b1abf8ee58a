/*
 * A fixed-size dialog that resizes its client area to match its first child control and closes
 * when Escape is pressed. The constructor wires the KeyPress and Layout handlers, and Dispose
 * unhooks them. StudyUid is a plain value that callers can set and read.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

/****************************************************
<NA>
    <Title>Form holding the keywords for ImPax client</Title>
    <TestCriteria>None</TestCriteria>
    <STI>Market Test</STI>
</NA>
****************************************************/

namespace ZenlaDex.WorkList
{
    /// <summary>
    /// This class is a placeholder for the keywords.
    /// </summary>
    public class KeywordsForm : BaseFormView
    {
        private System.ComponentModel.Container components;
        private string studyUid;
        
        public KeywordsForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Minimize and maximize are removed, so the window size is set only by the Layout
            // handler below.
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            // KeyPreview lets the form receive KeyPress before a focused child control does, so
            // Escape closes the dialog whichever control has focus.
            this.KeyPreview = true;
            this.KeyPress += new KeyPressEventHandler(KeywordsForm_KeyPress);
            // This runs after InitializeComponent, so it replaces the Manual start position set
            // there.
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Layout += new LayoutEventHandler(KeywordsForm_Layout);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Both handlers are detached only on the managed disposal path, alongside the
                // container.
                this.KeyPress -= new KeyPressEventHandler(KeywordsForm_KeyPress);
                this.Layout -= new LayoutEventHandler(KeywordsForm_Layout);
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(304, 438);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "KeywordsForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "KeywordsForm";
        }
        #endregion


        public string StudyUid
        {
            set
            {
                studyUid = value;
            }
            get
            {
                return studyUid;
            }
        }

        private void KeywordsForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is the ASCII Escape character.
            if (e.KeyChar == (char)27)
            {
                this.Close();
            }
        }
        private void KeywordsForm_Layout(object sender, LayoutEventArgs e)
        {
            // Layout is suspended while ClientSize is changed, so the resize does not start nested
            // layout passes inside this handler.
            this.SuspendLayout();
            // With no child controls, the designer size of 304 by 438 stays in effect.
            if (this.Controls.Count > 0)
            {
                Size size = this.Controls[0].Size;
                ClientSize = size;
            }
            this.ResumeLayout();
        }

    }
}
