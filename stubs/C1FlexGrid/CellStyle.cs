// Stand-in for ComponentOne C1FlexGrid (C1.Win.C1FlexGrid): cell styles, their collection and borders.
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.C1FlexGrid
{
    public class CellBorder
    {
        public BorderStyleEnum Style = BorderStyleEnum.Flat;
        public Color Color = SystemColors.ControlDark;
        public int Width = 1;
        public BorderDirEnum Direction = BorderDirEnum.Both;
    }

    public class CellStyle
    {
        private readonly CellStyle parent;
        private Color? backColor, foreColor;
        private Font font;
        private TextAlignEnum? textAlign;
        internal CellStyle(string name, CellStyle parent) { Name = name; this.parent = parent; }
        public string Name { get; }
        public Color BackColor { get { return backColor ?? (parent != null ? parent.BackColor : SystemColors.Window); } set { backColor = value; } }
        public Color ForeColor { get { return foreColor ?? (parent != null ? parent.ForeColor : SystemColors.WindowText); } set { foreColor = value; } }
        public Font Font { get { return font ?? (parent != null ? parent.Font : System.Windows.Forms.Control.DefaultFont); } set { font = value; } }
        public TextAlignEnum TextAlign { get { return textAlign ?? (parent != null ? parent.TextAlign : TextAlignEnum.LeftCenter); } set { textAlign = value; } }
        public CellBorder Border { get; } = new CellBorder();
        public ImageAlignEnum ImageAlign { get; set; } = ImageAlignEnum.LeftCenter;
        public TextEffectEnum TextEffect { get; set; }
        public bool WordWrap { get; set; }
        public bool Trimming { get; set; }
        public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins(1, 1, 1, 1);
        public string Format { get; set; }
        public Type DataType { get; set; }
        public IDictionary DataMap { get; set; }
        public IDictionary ImageMap { get; set; }
        public bool ImageAndText { get; set; } = true;
        public string EditMask { get; set; }
        public string ComboList { get; set; }
        public Image BackgroundImage { get; set; }
        public void Clear() { backColor = null; foreColor = null; font = null; textAlign = null; }
        public void MergeWith(CellStyle other)
        {
            if (other == null) return;
            if (other.backColor.HasValue) backColor = other.backColor;
            if (other.foreColor.HasValue) foreColor = other.foreColor;
            if (other.font != null) font = other.font;
            if (other.textAlign.HasValue) textAlign = other.textAlign;
        }
        public void Render(Graphics g, Rectangle rc, string text)
        {
            using (var b = new SolidBrush(BackColor)) g.FillRectangle(b, rc);
            System.Windows.Forms.TextRenderer.DrawText(g, text ?? string.Empty, Font, rc, ForeColor, C1FlexGridBase.ToFormatFlags(TextAlign));
        }
    }

    public class CellStyleCollection : IEnumerable
    {
        private readonly Hashtable styles = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private readonly ArrayList order = new ArrayList();
        internal CellStyleCollection()
        {
            Normal = Add("Normal", null);
            Normal.Font = System.Windows.Forms.Control.DefaultFont;
            Alternate = Add("Alternate");
            Fixed = Add("Fixed"); Fixed.BackColor = SystemColors.Control; Fixed.ForeColor = SystemColors.ControlText;
            Highlight = Add("Highlight"); Highlight.BackColor = SystemColors.Highlight; Highlight.ForeColor = SystemColors.HighlightText;
            Focus = Add("Focus");
            Editor = Add("Editor");
            Search = Add("Search");
            Frozen = Add("Frozen");
            EmptyArea = Add("EmptyArea"); EmptyArea.BackColor = SystemColors.AppWorkspace;
            GrandTotal = Add("GrandTotal");
            SelectedColumnHeader = Add("SelectedColumnHeader", Fixed);
            SelectedRowHeader = Add("SelectedRowHeader", Fixed);
        }
        public CellStyle Normal { get; }
        public CellStyle Alternate { get; }
        public CellStyle Fixed { get; }
        public CellStyle Highlight { get; }
        public CellStyle Focus { get; }
        public CellStyle Editor { get; }
        public CellStyle Search { get; }
        public CellStyle Frozen { get; }
        public CellStyle EmptyArea { get; }
        public CellStyle GrandTotal { get; }
        public CellStyle SelectedColumnHeader { get; }
        public CellStyle SelectedRowHeader { get; }
        public int Count { get { return order.Count; } }
        public CellStyle this[string name] { get { return (CellStyle)styles[name]; } }
        public CellStyle this[int index] { get { return (CellStyle)order[index]; } }
        public CellStyle Add(string name) { return Add(name, Normal); }
        public CellStyle Add(string name, CellStyle basedOn)
        {
            CellStyle s = (CellStyle)styles[name];
            if (s != null) return s;
            s = new CellStyle(name, basedOn);
            styles[name] = s; order.Add(s);
            return s;
        }
        public bool Contains(string name) { return styles.ContainsKey(name); }
        public void Remove(string name) { object s = styles[name]; styles.Remove(name); order.Remove(s); }
        public void Remove(CellStyle style) { if (style != null) Remove(style.Name); }
        public IEnumerator GetEnumerator() { return order.GetEnumerator(); }
    }
}
