namespace ZenlaDex.AtAGlance.Config
{
    partial class AtAGlanceConfigLinkView
    {
        private System.Windows.Forms.Label labelUrl;
        private System.Windows.Forms.Label labelText;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.OpenFileDialog openFileDialogExplorer;
        private System.Windows.Forms.TextBox textBoxUrl;
        private System.Windows.Forms.TextBox textBoxText;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelUrl = new System.Windows.Forms.Label();
            this.labelText = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.openFileDialogExplorer = new System.Windows.Forms.OpenFileDialog();
            this.textBoxUrl = new System.Windows.Forms.TextBox();
            this.textBoxText = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelUrl
            // 
            this.labelUrl.Location = new System.Drawing.Point(32, 16);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Size = new System.Drawing.Size(124, 31);
            this.labelUrl.TabIndex = 0;
            this.labelUrl.Text = "labelUrl";
            this.labelUrl.AutoSize = true;
            // 
            // labelText
            // 
            this.labelText.Location = new System.Drawing.Point(24, 104);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(124, 31);
            this.labelText.TabIndex = 1;
            this.labelText.Text = "labelText";
            this.labelText.AutoSize = true;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(376, 264);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(125, 34);
            this.buttonCancel.TabIndex = 4;
            this.buttonCancel.Text = "buttonCancel";
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(240, 256);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(125, 34);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "buttonOk";
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(456, 120);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(125, 34);
            this.buttonBrowse.TabIndex = 1;
            this.buttonBrowse.Text = "buttonBrowse";
            // 
            // openFileDialogExplorer
            // 
            this.openFileDialogExplorer.RestoreDirectory = true;
            // 
            // textBoxUrl
            // 
            this.textBoxUrl.Location = new System.Drawing.Point(96, 56);
            this.textBoxUrl.Name = "textBoxUrl";
            this.textBoxUrl.Size = new System.Drawing.Size(276, 27);
            this.textBoxUrl.TabIndex = 0;
            this.textBoxUrl.Text = "";
            // 
            // textBoxText
            // 
            this.textBoxText.Location = new System.Drawing.Point(48, 144);
            this.textBoxText.Name = "textBoxText";
            this.textBoxText.Size = new System.Drawing.Size(276, 27);
            this.textBoxText.TabIndex = 2;
            this.textBoxText.Text = "";
            // 
            // AtAGlanceConfigLinkView
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(8, 20);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(640, 321);
            this.Controls.Add(this.textBoxText);
            this.Controls.Add(this.textBoxUrl);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.labelText);
            this.Controls.Add(this.labelUrl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Location = new System.Drawing.Point(0, 0);
            this.Name = "AtAGlanceConfigLinkView";
            this.ShowInTaskbar = false;
            this.Text = "Text";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
