namespace ZenlaDex.ConfigArea
{
    partial class ConfigurationOptionsView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Panel wordViewPanel;
        private System.Windows.Forms.Label wordViewLabel;
        private System.Windows.Forms.RadioButton wordViewWebRadio;
        private System.Windows.Forms.RadioButton wordViewPrintRadio;
		private System.Windows.Forms.CheckBox assignToReportingRadiologistCheckbox;
        private System.Windows.Forms.CheckBox popUpReportRemarkCheckBox;
        private System.Windows.Forms.CheckBox reportRemarkOnSendBackCheckBox;

        private System.Windows.Forms.Panel existingAddendumPositionPanel;
        private System.Windows.Forms.Label existingAddendumPositionLabel;
        private System.Windows.Forms.RadioButton existingAddendumPositionAboveRadio;
        private System.Windows.Forms.RadioButton existingAddendumPositionBeneathRadio;

        private System.Windows.Forms.Panel addendumStatusLinePositionPanel;
        private System.Windows.Forms.Label addendumStatusLinePositionLabel;
        private System.Windows.Forms.RadioButton addendumStatusLinePositionTopRadio;
        private System.Windows.Forms.RadioButton addendumStatusLinePositionBottomRadio;

        private System.Windows.Forms.Panel speechSyncPanel;
        private System.Windows.Forms.Label speechSyncLabel;
        private System.Windows.Forms.RadioButton speechSyncNeverRadio;
        private System.Windows.Forms.RadioButton speechSyncAtLogonRadio;
        private System.Windows.Forms.RadioButton speechSyncOnceRadio;      
      
        private ConfigurationOptions configuration;

        public ConfigurationOptions Configuration
        {
            set { configuration = value; UpdateView(); }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.wordViewPanel = new System.Windows.Forms.Panel();
            this.wordViewWebRadio = new System.Windows.Forms.RadioButton();
            this.wordViewPrintRadio = new System.Windows.Forms.RadioButton();
            this.wordViewLabel = new System.Windows.Forms.Label();
            this.assignToReportingRadiologistCheckbox = new System.Windows.Forms.CheckBox();
            this.popUpReportRemarkCheckBox = new System.Windows.Forms.CheckBox();
            this.reportRemarkOnSendBackCheckBox = new System.Windows.Forms.CheckBox();
            this.existingAddendumPositionPanel = new System.Windows.Forms.Panel();
            this.existingAddendumPositionLabel = new System.Windows.Forms.Label();
            this.existingAddendumPositionAboveRadio = new System.Windows.Forms.RadioButton();
            this.existingAddendumPositionBeneathRadio = new System.Windows.Forms.RadioButton();
            this.addendumStatusLinePositionPanel = new System.Windows.Forms.Panel();
            this.addendumStatusLinePositionLabel = new System.Windows.Forms.Label();
            this.addendumStatusLinePositionTopRadio = new System.Windows.Forms.RadioButton();
            this.addendumStatusLinePositionBottomRadio = new System.Windows.Forms.RadioButton();
            this.speechSyncPanel = new System.Windows.Forms.Panel();
            this.speechSyncLabel = new System.Windows.Forms.Label();
            this.speechSyncNeverRadio = new System.Windows.Forms.RadioButton();
            this.speechSyncAtLogonRadio = new System.Windows.Forms.RadioButton();
            this.speechSyncOnceRadio = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // wordViewPanel
            //         
            this.wordViewPanel.Controls.Add(this.wordViewWebRadio);
            this.wordViewPanel.Controls.Add(this.wordViewPrintRadio);
            this.wordViewPanel.Controls.Add(this.wordViewLabel);      
            this.wordViewPanel.AutoSize = true;
            this.wordViewPanel.Name = "wordViewPanel";
            this.wordViewPanel.Size = new System.Drawing.Size(520, 120);
            this.wordViewPanel.TabIndex = 1;
            // 
            // wordViewLabel
            // 
            this.wordViewLabel.AutoSize = true;
            this.wordViewLabel.Name = "wordViewLabel";            
            this.wordViewLabel.TabIndex = 2;
            this.wordViewLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // wordViewWebRadio
            //
            this.wordViewWebRadio.Name = "wordViewWebRadio";            
            this.wordViewWebRadio.AutoSize = true;
            this.wordViewWebRadio.TabIndex = 3;
            this.wordViewWebRadio.Width = this.wordViewPanel.Width;
            this.wordViewWebRadio.CheckedChanged += new System.EventHandler(this.WordViewWebRadio_CheckedChanged);
            // 
            // wordViewPrintRadio
            //            
            this.wordViewPrintRadio.Name = "wordViewPrintRadio";
            this.wordViewPrintRadio.AutoSize = true;
            this.wordViewPrintRadio.Width = this.wordViewPanel.Width;
            this.wordViewPrintRadio.TabIndex = 4;
            this.wordViewPrintRadio.CheckedChanged += new System.EventHandler(this.WordViewPrintRadio_CheckedChanged);
            // 
            // assignToReportingRadiologistCheckbox
            // 
            this.assignToReportingRadiologistCheckbox.Name = "assignToReportingRadiologistCheckbox";
            this.assignToReportingRadiologistCheckbox.AutoSize = true;
            this.assignToReportingRadiologistCheckbox.TabIndex = 5;
            this.assignToReportingRadiologistCheckbox.CheckedChanged += new System.EventHandler(this.AssignToReportingRadiologistCheckbox_CheckedChanged);
            //
            // popUpReportRemarkCheckBox
            //
            this.popUpReportRemarkCheckBox.Name = "popUpReportRemarkCheckBox";
            this.popUpReportRemarkCheckBox.AutoSize = true;
            this.popUpReportRemarkCheckBox.TabIndex = 6;
            this.popUpReportRemarkCheckBox.CheckedChanged += new System.EventHandler(this.PopUpReportRemarkCheckBox_CheckedChanged);
            //
            // reportRemarkOnSendBackCheckBox
            //
            this.reportRemarkOnSendBackCheckBox.Name = "reportRemarkOnSendBackCheckBox";
            this.reportRemarkOnSendBackCheckBox.AutoSize = true;
            this.reportRemarkOnSendBackCheckBox.TabIndex = 7;
            this.reportRemarkOnSendBackCheckBox.CheckedChanged += new System.EventHandler(this.ReportRemarkOnSendBackCheckBox_CheckedChanged);
            // 
            // existingAddendumPositionPanel
            // 
            this.existingAddendumPositionPanel.Controls.Add(this.existingAddendumPositionLabel);
            this.existingAddendumPositionPanel.Controls.Add(this.existingAddendumPositionAboveRadio);
            this.existingAddendumPositionPanel.Controls.Add(this.existingAddendumPositionBeneathRadio);
            this.existingAddendumPositionPanel.AutoSize = true;
            this.existingAddendumPositionPanel.Name = "existingAddendumPositionPanel";
            this.existingAddendumPositionPanel.Size = new System.Drawing.Size(720, 120);
            this.existingAddendumPositionPanel.TabIndex = 8;
            // 
            // existingAddendumPositionLabel
            // 
            this.existingAddendumPositionLabel.AutoSize = true;
            this.existingAddendumPositionLabel.Name = "existingAddendumPositionLabel";
            this.existingAddendumPositionLabel.TabIndex = 9;
            this.existingAddendumPositionLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // existingAddendumPositionAboveRadio
            // 
            this.existingAddendumPositionAboveRadio.Name = "existingAddendumPositionAboveRadio";
            this.existingAddendumPositionAboveRadio.AutoSize = true;
            this.existingAddendumPositionAboveRadio.TabIndex = 10;
            this.existingAddendumPositionAboveRadio.Width = this.existingAddendumPositionPanel.Width;
            this.existingAddendumPositionAboveRadio.CheckedChanged += new System.EventHandler(this.ExistingAddendumPositionRadio_CheckedChanged);
            // 
            // existingAddendumPositionBeneathRadio
            //
            this.existingAddendumPositionBeneathRadio.Name = "existingAddendumPositionBeneathRadio";
            this.existingAddendumPositionBeneathRadio.AutoSize = true;
            this.existingAddendumPositionBeneathRadio.TabIndex = 11;
            this.existingAddendumPositionBeneathRadio.Width = this.existingAddendumPositionPanel.Width;
            this.existingAddendumPositionBeneathRadio.CheckedChanged += new System.EventHandler(this.ExistingAddendumPositionRadio_CheckedChanged);
            // 
            // addendumStatusLinePositionPanel
            // 
            this.addendumStatusLinePositionPanel.Controls.Add(this.addendumStatusLinePositionLabel);
            this.addendumStatusLinePositionPanel.Controls.Add(this.addendumStatusLinePositionTopRadio);
            this.addendumStatusLinePositionPanel.Controls.Add(this.addendumStatusLinePositionBottomRadio);
            this.addendumStatusLinePositionPanel.AutoSize = true;
            this.addendumStatusLinePositionPanel.Name = "addendumStatusLinePositionPanel";
            this.addendumStatusLinePositionPanel.Size = new System.Drawing.Size(520, 120);
            this.addendumStatusLinePositionPanel.TabIndex = 12;
            // 
            // addendumStatusLinePositionLabel
            // 
            this.addendumStatusLinePositionLabel.AutoSize = true;
            this.addendumStatusLinePositionLabel.Name = "addendumStatusLinePositionLabel";
            this.addendumStatusLinePositionLabel.TabIndex = 13;
            this.addendumStatusLinePositionLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // addendumStatusLinePositionTopRadio
            //
            this.addendumStatusLinePositionTopRadio.Name = "addendumStatusLinePositionTopRadio";
            this.addendumStatusLinePositionTopRadio.AutoSize = true;
            this.addendumStatusLinePositionTopRadio.TabIndex = 14;
            this.addendumStatusLinePositionTopRadio.Width = this.addendumStatusLinePositionPanel.Width;
            this.addendumStatusLinePositionTopRadio.CheckedChanged += new System.EventHandler(this.AddendumStatusLinePositionRadio_CheckedChanged);
            // 
            // addendumStatusLinePositionBottomRadio
            //
            this.addendumStatusLinePositionBottomRadio.Name = "addendumStatusLinePositionBottomRadio";
            this.addendumStatusLinePositionBottomRadio.AutoSize = true;
            this.addendumStatusLinePositionBottomRadio.TabIndex = 15;
            this.addendumStatusLinePositionBottomRadio.Width = this.addendumStatusLinePositionPanel.Width;
            this.addendumStatusLinePositionBottomRadio.CheckedChanged += new System.EventHandler(this.AddendumStatusLinePositionRadio_CheckedChanged);
            //
            // speechSyncPanel
            //
            this.speechSyncPanel.Name = "speechSyncPanel";
            this.speechSyncPanel.AutoSize = true;
            this.speechSyncPanel.Controls.Add(this.speechSyncLabel);
            this.speechSyncPanel.Controls.Add(this.speechSyncNeverRadio);
            this.speechSyncPanel.Controls.Add(this.speechSyncAtLogonRadio);
            this.speechSyncPanel.Controls.Add(this.speechSyncOnceRadio);
            // 
            // speechSyncLabel
            // 
            this.speechSyncLabel.AutoSize = true;
            this.speechSyncLabel.Name = "speechSyncLabel";
            this.speechSyncLabel.TabIndex = 16;
            this.speechSyncLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // speechSyncNeverRadio
            // 
            this.speechSyncNeverRadio.AutoSize = true;
            this.speechSyncNeverRadio.Name = "speechSyncNeverRadio";
            this.speechSyncNeverRadio.TabIndex = 17;
            this.speechSyncNeverRadio.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.speechSyncNeverRadio.CheckedChanged += new System.EventHandler(this.SpeechSyncNeverRadioCheckedChanged);
            // 
            // speechSyncAtLogonRadio
            // 
            this.speechSyncAtLogonRadio.AutoSize = true;
            this.speechSyncAtLogonRadio.Name = "speechSyncAtLogonRadio";
            this.speechSyncAtLogonRadio.TabIndex = 18;
            this.speechSyncAtLogonRadio.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.speechSyncAtLogonRadio.CheckedChanged += new System.EventHandler(this.SpeechSyncAtLogonRadioCheckedChanged);
            // 
            // speechSyncOnceRadio
            // 
            this.speechSyncOnceRadio.AutoSize = true;
            this.speechSyncOnceRadio.Name = "speechSyncOnceRadio";
            this.speechSyncOnceRadio.TabIndex = 19;
            this.speechSyncOnceRadio.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.speechSyncOnceRadio.CheckedChanged += new System.EventHandler(this.SpeechSyncOnceRadioCheckedChanged);
            // 
            // ConfigurationOptionsView
            //             
            this.Controls.Add(this.wordViewPanel);
			this.Controls.Add(this.assignToReportingRadiologistCheckbox);
            this.Controls.Add(this.popUpReportRemarkCheckBox);
            this.Controls.Add(this.reportRemarkOnSendBackCheckBox);
            this.Controls.Add(this.existingAddendumPositionPanel);
            this.Controls.Add(this.addendumStatusLinePositionPanel);
            this.Controls.Add(this.speechSyncPanel);

            this.Name = "ConfigurationOptionsView";
            this.Size = new System.Drawing.Size(704, 680);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ConfigurationOptionsView_Layout);

            this.ResumeLayout(false);            
        }        
        #endregion

        private void ConfigurationOptionsView_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            this.SuspendLayout();

            wordViewLabel.Location = new System.Drawing.Point(10, 10);
            wordViewWebRadio.Location = new System.Drawing.Point(50, wordViewLabel.Bottom);
            wordViewPrintRadio.Location = new System.Drawing.Point(50, wordViewWebRadio.Bottom);
            wordViewPanel.Location = new System.Drawing.Point(0, 0);
            wordViewPanel.Height = wordViewPrintRadio.Bottom;

            assignToReportingRadiologistCheckbox.Location = new System.Drawing.Point(10, wordViewPanel.Height + 10);
            popUpReportRemarkCheckBox.Location = new System.Drawing.Point(10, assignToReportingRadiologistCheckbox.Bottom + 3);
            reportRemarkOnSendBackCheckBox.Location = new System.Drawing.Point(10, popUpReportRemarkCheckBox.Bottom + 3);

            existingAddendumPositionLabel.Location = new System.Drawing.Point(10, 0);
            existingAddendumPositionAboveRadio.Location = new System.Drawing.Point(50, existingAddendumPositionLabel.Bottom);
            existingAddendumPositionBeneathRadio.Location = new System.Drawing.Point(50, existingAddendumPositionAboveRadio.Bottom);
            existingAddendumPositionPanel.Location = new System.Drawing.Point(0, reportRemarkOnSendBackCheckBox.Bottom);
            existingAddendumPositionPanel.Height = existingAddendumPositionBeneathRadio.Bottom;

            addendumStatusLinePositionLabel.Location = new System.Drawing.Point(10, 10);
            addendumStatusLinePositionTopRadio.Location = new System.Drawing.Point(50, addendumStatusLinePositionLabel.Bottom);
            addendumStatusLinePositionBottomRadio.Location = new System.Drawing.Point(50, addendumStatusLinePositionTopRadio.Bottom);
            addendumStatusLinePositionPanel.Location = new System.Drawing.Point(0, existingAddendumPositionPanel.Bottom + 3);
            addendumStatusLinePositionPanel.Height = addendumStatusLinePositionBottomRadio.Bottom;

            speechSyncLabel.Location = new System.Drawing.Point(10, 10);
            speechSyncNeverRadio.Location = new System.Drawing.Point(50, speechSyncLabel.Bottom);
            speechSyncAtLogonRadio.Location = new System.Drawing.Point(50, speechSyncNeverRadio.Bottom);
            speechSyncOnceRadio.Location = new System.Drawing.Point(50, speechSyncAtLogonRadio.Bottom);
            speechSyncPanel.Location = new System.Drawing.Point(0, addendumStatusLinePositionPanel.Bottom + 3);
            speechSyncPanel.Height = speechSyncOnceRadio.Bottom;

            this.ResumeLayout();
        }
    }
}
