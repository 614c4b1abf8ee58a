// Stand-in for Crownwood Magic (Crownwood.Magic.Controls.TabControl / TabPage): tabs on WinForms' TabControl.
using System;
using System.Collections;
using System.Windows.Forms;

namespace Crownwood.Magic.Common
{
    public enum VisualStyle { IDE, Plain, Office2003 }
}

namespace Crownwood.Magic.Controls
{
    public class TabPage : System.Windows.Forms.TabPage
    {
        public TabPage() { }
        public TabPage(string title) : base(title) { }
        public TabPage(string title, Control control) : base(title) { Control = control; }
        public string Title { get { return Text; } set { Text = value; } }
        public Control Control
        {
            get { return Controls.Count > 0 ? Controls[0] : null; }
            set { Controls.Clear(); if (value != null) { value.Dock = DockStyle.Fill; Controls.Add(value); } }
        }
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
        public void AddRange(TabPage[] pages) { foreach (TabPage p in pages) Pages.Add(p); }
        public void Insert(int index, TabPage page) { Pages.Insert(index, page); }
        public void Remove(TabPage page) { Pages.Remove(page); }
        public void RemoveAt(int index) { Pages.RemoveAt(index); }
        public void Clear() { Pages.Clear(); }
        public bool Contains(TabPage page) { return Pages.Contains(page); }
        public int IndexOf(TabPage page) { return Pages.IndexOf(page); }
        public IEnumerator GetEnumerator() { return Pages.GetEnumerator(); }
    }

    public class TabControl : System.Windows.Forms.TabControl
    {
        public enum HideTabsModes { ShowAlways, HideAlways, HideUsingLogic, HideWithoutMouse }

        public TabControl() { TabPages = new TabPageCollection(this); }
        public new TabPageCollection TabPages { get; }
        public new TabPage SelectedTab { get { return (TabPage)base.SelectedTab; } set { base.SelectedTab = value; } }
        public Crownwood.Magic.Common.VisualStyle Style { get; set; }
        public HideTabsModes HideTabsMode { get; set; }
        public bool PositionTop { get { return Alignment == TabAlignment.Top; } set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; } }
        public bool BoldSelectedPage { get; set; }
        public bool ShowClose { get; set; }
        public bool ShowArrows { get; set; }
        public bool IDEPixelBorder { get; set; }
        public bool IDEPixelArea { get; set; }
        public event EventHandler SelectionChanged;
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectionChanged?.Invoke(this, e);
        }
    }
}
