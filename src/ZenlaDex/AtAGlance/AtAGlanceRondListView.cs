/*
 * Shows a scrolling panel of rond items grouped under headings for the next two days. Callers add
 * items through AddRondItem and then call UpdateView, which triggers the Layout handler. That
 * handler places a date label and, below it, the items whose InstanceDate falls on that day,
 * stacking everything downward through one shared anchor point. The rondItems list owns the items:
 * they are disposed in Dispose or ClearRondItems. Caption clicks are republished on the Controller
 * as RondItemChangedEvent, and a WorkListClosedEvent switches matching items to the Hide state.
 */
using System;
using System.Collections.Generic;
using System.Linq; 
using System.Windows.Forms;

using ZenlaDex.Framework;
using System.Drawing;

namespace ZenlaDex.AtAGlance
{
    public sealed class AtAGlanceRondListView : Panel, IAtAGlanceRondListView, IHandle<WorkListClosedEvent>
    {
        #region Private fields

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.AtAGlance.AtAGlanceRondListView");

        /// <summary>
        /// Holds the items created by AddRondItem, and their order here is the order in which they
        /// are stacked within each day.
        /// </summary>
        private readonly List<RondListItem> rondItems;
        /// <summary>
        /// Both heading labels stay null until InitializeUpcomingRondListView runs; while both are
        /// null, layout shows only the items dated today.
        /// </summary>
        private Label tomorrowLabel;
        private Label theDayAfterTomorrowLabel;

        #endregion

        #region Constructors
               
        public AtAGlanceRondListView()
        {             
            // Background
            BackColor = GuiColors.FormBackColor;

            rondItems = new List<RondListItem>();

            Name = "RondList View";
            HScroll = false;
            // The vertical scroll bar is left to AutoScroll: under Mono a forced one over an empty list throws on layout.
            AutoScroll = true;

            // All positioning happens in this handler, so PerformLayout from UpdateView rebuilds
            // the list; the handler is detached again in Dispose.
            Layout += AtAGlanceRondListView_Layout;
        }

        #endregion

        #region Appearance related code (Initialize)

        /// <summary>
        /// The headings appear only if this is called before layout, because the labels are created
        /// only here; the Layout handler adds them to Controls lazily. Their text starts empty
        /// because each layout pass writes the dates.
        /// </summary>
        public void InitializeUpcomingRondListView()
        {
            tomorrowLabel = new Label
            {
                Text = string.Empty,
                BackColor = Color.Transparent,
                ForeColor = GuiColors.LabelForeColor,
                Font = GuiFonts.NormalBold(this),
                TextAlign = ContentAlignment.MiddleLeft,
                AutoSize = false
            };

            theDayAfterTomorrowLabel = new Label
            {
                Text = string.Empty,
                AutoSize = false,
                BackColor = Color.Transparent,
                ForeColor = GuiColors.LabelForeColor,
                Font = GuiFonts.NormalBold(this)
            };
            tomorrowLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }

        #endregion

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaches from the event controller so that WorkListClosedEvent is no longer
                // delivered to a disposed panel; this call needs Controller to have been set.
                Controller.Unsubscribe(this);

                Layout -= AtAGlanceRondListView_Layout;

                if (rondItems != null)
                {
                    // Items are disposed here rather than left to Controls, since an item that was
                    // never laid out is held only by rondItems.
                    foreach (RondListItem item in rondItems)
                    {
                        item.Dispose();
                    }
                }
            }

            base.Dispose(disposing);
        }

        #endregion

        #region IZenlaDexBase Event Handlers

        /// <summary>
        /// Passes the clicked item itself, so handlers can read its ListRef and state.
        /// </summary>
        private void RondListItem_OnItemCaptionClick(RondListItem sender)
        {
            Controller.Publish(new RondItemChangedEvent { Item = sender });
        }

        #endregion

        #region IRondListView Members

        /// <summary>
        /// Only records the item; it is neither added to Controls nor positioned until the next
        /// layout, so a batch of adds is followed by UpdateView.
        /// </summary>
        public void AddRondItem(string rondName, string tooltip, long listRef, RondListItem.RondState state, DateTime instanceDate)
        {
            if (rondItems != null)
            {
                var item = new RondListItem
                {
                    Caption = "    " + rondName,
                    ToolTipText = tooltip,
                    ListRef = listRef,
                    CurrentRondState = state,
                    InstanceDate = instanceDate
                };
                // This subscription is removed again in ClearRondItems before the item is
                // disposed.
                item.itemCaptionClick += RondListItem_OnItemCaptionClick;
                rondItems.Add(item);
            }
        }

        /// <summary>
        /// Takes the item out of both the list and the panel but neither disposes it nor detaches
        /// its click handler. An item not in the list is ignored.
        /// </summary>
        public void RemoveRondItem(RondListItem item)
        {
            if (rondItems != null && rondItems.Contains(item))
            {
                rondItems.Remove(item);

                if (Controls.Contains(item))
                {
                    Controls.Remove(item);
                }
            }
        }
        
        public void ClearRondItems()
        {
            // Suspending layout keeps the control removals and disposals from triggering layout
            // passes part way through.
            SuspendLayout();

            // Clearing Controls also removes both day labels; the next layout adds them back
            // because it checks Controls.Contains first.
            Controls.Clear();
            if (rondItems != null)
            {
                foreach (var item in rondItems)
                {
                    item.itemCaptionClick -= RondListItem_OnItemCaptionClick;
                    item.Dispose();
                }
                rondItems.Clear();
            }

            ResumeLayout();
        }

        public void UpdateView()
        {
            PerformLayout();
        }

        // ReSharper disable InconsistentNaming
        public void AtAGlanceRondListView_Layout(object sender, LayoutEventArgs e)
        // ReSharper restore InconsistentNaming
        {
            // Sizes depend on the host, so layout waits until the panel has a parent.
            if (Parent == null)
            {
                return;
            }

            if (rondItems == null)
            {
                return;
            }

            SuspendLayout();

            try
            {
                // The scroll position is reset to the top before placement, so that the Location
                // values assigned below are measured from the top of the content.
                bool isScrollable = false;

                // Reset scroll
                AutoScrollPosition = new Point(AutoScrollPosition.X, 0);

                // Need to scroll?
                if (RondListItem.ITEM_HEIGHT * rondItems.Count > ClientSize.Height)
                {
                    // A scroll bar that is already shown makes Width exceed ClientSize.Width, and
                    // ClientSize then already excludes it, so room for the bar is reserved only
                    // when none is shown yet. For example, items totalling 400 pixels in a
                    // 300-pixel-high client area with no bar yet get the client width minus the
                    // scroll bar width.
                    if (Width - ClientSize.Width < SystemInformation.VerticalScrollBarWidth)
                    {
                        isScrollable = true;
                    }
                }

                var size = GetControlSize(isScrollable);
                var anchor = new Point(0, 0);

                // The clock is read once, so both headings and both day filters agree even if the
                // pass crosses midnight.
                DateTime now = DateTime.Now;

                if (tomorrowLabel != null)
                {
                    tomorrowLabel.Size = size;
                    tomorrowLabel.Location = anchor;
                    tomorrowLabel.Text = now.AddDays(1).ToString("dddd, MMMM dd");
                    // anchor is passed by ref and shared by both headings, so each day's items and
                    // the next heading continue below whatever was placed before.
                    anchor.Y += tomorrowLabel.Height;

                    if (!Controls.Contains(tomorrowLabel))
                    {
                        Controls.Add(tomorrowLabel);
                    }
                    LayoutRondItems(ref anchor, size, now.AddDays(1));
                }

                if (theDayAfterTomorrowLabel != null)
                {
                    theDayAfterTomorrowLabel.Size = size;
                    theDayAfterTomorrowLabel.Location = anchor;
                    theDayAfterTomorrowLabel.Text = now.AddDays(2).ToString("dddd, MMMM dd");
                    anchor.Y += theDayAfterTomorrowLabel.Height;

                    if (!Controls.Contains(theDayAfterTomorrowLabel))
                    {
                        Controls.Add(theDayAfterTomorrowLabel);
                    }
                    LayoutRondItems(ref anchor, size, now.AddDays(2));
                }

                // Without headings, only items dated today are placed; items for any other day
                // stay out of Controls.
                if (tomorrowLabel == null && theDayAfterTomorrowLabel == null)
                {
                    LayoutRondItems(ref anchor, size, now);
                }
            }
            catch (Exception ex)
            {
                // A failed pass is logged at debug level and swallowed, which leaves whatever
                // positions were already set; ResumeLayout still runs in finally.
                log.Debug("AtAGlanceRondListView_Layout(): could not perform layout", ex);
            }
            finally
            {
                ResumeLayout();
            }            
        }

        /// <summary>
        /// Going trough all registered RONDs and add each one as a properly hosted, and visible control.
        /// </summary>
        /// <param name="anchor">anchor sets the position for the first control</param>
        /// <param name="itemSize">size to be used for displaying a control</param>
        /// <param name="day">Limit the controls to be added by specifying a day.</param>
        private void LayoutRondItems(ref Point anchor, Size itemSize, DateTime day)
        {
            // Dates are compared without the time of day, so an item stamped 14:30 on the day
            // after tomorrow falls under the second heading.
            foreach (RondListItem item in rondItems)
            {
                // Skip items that should not be displayed on this day
                if (item.InstanceDate.Date != day.Date)
                {
                    continue;
                }

                item.Visible = true;
                item.Size = itemSize;
                item.Parent = this;
                item.SetupPosition();

                // Location is assigned after SetupPosition, so the stacked position is the one
                // that stays.
                item.Location = anchor;
                anchor.Y += item.Height;

                if (!Controls.Contains(item))
                {
                    Controls.Add(item);
                }
            }
        }

        /// <summary>
        /// Every row gets the same size: the full client width, narrowed by the scroll bar width
        /// when room must be reserved for a bar not yet shown, and a height of ITEM_HEIGHT.
        /// </summary>
        private Size GetControlSize(bool scrollable)
        {
            if (!scrollable)
            {
                Size size = ClientSize;
                return new Size(size.Width, RondListItem.ITEM_HEIGHT);
            }
            else
            {
                return new Size(ClientSize.Width - SystemInformation.VerticalScrollBarWidth, RondListItem.ITEM_HEIGHT);
            }            
        }

        #endregion

        #region IHandle<WorkListClosedEvent> Members

        /// <summary>
        /// Every item whose ListRef matches the closed list is switched to the Hide state and has
        /// its caption colour refreshed. No layout is requested, so items keep their places.
        /// </summary>
        public void HandleEvent(WorkListClosedEvent e)
        {
            if (rondItems != null)
            {
                foreach (RondListItem item in rondItems)
                {
                    if (item.ListRef == e.ListRef)
                    {
                        item.CurrentRondState = RondListItem.RondState.Hide;
                        item.UpdateItemCaptionBackColor();
                    }
                }
            }
        }
        #endregion

        #region IControllerUser Members

        /// <summary>
        /// Set from outside; used to publish caption clicks and to unsubscribe on disposal.
        /// </summary>
        public IController Controller { get; set; }

        #endregion

        #region IAtAGlanceRondListView Members

        /// <summary>
        /// Explicit implementation that passes the interface's Name through to the control's own
        /// Name.
        /// </summary>
        string IAtAGlanceRondListView.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        #endregion

        
    }
}
