namespace ZenlaDex.Framework
{
    partial class BreadCrumb
    {
        private System.Windows.Forms.Button buttonLeft;
        private System.Windows.Forms.Button buttonRight;
        private System.Windows.Forms.Label labelLeftFiller;
        private System.Windows.Forms.Label labelRightFiller;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Panel panelRight;
        private System.Windows.Forms.ToolTip toolTipLabels;
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelMain = new System.Windows.Forms.Panel();
            this.labelLeftFiller = new System.Windows.Forms.Label();
            this.labelRightFiller = new System.Windows.Forms.Label();
            this.buttonLeft = new System.Windows.Forms.Button();
            this.buttonRight = new System.Windows.Forms.Button();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.panelRight = new System.Windows.Forms.Panel();
            this.toolTipLabels = new System.Windows.Forms.ToolTip(this.components);
            this.panelMain.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.labelLeftFiller);
            this.panelMain.Controls.Add(this.labelRightFiller);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(24, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(440, 24);
            this.panelMain.TabIndex = 0;
            // 
            // labelLeftFiller
            // 
            this.labelLeftFiller.Dock = System.Windows.Forms.DockStyle.Left;
            this.labelLeftFiller.Location = new System.Drawing.Point(0, 0);
            this.labelLeftFiller.Name = "labelLeftFiller";
            this.labelLeftFiller.Size = new System.Drawing.Size(16, 24);
            this.labelLeftFiller.TabIndex = 0;
            this.labelLeftFiller.Text = "...";
            this.labelLeftFiller.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelRightFiller
            // 
            this.labelRightFiller.Dock = System.Windows.Forms.DockStyle.Right;
            this.labelRightFiller.Location = new System.Drawing.Point(424, 0);
            this.labelRightFiller.Name = "labelRightFiller";
            this.labelRightFiller.Size = new System.Drawing.Size(16, 24);
            this.labelRightFiller.TabIndex = 1;
            this.labelRightFiller.Text = "...";
            this.labelRightFiller.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // buttonLeft
            // 
            this.buttonLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.buttonLeft.Location = new System.Drawing.Point(0, 0);
            this.buttonLeft.Name = "buttonLeft";
            this.buttonLeft.Size = new System.Drawing.Size(24, 24);
            this.buttonLeft.TabIndex = 1;
            this.buttonLeft.Text = "<";
            this.buttonLeft.Click += new System.EventHandler(this.OnButtonLeftClick);
            // 
            // buttonRight
            // 
            this.buttonRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.buttonRight.Location = new System.Drawing.Point(0, 0);
            this.buttonRight.Name = "buttonRight";
            this.buttonRight.Size = new System.Drawing.Size(24, 24);
            this.buttonRight.TabIndex = 2;
            this.buttonRight.Text = ">";
            this.buttonRight.Click += new System.EventHandler(this.OnButtonRightClick);
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.buttonLeft);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(24, 24);
            this.panelLeft.TabIndex = 1;
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.buttonRight);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(464, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(24, 24);
            this.panelRight.TabIndex = 3;
            // 
            // BreadCrumb
            // 
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.Name = "BreadCrumb";
            this.Size = new System.Drawing.Size(488, 24);
            this.panelMain.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
