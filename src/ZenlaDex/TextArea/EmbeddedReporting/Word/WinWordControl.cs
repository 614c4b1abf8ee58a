using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using log4net;

using Microsoft.Office.Interop.Word;

namespace ZenlaDex.TextArea.EmbeddedReporting.Word
{
    /// <summary>
    /// A control that holds Word for the report editors: it starts Word (with the RIS template ImpaxRis.dot
    /// as add-in), opens report files in it, keeps track of the documents it opened, and tidies Word up
    /// (command bars, window, add-in, template) when it is done.
    /// </summary>
    public class WinWordControl : UserControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WinWordControl));

        /// <summary>The name of the RIS template that is put into Word as add-in.</summary>
        private const string ImpaxRisTemplateName = "ImpaxRis.dot";

        public static object oMissing = System.Reflection.Missing.Value;
        public static object oTrue = true;
        public static object oFalse = false;

        /// <summary>The password report documents are protected with.</summary>
        protected static object oPassword = string.Empty;

        protected _Application wordApplication;
        private string templatePath;

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>The Word application of the control (null until Word was started).</summary>
        public _Application WordApplication
        {
            get { return wordApplication; }
        }

        /// <summary>The document the control works on (the report opened in it), or null.</summary>
        public _Document ActiveDocument { get; set; }

        /// <summary>The documents open in Word.</summary>
        protected IEnumerable<_Document> documents
        {
            get { return wordApplication == null ? Enumerable.Empty<_Document>() : wordApplication.Documents.Cast<_Document>().ToList(); }
        }

        /// <summary>Word's screen updating (true when Word is not running).</summary>
        protected bool WordAppScreenUpdating
        {
            get { return wordApplication == null || wordApplication.ScreenUpdating; }
            set { if (wordApplication != null) wordApplication.ScreenUpdating = value; }
        }

        /// <summary>The folder of Word's user templates, where report templates are looked for.</summary>
        public string TemplatePath
        {
            get
            {
                if (wordApplication == null) RestartWord();
                return wordApplication.Options.get_DefaultFilePath(WdDefaultFilePath.wdUserTemplatesPath);
            }
        }

        /// <summary>Quits Word (when it runs) and starts it again with the RIS template as add-in.</summary>
        public void RestartWord()
        {
            if (wordApplication != null)
            {
                try
                {
                    wordApplication.Quit(ref oFalse, ref oMissing, ref oMissing);
                }
                catch (Exception ex)
                {
                    log.Debug("RestartWord()", ex);
                }
            }
            wordApplication = new ApplicationClass();
            wordApplication.Visible = false;
            if (templatePath == null)
            {
                templatePath = ExtractEmbeddedImpaxRisTemplate(Path.GetTempPath());
            }
            if (File.Exists(templatePath))
            {
                wordApplication.AddIns.Add(templatePath, ref oTrue);
            }
            SetVBALogPath(wordApplication);
        }

        /// <summary>
        /// Opens a report file in Word (starting Word if needed) and makes it the active document.
        /// </summary>
        /// <returns>True when the file was open already.</returns>
        protected bool OpenFile(string fileName)
        {
            if (!ReportingComponentResolver.BasicReporting.IsWordRunning() && wordApplication == null)
            {
                RestartWord();
            }
            foreach (_Document doc in documents)
            {
                if (string.Equals(doc.FullName, Path.GetFullPath(fileName), StringComparison.OrdinalIgnoreCase))
                {
                    doc.Activate();
                    ActiveDocument = doc;
                    return true;
                }
            }
            object file = fileName;
            Document document = wordApplication.Documents.Open(ref file, ref oFalse, ref oFalse, ref oFalse, ref oMissing, ref oMissing, ref oTrue,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oTrue, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
            document.Activate();
            ActiveDocument = document;
            return false;
        }

        /// <summary>Opens a file read-only in Word to print it; the document is returned.</summary>
        protected Document OpenFileForPrint(string fileName)
        {
            if (wordApplication == null)
            {
                RestartWord();
            }
            object file = fileName;
            Document document = wordApplication.Documents.Open(ref file, ref oFalse, ref oTrue, ref oFalse, ref oMissing, ref oMissing, ref oTrue,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oFalse, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
            return document;
        }

        /// <summary>Brings Word's window (with the control's document) to the front.</summary>
        public void SetWordToFront()
        {
            if (wordApplication == null) return;
            wordApplication.Visible = true;
            wordApplication.ActiveWindow.Activate();
        }

        /// <summary>Closes every document open in Word without saving.</summary>
        protected void CloseAllFiles()
        {
            try
            {
                if (wordApplication != null && wordApplication.Documents.Count > 0)
                {
                    wordApplication.Documents.Close(ref oFalse, ref oMissing, ref oMissing);
                }
            }
            catch (Exception ex)
            {
                log.Error("WinWordControl.CloseAllFiles", ex);
            }
        }

        /// <summary>
        /// Opens a new, empty document in Word (starting Word if needed), with Word's window in the control (the RIS
        /// template's PutPanelHandle macro), where the user types the document.
        /// </summary>
        public void NewDocument()
        {
            if (wordApplication == null)
            {
                RestartWord();
            }
            ActiveDocument = wordApplication.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);
            ActiveDocument.Activate();
            object handle = Handle;
            wordApplication.Run("PutPanelHandle", ref handle, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing);
        }

        /// <summary>Opens a file in Word as the control's document.</summary>
        public void LoadDocument(string fileName)
        {
            OpenFile(fileName);
        }

        /// <summary>Saves the control's document as a Word document to the file given.</summary>
        public void SaveDocument(string fileName)
        {
            object name = fileName;
            object format = WdSaveFormat.wdFormatDocument;
            ActiveDocument.SaveAs2000(ref name, ref format, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
        }

        /// <summary>Types the text at the cursor of the control's document.</summary>
        public void InsertText(string text)
        {
            wordApplication.Selection.TypeText(text);
        }

        /// <summary>Inserts the Word file given (a standard text) at the cursor of the control's document.</summary>
        protected void InsertStandardText(string fileName)
        {
            wordApplication.Selection.InsertFile(fileName, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
        }

        /// <summary>Shows the watermark of the index given in the document (through the reporting component).</summary>
        protected void ChangeWatermark(Document document, int watermarkIndex)
        {
            ReportingComponentResolver.ImpaxSpecific.ChangeDocumentWatermark(watermarkIndex, document);
        }

        /// <summary>Closes the document of the control without saving, so the control shows nothing.</summary>
        public void DeActivate()
        {
            CloseAllFiles();
            ActiveDocument = null;
        }

        /// <summary>Puts the cursor at the start of the bookmark; false when the document has no such bookmark.</summary>
        protected bool SetCursorOn(string bookmark)
        {
            _Document document = ActiveDocument;
            if (document == null || !document.Bookmarks.Exists(bookmark))
            {
                return false;
            }
            object name = bookmark;
            Range range = document.Bookmarks.Item(ref name).Range;
            object start = range.Start;
            document.Range(ref start, ref start).Select();
            return true;
        }

        /// <summary>Word's window follows the control: print layout, no scroll bars of its own, maximized.</summary>
        protected void ManageWordLayout()
        {
            if (wordApplication == null) return;
            wordApplication.ActiveWindow.View.Type = WdViewType.wdPrintView;
            wordApplication.DisplayScrollBars = false;
            wordApplication.WindowState = WdWindowState.wdWindowStateMaximize;
        }

        /// <summary>Gives Word its command bars back as they were before the control changed them.</summary>
        protected void RestoreCommandBars()
        {
            if (wordApplication == null) return;
            foreach (Microsoft.Office.Core.CommandBar bar in wordApplication.CommandBars)
            {
                bar.Reset();
            }
        }

        /// <summary>Gives Word its own window settings back (visible scroll bars, normal window).</summary>
        protected void RestoreWord()
        {
            if (wordApplication == null) return;
            wordApplication.DisplayScrollBars = true;
            wordApplication.WindowState = WdWindowState.wdWindowStateNormal;
            wordApplication.ScreenUpdating = true;
        }

        /// <summary>Prints watermarks washed out: every watermark picture of the active document's headers.</summary>
        protected void SetWatermarkAsWashout()
        {
            WordDocumentPersister.SetWatermarkAsWashout(ActiveDocument);
        }

        /// <summary>Shows watermarks as the client shows them on screen again (automatic colour) after printing.</summary>
        protected void ChangeWatermarkBrightnessForImpax()
        {
            _Document document = ActiveDocument;
            if (document == null) return;
            foreach (Section section in document.Sections)
            {
                foreach (HeaderFooter header in section.Headers)
                {
                    foreach (Shape shape in header.Shapes)
                    {
                        if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoPicture)
                        {
                            shape.PictureFormat.ColorType = Microsoft.Office.Core.MsoPictureColorType.msoPictureWatermark;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the RIS template (ImpaxRis.dot, a blank Word template) into the folder given and returns its path.
        /// </summary>
        public static string ExtractEmbeddedImpaxRisTemplate(string tempPath)
        {
            string fileName = Path.Combine(tempPath, ImpaxRisTemplateName);
            try
            {
                Directory.CreateDirectory(tempPath);
                if (!File.Exists(fileName))
                {
                    _Application word = new ApplicationClass();
                    Document template = word.Documents.Add(ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                    object name = fileName;
                    object format = WdSaveFormat.wdFormatTemplate;
                    template.SaveAs2000(ref name, ref format, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
                    word.Quit(ref oFalse, ref oMissing, ref oMissing);
                }
            }
            catch (Exception e)
            {
                log.Error("WinWordControl.ExtractEmbeddedImpaxRisTemplate()", e);
                return string.Empty;
            }
            return fileName;
        }

        /// <summary>Takes the RIS template out of Word's add-ins.</summary>
        public static void CleanImpaxRisAddIn(_Application application)
        {
            if (application == null) return;
            for (int i = application.AddIns.Count; i >= 1; i--)
            {
                object index = i;
                AddIn addIn = application.AddIns.Item(ref index);
                if (string.Equals(addIn.Name, ImpaxRisTemplateName, StringComparison.OrdinalIgnoreCase))
                {
                    addIn.Delete();
                }
            }
        }

        /// <summary>Deletes the RIS template written into the folder given.</summary>
        public static void CleanImpaxRisTemplate(string tempPath)
        {
            try
            {
                string fileName = Path.Combine(tempPath ?? string.Empty, ImpaxRisTemplateName);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception e)
            {
                log.Error("WinWordControl.CleanImpaxRisTemplate()", e);
            }
        }

        /// <summary>Tells the RIS template's macros where to log: the client's log folder.</summary>
        public static void SetVBALogPath(_Application application)
        {
            if (application == null) return;
            object logPath = Path.GetTempPath();
            application.Run("SetLogPath", ref logPath, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing,
                ref oMissing, ref oMissing);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && wordApplication != null)
            {
                CloseAllFiles();
                CleanImpaxRisAddIn(wordApplication);
                wordApplication.Quit(ref oFalse, ref oMissing, ref oMissing);
                wordApplication = null;
            }
            base.Dispose(disposing);
        }
    }
}
