namespace ZenlaDex.ConfigArea {
    partial class PrinterListPageView {
        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button cmdCopy;
		private System.Windows.Forms.Button cmdEdit;
		private System.Windows.Forms.Button cmdRemove;
		private System.Windows.Forms.Button cmdAdd;
		private C1.Win.C1FlexGrid.C1FlexGrid printersGrid;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cmdCopy = new System.Windows.Forms.Button();
            this.cmdEdit = new System.Windows.Forms.Button();
            this.cmdRemove = new System.Windows.Forms.Button();
            this.cmdAdd = new System.Windows.Forms.Button();
            this.printersGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.panelLeft.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printersGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.label1);
            this.panelLeft.Controls.Add(this.label2);
            this.panelLeft.Controls.Add(this.cmdCopy);
            this.panelLeft.Controls.Add(this.cmdEdit);
            this.panelLeft.Controls.Add(this.cmdRemove);
            this.panelLeft.Controls.Add(this.cmdAdd);
            this.panelLeft.Controls.Add(this.printersGrid);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(926, 566);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(784, 16);
            this.label1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(784, 16);
            this.label2.TabIndex = 0;
            this.label2.Visible = false;
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdCopy.Enabled = false;
            this.cmdCopy.Location = new System.Drawing.Point(88, 949);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.TabIndex = 2;
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // cmdEdit
            // 
            this.cmdEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdEdit.Enabled = false;
            this.cmdEdit.Location = new System.Drawing.Point(168, 949);
            this.cmdEdit.Name = "cmdEdit";
            this.cmdEdit.TabIndex = 3;
            this.cmdEdit.Click += new System.EventHandler(this.cmdEdit_Click);
            // 
            // cmdRemove
            // 
            this.cmdRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRemove.Enabled = false;
            this.cmdRemove.Location = new System.Drawing.Point(248, 949);
            this.cmdRemove.Name = "cmdRemove";
            this.cmdRemove.TabIndex = 4;
            this.cmdRemove.Click += new System.EventHandler(this.cmdRemove_Click);
            // 
            // cmdAdd
            // 
            this.cmdAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdAdd.Location = new System.Drawing.Point(8, 949);
            this.cmdAdd.Name = "cmdAdd";
            this.cmdAdd.TabIndex = 5;
            this.cmdAdd.Click += new System.EventHandler(this.cmdAdd_Click);
            // 
            // printersGrid
            // 
            this.printersGrid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.printersGrid.AllowEditing = false;
            this.printersGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.printersGrid.BackColor = System.Drawing.SystemColors.Window;
            this.printersGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.printersGrid.FocusRect = C1.Win.C1FlexGrid.FocusRectEnum.None;
            this.printersGrid.ForeColor = System.Drawing.SystemColors.WindowText;
            this.printersGrid.Location = new System.Drawing.Point(8, 40);
            this.printersGrid.Name = "printersGrid";
            this.printersGrid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.ListBox;
            this.printersGrid.Size = new System.Drawing.Size(910, 461);
            this.printersGrid.Styles = new C1.Win.C1FlexGrid.CellStyleCollection("Normal{Font:Tahoma, 9pt;}\tFixed{BackColor:Control;ForeColor:ControlText;Border" +
                    ":Flat,1,ControlDark,Both;}\tHighlight{BackColor:Highlight;ForeColor:HighlightTex" +
                    "t;}\tSearch{BackColor:Highlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beig" +
                    "e;}\tEmptyArea{BackColor:AppWorkspace;Border:Flat,1,ControlDarkDark,Both;}\tGrand" +
                    "Total{BackColor:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;For" +
                    "eColor:White;}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2" +
                    "{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDar" +
                    "k;ForeColor:White;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubto" +
                    "tal5{BackColor:ControlDarkDark;ForeColor:White;}\t");
            this.printersGrid.TabIndex = 1;
            this.printersGrid.Visible = false;
            this.printersGrid.Click += new System.EventHandler(this.printersGrid_Click);
            this.printersGrid.KeyUp += new System.Windows.Forms.KeyEventHandler(this.printersGrid_KeyUp);
            // 
            // PrinterListPageView
            // 
            this.Name = "PrinterListPageView";
            this.Size = new System.Drawing.Size(926, 566);
            this.panelLeft.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.printersGrid)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
