// Stand-in for Microsoft Word's Fields and Field (Microsoft.Office.Interop.Word): a field is a span of a story
// whose text is its result (a date, a page number, an AutoText...) with the field code kept beside it; Update
// recomputes date and time results, Unlink leaves the result as plain text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class Fields : IEnumerable
    {
        private readonly _Document doc;
        private readonly TextStore store;
        private readonly int from, to;

        internal Fields(_Document document, TextStore textStore, int start, int end)
        {
            doc = document; store = textStore; from = start; to = end;
        }

        private List<Field> InScope
        {
            get { return store.Fields.Where(f => f.start >= from && f.end <= to).OrderBy(f => f.start).ToList(); }
        }

        public int Count { get { return InScope.Count; } }

        public Field Item(int Index) { return InScope[Index - 1]; }

        [System.Runtime.CompilerServices.IndexerName("Index")]

        public Field this[int Index] { get { return Item(Index); } }

        /// <summary>Adds a field of the type given at the range; its result is computed at once.</summary>
        public Field Add(Range Range, ref object Type, ref object Text, ref object PreserveFormatting)
        {
            WdFieldType type = Type is WdFieldType ? (WdFieldType)Type : Type is int ? (WdFieldType)(int)Type : WdFieldType.wdFieldEmpty;
            Field field = new Field(doc, store, type, Range.Start, Range.Start) { CodeText = Text as string ?? "" };
            store.Fields.Add(field);
            field.Update();
            Range.SetRange(field.start, field.end);
            return field;
        }

        /// <summary>Replaces every field of the scope by its result text.</summary>
        public void Unlink()
        {
            foreach (Field f in InScope) f.Unlink();
        }

        public int Update()
        {
            foreach (Field f in InScope) f.Update();
            return 0;
        }

        public IEnumerator GetEnumerator() { return InScope.GetEnumerator(); }
    }

    public class Field
    {
        private readonly _Document doc;
        private readonly TextStore store;
        internal int start, end;

        internal Field(_Document document, TextStore textStore, WdFieldType type, int startPosition, int endPosition)
        {
            doc = document; store = textStore; Type = type; start = startPosition; end = endPosition;
        }

        public WdFieldType Type { get; private set; }
        internal string CodeText { get; set; } = "";
        public bool Locked { get; set; }
        public InlineShape InlineShape { get { return null; } }
        public LinkFormat LinkFormat { get { return new LinkFormat(); } }
        public Range Result { get { return new Range(doc, store, start, end); } set { Result.Text = value == null ? "" : value.Text; } }

        /// <summary>The field code; a range of its own, so changing its text changes the code, not the document.</summary>
        public Range Code
        {
            get
            {
                Document codeDocument = new Document(doc.app);
                codeDocument.Store.Text.Insert(0, CodeText);
                return new Range(codeDocument, codeDocument.Store, 0, CodeText.Length);
            }
            set { CodeText = value == null ? "" : value.Text; }
        }

        public void Select() { Result.Select(); }
        public void Delete() { store.Fields.Remove(this); Result.Text = ""; }
        public void Unlink() { store.Fields.Remove(this); }

        public bool Update()
        {
            if (Locked) return true;
            string result = null;
            switch (Type)
            {
                case WdFieldType.wdFieldDate: result = DateTime.Now.ToShortDateString(); break;
                case WdFieldType.wdFieldTime: result = DateTime.Now.ToShortTimeString(); break;
                case WdFieldType.wdFieldCreateDate: result = DateTime.Now.ToShortDateString(); break;
                case WdFieldType.wdFieldPage:
                case WdFieldType.wdFieldNumPages: result = "1"; break;
            }
            if (result != null)
            {
                store.Fields.Remove(this);
                store.Replace(start, end, result);
                end = start + result.Length;
                store.Fields.Add(this);
            }
            return true;
        }
    }
}
