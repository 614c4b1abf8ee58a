/*
 * Creates and drives one StatusBarView per screen. Callers set NumberOfScreens, ControlHeight and
 * ViewFont and fill ComponentContainers with one parent Control per screen, then call Initialize,
 * which copies those settings into each new view; later property changes do not reach views
 * already built. The update calls pick a view by screen number and push text into its panes, and
 * each view's showHistory is passed on through the controller's own event. ShutDown empties the
 * container list and shuts down every view.
 */
namespace ZenlaDex.StatusBarControl {
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.ImageDisplay;
    using log4net;

    public class StatusBarController : BaseController
    {
        private static readonly ILog log =
            LogManager.GetLogger(
                "ZenlaDex.StatusBarControl.StatusBarController");

        public delegate void WindowSizeEvent(object sender, Size windowSize);


        public event ShowHistory showHistory;

        private int controlHeight = 30;
        private int numberOfScreens = 1;
        private Font viewFont;		//font used for drawing strings


        /// <summary>
        /// Parent controls indexed by screen number. The constructor only reserves capacity, so the
        /// list starts empty and must hold exactly NumberOfScreens entries before Initialize.
        /// </summary>
        public ArrayList ComponentContainers; // Type: Control.
        
        private ArrayList statusBarViews;

        /// <summary>Default constructor</summary>
        public StatusBarController() {
            ComponentContainers = new ArrayList(4);
        }//StatusBarController() constructor

        public Font ViewFont
        {
            get
            {
                return viewFont;
            }
            set
            {
                viewFont = value;
            }
        }//end property ViewFont

        public int ControlHeight
        {
            get
            {
                return controlHeight;
            }
            set
            {
                controlHeight = value;
            }
        }//end property ControlHeight

        public int NumberOfScreens
        {
            get
            {
                return numberOfScreens;
            }
            set
            {
                numberOfScreens = value;
            }
        }

        /// <summary>
        /// Views are built only when the container count equals numberOfScreens. For example,
        /// NumberOfScreens 2 with two containers puts views for screens 0 and 1 into the containers
        /// at the same index, while three containers build nothing. It returns true either way, so
        /// true does not mean views exist.
        /// </summary>
        public override bool Initialize() {
            log.Info("Initialize: initializing status bar controller");
            log.Debug("Initialize: setting up statusbar controller");

            if (ComponentContainers != null && ComponentContainers.Count == numberOfScreens) {
                statusBarViews = new ArrayList(numberOfScreens);

                for (int i = 0; i < numberOfScreens; ++i) {
                    log.Info("Initialize: creating status bar view");

                    StatusBarView statusBarView
                        = new StatusBarView();
                    statusBarView.ControlHeight = controlHeight;
                    statusBarView.ScreenNumber = i;
                    statusBarView.ViewFont = ViewFont;
                    statusBarView.Parent = (Control) ComponentContainers[i];
                    statusBarView.showHistory += new ShowHistory(statusBarView_showHistory);
                    statusBarView.Initialize();
                    statusBarViews.Add(statusBarView);

                    log.Info("Initialize: finished creating status bar view");
                }
            }
            log.Info("Initialize: finished initializing status bar controller");
            return true;
        }

        /// <summary>
        /// Clears the container list first, so a later Initialize needs it filled again, then shuts
        /// down and drops each view.
        /// </summary>
        public override void ShutDown() {
            log.Debug("ShutDown(): shutting down statusbar controller");

            if (ComponentContainers != null) {
                ComponentContainers.Clear();
            }

            if (statusBarViews != null && statusBarViews.Count > 0) {
                foreach (StatusBarView statusBarView in statusBarViews) {
                    statusBarView.ShutDown();
                }
                statusBarViews.Clear();
            }
        }//ShutDown()


        /// <summary>
        /// screen_number indexes the views built by Initialize and must be in 0..NumberOfScreens-1.
        /// Modality is set as a property, and each of the other strings goes to its own pane.
        /// </summary>
        public void UpdateStatusBar(String magnification_string
                                    , String series_description_string
                                    , String dicom_image_numbers_string
                                    , String client_image_numbers_string
                                    , String pixel_value_string
                                    , String modality_string
                                    , String true_size_magnification_string
                                    , int screen_number) {

            StatusBarView statusBarView =
                (StatusBarView) statusBarViews[screen_number];

            statusBarView.Modality = modality_string;
            statusBarView.UpdateMagnificationPane(magnification_string); // might be "";
            statusBarView.UpdateTrueSizeMagnificationPane(true_size_magnification_string);
            statusBarView.UpdatePixelValuePane(pixel_value_string);
            statusBarView.UpdateSeriesDescriptionPane(series_description_string);
            statusBarView.UpdateDicomImageNumbersPane(dicom_image_numbers_string);
            statusBarView.UpdateClientImageNumbersPane(client_image_numbers_string);
        }

        /// <summary>
        /// Touches only the pixel value pane, leaving the other panes as they are.
        /// </summary>
        public void UpdateStatusBarPixelValue(String pixel_value_string
                                              , int screen_number) {

            StatusBarView statusBarView =
                (StatusBarView) statusBarViews[screen_number];

            statusBarView.UpdatePixelValuePane(pixel_value_string);
        }

        /// <summary>
        /// Relays a view's history request with the view's sender control unchanged, and does
        /// nothing when there are no subscribers.
        /// </summary>
        private void statusBarView_showHistory(Control sender) {
            if (showHistory != null) {
                showHistory(sender);
            }
        }
    }
}
