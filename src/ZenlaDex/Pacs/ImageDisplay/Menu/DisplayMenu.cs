using System;
using System.Collections;
using System.Windows.Forms;

namespace ZenlaDex.Pacs.ImageDisplay.Menu
{
    /// <summary>
    /// DisplayMenu is a specialized MenuItem that is intended to appear on MenuStrips and Toolstrips,
    /// and has some features specific to our particular needs-See code review notes in UWEB-218.
    /// </summary>
    public class DisplayMenu : DisplayMenuItem
    {
        #region members and properties

        /// <summary>
        /// The timeout period in MS waiting for restablishing a task on Menu that started
        /// but stopped within timeout timer period
        /// </summary>
        private const int TIMEOUT = 300;

        protected Timer myTimer;

        #endregion

        #region events

        private EventHandler timerTick;

        #endregion

        #region methods

        /// <summary>
        /// A Tick handler for a timer. Unless overriden, it collapses this menu back to its root after the specific time.
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">An empty event argument</param>
        protected virtual void myTimer_Tick(Object sender, EventArgs e)
        {
            // Only the menu's own timer may be stopped here; a tick raised from elsewhere reaches
            // the checks below without touching the timer.
            if (sender == myTimer)
            {
                // The timer only matters while a sub-branch is open, so it stops once the branch
                // is back at the root or was never set.
                if (null == CurrentBranch || CurrentBranch == this)
                {
                    myTimer.Stop();
                }
            }

            // A disposed menu releases its timer and drops the reference, so later ticks and
            // Dispose skip it.
            if (IsDisposed)
            {
                if (null != myTimer)
                {
                    // Make sure we stop the timer
                    myTimer.Stop();
                    myTimer.Dispose();
                    myTimer = null;
                }
            }
            // test keyboard focus (mouse movement doesn't set focus, but this handler
            // gets called even when no movement has occurred.
            else if (!HasFocus)
            {
                if (sender == myTimer)
                {
                    myTimer.Stop();
                }

                // Focus has left every item on the branch, so everything collapses back to the
                // root menu.
                SetCurrentBranch(this);
            }
            // test if our mouse still over current branch
            else if (CurrentBranch != null && !CurrentBranch.HasFocus)
            {
                // Make sure we clear the selection of this menu item.
                CurrentBranch.Refresh();

                // Move up since mouse went over a parent (or even a grandparent)
                CurrentBranch = CurrentBranch.ParentMenu;
            }
        }


        protected override void Dispose(bool disposing)
        {
            // The timer is stopped before disposal so no tick can arrive on a disposed control;
            // the field is left set, which the tick handler's null check relies on.
            if (disposing && null != myTimer)
            {
                myTimer.Stop();
                myTimer.Dispose();
            }

            itemsContainer = null;

            base.Dispose(disposing);
        }
        /// <summary>
        /// Selectively expands from this menu (only the 'root' menu) to the appropriate
        /// level.
        /// </summary>
        /// <param name="item">The displayMenuItem that has had a change in focus.</param>
        public void SetCurrentBranch(DisplayMenuItem item)
        {
            //collapse the menu back to the last item on the current branch that has our item
            if (null != CurrentBranch)
            {
                // we need to roll up our our children menus
                while (null != CurrentBranch.ParentMenu && !CurrentBranch.IsParentOf(item))
                {
                    CurrentBranch.Collapse();
                    CurrentBranch = CurrentBranch.ParentMenu;
                }

            }

            // CurrentBranch is used as the cursor in the walk up and is reset to the target item
            // afterward.
            CurrentBranch = item;

            //expand down to make sure we are showing the new branch
            while (null != CurrentBranch.ParentMenu)
            {
                CurrentBranch.Expand();
                CurrentBranch = CurrentBranch.ParentMenu;
            }

            CurrentBranch = item;		//restore the current item

            //used to force a repaint if no items needed altering (e.g. hovering over the same menu item twice)
            CurrentBranch.Refresh();

            // The collapse timer runs only while the branch is below the root; at the root there
            // is nothing to close.
            if (myTimer != null)
            {
                if ((CurrentBranch != this))
                {
                    myTimer.Start();
                }
            }
        }

        /// <summary>
        /// Clears existing selections and a new item in the branch.
        /// </summary>
        /// <param name="item">The item that has been selected.</param>
        protected override void ChildInFocus(DisplayMenuItem item)
        {
            IEnumerator i = menuItems.GetEnumerator();

            //clear the selections first
            while (i.MoveNext())
            {
                DisplayMenuItem menuItem = (DisplayMenuItem) i.Current;
                // Every sibling's selection and keyboard flags are cleared before the new branch
                // is set, so at most one item stays highlighted.
                menuItem.ClearSelectionHighlight = false;
				menuItem.SelectedByKeyboard = false;
                menuItem.Refresh();
            }

            //reset the branch
            SetCurrentBranch(item);
        }

        /// <summary>
        /// Handle expanding a clicked item.
        /// </summary>
        /// <param name="source">The item that is being clicked</param>
        /// <param name="e">Empty arguments because nothing relevant is needed.</param>
        protected override void OnChildItemClicked(Object source, EventArgs e)
        {
            DisplayMenuItem item = source as DisplayMenuItem;

            // An item with children opens its submenu; a leaf item, or a source that is not a
            // DisplayMenuItem, collapses the whole menu back to the root.
            if (null != item && item.MenuItems.Count > 0)
            {
                item.Expand();
            }
            else
            {
                SetCurrentBranch(this);
            }
        }

        /// <summary>
        /// Responds to the parent changed event by resizing possibly and setting up the timer.
        /// </summary>
        /// <param name="e">The arguments of the event.</param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            RepositionMenu();

            // Due to the timer Tick handler being overridden in DisplayPopupMenu
			// the timer will also be firing there. We don't want two timers active
			// for this item!
            if (null != Parent && null == myTimer && !(Parent is DisplayMenuContainer))
            {
                timerTick   =   new EventHandler(myTimer_Tick);
                myTimer     =   new Timer();
                myTimer.Interval = DisplayMenu.TIMEOUT;
                myTimer.Tick    +=   timerTick;
            }
        }

        /// <summary>
        /// The top-level menu hosts its own items, unlike the popup, which uses a separate
        /// container form.
        /// </summary>
        protected override void SetupMenuItemsContainer()
        {
            //simply setup the items containers to be this.
            itemsContainer = this;
        }


        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            foreach (DisplayMenuItem menuItem in menuItems)
            {
                // Child items are kept at least as wide as the menu, so a resize of the menu
                // widens its entries.
                menuItem.MinimumWidth = this.Width;
            }
        }

        #endregion

        #region Constructors

        public DisplayMenu() : base()
        {
            // A new menu starts with its branch at itself, the collapsed state that the tick
            // handler and the timer-start checks test for.
            CurrentBranch = this;
        }

        #endregion

        #region properties
        public override bool HasFocus
        {
            get
            {

                DisplayMenuItem item;
                // The walk stops before the root item, so focus on the root alone does not count.
                // When CurrentBranch is the root, this returns false.
                for (item = CurrentBranch;
                     null != item.ParentMenu;
                     item = item.ParentMenu)
                {
                    if (item.HasFocus)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public DisplayMenuItem CurrentBranch { get; private set; }

        #endregion
    }
}
