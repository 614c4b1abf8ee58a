// Stand-in for Crownwood Magic (Crownwood.Magic.Controls.TabControl / TabPage): tabs on WinForms' TabControl.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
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
        public string Title { get { return Text; } set { Text = value; } }
        public bool Selected
        {
            get { TabControl tc = Parent as TabControl; return tc != null && tc.SelectedTab == this; }
            set { TabControl tc = Parent as TabControl; if (tc != null && value) tc.SelectedTab = this; }
        }
        // Whether the page's window was made while the page had no parent (Mono parks it, and does not move it into the tab
        // control that takes the page later).
        internal bool Parked { get; private set; }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Parked = Parent == null; }
        internal void MakeWindowAgain() { RecreateHandle(); }
    }

    public class TabPageCollection : ICollection
    {
        private readonly TabControl owner;
        private readonly IList pages;
        public TabPageCollection() { pages = new ArrayList(); }
        internal TabPageCollection(TabControl owner) { this.owner = owner; pages = ((System.Windows.Forms.TabControl)owner).TabPages; }
        public int Count { get { return pages.Count; } }
        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }
        public void CopyTo(Array array, int index) { pages.CopyTo(array, index); }
        public TabPage this[int index] { get { return (TabPage)pages[index]; } }
        public TabPage Add(TabPage page) { pages.Add(page); return page; }
        public void AddRange(TabPage[] pageArray) { foreach (TabPage p in pageArray) pages.Add(p); }
        // Mono's tab pages take no Insert: the pages from the index on are added again after the new one.
        public void Insert(int index, TabPage page)
        {
            var after = new ArrayList();
            while (pages.Count > index) { after.Add(pages[index]); pages.RemoveAt(index); }
            pages.Add(page);
            foreach (TabPage p in after) pages.Add(p);
        }
        public void Remove(TabPage page) { FocusOffPages(); pages.Remove(page); }
        public void Clear() { FocusOffPages(); pages.Clear(); }
        // Mono moves the focus off a removed page that holds it, or holds its container's active control (a button of the
        // page clicked before a dialog took the focus), while the tab control still names the page selected (its
        // SelectedTab then throws ArgumentOutOfRangeException): the focus or the active control goes to the tab control first.
        private void FocusOffPages()
        {
            if (owner == null) return;
            if (owner.ContainsFocus) owner.Focus();
            IContainerControl container = owner.GetContainerControl();
            if (container != null && owner.Contains(container.ActiveControl))
                container.ActiveControl = owner;
        }
        public bool Contains(TabPage page) { return pages.Contains(page); }
        public int IndexOf(TabPage page) { return pages.IndexOf(page); }
        public IEnumerator GetEnumerator() { return pages.GetEnumerator(); }
        public void Sort(IComparer comparer)
        {
            var sorted = new ArrayList(pages);
            sorted.Sort(comparer);
            System.Windows.Forms.TabPage selected = owner != null ? owner.SelectedTab : null;
            owner?.SuspendLayout();
            pages.Clear();
            foreach (TabPage p in sorted) pages.Add(p);
            if (selected != null) owner.SelectedTab = (TabPage)selected;
            owner?.ResumeLayout();
        }
        // the page with the given title, or null
        public TabPage this[string title] { get { foreach (TabPage p in pages) if (p.Title == title) return p; return null; } }
    }

    public class TabClickEventArgs : MouseEventArgs
    {
        public TabClickEventArgs(TabPage clickPage, MouseEventArgs e) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { ClickPage = clickPage; }
        public TabPage ClickPage { get; }
    }
    public delegate void TabClickedHandler(object sender, TabClickEventArgs e);

    public class TabDropEventArgs : EventArgs
    {
        public TabDropEventArgs(TabPage page) { }
    }
    public delegate void PageDropHandler(object sender, TabDropEventArgs e);

    public class TabControl : System.Windows.Forms.TabControl
    {
        public enum HideTabsModes { ShowAlways, HideAlways, HideUsingLogic, HideWithoutMouse }
        public delegate void DoubleClickTabHandler(TabControl sender, TabPage page);

        // The edge padding of the page area, as WinForms' ScrollableControl.DockPadding gives it.
        public class DockPaddingEdges
        {
            private readonly Control owner;
            internal DockPaddingEdges(Control owner) { this.owner = owner; }
            public int All { get { return owner.Padding.All; } set { owner.Padding = new Padding(value); } }
        }

        private readonly Button newButton = new Button(), maximizeButton = new Button(), restoreButton = new Button(), leftButton = new Button(), rightButton = new Button();
        private bool maximized;

        public TabControl() { TabPages = new Crownwood.Magic.Controls.TabPageCollection(this); DockPadding = new DockPaddingEdges(this); }
        public new Crownwood.Magic.Controls.TabPageCollection TabPages { get; }
        public DockPaddingEdges DockPadding { get; }
        /// <summary>
        /// These colours and the inset, shrink and scroll flags are only stored in this stub, and
        /// WinForms draws its native tabs without them; in Magic the colours set the tab text and
        /// the insets shape the page border.
        /// </summary>
        public Color TextColor { get; set; }
        public Color TextInactiveColor { get; set; }
        public Color HotTextColor { get; set; }
        public bool InsetPlain { get; set; }
        public bool InsetBorderPagesOnly { get; set; }
        public bool ShrinkPagesToFit { get; set; }
        public bool ShowNewButton { get; set; }
        public bool ShowMaximizeRestore { get; set; }
        public bool HandleTabKeys { get; set; }
        public bool AllowDragReorder { get; set; }
        public bool AutoScroll { get; set; }
        public Control NewButton { get { return newButton; } }
        public Control MaximizeButton { get { return maximizeButton; } }
        public Control RestoreButton { get { return restoreButton; } }
        public Control LeftButton { get { return leftButton; } }
        public Control RightButton { get { return rightButton; } }
        public bool Maximized
        {
            get { return maximized; }
            set { if (maximized == value) return; maximized = value; if (value) MaximizedPressed?.Invoke(this, EventArgs.Empty); else RestorePressed?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler PageGotFocus;
        public event EventHandler NewPressed;
        public event EventHandler MaximizedPressed;
        public event EventHandler RestorePressed;
        public event CancelEventHandler PopupMenuDisplay;
        public event DoubleClickTabHandler DoubleClickTab;
        public event PageDropHandler PageDragEnd;
        public event TabClickedHandler OnTabClicked;
        // A page whose window was made before it was put in the tab control (one that measured itself on the screen while
        // it was built) stays where Mono parked it, unseen: its window is made again, in the tab control.
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            foreach (TabPage page in TabPages)
                if (page.IsHandleCreated && page.Parked)
                    page.MakeWindowAgain();
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            e.Control.GotFocus += (s, a) => PageGotFocus?.Invoke(s, a);
        }
        private TabPage PageAt(Point pt)
        {
            for (int i = 0; i < TabCount; i++) if (GetTabRect(i).Contains(pt)) return TabPages[i];
            return null;
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            TabPage page = PageAt(e.Location);
            if (page == null) return;
            if (e.Button == MouseButtons.Right)
            {
                var ce = new CancelEventArgs();
                PopupMenuDisplay?.Invoke(this, ce);
            }
            OnTabClicked?.Invoke(this, new TabClickEventArgs(page, e));
        }
        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            TabPage page = PageAt(e.Location);
            if (page != null) DoubleClickTab?.Invoke(this, page);
        }
        public new TabPage SelectedTab { get { return (TabPage)base.SelectedTab; } set { base.SelectedTab = value; } }
        /// <summary>
        /// Style, HideTabsMode, BoldSelectedPage, ShowClose and ShowArrows are only stored here.
        /// Unlike Magic, which draws its own tabs, no style changes their look, HideAlways does not
        /// hide them, and no close or arrow buttons appear.
        /// </summary>
        public Crownwood.Magic.Common.VisualStyle Style { get; set; }
        public HideTabsModes HideTabsMode { get; set; }
        public bool PositionTop { get { return Alignment == TabAlignment.Top; } set { Alignment = value ? TabAlignment.Top : TabAlignment.Bottom; } }
        public bool BoldSelectedPage { get; set; }
        public bool ShowClose { get; set; }
        public bool ShowArrows { get; set; }
        public event EventHandler SelectionChanged;
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectionChanged?.Invoke(this, e);
        }
    }
}
