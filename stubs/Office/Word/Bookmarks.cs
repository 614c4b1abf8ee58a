// Stand-in for Microsoft Word's Bookmarks and Bookmark (Microsoft.Office.Interop.Word): named spans of a story
// that move with the text around them (TextStore keeps them in step).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    public class Bookmarks : IEnumerable
    {
        private readonly _Document doc;
        private readonly TextStore store;
        private readonly int from, to;

        internal Bookmarks(_Document document, TextStore textStore, int start = 0, int end = int.MaxValue)
        {
            doc = document; store = textStore; from = start; to = end;
        }

        private IEnumerable<Bookmark> InScope
        {
            get { return store.Bookmarks.Where(b => b.start >= from && b.end <= to).OrderBy(b => DefaultSorting == WdBookmarkSortBy.wdSortByName ? 0 : b.start).ThenBy(b => DefaultSorting == WdBookmarkSortBy.wdSortByName ? b.Name : ""); }
        }

        public int Count { get { return InScope.Count(); } }
        /// <summary>
        /// ShowHidden is only stored, and InScope lists every bookmark in range whatever its value,
        /// unlike Word, which leaves hidden bookmarks out while it is false.
        /// </summary>
        public bool ShowHidden { get; set; }
        public WdBookmarkSortBy DefaultSorting { get; set; } = WdBookmarkSortBy.wdSortByName;

        public bool Exists(string Name)
        {
            return store.Bookmarks.Any(b => string.Equals(b.Name, Name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Adds (or moves) the bookmark Name to the range given (a Range, or the selection when missing).</summary>
        public Bookmark Add(string Name, ref object Range)
        {
            Range r = Range as Range ?? doc.app.Selection.Range;
            // No check of Name here: Word rejects a bookmark name with spaces or one that does not
            // start with a letter, while this stub accepts any string.
            store.Bookmarks.RemoveAll(b => string.Equals(b.Name, Name, StringComparison.OrdinalIgnoreCase));
            Bookmark bookmark = new Bookmark(doc, store, Name, r.Start, r.End);
            store.Bookmarks.Add(bookmark);
            return bookmark;
        }

        /// <summary>The bookmark by name or by 1-based position.</summary>
        public Bookmark Item(ref object Index)
        {
            object index = Index;
            Bookmark found = Index is int ? InScope.ElementAtOrDefault((int)Index - 1)
                : store.Bookmarks.FirstOrDefault(b => string.Equals(b.Name, index as string, StringComparison.OrdinalIgnoreCase));
            if (found == null) throw new System.Runtime.InteropServices.COMException("The requested member of the collection does not exist.");
            return found;
        }

        [System.Runtime.CompilerServices.IndexerName("Index")]

        public Bookmark this[object Index] { get { return Item(ref Index); } }

        public IEnumerator GetEnumerator() { return InScope.ToList().GetEnumerator(); }
    }

    public class Bookmark
    {
        private readonly _Document doc;
        private readonly TextStore store;
        internal int start, end;

        internal Bookmark(_Document document, TextStore textStore, string name, int startPosition, int endPosition)
        {
            doc = document; store = textStore; Name = name; start = startPosition; end = endPosition;
        }

        public string Name { get; private set; }
        public int Start { get { return start; } set { start = value; } }
        public int End { get { return end; } set { end = value; } }
        public bool Empty { get { return start == end; } }
        public Range Range { get { return new Range(doc, store, start, end); } }

        public void Select() { Range.Select(); }
        public void Delete() { store.Bookmarks.Remove(this); }
    }
}
