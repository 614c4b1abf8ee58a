/*
 * A WinForms panel shows a row of MultiLabel worklist captions after a drawer icon, followed by an
 * info panel, and paints its own borders, the icon and separator pipes. Initialize must run first:
 * it loads the drawer bitmaps and creates infoPanel, which painting, layout and the ActiveWorkList
 * setter use without null checks. Clicking a caption goes through multi_CaptionSelectedEvent,
 * where a link click makes that label's worklist active and shows its state in the info panel,
 * while other clicks just raise panelClicked. XPanderExpanded and XPanderCollapsed swap the drawer
 * icon, and the update methods write counts and flags into the matching label's state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;

namespace ZenlaDex.Expander {
    public class CaptionPanel : Panel {
        #region Instance Variables
		private Bitmap drawerOpen;
		private Bitmap drawerClosed;
		private Bitmap drawer;
                private InfoPanel infoPanel;
        public event PanelClickedDelegate panelClicked;
        public delegate void PanelClickedDelegate();

        public event CaptionSelectedDelegate CaptionSelectedEvent;
        public delegate void CaptionSelectedDelegate(WorklistState state);

		#endregion

		
		#region Public Properties

		/// <summary>
		/// Returns the ListRef of the first active MultiLabel in Controls order, or -1 when no
		/// label is active or there are no labels.
		/// </summary>
		public long ActiveWorkList {
                       get {
                            foreach (Control c in this.Controls) {
                                MultiLabel multi = c as MultiLabel;
                                if (multi != null && multi.Active) {
                                     return multi.State.ListRef;
                                }
                            }
                            return -1;
                        }
                        // Every label whose ListRef matches is activated, raises
                        // CaptionSelectedEvent with its state, and becomes the info panel's state;
                        // every other label is deactivated. With no match all labels end up
                        // inactive and the info panel keeps its previous state.
                        set {
                            foreach (Control c in this.Controls) {
                                MultiLabel multi = c as MultiLabel;
                                if (multi != null) {
                                    if (multi.State.ListRef == value) {
                                        if (CaptionSelectedEvent != null) {
                                            CaptionSelectedEvent(multi.State);
                                        }
                                        multi.Active = true;
                                        infoPanel.CurrentState = multi.State;
                                    } else {
                                        multi.Active = false;
                                    }
                                }
                            }
                } 
            }

        /// <summary>
        /// Write-only and silently dropped unless the info panel exists and IncludeDateInCaption is
        /// already true, so IncludeDateInCaption has to be set first.
        /// </summary>
        public string CaptionDate {
            set {
                if (infoPanel != null && infoPanel.IncludeDateInCaption) {
                    infoPanel.CaptionDate = value;
                    infoPanel.Invalidate();
                }
            }
        }
        public bool IncludeDateInCaption {
            set {
                if (infoPanel != null) {
                    infoPanel.IncludeDateInCaption = value;
                }
            }
        }

        /// <summary>
        /// Falls back to a new, empty PriorityGroupingCountStates when there is no info panel or it
        /// has no current state, so callers get an object in either case.
        /// </summary>
        public PriorityGroupingCountStates PriorityStudies {
            get {
                PriorityGroupingCountStates pgcs = new PriorityGroupingCountStates();
                if (infoPanel != null && infoPanel.CurrentState != null) {
                    pgcs = infoPanel.CurrentState.PriorityGroupingCountStates;
                }
                return pgcs;
            }
        }

		#endregion


        #region Public Methods
        public void Initialize() {
            this.BackColor = Color.FromArgb(82, 82, 82);
            this.BorderStyle = BorderStyle.None;
            this.Cursor = Cursors.Hand;
            // The panel and the info panel both route clicks to CaptionPanel_Click, so a click
            // anywhere outside the captions raises panelClicked.
            this.Click += new EventHandler(CaptionPanel_Click);

            drawerOpen = ImpaxGraphics.GetBitmap("BMP_drawer-open.bmp", Color.Cyan);
            drawerClosed = ImpaxGraphics.GetBitmap("BMP_drawer-closed.bmp", Color.Cyan);
            // The drawer starts closed; only XPanderExpanded and XPanderCollapsed change it
            // afterwards.
            drawer = drawerClosed;

            infoPanel = new InfoPanel();
            infoPanel.Name = "infoPanel";
            infoPanel.Font = this.Font;
            infoPanel.Height = this.Height;
            infoPanel.BackColor = Color.FromArgb(82, 82, 82);
            infoPanel.BorderStyle = BorderStyle.None;
            infoPanel.Visible = true;
            infoPanel.Click += new EventHandler(CaptionPanel_Click);
            this.Controls.Add(infoPanel);

            // The layout handler is attached only after infoPanel exists, because the handler
            // positions infoPanel unconditionally.
            this.Layout += new LayoutEventHandler(CaptionPanel_Layout);
		}

		protected override void OnPaint(PaintEventArgs e) {
            Rectangle r = this.ClientRectangle;
			// upper and left border
            using (Pen blackPen = new Pen(Color.FromArgb(33, 33, 33), 1)) {
                e.Graphics.DrawLine(blackPen, 
                    new Point(r.X, r.Y), 
                    new Point(r.Width - 1, r.Y));
                e.Graphics.DrawLine(blackPen, new Point(r.X, r.Y + 1), new Point(r.X, r.Height - 1));
            }
			// lower and right border
            using (Pen lightgrayPen = new Pen(Color.FromArgb(138, 138, 138), 1)) {
                e.Graphics.DrawLine(lightgrayPen, new Point(r.X + 1, r.Height - 1), new Point(r.Width - 1, r.Height - 1));
                e.Graphics.DrawLine(lightgrayPen, new Point(r.Width - 1, r.Y + 1), new Point(r.Width - 1, r.Height - 1));
            }
			// paint the correct drawer icon
			e.Graphics.DrawImage(drawer, 0, (Height - drawer.Height) / 2, drawer.Width, drawer.Height);

            // draw the vertical pipes between workflows
            using (System.Drawing.Pen pipePen = new System.Drawing.Pen(GuiColors.CaptionTextColor, 2)) {
                // A pipe goes 2 px left of every label except the first, which lands inside the 5
                // px gap that layout leaves between labels.
                int labels = 0;
                foreach (Control c in this.Controls) {
                    if (c as MultiLabel != null) {
                        if (labels > 0) {
                            int x = c.Location.X - 2;
                            e.Graphics.DrawLine(pipePen, x, r.Y + 3, x, r.Height - 4);
                        }
                        labels++;
                    }
                }
            }
			
            base.OnPaint(e);
		}

		/// <summary>
		/// Handlers are removed from each label before base disposal so the labels no longer call
		/// back into this panel.
		/// </summary>
		protected override void Dispose(bool disposing) {
            foreach (Control c in this.Controls) {
                MultiLabel label = c as MultiLabel;
                if (label != null) {
                    label.CaptionSelectedEvent -= new MultiLabel.CaptionSelectedDelegate(multi_CaptionSelectedEvent);
                }
            }
            base.Dispose(disposing);
		}

        public void AddCaption(string caption, long listRef) {
            MultiLabel label = new MultiLabel();
            label.Font = this.Font;
            label.Initialize(caption, listRef);
            label.CaptionSelectedEvent += new MultiLabel.CaptionSelectedDelegate(multi_CaptionSelectedEvent);
            this.Controls.Add(label);
        }
        /// <summary>
        /// Only the first MultiLabel in Controls gets the new caption; any further labels keep
        /// theirs.
        /// </summary>
        public void UpdateCaption(string caption) {
            foreach (Control c in this.Controls) {
                MultiLabel ml = c as MultiLabel;
                if (ml != null) {
                    ml.UpdateCaption(caption);
                    break;
                }
            }
        }
        public bool ContainsWorklist(long listref) {
            bool containsWorklist = false;
            foreach (Control c in this.Controls) {
                MultiLabel ml = c as MultiLabel;
                if (ml != null && ml.State.ListRef == listref) {
                    containsWorklist = true;
                    break;
                }
            }
            return containsWorklist;
        }
        #endregion Public Methods


        #region Private Methods

        private void CaptionPanel_Layout(object sender, LayoutEventArgs e) {
            this.SuspendLayout();
            // Labels start 4 px before the drawer icon's right edge and are spaced 5 px apart. For
            // example, with a 20 px icon and labels 50 and 40 px wide, they land at x = 16 and x =
            // 71 and xStart reaches 116.
            int xStart = drawer.Width - 4; // leave room for the worklist drawer icon
            foreach (Control c in this.Controls) {
                MultiLabel label = c as MultiLabel;
                if (label != null) {
                    c.Location = new System.Drawing.Point(xStart, 1);
                    c.Height = this.Height - 2;
                    xStart = xStart + c.Width + 5;
                }
            }

            // Removing the last gap places the info panel flush against the last label: 116 - 5 =
            // 111, the right edge of the 40 px label at 71. With no labels it lands at 11.
            xStart = xStart - 5;// remove last padding
            infoPanel.Location = new Point(xStart, 1);
            infoPanel.Height = this.Height - 2;
            xStart = xStart + infoPanel.Width + 5;

            // The panel width follows its content: in the example a 100 px info panel gives a
            // width of 216, including a 5 px trailing margin.
            this.Width = xStart;
            this.ResumeLayout();
        }

        private MultiLabel GetLabel(long listref) {
            foreach (Control c in this.Controls) {
                MultiLabel ml = c as MultiLabel;
                if (ml != null && ml.State.ListRef == listref) {
                    return ml;
                }
            }
            return null;
        }

        /// <summary>
        /// A non-link click only raises panelClicked. A link click selects that label's worklist
        /// through the ActiveWorkList setter and raises panelClicked only while the drawer is
        /// closed, so selecting a caption never asks an open drawer to toggle.
        /// </summary>
        private void multi_CaptionSelectedEvent(object sender, bool isLinkLabel) {
            MultiLabel label = sender as MultiLabel;
            if (label == null) return;

            if (!isLinkLabel) {
                if (this.panelClicked != null) {
                    this.panelClicked();
                }
            } else {
                infoPanel.CurrentState = label.State;
                this.ActiveWorkList = label.State.ListRef;
                if (this.drawer == this.drawerClosed && this.panelClicked != null) {
                    this.panelClicked();
                }
                infoPanel.Invalidate();
            }
        }

        public void XPanderCollapsed() {
            this.drawer = this.drawerClosed;
            this.Invalidate();
        }

        public void XPanderExpanded() {
            this.drawer = this.drawerOpen;
            this.Invalidate();
        }

        /// <summary>
        /// An unknown listRef is ignored. The label's state is always updated, but the info panel
        /// is refreshed only when that label is the active one.
        /// </summary>
        public void UpdateCounts(long listRef, int studies, PriorityGroupingCountStates priorityGroupingCountStates, bool maxResults) {
            MultiLabel label = GetLabel(listRef);
            if (label != null && label.State.ListRef == listRef) {
                label.State.StudyCount = studies;
                label.State.PriorityGroupingCountStates = priorityGroupingCountStates;
                label.State.MaxResults = maxResults;
                if (label.Active) {
                    this.infoPanel.CurrentState = label.State;
                    this.infoPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Only the flag on the label's state changes; nothing is invalidated here, so the change
        /// is not repainted until something else redraws the panel.
        /// </summary>
        public void EmergencyStudiesExists(long listref, bool exists) {
            MultiLabel label = GetLabel(listref);
            if (label != null && label.State.ListRef == listref) {
                label.State.ShowEmergencyButton = exists;
            }
        }

        public void ErrorExists(long listref, bool exists) {
            MultiLabel label = GetLabel(listref);
            if (label != null && label.State.ListRef == listref) {
                label.State.ShowErrorIcon = exists;
            }
        }

        /// <summary>
        /// Raised only when something subscribes, so with no subscriber a click does nothing.
        /// </summary>
        private void CaptionPanel_Click(object sender, EventArgs e) {
            if (this.panelClicked != null) {
                this.panelClicked();
            }
        }
		#endregion
	}
}
