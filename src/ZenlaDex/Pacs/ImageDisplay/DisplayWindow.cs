/*
 * A black, borderless tool window with no taskbar entry, stretched across or centred over a run of
 * monitors. Callers give the starting monitor and the monitor count through PositionWindow. It
 * either sizes the window to cover the whole run or keeps its size and centres it. Closing is
 * cancelled until AllowClose is set to true. Once closing is allowed, the handler clears the child
 * controls and unsubscribes from the voice-reporting focus event. While subscribed, each raise of
 * that event brings this window to the foreground.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.CycleControl;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.VoiceReporting.Integration;
using log4net;

#endregion

namespace ZenlaDex.Pacs.ImageDisplay
{
    public class DisplayWindow : BaseFormView
    {
        /// <summary>
        /// Index into SortedScreen.AllScreens of the first monitor covered.
        /// </summary>
        private int startingMonitor = 0;
        /// <summary>
        /// While this is false, the Closing handler cancels every close request.
        /// </summary>
        private bool allowClose = false;

        public bool AllowClose
        {
            get { return allowClose; }
            set { allowClose = value; }
        }

        #region safe to DesignToCode here

        /// <summary>
        /// The constructor sets these properties again after calling this method.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager ImageAreaResources = new System.Resources.ResourceManager(typeof(DisplayWindow));
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(247, 176);
            this.ControlBox = false;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DisplayWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        }
        #endregion	safe to DesignToCode here

        /// <summary>
        /// Number of monitors covered. The last one is at index startingMonitor + numberOfMonitors
        /// - 1.
        /// </summary>
        private int numberOfMonitors = 1;
        public DisplayWindow()
        {
            InitializeComponent();
            //default flickery winows drawing ... 
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, false);
            UpdateStyles();

            this.BackColor = System.Drawing.Color.Black;
            ControlBox = false;
            Dock = DockStyle.Fill;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Location = new Point(0, 0);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "DisplayWindow";
            ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Visible = false;

            // Reading Handle creates the native window here, so the tool-window style can be
            // applied to it straight away.
            Win32Window thisWindowHandler = new Win32Window(this.Handle);
            thisWindowHandler.MakeToolWindow();
            Closing += new CancelEventHandler(DisplayWindow_Closing);
            // Removed only in the Closing handler, once closing is allowed.
            global::ZenlaDex.VoiceReporting.Integration.Controller.ImpaxMaintainsFocus += new global::ZenlaDex.VoiceReporting.Integration.Controller.ImpaxMaintainsFocusDelegate(Controller_ImpaxMaintainsFocus);
        }

        #region Public Methods
        /// <summary>
        /// Stores the range so that later calls to the private overload reuse it. It always returns
        /// true.
        /// </summary>
        public bool PositionWindow(int startingMonitor, int numberOfMonitors, bool resize)
        {
            this.startingMonitor = startingMonitor;
            this.numberOfMonitors = numberOfMonitors;
            PositionWindow(resize);
            return true;
        }
        #endregion Public Methods


        #region private Methods 

        private void PositionWindow(bool resize)
        {
            // The values that I'm going to use to calculate where to place the window
            Rectangle rectStartMonitorSize = new Rectangle(0, 0, 0, 0);
            Rectangle rectEndMonitorSize = new Rectangle(0, 0, 0, 0);
            Rectangle rectPositionedWindowSize = new Rectangle(0, 0, 0, 0);
            try
            {
                // A monitor index outside AllScreens throws here. The error is logged and the
                // rectangles stay empty, so the width and height computed below come out as 0.
                rectStartMonitorSize = SortedScreen.AllScreens[startingMonitor].WorkingArea;
                rectEndMonitorSize = SortedScreen.AllScreens[startingMonitor + numberOfMonitors - 1].WorkingArea;
            }
            catch (System.Exception e)
            {
                ExceptionLogger.LogException(e, "Could not figure out screen area for screen: " + startingMonitor + " and " + (startingMonitor + numberOfMonitors - 1), true, true);
            }
            // calculate the total width - from the left of the monitor that is leftmost to the right of the monitor that is rightmost.
            int windowWidth = System.Math.Max(rectEndMonitorSize.Right, rectStartMonitorSize.Right) - System.Math.Min(rectEndMonitorSize.Left, rectStartMonitorSize.Left);
            // calculate the total height - taken from the starting monitor.
            int windowHeight = rectStartMonitorSize.Bottom - rectStartMonitorSize.Top;

            // if they want us to resize the window as well - do so
            if (resize)
            {
                // Example: two 1920x1040 monitors at x=0 and x=1920, starting at 0 with a count of
                // 2, give a width of 3840-0=3840. The height, 1040, is taken from the first
                // monitor only.
                rectPositionedWindowSize = new Rectangle(rectStartMonitorSize.Left,
                                                         rectStartMonitorSize.Top,
                                                         windowWidth,
                                                         windowHeight);
            }
            else // just move it
            {

                // Center the window over the monitors it spans
                int left = (windowWidth - Width) / 2;
                // Example: a 1000x800 window over a 3840x1040 span gets left 1420 and top 120.
                // Both are offsets from the first monitor's origin.
                int top = (windowHeight - Height) / 2;
                rectPositionedWindowSize = new Rectangle(rectStartMonitorSize.Left + left,
                                                         rectStartMonitorSize.Top + top,
                                                         Width,
                                                         Height);
            }
            // Manual start position makes the form use the Location set next.
            this.StartPosition = FormStartPosition.Manual;
            this.Location = rectPositionedWindowSize.Location;
            this.Size = rectPositionedWindowSize.Size;
        }
        #endregion private methods

        #region Events
        /// <summary>
        /// Runs for every close attempt, and cancels the close unless allowClose is true.
        /// </summary>
        private void DisplayWindow_Closing(object sender, CancelEventArgs e)
        {
            if (allowClose)
            {
                //stop flash of pink form, form is rendered but background is left pink.

                Controls.Clear();

                // A new delegate instance still unsubscribes, because delegates compare equal when
                // their target and method match.
                global::ZenlaDex.VoiceReporting.Integration.Controller.ImpaxMaintainsFocus -= new global::ZenlaDex.VoiceReporting.Integration.Controller.ImpaxMaintainsFocusDelegate(Controller_ImpaxMaintainsFocus);
            }
            e.Cancel = !allowClose;
        }

        private void Controller_ImpaxMaintainsFocus()
        {
            // A fresh wrapper is made for the current handle on each raise of the focus event.
            Win32Window thisWindowHandler = new Win32Window(this.Handle);
            thisWindowHandler.SetForegroundWindow();
            thisWindowHandler = null;
        }

        #endregion Events
    }
}
