/*
 * Runs the yes/no dialog shown when an embedded reporting session ends. The single shared form is
 * shown modally by DoShowDialog. Each showing first picks its title, body text and buttons from
 * the current reporting state and dictation mode. The form resizes itself to fit the body text. An
 * optional timer can close it with OK, which counts as Yes. The button OK/Cancel results are
 * mapped to the Result enum.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.GraphicsResources;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.TextArea.EmbeddedReporting.Addendum;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.EndSessionDialog
{
    /// <summary>
    /// Shown when EmbeddedReportingLive or EmbeddedReportingReadOnly is closed.
    /// </summary>
    internal class EndSessionDialog : BaseFormView
    {
        /// <summary>
        /// Yes comes from DialogResult.OK, given by the Yes button or the auto-close timer. No
        /// comes from any other result, including the No button's Cancel.
        /// </summary>
        internal enum Result
        {
            Yes,
            No
        }
        /// <summary>
        /// Lock object that makes the IsVisible check-and-set in DoShowDialog a single step.
        /// </summary>
        private object m_obj = new object();
        private System.Windows.Forms.RichTextBox rtbBodyText;
        private System.Windows.Forms.Button buttonNo;
        private System.Windows.Forms.Button buttonYes;
        // Button, control and form height and width constants
        private const int BUTTON_WIDTH = 40;
        private const int CLIENT_WIDTH = 450;
        private const int BUTTON_HEIGHT = 25;
        private const int BUTTON_SPACE = 10;
        
        /// <summary>
        /// The one shared instance, reused for every showing, so every text and visibility must be
        /// set again before each showing.
        /// </summary>
        public static readonly EndSessionDialog Instance = new EndSessionDialog();

        /// <summary>
        /// A Windows Forms timer, so Tick and CloseForm run on the UI thread.
        /// </summary>
        private readonly Timer timer;

        private EndSessionDialog()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it styles the buttons created there.
            InitLookAndFeel();
            timer = new Timer();
            timer.Tick += CloseForm;
        }

        /// <summary>
        /// Initialize the Component with a YES- and NO-Button
        /// </summary>
        private void InitializeComponent()
        {
            rtbBodyText = new System.Windows.Forms.RichTextBox();
            this.buttonNo = new System.Windows.Forms.Button();
            this.buttonYes = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rtbBodyText
            // 
            this.rtbBodyText.Location = new System.Drawing.Point(8, 8);
            this.rtbBodyText.Name = "rtbBodyText";
            this.rtbBodyText.Size = new System.Drawing.Size(430, 50);
            this.rtbBodyText.TabIndex = 1;
            this.rtbBodyText.AutoSize = true;
            this.rtbBodyText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbBodyText.DetectUrls = false;
            this.rtbBodyText.ReadOnly = true;
            this.rtbBodyText.TabStop = false;
            this.rtbBodyText.ContentsResized += new System.Windows.Forms.ContentsResizedEventHandler(rtbBodyText_ContentsResized);
            this.rtbBodyText.ForeColor = GuiColors.TextareaText;
            this.rtbBodyText.BackColor = GuiColors.TextareaBackground;
            // 
            // buttonNo
            // 
            this.buttonNo.Anchor =
                System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonNo.Location = new System.Drawing.Point(400, 88);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(BUTTON_WIDTH, BUTTON_HEIGHT);
            this.buttonNo.TabIndex = 2;

            // 
            // buttonYes
            // 
            this.buttonYes.Anchor =
                System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonYes.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonYes.Location = new System.Drawing.Point(buttonNo.Location.X - BUTTON_SPACE - BUTTON_WIDTH,buttonNo.Top);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(BUTTON_WIDTH, BUTTON_HEIGHT);
            this.buttonYes.TabIndex = 3;
            // 
            // EndSessionDialog
            // 
            this.Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            this.ClientSize = new System.Drawing.Size(CLIENT_WIDTH, 118);
            this.ControlBox = false;
            this.Controls.Add(this.rtbBodyText);
            this.Controls.Add(this.buttonYes);
            this.Controls.Add(this.buttonNo);
            this.Layout += this.EndSessionDialog_Layout;
            this.Name = "EndSessionDialog";
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Adjust the form size to the new text height
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rtbBodyText_ContentsResized(object sender, ContentsResizedEventArgs e)
        {
            // NewRectangle.Height is the height the text content needs, not the control's current
            // height.
            ResizeForMessage(e.NewRectangle.Height);
        }
        /// <summary>
        /// Adjust the form size to the new text height
        /// </summary>
        /// <param name="newHeight"></param>
        private void ResizeForMessage(int newHeight)
        {
            // Never shrinks below 64, so a one-line message still leaves a reasonable dialog.
            rtbBodyText.Height = Math.Max(64, newHeight);

            // Height of the title bar and borders, added back because Height is the outer form
            // height.
            int bottomBorderHeight = Height - ClientSize.Height;

            GuiUtilities.SizeButton(this, buttonYes);
            GuiUtilities.SizeButton(this, buttonNo);

            // Example: with newHeight 30 the box is 64 high and its Bottom is 8 + 64 = 72. If the
            // buttons stay 25 high, Height becomes 72 + 8 + 25 + 20 + border.
            Height = rtbBodyText.Bottom + 8 + buttonNo.Height + 20 + bottomBorderHeight;

            // Right-aligns No inside the client area, 10 below the text. With a 450 client width
            // and 40-wide buttons it lands at X = 400, and Yes at 350.
            buttonNo.Location = new System.Drawing.Point(ClientSize.Width - BUTTON_SPACE - buttonNo.Width,
                rtbBodyText.Bottom+BUTTON_SPACE );

            buttonYes.Location = new System.Drawing.Point(buttonNo.Left - BUTTON_SPACE - buttonYes.Width, buttonNo.Top);

        }

        /// <summary>
        /// To ensure that the buttons are positioned correctly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EndSessionDialog_Layout(Object sender, LayoutEventArgs e)
        {
            // Repeats the placement from ResizeForMessage on each layout pass, so the buttons
            // follow the client width and the text bottom.
            buttonNo.Location = new System.Drawing.Point(ClientSize.Width - BUTTON_SPACE - buttonNo.Width,
                 rtbBodyText.Bottom + BUTTON_SPACE);
            buttonYes.Location = new System.Drawing.Point(buttonNo.Left - BUTTON_SPACE - buttonYes.Width, buttonNo.Top);
        }

        private void InitLookAndFeel()
        {
            TopMost = true;

            Font = GuiFonts.NormalRegular(ApplicationConfiguration.Current.GuiSetup.ShowListOnWhichScreen);
            ForeColor = GuiColors.TextareaText;
            BackColor = GuiColors.TextareaBackground;

            FormBorderStyle = FormBorderStyle.FixedDialog;

            Icon = ImpaxGraphics.GetIcon("ICON_Application.ico");
            // Gives the Yes button initial focus.
            buttonYes.Select();

            buttonNo.BackColor = GuiColors.ButtonBackColor;
            buttonNo.ForeColor = GuiColors.ButtonForeColor;

            buttonYes.BackColor = GuiColors.ButtonBackColor;
            buttonYes.ForeColor = GuiColors.ButtonForeColor;
        }
        
        /// <summary>
        /// Shows Embedded Reporting session end dialog, DO NOT SHOW THIS DIALOG FROM ANOTHER FORM.
        /// </summary>
        public Result DoShowDialog()
        {
            // Defaults to OK, so a call made while the dialog is already showing returns Yes at
            // once without showing it again.
            DialogResult dialogResult = DialogResult.OK;

            lock (m_obj)
            {
                if (!IsVisible)
                {
                    IsVisible = true;

                    SetLanguageStrings();

                    // Blocks until the No or Yes button or CloseForm sets a DialogResult; the main
                    // application form is the owner.
                    dialogResult = ShowDialog(ViewRegistry.Instance.ApplicationForm);

                    // The auto-close interval belongs to this showing only.
                    timer.Stop();

                    // Cleared only after the modal loop ends, so the next call can show the dialog
                    // again.
                    IsVisible = false;
                }
            }

            if (dialogResult != DialogResult.OK)
                return Result.No;
            return Result.Yes;
        }

        #region LanguageStrings

        /// <summary>
        /// Sets the title and body text in three branches. The first covers a new inline addendum,
        /// or a prior viewed over one. The second covers any other addendum state, directly or as
        /// the deep-history state of an original-report or prior view. The third covers everything
        /// else. Inside each branch the current dictation mode picks the wording.
        /// </summary>
        private void SetLanguageStrings()
        {
            buttonYes.Text = LR.GetString("LR_YES");
            buttonNo.Text = LR.GetString("LR_NO");
            // Resets visibility because an earlier showing of this shared form may have hidden
            // Yes.
            buttonYes.Visible = true;

            if (EmbeddedReportingContext.Instance.CurrentState is AbstractNewInlineAddendumState ||
                (EmbeddedReportingContext.Instance.CurrentState is ViewPriorState &&
                 EmbeddedReportingContext.Instance.CurrentState.PreviousState is AbstractNewInlineAddendumState))
            {
                Text = LR.GetString("LR_END_SESSION_DIALOG_TITLE_ADDENDUM");
                rtbBodyText.Text = LR.GetString("LR_END_SESSION_DIALOG_BODY_TEXT_ADDENDUM");
            }
            else if ((EmbeddedReportingContext.Instance.CurrentState is AddendumBaseState) ||
                (EmbeddedReportingContext.Instance.CurrentState is AbstractViewOriginalReportTabOrPriorState &&
                 ((AbstractViewOriginalReportTabOrPriorState)EmbeddedReportingContext.Instance.CurrentState).DeepHistoryState is AddendumBaseState))
            {
                // In reading mode the wording also depends on whether the application is exiting.
                if (ControllerRegistry.Instance.TypedOrOnlineController.Model.CurrentDictationMode ==
                    DictationMode.ReadingMode)
                {
                    if (EndSessionDialogController.IsApplicationExiting)
                    {
                        rtbBodyText.Text =
                         LR.GetString("LR_END_SESSION_DIALOG_TEXT_EXTENDED_ADDENDUM_DICTATION");
                        Text = LR.GetString("LR_END_SESSION_DIALOG_TITLE_EXTENDED_ADDENDUM");
                    }
                    else
                    {
                        // Informational variant: the lone OK button is really buttonNo with a
                        // Cancel result, so closing it returns Result.No.
                        rtbBodyText.Text = LR.GetString("LR_FINISH_DICTATION");
                        Text = LR.GetString("LR_FINISH_DICTATE");
                        buttonNo.Text = LR.GetString("LR_OK");
                        buttonYes.Visible = false;
                    }
                }
                else if (ControllerRegistry.Instance.TypedOrOnlineController.Model.CurrentDictationMode ==
                         DictationMode.AutomaticallyAccept ||
                         ControllerRegistry.Instance.TypedOrOnlineController.Model.CurrentDictationMode ==
                         DictationMode.DictationPreview)
                {
                    rtbBodyText.Text =
                        LR.GetString("LR_END_SESSION_DIALOG_TEXT_EXTENDED_ADDENDUM_DICTATION");
                    Text = LR.GetString("LR_END_SESSION_DIALOG_TITLE_EXTENDED_ADDENDUM");
                }
                else
                {
                    rtbBodyText.Text = LR.GetString("LR_END_SESSION_DIALOG_TEXT_EXTENDED_ADDENDUM");
                    Text = LR.GetString("LR_END_SESSION_DIALOG_TITLE_EXTENDED_ADDENDUM");
                }
            }
            else
            {
                // Reading mode outside EditReportState; other states fall through to the checks
                // below.
                if ((ControllerRegistry.Instance.TypedOrOnlineController.Model.CurrentDictationMode ==
                     DictationMode.ReadingMode) && !
                    (EmbeddedReportingContext.Instance.CurrentState is EditReportState))
                {
                    // With suspend enabled or the application exiting, the normal end-session
                    // question is asked; otherwise only the OK notice is shown.
                    if (ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.SuspendEnabled ||
                        EndSessionDialogController.IsApplicationExiting)
                    {
                        rtbBodyText.Text = LR.GetString("LR_END_SESSION_DIALOG_BODY_TEXT");
                        Text = LR.GetString("LR_END_SESSION_DIALOG_TITLE");
                    }
                    else
                    {
                        rtbBodyText.Text = LR.GetString("LR_FINISH_DICTATION");
                        Text = LR.GetString("LR_FINISH_DICTATE");
                        buttonNo.Text = LR.GetString("LR_OK");
                        buttonYes.Visible = false;
                    }
                }
                else if (ControllerRegistry.Instance.TypedOrOnlineController.Model.CurrentDictationMode ==
                         DictationMode.AutomaticallyAccept ||
                         ControllerRegistry.Instance.TypedOrOnlineController.Model.CurrentDictationMode ==
                         DictationMode.DictationPreview)
                {
                    rtbBodyText.Text = LR.GetString("LR_END_SESSION_DIALOG_BODY_TEXT");
                    Text = LR.GetString("LR_END_SESSION_DIALOG_TITLE");
                }
                else
                {
                    // Every other dictation mode gets the typed-report wording.
                    rtbBodyText.Text = LR.GetString("LR_END_SESSION_DIALOG_BODY_TEXT_TYPED");
                    Text = LR.GetString("LR_END_SESSION_DIALOG_TITLE_TYPED");
                }
            }
        }

        #endregion
        
        /// <summary>
        /// True if form is visible.
        /// </summary>
        public bool IsVisible
        {
            // A separate flag from Form.Visible, set only by DoShowDialog around the modal
            // showing.
            get;
            private set;
        }

        /// <summary>
        /// Close the form if enough time has passed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CloseForm(object sender, EventArgs e)
        {
            timer.Stop();
            timer.Dispose();

            // Setting DialogResult on a modal form closes it, so DoShowDialog returns Result.Yes.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Closes the dialog with OK after the given interval in milliseconds.
        /// </summary>
        /// <param name="interval">Interval in milliseconds</param>
        public void StartAutoCloseTimer(int interval)
        {
            // Windows Forms rejects intervals below 1 ms. DoShowDialog stops the timer when the
            // dialog closes, so the interval applies to one showing only.
            timer.Interval = interval;
            timer.Start();
        }
    }
}
