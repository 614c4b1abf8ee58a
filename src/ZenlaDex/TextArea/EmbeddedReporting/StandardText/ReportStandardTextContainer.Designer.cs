namespace ZenlaDex.TextArea.EmbeddedReporting.StandardText
{
    public partial class ReportStandardTextContainer
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.reportingSplitContainer = new System.Windows.Forms.SplitContainer();
            this.standardTextContainer = new System.Windows.Forms.SplitContainer();
            this.expandStandardTextPanel = new Quatenex.FentaRa.UI.WinForms.CooperControls.CooperRadioButtonVertical();
            this.reportingSplitContainer.Panel2.SuspendLayout();
            this.reportingSplitContainer.SuspendLayout();
            this.standardTextContainer.Panel1.SuspendLayout();
            this.standardTextContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // reportingSplitContainer
            // 
            this.reportingSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportingSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.reportingSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.reportingSplitContainer.MinimumSize = new System.Drawing.Size(150, 0);
            this.reportingSplitContainer.Name = "reportingSplitContainer";
            // 
            // reportingSplitContainer.Panel2
            // 
            this.reportingSplitContainer.Panel2.Controls.Add(this.standardTextContainer);
            this.reportingSplitContainer.Size = new System.Drawing.Size(1280, 1024);
            this.reportingSplitContainer.SplitterDistance = 1185;
            this.reportingSplitContainer.SplitterWidth = 2;
            this.reportingSplitContainer.TabIndex = 0;
            this.reportingSplitContainer.SplitterMoved += reportingSplitContainer_SplitterMoved;
            // 
            // standardTextContainer
            // 
            this.standardTextContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.standardTextContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.standardTextContainer.IsSplitterFixed = true;
            this.standardTextContainer.Location = new System.Drawing.Point(0, 0);
            this.standardTextContainer.Name = "standardTextContainer";
            // 
            // standardTextContainer.Panel1
            // 
            this.standardTextContainer.Panel1.Controls.Add(this.expandStandardTextPanel);
            this.standardTextContainer.Size = new System.Drawing.Size(93, 1024);
            this.standardTextContainer.SplitterDistance = 25;
            this.standardTextContainer.SplitterWidth = 1;
            this.standardTextContainer.TabIndex = 0;
            // 
            // expandStandardTextPanel
            // 
            this.expandStandardTextPanel.Appearance = System.Windows.Forms.Appearance.Button;
            this.expandStandardTextPanel.BackColor = System.Drawing.Color.FromArgb(((int) (((byte) (51)))), ((int) (((byte) (51)))), ((int) (((byte) (51)))));
            this.expandStandardTextPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.expandStandardTextPanel.ForeColor = System.Drawing.Color.FromArgb(((int) (((byte) (204)))), ((int) (((byte) (204)))), ((int) (((byte) (204)))));
            this.expandStandardTextPanel.Location = new System.Drawing.Point(0, 0);
            this.expandStandardTextPanel.MaximumSize = new System.Drawing.Size(20, 0);
            this.expandStandardTextPanel.MinimumSize = new System.Drawing.Size(20, 0);
            this.expandStandardTextPanel.Name = "expandStandardTextPanel";
            this.expandStandardTextPanel.Size = new System.Drawing.Size(20, 1024);
            this.expandStandardTextPanel.TabIndex = 0;
            this.expandStandardTextPanel.UseVisualStyleBackColor = false;
            this.expandStandardTextPanel.VerticalText = "VerticalText";
            this.expandStandardTextPanel.Click += new System.EventHandler(this.expandStandardTextPanel_Click);
            // 
            // ReportStandardTextContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.reportingSplitContainer);
            this.Name = "ReportStandardTextContainer";
            this.Size = new System.Drawing.Size(1280, 1024);
            this.reportingSplitContainer.Panel2.ResumeLayout(false);
            this.reportingSplitContainer.ResumeLayout(false);
            this.standardTextContainer.Panel1.ResumeLayout(false);
            this.standardTextContainer.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer reportingSplitContainer;
        private System.Windows.Forms.SplitContainer standardTextContainer;
        private Quatenex.FentaRa.UI.WinForms.CooperControls.CooperRadioButtonVertical expandStandardTextPanel;
    }
}
