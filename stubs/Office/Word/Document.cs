// Stand-in for Microsoft Word's document (Microsoft.Office.Interop.Word._Document / Document): its text with
// bookmarks and fields, one section with header and footer, protection with password, custom properties and
// the attached template; SaveAs2000/Save write it to a file (DocumentFile), Documents.Open reads it back.
// Printing and VBA do nothing here.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public abstract class _Document
    {
        internal readonly TextStore Store = new TextStore(true);
        internal readonly _Application app;
        internal string password;
        private object attachedTemplate;
        private readonly Sections sections;

        internal _Document(_Application application)
        {
            app = application;
            sections = new Sections(this);
            ProtectionType = WdProtectionType.wdNoProtection;
            CustomDocumentProperties = new DocumentProperties();
            Shapes = new Shapes();
            InlineShapes = new InlineShapes();
            Tables = new Tables();
            TablesOfContents = new TablesOfContents(this);
            PageSetup = new PageSetup();
            Saved = true;
            Name = "Document" + (app.documents.Count + 1);
        }

        public Application Application { get { return (Application)app; } }
        public string Name { get; internal set; }
        public string Path { get; internal set; } = "";
        public string FullName { get { return Path.Length == 0 ? Name : System.IO.Path.Combine(Path, Name); } }
        public bool Saved { get; set; }
        public WdProtectionType ProtectionType { get; internal set; }
        public object CustomDocumentProperties { get; private set; }
        public Shapes Shapes { get; private set; }
        public InlineShapes InlineShapes { get; private set; }
        public Tables Tables { get; private set; }
        public TablesOfContents TablesOfContents { get; private set; }
        public PageSetup PageSetup { get; private set; }
        public Sections Sections { get { return sections; } }
        public Bookmarks Bookmarks { get { return new Bookmarks(this, Store); } }
        public Fields Fields { get { return new Fields(this, Store, 0, int.MaxValue); } }
        public Paragraphs Paragraphs { get { return Content.Paragraphs; } }
        public Characters Characters { get { return Content.Characters; } }
        public StoryRanges StoryRanges { get { return new StoryRanges(this); } }
        public Window ActiveWindow { get { return app.ActiveWindow; } }
        public Shape Background { get; } = new Shape(null);
        public Vbe.Interop.VBProject VBProject { get; } = new Vbe.Interop.VBProject();

        /// <summary>The whole text of the main story.</summary>
        public Range Content { get { return new Range(this, Store, 0, Store.Text.Length); } }

        public object AttachedTemplate
        {
            get { return AttachedTemplateObject(); }
            set { attachedTemplate = value; }
        }

        internal object AttachedTemplateObject()
        {
            if (attachedTemplate is Template) return attachedTemplate;
            string name = attachedTemplate as string;
            return name == null ? app.NormalTemplate : new Template(name);
        }

        public Range Range(ref object Start, ref object End)
        {
            int s = Start is int ? (int)Start : 0;
            int e = End is int ? (int)End : Store.Text.Length;
            return new Range(this, Store, s, e);
        }

        public void Activate() { app.activeDocument = (Document)this; }
        public void Select() { Activate(); app.Selection.SetRange(Content); }
        public void ClosePrintPreview() { app.PrintPreview = false; }

        public int ComputeStatistics(WdStatistic Statistic, ref object IncludeFootnotesAndEndnotes)
        {
            // IncludeFootnotesAndEndnotes is ignored.
            return Content.ComputeStatistics(Statistic);
        }

        public void Protect(WdProtectionType Type, ref object NoReset, ref object Password, ref object UseIRM, ref object EnforceStyleLock)
        {
            Protect2002(Type, ref NoReset, ref Password);
        }

        public void Protect2002(WdProtectionType Type, ref object NoReset, ref object Password)
        {
            if (ProtectionType != WdProtectionType.wdNoProtection)
                throw new System.Runtime.InteropServices.COMException("This method or property is not available because the document is already protected.");
            ProtectionType = Type;
            password = Password as string ?? "";
        }

        public void Unprotect(ref object Password)
        {
            if (ProtectionType == WdProtectionType.wdNoProtection) return;
            if ((Password as string ?? "") != password)
                throw new System.Runtime.InteropServices.COMException("The password is incorrect.");
            ProtectionType = WdProtectionType.wdNoProtection;
        }

        public void Save()
        {
            // A document never saved throws here, where Word opens its Save As dialog. Save also
            // always writes the XML document format, even for a document read from .rtf or .txt,
            // while Word keeps the file's format.
            if (Path.Length == 0) throw new System.Runtime.InteropServices.COMException("The document has no file name.");
            DocumentFile.Write(this, FullName, WdSaveFormat.wdFormatDocument);
            Saved = true;
        }

        public void SaveAs2000(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password, ref object AddToRecentFiles,
            ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts, ref object SaveNativePictureFormat,
            ref object SaveFormsData, ref object SaveAsAOCELetter)
        {
            // Only FileName and FileFormat are used. Password, WritePassword and the other options
            // are ignored, so the file carries no open or write password as Word's would.
            string file = FileName as string ?? FullName;
            WdSaveFormat format = FileFormat is WdSaveFormat ? (WdSaveFormat)FileFormat : FileFormat is int ? (WdSaveFormat)(int)FileFormat : FormatOf(file);
            DocumentFile.Write(this, file, format);
            Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(file));
            Name = System.IO.Path.GetFileName(file);
            Saved = true;
        }

        private static WdSaveFormat FormatOf(string file)
        {
            string extension = System.IO.Path.GetExtension(file).ToLowerInvariant();
            return extension == ".rtf" ? WdSaveFormat.wdFormatRTF : extension == ".txt" ? WdSaveFormat.wdFormatText : WdSaveFormat.wdFormatDocument;
        }

        public void PrintOut(ref object Background, ref object Append, ref object Range, ref object OutputFileName, ref object From, ref object To,
            ref object Item, ref object Copies, ref object Pages, ref object PageType, ref object PrintToFile, ref object Collate,
            ref object ActivePrinterMacGX, ref object ManualDuplexPrint, ref object PrintZoomColumn, ref object PrintZoomRow,
            ref object PrintZoomPaperWidth, ref object PrintZoomPaperHeight)
        {
            // No printer here: the document is not printed.
        }

        /// <summary>
        /// Closes at once with no prompt, even when Saved is false; Word would ask whether to save.
        /// </summary>
        public void Close() { app.Closed((Document)this); }

        public void Close(ref object SaveChanges, ref object OriginalFormat)
        {
            object routeDocument = Type.Missing;
            Close(ref SaveChanges, ref OriginalFormat, ref routeDocument);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // wdPromptToSaveChanges counts as not saving here, and a document never saved is
            // closed unsaved even when saving is asked for; Word would prompt in both cases.
            bool save = SaveChanges is bool ? (bool)SaveChanges : SaveChanges is WdSaveOptions && (WdSaveOptions)SaveChanges == WdSaveOptions.wdSaveChanges;
            if (save && !Saved && Path.Length > 0) Save();
            Close();
        }
    }

    /// <summary>Word's accessor form of AttachedTemplate, which some callers use.</summary>
    public static class DocumentAccessors
    {
        public static object get_AttachedTemplate(this _Document document)
        {
            return document.AttachedTemplateObject();
        }
    }

    public class Document : _Document
    {
        internal Document(_Application application) : base(application)
        {
        }
    }
}
