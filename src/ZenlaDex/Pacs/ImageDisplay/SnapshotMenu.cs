/*
 * Pops up a list of one screen's snapshots below the snapshot toolbar button and lets the user
 * pick one, open an edit popup for one, or reorder them. UpdateSnapshotList rebuilds the items
 * from the SnapshotManager. There is an optional default entry numbered 0, then one entry per
 * snapshot numbered from 1, and each entry is tagged with its SnapshotInfo. Clicking an item or
 * pressing Enter on it makes its snapshot the one in use, and SnapshotNavigate events from the
 * manager move the in-use highlight. A one-second timer hides the menu once the cursor is outside
 * it, unless pauseTimer is set; a right-click popup from the SnapshotController sets it, and the
 * popup's hide event clears or keeps it. Dragging one item onto another reorders the manager's
 * list and rebuilds the menu.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

using System.Drawing;
using System.Diagnostics;

using ImageSourceStudyDisplay = ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Pacs.ImageDisplay.Menu;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Holds one DisplayMenu whose items it rebuilds on demand. It wires the manager, the
    /// controller and every item to its handlers, and ShutDown detaches those handlers again before
    /// the controller is dropped.
    /// </summary>
    internal class SnapshotMenu : DisplayMenuContainer
    {

        #region Private Member Variables

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.SnapshotMenu");

        private DisplayMenu snapshotMenu = new DisplayMenu();

        private Timer hideTimer;

        /// <summary>
        /// Item currently highlighted as the snapshot in use, or null; item_Click removes its
        /// highlight before switching snapshots.
        /// </summary>
        private DisplayMenuItem activeItem;

        private SnapshotController snapshotController;

        /// <summary>
        /// While true, hideTimer_Tick leaves the menu shown even with the cursor outside it;
        /// mouse_Down sets it for the right-click popup, and OnPopupMenuHide or hiding the menu
        /// clears it.
        /// </summary>
        private bool pauseTimer;

        private SnapshotManager snapshotManager;

        /// <summary>
        /// Highlight used for the default item when no snapshot is in use; item_Click sets it to
        /// false.
        /// </summary>
        private bool defaultSnapshotHighlight;

        /// <summary>
        /// Enabled by a left mouse press and disabled 150 ms later by its own tick; while it is
        /// enabled item_MouseMove starts no drag, so a quick click is not taken for a drag.
        /// </summary>
        protected Timer dragTimer;
        #endregion

        #region Constructors

        public SnapshotMenu(SnapshotManager source)
        {
            // The menu sits at the origin of this container, and UpdateSnapshotList later sizes
            // the container's client area to the menu.
            Controls.Add(snapshotMenu);

            snapshotManager = source;
            snapshotManager.SnapshotNavigate += Instance_SnapshotNavigate;

            snapshotMenu.Location = new Point(0, 0);

            // Started and stopped by OnVisibleChanged, so it only ticks while the menu is shown.
            hideTimer = new Timer();
            hideTimer.Interval = 1000;
            hideTimer.Tick += hideTimer_Tick;

            // Timer for the drag-and-drop operation.
            dragTimer = new Timer();
            dragTimer.Interval = 150;
            dragTimer.Tick += dragTimer_Tick;
            
            // The controller works on the same manager; its popup-hide and topmost events are
            // wired at the end of the constructor.
            snapshotController = new SnapshotController(snapshotManager);

            pauseTimer = false;

            // Items forward their KeyDown to OnKeyDown as well, so keys reach it whether the
            // container or an item has focus.
            KeyDown += OnKeyDown;

            //Pop up menu
            snapshotController.popuMenuHideEvent += OnPopupMenuHide;

            //TopMost event
            snapshotController.bringToTopMostEvent += OnBringToTopMost;
        }

        /// <summary>
        /// If the sender is a PopupMenuContainer, the hide timer stays paused unless the event asks
        /// to reset it, and the TopMost that OnBringToTopMost may have set is dropped; in every
        /// case the manager is told the menu is no longer showing.
        /// </summary>
        public void OnPopupMenuHide(object sender, PopupMenuHideEventArgs e)
        {
            log.Debug("OnPopupMenuHide(): Starting popup menu hide event.");
            PopupMenuContainer popupMenu = sender as PopupMenuContainer;
            if (popupMenu != null)
            {
                log.Debug("OnPopupMenuHide(): Popup menu container is null. e.ResetPauseTimer: " + e.ResetPauseTimer);
                pauseTimer = !e.ResetPauseTimer;
                this.TopMost = false;
            }

            snapshotManager.SnapshotMenuShowing = false;

            log.Debug("OnPopupMenuHide(): Finishing popup menu hide event.");
        }

        /// <summary>
        /// Stops the hide timer and detaches the handlers attached to the manager, the items and
        /// the controller, then shuts down the controller and drops it.
        /// </summary>
        public void ShutDown()
        {
            log.Debug("ShutDown(): Starting snapshot menu shutdown.");

            hideTimer.Stop();
            hideTimer.Tick -= hideTimer_Tick;

            snapshotManager.SnapshotNavigate -= Instance_SnapshotNavigate;

            foreach (DisplayMenuItem item in snapshotMenu.MenuItems)
            {
                item.Click -= item_Click;
                item.MouseMove -= item_MouseMove;
                item.DragDrop -= item_DragDrop;
                item.DragEnter -= item_DragEnter;
                item.KeyDown -= OnKeyDown;
            }

            if (snapshotController != null)
            {
                log.Debug("ShutDown(): snapshotController is not null.");
                snapshotController.popuMenuHideEvent -= OnPopupMenuHide;
                snapshotController.bringToTopMostEvent -= OnBringToTopMost;
                snapshotController.ShutDown();
                snapshotController = null;
            }

            log.Debug("ShutDown(): Finishing snapshot menu button shutdown.");
        }

        /// <summary>
        /// Throws away every item and rebuilds the list from the manager's default snapshot,
        /// current snapshots and snapshot in use, then sizes the form to the menu and hides it when
        /// flagHide is true.
        /// </summary>
        public void UpdateSnapshotList(bool flagHide)
        {
            log.Debug("UpdateSnapshotList(): Starting update snapshot list. flagHide: " + flagHide);
            // The old items are discarded, so the reference is cleared; it is set again below if
            // an item matches the snapshot in use.
            activeItem = null;

            log.Debug("UpdateSnapshotList(): Clearing menu items loop started.");
            // Remembers which snapshot's item was in edit state so that state survives the
            // rebuild.
            SnapshotInfo nameEditSnapshot = null;
            foreach (DisplayMenuItem item in snapshotMenu.MenuItems)
            {
                if (item.EditState)
                    nameEditSnapshot = item.Tag as SnapshotInfo;

                item.Click -= item_Click;
                item.MouseMove -= item_MouseMove;
                item.DragDrop -= item_DragDrop;
                item.DragEnter -= item_DragEnter;
                item.KeyDown -= OnKeyDown;
                snapshotController.popuMenuHideEvent -= OnPopupMenuHide;
            }
            log.Debug("UpdateSnapshotList(): Clearing menu items loop ended.");

            snapshotMenu.MenuItems.Clear();

            SnapshotInfo defaultSnapshot = snapshotManager.DefaultSnapshot;
            if (null != defaultSnapshot)
            {
                log.Info("UpdateSnapshotList(): Add a menu item for the Temp snapshot. defaultSnapshot.StudySnapshotRef" + defaultSnapshot.StudySnapshotRef);
                // Add a menu item for the Temp snapshot.
                DisplayMenuItem imageTemp = new DisplayMenuItem();
                imageTemp.KeyDown += OnKeyDown;
                // The leading space and "0. " put the name at the same offset after the '.' as in
                // the numbered items, which OnKeyDown's letter matching relies on; this item gets
                // no Click, MouseDown or drag handlers, and its Index is not set here.
                imageTemp.Text = " 0. " + LanguageResources.LR.GetString("LR_DEFAULT_VIEW");
                imageTemp.Tag = defaultSnapshot;
                // Highlighted only when no snapshot is in use, and then as
                // defaultSnapshotHighlight says.
                imageTemp.Highlight = (snapshotManager.SnapshotInUse == null) ? defaultSnapshotHighlight : false;
                snapshotMenu.MenuItems.Add(imageTemp);
            }

            if (snapshotManager.CurrentSnapshots != null)
            {
                log.Debug("UpdateSnapshotList(): Adding menu items loop started.");
                int index = 1; // 0 index is default snapshot

                // Add a menu item for each snapshot.
                foreach (SnapshotInfo snapshot in snapshotManager.CurrentSnapshots.Snapshots)
                {
                    DisplayMenuItem item = new DisplayMenuItem();

                    // A leading '*' marks snapshots that have comments; both branches use a
                    // one-character prefix, so "*3. Axial" and " 3. Axial" both put the name's
                    // first letter two characters after the '.'.
                    if (snapshot.Comments.Length > 0)
                    {
                        item.Text = "*" + (index) + ". " + snapshot.DisplayName;
                    }
                    else
                    {
                        item.Text = " " + (index) + ". " + snapshot.DisplayName;
                    }
                    // 1-based position among the snapshots; it is the drag data, and item_DragDrop
                    // turns it into a zero-based list position.
                    item.Index = index;
                    item.Tag = snapshot;

                    item.Click += item_Click;
                    item.MouseDown += mouse_Down;

                    item.AllowDrop = true;
                    item.MouseMove += item_MouseMove;
                    item.DragDrop += item_DragDrop;
                    item.DragEnter += item_DragEnter;

                    item.EditState = false;
                    // Matched with Equals, so a rebuilt SnapshotInfo that equals the edited one
                    // keeps the edit state.
                    if (nameEditSnapshot != null && snapshot.Equals(nameEditSnapshot))
                        item.EditState = true;

                    item.KeyDown += OnKeyDown;
                    snapshotController.popuMenuHideEvent += OnPopupMenuHide;
                    item.ToolTipText = snapshot.Comments;
                    log.Debug("UpdateSnapshotList(): Add menu item. Text: " + item.Text + ", Index: " + item.Index + ", StudySnapshotRef: " + snapshot.StudySnapshotRef);
                    snapshotMenu.MenuItems.Add(item);

                    // Tag is typed object, so this is a reference comparison with the manager's
                    // snapshot in use.
                    if (item.Tag == snapshotManager.SnapshotInUse)
                    {
                        item.Highlight = true;
                        activeItem = item;
                    }
                    index++;
                }
                log.Debug("UpdateSnapshotList(): Adding menu items loop ended.");
            }
            else
                log.Debug("UpdateSnapshotList(): snapshotManager.CurrentSnapshots is null.");

            // The menu's size is final only after all items are added, so the form is sized to it
            // here.
            ClientSize = snapshotMenu.Size;

            if (flagHide)
            {
                log.Debug("UpdateSnapshotList(): Hide snapshot menu button.");
                Hide();
            }

            log.Debug("UpdateSnapshotList(): Finishing update snapshot list.");
        }
        #endregion

        #region Impax.Client.Display.Base.DisplayToolbarButton Event Handlers

        /// <summary>
        /// Showing the menu starts the hide countdown. Hiding it stops the countdown and clears any
        /// pause, so the next showing starts unpaused.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            log.Debug("OnVisibleChanged(): Starting VisibilityChanged event.");
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                log.Info("OnVisibleChanged(): Snapshot menu button is visible.");
                hideTimer.Start();
            }
            else
            {
                log.Info("OnVisibleChanged(): Snapshot menu button is invisible.");
                hideTimer.Stop();
                this.pauseTimer = false;
                // The keyboard focus it held goes back to the display's window (nothing subscribes to its VisibleChanged).
                DisplayController.toolWindow_VisibleChanged(this, e);
                // The menu stays owned by the view's form while hidden: under Mono a form whose
                // owner is taken away (RemoveOwnedForm) is never shown again.
            }

            log.Debug("OnVisibleChanged(): Finishing VisibilityChanged event.");
        }

        #endregion

        #region Private Event Handlers

        #region Menu Event Handlers

        /// <summary>
        /// Keyboard navigation for the menu and all items. It first clears the keyboard selection
        /// from every item, then works from the position of the menu's CurrentBranch; with no
        /// current branch the index becomes 0 and the moves below land on an end of the list.
        /// </summary>
        public void OnKeyDown(Object sender, KeyEventArgs e)
    {
            e.Handled = true;
            

            IEnumerator myEnumerator = snapshotMenu.MenuItems.GetEnumerator();
            ArrayList items = new ArrayList();
            while (myEnumerator.MoveNext())
            {
                DisplayMenuItem curItem = (DisplayMenuItem)myEnumerator.Current;
                curItem.ClearSelectionHighlight = true;
                curItem.SelectedByKeyboard = false;
                curItem.Refresh();
                items.Add(curItem);
            }

            // Ignore KeyDown event when no menu itmes.
            if (items.Count == 0)
            {
                log.Info("OnKeyDown(): Ignore KeyDown event because no menu itmes.");
                return;
            }

            int index = 0;
            index = items.IndexOf(snapshotMenu.CurrentBranch);
            // True when the current branch is the first item, or there is none, and a default
            // snapshot exists; Enter then does nothing, which matches the default item having no
            // Click handler.
            Boolean keyInDefultSnapshot = (index <= 0) && (snapshotManager.DefaultSnapshot != null);
            bool currentBranchExist = true;
            if (index == -1)
            {
                currentBranchExist = false;
                index = 0;
            }

            Boolean keyInReturn = false; //Key Enter
            Boolean keyInLetter = false; //Key letter
            log.Info("OnKeyDown(): KeyCode: " + e.KeyCode + ", index: "+index+", currentBranchExist: "+currentBranchExist+", items.Count: "+items.Count);
            switch (e.KeyCode)
            {
                //show the previous five snapshot name
                case Keys.PageUp:
                    // Moves five up, or to the top when fewer than five lie above: index 7 becomes
                    // 2, index 3 becomes 0.
                    if (currentBranchExist && index > 4)
                    {
                        index -= 5;
                    }
                    else
                    {
                        index = 0;
                    }
                    break;

                //show the next five snapshot name
                case Keys.PageDown:
                    // Moves five down, or to the last item: with 10 items, index 3 becomes 8 and
                    // index 6 becomes 9.
                    if (currentBranchExist && index < items.Count - 5)
                    {
                        index += 5;
                    }
                    else
                    {
                        index = items.Count - 1;
                    }

                    break;

                //next one
                case Keys.Down:
                    // Wraps from the last item to the first.
                    if (currentBranchExist && index < items.Count - 1)
                    {
                        ++index;
                    }
                    else
                    {
                        index = 0;
                    }
                    
                    break;

                //previous one
                case Keys.Up:
                    // Wraps from the first item to the last.
                    if (currentBranchExist && index > 0)
                    {
                        --index;
                    }
                    else
                    {
                        index = items.Count - 1;
                    }

                    break;

                //enter simulates clicking the item
                case Keys.Enter:
                    keyInReturn = true;
                    break;

                //enter corresponding snapshot
                default:
                    // Keys.D0 through Keys.Z covers the digit and letter keys; any other key
                    // returns at once, leaving every item's keyboard selection cleared by the loop
                    // above.
                    if ((int)e.KeyCode >= (int)Keys.D0 && (int)e.KeyCode <= (int)Keys.Z)
                    {
                        keyInLetter = true;
                    }
                    else
                    {
                        //do nothing for other keys
                        return;
                    }
                    break;
            }

            // Simulate clicking the item to show the chosen snapshot when user presses the Enter Key.
            if (keyInReturn)
            {
                log.Info("OnKeyDown(): Simulate clicking the item to show the chosen snapshot when user presses the Enter Key.");
                if (!keyInDefultSnapshot)
                {
                    log.Debug("OnKeyDown(): Simulate clicking the item. index: " + index);
                    // item_Click hides the menu and applies the chosen snapshot.
                    item_Click(items[index], new EventArgs());
                }

                return;
            }

            // Choose the relevant snapshot by corresponding letter.
            if (keyInLetter)
            {
                log.Info("OnKeyDown(): Choose the relevant snapshot by corresponding letter.");
                // For keys in this range the KeyCode value equals the uppercase character code, so
                // Keys.A casts to 'A'.
                char pressedChar = (char)(int)e.KeyCode;
                for (int i = 0; i < items.Count; ++i)
                {
                    DisplayMenuItem item = (DisplayMenuItem)items[i];
                    // pos + 2 skips the '.' and the following space to reach the name's first
                    // letter: " 2. Axial" has '.' at 2 and 'A' at 4. The first match wins, a digit
                    // key matches a name starting with that digit rather than the item's number,
                    // and with no match the index is unchanged.
                    int pos = item.Text.IndexOf('.');
                    if (pos != -1 && item.Text.Length > pos + 2 && Char.ToUpper(item.Text[pos + 2]) == pressedChar)
                    {
                        log.Debug("OnKeyDown(): The KeyCode matches the first letter of the snapshot. i: " + i);
                        index = i;
                        break;
                    }
                }
            }

            ((DisplayMenuItem)items[index]).SelectedByKeyboard = true;
            ((DisplayMenuItem)items[index]).ClearSelectionHighlight = false;

            log.Debug("OnKeyDown(): Set current branch. index: " + index);
            // The chosen item becomes the menu's current branch, which the next key press starts
            // from.
            snapshotMenu.SetCurrentBranch((DisplayMenuItem)items[index]);
        }
        #endregion

        /// <summary>
        /// Hides the menu on the first tick at which the cursor is outside the client area and the
        /// timer is not paused; otherwise the timer keeps running and checks again a second later.
        /// </summary>
        private void hideTimer_Tick(object sender, EventArgs e)
        {
            log.Debug("hideTimer_Tick(): Starting hideTimer_Tick.");
            // Only hide the menu if the mouse is not over the tool.
            if ( this.ClientRectangle.Contains( this.PointToClient(Control.MousePosition) ) )
            {
                log.Debug("hideTimer_Tick(): The mouse cursor locates in client rectangle. Ignore Time tick event.");
                return;
            }

            if (pauseTimer)
            {
                log.Debug("hideTimer_Tick(): The timer is not active.");
                return;
            }

            hideTimer.Stop();
            Hide();
            // Tells the manager the menu is gone, as OnPopupMenuHide and item_Click also do.
            snapshotManager.SnapshotMenuShowing = false;
            log.Debug("hideTimer_Tick(): Finishing hideTimer_Tick.");
        }

        /// <summary>
        /// Ends the drag delay, so a mouse move with the left button still down can now start a
        /// drag.
        /// </summary>
        private void dragTimer_Tick(object sender, EventArgs e)
        {
            dragTimer.Enabled = false;
        }

        private void mouse_Down(object sender, MouseEventArgs e)
        {
            DisplayMenuItem sendItem = sender as DisplayMenuItem;
            if (e.Button == MouseButtons.Right)
            {
                log.Debug("mouse_Down(): Mouse right button down.");
                // Show snapshot rename, identity and delete popup menu for the relevant snapshot.
                PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(DisplayController.GetStudyImageViewer().GetMasterStudyGsid());
                // Edit rights are checked against the master study of the current image viewer;
                // without them the right click does nothing.
                if (!LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.IMAGE_AREA.SNAPSHOT_EDIT", pacsStudy.GlobalStudyId))
                {
                    log.Debug("mouse_Down(): User has no permission to edit snapshot for study, GlobalStudyId: " + pacsStudy.GlobalStudyId);
                    return;
                }

                // Mouse-move effects are turned off on the controller and on every item while the
                // popup is open; item_MouseMove copies the controller's flag back to the items.
                snapshotController.AllowMouseMoveEffect = false;
                if (sendItem != null)
                {
                    log.Debug("mouse_Down(): Menu item is not null.");
                    sendItem.EditState = true;
                    // Exactly the clicked item is put in edit state; UpdateSnapshotList carries
                    // that state over a rebuild.
                    foreach (DisplayMenuItem item in snapshotMenu.MenuItems)
                    {
                        if (!item.Equals(sendItem))
                        {
                            item.EditState = false;
                        }
                        else
                        {
                            item.EditState = true;
                        }

                        item.AllowMouseMoveEffect = false;
                    }
                    SnapshotInfo snapshotInfo = sendItem.Tag as SnapshotInfo;
                    
                    // Keeps the hide timer from closing the menu while the popup is open.
                    pauseTimer = true;
                    Point pt = Cursor.Position;
                    // The popup opens one pixel up and left of the cursor.
                    pt.Offset(-1, -1);
                    log.Debug("mouse_Down(): Show popup menu. Location: " + pt.ToString() + ", StudySnapshotRef: " + snapshotInfo.StudySnapshotRef);
                    snapshotController.ShowPopupMenu(pt, snapshotInfo);
                    
                }
            }
            else if (e.Button == MouseButtons.Left && sendItem != null)
            {
                // Wait for the drag-and-drop operation.
                log.Debug("mouse_Down(): Mouse left button down.");
                dragTimer.Enabled = true;
            }
        }

        private void item_Click(object sender, EventArgs e)
        {
            // A click ends any pending drag delay.
            defaultSnapshotHighlight = false;
            dragTimer.Enabled = false;
            // Update snapshot menu elements and apply selected snapshot data.
            DisplayMenuItem item = sender as DisplayMenuItem;
            if (item != null)
            {
                log.Debug("item_Click(): Menu item is not null.");
                snapshotManager.SnapshotMenuShowing = false;
                
                // The menu is hidden before the snapshot is applied.
                Hide();

                SnapshotInfo snapshot = item.Tag as SnapshotInfo;
                if (snapshot != null)
                {
                    log.Debug("item_Click(): SnapshotName:" + snapshot.Name + ", StudySnapshotRef: " + snapshot.StudySnapshotRef);
                    if (activeItem != null)
                    {
                        log.Debug("item_Click(): Highlighted item text: " + activeItem.Text);
                        activeItem.Highlight = false;
                        activeItem = null;
                    }

                    SnapshotInfo orignalSnapshot = snapshotManager.SnapshotInUse;
                    snapshotManager.SnapshotInUse = snapshot;

                    // When the manager's rollback flag is set, it is cleared and the manager's
                    // current snapshot is put back to the one in use before the click, while
                    // SnapshotInUse keeps the clicked one; Instance_SnapshotNavigate then redraws
                    // the highlight.
                    if (snapshotManager.RollBackOrginalSnapshotInUse)
                    {
                        snapshotManager.RollBackOrginalSnapshotInUse = false;

                        if (orignalSnapshot != null)
                        {
                            log.Debug("item_Click(): Rollback original snapshot in use. OrignalSnapshot: Name: " + orignalSnapshot.Name + ", StudySnapshotRef: " + orignalSnapshot.StudySnapshotRef);
                            //rollback current snapshot to OrignalSnapshot
                            snapshotManager.CurrentSnapshots.CurrentSnapshot = orignalSnapshot;
                            Instance_SnapshotNavigate(snapshotManager);
                        }
                    }
                }
            }
        }

        #region item Event Handlers

        /// <summary>
        /// Copies the controller's mouse-move flag and the left-button state to every item, then
        /// starts a drag of the sender when the left button is down and the 150 ms delay has
        /// passed.
        /// </summary>
        private void item_MouseMove(object sender, MouseEventArgs e)
        {
            bool isLButton = e.Button == MouseButtons.Left;
            log.Debug("item_MouseMove(): isLButton: " + isLButton);
            foreach(DisplayMenuItem item in snapshotMenu.MenuItems)
            {
                item.AllowMouseMoveEffect = snapshotController.AllowMouseMoveEffect;
                item.IsLButton = isLButton;
            }
            DisplayMenuItem currentItem = sender as DisplayMenuItem;
            if(isLButton && currentItem != null && !dragTimer.Enabled)
            {
                // Begins drag-and-drop when mouse moves with left button down.
                log.Debug("item_MouseMove(): Begins drag-and-drop when mouse moves with left button down.");
                // The drag data is the item's 1-based Index as a boxed int, which item_DragDrop
                // reads back with GetData(typeof(int)); DoDragDrop returns only when the drag
                // ends.
                DoDragDrop(currentItem.Index, DragDropEffects.Move);
            }
            Refresh();
        }

        private void item_DragEnter(object sender, DragEventArgs e)
        {
            log.Debug("item_DragEnter(): Starting item_DragEnter");
            // Accepts whatever effect the source allows, which is Move for drags started by
            // item_MouseMove; only snapshot items have AllowDrop set.
            e.Effect = e.AllowedEffect;
            Refresh();
            log.Debug("item_DragEnter(): Finishing item_DragEnter");
        }

        private void item_DragDrop(object sender, DragEventArgs e)
        {
            log.Debug("item_DragDrop(): Starting item_DragDrop");
            DisplayMenuItem targetItem = sender as DisplayMenuItem;
            // Only a Move drop onto a menu item reorders anything.
            if (e.Effect == DragDropEffects.Move)
            {
                int targetIndex = 0;
                int sourceIndex = (int)e.Data.GetData(typeof(int));
                if (targetItem != null)
                {
                    targetIndex = targetItem.Index;
                }
                else
                {
                    log.Debug("item_DragDrop(): Ignore event when item is null.");
                    return;
                }


                log.Debug("item_DragDrop(): ReOrder snapshot. sourceIndex: " + sourceIndex + ", targetIndex: " + targetIndex);
                // Indexes are 1-based in the menu and 0-based in the manager's list: dragging item
                // 3 onto item 1 calls ReorderSnapshot(2, 0).
                snapshotManager.ReorderSnapshot(sourceIndex - 1, targetIndex - 1);
                // The controller is told about the new order, then the menu is rebuilt without
                // being hidden.
                snapshotController.popMenu_updateSnapshotOrder();
                // Update the snapshot list.
                UpdateSnapshotList(false);
            }

            Refresh();
            log.Debug("item_DragDrop(): Finishing item_DragDrop");
        }
        #endregion

        /// <summary>
        /// Clears every highlight, including the default item's. It then highlights the first item
        /// whose Tag is the same object as the manager's snapshot in use and records that item as
        /// activeItem.
        /// </summary>
        private void Instance_SnapshotNavigate(SnapshotManager source)
        {
            log.Debug("Instance_SnapshotNavigate(): Starting snapshot navigates.");
            //Remove highlight of temp snapshot and red border. Red border is in the "highlight"
            bool firstTime = true;
            foreach (DisplayMenuItem item in snapshotMenu.MenuItems)
            {
                item.Highlight = false;
                if (firstTime && item.Tag == source.SnapshotInUse)
                {
                    log.Debug("Instance_SnapshotNavigate(): Highlight the snapshot menu item that is in use.");
                    item.Highlight = true;
                    activeItem = item;
                    firstTime = false;
                }
            }
            log.Debug("Instance_SnapshotNavigate(): Finishing snapshot navigates.");
        }

        /// <summary>
        /// Puts the menu above other windows and shows it, which restarts the hide timer through
        /// OnVisibleChanged if it was hidden; OnPopupMenuHide drops TopMost again.
        /// </summary>
        public void OnBringToTopMost(Object sender)
        {
            log.Debug("OnBringToTopMost(): Set current menu z-order topmost.");
            this.TopMost = true;
            this.Visible = true;
        }

        #endregion

    }
}
