namespace ZenlaDex.Pacs.ImageDisplay.Menu {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;

    /// <summary>
    /// CustomContextMenu - Uses a Form to display the ContextMenu options rather than the
    /// built in ContextMenu control. The reason for this is that I want the menu to be
    /// follow the same font scheme as the rest of the application and I want to add an
    /// automatic time out to the menu that makes it go away if it's not used.
    /// The standard version of the ContextMenu in .NET doesn't support this forcing
    /// the developer to create a custom context menu like this one.
    /// </summary>
    public class CustomContextMenu : Form {
        /// <summary>
        /// Highlight colours are the normal colours swapped, set in the constructor from ForeColor
        /// and BackColor.
        /// </summary>
        private Color highlightedBackColor;
        private Color highlightedForeColor;
        private Timer timer; // the time used to shut the menu down if the user doesn't click on it.
        private int timeout = 2000; // the time before the menu shuts down automatically
        private int height;
        private CustomToolTip toolTip;

        public CustomContextMenu() {
            height = 0;
            toolTip = new CustomToolTip(ToolTipType.Normal);
            this.ShowInTaskbar = false;
            this.ControlBox = false;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(0, 0);
            // The form starts empty and AddMenuItem grows it one label at a time.
            this.Size = new Size(0, 0);
            this.FormBorderStyle = FormBorderStyle.None;
            // Manual start position is needed so SetDesktopLocation in Show places the menu where
            // asked.
            this.StartPosition = FormStartPosition.Manual;
            if (ApplicationConfiguration.Current.UseNormalFonts)
            {
                this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
            }
            else
            {
                this.Font = GuiFonts.SmallRegular(ApplicationConfiguration.Current.GuiSetup.ShowImageDisplayOnWhichScreen);
            }
            this.BackColor = GuiColors.ButtonBackColor;
            this.ForeColor = GuiColors.ButtonForeColor;
            // A hovered item draws in inverted colours: the normal fore colour becomes its back
            // colour.
            highlightedBackColor = this.ForeColor;
            highlightedForeColor = this.BackColor;
        }

        public int Timeout {
            // Read only when Show creates the timer, so set it before calling Show.
            set { timeout = value; }
        }

        public void AddMenuItem(string label, string alternatePatientNames, PatientStudyList studyList) {
            Label item = new Label();
            this.Controls.Add(item);
            item.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            item.AutoSize = true;
            // Each label docks to the bottom, so the first item added ends up lowest in the menu.
            item.Dock = DockStyle.Bottom;
            item.Text = label;
            item.Tag = studyList;
            if (alternatePatientNames != null && alternatePatientNames.Length > 0) {
                toolTip.SetBalloonText(item, alternatePatientNames);
            }
            // Height is the running sum of item heights; width is the widest label so far. Two
            // items 20 and 22 high give a form 42 high.
            height += item.Height;
            this.Size = new Size(Math.Max(this.Width, item.Width), height);
        }
        
        public delegate void ItemSelected(PatientStudyList studyList);
        public event ItemSelected itemSelected;

        public void Show(Point location) {
            // Go through each of the menu items and size them accordingly to the max
            // width of the form.  Then add in the correct mouse event handlers to
            // allow for the looks/feel of the menu to work as expected.
            EventHandler enter = new EventHandler(item_MouseEnter);
            EventHandler leave = new EventHandler(item_MouseLeave);
            EventHandler menuitemClick = new EventHandler(label_Click);
            // Every control on this form is a Label added by AddMenuItem; the foreach cast relies
            // on that.
            foreach (Label l in this.Controls) {
                // AutoSize is turned off so each label can stretch to the full form width and the
                // whole row highlights.
                l.AutoSize = false;
                l.Width = this.Width;
                l.MouseEnter += enter;
                l.MouseLeave += leave;
                l.Click += menuitemClick;
            }

            this.SetDesktopLocation(location.X, location.Y);
            // ShutDown stops this timer, so ShutDown must not run before Show has created it.
            timer = new Timer();
            timer.Interval = timeout;
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Start();
            this.Show();
        }

        private void item_MouseEnter(object sender, EventArgs e) {
            setColors(sender, highlightedForeColor, highlightedBackColor);
        }

        private void item_MouseLeave(object sender, EventArgs e) {
            setColors(sender, this.ForeColor, this.BackColor);
        }

        private static void setColors(object target, Color foreColor, Color backColor) {
            Control c = target as Control;
            if (c != null) {
                c.BackColor = backColor;
                c.ForeColor = foreColor;
            }
        }

        // When a timer event fires, first check whether the mouse is still in the menu.
        // If it is then do nothing. If it is not then close the menu down.
        private void timer_Tick(object sender, EventArgs e) {
            // While the pointer is over the menu it stays open; the check repeats on every tick.
            if (this.Bounds.Contains(Control.MousePosition)) {
                return;
            }
            ShutDown();
        }

        private void label_Click(object sender, EventArgs e) {
            Label l = sender as Label;
            if (l == null) {
                return;
            }
            // Items whose Tag is not a PatientStudyList close the menu without raising
            // itemSelected.
            PatientStudyList studyList = l.Tag as PatientStudyList;
            if (studyList != null && itemSelected != null) {
                // The handler runs before the menu closes.
                itemSelected(studyList);
            }
            ShutDown();
        }

        public void ShutDown() {
            // The timer and tooltip are released here as well as the form being closed.
            timer.Stop();
            timer.Tick -= new System.EventHandler(timer_Tick);
            if (toolTip != null) {
                toolTip.Dispose();
                toolTip = null;
            }
            Close();
        }
    }
}
