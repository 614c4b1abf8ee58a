/*
 * Runs a caller-supplied fixup handler over a list of studies, one study per timer tick, while a
 * small fixed dialog shows progress and an error count. Two study-destination views that only
 * change help text, and a plain serializable record, sit alongside it. The caller sets Studies and
 * subscribes OnQuickFixup before Initialize starts the timer. Each tick reads and advances index,
 * and the pause and close buttons steer the tick through the shared pauseFixup and processingFlag
 * fields.
 */
namespace ZenlaDex.QC
{
    using System;
    using System.Text;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Collections.Generic;

    using ZenlaDex;
    using ZenlaDex.Pacs;
    using ZenlaDex.Clinical;
    using ZenlaDex.Framework;
    using ZenlaDex.Pacs.Framework;
    using ZenlaDex.Pacs.Data.Web.GridInfoData;
    using LanguageResources = ZenlaDex.LanguageResources.LR;

    [Serializable]
    public class RecentSearch
    {
        private int withinLast;
        private string modality;
        private DateTime when;

        public int WithinLast
        {
            get { return withinLast; }
            set { withinLast = value; }
        }

        public string Modality
        {
            get { return modality; }
            set { modality = value; }
        }

        public DateTime When
        {
            get { return when; }
            set { when = value; }
        }

        public RecentSearch()
        {
        }
    }

    /// <summary>
    /// QuickFixupView is a form that shows a progress bar while
    /// iterating a list of studies and calling the QuickFixup event
    /// on each study.
    /// </summary>
    public class QuickFixupView : BaseFormView
    {
        public event QuickFixup OnQuickFixup;

        /// <summary>
        /// The handler reports its outcome through the ref flag, which the tick sets to false
        /// before the call, so a handler that never assigns it, or no handler at all, counts as a
        /// failure.
        /// </summary>
        public delegate void QuickFixup(object sender, PacsStudy study, ref bool success);

        private readonly Label statusLabel;
        private readonly Button pauseButton, closeButton;

        /// <summary>
        /// Created in the constructor but started only by Initialize; Dispose stops it, disposes it
        /// and sets the field to null so a second Dispose skips that work.
        /// </summary>
        private Timer fixupTimer;

        /// <summary>
        /// pauseFixup is set by the pause and close buttons. processingFlag blocks re-entry while a
        /// tick runs, and while paused it stays set so later ticks return at once until resume
        /// clears it.
        /// </summary>
        private bool pauseFixup, processingFlag;

        private List<PacsStudy> studies;
        public List<PacsStudy> Studies
        {
            set { studies = value; }
            get { return studies; }
        }

        /// <summary>
        /// index is the position of the next study to process and also feeds the progress text;
        /// fixupErrors counts studies whose handler reported failure.
        /// </summary>
        private int index, fixupErrors;

        #region Constructors

        public QuickFixupView()
            : base()
        {
            this.Size = new Size(400, 150);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Text = LanguageResources.GetString("LR_QUICK_FIXUP_STATUS"); ;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.KeyPress += new KeyPressEventHandler(this.QuickFixupView_KeyPress);
            this.BackColor = GuiColors.WorklistLightBackground;

            this.Icon = GraphicsResources.ImpaxGraphics.GetIcon("ICON_Application.ico");

            this.Font = GuiFonts.NormalRegular(this);

            this.statusLabel = new Label();
            this.statusLabel.AutoSize = true;
            this.statusLabel.ForeColor = GuiColors.QcSearchLabelForeColor;
            this.statusLabel.Text = LanguageResources.GetString("LR_WAITING") + "...";
            this.Controls.Add(this.statusLabel);

            this.pauseButton = new Button();
            this.pauseButton.Text = LanguageResources.GetString("LR_PAUSE");
            this.pauseButton.ForeColor = GuiColors.ButtonForeColor;
            this.pauseButton.BackColor = GuiColors.ButtonBackColor;

            this.pauseButton.Click += new EventHandler(this.pauseButton_Click);
            GuiUtilities.SizeButton(this, this.pauseButton);
            this.Controls.Add(this.pauseButton);

            this.closeButton = new Button();
            this.closeButton.Text = LanguageResources.GetString("LR_CLOSE");
            this.closeButton.ForeColor = GuiColors.ButtonForeColor;
            this.closeButton.BackColor = GuiColors.ButtonBackColor;
            this.closeButton.Click += new EventHandler(this.closeButton_Click);
            GuiUtilities.SizeButton(this, this.closeButton);
            this.Controls.Add(this.closeButton);

            this.fixupTimer = new Timer();
            this.fixupTimer.Interval = 1000;
            this.fixupTimer.Tick += new EventHandler(this.fixupTimer_Tick);

            this.Layout += new LayoutEventHandler(this.QuickFixupView_Layout);
        }

        #endregion Constructors

        // overriden methods

        public override bool Initialize()
        {
            this.fixupTimer.Start();
            return true;
        }

        public override void ShutDown()
        {
            this.OnQuickFixup = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.fixupTimer != null)
            {
                this.fixupTimer.Stop();
                this.fixupTimer.Dispose();
                this.fixupTimer = null;
            }

            base.Dispose(disposing);
        }

        // event handlers

        private void pauseButton_Click(object sender, EventArgs e)
        {
            if (this.pauseFixup)
            {
                // Resuming also clears processingFlag, which the paused tick left set; without
                // this the tick handler would keep returning at its first check and processing
                // would never continue.
                this.pauseButton.Text = LanguageResources.GetString("LR_PAUSE");
                this.pauseFixup = false;
                this.processingFlag = false;
            }
            else
            {
                this.pauseButton.Text = LanguageResources.GetString("LR_RESUME");
                this.pauseFixup = true;
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // With the pause flag set first, any tick that starts before the form is gone returns
            // without calling the handler.
            this.pauseFixup = true;
            this.Close();
        }

        private void QuickFixupView_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character 27 is the Escape key, which closes the dialog the same way as the close
            // button; that handler never reads the null event arguments.
            if (e.KeyChar == (char)27)
            {
                this.closeButton_Click(this, null);
            }
        }

        private void QuickFixupView_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            this.statusLabel.Location = new Point(10, 10);
            // Close sits 10 pixels in from the bottom-right corner and pause 10 pixels to its left
            // on the same row; with a 384 by 111 client area and 75 by 23 buttons, close lands at
            // (299, 78) and pause at (214, 78).
            this.closeButton.Location = new Point(ClientSize.Width - this.closeButton.Width - 10, ClientSize.Height - this.closeButton.Height - 10);
            this.pauseButton.Location = new Point(this.closeButton.Left - this.pauseButton.Width - 10, this.closeButton.Top);

            this.ResumeLayout();
        }

        private void fixupTimer_Tick(object sender, EventArgs e)
        {
            // Application.DoEvents below lets further ticks fire while this one is still working,
            // so this check keeps them from starting a second study at the same time.
            if (this.processingFlag)
            {
                return;
            }

            this.processingFlag = true;

            if (this.pauseFixup)
            {
                // processingFlag is left set on this path and only the resume branch of the pause
                // button clears it, so the close button is enabled once per pause.
                this.closeButton.Enabled = true;
                return;
            }

            // The label shows a 1-based position: with index 0 and five studies it passes 1 and 5.
            this.closeButton.Enabled = false;
            this.statusLabel.Text = LanguageResources.GetString("LR_PROCESSING_BLAH_OF_BLAH", (this.index + 1).ToString(), this.studies.Count.ToString()) + ", " + LanguageResources.GetString("LR_ERRORS") + ": " + this.fixupErrors.ToString();

            this.Update();
            // Repaints and pumps messages before the handler call so the new status and button
            // states show and button clicks are handled.
            Application.DoEvents();

            PacsStudy study = this.studies[this.index];

            // A null entry skips the handler and is not counted as an error, but index still
            // advances past it.
            if (study != null)
            {
                bool success = false;

                if (this.OnQuickFixup != null)
                {
                    this.OnQuickFixup(this, study, ref success);
                }

                if (!success)
                {
                    ++this.fixupErrors;
                }
            }

            ++this.index;

            // At the end the final status shows index itself, for example 5 of 5, rather than
            // index + 1; pause is disabled and close re-enabled since no work is left.
            if (this.index == this.studies.Count)
            {
                this.fixupTimer.Stop();
                this.statusLabel.Text = LanguageResources.GetString("LR_PROCESSING_BLAH_OF_BLAH", this.index.ToString(), this.studies.Count.ToString()) + ", " + LanguageResources.GetString("LR_ERRORS") + ": " + this.fixupErrors.ToString();
                this.pauseButton.Enabled = false;
                this.closeButton.Enabled = true;
            }

            this.processingFlag = false;
        }
    }

    /// <summary>
    /// QC split study destination only differs from the parent in the 
    /// help information specific to the split.
    /// </summary>
    public class QcSplitStudyDestination : QcStudyDestination
    {
        public QcSplitStudyDestination()
            : base()
        {
        }

        public override bool Initialize()
        {
            // Both search panels get the same split help title and text before the base
            // initialization runs and its result is returned.
            this.searchRis.HelpTitle = LanguageResources.GetString("LR_SPLIT_INFORMATION");
            this.searchRis.HelpText = LanguageResources.GetString("LR_SPLIT_HELP");
            this.searchPacs.HelpTitle = LanguageResources.GetString("LR_SPLIT_INFORMATION");
            this.searchPacs.HelpText = LanguageResources.GetString("LR_SPLIT_HELP");

            return base.Initialize();
        }
    }

    /// <summary>
    /// QC fixup study destination only differs from QC Search by not
    /// having any some of the PACS Study oriented information displayed. 
    /// </summary>
    public class QcFixupStudyDestination : QcStudyDestination
    {
        public QcFixupStudyDestination()
            : base()
        {
            // Hides the two inherited PACS study labels and leaves the rest of the destination
            // layout unchanged.
            this.pacsStudyLabel.Visible = false;
            this.newPacsStudyLabel.Visible = false;
        }

        public override bool Initialize()
        {
            this.searchRis.HelpTitle = LanguageResources.GetString("LR_FIXUP_INFORMATION");
            this.searchRis.HelpText = LanguageResources.GetString("LR_FIXUP_HELP");
            this.searchPacs.HelpTitle = LanguageResources.GetString("LR_FIXUP_INFORMATION");
            this.searchPacs.HelpText = LanguageResources.GetString("LR_FIXUP_HELP");

            return base.Initialize();
        }
    }
}
