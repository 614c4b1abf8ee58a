// Stand-in for Crownwood DotNetMagic (Crownwood.DotNetMagic.Controls.TabControl / TabPage): tabs on WinForms' TabControl.
using System;
using System.Collections;
using System.Windows.Forms;

namespace Crownwood.DotNetMagic.Common
{
    /// <summary>
    /// Imitates the DotNetMagic tab control on top of the WinForms TabControl. The page collection
    /// and SelectedTab wrap the base ones. Title, ToolTip, PositionTop and TextTips map onto
    /// WinForms properties. The style, mode and colour properties are only stored and do not change
    /// drawing. SelectionChanged is raised after each selected-index change, with the previously
    /// selected page and the new one.
    /// </summary>
    public enum VisualStyle { IDE2005, Office2003, Office2007Blue, Plain, MediaPlayerBlue }
}

namespace Crownwood.DotNetMagic.Controls
{
    public enum HideTabsModes { ShowAlways, HideAlways, HideUsingLogic, HideWithoutMouse }

    public delegate void SelectTabHandler(TabControl sender, TabPage oldPage, TabPage newPage);

    public class TabPage : System.Windows.Forms.TabPage
    {
        public TabPage() { }
        public TabPage(string title) : base(title) { }
        public string Title { get { return Text; } set { Text = value; } }
        public string ToolTip { get { return ToolTipText; } set { ToolTipText = value; } }
        public System.Drawing.Color SelectBackColor { get; set; }
        public System.Drawing.Color SelectTextColor { get; set; }
        public System.Drawing.Color SelectTextBackColor { get; set; }
        public System.Drawing.Color InactiveBackColor { get; set; }
        public System.Drawing.Color InactiveTextColor { get; set; }
        public System.Drawing.Color InactiveTextBackColor { get; set; }
        public bool Selected
        {
            get { TabControl tc = Parent as TabControl; return tc != null && tc.SelectedTab == this; }
            set { TabControl tc = Parent as TabControl; if (tc != null && value) tc.SelectedTab = this; }
        }
    }

    public class TabPageCollection : IEnumerable
    {
        private readonly TabControl owner;
        internal TabPageCollection(TabControl owner) { this.owner = owner; }
        private System.Windows.Forms.TabControl.TabPageCollection Pages { get { return ((System.Windows.Forms.TabControl)owner).TabPages; } }
        public int Count { get { return Pages.Count; } }
        public TabPage this[int index] { get { return (TabPage)Pages[index]; } }
        public TabPage Add(TabPage page) { Pages.Add(page); return page; }
        public void Insert(int index, TabPage page) { Pages.Insert(index, page); }
        public void Remove(TabPage page) { Pages.Remove(page); }
        public void Clear() { Pages.Clear(); }
        public bool Contains(TabPage page) { return Pages.Contains(page); }
        public int IndexOf(TabPage page) { return Pages.IndexOf(page); }
        public IEnumerator GetEnumerator() { return Pages.GetEnumerator(); }
    }

    public class TabControl : System.Windows.Forms.TabControl
    {
        private TabPage lastSelected;
        public TabControl() { TabPages = new Crownwood.DotNetMagic.Controls.TabPageCollection(this); }
        public new Crownwood.DotNetMagic.Controls.TabPageCollection TabPages { get; }
        public new TabPage SelectedTab { get { return (TabPage)base.SelectedTab; } set { base.SelectedTab = value; } }
        public Crownwood.DotNetMagic.Common.VisualStyle Style { get; set; }
        public HideTabsModes HideTabsMode { get; set; }
        public bool PositionTop { get { return Alignment == TabAlignment.Top; } set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; } }
        public bool BoldSelectedPage { get; set; }
        public bool InsetPlain { get; set; }
        public bool InsetBorderPagesOnly { get; set; }
        public bool OfficeDockSides { get; set; }
        public bool TextTips { get { return ShowToolTips; } set { ShowToolTips = value; } }
        public System.Drawing.Color TextColor { get; set; }
        public System.Drawing.Color TextInactiveColor { get; set; }
        public event SelectTabHandler SelectionChanged;
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            TabPage old = lastSelected;
            lastSelected = SelectedTab;
            base.OnSelectedIndexChanged(e);
            SelectionChanged?.Invoke(this, old, lastSelected);
        }
    }
}
