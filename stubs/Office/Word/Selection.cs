// Stand-in for Microsoft Word's Selection (Microsoft.Office.Interop.Word.Selection): the insertion point or
// selected span of the active document, moved by the keyboard-like methods (HomeKey, EndKey, MoveUp...), typing
// at it (TypeText, TypeParagraph, Paste) and reaching its Range, Find, Font, Fields and Bookmarks.
using System;

namespace Microsoft.Office.Interop.Word
{
    public class Selection
    {
        private readonly _Application app;
        private Range range;

        internal Selection(_Application application)
        {
            app = application;
        }

        internal void SetRange(Range r)
        {
            range = new Range(r.doc, r.store, r.Start, r.End);
        }

        /// <summary>The selected span; at the start of the active document when nothing was selected yet.</summary>
        public Range Range
        {
            get
            {
                _Document active = app.activeDocument;
                if (active == null) throw new System.Runtime.InteropServices.COMException("This command is not available because no document is open.");
                if (range == null || range.doc != active) range = new Range(active, active.Store, 0, 0);
                return range;
            }
        }

        public int Start { get { return Range.Start; } set { Range.Start = value; } }
        public int End { get { return Range.End; } set { Range.End = value; } }
        public string Text { get { return Range.Text; } set { Range.Text = value; } }
        public WdSelectionType Type { get { return app.activeDocument == null ? WdSelectionType.wdNoSelection : Start == End ? WdSelectionType.wdSelectionIP : WdSelectionType.wdSelectionNormal; } }
        public Font Font { get { return Range.Font; } set { Range.Font = value; } }
        public Find Find { get { return new Find(Range); } }
        public Fields Fields { get { return Range.Fields; } }
        public Bookmarks Bookmarks { get { return Range.Bookmarks; } }
        public Sections Sections { get { return Range.Sections; } }
        public Paragraphs Paragraphs { get { return Range.Paragraphs; } }
        public Document Document { get { return Range.Document; } }
        public bool ExtendMode { get; set; }

        public void TypeText(string Text)
        {
            Range r = Range;
            r.Text = Text;
            r.Start = r.End;
        }

        public void TypeParagraph() { TypeText("\r"); }
        public void InsertAfter(string Text) { Range.InsertAfter(Text); }
        public void InsertParagraphAfter() { Range.InsertParagraphAfter(); }
        /// <summary>
        /// Type is ignored in this stub, which always types a form feed.
        /// </summary>
        public void InsertBreak(ref object Type) { TypeText("\f"); }
        public void InsertFile(string FileName, ref object Range, ref object ConfirmConversions, ref object Link, ref object Attachment)
        {
            this.Range.InsertFile(FileName, ref Range, ref ConfirmConversions, ref Link, ref Attachment);
            this.Range.Start = this.Range.End;
        }
        public void Copy() { Range.Copy(); }
        public void Paste() { Range.Paste(); Range.Start = Range.End; }
        public void Delete() { Range.Delete(); }
        public void WholeStory() { Range r = Range; r.SetRange(0, r.store.Text.Length); }
        public void Collapse(ref object Direction) { Range.Collapse(ref Direction); }
        /// <summary>
        /// Only sets ExtendMode in this stub, whereas Word's Extend also grows the selection on
        /// repeated calls, and the Character form extends it to that character.
        /// </summary>
        public void Extend() { ExtendMode = true; }
        public void Extend(ref object Character) { ExtendMode = true; }

        /// <summary>
        /// A missing Unit means one character back in this stub, whereas Word goes to the start of
        /// the line, and a line unit here goes to the start of the paragraph.
        /// </summary>
        public int HomeKey(ref object Unit, ref object Extend) { return MoveTo(Range.Moved(Start, Unit, -1), Extend); }
        public int EndKey(ref object Unit, ref object Extend)
        {
            object forward = 1;
            // A missing Unit means one character forward in this stub, whereas Word goes to the
            // end of the line.
            int to = Unit is WdUnits && (WdUnits)Unit == WdUnits.wdLine ? LineEnd() : Range.Moved(End, Unit, forward);
            return MoveTo(to, Extend);
        }
        /// <summary>
        /// Unit is ignored in this stub and the moves always go by paragraphs, whereas Word moves
        /// by lines by default.
        /// </summary>
        public int MoveUp(ref object Unit, ref object Count, ref object Extend) { return MoveTo(Range.Moved(Start, WdUnits.wdParagraph, -(Count is int ? (int)Count : 1)), Extend); }
        public int MoveDown(ref object Unit, ref object Count, ref object Extend) { return MoveTo(Range.Moved(End, WdUnits.wdParagraph, Count is int ? (int)Count : 1), Extend); }
        public int MoveLeft(ref object Unit, ref object Count, ref object Extend) { return MoveTo(Range.Moved(Start, Unit, -(Count is int ? (int)Count : 1)), Extend); }
        public int MoveRight(ref object Unit, ref object Count, ref object Extend) { return MoveTo(Range.Moved(End, Unit, Count is int ? (int)Count : 1), Extend); }
        public int Move(ref object Unit, ref object Count) { return Range.Move(ref Unit, ref Count); }
        public int MoveStart(ref object Unit, ref object Count) { return Range.MoveStart(ref Unit, ref Count); }
        public int MoveEnd(ref object Unit, ref object Count) { return Range.MoveEnd(ref Unit, ref Count); }

        /// <summary>Goes to a bookmark (What wdGoToBookmark, Name its name) and returns the range there.</summary>
        public Range GoTo(ref object What, ref object Which, ref object Count, ref object Name)
        {
            // What, Which and Count are ignored in this stub, so only a named bookmark moves the
            // selection, whereas Word can also go to pages, lines and other targets.
            Range r = Range;
            if (Name is string && new Bookmarks(r.doc, r.store).Exists((string)Name))
            {
                object name = Name;
                Range target = new Bookmarks(r.doc, r.store).Item(ref name).Range;
                r.SetRange(target.Start, target.Start);
            }
            return r;
        }

        public Table ConvertToTable(ref object Separator, ref object NumRows, ref object NumColumns, ref object InitialColumnWidth, ref object Format,
            ref object ApplyBorders, ref object ApplyShading, ref object ApplyFont, ref object ApplyColor, ref object ApplyHeadingRows,
            ref object ApplyLastRow, ref object ApplyFirstColumn, ref object ApplyLastColumn, ref object AutoFit, ref object AutoFitBehavior,
            ref object DefaultTableBehavior)
        {
            return Range.ConvertToTable(ref Separator, ref NumRows, ref NumColumns, ref InitialColumnWidth, ref Format, ref ApplyBorders, ref ApplyShading,
                ref ApplyFont, ref ApplyColor, ref ApplyHeadingRows, ref ApplyLastRow, ref ApplyFirstColumn, ref ApplyLastColumn, ref AutoFit,
                ref AutoFitBehavior, ref DefaultTableBehavior);
        }

        private int LineEnd()
        {
            string text = Range.store.Text.ToString();
            int k = text.IndexOfAny(new[] { '\r', '\n', '\v' }, Math.Min(End, text.Length));
            return k < 0 ? text.Length : k;
        }

        private int MoveTo(int position, object extend)
        {
            Range r = Range;
            int old = r.Start;
            if (extend is WdMovementType && (WdMovementType)extend == WdMovementType.wdExtend)
            {
                if (position < r.Start) r.SetRange(position, r.End); else r.SetRange(r.Start, position);
            }
            else r.SetRange(position, position);
            // Gives the change of Start in characters, whereas Word gives the number of units
            // moved.
            return r.Start - old;
        }
    }
}
