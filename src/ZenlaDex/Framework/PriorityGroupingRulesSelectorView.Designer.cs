namespace ZenlaDex.Framework
{
    partial class PriorityGroupingRulesSelectorView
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PriorityGroupingRulesSelectorView));
            this.priorityGroupingRulesSelector = new PriorityGroupingRulesSelector();
            this.lblSelectNote = new System.Windows.Forms.Label();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdOk = new System.Windows.Forms.Button();
            this.chkSelectAll = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // priorityGroupingRulesSelector
            // 
            this.priorityGroupingRulesSelector.CheckBoxes = false;
            this.priorityGroupingRulesSelector.ComponentName = null;
            this.priorityGroupingRulesSelector.ContainerDetail = null;
            this.priorityGroupingRulesSelector.DisplayRuleColours = false;
            this.priorityGroupingRulesSelector.Font = new System.Drawing.Font("Tahoma", 10.66667F);
            this.priorityGroupingRulesSelector.HideSelection = true;
            this.priorityGroupingRulesSelector.IdentifyYourself = false;
            this.priorityGroupingRulesSelector.Location = new System.Drawing.Point(26, 48);
            this.priorityGroupingRulesSelector.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.priorityGroupingRulesSelector.MultiSelect = false;
            this.priorityGroupingRulesSelector.Name = "priorityGroupingRulesSelector";
            this.priorityGroupingRulesSelector.NonGroupedOptionChecked = false;
            this.priorityGroupingRulesSelector.Rules = ((System.Collections.Generic.List<ZenlaDex.Pacs.Data.WorklistPriorityGroupingRule>)(resources.GetObject("priorityGroupingRulesSelector.Rules")));
            this.priorityGroupingRulesSelector.SelectedRules = ((System.Collections.Generic.List<ZenlaDex.Pacs.Data.WorklistPriorityGroupingRule>)(resources.GetObject("priorityGroupingRulesSelector.SelectedRules")));
            this.priorityGroupingRulesSelector.ShowNonGroupedOption = false;
            this.priorityGroupingRulesSelector.Size = new System.Drawing.Size(191, 228);
            this.priorityGroupingRulesSelector.TabIndex = 0;
            // 
            // lblSelectNote
            // 
            this.lblSelectNote.AutoSize = true;
            this.lblSelectNote.Location = new System.Drawing.Point(51, 18);
            this.lblSelectNote.Name = "lblSelectNote";
            this.lblSelectNote.Size = new System.Drawing.Size(35, 13);
            this.lblSelectNote.TabIndex = 1;
            this.lblSelectNote.Text = "label1";
            // 
            // cmdCancel
            // 
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdCancel.Location = new System.Drawing.Point(26, 329);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "cancel";
            this.cmdCancel.UseVisualStyleBackColor = true;
            // 
            // cmdOk
            // 
            this.cmdOk.Location = new System.Drawing.Point(153, 339);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 23);
            this.cmdOk.TabIndex = 3;
            this.cmdOk.Text = "ok";
            this.cmdOk.UseVisualStyleBackColor = true;
            // 
            // chkSelectAll
            // 
            this.chkSelectAll.AutoSize = true;
            this.chkSelectAll.Location = new System.Drawing.Point(36, 283);
            this.chkSelectAll.Name = "chkSelectAll";
            this.chkSelectAll.Size = new System.Drawing.Size(92, 17);
            this.chkSelectAll.TabIndex = 1;
            this.chkSelectAll.Text = "select all rules";
            this.chkSelectAll.UseVisualStyleBackColor = true;
            // 
            // PriorityGroupingRulesSelectorView
            // 
            this.AcceptButton = this.cmdOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdCancel;
            this.ClientSize = new System.Drawing.Size(282, 407);
            this.Controls.Add(this.chkSelectAll);
            this.Controls.Add(this.cmdOk);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.lblSelectNote);
            this.Controls.Add(this.priorityGroupingRulesSelector);
            this.Name = "PriorityGroupingRulesSelectorView";
            this.Text = "PriorityGroupingRulesSelectorView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private PriorityGroupingRulesSelector priorityGroupingRulesSelector;
        private System.Windows.Forms.Label lblSelectNote;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdOk;
        private System.Windows.Forms.CheckBox chkSelectAll;
    }
}
