namespace ZenlaDex.Keywords
{
	partial class KeywordsView
	{
		private System.Windows.Forms.Panel modifyPanel;
		private System.Windows.Forms.Panel selectPanel;
		private System.Windows.Forms.CheckedListBox keywordsList;
		private System.Windows.Forms.Button editButton;
		private System.Windows.Forms.Label assignLabel;
		private C1.Win.C1FlexGrid.C1FlexGrid editGrid;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.GroupBox addGroup;
		private System.Windows.Forms.Button addButton;
		private System.Windows.Forms.TextBox addText;
		private System.Windows.Forms.CheckBox systemKeywordCheck;
		private System.Windows.Forms.Label errorLabel;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.modifyPanel = new System.Windows.Forms.Panel();
			this.addGroup = new System.Windows.Forms.GroupBox();
			this.systemKeywordCheck = new System.Windows.Forms.CheckBox();
			this.addButton = new System.Windows.Forms.Button();
			this.addText = new System.Windows.Forms.TextBox();
			this.editGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
			this.selectPanel = new System.Windows.Forms.Panel();
			this.keywordsList = new System.Windows.Forms.CheckedListBox();
			this.editButton = new System.Windows.Forms.Button();
			this.assignLabel = new System.Windows.Forms.Label();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.errorLabel = new System.Windows.Forms.Label();
			this.modifyPanel.SuspendLayout();
			this.addGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.editGrid)).BeginInit();
			this.selectPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// modifyPanel
			// 
			this.modifyPanel.Controls.Add(this.addGroup);
			this.modifyPanel.Controls.Add(this.editGrid);
			this.modifyPanel.Location = new System.Drawing.Point(272, 8);
			this.modifyPanel.Name = "modifyPanel";
			this.modifyPanel.Size = new System.Drawing.Size(320, 368);
			this.modifyPanel.TabIndex = 6;
			// 
			// addGroup
			// 
			this.addGroup.Controls.Add(this.systemKeywordCheck);
			this.addGroup.Controls.Add(this.addButton);
			this.addGroup.Controls.Add(this.addText);
			this.addGroup.Location = new System.Drawing.Point(16, 256);
			this.addGroup.Name = "addGroup";
			this.addGroup.Size = new System.Drawing.Size(296, 104);
			this.addGroup.TabIndex = 4;
			this.addGroup.TabStop = false;
			this.addGroup.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.addGroup.Text = "groupBox1";
			// 
			// systemKeywordCheck
			// 
			this.systemKeywordCheck.Location = new System.Drawing.Point(8, 32);
			this.systemKeywordCheck.Name = "systemKeywordCheck";
			this.systemKeywordCheck.Size = new System.Drawing.Size(240, 24);
			this.systemKeywordCheck.TabIndex = 6;
			this.systemKeywordCheck.Text = "checkBox1";
			this.systemKeywordCheck.KeyDown += new System.Windows.Forms.KeyEventHandler(this.systemKeywordCheck_KeyDown);
			// 
			// addButton
			// 
			this.addButton.Location = new System.Drawing.Point(192, 64);
			this.addButton.Name = "addButton";
			this.addButton.TabIndex = 5;
			this.addButton.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.addButton.Text = "button1";
			this.addButton.Click += new System.EventHandler(this.addButton_Click);
			// 
			// addText
			// 
			this.addText.Location = new System.Drawing.Point(8, 64);
			this.addText.Name = "addText";
			this.addText.Size = new System.Drawing.Size(176, 25);
			this.addText.TabIndex = 4;
			this.addText.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.addText.Text = "";
			this.addText.KeyUp += new System.Windows.Forms.KeyEventHandler(this.addText_KeyUp);
			// 
			// editGrid
			// 
			this.editGrid.BackColor = System.Drawing.SystemColors.Window;
			this.editGrid.ColumnInfo = "1,0,0,0,0,110,Columns:";
			this.editGrid.ExtendLastCol = true;
			this.editGrid.ForeColor = System.Drawing.SystemColors.WindowText;
			this.editGrid.Location = new System.Drawing.Point(16, 24);
			this.editGrid.Name = "editGrid";
			this.editGrid.Rows.Count = 1;
			this.editGrid.Rows.Fixed = 0;
			this.editGrid.Size = new System.Drawing.Size(296, 224);
			this.editGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Fixed{BackColor:Control;ForeColor:ControlText;Border:Flat,1,ControlDark,Bot" +
					"h;}\tHighlight{BackColor:Highlight;ForeColor:HighlightText;}\tSearch{BackColor:High" +
					"light;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tEmptyArea{BackColor:Ap" +
					"pWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrandTotal{BackColor:Black;Fore" +
					"Color:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal1{" +
					"BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:ControlDarkDark" +
					";ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:White;}\tSubtot" +
					"al4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColor:ControlDark" +
					"Dark;ForeColor:White;}\t");
			this.editGrid.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.editGrid.TabIndex = 0;
			this.editGrid.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.editGrid_AfterEdit);
			this.editGrid.BeforeEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.editGrid_BeforeEdit);
			this.editGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.editGrid_KeyDown);
			// 
			// selectPanel
			// 
			this.selectPanel.Controls.Add(this.keywordsList);
			this.selectPanel.Controls.Add(this.editButton);
			this.selectPanel.Controls.Add(this.assignLabel);
			this.selectPanel.Location = new System.Drawing.Point(0, 8);
			this.selectPanel.Name = "selectPanel";
			this.selectPanel.Size = new System.Drawing.Size(264, 400);
			this.selectPanel.TabIndex = 7;
			// 
			// keywordsList
			// 
			this.keywordsList.Location = new System.Drawing.Point(8, 48);
			this.keywordsList.Name = "keywordsList";
			this.keywordsList.Size = new System.Drawing.Size(248, 304);
			this.keywordsList.TabIndex = 10;
			this.keywordsList.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			// 
			// editButton
			// 
			this.editButton.Location = new System.Drawing.Point(8, 368);
			this.editButton.Name = "editButton";
			this.editButton.TabIndex = 7;
			this.editButton.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.editButton.Text = "button1";
			this.editButton.Click += new System.EventHandler(this.editButton_Click);
			// 
			// assignLabel
			// 
			this.assignLabel.Location = new System.Drawing.Point(8, 16);
			this.assignLabel.Name = "assignLabel";
			this.assignLabel.Size = new System.Drawing.Size(248, 24);
			this.assignLabel.TabIndex = 6;
			this.assignLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.assignLabel.Text = "assignLabel.Text";
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(520, 384);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 11;
			this.cancelButton.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.cancelButton.Text = "button3";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Location = new System.Drawing.Point(440, 384);
			this.okButton.Name = "okButton";
			this.okButton.TabIndex = 10;
			this.okButton.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.okButton.Text = "button2";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// errorLabel
			// 
			this.errorLabel.Location = new System.Drawing.Point(96, 32);
			this.errorLabel.Name = "errorLabel";
			this.errorLabel.TabIndex = 8;
			this.errorLabel.Font = ZenlaDex.Framework.GuiFonts.NormalRegular(screenIndex);
			this.errorLabel.Text = "label1";
			// 
			// KeywordsView
			// 
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.errorLabel);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.selectPanel);
			this.Controls.Add(this.modifyPanel);
			this.Name = "KeywordsView";
			this.Size = new System.Drawing.Size(608, 424);
			this.Layout += new System.Windows.Forms.LayoutEventHandler(this.KeywordsView_Layout);
			this.modifyPanel.ResumeLayout(false);
			this.addGroup.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.editGrid)).EndInit();
			this.selectPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.addButton.Enabled = false;

		}
		#endregion
	}
}
