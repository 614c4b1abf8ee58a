using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay.Menu
{
    public class DisplayPopupMenu : DisplayMenu
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.Menu.DisplayPopupMenu");

        protected override void SetupMenuItemsContainer()
        {
	    // The popup's items live in a hidden, zero-sized container form that is shown and
	    // positioned on demand.
	    itemsContainer = new DisplayMenuContainer()
                             {
                                 Visible = false,
                                 Size = new Size(0, 0),
                             };
        }

        private void RepositionMenu(ref Point location)
        {
            //get the the closest screen
            Rectangle screen = Screen.FromPoint(location).Bounds;

            //first, we'll check for direct overlap
            if (screen.Right < (location.X + itemsContainer.Width))
            {
                location.X = screen.Right - itemsContainer.Width;

                //prevent left overlap
                if (location.X < screen.Left)
                    location.X = screen.Left;
            }

            if (screen.Bottom < (location.Y + itemsContainer.Height))
            {
                location.Y = screen.Bottom - itemsContainer.Height;

                //prevent top overlap
                if (location.Y < screen.Top)
                    location.Y = screen.Top;
            }
        }

        public void ShowPopup(Point p)
        {
            // The popup item itself stays hidden; only its container is shown.
            Visible = false;
            // Force the creation of the container's Handle to make sure its parent/child
            //   relationship can be set in ShowWithoutActivate, when the MonitorSelector
            // has focus. Accessing the Handle property will construct the control's handle
            IntPtr handle = itemsContainer.Handle;

            RepositionMenu(ref p);
            // The size used for clamping comes from the container before it is shown.
            itemsContainer.Location = p;

            try
            {
                itemsContainer.Enabled = true;
                //NOTE: do not use ShowWithoutActivate
                itemsContainer.Show();
            }
            catch (Exception ex)   // Parent does not have a valid handle (happens occasionally when running tests)
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(ex.Message);
                }
            }

            // The auto-hide timer starts fresh on each show, so the popup hides after 300 ms
            // without focus.
            RestartCollapseTimer();
        }

        private void RestartCollapseTimer()
        {
            if(myTimer != null)
            {
                myTimer.Stop();
                myTimer.Start();
            }
        }

        public void HidePopup()
        {
            if (myTimer != null)
            {
                myTimer.Stop();
            }

            // Only a Form container is hidden; any other container is left as is.
            if (itemsContainer != null && itemsContainer is Form)
            {
                try
                {
                    //NOTE: do not use HideWithoutActivate
                    itemsContainer.Hide();
                    itemsContainer.Enabled = false;
                }
                catch (Exception ex)    // Parent does not have a valid handle (happens occasionally when running tests)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug(ex.Message);
                    }
                }
            }
        }

        public int Height()
        {
            return itemsContainer.Height;
        }

        public int Width()
        {
            return itemsContainer.Width;
        }

        /// <summary>
        /// A Tick handler for a timer. This subclass hides the menu after the specified time.
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">An empty event argument</param>
        protected override void myTimer_Tick(Object sender, EventArgs e)
        {
            try
            {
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
                    // Unlike the base menu, which collapses to its root, the popup hides entirely
                    // once focus is gone. It keeps its timer running until HidePopup stops it.
                    HidePopup();
                }
            }
            catch (ObjectDisposedException ex)  // Target object has been disposed
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug(ex.Message);
                }
            }
        }
    }
}
