/*
 * Keeps per-window placement, slider position and report state for dialogs over the image area,
 * and round-trips them through an XML user preference. Positions are held relative to one
 * monitor's column of the display container: left and top as fractions of that column's width and
 * height, size in pixels, so a dialog keeps its proportional spot in its column when the container
 * size changes. LoadAllWindowPositions fills three hashtables keyed by window name, the Set and
 * Get methods update and read them, and StoreAllWindowPositions writes them back.
 * NumberOfImageAreaMonitors must match the layout before any conversion, since it decides the
 * column width.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ZenlaDex.Framework;
using log4net;
using WindowsFormsControl = System.Windows.Forms.Control;


namespace ZenlaDex.Pacs.ImageDisplay
{
	
	/// <summary>
	/// RelativeLeft and RelativeTop are fractions of a monitor column's width and height;
	/// ActualWidth and ActualHeight stay absolute pixel sizes.
	/// </summary>
	struct RelativeElement 
	{
		public RelativeElement(float l, float t, float w, float h)
		{
		    RelativeLeft = l;
		    RelativeTop = t;
		    ActualWidth = w;
		    ActualHeight = h;
        }

		public float RelativeLeft;
		public float RelativeTop; 
		public float ActualWidth;
		public float ActualHeight;
	};

    public class StudyImageViewerWindowPositions : IWindowPositions
    {
        
        /// <summary>
        /// Maps window name to RelativeElement; the other two tables map the same names to slider
        /// and report values, held as int when set at run time and as string when loaded from XML.
        /// </summary>
        private readonly Hashtable windowPositions;
        
        private readonly Hashtable sliderPositions;
        
        private readonly Hashtable reportStates;
        
        private readonly WindowsFormsControl displayContainer;

        /// <summary>
        /// Number of equal-width columns the container's client area is split into; a value of 0 or
        /// below makes every position conversion fail.
        /// </summary>
        private int numberOfImageAreaMonitors = 1;

        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.StudyImageViewerWindowPositions");
      
        private const string WindowPositionNode = "ImageAreaWindowPositions";
        private const string WindowNode = "Window";
        private const string IdAttribute = "WindowId";
        private const string PositionNode = "Position";
        private const string LeftAttribute = "RelativeLeft";
        private const string TopAttribute = "RelativeTop";
        private const string WidthAttribute = "ActualWidth";
        private const string HeightAttribute = "ActualHeight";
        private const string SliderPosition = "SliderPosition";
        private const string ReportState = "ReportState";

        public StudyImageViewerWindowPositions(WindowsFormsControl displayWindow)
        {
            displayContainer = displayWindow;
            windowPositions = new Hashtable();
            sliderPositions = new Hashtable();
            reportStates = new Hashtable();
        }

        public int NumberOfImageAreaMonitors
        {
            get { return numberOfImageAreaMonitors; }
            set { numberOfImageAreaMonitors = value; }
        }

        public void LoadAllWindowPositions()
        {
            try
            {
                var displayStickyDialogs = UserPreferences.Get("zenlaDex-PreferencesImpaxDisplaySticky",
                    "ImageAreaStickyDialogs");

                if (displayStickyDialogs == null) return;

                // Every descendant of each Window element yields one entry, and missing attributes
                // fall back to slider 1, report 0 and coordinates "0"; coordinates are parsed with
                // invariant culture to match how they are written.
                var windows = from window in displayStickyDialogs.Descendants(WindowNode)
                    let id = TryAttribute(window.Attribute(IdAttribute), string.Empty)
                    from position in window.Descendants()
                    let sliderPosition = TryAttribute(position.Attribute(SliderPosition), 1)
                    let reportState = TryAttribute(position.Attribute(ReportState), 0)
                    let leftAttribute = TryAttribute(position.Attribute(LeftAttribute), 0)
                    let topAttribute = TryAttribute(position.Attribute(TopAttribute), 0)
                    let widthAttribute = TryAttribute(position.Attribute(WidthAttribute), 0)
                    let heightAttribute = TryAttribute(position.Attribute(HeightAttribute), 0)
                    select new
                    {
                        id,
                        sliderPosition,
                        reportState,
                        element = new RelativeElement(float.Parse(leftAttribute, NumberFormatInfo.InvariantInfo),
                            float.Parse(topAttribute,
                                NumberFormatInfo.InvariantInfo),
                            float.Parse(widthAttribute,
                                NumberFormatInfo.InvariantInfo),
                            float.Parse(heightAttribute,
                                NumberFormatInfo.InvariantInfo))
                    };


                // The query is deferred, so Count() runs it once here and the loop below runs it
                // again.
                log.Debug($"Found {windows.Count()} window positions.");

                foreach (var window in windows)
                {
                    // A later entry with the same id overwrites an earlier one.
                    windowPositions[window.id] = window.element;
                    sliderPositions[window.id] = window.sliderPosition;
                    reportStates[window.id] = window.reportState;
                }

                if (log.IsDebugEnabled)
                {
                    log.Debug("LoadAllWindowPositions(): loaded " + windowPositions.Count +
                              " Image Area sticky dialogs.");
                }
            }
            catch (Exception ex)
            {
                // A parse failure can occur after some entries were stored; only the positions
                // table is cleared, so slider and report values loaded before the failure remain.
                ExceptionLogger.LogException(ex,
                    "LoadAllWindowPositions(): error loading window positions from XML, unable to use stored window positions for Image Area.",
                    true);
                //leave a clean window positions on error
                windowPositions.Clear();
            }
        }

        private static string TryAttribute(XAttribute attribute, object defaultValue)
        {
            // Converts the default to a string so every value is handled as text; a default of 1
            // becomes "1".
            return attribute == null ? Convert.ToString(defaultValue) : attribute.Value;
        }

        public void StoreAllWindowPositions()
        {
            // Nothing is written when no positions are known, so the stored preference keeps its
            // previous content; slider and report values for names without a position are never
            // written.
            if (windowPositions == null || windowPositions.Count <= 0) return;
           
            try
            {
                var windowConfig = new XElement(WindowPositionNode);
              

                foreach (var windowId in windowPositions.Keys)
                {  
                    // Each window becomes one Window element with a single Position child carrying
                    // all six attributes; XAttribute formats the floats culture-independently, so
                    // float.Parse with invariant info reads them back.
                    var r =(RelativeElement) windowPositions[windowId];
                    windowConfig.Add(
                        new XElement(WindowNode,
                            new XAttribute(IdAttribute, windowId),
                            new XElement(PositionNode,
                                new XAttribute(LeftAttribute, r.RelativeLeft),
                                new XAttribute(TopAttribute, r.RelativeTop),
                                new XAttribute(WidthAttribute, r.ActualWidth),
                                new XAttribute(HeightAttribute, r.ActualHeight),
                                new XAttribute(SliderPosition, sliderPositions.Contains(windowId) ? Convert.ToInt32(sliderPositions[windowId]): 1),
                                new XAttribute(ReportState, reportStates.Contains(windowId)? Convert.ToInt32(reportStates[windowId]): 0)
                                )));
                }

                UserPreferences.Set("zenlaDex-PreferencesImpaxDisplaySticky", "ImageAreaStickyDialogs", windowConfig, false, false);
            }
            catch (Exception)
            {
                // On failure the in-memory positions are dropped as well as not saved.
                windowPositions.Clear();
                log.Error(
                    "StoreAllWindowPositions(): error generating XML to store window positions, all window position changes will not be saved.");
            }
        }

        private bool TranslateImageAreaScreen(int screenNumber, ref Rectangle imageRect)
        {
            if (displayContainer == null) return false;
            if (numberOfImageAreaMonitors <= 0) return false;
           
            // An out-of-range screen number falls back to column 0; the bound checked is the
            // system screen count, not numberOfImageAreaMonitors.
            if (screenNumber < 0 || screenNumber > SortedScreen.AllScreens.Length) 
                screenNumber = 0; // default to primary screen

            var fullRect = displayContainer.ClientRectangle;
            // Integer division: a client area 3840 wide with 2 monitors gives columns 1920 wide,
            // and screen 1 is offset once to start at x = 1920.
            var iaWidth = fullRect.Width / numberOfImageAreaMonitors;
            //synthesize screen rectangle for the image area monitor based on screen number
            imageRect = fullRect;
            //now we have screen rectangle for Image Area and screen number - use translation!
            imageRect.Width = iaWidth;
            for (var i = 0; i < screenNumber; i++) imageRect.Offset(iaWidth, 0);
            return true;
        }

        public bool GetWindowPositionScreen(string windowName, int screen, ref Rectangle windowPosition)
        {
            if (GetWindowPosition(windowName, screen, ref windowPosition) && displayContainer != null)
            {
                // GetWindowPosition works in the container's client coordinates; this converts
                // only the location to screen coordinates, leaving the size unchanged.
                windowPosition.Location = displayContainer.PointToScreen(windowPosition.Location);
                return true;
            }
            return false;
        }

        public bool SetWindowPositionScreen(string windowName, int screen, Rectangle windowPosition)
        {
            if (displayContainer != null)
            {
                // Converts the screen location to client coordinates before storing, the inverse
                // of GetWindowPositionScreen.
                windowPosition.Location = displayContainer.PointToClient(windowPosition.Location);
                SetWindowPosition(windowName, screen, windowPosition);
            }
            return false;
        }

        public void SetWindowPosition(string windowName, int screen, Rectangle windowPosition)
        {
           
            if (displayContainer.IsDisposed) return; //WEI3-605, if display window got disposed, no need to store window position

            Rectangle imageArea = new Rectangle();
            bool valid = TranslateImageAreaScreen(screen, ref imageArea);
            if (valid && !string.IsNullOrEmpty(windowName))
            {
                // A zero-sized column would make the relative values divide by zero, so nothing is
                // stored.
                if (imageArea.Height <= 0 || imageArea.Width<=0)
                {
                    if (log.IsDebugEnabled)
                    {
                        log.Debug("SetWindowPosition():  could not set window position for " + windowName +
                                  " because screen has zero width or height");
                    }
                    return;
                }
                //convert absolute to relative
                int relLeft = windowPosition.Left - imageArea.Left;
                // With the 1920 by 1080 column for screen 1, a window at left 2400, top 270 gives
                // relLeft 480, relativeLeft 0.25 and relativeTop 0.25. Top needs no offset because
                // a client rectangle's top is always 0.
                float relativeLeft = (float) relLeft / imageArea.Width;
                var relativeTop = (float) windowPosition.Top /imageArea.Height;
                var actualWidth = (float) windowPosition.Width;
                var actualHeight = (float) windowPosition.Height;

                RelativeElement element = new RelativeElement(relativeLeft, relativeTop, actualWidth, actualHeight);
                
                windowPositions[windowName] = element;
                
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("SetWindowPosition(): could not save window position for window " + windowName + " and screen " + screen);
                }
            }
        }

        public bool GetWindowPosition(string windowName, int screen, ref Rectangle windowPosition)
        {
            Rectangle imageArea = new Rectangle();
            bool valid = TranslateImageAreaScreen(screen, ref imageArea);
            // Returns false without touching windowPosition when the name is empty or unknown or
            // the column cannot be computed.
            if (valid && !string.IsNullOrEmpty(windowName) && windowPositions.Contains(windowName))
            {
                //get NORMALIZED window position
                var r =(RelativeElement) windowPositions[windowName];

             
                //convert relative to absolute
                try
                {
                    // Reverses SetWindowPosition on the current column: 1920 + 1920 × 0.25 = 2400
                    // and 1080 × 0.25 = 270. Convert.ToInt32 rounds to the nearest integer and
                    // throws OverflowException for NaN or values outside int range, caught below.
                    var left = Convert.ToInt32(imageArea.Left + imageArea.Width * r.RelativeLeft);
                    var top = Convert.ToInt32(imageArea.Height * r.RelativeTop);
                    var width = Convert.ToInt32(r.ActualWidth);
                    var height = Convert.ToInt32(r.ActualHeight);
                    Rectangle absWindowPos = new Rectangle(left, top, width, height);
                    windowPosition = absWindowPos; 
                    return true;
                }
                catch (OverflowException oe)
                {
                    log.Error(
                        $" GetWindowPosition: Unable to restore sticky window settings: window name={windowName}, realScreen: {imageArea.Left}, {imageArea.Top}, {imageArea.Width}, {imageArea.Height}, relativeWindow:  {r.RelativeLeft}, {r.RelativeTop}, {r.ActualHeight} ,{r.ActualWidth}",
                        oe);
                    return false;
                }
                
            }
            return false;
        }

        public void SetSliderPosition(string windowName, int screen, int sliderPosition)
        {
            // The screen argument is used only in the log message; slider and report values are
            // kept per window name regardless of monitor.
            if (!string.IsNullOrEmpty(windowName))
            {
                sliderPositions[windowName] = sliderPosition;
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("SetSliderPosition(): could not save slider position for window " + windowName + " and screen " + screen);
                }
            }
        }

        public bool GetSliderPosition(string windowName, int screen, ref int sliderPosition)
        {
            if (!string.IsNullOrEmpty(windowName) && sliderPositions.Contains(windowName))
            {
                // Convert.ToInt32 accepts both the int stored by SetSliderPosition and the string
                // loaded from XML.
                sliderPosition = Convert.ToInt32(sliderPositions[windowName]);
                return true;
            }
            return false;
        }

        public void SetReportState(string windowName, int screen, int reportState)
        {
            if (!string.IsNullOrEmpty(windowName))
            {
                reportStates[windowName] = reportState;
            }
            else
            {
                if (log.IsDebugEnabled)
                {
                    log.Debug("SetReportState(): could not save report state for window " + windowName + " and screen " + screen);
                }
            }
        }

        public bool GetReportState(string windowName, int screen, ref int reportState)
        {
            if (!string.IsNullOrEmpty(windowName) && reportStates.Contains(windowName))
            {
                // Same conversion as for slider positions; on a miss reportState is left as passed
                // in.
                reportState = Convert.ToInt32(reportStates[windowName]);
                return true;
            }
            return false;
        }
    }
}
