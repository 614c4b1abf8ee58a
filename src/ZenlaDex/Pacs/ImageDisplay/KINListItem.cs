/*
 * Hosts one key image in an auto-sized PictureBox inside a panel and turns the box's mouse input
 * into item-level events for a containing list. A right press goes straight to the context-menu
 * subscribers. Any other press opens a 200 ms window in which a release is held back, and the
 * timer then either raises a single click or replays that release. Releases outside the window are
 * forwarded at once. The layout handler keeps the panel exactly the size of the picture box, so an
 * image change resizes the item.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class KINListItem : Panel
    {
        public delegate void SingleClickDelegate(KINListItem item);
        public delegate void FocusDelegate();
        public delegate void DisplayKeyImage(KeyImage keyImage);

        /// <summary>
        /// One-shot timer for the click window; its Enabled flag doubles as the open-window marker
        /// checked in box_MouseDown.
        /// </summary>
        Timer clickTimer;
        KeyImage keyImage;
        PictureBox box;
        System.Drawing.Image KeyImageImage;
        /// <summary>
        /// True only while a click window is open; while it is set, box_MouseUp holds releases back
        /// instead of forwarding them.
        /// </summary>
        bool mouseDown;
        bool mouseUp;
        /// <summary>
        /// Together with mouseUp, this records a held-back release so clickTimer_Tick can replay it
        /// with the original button and coordinates.
        /// </summary>
        MouseEventArgs lastMouseUpArgs;
        ZenlaDex.Framework.CustomToolTip toolTip;
        public System.Drawing.Image Image { 
            get { return box.Image; } 
            set { box.Image = value; }
        }
        public PictureBox Box { get { return box; } }
        public KeyImage KeyImage { get { return keyImage; } }

        public delegate void ShowContextMenu(KINListItem item, System.Drawing.Point point);
        /// <summary>
        /// Each event keeps its subscribers in a private delegate that is combined and removed by
        /// hand. The field stays null while nobody is subscribed, which is why every raising site
        /// checks for null first.
        /// </summary>
        private ShowContextMenu showContextMenuHandler;
        public event ShowContextMenu showContextMenu
        {
            add { showContextMenuHandler = (ShowContextMenu)System.Delegate.Combine(showContextMenuHandler, value); }
            remove { showContextMenuHandler = (ShowContextMenu)System.Delegate.Remove(showContextMenuHandler, value); }
        }

        public delegate void ItemMousemove(KINListItem item, System.Windows.Forms.MouseEventArgs e);
        private ItemMousemove itemMouseMoveHandler;
        public event ItemMousemove itemMouseMove
        {
            add { itemMouseMoveHandler = (ItemMousemove)System.Delegate.Combine(itemMouseMoveHandler, value); }
            remove { itemMouseMoveHandler = (ItemMousemove)System.Delegate.Remove(itemMouseMoveHandler, value); }
        }

        public delegate void ItemSelected(KINListItem item);
        private ItemSelected itemSelectedHandler;
        public event ItemSelected itemSelected
        {
            add { itemSelectedHandler = (ItemSelected)System.Delegate.Combine(itemSelectedHandler, value); }
            remove { itemSelectedHandler = (ItemSelected)System.Delegate.Remove(itemSelectedHandler, value); }
        }

        public delegate void ItemMouseUp(KINListItem item, System.Windows.Forms.MouseEventArgs e);
        private ItemMouseUp itemMouseUpHandler;
        public event ItemMouseUp itemMouseUp
        {
            add { itemMouseUpHandler = (ItemMouseUp)System.Delegate.Combine(itemMouseUpHandler, value); }
            remove { itemMouseUpHandler = (ItemMouseUp)System.Delegate.Remove(itemMouseUpHandler, value); }
        }

        private SingleClickDelegate singleClickHandler;
        public event SingleClickDelegate singleClick
        {
            add { singleClickHandler = (SingleClickDelegate)System.Delegate.Combine(singleClickHandler, value); }
            remove { singleClickHandler = (SingleClickDelegate)System.Delegate.Remove(singleClickHandler, value); }
        }

        private DisplayKeyImage displayKeyImageHandler;
        public event DisplayKeyImage displayKeyImage
        {
            add { displayKeyImageHandler = (DisplayKeyImage)System.Delegate.Combine(displayKeyImageHandler, value); }
            remove { displayKeyImageHandler = (DisplayKeyImage)System.Delegate.Remove(displayKeyImageHandler, value); }
        }

        private FocusDelegate focusEventHandler;
        public event FocusDelegate focusEvent
        {
            add { focusEventHandler = (FocusDelegate)System.Delegate.Combine(focusEventHandler, value); }
            remove { focusEventHandler = (FocusDelegate)System.Delegate.Remove(focusEventHandler, value); }
        }

        public KINListItem(KeyImage ki, System.Drawing.Image img)
        {
            toolTip = new ZenlaDex.Framework.CustomToolTip(ZenlaDex.Framework.ToolTipType.Normal);
            toolTip.EnableTracking = true;
            toolTip.Initial = 1 * 1000;
            toolTip.AutoPop = 32;
            toolTip.MaximumWidth = 300;

            clickTimer = new Timer();
            clickTimer.Tick += new EventHandler(clickTimer_Tick);

            keyImage = ki;

            box = new PictureBox();
            box.Name = "PictureBox";
            box.Tag = ki;
            // AutoSize makes the box take the image's pixel size, which the layout handler then
            // copies to the panel.
            box.SizeMode = PictureBoxSizeMode.AutoSize;
            box.Image = img;
            box.Location = new System.Drawing.Point(0, 0);
            box.MouseDown += new MouseEventHandler(box_MouseDown);
            box.MouseUp += new MouseEventHandler(box_MouseUp);
            box.MouseEnter += new EventHandler(box_MouseEnter);
            box.MouseMove += new MouseEventHandler(box_MouseMove);
            box.DoubleClick += new System.EventHandler(box_DoubleClick);

            this.Layout += new LayoutEventHandler(KINListItem_Layout);

            this.Controls.Add(box);
        }

        /// <summary>
        /// The timer and tooltip are owned by this item; the picture box is a child control, so the
        /// base Control disposes it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                clickTimer.Dispose();
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the field changes, so later double-clicks report the new key image while box.Tag
        /// keeps the one given to the constructor.
        /// </summary>
        public void UpdateKeyImage(KeyImage ki)
        {
            keyImage = ki;
        }

        private void box_DoubleClick(object sender, EventArgs e)
        {
            if (displayKeyImageHandler != null)
                displayKeyImageHandler(keyImage);
        }

        private void KINListItem_Layout(object sender, LayoutEventArgs e)
        {
            // Pinning the box at the origin and matching sizes leaves no margin, so a 128×96 image
            // gives a 128×96 item.
            box.Location = new System.Drawing.Point(0, 0);
            this.Size = new System.Drawing.Size(box.Width, box.Height);
        }

        private void box_MouseMove(object sender, MouseEventArgs e)
        {
            if (itemMouseMoveHandler != null)
                itemMouseMoveHandler(this, e);
        }

        private void box_MouseEnter(object sender, EventArgs e)
        {
            if (focusEventHandler != null)
                focusEventHandler();
        }

        public void EnableToolTip(bool enable)
        {
            toolTip.Enabled = enable;
        }

        public void SetToolTip(string text, string title)
        {
            toolTip.Title = title;
            // Reading box.Handle creates the box's window handle if it does not exist yet, so the
            // text can be attached before the box is shown.
            toolTip.SetBalloonText(box, box.Handle, text);
        }

        public void UpdateImage(System.Drawing.Image img)
        {
            KeyImageImage = img;
            box.Image = img;
            // PerformLayout runs KINListItem_Layout, so the panel resizes to the new auto-sized
            // box immediately.
            this.PerformLayout();
        }

        /// <summary>
        /// Fires 200 ms after a non-right press. A single click is raised only when no release came
        /// in that window; otherwise the held-back release is replayed with its recorded mouse args.
        /// </summary>
        private void clickTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot and lets the next press open a fresh window.
            clickTimer.Stop();
            if (mouseDown)
            {
                mouseDown = false;
                // With no release recorded, the button is still down after 200 ms, and that held
                // press raises the single click. Its release arrives later with mouseDown false
                // and is forwarded directly.
                if (singleClickHandler != null && !mouseUp)
                    singleClickHandler(this);
                // The held-back release is replayed with the mouse args recorded when it arrived.
                if (mouseUp)
                    box_MouseUp(this, lastMouseUpArgs);
            }
        }
        private void box_MouseDown(object sender, MouseEventArgs e)
        {
            // The cursor is read in screen coordinates at press time and converted to the panel's
            // client coordinates for the context menu.
            System.Drawing.Point globalMouse = MousePosition;

            if (itemSelectedHandler != null)
                itemSelectedHandler(this);
            // A right press with no context-menu subscriber falls through to the click window like
            // any other button.
            if (e.Button == MouseButtons.Right && showContextMenuHandler != null)
            {
                showContextMenuHandler(this, this.PointToClient(globalMouse));
            }
            else
            {
                // A second press inside an open window neither restarts the timer nor resets the
                // flags, so the first press's 200 ms still governs.
                if (!clickTimer.Enabled)
                {
                    mouseDown = true;
                    clickTimer.Interval = 200;
                    clickTimer.Start();
                }
            }

        }
        /// <summary>
        /// Reached both from the picture box and from the timer replay. A release is forwarded only
        /// when no window is open, and mouseUp is cleared only after a subscriber has been called.
        /// </summary>
        private void box_MouseUp(object sender, MouseEventArgs e)
        {
            mouseUp = true;
            lastMouseUpArgs = e;
            if (!mouseDown && itemMouseUpHandler != null)
            {
                itemMouseUpHandler(this, e);
                mouseUp = false;
            }
        }
    }
}
