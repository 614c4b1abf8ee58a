/*
 * Binds a ConfigurationOptions object to the check boxes and radio buttons of an options page, in
 * both directions. The constructor fills each control's caption from localized resources and sets
 * its color. Assigning Configuration stores the object and pushes its values into the controls
 * through UpdateView. Each CheckedChanged handler writes one control's state back into that same
 * object. Setting Checked in code raises CheckedChanged, so UpdateView runs the handlers and the
 * object is rewritten while it is being read.
 */
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
    internal partial class ConfigurationOptionsView : BaseComponentView
    {
		/// <summary>
		/// Captions are set after InitializeComponent, so the auto-sized labels and buttons take
		/// their size from the localized text. The Layout handler then stacks the controls by each
		/// one's Bottom, so longer text pushes later groups down.
		/// </summary>
		public ConfigurationOptionsView()
		{
			InitializeComponent();
			
			wordViewLabel.Text = LR.GetString("LR_EMBEDDEDWORD_SHOWWORD");
			wordViewLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			wordViewWebRadio.Text = LR.GetString("LR_EMBEDDEDWORD_SHOWWORD_WEB");
			wordViewWebRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            wordViewPrintRadio.Text = LR.GetString("LR_EMBEDDEDWORD_SHOWWORD_PRINT");
            wordViewPrintRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

			assignToReportingRadiologistCheckbox.Text = LR.GetString("LR_CLAIM_ASSIGN_REPORTING_RADIOLOGIST");
			assignToReportingRadiologistCheckbox.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            popUpReportRemarkCheckBox.Text = LR.GetString("LR_POPUP_REPORT_REMARKS");
            popUpReportRemarkCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            reportRemarkOnSendBackCheckBox.Text = LR.GetString("LR_POPUP_REPORT_REMARKS_ON_SENDBACK");
            reportRemarkOnSendBackCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            existingAddendumPositionLabel.Text = LR.GetString("LR_EXISTING_ADDENDUM_POSITION");
            existingAddendumPositionLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            existingAddendumPositionAboveRadio.Text = LR.GetString("LR_EXISTING_ADDENDUM_POSITION_TOP");
            existingAddendumPositionAboveRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            existingAddendumPositionBeneathRadio.Text = LR.GetString("LR_EXISTING_ADDENDUM_POSITION_BOTTOM");
            existingAddendumPositionBeneathRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            addendumStatusLinePositionLabel.Text = LR.GetString("LR_ADDENDUM_STATUS_LINE");
            addendumStatusLinePositionLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            addendumStatusLinePositionTopRadio.Text = LR.GetString("LR_ADDENDUM_STATUS_LINE_TOP");
            addendumStatusLinePositionTopRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            addendumStatusLinePositionBottomRadio.Text = LR.GetString("LR_ADDENDUM_STATUS_LINE_BOTTOM");
            addendumStatusLinePositionBottomRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            speechSyncLabel.Text = LR.GetString("LR_SPEECH_SYNCHRONIZATION");
            speechSyncLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            speechSyncNeverRadio.Text = LR.GetString("LR_SPEECH_SYNCHRONIZATION_NEVER");
            speechSyncNeverRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            speechSyncAtLogonRadio.Text = LR.GetString("LR_SPEECH_SYNCHRONIZATION_LOGIN");
            speechSyncAtLogonRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;

            speechSyncOnceRadio.Text = LR.GetString("LR_SPEECH_SYNCHRONIZATION_1DAY");
            speechSyncOnceRadio.ForeColor = GuiColors.ConfigAreaRegularTextColor;
		}
        
        /// <summary>
        /// Requires configuration to be non-null. Radio buttons in one panel uncheck each other,
        /// and every assignment here fires the matching handler, so later lines can overwrite
        /// values stored by earlier ones. Example: with WordViewWeb and WordViewPrint both true,
        /// checking the print radio unchecks the web radio, and its handler stores WordViewWeb =
        /// false.
        /// </summary>
        private void UpdateView()
        {
            wordViewWebRadio.Checked = configuration.WordViewWeb;
            wordViewPrintRadio.Checked = configuration.WordViewPrint;
			assignToReportingRadiologistCheckbox.Checked = configuration.AssignToReportingRadiologist;
            popUpReportRemarkCheckBox.Checked = configuration.PopReportRemark;
            reportRemarkOnSendBackCheckBox.Checked = configuration.ReportRemarkOnSendBack;            
            // Both addendum-position radios are set from one flag with opposite values, so exactly
            // one of them ends up checked.
            existingAddendumPositionAboveRadio.Checked = configuration.InsertAddendumAbovePreviousAddendum;
            existingAddendumPositionBeneathRadio.Checked = !configuration.InsertAddendumAbovePreviousAddendum;
            addendumStatusLinePositionTopRadio.Checked = configuration.InsertAddendumStatusLineAtTop;
            addendumStatusLinePositionBottomRadio.Checked = !configuration.InsertAddendumStatusLineAtTop;
            // The three speech-sync radios share speechSyncPanel. The last one set true stays
            // checked, and unchecking the others makes each of their handlers store false.
            speechSyncAtLogonRadio.Checked = configuration.SyncAtLogon;
            speechSyncNeverRadio.Checked = configuration.SyncNever;
            speechSyncOnceRadio.Checked = configuration.SyncOnce;            
        }

        /// <summary>
        /// Every handler below dereferences configuration, so Configuration must be assigned before
        /// any control changes state.
        /// </summary>
        private void WordViewWebRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            configuration.WordViewWeb = wordViewWebRadio.Checked;
        }

        private void WordViewPrintRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            configuration.WordViewPrint = wordViewPrintRadio.Checked;
        }

		private void AssignToReportingRadiologistCheckbox_CheckedChanged(object sender, System.EventArgs e)
		{
			configuration.AssignToReportingRadiologist = assignToReportingRadiologistCheckbox.Checked;
		}

        private void PopUpReportRemarkCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            configuration.PopReportRemark = popUpReportRemarkCheckBox.Checked;
        }

        private void ReportRemarkOnSendBackCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            configuration.ReportRemarkOnSendBack = reportRemarkOnSendBackCheckBox.Checked;
        }

        /// <summary>
        /// Both addendum-position radios share this handler, and it reads only the Above radio.
        /// Whichever radio raised the event, the stored flag equals Above's current state.
        /// </summary>
        private void ExistingAddendumPositionRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            configuration.InsertAddendumAbovePreviousAddendum = existingAddendumPositionAboveRadio.Checked;
        }

        /// <summary>
        /// Works like the handler above: both status-line radios route here, and only the Top
        /// radio's state is stored.
        /// </summary>
        private void AddendumStatusLinePositionRadio_CheckedChanged(object sender, System.EventArgs e)
        {
            configuration.InsertAddendumStatusLineAtTop = addendumStatusLinePositionTopRadio.Checked;
        }

        /// <summary>
        /// Each speech-sync radio writes only its own flag. One click raises two events: one sets
        /// the new choice true and the other sets the old choice false.
        /// </summary>
        private void SpeechSyncNeverRadioCheckedChanged(object sender, System.EventArgs e)
        {
            configuration.SyncNever = speechSyncNeverRadio.Checked;            
        }

        private void SpeechSyncAtLogonRadioCheckedChanged(object sender, System.EventArgs e)
        {
            configuration.SyncAtLogon = speechSyncAtLogonRadio.Checked;
        }

        private void SpeechSyncOnceRadioCheckedChanged(object sender, System.EventArgs e)
        {
            configuration.SyncOnce = speechSyncOnceRadio.Checked;
        }        
    }
}
