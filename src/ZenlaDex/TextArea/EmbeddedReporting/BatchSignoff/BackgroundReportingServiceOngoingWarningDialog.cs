using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.Services.BackgroundService;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.BatchSignoff
{
    /// <summary>
    /// Warning dialog shown while the background reporting service is still busy. It closes itself
    /// once the service is no longer processing or after a time-out.
    /// </summary>
    public class BackgroundReportingServiceOngoingWarningDialog : BaseFormView
	{
        /// <summary>
        /// Single shared instance; the private constructor keeps callers from creating more.
        /// </summary>
        public  static readonly BackgroundReportingServiceOngoingWarningDialog Instance = new BackgroundReportingServiceOngoingWarningDialog();
        
        private const int CLIENT_WIDTH = 450;
        private const int BUTTON_SPACE = 10;
        /// <summary>
        /// Sixty seconds in milliseconds; the dialog closes after this even if the service is still
        /// processing.
        /// </summary>
        private const int WAITING_TIME_OUT = 60 * 1000; //60s
        /// <summary>
        /// Service status is polled every three seconds in milliseconds.
        /// </summary>
        private const int QUERY_INTERVAL = 3 * 1000; // 3s
        private RichTextBox rtbBodyText;
		
        private readonly Timer autoCloseTimer;
        private readonly Timer queryTimer;
        private object m_obj = new object();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BackgroundReportingServiceOngoingWarningDialog" /> class.
        /// </summary>
        private BackgroundReportingServiceOngoingWarningDialog()
		{
			InitializeComponent();
			InitLookAndFeel();

            autoCloseTimer = new Timer();
            autoCloseTimer.Tick += CloseForm;

            queryTimer = new Timer();
            queryTimer.Tick += CloseFormWhenBackgroundReportingServiceIdle;
        }

        /// <summary>
        /// Initializes the component - HCI generated code.
        /// </summary>
        private void InitializeComponent()
		{
            rtbBodyText = new System.Windows.Forms.RichTextBox();
            SuspendLayout();
            // 
			// rtbBodyText
			// 
			rtbBodyText.Location = new System.Drawing.Point(8, 8);
			rtbBodyText.Name = "rtbBodyText";
			rtbBodyText.Size = new System.Drawing.Size(430, 50);
			rtbBodyText.TabIndex = 1;
			rtbBodyText.AutoSize = true;
            rtbBodyText.BorderStyle = BorderStyle.None;
            rtbBodyText.DetectUrls = false;
            rtbBodyText.ReadOnly = true;
            rtbBodyText.TabStop = false;
            rtbBodyText.ContentsResized += rtbBodyText_ContentsResized;
            rtbBodyText.ForeColor = GuiColors.TextareaText;
			rtbBodyText.BackColor = GuiColors.TextareaBackground;
            rtbBodyText.Text = LR.GetString("LR_WAIT_FOR_BRS_TO_FINISH");

            Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen); 
			ClientSize = new System.Drawing.Size(CLIENT_WIDTH, 118);	
            ControlBox = false;
            Controls.Add(rtbBodyText);
			Name = "BackgroundReportingServiceOnGoingWarningDialog";
            Text = "Warning";

            ResumeLayout(false);
		}

        /// <summary>
        /// Grows the dialog to fit the message whenever the text content changes size.
        /// </summary>
        private void rtbBodyText_ContentsResized(object sender, System.Windows.Forms.ContentsResizedEventArgs e)
        {
            ResizeForMessage(e.NewRectangle.Height);
        }

        /// <summary>
        /// Resizes the dialog height to accommmodate a long message.
        /// </summary>
        private void ResizeForMessage(int newHeight)
        {
            /* 
             * Ensure the body text height is wide enough (for displaying two lines at least)
             * Note that when it shows two lines the vertical scroll bar appears, adjust this value to
             * minimise that appearance. */
            rtbBodyText.Height = Math.Max(64, newHeight); 

            // The difference between outer and client height is the frame and caption size, kept
            // so the client area fits the text.
            int separationHeight = Height - ClientSize.Height;
            // Example: text bottom at 72 plus 8 and 20 of padding plus a 30 pixel frame gives a
            // height of 130.
            Height = rtbBodyText.Bottom + 8 + 20 + separationHeight;
        }
		
		/// <summary>
		/// Initialize the look and feel settings.
		/// </summary>
		private void InitLookAndFeel()
		{
			TopMost = true;
            Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
			ForeColor = GuiColors.TextareaText;
			BackColor = GuiColors.TextareaBackground;
			FormBorderStyle = FormBorderStyle.FixedSingle;
			Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
		}

        /// <summary>
		/// Displays the dialog and returns control to the caller only after the
		/// dialog is closed.
		/// </summary>
		public void DoShowDialog()
		{
            // Timers start before the visibility check, so a second call while the dialog is shown
            // restarts them.
            StartAutoCloseTimer(WAITING_TIME_OUT);
            StartQueryTimer(QUERY_INTERVAL);

		    bool lockTaken = false;
            try
            {
                // The lock plus the IsVisible flag make sure only one modal display runs at a
                // time; a nested call returns at once.
                System.Threading.Monitor.Enter(m_obj, ref lockTaken);
                if (IsVisible)
                {
                    return;
                }

                IsVisible = true;
                // Blocks until a timer sets DialogResult, which closes the modal dialog.
                ShowDialog(ViewRegistry.Instance.ApplicationForm);
                IsVisible = false;
            }
            finally
            {
                if (lockTaken)
                {
                    System.Threading.Monitor.Exit(m_obj);
                } 
            }
		}

        public bool IsVisible { get; private set; }
        
        /// <summary>
        /// Both timers are disposed here, so the instance cannot be shown again with working timers
        /// after its first close.
        /// </summary>
        private void CloseForm(object sender, EventArgs e)
        {
            queryTimer.Stop();
            queryTimer.Dispose();

            autoCloseTimer.Stop();
            autoCloseTimer.Dispose();

            // Setting DialogResult on a modal form closes it and returns from ShowDialog.
            DialogResult = DialogResult.OK;
        }

        private void CloseFormWhenBackgroundReportingServiceIdle(object sender, EventArgs e)
        {
            // Any status other than Processing counts as idle and closes the dialog.
            if (ControllerRegistry.Instance.BackgroundServiceClientController.ServiceStatus != BackgroundReportingServiceStatus.Busy)
            {
                queryTimer.Stop();
                queryTimer.Dispose();

                CloseForm(sender, e);
            } 
        }

        public void StartAutoCloseTimer(int interval)
        {
            autoCloseTimer.Interval = interval;
            autoCloseTimer.Start();
        }

        public void StartQueryTimer(int interval)
        {
            queryTimer.Interval = interval;
            queryTimer.Start();
        }
    }
}
