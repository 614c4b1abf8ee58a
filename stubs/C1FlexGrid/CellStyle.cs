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
        public string Name { get; set; }
        public Color BackColor { get { return backColor ?? (parent != null ? parent.BackColor : SystemColors.Window); } set { backColor = value; } }
        public Color ForeColor { get { return foreColor ?? (parent != null ? parent.ForeColor : SystemColors.WindowText); } set { foreColor = value; } }
        public Font Font { get { return font ?? (parent != null ? parent.Font : System.Windows.Forms.Control.DefaultFont); } set { font = value; } }
        public TextAlignEnum TextAlign { get { return textAlign ?? (parent != null ? parent.TextAlign : TextAlignEnum.LeftCenter); } set { textAlign = value; } }
        /// <summary>
        /// Border, ImageAlign, WordWrap and Trimming are held by each style on its own and never
        /// come from the parent in this stub, unlike the library, where any element a style leaves
        /// unset comes from the style it is based on.
        /// </summary>
        public CellBorder Border { get; private set; } = new CellBorder();
        public ImageAlignEnum ImageAlign { get; set; } = ImageAlignEnum.LeftCenter;
        public bool WordWrap { get; set; }
        public StringTrimming Trimming { get; set; } = StringTrimming.EllipsisCharacter;
        /// <summary>
        /// This stub resets only the back colour, fore colour, font and text alignment, and keeps
        /// the border, image alignment, word wrap and trimming, whereas the library's Clear resets
        /// every element of the style.
        /// </summary>
        public void Clear() { backColor = null; foreColor = null; font = null; textAlign = null; }
        // This style drawn over another (the Highlight over a selected cell's own): what it does not define comes from the one under.
        internal CellStyle Over(CellStyle under)
        {
            return new CellStyle(Name, under) { backColor = backColor, foreColor = foreColor, font = font, textAlign = textAlign, Border = Border, ImageAlign = ImageAlign, WordWrap = WordWrap, Trimming = Trimming };
        }
    }

    public class CellStyleCollection : IEnumerable
    {
        private readonly Hashtable styles = new Hashtable(StringComparer.OrdinalIgnoreCase);
        private readonly ArrayList order = new ArrayList();
        public CellStyleCollection(string styleInfo) : this() { Parse(styleInfo); }
        internal CellStyleCollection()
        {
            Normal = Add("Normal", null);
            Normal.Font = System.Windows.Forms.Control.DefaultFont;
            Fixed = Add("Fixed"); Fixed.BackColor = SystemColors.Control; Fixed.ForeColor = SystemColors.ControlText;
            Highlight = Add("Highlight"); Highlight.BackColor = SystemColors.Highlight; Highlight.ForeColor = SystemColors.HighlightText;
            Focus = Add("Focus");
            Editor = Add("Editor");
            Frozen = Add("Frozen");
            EmptyArea = Add("EmptyArea"); EmptyArea.BackColor = SystemColors.AppWorkspace;
        }
        public CellStyle Normal { get; }
        public CellStyle Fixed { get; }
        public CellStyle Highlight { get; }
        public CellStyle Focus { get; }
        public CellStyle Editor { get; }
        public CellStyle Frozen { get; }
        public CellStyle EmptyArea { get; }
        public CellStyle this[CellStyleEnum style] { get { return Add(style.ToString(), style == CellStyleEnum.Normal ? null : Normal); } }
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
        public IEnumerator GetEnumerator() { return order.GetEnumerator(); }

        // Reads the style text the designer writes: Name{Property:Value;...} entries separated by tabs.
        internal void Parse(string styleInfo)
        {
            foreach (string entry in (styleInfo ?? string.Empty).Split('\t'))
            {
                int open = entry.IndexOf('{'), close = entry.LastIndexOf('}');
                if (open <= 0 || close < open) continue;
                CellStyle style = Add(entry.Substring(0, open).Trim());
                foreach (string item in entry.Substring(open + 1, close - open - 1).Split(';'))
                {
                    int colon = item.IndexOf(':');
                    if (colon <= 0) continue;
                    string name = item.Substring(0, colon).Trim(), value = item.Substring(colon + 1).Trim();
                    try
                    {
                        if (name == "BackColor") style.BackColor = (Color)new ColorConverter().ConvertFromInvariantString(value);
                        else if (name == "ForeColor") style.ForeColor = (Color)new ColorConverter().ConvertFromInvariantString(value);
                        else if (name == "Font") style.Font = (Font)new FontConverter().ConvertFromInvariantString(value);
                        else if (name == "TextAlign") style.TextAlign = (TextAlignEnum)Enum.Parse(typeof(TextAlignEnum), value);
                    }
                    catch (Exception) { }
                }
            }
        }
    }
}
