// Stand-in for the smaller pieces of Microsoft Word's object model (Microsoft.Office.Interop.Word) that the
// reporting code touches: Font (kept values only), Paragraphs/Characters of a range, shapes and tables (kept
// as lists, not drawn), tables of contents, story ranges and the clipboard of Copy/Paste.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Word
{
    /// <summary>
    /// Font holds only the values set on it and formats no text. Size 10 and Arial are fixed
    /// starting values, not read from a style as Word does.
    /// </summary>
    public class Font
    {
        public int Bold { get; set; }
        public int Italic { get; set; }
        public WdUnderline Underline { get; set; }
        public float Size { get; set; } = 10;
        public string Name { get; set; } = "Arial";
        public int Hidden { get; set; }
        public int AllCaps { get; set; }
        public int SmallCaps { get; set; }
        public int StrikeThrough { get; set; }
        public int Subscript { get; set; }
        public int Superscript { get; set; }
        public int Shadow { get; set; }
        public int Outline { get; set; }
        public float Kerning { get; set; }
        public int Position { get; set; }
        public float Spacing { get; set; }
        public WdColorIndex ColorIndex { get; set; }
    }

    public class Paragraphs : IEnumerable
    {
        private readonly Range range;

        internal Paragraphs(Range r) { range = r; }

        private List<Paragraph> Items
        {
            get
            {
                List<Paragraph> items = new List<Paragraph>();
                string text = range.Text;
                int at = 0;
                while (true)
                {
                    int k = text.IndexOf('\r', at);
                    int end = k < 0 ? text.Length : k + 1;
                    items.Add(new Paragraph(new Range(range.doc, range.store, range.Start + at, range.Start + end)));
                    if (k < 0 || end >= text.Length) break;
                    at = end;
                }
                return items;
            }
        }

        public int Count { get { return Items.Count; } }
        public Paragraph First { get { return Items.First(); } }
        public Paragraph Last { get { return Items.Last(); } }
        public Paragraph Item(int Index) { return Items[Index - 1]; }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }
    }

    public class Paragraph
    {
        internal Paragraph(Range r) { Range = r; }
        public Range Range { get; private set; }
    }

    public class Characters : IEnumerable
    {
        private readonly Range range;
        internal Characters(Range r) { range = r; }
        public int Count { get { return range.End - range.Start; } }
        public Range First { get { return new Range(range.doc, range.store, range.Start, range.Start + 1); } }
        public Range Last { get { return new Range(range.doc, range.store, range.End - 1, range.End); } }
        public Range Item(int Index) { return new Range(range.doc, range.store, range.Start + Index - 1, range.Start + Index); }
        public IEnumerator GetEnumerator() { return Enumerable.Range(1, Count).Select(Item).GetEnumerator(); }
    }

    public class Shapes : IEnumerable
    {
        private readonly List<Shape> items = new List<Shape>();
        public int Count { get { return items.Count; } }
        public Shape Item(ref object Index) { object index = Index; return Index is int ? items[(int)Index - 1] : items.First(s => s.Name == index as string); }
        /// <summary>
        /// BeginX, BeginY, EndX, EndY and Anchor are ignored, and Type is left at its default. Only
        /// a named entry is listed, whereas Word draws a line between those points.
        /// </summary>
        public Shape AddLine(float BeginX, float BeginY, float EndX, float EndY, ref object Anchor)
        {
            Shape shape = new Shape(this) { Name = "Line " + (items.Count + 1) };
            items.Add(shape);
            return shape;
        }
        internal void Remove(Shape shape) { items.Remove(shape); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class Shape
    {
        private readonly Shapes owner;
        internal Shape(Shapes shapes) { owner = shapes; PictureFormat = new PictureFormat(); }
        public string Name { get; set; }
        public Core.MsoShapeType Type { get; internal set; }
        public Core.MsoTriState Visible { get; set; } = Core.MsoTriState.msoTrue;
        public PictureFormat PictureFormat { get; private set; }
        public FillFormat Fill { get; } = new FillFormat();
        public void Delete() { if (owner != null) owner.Remove(this); }
        /// <summary>
        /// Empty body: Replace is ignored and nothing is selected, unlike Word, which selects the
        /// shape.
        /// </summary>
        public void Select(ref object Replace) { }
    }

    /// <summary>The fill of a shape (the document background's fill is shown or hidden).</summary>
    public class FillFormat
    {
        public Core.MsoTriState Visible { get; set; } = Core.MsoTriState.msoFalse;
        public ColorFormat ForeColor { get; } = new ColorFormat();
    }

    public class ColorFormat
    {
        /// <summary>The colour as a Win32 RGB value.</summary>
        public int RGB { get; set; }
    }

    public class PictureFormat
    {
        public Core.MsoPictureColorType ColorType { get; set; } = Core.MsoPictureColorType.msoPictureAutomatic;
        public float Brightness { get; set; } = 0.5f;
        public float Contrast { get; set; } = 0.5f;
    }

    public class LinkFormat
    {
        public string SourceFullName { get; set; } = "";
        public bool SavePictureWithDocument { get; set; }
        /// <summary>
        /// BreakLink and Update do nothing here, where Word breaks or refreshes the link to
        /// SourceFullName.
        /// </summary>
        public void BreakLink() { }
        public void Update() { }
    }

    public class InlineShapes : IEnumerable
    {
        private readonly List<InlineShape> items = new List<InlineShape>();
        public int Count { get { return items.Count; } }
        public InlineShape Item(int Index) { return items[Index - 1]; }
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range)
        {
            // FileName, LinkToFile and SaveWithDocument are ignored and no file is read. Word
            // loads the picture and raises an error when the file is not found.
            InlineShape shape = new InlineShape(this) { Range = Range as Range };
            items.Add(shape);
            return shape;
        }
        internal void Remove(InlineShape shape) { items.Remove(shape); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class InlineShape
    {
        private readonly InlineShapes owner;
        internal InlineShape(InlineShapes shapes) { owner = shapes; }
        public Range Range { get; internal set; }
        public void Delete() { owner.Remove(this); }
    }

    public class Tables : IEnumerable
    {
        private readonly List<Table> items = new List<Table>();
        public int Count { get { return items.Count; } }
        public Table Item(int Index) { return items[Index - 1]; }
        internal void Add(Table table) { items.Add(table); }
        internal void Remove(Table table) { items.Remove(table); }
        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    /// <summary>A table over a range of tab-separated lines.</summary>
    public class Table
    {
        internal Table(Range r) { Range = r; Rows = new Rows(r); Columns = new Columns(); }
        public Range Range { get; private set; }
        public Rows Rows { get; private set; }
        public Columns Columns { get; private set; }

        public Range ConvertToText(ref object Separator, ref object NestedTables)
        {
            // Separator and NestedTables are ignored and the text is left as it is, while Word
            // turns the cells into text split by the separator.
            Range.doc.Tables.Remove(this);
            return Range;
        }

        public void Delete() { Range.doc.Tables.Remove(this); Range.Text = ""; }
    }

    public class Rows
    {
        private readonly Range range;
        internal Rows(Range r) { range = r; }
        public int Count { get { return range.Text.Split('\r').Length; } }
        public bool Selected { get; set; }
        public bool Fixed { get; set; }
        public float DefaultSize { get; set; }
    }

    public class Columns
    {
        public int Count { get; set; } = 1;
    }

    public class TablesOfContents : IEnumerable
    {
        private readonly _Document doc;
        private readonly List<TableOfContents> items = new List<TableOfContents>();
        internal TablesOfContents(_Document document) { doc = document; }
        public int Count { get { return items.Count; } }
        public WdTocFormat Format { get; set; }
        public TableOfContents Item(int Index) { return items[Index - 1]; }
        [System.Runtime.CompilerServices.IndexerName("Index")]
        public TableOfContents this[int Index] { get { return Item(Index); } }

        public TableOfContents Add2000(Range Range, ref object UseHeadingStyles, ref object UpperHeadingLevel, ref object LowerHeadingLevel,
            ref object UseFields, ref object TableID, ref object RightAlignPageNumbers, ref object IncludePageNumbers, ref object AddedStyles,
            ref object UseHyperlinks, ref object HidePageNumbersInWeb)
        {
            // Every option is ignored and no field or entry text is put into Range, unlike Word,
            // which inserts a TOC field there.
            TableOfContents toc = new TableOfContents(Range);
            items.Add(toc);
            return toc;
        }

        public IEnumerator GetEnumerator() { return items.ToList().GetEnumerator(); }
    }

    public class TableOfContents
    {
        internal TableOfContents(Range r) { Range = r; }
        public Range Range { get; private set; }
        public WdTabLeader TabLeader { get; set; }
        /// <summary>
        /// Update and UpdatePageNumbers do nothing here; Word rebuilds the entries or page numbers.
        /// </summary>
        public void Update() { }
        public void UpdatePageNumbers() { }
    }

    /// <summary>The main story of the document (headers and footers are reached through the section).</summary>
    public class StoryRanges : IEnumerable
    {
        private readonly _Document doc;
        internal StoryRanges(_Document document) { doc = document; }
        public int Count { get { return 1; } }
        public IEnumerator GetEnumerator() { return new[] { doc.Content }.GetEnumerator(); }
    }

    /// <summary>The text that Copy and Cut leave for Paste.</summary>
    internal static class WordClipboard
    {
        internal static string Text = "";
    }
}
