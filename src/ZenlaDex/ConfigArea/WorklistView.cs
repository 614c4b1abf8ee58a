/*
 * Provides a configuration panel for worklist polling. It copies check-box and polling-interval
 * values into a WorklistBehaviour and raises BehaviourUpdated after each user change. Refresh
 * pushes the current Behaviour into the controls and holds the inRefresh flag so those writes are
 * not echoed back as updates. ValidatePollFreqMin marks the interval box with an error and raises
 * ValidationFailed when it is non-numeric or below 60 while enabled. ResetErroredValues restores
 * the last accepted text from lastValidPollingFrequency. The Layout handler stacks all controls
 * vertically, and its positions replace those set in InitializeComponent.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.Framework;
using System.Data;
using ZenlaDex;
using ZenlaDex.ConfigArea;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;
using log4net;

using ZenlaDex.Ris.Framework;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// VUI for configuring the worklist
	/// </summary>
	class WorklistView : BaseComponentViewWithErrorProvider
	{
        public delegate void BehaviourUpdatedHandler(object sender, WorklistBehaviour behaviour, System.EventArgs args);
        private BehaviourUpdatedHandler bu_handler;
        /// <summary>
        /// Subscribers receive the view's Behaviour object after each user edit, and that object
        /// already holds the new values.
        /// </summary>
        public event BehaviourUpdatedHandler BehaviourUpdated
        {
            add { bu_handler = (BehaviourUpdatedHandler)Delegate.Combine(bu_handler, value); }
            remove { bu_handler = (BehaviourUpdatedHandler)Delegate.Remove(bu_handler, value); }
        }
        
        public delegate void DelegateValidationFailed(object sender, string reason, string preferenceName);
        private DelegateValidationFailed dvf_handler;
        /// <summary>
        /// Raised by ValidatePollFreqMin with the text box as sender, the localised message, and
        /// the fixed preference name "worklists".
        /// </summary>
        public event DelegateValidationFailed ValidationFailed
        {
            add { dvf_handler = (DelegateValidationFailed)Delegate.Combine(dvf_handler, value); }
            remove { dvf_handler = (DelegateValidationFailed)Delegate.Remove(dvf_handler, value); }
        }
       
        // log4net Logger instance
        static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType.FullName);
        /// <summary>
        /// Backing field for inRefresh. While it is true, controlStateChanged does not write to
        /// Behaviour or raise BehaviourUpdated.
        /// </summary>
        private bool refreshing = false;
        private WorklistBehaviour behaviour = null;
        //data
        private string lastValidPollingFrequency = "";
        

		//controls
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.CheckBox chkKeepUpToDate;
        private System.Windows.Forms.CheckBox chkReportSignOffAuthentication;
        private System.Windows.Forms.TextBox txtPollingFrequency;
        private System.Windows.Forms.Label labelPollingFrequencyPrefix;
        private System.Windows.Forms.Label labelLocalHint;
        private System.Windows.Forms.Label labelOtherHint;
        private System.Windows.Forms.Label labelPollingFrequencySuffix;
        private System.Windows.Forms.CheckBox chkIncludeRonds;
        private System.Windows.Forms.Label scaryLabel;

        #region Construction / Destruction
		internal WorklistView() : base()
		{
			// The designer controls must exist before the setup methods below touch them.
			// scaryLabel is created here because it is not part of InitializeComponent.
			InitializeComponent();

            // Fill the label.
            this.scaryLabel = new Label();
            this.scaryLabel.AutoSize = true;
            this.scaryLabel.Text = LR.GetString("LR_AUTOMATIC_REFRESH_WARNING");
            this.scaryLabel.ForeColor = GuiColors.LabelForeColor;
            base.Controls.Add(this.scaryLabel);


			// Handlers are attached before SetupLRStrings runs. SetupLRStrings only sets texts and
			// computes hints from the initial "0", so both hints start at 0.
			SetupEventHandlers();
			SetupFontsAndColours();
			SetupControls();
			SetupLRStrings();

			PerformLayout();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // Dropping the invocation lists releases subscribers so the disposed view no
                // longer keeps them referenced.
                this.bu_handler = null;
                this.dvf_handler = null;
            }
            base.Dispose(disposing);
        }
        #endregion Construction / Destruction

        #region InitializeComponent
        private void InitializeComponent()
        {
                this.chkKeepUpToDate = new System.Windows.Forms.CheckBox();
                this.chkReportSignOffAuthentication = new System.Windows.Forms.CheckBox();
                this.txtPollingFrequency = new System.Windows.Forms.TextBox();
                this.labelPollingFrequencyPrefix = new System.Windows.Forms.Label();
                this.labelPollingFrequencySuffix = new System.Windows.Forms.Label();
                this.labelLocalHint = new System.Windows.Forms.Label();
                this.labelOtherHint = new System.Windows.Forms.Label();
                this.chkIncludeRonds = new System.Windows.Forms.CheckBox();
                this.SuspendLayout();

                this.chkKeepUpToDate.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
                this.chkKeepUpToDate.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
                this.chkKeepUpToDate.Location = new System.Drawing.Point(8, 8);
                this.chkKeepUpToDate.Name = "chkKeepUpToDate";
                this.chkKeepUpToDate.Size = new System.Drawing.Size(216, 32);
                this.chkKeepUpToDate.TabIndex = 0;
                this.chkKeepUpToDate.Text = "chkKeepUpToDate";
                this.chkKeepUpToDate.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            
                this.txtPollingFrequency.Location = new System.Drawing.Point(40, 96);
                this.txtPollingFrequency.Name = "txtPollingFrequency";
                this.txtPollingFrequency.Size = new System.Drawing.Size(40, 30);
                this.txtPollingFrequency.TabIndex = 1;
                this.txtPollingFrequency.Text = "0";

                this.labelPollingFrequencyPrefix.Location = new System.Drawing.Point(32, 48);
                this.labelPollingFrequencyPrefix.Name = "labelPollingFrequencyPrefix";
                this.labelPollingFrequencyPrefix.Size = new System.Drawing.Size(272, 32);
                this.labelPollingFrequencyPrefix.TabIndex = 2;
                this.labelPollingFrequencyPrefix.Text = "labelPollingFrequencyPrefix";
            
                this.labelPollingFrequencySuffix.Location = new System.Drawing.Point(88, 96);
                this.labelPollingFrequencySuffix.Name = "labelPollingFrequencySuffix";
                this.labelPollingFrequencySuffix.Size = new System.Drawing.Size(272, 32);
                this.labelPollingFrequencySuffix.TabIndex = 3;
                this.labelPollingFrequencySuffix.Text = "labelPollingFrequencySuffix";
            
                this.labelLocalHint.Location = new System.Drawing.Point(40, 144);
                this.labelLocalHint.Name = "labelLocalHint";
                this.labelLocalHint.Size = new System.Drawing.Size(272, 32);
                this.labelLocalHint.TabIndex = 4;
                this.labelLocalHint.Text = "labelLocalHint";
            
                this.labelOtherHint.Location = new System.Drawing.Point(40, 176);
                this.labelOtherHint.Name = "labelOtherHint";
                this.labelOtherHint.Size = new System.Drawing.Size(272, 32);
                this.labelOtherHint.TabIndex = 5;
                this.labelOtherHint.Text = "labelOtherHint";
         
                this.chkIncludeRonds.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
                this.chkIncludeRonds.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
                this.chkIncludeRonds.Location = new System.Drawing.Point(8, 232);
                this.chkIncludeRonds.Name = "chkIncludeRonds";
                this.chkIncludeRonds.Size = new System.Drawing.Size(216, 32);
                this.chkIncludeRonds.TabIndex = 0;
                this.chkIncludeRonds.Text = "chkIncludeRonds";
                this.chkIncludeRonds.TextAlign = System.Drawing.ContentAlignment.TopLeft;

                this.chkReportSignOffAuthentication.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
                this.chkReportSignOffAuthentication.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
                this.chkReportSignOffAuthentication.Location = new System.Drawing.Point(8, 50);
                this.chkReportSignOffAuthentication.Name = "chkReportSignOffAuthentication";
                this.chkReportSignOffAuthentication.Size = new System.Drawing.Size(216, 32);
                this.chkReportSignOffAuthentication.TabIndex = 6;
                this.chkReportSignOffAuthentication.Text = "chkReportSignOffAuthentication";
                this.chkReportSignOffAuthentication.TextAlign = System.Drawing.ContentAlignment.TopLeft;
                this.chkReportSignOffAuthentication.Checked = false;
                this.chkReportSignOffAuthentication.Visible = false;

                this.Controls.Add(this.labelOtherHint);
                this.Controls.Add(this.labelLocalHint);
                this.Controls.Add(this.labelPollingFrequencySuffix);
                this.Controls.Add(this.txtPollingFrequency);
                this.Controls.Add(this.labelPollingFrequencyPrefix);
                this.Controls.Add(this.chkKeepUpToDate);
                this.Controls.Add(this.chkIncludeRonds);
                this.Controls.Add(this.chkReportSignOffAuthentication);
                this.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                this.Name = "WorklistView";
                this.Size = new System.Drawing.Size(800, 456);

                this.ResumeLayout(false);
        }
        #endregion InitializeComponent

        #region PublicController 
        public WorklistBehaviour Behaviour
        {
            get { return behaviour; }
            set { behaviour = value; }
        }

        /// <summary>
        /// Pushes Behaviour into the controls. A null Behaviour gives unchecked boxes and an
        /// interval of 300. Any exception is logged and swallowed, and the finally block always
        /// clears inRefresh and restores the cursor.
        /// </summary>
        public override void Refresh()
        {
            inRefresh = true;
            try
            {
                if (Behaviour != null)
                {
                    chkIncludeRonds.Checked = Behaviour.IncludeRonds;
                    chkReportSignOffAuthentication.Checked = Behaviour.ReportSignOffAuthenticationRequired;
                    chkKeepUpToDate.Checked = Behaviour.KeepUpToDate;
                    txtPollingFrequency.Text = Behaviour.PollingFrequency.ToString();
                }
                else
                {
                    this.chkIncludeRonds.Checked = false;
                    this.chkReportSignOffAuthentication.Checked = false;
                    chkKeepUpToDate.Checked = false;
                    txtPollingFrequency.Text = "300";
                }

                // The interval box is editable only while automatic refresh is on. This also makes
                // ValidatePollFreqMin skip the numeric check when the option is off.
                txtPollingFrequency.Enabled = chkKeepUpToDate.Checked;
                lastValidPollingFrequency = txtPollingFrequency.Text;

                base.Refresh();
            }
            catch (Exception e)
            {
                log.Error("Refresh()Unable to refresh worklist view", e);
            }
            finally
            {
                inRefresh = false;
            }
        }

        /// <summary>
        /// The validation controls will fire events when controls are validated by
        /// the user.  Controls that fail validation will bring up an error message
        /// </summary>
        public void ValidateForm()
        {
            // The snapshot is advanced only on success, so an invalid entry never becomes the
            // value that ResetErroredValues restores.
            if (ValidatePollFreqMin())
            {
                lastValidPollingFrequency = txtPollingFrequency.Text;
            }
        }

        public void ResetErroredValues()
        {
            // A non-empty error string on the box means the last validation failed.
            if (this.errProvider.GetError(txtPollingFrequency) != "")
            {
                txtPollingFrequency.Text = lastValidPollingFrequency;
            }
        }

        /// <summary>
        /// Setting this flag also switches the control's cursor, so the wait cursor shows for
        /// exactly as long as Refresh runs.
        /// </summary>
        private bool inRefresh
        {
            get { return refreshing; }
            set
            {
                refreshing = value;
                if (refreshing)
                    this.Cursor = Cursors.WaitCursor;
                else
                    this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Copies all control states into Behaviour and creates one if none was assigned. The three
        /// check boxes are always copied. The interval is copied only if the text parses: negatives
        /// are clamped to 0, and for non-numeric or empty text the previous PollingFrequency is
        /// kept.
        /// </summary>
        private void UpdateBehaviour()
        {
            if (Behaviour == null)
            {
                Behaviour = new WorklistBehaviour();
            }

            Behaviour.KeepUpToDate = chkKeepUpToDate.Checked;
            Behaviour.ReportSignOffAuthenticationRequired = chkReportSignOffAuthentication.Checked;
            Behaviour.IncludeRonds = chkIncludeRonds.Checked;
            object i = txtPollingFrequency.Text;
            int j = 0;
            try
            {
                j = Convert.ToInt32(i);

                if (j < 0)
                {
                    j = 0;
                }

                Behaviour.PollingFrequency = j;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Valid means the box is disabled or holds an integer of at least 60. For example, "45"
        /// fails, "120" passes, and "abc" fails through the catch. Because of short-circuit
        /// evaluation, text in a disabled box is never parsed.
        /// </summary>
        private bool ValidatePollFreqMin()
        {
            bool bIsValid = true;
            try
            {
                if (txtPollingFrequency.Enabled && Convert.ToInt32(txtPollingFrequency.Text) <= 59)
                {
                    bIsValid = false;
                }
            }
            catch
            {
                bIsValid = false;
            }

            // The data is valid
            if (bIsValid)
            {
                errProvider.SetError(txtPollingFrequency, "");
            }
            // The data is not valid
            else
            {
                // The format argument 59 is the exclusive lower bound, matching the <= 59 test
                // above.
                string strError = LR.GetString("LR_VIEW_ERROR_INVALID_NUMBER") + "  " +
                                    LR.GetString("LR_VIEW_ERROR_GREATER_BLAH_REQ", ((Int32)59).ToString());
                // The error is cleared first and then set again with the message.
                errProvider.SetError(txtPollingFrequency, "");
                errProvider.SetError(txtPollingFrequency, strError);
                if (dvf_handler != null)
                {
                    dvf_handler(txtPollingFrequency, strError, "worklists");
                }
            }

            return bIsValid;

        }
        #endregion PublicController


        #region Setup / Overrides
        private void SetupEventHandlers()
        {
            // TextChanged on the box and CheckedChanged on every check box share one handler, so
            // each keystroke updates Behaviour and notifies subscribers. Validated runs the range
            // check only when focus leaves the box.
            this.Layout += new LayoutEventHandler(WorklistView_Layout);
            chkKeepUpToDate.CheckedChanged += new EventHandler(controlStateChanged);
            txtPollingFrequency.Validated += new EventHandler(txtPollingFrequency_Validated);
            txtPollingFrequency.TextChanged += new EventHandler(controlStateChanged);
            chkIncludeRonds.CheckedChanged += new EventHandler(controlStateChanged);
            chkReportSignOffAuthentication.CheckedChanged += new EventHandler(controlStateChanged);
        }

        private void SetupFontsAndColours()
        {
            this.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(this);
            this.ForeColor = GuiColors.ConfigAreaRegularTextColor;
            this.BackColor = GuiColors.ConfigAreaBackground;
        }

        private void SetupLRStrings()
        {
            this.chkKeepUpToDate.Text = LR.GetString("LR_KEEP_WORKLIST_UPTODATE");
            this.labelPollingFrequencyPrefix.Text = LR.GetString("LR_WORKLIST_POLLING_FREQUENCY");
            this.labelPollingFrequencySuffix.Text = LR.GetString("LR_STATS_SECONDS");
            this.chkIncludeRonds.Text = LR.GetString("LR_INCLUDE_RONDS");
            this.chkReportSignOffAuthentication.Text = LR.GetString("LR_REPORT_SIGN_OFF_AUTHENTICATION_REQUIRED");

            SetupLRHintStrings();
        }

        /// <summary>
        /// Fills both hint labels from the typed interval. The local hint shows the value itself
        /// and the other hint shows three times it. For example, "120" gives 120 and 360. Empty or
        /// unparsable text gives 0 for both.
        /// </summary>
        private void SetupLRHintStrings()
        {
            int i = 0;
            int j = 0;
            if (txtPollingFrequency.Text.Length > 0)
            {
                try
                {
                    i = Convert.ToInt32(txtPollingFrequency.Text);
                }
                catch
                {
                    i = 0;
                }

                j = (i * 3);
            }
            this.labelLocalHint.Text = LR.GetString("LR_LOCAL_SYSTEM_UPDATES_HINT", i.ToString());
            this.labelOtherHint.Text = LR.GetString("LR_OTHER_SOURCES_UPDATES_HINT", j.ToString());
        }

        private void SetupControls()
        {
            this.txtPollingFrequency.AutoSize = true;
            // Three digits cap the interval at 999, so the accepted range is 60 to 999.
            txtPollingFrequency.MaxLength = 3;

            this.chkKeepUpToDate.TextAlign = ContentAlignment.TopLeft;
            this.chkKeepUpToDate.CheckAlign = ContentAlignment.TopLeft;

            this.chkReportSignOffAuthentication.TextAlign = ContentAlignment.TopLeft;
            this.chkReportSignOffAuthentication.CheckAlign = ContentAlignment.TopLeft;

            // The sign-off check box can only be ticked when the RisUtilities query returns true.
            // It is also hidden in InitializeComponent.
            if (RisUtilities.Instance.QueryForDalmetroRis())
            {
                this.chkReportSignOffAuthentication.Enabled = true;
            }
            else
            {
                this.chkReportSignOffAuthentication.Enabled = false;
            }


            this.labelPollingFrequencySuffix.TextAlign = ContentAlignment.MiddleLeft;
        }

        private void SetupHintVisibilities()
        {
            // Both hints appear only when the site is enterprise-enabled and automatic refresh is
            // ticked.
            this.labelLocalHint.Visible = (ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled && chkKeepUpToDate.Checked);
            this.labelOtherHint.Visible = (ApplicationConfiguration.Current.SiteInformation.EnterpriseEnabled && chkKeepUpToDate.Checked);
        }

        /// <summary>
        /// During Refresh, Behaviour and subscribers are left alone, but the hints are still
        /// recomputed so they match the values Refresh loaded.
        /// </summary>
        private void controlStateChanged(object sender, EventArgs e)
        {
            if (inRefresh == false)
            {
                UpdateBehaviour();
                txtPollingFrequency.Enabled = chkKeepUpToDate.Checked;

                if (this.bu_handler != null)
                {
                    this.bu_handler(this, this.Behaviour, e);
                }
            }

            SetupLRHintStrings();
            SetupHintVisibilities();
        }


        /// <summary>
        /// Re-applies the enabled state before validating, because ValidatePollFreqMin skips the
        /// range test for a disabled box.
        /// </summary>
        private void txtPollingFrequency_Validated(object sender, EventArgs e)
        {
            txtPollingFrequency.Enabled = chkKeepUpToDate.Checked;
            ValidatePollFreqMin();
        }
        #endregion Setup / Overrides

        #region Layout

        //Layout handled in sizeexrace Layout() because intial layout steps did not alway set the labels
        //bottom to lower then the checkbox bottom (so the ckeckbox labels got cut off in the graohical representation).
        //this hack offers the (hopefully not to big) portability penalty of having das hardcoded UI in the binary ...
        private void WorklistView_Layout(object sender, LayoutEventArgs e)
        {
            // Each control's top is taken from the bottom of the one above it plus a gap, so a
            // taller control pushes everything below it down.
            this.SuspendLayout();

            this.chkKeepUpToDate.Size = new Size(this.Width - 20, ConfigAreaHelper.ControlHeight(chkKeepUpToDate) +5 );
            this.chkKeepUpToDate.Location = new Point(10, 10);

            this.labelPollingFrequencyPrefix.Location = new Point(50, chkKeepUpToDate.Top + chkKeepUpToDate.Height + 10);
            this.labelPollingFrequencyPrefix.Size = new Size(this.Width - labelPollingFrequencyPrefix.Left - 10, ConfigAreaHelper.ControlHeight(labelPollingFrequencyPrefix));

            this.txtPollingFrequency.Location = new Point(50, labelPollingFrequencyPrefix.Top + labelPollingFrequencyPrefix.Height + 10);

            this.labelPollingFrequencySuffix.Location = new Point(txtPollingFrequency.Left + txtPollingFrequency.Width + 25, txtPollingFrequency.Top);
            this.labelPollingFrequencySuffix.Size = new Size(this.Width - labelPollingFrequencySuffix.Left - 10, ConfigAreaHelper.ControlHeight(labelPollingFrequencySuffix));
            
            this.labelLocalHint.Location = new Point(txtPollingFrequency.Left, txtPollingFrequency.Bottom + 20);
            this.labelLocalHint.Size = new Size(this.ClientSize.Width - labelLocalHint.Left - 10, ConfigAreaHelper.ControlHeight(labelLocalHint));

            this.labelOtherHint.Location = new Point(labelLocalHint.Left, labelLocalHint.Bottom + 5);
            this.labelOtherHint.Size =  new Size(this.ClientSize.Width - labelOtherHint.Left - 10, ConfigAreaHelper.ControlHeight(labelOtherHint));
           
            // scaryLabel is AutoSize, so only its position is set, and its measured Bottom decides
            // where chkIncludeRonds goes.
            this.scaryLabel.Location = new Point(labelOtherHint.Left, labelOtherHint.Bottom + 10);

            // The height comes from chkKeepUpToDate's measured height, not its own, so both check
            // boxes get the same height.
            this.chkIncludeRonds.Size = new Size(this.Width - 20, ConfigAreaHelper.ControlHeight(chkKeepUpToDate) + 5);
            this.chkIncludeRonds.Location = new Point(chkKeepUpToDate.Left, this.scaryLabel.Bottom + 10);

            this.chkReportSignOffAuthentication.Size = new Size(this.Width - 20, ConfigAreaHelper.ControlHeight(chkReportSignOffAuthentication) + 5);
            // Although designed near the top, the sign-off check box is placed last, below
            // chkIncludeRonds.
            this.chkReportSignOffAuthentication.Location = new Point(10, chkIncludeRonds.Bottom + 10);

            this.ResumeLayout();
        }
		#endregion Layout

	}
}
