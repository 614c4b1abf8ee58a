using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// DisplayToolPalette is a sort of marking menu that contains a set existing of
    /// postprocessing- and annotation features that can be applied to the viewer
    /// instance provided in the constructor.
    /// </summary>
    public sealed class DisplayToolPalette : Form
    {
        /// <summary>
        /// The palette hides when the mouse is found outside its bounds; this is polled every 100
        /// ms rather than driven by mouse-leave events.
        /// </summary>
        private static readonly TimeSpan autoHideCheckInterval = TimeSpan.FromMilliseconds(100);
        private static readonly string className = typeof(DisplayToolPalette ).ToString();
        private readonly Container components;
        private readonly Timer autoHideTimer;

        /// <summary>
        /// Gets or Sets the number of the screen on which this palette currently
        /// resides. 
        /// </summary>
        public int ScreenNumber { private get; set; }

        /// <summary>
        /// Event fired when one of the toolbar features is clicked
        /// </summary>
        public event FeatureClickEventHandler FeatureClick;


        /// <summary>
        /// Event that indicates that we must change our compare studies renderer.
        /// </summary>
        private event DisplayBaseToolbar.ExpandOverStudyViewerHandler ExpandOverStudyViewer;


        /// <summary>
        /// Creates a new instance of the palette.
        /// </summary>
        public DisplayToolPalette()
        {
            //
            // Required for Windows Form Designer support.
            //
            this.InitializeComponent();
            BackColor = GuiColors.ButtonBackColor;
            //
            // Initialize the members that form a key for storing the palette
            //
            this.DesktopLocation = new Point(0, 0);
            // Creating the handle here lets Visible and Size below act on a real window before the
            // first ShowPalette.
            IntPtr ptr = Handle;  // Forces the creation of a Window handle

            // We must be disabled initially to avoid Form.Close crash
            this.Visible = false;
            this.Size = new Size(0, 0);

            // The handler is static on DisplayController, so Dispose must remove it to avoid
            // keeping this form alive.
            this.ExpandOverStudyViewer += DisplayController.OnToolbarExpandOverStudyViewer;

            // IMPAX-2713: Set a timer that hides the palette
            // as soon as the mouse leaves it
            this.autoHideTimer = new Timer();
            this.autoHideTimer.Tick += this.OnAutoHideTimerTick;
            this.autoHideTimer.Interval = (int)DisplayToolPalette.autoHideCheckInterval.TotalMilliseconds;
        }

        /// <summary>
        /// Shows the palette at the current mouse position.
        /// </summary>
        public void ShowPalette()
        {
            // Centres the palette horizontally on the cursor and places the cursor a tenth of the
            // way down, so the mouse starts inside and the auto-hide check does not fire at once.
            DesktopLocation = new Point(MousePosition.X - Width / 2, MousePosition.Y - (Height / 10));
            BringToFront();
            Visible = true;

            // start timer - IMPAX-2713
            this.autoHideTimer.Enabled = true;
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DisplayToolPalette
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(136, 278);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(1, 1);
            this.Name = "DisplayToolPalette";
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);

        }
        #endregion

        #region PostprocessingRecipe...

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Cleanup our subscribed events
                FeatureClick = null;

                // Unsubscribes the static handler added in the constructor.
                this.ExpandOverStudyViewer -= DisplayController.OnToolbarExpandOverStudyViewer;

                // IMPAX-2713: disable timer - just to make sure.
                this.autoHideTimer.Enabled = false;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Gets fired when user clicks on of the buttons, which forces the pallet to disappear.
        /// </summary>
        internal void button_FeatureClick(object sender, FeatureClickEventArgs e)
        {
            if (FeatureClick != null)
            {
                FeatureClick(this, e);
            }

            // The lifetime of this pallet should be short.
            this.Disappear();
        }

        #endregion

        /// <summary>
        /// We want to disappear.
        /// </summary>
        private void Disappear()
        {
            this.Hide();

            // IMPAX-2713: disable timer - just to make sure.
            this.autoHideTimer.Enabled = false;
        }

        /// <summary>
        /// Callback for the VisibleChanged event
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnVisibleChanged(EventArgs eventArgs)
        {
            // Needs to be called before invoking the event handler
            // because we have to know which control has "over" before
            // handling the event.
            if (ExpandOverStudyViewer != null)
            {
                // Reports the covered screen area when shown and an empty rectangle when hidden,
                // so listeners can clear the area. This happens before base.OnVisibleChanged, so
                // that is notified afterwards.
                Rectangle coveredScreenRectangle = this.Visible ? new Rectangle(this.Location, this.Size) : Rectangle.Empty;
                ExpandOverStudyViewer(this.ScreenNumber, className, coveredScreenRectangle);
            }

            base.OnVisibleChanged(eventArgs);
        }

        /// <summary>
        /// Called to periodically check if mouse hovers outside the Display Palette - see IMPAX-2713 for details
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "man:suppressReason")]
        private void OnAutoHideTimerTick(object source, EventArgs eventArgs)
        {
            // Location and Size are screen coordinates for a top-level form, which is what
            // MousePosition uses.
            Rectangle bounds = new Rectangle(this.Location, this.Size);
            if (!bounds.Contains(Control.MousePosition))
            {
                this.Disappear();
            }
        }
    }
}
