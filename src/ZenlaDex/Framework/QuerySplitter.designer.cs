namespace ZenlaDex.Framework
{
    partial class QuerySplitter
    {
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                this.ActiveChanged = null;
                this.SplitRemoved = null;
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
            this.SplitLine = new System.Windows.Forms.PictureBox();
            this.SplitPanel = new System.Windows.Forms.Panel();
            this.SplitLabel = new System.Windows.Forms.Label();
            this.SplitButtonRemove = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.SplitLine)).BeginInit();
            this.SplitPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // SplitLine
            // 
            this.SplitLine.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SplitLine.Location = new System.Drawing.Point(93, 50);
            this.SplitLine.Name = "SplitLine";
            this.SplitLine.Size = new System.Drawing.Size(280, 1);
            this.SplitLine.TabIndex = 60;
            this.SplitLine.TabStop = false;
            // 
            // SplitPanel
            // 
            this.SplitPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.SplitPanel.Controls.Add(this.SplitLabel);
            this.SplitPanel.Location = new System.Drawing.Point(131, 102);
            this.SplitPanel.Name = "SplitPanel";
            this.SplitPanel.Size = new System.Drawing.Size(59, 25);
            this.SplitPanel.TabIndex = 59;
            // 
            // SplitLabel
            // 
            this.SplitLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SplitLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SplitLabel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SplitLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.SplitLabel.Location = new System.Drawing.Point(0, 0);
            this.SplitLabel.Name = "SplitButton";
            this.SplitLabel.Size = new System.Drawing.Size(57, 23);
            this.SplitLabel.TabIndex = 38;
            this.SplitLabel.Text = "Plus";
            // 
            // SplitButtonRemove
            // 
            this.SplitButtonRemove.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SplitButtonRemove.Location = new System.Drawing.Point(413, 28);
            this.SplitButtonRemove.Name = "SplitButtonRemove";
            this.SplitButtonRemove.Size = new System.Drawing.Size(10, 10);
            this.SplitButtonRemove.TabIndex = 39;
            this.SplitButtonRemove.Text = "Minus";
            // 
            // QuerySplitter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.SplitPanel);
            this.Controls.Add(this.SplitLine);
            this.Controls.Add(this.SplitButtonRemove);
            this.Name = "QuerySplitter";
            this.Size = new System.Drawing.Size(646, 263);
            ((System.ComponentModel.ISupportInitialize)(this.SplitLine)).EndInit();
            this.SplitPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox SplitLine;
        private System.Windows.Forms.Panel SplitPanel;
        public System.Windows.Forms.Label SplitLabel;
        private System.Windows.Forms.Button SplitButtonRemove;
    }
}
