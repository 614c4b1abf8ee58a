// Stand-in for the editing surface of Microsoft Word's window, which the RIS template's PutPanelHandle macro puts
// into the report panel: it shows the active document's text (paragraph marks as line breaks) and types what the
// user types (characters, Enter, Backspace, Delete) at the selection of the document, which is where the user puts the
// caret by mouse or keys, as in Word; a document protected for reading takes no typing. Text the program changes
// through the object model shows within a moment.
using System;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Word
{
    internal class WindowEditor : TextBox
    {
        private readonly _Application app;
        private readonly Timer refresh = new Timer { Interval = 200 };

        internal WindowEditor(_Application application)
        {
            app = application;
            // The text box shows the document; what is typed goes into the document (Type), not into the box.
            ReadOnly = true;
            BackColor = System.Drawing.SystemColors.Window;
            Multiline = true;
            AcceptsReturn = true;
            ScrollBars = ScrollBars.Vertical;
            Dock = DockStyle.Fill;
            refresh.Tick += (sender, e) => ShowDocument(-1);
            refresh.Start();
        }

        private string DocumentText
        {
            get { return app.activeDocument == null ? "" : app.activeDocument.Store.Text.ToString(); }
        }

        /// <summary>Shows the document's text (when it changed), with the caret at the document position given (-1: where it is).</summary>
        private void ShowDocument(int caret)
        {
            string document = DocumentText;
            // (Word's caret never goes past the document's final paragraph mark: no line is shown after it.)
            string text = document.Substring(0, Math.Max(0, document.Length - 1)).Replace("\r", "\r\n");
            if (Text != text)
            {
                int at = SelectionStart;
                Text = text;
                SelectionStart = Math.Min(at, text.Length);
            }
            if (caret >= 0)
                Select(caret + document.Substring(0, caret).Split('\r').Length - 1, 0);
        }

        /// <summary>The document position of a position in the shown text (each line break stands for one paragraph mark).</summary>
        private int ToDocument(int shown)
        {
            shown = Math.Min(shown, Text.Length);
            return shown - Text.Substring(0, shown).Split('\n').Length + 1;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            e.Handled = true;
            if (e.KeyChar == '\b' || e.KeyChar == '\r' || !char.IsControl(e.KeyChar))
                Type(e.KeyChar);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            Follow();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            Follow();
        }

        /// <summary>The caret (or span) the user puts in the window by mouse or keys is the document's selection, as in Word.</summary>
        private void Follow()
        {
            _Document document = app.activeDocument;
            if (document != null)
                new Range(document, document.Store, ToDocument(SelectionStart), ToDocument(SelectionStart + SelectionLength)).Select();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                Type('\x7f');
            }
            base.OnKeyDown(e);
        }

        /// <summary>The key typed at the selection: a character replaces it, Backspace and Delete remove it (or the character before or after).</summary>
        private void Type(char key)
        {
            _Document document = app.activeDocument;
            if (document == null || document.ProtectionType == WdProtectionType.wdAllowOnlyReading)
                return;
            int start = ToDocument(SelectionStart), end = ToDocument(SelectionStart + SelectionLength);
            if (start == end && key == '\b')
                start = Math.Max(0, start - 1);
            if (start == end && key == '\x7f')
                end = Math.Min(DocumentText.Length, end + 1);
            new Range(document, document.Store, start, end).Select();
            if (key == '\b' || key == '\x7f')
                app.Selection.Delete();
            else
                app.Selection.TypeText(key.ToString());
            ShowDocument(app.Selection.Start);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                refresh.Dispose();
            base.Dispose(disposing);
        }
    }
}
