// Stand-in for Microsoft Word's Range (Microsoft.Office.Interop.Word.Range): a span [Start, End) of one story
// (the document's main text or a header/footer) whose Text reads and replaces that span; its Fields, Bookmarks,
// Find and Font are those of the span. Formatting is kept only as values on Font.
using System;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class Range
    {
        internal readonly _Document doc;
        internal readonly TextStore store;
        private int start, end;

        internal Range(_Document document, TextStore textStore, int startPosition, int endPosition)
        {
            doc = document;
            store = textStore;
            start = store.Clamp(Math.Min(startPosition, endPosition));
            end = store.Clamp(Math.Max(startPosition, endPosition));
            Font = new Font();
        }

        public int Start { get { return start; } set { start = store.Clamp(value); if (end < start) end = start; } }
        public int End { get { return end; } set { end = store.Clamp(value); if (start > end) start = end; } }

        public string Text
        {
            get { return store.Get(start, end); }
            set
            {
                string text = value ?? "";
                CheckEditable();
                store.Replace(start, end, text);
                end = start + text.Length;
                doc.Saved = false;
            }
        }

        public Document Document { get { return (Document)doc; } }
        public Application Application { get { return doc.Application; } }
        public Font Font { get; set; }
        public WdCharacterCase Case { get; set; }
        public Find Find { get { return new Find(this); } }
        public Fields Fields { get { return new Fields(doc, store, start, end); } }
        public Bookmarks Bookmarks { get { return new Bookmarks(doc, store, start, end); } }
        public InlineShapes InlineShapes { get { return doc.InlineShapes; } }
        public Sections Sections { get { return doc.Sections; } }
        public Paragraphs Paragraphs { get { return new Paragraphs(this); } }
        public Characters Characters { get { return new Characters(this); } }
        /// <summary>
        /// Setting this copies only the text in this stub, whereas Word also copies the formatting
        /// of the given range.
        /// </summary>
        public Range FormattedText { get { return this; } set { Text = value == null ? "" : value.Text; } }

        public void Select()
        {
            doc.Activate();
            doc.app.Selection.SetRange(this);
        }

        public void SetRange(int Start, int End)
        {
            start = store.Clamp(Math.Min(Start, End));
            end = store.Clamp(Math.Max(Start, End));
        }

        public void Collapse(ref object Direction)
        {
            if (Direction is WdCollapseDirection && (WdCollapseDirection)Direction == WdCollapseDirection.wdCollapseEnd) start = end;
            else end = start;
        }

        public void InsertAfter(string Text)
        {
            CheckEditable();
            store.Replace(end, end, Text);
            end += (Text ?? "").Length;
            doc.Saved = false;
        }

        public void InsertBefore(string Text)
        {
            CheckEditable();
            store.Replace(start, start, Text);
            end += (Text ?? "").Length;
            doc.Saved = false;
        }

        public void InsertParagraphAfter() { InsertAfter("\r"); }
        public void InsertParagraphBefore() { InsertBefore("\r"); }

        /// <summary>
        /// Type is ignored in this stub, which always adds a form feed after the range, whereas
        /// Word inserts the break of the given type in place of the range.
        /// </summary>
        public void InsertBreak(ref object Type) { InsertAfter("\f"); }

        /// <summary>Inserts the text of a file (a document of this stand-in, RTF or plain text) in place of the range.</summary>
        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            Document inserted = DocumentFile.Read(doc.app, FileName);
            int at = start;
            Text = inserted.Store.Get(0, inserted.Store.Text.Length - 1);
            foreach (Bookmark b in inserted.Store.Bookmarks)
                if (!store.Bookmarks.Any(x => x.Name == b.Name)) store.Bookmarks.Add(new Bookmark(doc, store, b.Name, b.start + at, b.end + at));
            foreach (Field f in inserted.Store.Fields)
                store.Fields.Add(new Field(doc, store, f.Type, f.start + at, f.end + at) { CodeText = f.CodeText });
        }

        public void InsertFile(string FileName)
        {
            object missing = System.Type.Missing;
            InsertFile(FileName, ref missing, ref missing, ref missing, ref missing);
        }

        public object Delete()
        {
            // A collapsed range deletes nothing in this stub and gives 0, whereas Word deletes the
            // character after it.
            if (end == start) return 0;
            int length = end - start;
            Text = "";
            return length;
        }

        /// <summary>
        /// Unit and Count are ignored in this stub, unlike Word, which deletes that many units.
        /// </summary>
        public object Delete(ref object Unit, ref object Count) { return Delete(); }

        /// <summary>
        /// Only the text goes to a clipboard kept by this stub, not to the Windows clipboard, and
        /// no formatting goes with it.
        /// </summary>
        public void Copy() { WordClipboard.Text = Text; }
        public void Cut() { Copy(); Delete(); }
        public void Paste() { Text = WordClipboard.Text; }

        public int MoveStart(ref object Unit, ref object Count)
        {
            int old = start;
            Start = Moved(start, Unit, Count);
            // Gives the move in characters in this stub, whereas Word gives the number of units
            // moved.
            return start - old;
        }

        public int MoveEnd(ref object Unit, ref object Count)
        {
            int old = end;
            End = Moved(end, Unit, Count);
            return end - old;
        }

        public int Move(ref object Unit, ref object Count)
        {
            int old = start;
            int to = Moved(Count is int && (int)Count < 0 ? start : end, Unit, Count);
            start = end = to;
            return to - old;
        }

        /// <summary>The position count units (characters, words, lines/paragraphs, the story) away.</summary>
        internal int Moved(int position, object unit, object count)
        {
            int n = count is int ? (int)count : 1;
            WdUnits u = unit is WdUnits ? (WdUnits)unit : unit is int ? (WdUnits)(int)unit : WdUnits.wdCharacter;
            string text = store.Text.ToString();
            if (u == WdUnits.wdStory || u == WdUnits.wdSection) return n < 0 ? 0 : text.Length;
            char[] stops = u == WdUnits.wdWord ? new[] { ' ', '\r', '\n', '\t' } : u == WdUnits.wdCharacter ? null : new[] { '\r', '\n', '\v' };
            for (int i = 0; i < Math.Abs(n); i++)
            {
                if (stops == null) { position += Math.Sign(n); continue; }
                if (n > 0) { int k = text.IndexOfAny(stops, Math.Min(position, text.Length)); position = k < 0 ? text.Length : k + 1; }
                else { int k = position <= 1 ? -1 : text.LastIndexOfAny(stops, position - 2); position = k < 0 ? 0 : k + 1; }
            }
            return store.Clamp(position);
        }

        public int ComputeStatistics(WdStatistic Statistic)
        {
            string text = Text;
            switch (Statistic)
            {
                case WdStatistic.wdStatisticWords: return text.Split(new[] { ' ', '\r', '\n', '\t', '\v' }, StringSplitOptions.RemoveEmptyEntries).Length;
                case WdStatistic.wdStatisticCharacters: return text.Count(c => !char.IsWhiteSpace(c));
                case WdStatistic.wdStatisticCharactersWithSpaces: return text.Count(c => c != '\r' && c != '\n');
                case WdStatistic.wdStatisticLines:
                case WdStatistic.wdStatisticParagraphs: return text.Length == 0 ? 0 : text.Split('\r').Length;
                // Pages and any other statistic not handled above give 1 in this stub, and lines
                // are counted as paragraphs, whereas Word counts them from the layout.
                default: return 1;
            }
        }

        public Table ConvertToTable(ref object Separator, ref object NumRows, ref object NumColumns, ref object InitialColumnWidth, ref object Format,
            ref object ApplyBorders, ref object ApplyShading, ref object ApplyFont, ref object ApplyColor, ref object ApplyHeadingRows,
            ref object ApplyLastRow, ref object ApplyFirstColumn, ref object ApplyLastColumn, ref object AutoFit, ref object AutoFitBehavior,
            ref object DefaultTableBehavior)
        {
            // All arguments are ignored in this stub and the text is left as it is, whereas Word
            // splits the text into cells.
            Table table = new Table(this);
            doc.Tables.Add(table);
            return table;
        }

        /// <summary>Text in a protected document can only be changed in a protection for form fields or comments through the program.</summary>
        private void CheckEditable()
        {
            if (doc.ProtectionType == WdProtectionType.wdAllowOnlyReading)
                throw new System.Runtime.InteropServices.COMException("This method or property is not available because the document is protected.");
        }
    }
}
