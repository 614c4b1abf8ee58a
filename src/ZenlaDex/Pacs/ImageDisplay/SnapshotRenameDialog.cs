/*
 * Dialog that lets the user rename a snapshot. The constructor builds the controls, stores the
 * snapshot, styles the window and fills the text box with the current name, trimmed to 64
 * characters. OK, or Enter in the text box, writes the trimmed text into the SnapshotInfo, sets
 * DialogResult.Yes and closes; no save call is made here, so the change is only in the in-memory
 * object. Cancel only closes. WndProc brings the form to the front on application activation.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using log4net;

using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Snapshot Rename Dialog
	/// </summary>
	public class SnapshotRenameDialog : System.Windows.Forms.Form
	{
		private const int WM_ACTIVATEAPP = 0x001C;
		private static readonly ILog log = LogManager.GetLogger(typeof(SnapshotRenameDialog));
		private System.Windows.Forms.Label SnapshotName;
		private System.Windows.Forms.TextBox txtSnapshotName;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.Container components = null; 

		/// <summary>
		/// Recall of SnapshotInfo
		/// </summary>
		private SnapshotInfo snapshot_info;
		/// <summary>
		/// Get/Set variable for snapshotInfo.
		/// </summary>
		public SnapshotInfo snapshotInfo 
		{
			get { return snapshot_info; }
			set { snapshot_info = value; }
		}
		
		/// <summary>
		/// Constructor for SnapshotRenameDialog
		/// </summary>
		/// <param name="ssi">SnapshotInfo instance</param>
		public SnapshotRenameDialog(SnapshotInfo ssi)
		{
			InitializeComponent();

			// Stored after InitializeComponent, which does not read it.
			this.snapshot_info = ssi;

			this.ShowInTaskbar = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;

			this.BackColor = GuiColors.PopupDialogBackColor;
			this.StartPosition = FormStartPosition.CenterScreen;
			
			this.SnapshotName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.SnapshotName.TextAlign = ContentAlignment.MiddleCenter;
			this.SnapshotName.BackColor = Color.Transparent;
			this.SnapshotName.ForeColor = GuiColors.LabelForeColor;

			this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnOK.ForeColor = GuiColors.ButtonForeColor;
			this.btnOK.BackColor = GuiColors.ButtonBackColor;

			this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnCancel.ForeColor = GuiColors.ButtonForeColor;
			this.btnCancel.BackColor = GuiColors.ButtonBackColor;
			
			this.txtSnapshotName.Text = ssi.Name;
			// Places the caret after the last character with nothing selected.
			this.txtSnapshotName.Select(txtSnapshotName.Text.Length, 0);
			this.txtSnapshotName.BackColor = GuiColors.GridBackColor;
			this.txtSnapshotName.ForeColor = GuiColors.GridForeColor;
			// MaxLength limits what the user can type but not text set in code, so a longer
			// existing name is cut here: a 70-character name keeps its first 64.
			this.txtSnapshotName.MaxLength = 64;
			if(this.txtSnapshotName.Text.Length>64)
			this.txtSnapshotName.Text = this.txtSnapshotName.Text.Substring(0,64);
		}

		/// <summary>
		/// Dispose resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Event handlers are detached before the components container and base form are
			// disposed.
			if( disposing )
			{
				if(this.txtSnapshotName != null)
				{
					this.txtSnapshotName.KeyPress -= new KeyPressEventHandler(this.txtSnapshotName_KeyPress);
				}
				
				if(this.btnOK != null)
				{
					this.btnOK.Click -= new EventHandler(this.btnOK_Click);
				}
				
				if(this.btnCancel != null)
				{
					this.btnCancel.Click -= new EventHandler(this.btnCancel_Click);
				}
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.SnapshotName = new System.Windows.Forms.Label();
			this.txtSnapshotName = new System.Windows.Forms.TextBox();
			this.Text = LR.GetString("LR_SNAPSHOT_RENAME_TITLE");
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// SnapshotName
			// 
			this.SnapshotName.Location = new System.Drawing.Point(16, 24);
			this.SnapshotName.Name = "SnapshotName";
			this.SnapshotName.Size = new System.Drawing.Size(100, 23);
			this.SnapshotName.TabIndex = 0;
	
			// 
			// txtSnapshotName
			// 
			this.txtSnapshotName.Location = new System.Drawing.Point(128, 24);
			this.txtSnapshotName.Name = "txtSnapshotName";
			this.txtSnapshotName.Size = new System.Drawing.Size(464, 20);
			this.txtSnapshotName.TabIndex = 1;
			this.txtSnapshotName.KeyPress += new KeyPressEventHandler(this.txtSnapshotName_KeyPress);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(424, 56);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = LR.GetString("LR_OK");
			this.btnOK.Click += new EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(512, 56);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = LR.GetString("LR_CANCEL");
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// SnapshotRenameDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(608, 93);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.txtSnapshotName);
			this.Controls.Add(this.SnapshotName);
			this.Name = "SnapshotRenameDialog";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			log.Debug("btnOK_Click(): Starting Apply button click event.");
			// Update name
			this.snapshot_info.Name = this.txtSnapshotName.Text.Trim();
			this.DialogResult = DialogResult.Yes;
			log.Debug("btnOK_Click(): Snapshot name: " + this.snapshot_info.Name);
			Close();
			log.Debug("btnOK_Click(): Finishing Apply button click event.");
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			log.Debug("btnCancel_Click(): Starting Cancel button click event.");
			Close();
			log.Debug("btnCancel_Click(): Finishing Cancel button click event.");
		}
		/// <summary>
		/// Enter (carriage return 0x0D) runs the same path as OK; other keys pass through
		/// unchanged.
		/// </summary>
		private void txtSnapshotName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			log.Debug("txtSnapshotName_KeyPress(): Starting KeyPress event.");
			if(e.KeyChar == 0x0D)
			{
				log.Debug("txtSnapshotName_KeyPress(): Key Enter is pressed.");
				btnOK_Click(sender,e);
			}	

			log.Debug("txtSnapshotName_KeyPress(): Finishing KeyPress event.");	
		}

/// <summary>
/// Respond to windows messages
/// </summary>
/// <param name="m">Windows message</param>
		protected override void WndProc(ref Message m)
		{
			// This message is handled here only and is not passed on to the base form's handler.
			if(m.Msg == WM_ACTIVATEAPP)
			{
				log.Debug("WndProc(): Response to message WM_ACTIVATEAPP, bring the form to the front.");
				//We want the form to always come to the front, even when the focus is on some other application
				//and then some other application is selected.  So we just do anything, in order to make
				//sure that the form is always brought to the front.
				BringToFront();
			}
			else
			{
				base.WndProc(ref m);
			}
		}
	}
}
