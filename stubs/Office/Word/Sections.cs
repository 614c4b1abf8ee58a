// Stand-in for Microsoft Word's Sections, Section, HeadersFooters, HeaderFooter and PageSetup
// (Microsoft.Office.Interop.Word): a document of the stand-in has one section whose headers and footers are
// stories of their own.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Sections : IEnumerable
    {
        private readonly Section section;

        internal Sections(_Document document)
        {
            section = new Section(document);
        }

        public int Count { get { return 1; } }
        public Section First { get { return section; } }
        public Section Last { get { return section; } }
        public Section Item(int Index) { return section; }
        [System.Runtime.CompilerServices.IndexerName("Index")]
        public Section this[int Index] { get { return section; } }
        public IEnumerator GetEnumerator() { return new[] { section }.GetEnumerator(); }
    }

    public class Section
    {
        private readonly _Document doc;

        internal Section(_Document document)
        {
            doc = document;
            Headers = new HeadersFooters(document);
            Footers = new HeadersFooters(document);
            PageSetup = document.PageSetup;
        }

        public HeadersFooters Headers { get; private set; }
        public HeadersFooters Footers { get; private set; }
        public PageSetup PageSetup { get; private set; }
        public Range Range { get { return doc.Content; } }
        public bool ProtectedForForms { get; set; }
    }

    public class HeadersFooters : IEnumerable
    {
        private readonly _Document doc;
        private readonly Dictionary<WdHeaderFooterIndex, HeaderFooter> items = new Dictionary<WdHeaderFooterIndex, HeaderFooter>();

        internal HeadersFooters(_Document document)
        {
            doc = document;
        }

        public int Count { get { return 3; } }

        public HeaderFooter Item(WdHeaderFooterIndex Index)
        {
            HeaderFooter item;
            if (!items.TryGetValue(Index, out item)) items[Index] = item = new HeaderFooter(doc, Index == WdHeaderFooterIndex.wdHeaderFooterPrimary);
            return item;
        }

        [System.Runtime.CompilerServices.IndexerName("Index")]

        public HeaderFooter this[WdHeaderFooterIndex Index] { get { return Item(Index); } }

        public IEnumerator GetEnumerator()
        {
            return new[] { Item(WdHeaderFooterIndex.wdHeaderFooterPrimary), Item(WdHeaderFooterIndex.wdHeaderFooterFirstPage), Item(WdHeaderFooterIndex.wdHeaderFooterEvenPages) }.GetEnumerator();
        }
    }

    public class HeaderFooter
    {
        private readonly _Document doc;
        /// <summary>
        /// A header or footer story starts empty here, with no final paragraph mark, whereas Word's
        /// always keeps one.
        /// </summary>
        private readonly TextStore store = new TextStore();

        internal HeaderFooter(_Document document, bool exists)
        {
            doc = document;
            Exists = exists;
            Shapes = new Shapes();
        }

        public bool Exists { get; set; }
        /// <summary>
        /// Each header or footer gets its own empty Shapes collection here, whereas Word's gives
        /// the shapes of all headers and footers of the document.
        /// </summary>
        public Shapes Shapes { get; private set; }
        public Range Range { get { return new Range(doc, store, 0, store.Text.Length); } }
    }

    public class PageSetup
    {
        public WdPaperSize PaperSize { get; set; } = WdPaperSize.wdPaperA4;
        public float TopMargin { get; set; } = 72;
        public float BottomMargin { get; set; } = 72;
        public float LeftMargin { get; set; } = 72;
        public float RightMargin { get; set; } = 72;
    }
}
