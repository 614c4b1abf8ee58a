using System;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Sticky dialog setting implementation for the Image Area. This class translates positions that are stored in the users preferences
    /// as percentage of the Image Area into screen coordinates.
    /// </summary>
    public class ImageAreaStickyDialogSettingsManager : ImageAreaStickyDialogsXmlParser, IStickyDialogSettingsManager
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.ImageAreaStickyDialogSettingsManager");

        /// <summary>
        /// Control that defines dialog area, that the sticky states are calculated from. If the
        /// the control is resized, then the actual pixel coordinate are outdated.
        /// </summary>
        private readonly Control displayContainer;

        /// <summary>
        /// Current number of Image Area monitors. If this value is two, then the display container must be twice
        /// as wide as if there were only on screen. 
        /// </summary>
        public int NumberOfImageAreaMonitors { get; set; }

        /// <summary>
        /// Construct.
        /// </summary>
        /// <param name="displayContainer"> Controls sticky dialogs coordinates are mapped to. </param>
        public ImageAreaStickyDialogSettingsManager(Control displayContainer)
        {
            if(displayContainer == null)
            {
                throw new ArgumentNullException("displayContainer");
            }
            // Defaults to one monitor, so the full container width counts as a single image area
            // until a caller sets otherwise.
            NumberOfImageAreaMonitors = 1;
            this.displayContainer = displayContainer;
        }

        /// <summary>
        /// Gets window position of the given window. Actual pixel coordinates are calculated from the 
        /// store raw Image Area coordinates.
        /// </summary>
        /// <param name="windowName"> Name of the window. </param>
        /// <param name="screen"> Monitor for which the window position is resolved. </param>
        /// <param name="windowPosition"> Window position return argument. </param>
        /// <returns> 1) true, if the window position was resolved from users preferences, in which case the
        /// value returned in the <paramref name="windowPosition"/> is useful, and 2) false, if the window position
        /// could not be resolved and was not fetched from the preferences.  </returns>
        public bool GetWindowPositionScreen(string windowName, int screen, out Rectangle windowPosition)
        {         
            if (!GetWindowPosition(windowName, screen, out windowPosition))
            {
                return false;
            }
            
            // Only the location is converted to screen coordinates; width and height stay the
            // stored pixel size.
            windowPosition.Location = displayContainer.PointToScreen(windowPosition.Location);
            return true;
        }

        /// <summary>
        /// Inserts sticky window position given in the users preferences. This method must be called if dialog is sticky. 
        /// At a later time the dialog is inquired for its sticky positions via <see cref="GetWindowPositionScreen"/>.
        /// </summary>
        /// <param name="screen"> Monitor for which the window position is resolved. </param>
        /// <param name="windowName"> Name of the window.</param>
        /// <param name="windowPosition"> Window position.</param>
        /// <returns> 1) true, if the sticky setting was success fully stored, and 2) false, otherwise
        /// implying that dialog was not capable to return sensible window position and the sticky settings 
        /// were not adjusted.  </returns>
        public bool SetWindowPositionScreen(string windowName, int screen, Rectangle windowPosition)
        {
            // The screen point is made client-relative first, because SetWindowPosition measures
            // against the container's client rectangle.
            windowPosition.Location = displayContainer.PointToClient(windowPosition.Location);
            return SetWindowPosition(windowName, screen, windowPosition);
        }
        
        /// <summary>
        /// Gets window position of the given window. Actual pixel coordinates are calculated from the 
        /// store raw Image Area coordinates.
        /// </summary>
        /// <param name="windowName"> Name of the window. </param>
        /// <param name="screen"> Monitor for which the window position is resolved. </param>
        /// <param name="windowPosition"> Window position return argument. </param>
        /// <returns> 1) true, if the window position was resolved from users preferences, in which case the
        /// value returned in the <paramref name="windowPosition"/> is useful, and 2) false, if the window position
        /// could not be resolved and was not fetched from the preferences.  </returns>
        public bool GetWindowPosition(string windowName, int screen, out Rectangle windowPosition)
        {
            windowPosition = new Rectangle();

            // Check window name
            if (String.IsNullOrEmpty(windowName))
            {
                log.Error("GetWindowPosition: Given window name is null or empty.");
                return false;
            }

            // Inquire Image Area client coordinates
            Rectangle imageAreaClient;
            if (!TranslateImageAreaScreen(screen, out imageAreaClient))
            {
                return false;
            }

            // Find this window's sticky setting
            StickyDialogSettings setting;
            stickyDialogSettings.TryGetValue(windowName, out setting);
            // Settings made only by the slider or report setters have a null WindowPosition and
            // give false here.
            if (setting == null || setting.WindowPosition == null)
            {
                return false;
            }
            RelativeWindowPosition position = setting.WindowPosition;

            // Convert relative position in percentages into display coordinates.
            try
            {
                // Left is offset to the chosen monitor's slice while top is not, since slices only
                // split the width. Example: slice at Left 1000, Width 1000, RelativeLeft 0.25
                // gives X = 1250.
                windowPosition = new Rectangle
                                      {
                                          X = Convert.ToInt32(imageAreaClient.Left + imageAreaClient.Width * position.RelativeLeft),
                                          Y = Convert.ToInt32(imageAreaClient.Height * position.RelativeTop),
                                          Width = Convert.ToInt32(position.ActualWidth),
                                          Height = Convert.ToInt32(position.ActualHeight)
                                      };
            }
            catch (OverflowException overflow)
            {
                string message = "GetWindowPosition: Failed to calculate window position for [" + windowName +"]. Stored relative position is [" + position + "], while client area is [" + imageAreaClient + "].";
                ExceptionLogger.LogException(overflow, message, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Inserts sticky window position given in the users preferences. This method must be called if dialog is sticky. 
        /// At a later time the dialog is inquired for its sticky positions via <see cref="GetWindowPositionScreen"/>.
        /// </summary>
        /// <param name="screen"> Monitor for which the window position is resolved. </param>
        /// <param name="windowName"> Name of the window.</param>
        /// <param name="windowPosition"> Window position.</param>
        /// <returns> 1) true, if the sticky setting was success fully stored, and 2) false, otherwise
        /// implying that dialog was not capable to return sensible window position and the sticky settings 
        /// were not adjusted.  </returns>
        public bool SetWindowPosition(string windowName, int screen, Rectangle windowPosition)
        {
            if (String.IsNullOrEmpty(windowName))
            {
                log.Error("SetWindowPosition: Given window name is null or empty.");
                return false;                
            }

            // A disposed container has no usable client rectangle, so the stored setting is left
            // unchanged.
            if (displayContainer.IsDisposed)
            {
                return false;
            }

            // Inquire Image Area client coordinates
            Rectangle imageAreaClient;
            if (!TranslateImageAreaScreen(screen, out imageAreaClient))
            {
                return false;
            }

            // Check client area
            if (imageAreaClient.Height <= 0)
            {
                log.Error("SetWindowPosition: Client area height is " + imageAreaClient.Height + ".");
                return false;
            }
            if (imageAreaClient.Width <= 0)
            {
                log.Error("SetWindowPosition: Client area width is " + imageAreaClient.Width + ".");
                return false;
            }

            // Calculate relative position
            int relativeX = windowPosition.Left - imageAreaClient.Left;
            RelativeWindowPosition relativePosition = new RelativeWindowPosition
                                                          {
                                                              RelativeLeft = (float) relativeX/imageAreaClient.Width,
                                                              RelativeTop = (float) windowPosition.Top/imageAreaClient.Height,
                                                              ActualWidth = windowPosition.Width,
                                                              ActualHeight = windowPosition.Height
                                                          };

            // Store settings
            StickyDialogSettings settings = stickyDialogSettings.GetOrCreate(windowName);
            settings.WindowPosition = relativePosition;
            
            return true;
        }

        /// <summary>
        /// Gets last stored ImageAreaVerticalSlider slider position for the dialog with the give name.
        /// </summary>
        /// <param name="windowName"> Window name that must correspond to one returned in the <see cref="IEndUserDialog.GetWindowName"/>. </param>
        /// <param name="sliderPosition"> Slider position return argument. </param>
        /// <returns> 1) true, of the previously stored slider position value was returned, and 2) false, otherwise implying that the
        /// slider setting was not returned. </returns>
        public bool GetSliderPosition(string windowName, out int sliderPosition)
        {
            sliderPosition = 0;

            // Check window name
            if (String.IsNullOrEmpty(windowName))
            {
                log.Error("GetSliderPosition: Given window name is null or empty.");
                return false;
            }

            // Find this dialogs sticky setting
            StickyDialogSettings dialogSettings;
            stickyDialogSettings.TryGetValue(windowName, out dialogSettings);
            if (dialogSettings == null || !dialogSettings.SliderPosition.HasValue)
            {
                return false;
            }

            sliderPosition = dialogSettings.SliderPosition.Value;
            return true;
        }
        
        /// <summary>
        /// Stores a given ImageAreaVerticalSlider slider position for a dialog with the give name. The stored value is later inquired with <see cref="GetSliderPosition"/>.
        /// </summary>
        /// <param name="windowName"> Window name that must correspond to one returned in the <see cref="IEndUserDialog.GetWindowName"/>. </param>
        /// <param name="sliderPosition"> Slider position ( the ratio of gadget which it is on). </param>
        /// <returns> 1) true, of the previously stored slider position value was returned, and 2) false, otherwise implying that the
        /// slider setting was not returned. </returns>
        public bool SetSliderPosition(string windowName, int sliderPosition)
        {
            if (String.IsNullOrEmpty(windowName))
            {
                log.Error("SetSliderPosition: Given window name is null or empty.");
                return false;
            }

            StickyDialogSettings settings = stickyDialogSettings.GetOrCreate(windowName);
            settings.SliderPosition = sliderPosition;
            return true;
        }

        /// <summary>
        /// Gets last stored Pixel data slider report view state for the dialog with the give name.
        /// </summary>
        /// <param name="windowName"> Window name that must correspond to one returned in the <see cref="IEndUserDialog.GetWindowName"/>. </param>
        /// <param name="reportState"> Report view state. </param>
        /// <returns> 1) true, of the previously stored report view state value was returned, and 2) false, otherwise implying that the
        /// state was not returned. </returns>
        public bool GetReportState(string windowName, out int reportState)
        {
            reportState = 0;

            // Check window name
            if (String.IsNullOrEmpty(windowName))
            {
                log.Error("GetReportState: Given window name is null or empty.");
                return false;
            }

            // Find this dialogs sticky setting
            StickyDialogSettings dialogSettings;
            stickyDialogSettings.TryGetValue(windowName, out dialogSettings);
            if (dialogSettings == null || !dialogSettings.ReportState.HasValue)
            {
                return false;
            }

            reportState = dialogSettings.ReportState.Value;
            return true;
        }

        /// <summary>
        /// Stores a given Pixel data slider report view state for a dialog with the give name. The stored value is later inquired with <see cref="GetReportState"/>.
        /// </summary>
        /// <param name="windowName"> Window name that must correspond to one returned in the <see cref="IEndUserDialog.GetWindowName"/>. </param>
        /// <param name="reportState"> Report view state (percentage of gadget ). </param>
        /// <returns> 1) true, of the previously stored slider position value was returned, and 2) false, otherwise implying that the
        /// slider setting was not returned. </returns>
        public bool SetReportState(string windowName, int reportState)
        {
            if (String.IsNullOrEmpty(windowName))
            {
                log.Error("SetReportState: Given window name is null or empty.");
                return false;
            }

            StickyDialogSettings settings = stickyDialogSettings.GetOrCreate(windowName);
            settings.ReportState = reportState;
            return true;
        }

        /// <summary>
        /// Gets coordinates of the client area that is equivalent to the monitor with the give index.
        /// </summary>
        /// <param name="screenIndex"> Logic screen index, when two monitors are displayed as one display. </param>
        /// <param name="clientAreaCoordinates"> Client area coordinates, which are plotted into double or single monitor. </param>
        /// <returns> 1) True, if client area coordinates were retried and 2) false, if exceptional situation occurred and client 
        /// client coordinates could not have been resolved. Error is logged in the false case. </returns>
        private bool TranslateImageAreaScreen(int screenIndex, out Rectangle clientAreaCoordinates)
        {
            clientAreaCoordinates = new Rectangle();
            
            // Check number of Image Area monitors.
            if (NumberOfImageAreaMonitors <= 0)
            {
                // Zero or fewer monitors would make the width division below meaningless or divide
                // by zero.
                log.Error("TranslateImageAreaScreen: Number of Image Area monitors is " + NumberOfImageAreaMonitors + ".");
                return false;
            }

            // Check given monitor index
            if (screenIndex < 0 || screenIndex >= SortedScreen.AllScreens.Length)
            {
                // Any index out of range falls back to the first monitor rather than failing.
                screenIndex = 0;
            }

            // Take out the container width.
            int width = displayContainer.ClientRectangle.Width/NumberOfImageAreaMonitors;
            clientAreaCoordinates = displayContainer.ClientRectangle;
            clientAreaCoordinates.Width = width;

            // Offset horizontally.
            clientAreaCoordinates.Offset(screenIndex*width, 0);

            return true;
        }
        #region Interface implementation
        /// <summary>
        /// The interface and the public methods both use out; these wrappers
        /// adapt one to the other.
        /// </summary>
        bool IStickyDialogSettingsManager.GetWindowPosition(string windowName, int screen, out System.Drawing.Rectangle windowPosition)
        {
            return GetWindowPosition(windowName, screen, out windowPosition);
        }
        bool IStickyDialogSettingsManager.SetWindowPosition(string windowName, int screen, Rectangle windowPosition)
        {
            return SetWindowPosition(windowName, screen, windowPosition);
        }
        bool IStickyDialogSettingsManager.GetSliderPosition(string windowName, out int sliderPosition)
        {
            return GetSliderPosition(windowName, out sliderPosition);
        }
        bool IStickyDialogSettingsManager.SetSliderPosition(string windowName, int sliderPosition)
        {
            return SetSliderPosition(windowName, sliderPosition);
        }
        bool IStickyDialogSettingsManager.GetReportState(string windowName, out int reportState)
        {
            return GetReportState(windowName, out reportState);
        }
        bool IStickyDialogSettingsManager.SetReportState(string windowName, int reportState)
        {
            return SetReportState(windowName, reportState);
        }
        #endregion        
    }
}
