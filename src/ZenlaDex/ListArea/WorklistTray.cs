/*
 * Shows a row of open worklists as toggle buttons in a scrolling, gradient-painted flow panel, and
 * lets the user reorder them by dragging. Callers add, minimize, rename and remove buttons by list
 * reference. The tray keeps its own list of items next to Controls and orders the child controls
 * by each item's Ordinal. A click raises a check-changed event, the close glyph raises a closed
 * event, and adding or removing raises a show-or-hide event. A left press held for one timer
 * interval starts a drag with a snapshot cursor; a drop moves the child, renumbers every Ordinal
 * from its child index and reports them all.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;
using log4net;

namespace ZenlaDex.ListArea
{
    /// <summary>
    /// Summary description for WorklistTray.
    /// </summary>
    public sealed class WorklistTray : System.Windows.Forms.FlowLayoutPanel
    {
        /// <summary>
        /// Handler for the show-or-hide event; show is true after an add and, after a removal, true
        /// only while buttons remain.
        /// </summary>
        public delegate void OnShowOrHideWorklistTrayHandler(object sender, bool show);
        public delegate void OnWorklistTrayItemClosedHandler(object sender);
        public delegate void WorklistTrayItemCheckChanged(object sender, WorklistTrayItemEventArgs args);
        /// <summary>
        /// Raised after a button click with the list reference and whether the button is now
        /// unchecked, that is minimized.
        /// </summary>
        public event WorklistTrayItemCheckChanged OnWorklistTrayItemCheckChanged;

        public delegate void WorklistTrayOrdinalUpdate(object sender, WorklistTrayOrdinalUpdateEventArgs args);
        /// <summary>
        /// Raised after a drop with the new ordinal of every item, since moving one button can
        /// renumber the others.
        /// </summary>
        public event WorklistTrayOrdinalUpdate OnWorklistTrayOrdinalUpdate;

        public event OnShowOrHideWorklistTrayHandler OnShowOrHideWorklistTray;
        /// <summary>
        /// Forwarded from an item's close glyph; the sender is the item, not the tray.
        /// </summary>
        public event OnWorklistTrayItemClosedHandler OnWorklistTrayItemClosed;
              
        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");
        /// <summary>
        /// Items added through AddWorklist, sorted by Ordinal in LayoutControls; used for lookups
        /// by ListRef and for renumbering after a drop.
        /// </summary>
        private readonly List<WorklistTrayItem> worklists;
        /// <summary>
        /// Cursor built from a snapshot of the dragged button; created in OnTimerTick and disposed
        /// when the drag ends.
        /// </summary>
        private Cursor dragCursor;
        /// <summary>
        /// Button last pressed with the left mouse button; the timer tick starts dragging it.
        /// </summary>
        private Control draggingControl;
        /// <summary>
        /// Delays the start of a drag, so a short click toggles the button instead of dragging it.
        /// </summary>
        private readonly Timer timer;

        /// <summary>
        /// Frees the icon handle created by Bitmap.GetHicon, which the Bitmap does not release
        /// itself.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr handle);

        /// <summary>
        /// Constructor
        /// </summary>
        public WorklistTray()
            : base()
        {
            AutoScroll = true;

            // The font follows the application-wide size setting, and child buttons inherit the
            // tray font.
            if (Pacs.Framework.ApplicationConfiguration.Current.UseNormalFonts)
                Font = Framework.GuiFonts.NormalRegular(this);
            else
                Font = Framework.GuiFonts.SmallRegular(this);
                
            worklists = new List<WorklistTrayItem>();

            // Initialize for Drag and Drop
            AllowDrop = true;
            // Drops are handled by the tray; OnDragDrop finds the button under the drop point
            // itself.
            DragEnter += OnDragEnter;
            DragDrop += OnDragDrop;
            GiveFeedback += OnGiveFeedback;

            // Create the Timer
            timer = new Timer { Interval = 250 };
            // The tick starts the drag, so a press must last one interval (250 ms) without a
            // mouse-up before it becomes a drag.
            timer.Tick += OnTimerTick;

            // UserPaint with double buffering lets OnPaintBackground draw the gradient without
            // flicker, and ResizeRedraw repaints the whole gradient on every resize.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void Dispose(bool disposing)
        {
            // Clean up any components being used.
            if (disposing)
            {
                if (timer != null)
                {
                    timer.Stop();
                    timer.Dispose();
                }

                // The tray owns its items and disposes them along with itself.
                foreach (var item in worklists)
                    item.Dispose();

                // Clearing the events drops the tray's references to its listeners.
                OnWorklistTrayItemCheckChanged = null;
                OnWorklistTrayOrdinalUpdate = null;
                OnShowOrHideWorklistTray = null;
                OnWorklistTrayItemClosed = null;
            }
            
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates a toggle button for a worklist that is checked, or pressed, when the list is not
        /// minimized. index becomes the item's Ordinal, which LayoutControls uses as its child
        /// position.
        /// </summary>
        public void AddWorklist(string name, int index, bool minimized, long listRef)
        {
            Cursor.Current = Cursors.WaitCursor;

            WorklistTrayItem cb = new WorklistTrayItem();
            cb.Text = name;
            cb.Width = 120;
            cb.ListRef = listRef;
            cb.Checked = !minimized;
            cb.Appearance = System.Windows.Forms.Appearance.Button;
            cb.AutoEllipsis = true;

            cb.MouseDown += cb_MouseDown;
            cb.MouseUp += cb_MouseUp;
            cb.Click += cb_Click;
            // GiveFeedback is raised on the drag source, which is the button, so each button also
            // gets the custom-cursor handler.
            cb.GiveFeedback += OnGiveFeedback;
            cb.OnWorklistTrayItemClosed += cb_OnWorklistTrayItemClosed;

            cb.Ordinal = index;

            cb.Height += 2;
            // Colours must be set here, because they are otherwise refreshed only on a click or a
            // minimize.
            SetCheckColors(cb);

            Controls.Add(cb);
            worklists.Add(cb);

            // Sorts items by Ordinal and moves the children to match, so the new button lands at
            // its index rather than at the end.
            LayoutControls();

            if (OnShowOrHideWorklistTray != null)
                OnShowOrHideWorklistTray(this, true);

            Cursor.Current = Cursors.Default;
        }

        void cb_OnWorklistTrayItemClosed(object sender)
        {
            if (OnWorklistTrayItemClosed != null)
                OnWorklistTrayItemClosed(sender);
        }

        /// <summary>
        /// Unchecks the first button with the given reference without raising any event. Colours
        /// are refreshed by hand because no Click occurs.
        /// </summary>
        public void MinimizeWorklist(long listRef)
        {
            foreach (WorklistTrayItem cb in worklists)
            {
                if (cb.ListRef == listRef)
                {
                    cb.Checked = false;
                    SetCheckColors(cb);
                    break;
                }
            }
        }

        /// <summary>
        /// Takes the button for listRef out of Controls and the item list, disposes it, then
        /// reports whether any buttons remain. An unknown reference changes nothing, but the
        /// show-or-hide event is still raised.
        /// </summary>
        public void RemoveWorklist(long listRef)
        {
            Cursor.Current = Cursors.WaitCursor;

            WorklistTrayItem foundItem = null;
            foreach (WorklistTrayItem cb in worklists)
            {
                if (cb.ListRef == listRef)
                {
                    foundItem = cb;
                    Controls.Remove(cb);
                }
            }

            if (foundItem != null)
            {
                worklists.Remove(foundItem);
                foundItem.Dispose();
            }

            if (OnShowOrHideWorklistTray != null)
                OnShowOrHideWorklistTray(this,(worklists.Count != 0));


            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Renames the first button whose ListRef matches; no event is raised.
        /// </summary>
        public void UpdateWorklistName(Framework.WorkListMetaData data)
        {
            foreach (WorklistTrayItem cb in worklists)
            {
                if (cb.ListRef == data.ListRef)
                {
                    cb.Text = data.WorkListName;
                    break;
                }
            }
        }

        /// <summary>
        /// Sorting first and then setting child indexes in ascending order places each item after
        /// those already placed. Example: ordinals 2, 0 and 1 sort to 0, 1 and 2, and the children
        /// end up in that order.
        /// </summary>
        public void LayoutControls()
        {
            worklists.Sort(delegate (WorklistTrayItem item1, WorklistTrayItem item2)
                           { return item1.Ordinal.CompareTo(item2.Ordinal); });

            foreach (WorklistTrayItem cb in worklists)                           
                Controls.SetChildIndex(cb, cb.Ordinal);
        }

        /// <summary>
        /// A checked, or open, button shows the inverted colour pair, so open and minimized lists
        /// look different.
        /// </summary>
        private void SetCheckColors(WorklistTrayItem cb)
        {
            if (cb.CheckState == CheckState.Checked)
            {
                cb.BackColor = Framework.GuiColors.ButtonForeColor;
                cb.ForeColor = Framework.GuiColors.ButtonBackColor;
            }
            else
            {
                cb.BackColor = Framework.GuiColors.ButtonBackColor;
                cb.ForeColor = Framework.GuiColors.ButtonForeColor;
            }
        }

        /// <summary>
        /// By the time Click fires, the CheckBox has already toggled Checked, so cb.Checked is the
        /// new state. True means the list was just restored, and the event reports Minimized as its
        /// negation.
        /// </summary>
        private void cb_Click(object sender, System.EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;

            WorklistTrayItem cb = sender as WorklistTrayItem;
            SetCheckColors(cb);

            if (cb != null)
            {
                wlog.Info(string.Format("{0} {1} workList", (cb.Checked ? "Maximize" : "Minimize"), cb.Text));
            }

            if (OnWorklistTrayItemCheckChanged != null)
                OnWorklistTrayItemCheckChanged(this, new WorklistTrayItemEventArgs(cb.ListRef, !cb.Checked));

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Only a left press arms the drag timer; the pressed control is remembered for the tick.
        /// </summary>
        private void cb_MouseDown(object sender,System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                draggingControl = sender as Control;
                timer.Start();
            }
        }

        /// <summary>
        /// Releasing before the tick cancels the drag and leaves the press as an ordinary click.
        /// </summary>
        private void cb_MouseUp(object sender,System.Windows.Forms.MouseEventArgs e)
        {
            timer.Stop();
        }

        #region Drag & Drop

        /// <summary>
        /// Stops the timer so the drag starts once, then builds a cursor image from a screen copy
        /// of the button with the arrow cursor drawn in its centre. DoDragDrop blocks until the
        /// drop or cancel, so the finally block runs after any OnDragDrop, disposing the cursor and
        /// freeing the icon handle.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            timer.Stop();

            using (Bitmap bmp = new Bitmap(draggingControl.Width, draggingControl.Height))

            using (var g = Graphics.FromImage(bmp))
            {
                // Copy the image and draw it onto another graphics object
                g.CopyFromScreen(PointToScreen(draggingControl.Location), new Point(0, 0), draggingControl.Size);

                // Draw the Cursor onto this image
                var cursorSize = Cursors.Arrow.Size;
                // Centres the arrow. Example: for a 120 x 25 button and a 32 x 32 cursor, (120 -
                // 32) / 2 = 44 and (25 - 32) / 2 = -3 with truncation, so the arrow is drawn at
                // (44, -3).
                Cursors.Arrow.Draw(g, new Rectangle((draggingControl.ClientRectangle.Width - cursorSize.Width)/2,
                                                    (draggingControl.ClientRectangle.Height - cursorSize.Height)/2,
                                                    cursorSize.Width,
                                                    cursorSize.Height));


                // GetHicon creates a new icon handle that must be freed with DestroyIcon once the
                // cursor built on it is gone.
                var bmpHandle = bmp.GetHicon();
                // A cursor left over from an earlier drag is disposed before it is replaced.
                if (dragCursor != null)
                    dragCursor.Dispose();
                dragCursor = new Cursor(bmpHandle);

                try
                {
                    // The Wrapper type marks the data, so OnDragEnter accepts only drags of tray
                    // buttons.
                    draggingControl.DoDragDrop(new Wrapper(draggingControl), DragDropEffects.Move);
                }
                finally
                {
                    if (dragCursor != null)
                    {
                        dragCursor.Dispose();
                        dragCursor = null;
                    }
                    DestroyIcon(bmpHandle);
                }
            }
        }

        /// <summary>
        /// Replaces the system drag cursors with the snapshot cursor for the whole drag.
        /// </summary>
        private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            e.UseDefaultCursors = false;
            Cursor.Current = dragCursor;
        }

        /// <summary>
        /// Only data carrying a Wrapper gets the Move effect; any other drag is refused with the
        /// normal cursor.
        /// </summary>
        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(typeof(Wrapper)))
            {
                e.Effect = DragDropEffects.Move;
                Cursor.Current = dragCursor;
            }
            else
            {
                e.Effect = DragDropEffects.None;
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Moves the dropped button to sit just before the button under the drop point, then
        /// rewrites all ordinals from the new child order and reports them.
        /// </summary>
        private void OnDragDrop(object sender, DragEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                var wrapper = e.Data.GetData(typeof(Wrapper)) as Wrapper;
                var droppedControl = (WorklistTrayItem)wrapper.Control;

                // What Control is the dragged hovering over
                Point local = PointToClient(new Point(e.X, e.Y));
                // GetChildAtPoint returns null when the drop lands on empty tray space.
                var destinationControl = (WorklistTrayItem)GetChildAtPoint(local);

                // Do not allow the cycle list to be moved
                if (Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData != null)
                {
                    // When a personal cycle list exists, the drop is ignored if it would move the
                    // cycle list, if it lands on the cycle list, or if it lands on empty space
                    // while the cycle list is in the tray.
                    long cycleListRef = Pacs.Framework.ApplicationConfiguration.Current.PersonalCycleListMetaData.ListRef;
                    if (droppedControl.ListRef == cycleListRef)
                        return;
                
                    if (destinationControl == null)
                    {
                        // On empty space the destination index is -1, and SetChildIndex with -1
                        // moves the control to the end; that move is refused while the cycle list
                        // is in the tray.
                        if (Controls.Cast<WorklistTrayItem>().FirstOrDefault(item => item.ListRef == cycleListRef) != null)
                            return;
                    }
                    else 
                    {
                        if (destinationControl.ListRef == cycleListRef)
                            return;
                    }
                }

                // See if the control that was being hovered was higher in the list
                int intDestinationChildIndex = Controls.IndexOf(destinationControl);
                // Example: with children A, B, C and D, dragging B (index 1) onto D (index 3)
                // gives index 2, and SetChildIndex yields A, C, B, D. Dragging D onto B keeps
                // index 1 and yields A, D, B, C. Either way the dropped button ends up just before
                // the target.
                if (Controls.IndexOf(droppedControl) < intDestinationChildIndex)
                {
                    // Since we all ready remove the dragged item we need to 
                    // decrement the destination index by 1
                    intDestinationChildIndex--;
                }

                Controls.SetChildIndex(droppedControl, intDestinationChildIndex);

                // GetChildIndex with false returns -1 instead of throwing for a control that is
                // not a child.
                foreach (var item in worklists)
                    item.Ordinal = Controls.GetChildIndex(item, false);

                // The drag is over, so the pressed control and the cursor are released here as
                // well as in OnTimerTick's finally block.
                draggingControl = null;
                if (dragCursor != null)
                {
                    dragCursor.Dispose();
                    dragCursor = null;
                }
                 
                // Notify that some other tray's ordinals may changed. (because of overlapping)
                if (OnWorklistTrayOrdinalUpdate != null)
                {
                    // Add ignores a repeated ListRef and keeps its first ordinal.
                    var ord = new WorklistTrayOrdinalUpdateEventArgs();
                    foreach (var item in worklists)
                        ord.Add(item.ListRef, item.Ordinal);
                        
                     OnWorklistTrayOrdinalUpdate(this, ord);
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region Painters

        /// <summary>
        /// Fills the whole client area with a vertical gradient, from the light worklist colour at
        /// the top to the form background colour at the bottom.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            using (var brush = new System.Drawing.Drawing2D.LinearGradientBrush(ClientRectangle, Framework.GuiColors.WorklistLightBackground,
                                                                      Framework.GuiColors.FormBackColor, System.Drawing.Drawing2D.LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries the dragged control as drag data; its type is what OnDragEnter and OnDragDrop look
    /// for.
    /// </summary>
    class Wrapper
    {
        private readonly Control control;

        public Control Control
        {
            get { return control; }
        }

        public Wrapper(Control control)
        {
            this.control = control;
        }
    }
}
