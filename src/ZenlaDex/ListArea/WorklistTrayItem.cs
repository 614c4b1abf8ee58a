/*
 * Provides the toggle button for one worklist in the tray, carrying the list reference and display
 * ordinal the tray sorts and reports by, and painting a close glyph at its right edge. A click
 * inside the glyph raises an internal closed event and skips the normal toggle, while other clicks
 * toggle as usual. Also defines the event argument types the tray raises for toggles and reorders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.ListArea
{
    //This Class is derived from CheckBox which represent the worklists in the worklist Tray
    public class WorklistTrayItem : CheckBox
    {
        internal delegate void OnWorklistTrayItemClosedHandler(object sender);
        /// <summary>
        /// Raised instead of Click when the close glyph is hit; the tray forwards it.
        /// </summary>
        internal event OnWorklistTrayItemClosedHandler OnWorklistTrayItemClosed;
        
        /// <summary>
        /// Glyph drawn while the button is checked; the other bitmap is drawn while it is
        /// unchecked.
        /// </summary>
        private readonly Bitmap activeCloseButton;
        private readonly Bitmap inactiveCloseButton;
        /// <summary>
        /// Set on each paint and read by OnClick, so hit-testing uses the spot where the glyph was
        /// last drawn.
        /// </summary>
        private Point closeButtonLocation;

        public long ListRef { get; set; }
        /// <summary>
        /// Position among the tray's children; the tray sorts by it and rewrites it after a drop.
        /// </summary>
        public int Ordinal { get; set; }

        private static readonly ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

        public WorklistTrayItem()
            : base()
        {
            activeCloseButton = GraphicsResources.ImpaxGraphics.GetBitmap("bmp_tray_close_dark.bmp",Color.Cyan);
            inactiveCloseButton = GraphicsResources.ImpaxGraphics.GetBitmap("bmp_tray_close_light.bmp",Color.Cyan);
        }

        protected override void Dispose(bool disposing)
        {
            // Clean up any resources being used.
            if (disposing)
            {
                if (activeCloseButton != null)
                    activeCloseButton.Dispose();

                if (inactiveCloseButton != null)
                    inactiveCloseButton.Dispose();

                OnWorklistTrayItemClosed = null;
            }
            
            base.Dispose(disposing);
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);

            Bitmap img = (Checked) ? activeCloseButton : inactiveCloseButton;
            if (img != null)
            {
                // Places the glyph 18 px from the right edge and centres it for a 14 px tall
                // image. Example: a 120 x 25 button puts it at (102, 5), since (25 - 14) / 2 = 5.
                closeButtonLocation = new Point(this.ClientSize.Width - 18, (ClientSize.Height - 14)/2);
                pevent.Graphics.DrawImage(img, closeButtonLocation);
            }
        }

        protected override void OnClick(System.EventArgs e)
        {
            // Check to see if the cursor was located on the close button when clicked
            // Gather information about the image to see if the cursor was positioned within
            // the location of the close button
            Bitmap img = (Checked) ? activeCloseButton : inactiveCloseButton;
            if (img != null)
            {
                var mousePoint = this.PointToClient(System.Windows.Forms.Cursor.Position);
                // The hit test is inclusive on every edge and uses the size of the glyph currently
                // shown.
                if (mousePoint.X >= closeButtonLocation.X && mousePoint.X <= (closeButtonLocation.X + img.Width) &&
                    mousePoint.Y >= closeButtonLocation.Y && mousePoint.Y <= (closeButtonLocation.Y + img.Height))
                {
                    wlog.Info(string.Format("Close {0} worklist tray item", this.Text));

                    if (OnWorklistTrayItemClosed != null)
                        OnWorklistTrayItemClosed(this);

                    // Returning before base.OnClick means the CheckBox neither toggles nor raises
                    // Click, so closing does not also minimize or restore the list.
                    return;
                }
            }
            
            base.OnClick(e);
        }
    }
    #region Worklist Tray Delegate
    public class WorklistTrayItemEventArgs : EventArgs
    {
        public long ListRef { get; set; }
        /// <summary>
        /// True when the button was just unchecked.
        /// </summary>
        public bool Minimized { get; set; }

        public WorklistTrayItemEventArgs(long listRef,bool minimized)
        { 
            ListRef = listRef;
            Minimized = minimized;
        }
    }

    public class WorklistTrayOrdinalUpdateEventArgs : EventArgs
    {
        /// <summary>
        /// Maps each ListRef to its new ordinal.
        /// </summary>
        private System.Collections.Generic.Dictionary<long,int> listOrdinals;
        public System.Collections.Generic.Dictionary<long,int> ListOrdinals { get { return listOrdinals; } }

        public WorklistTrayOrdinalUpdateEventArgs()
        {
            listOrdinals = new System.Collections.Generic.Dictionary<long,int>();
        }

        /// <summary>
        /// Keeps the given dictionary instance itself, so later Add calls change the caller's
        /// dictionary.
        /// </summary>
        public WorklistTrayOrdinalUpdateEventArgs(System.Collections.Generic.Dictionary<long, int> list)
        {
            listOrdinals = list;
        }

        /// <summary>
        /// A repeated listRef is ignored and its first ordinal stays.
        /// </summary>
        public void Add(long listRef,int ordinal)
        {
            if (!listOrdinals.ContainsKey(listRef))
            {
                listOrdinals.Add(listRef,ordinal);
            }
        }
    }

    #endregion
}
