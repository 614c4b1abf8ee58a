// Stand-in for Microsoft Word itself (Microsoft.Office.Interop.Word._Application / Application / ApplicationClass):
// Mono cannot start Word through COM and no Word is installed here, so `new ApplicationClass()` makes this
// in-process stand-in. It keeps the open documents, the active document and its selection, one window, the
// templates and add-ins loaded, the options with their default file paths (folders under the temp folder; the user
// templates folder is WordTemplates beside the stand-in, where the build puts the site's templates of
// Office/Templates), and the command bars. VBA macros (Run/RunOld) are not run here: they return null (the RIS template's UpdateAutoTexts
// and PutPanelHandle are done as the template does them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Word
{
    public abstract class _Application
    {
        internal readonly List<Document> documents = new List<Document>();
        internal _Document activeDocument;
        private readonly Selection selection;
        private readonly Window window;

        internal _Application()
        {
            selection = new Selection(this);
            window = new Window(this);
            Options = new Options();
            Templates = new Templates();
            AddIns = new AddIns();
            KeyBindings = new KeyBindings();
            CommandBars = new CommandBars();
            NormalTemplate = new Template(Path.Combine(Options.get_DefaultFilePath(WdDefaultFilePath.wdUserTemplatesPath), "Normal.dot"));
            ScreenUpdating = true;
            DisplayAlerts = WdAlertLevel.wdAlertsAll;
            Caption = "Microsoft Word";
        }

        public Application Application { get { return (Application)this; } }
        public string Name { get { return "Microsoft Word"; } }
        /// <summary>
        /// Fixed at 11.0 whatever is running, where Word reports its own installed version.
        /// </summary>
        public string Version { get { return "11.0"; } }
        public string Build { get { return "11.0.0"; } }
        public string Caption { get; set; }
        public bool Visible { get; set; }
        public bool ScreenUpdating { get; set; }
        public WdAlertLevel DisplayAlerts { get; set; }
        public bool DisplayScrollBars { get; set; } = true;
        public bool ShowWindowsInTaskbar { get; set; }
        public bool PrintPreview { get; set; }
        public WdWindowState WindowState { get; set; }
        public string ActivePrinter { get; set; } = "";
        public int BackgroundPrintingStatus { get { return 0; } }
        public string StartupPath { get { return Options.get_DefaultFilePath(WdDefaultFilePath.wdStartupPath); } set { Options.set_DefaultFilePath(WdDefaultFilePath.wdStartupPath, value); } }
        public Options Options { get; private set; }
        public Templates Templates { get; private set; }
        public Template NormalTemplate { get; private set; }
        public AddIns AddIns { get; private set; }
        public KeyBindings KeyBindings { get; private set; }
        public CommandBars CommandBars { get; private set; }
        /// <summary>
        /// Gives null, unlike Word, which returns its WordBasic object.
        /// </summary>
        public object WordBasic { get { return null; } }
        public Documents Documents { get { return new Documents(this); } }
        public Windows Windows { get { return new Windows(window); } }
        public Window ActiveWindow { get { return window; } }
        public bool Quitted { get; private set; }

        public Selection Selection { get { return selection; } }

        public Document ActiveDocument
        {
            get
            {
                if (activeDocument == null) throw new System.Runtime.InteropServices.COMException("This command is not available because no document is open.");
                return (Document)activeDocument;
            }
        }

        /// <summary>
        /// Does nothing, unlike Word, which redraws the screen.
        /// </summary>
        public void ScreenRefresh() { }

        public int BuildKeyCode(WdKey Arg1, ref object Arg2, ref object Arg3, ref object Arg4)
        {
            int code = (int)Arg1;
            foreach (object arg in new[] { Arg2, Arg3, Arg4 }) if (arg is int) code |= (int)arg; else if (arg is WdKey) code |= (int)(WdKey)arg;
            return code;
        }

        public object Run(string MacroName, ref object varg1, ref object varg2, ref object varg3, ref object varg4, ref object varg5, ref object varg6,
            ref object varg7, ref object varg8, ref object varg9, ref object varg10, ref object varg11, ref object varg12, ref object varg13,
            ref object varg14, ref object varg15, ref object varg16, ref object varg17, ref object varg18, ref object varg19, ref object varg20,
            ref object varg21, ref object varg22, ref object varg23, ref object varg24, ref object varg25, ref object varg26, ref object varg27,
            ref object varg28, ref object varg29, ref object varg30)
        {
            // The report templates' UpdateAutoTexts macro: each AUTOTEXT field named in the list (names joined by ",")
            // gets the value at the same place (joined by "[/#]"); with unlinking the fields become plain text.
            if (MacroName == "UpdateAutoTexts" && activeDocument != null)
            {
                string[] names = Convert.ToString(varg1).Split(',');
                string[] values = Convert.ToString(varg2).Split(new[] { "[/#]" }, StringSplitOptions.None);
                foreach (Field field in ActiveDocument.Fields.Cast<Field>().Where(f => f.Type == WdFieldType.wdFieldAutoText).ToList())
                {
                    string[] words = field.Code.Text.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    int index = words.Length > 1 ? Array.IndexOf(names, words[1].Trim('"')) : -1;
                    if (index >= 0 && index < values.Length)
                        field.Result.Text = values[index];
                    if (true.Equals(varg4))
                        field.Unlink();
                }
            }
            // The RIS template's PutPanelHandle macro: Word's window goes into the report panel of the handle given.
            if (MacroName == "PutPanelHandle" && varg1 is IntPtr)
            {
                System.Windows.Forms.Control panel = System.Windows.Forms.Control.FromHandle((IntPtr)varg1);
                if (panel != null && window.Editor.Parent != panel)
                    panel.Controls.Add(window.Editor);
            }
            return null;
        }

        /// <summary>
        /// Does nothing, unlike Word, which runs the named macro.
        /// </summary>
        public void RunOld(string MacroName) { }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            // Only closes the open documents and sets Quitted, and no process ends, unlike Word,
            // which exits.
            foreach (Document d in documents.ToList()) d.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
            Quitted = true;
        }

        internal void Closed(Document document)
        {
            documents.Remove(document);
            if (activeDocument == document) activeDocument = documents.LastOrDefault();
        }
    }

    public class Application : _Application
    {
    }

    public class ApplicationClass : Application
    {
    }

    public class Documents : IEnumerable
    {
        private readonly _Application app;

        internal Documents(_Application application) { app = application; }

        public int Count { get { return app.documents.Count; } }

        public Document Item(ref object Index)
        {
            object index = Index;
            if (Index is int) return app.documents[(int)Index - 1];
            string name = Index as string;
            // An unknown name makes First throw InvalidOperationException, unlike Word, which
            // raises a COMException.
            return app.documents.First(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase) || string.Equals(d.FullName, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>A new document, holding the text of the template file given (if any).</summary>
        public Document Add(ref object Template, ref object NewTemplate, ref object DocumentType, ref object Visible)
        {
            string template = Template as string;
            Document document = template != null && File.Exists(template) ? DocumentFile.Read(app, template) : new Document(app);
            document.Path = "";
            // The number is the count of open documents plus one, so names can repeat: with
            // Document1 and Document2 open and Document1 closed, the next new document is again
            // Document2. Word instead numbers new documents on from the last one of the session.
            document.Name = "Document" + (app.documents.Count + 1);
            if (template != null) document.AttachedTemplate = new Template(template);
            Opened(document);
            return document;
        }

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            return Open((string)FileName);
        }

        public Document Open2002(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog)
        {
            return Open((string)FileName);
        }

        public Document Open2000(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible)
        {
            return Open((string)FileName);
        }

        /// <summary>
        /// All three Open forms end here with only the file name. Read-only, format, encoding,
        /// passwords and the other arguments are ignored, unlike Word, which applies them.
        /// </summary>
        private Document Open(string fileName)
        {
            Document document = DocumentFile.Read(app, fileName);
            Opened(document);
            return document;
        }

        private void Opened(Document document)
        {
            app.documents.Add(document);
            app.activeDocument = document;
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            foreach (Document d in app.documents.ToList()) d.Close(ref SaveChanges, ref OriginalFormat, ref RouteDocument);
        }

        public IEnumerator GetEnumerator() { return app.documents.ToList().GetEnumerator(); }
    }

    public class Windows : IEnumerable
    {
        private readonly Window window;
        internal Windows(Window w) { window = w; }
        /// <summary>
        /// There is always one window and Item ignores its index, unlike Word, where each open
        /// document has at least one window.
        /// </summary>
        public int Count { get { return 1; } }
        public Window Item(ref object Index) { return window; }
        /// <summary>
        /// Does nothing, unlike Word, which arranges its windows.
        /// </summary>
        public void Arrange(ref object ArrangeStyle) { }
        public IEnumerator GetEnumerator() { return new[] { window }.GetEnumerator(); }
    }

    public class Window
    {
        private readonly _Application app;

        private WindowEditor editor;

        internal Window(_Application application)
        {
            app = application;
            View = new View();
            ActivePane = new Pane(View);
        }

        /// <summary>The window's editing surface (made on the thread that first asks for it).</summary>
        internal WindowEditor Editor
        {
            get { return editor ?? (editor = new WindowEditor(app)); }
        }

        public string Caption { get { return app.Caption; } set { app.Caption = value; } }
        public bool Visible { get { return app.Visible; } set { app.Visible = value; } }
        public WdWindowState WindowState { get { return app.WindowState; } set { app.WindowState = value; } }
        public View View { get; private set; }
        public Pane ActivePane { get; private set; }
        public Panes Panes { get { return new Panes(ActivePane); } }
        public Document Document { get { return app.ActiveDocument; } }
        public bool DisplayVerticalScrollBar { get; set; } = true;
        public bool DisplayHorizontalScrollBar { get; set; } = true;
        public bool DisplayRulers { get; set; }
        public Selection Selection { get { return app.Selection; } }
        public void Activate() { }
        public void SetFocus() { Editor.Focus(); }
        public void ScrollIntoView(object obj, ref object Start) { }
        /// <summary>Scrolls the window by lines (down, up, right, left); the stand-in has no scroll position to move.</summary>
        public void SmallScroll(ref object Down, ref object Up, ref object ToRight, ref object ToLeft) { }
        /// <summary>
        /// Does nothing, unlike Word, which closes the window and, with a document's last window,
        /// the document too.
        /// </summary>
        public void Close(ref object SaveChanges, ref object RouteDocument) { }
    }

    public class View
    {
        public WdViewType Type { get; set; } = WdViewType.wdPrintView;
        public WdSeekView SeekView { get; set; } = WdSeekView.wdSeekMainDocument;
        public WdSpecialPane SplitSpecial { get; set; }
        public bool ShowAll { get; set; }
        public bool ShowFieldCodes { get; set; }
        public bool ShowBookmarks { get; set; }
        public bool ShowHiddenText { get; set; }
        public bool DisplayPageBoundaries { get; set; } = true;
        public Zoom Zoom { get; } = new Zoom();
    }

    public class Zoom
    {
        public int Percentage { get; set; } = 100;
    }

    public class Pane
    {
        internal Pane(View view) { View = view; }
        public View View { get; private set; }
        public void Activate() { }
    }

    public class Panes : IEnumerable
    {
        private readonly Pane pane;
        internal Panes(Pane p) { pane = p; }
        /// <summary>
        /// There is always one pane and Item ignores its index, unlike Word, where a split window
        /// has two.
        /// </summary>
        public int Count { get { return 1; } }
        public Pane Item(int Index) { return pane; }
        public IEnumerator GetEnumerator() { return new[] { pane }.GetEnumerator(); }
    }

    /// <summary>Word's options; the default file paths are folders under the temp folder, the user templates one beside the stand-in (made on first read).</summary>
    public class Options
    {
        private readonly Dictionary<WdDefaultFilePath, string> paths = new Dictionary<WdDefaultFilePath, string>();

        public bool UpdateFieldsAtPrint { get; set; }
        public bool AllowFastSave { get; set; }
        public bool BlueScreen { get; set; }
        public bool SaveNormalPrompt { get; set; }
        public bool CheckSpellingAsYouType { get; set; }
        public bool CheckGrammarAsYouType { get; set; }

        public string get_DefaultFilePath(WdDefaultFilePath Path)
        {
            string path;
            if (!paths.TryGetValue(Path, out path))
            {
                path = Path == WdDefaultFilePath.wdUserTemplatesPath ? System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(Options).Assembly.Location), "WordTemplates")
                    : System.IO.Path.Combine(System.IO.Path.GetTempPath(), "WordStandIn", Path.ToString());
                Directory.CreateDirectory(path);
                paths[Path] = path;
            }
            return path;
        }

        public void set_DefaultFilePath(WdDefaultFilePath Path, string prop) { paths[Path] = prop; }
    }

    public class Template
    {
        internal Template(string fullName)
        {
            FullName = fullName ?? "";
            Saved = true;
        }

        public string FullName { get; private set; }
        public string Name { get { return System.IO.Path.GetFileName(FullName); } }
        public string Path { get { return System.IO.Path.GetDirectoryName(FullName); } }
        public bool Saved { get; set; }
        public Vbe.Interop.VBProject VBProject { get; } = new Vbe.Interop.VBProject();
        /// <summary>
        /// Only marks the template saved and writes nothing to disk, unlike Word.
        /// </summary>
        public void Save() { Saved = true; }
        /// <summary>
        /// Gives null, unlike Word, which opens the template as a document and returns it.
        /// </summary>
        public Document OpenAsDocument() { return null; }
    }

    public class Templates : IEnumerable
    {
        private readonly List<Template> items = new List<Template>();
        public int Count { get { return items.Count; } }
        internal void Add(Template template) { items.Add(template); }
        public Template Item(ref object Index) { object index = Index; return Index is int ? items[(int)Index - 1] : items.First(t => t.Name == index as string || t.FullName == index as string); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class AddIns : IEnumerable
    {
        private readonly List<AddIn> items = new List<AddIn>();
        public int Count { get { return items.Count; } }

        public AddIn Add(string FileName, ref object Install)
        {
            AddIn addIn = new AddIn(this, FileName) { Installed = !(Install is bool) || (bool)Install };
            items.Add(addIn);
            return addIn;
        }

        public AddIn Item(ref object Index) { object index = Index; return Index is int ? items[(int)Index - 1] : items.First(a => a.Name == index as string || a.FullName == index as string); }
        internal void Remove(AddIn addIn) { items.Remove(addIn); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class AddIn
    {
        private readonly AddIns owner;
        internal AddIn(AddIns addIns, string fullName) { owner = addIns; FullName = fullName; }
        public string FullName { get; private set; }
        public string Name { get { return System.IO.Path.GetFileName(FullName); } }
        public string Path { get { return System.IO.Path.GetDirectoryName(FullName); } }
        public bool Installed { get; set; }
        public void Delete() { owner.Remove(this); }
    }

    public class KeyBindings : IEnumerable
    {
        private readonly List<KeyBinding> items = new List<KeyBinding>();
        public int Count { get { return items.Count; } }

        public KeyBinding Add(WdKeyCategory KeyCategory, string Command, int KeyCode, ref object KeyCode2, ref object CommandParameter)
        {
            // KeyCode2 and CommandParameter are ignored, unlike Word, which stores them with the
            // binding.
            KeyBinding binding = new KeyBinding { KeyCategory = KeyCategory, Command = Command, KeyCode = KeyCode };
            items.Add(binding);
            return binding;
        }

        public void ClearAll() { items.Clear(); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class KeyBinding
    {
        public WdKeyCategory KeyCategory { get; internal set; }
        public string Command { get; internal set; }
        public int KeyCode { get; internal set; }
        /// <summary>
        /// Both do nothing, unlike Word, which removes or disables the key assignment.
        /// </summary>
        public void Clear() { }
        public void Disable() { }
    }
}
