/*
 * Builds a fixed-size dialog with a multiline text box and OK and Cancel buttons. Because each
 * button sets DialogResult, clicking either one closes a dialog shown with ShowDialog and returns
 * that result, and the typed text is then read through GetText.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.CompositeLayoutChooser
{
    /// <summary>
    /// Dialog for a free-form text element of a print layout: the user types the text and confirms with OK.
    /// </summary>
    public class FreeFormTextDlg : Form
    {
        private readonly TextBox textBox;

        public FreeFormTextDlg()
        {
            Text = LR.GetString("LR_FREE_FORM_TEXT");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 160);

            // AcceptsReturn stays false, so Enter presses OK instead of adding a line. New lines
            // need Ctrl+Enter.
            textBox = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Location = new Point(8, 8), Size = new Size(344, 108) };
            Button okButton = new Button { Text = LR.GetString("LR_OK"), DialogResult = DialogResult.OK, Location = new Point(196, 124), Size = new Size(75, 26) };
            Button cancelButton = new Button { Text = LR.GetString("LR_CANCEL"), DialogResult = DialogResult.Cancel, Location = new Point(277, 124), Size = new Size(75, 26) };
            Controls.Add(textBox);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            // Enter maps to OK and Esc maps to Cancel.
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Returns the text whichever button closed the dialog, so the caller must check the
        /// DialogResult first.
        /// </summary>
        public string GetText()
        {
            return textBox.Text;
        }
    }
}
