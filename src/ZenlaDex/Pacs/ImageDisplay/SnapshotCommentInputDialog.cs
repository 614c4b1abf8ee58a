/*
 * Modal-style dialog that edits the comment of one snapshot. The constructor stores the snapshot
 * manager and snapshot before building the controls, because InitializeComponent ends by calling
 * initializedWindow, which styles the window and loads the existing comment into the text box. OK
 * writes the text back to the SnapshotInfo, sets DialogResult.Yes, asks the manager to update the
 * snapshot and closes; Cancel only closes. WndProc brings the form to the front on application
 * activation.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using log4net;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Pacs.ImageDisplay
{
	/// <summary>
	/// Snapshot Comment Input Dialog
	/// </summary>
	public class SnapshotCommentInputDialog : System.Windows.Forms.Form
	{
		private const int WM_ACTIVATEAPP = 0x001C;
		private static readonly ILog log = LogManager.GetLogger(typeof(SnapshotCommentInputDialog));
		private System.Windows.Forms.Label CommentLabel;
		private System.Windows.Forms.Button ApplyBtn;
		private System.Windows.Forms.Button CloseBtn;
		private System.Windows.Forms.RichTextBox SnapshotComment;

		/// <summary>
		/// Recall of SnapshotManager
		/// </summary>
		private SnapshotManager snapshotManager;
		/// <summary>
		/// Backs SnapshotCommentString; nothing in this class reads or writes it except that
		/// property.
		/// </summary>
		private string comment;
		/// <summary>
		/// Recall of SnapshotInfo
		/// </summary>
		private SnapshotInfo snapshot_info;

		private System.ComponentModel.Container components = null; 

		/// <summary>
		/// Get/Set variable for snapshotComment string.
		/// </summary>
		public string SnapshotCommentString
		{
			get { return comment; }
			set { comment = value; }
		}

		/// <summary>
		/// Get/Set variable for snapshotInfo.
		/// </summary>
		public SnapshotInfo snapshotInfo 
		{
			get { return snapshot_info; }
			set { snapshot_info = value; }
		}

		/// <summary>
		/// Constructor for SnapshotCommentInputDialog
		/// </summary>
		/// <param name="source">SnapshotManager instance</param>
		/// <param name="ssi">SnapshotInfo instance</param>
		public SnapshotCommentInputDialog(SnapshotManager source, SnapshotInfo ssi)
		{
			snapshotManager = source;
			snapshot_info = ssi;
			InitializeComponent();
		}

		/// <summary>
		/// Called at the end of InitializeComponent, so all controls exist here; styling comes from
		/// GuiColors.
		/// </summary>
		void initializedWindow()
		{
			this.ShowInTaskbar = false;
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;

			this.BackColor = GuiColors.PopupDialogBackColor;
			this.StartPosition = FormStartPosition.CenterScreen;
			
			this.CommentLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.CommentLabel.TextAlign = ContentAlignment.MiddleCenter;
			this.CommentLabel.BackColor = Color.Transparent;
			this.CommentLabel.ForeColor = GuiColors.LabelForeColor;

			this.SnapshotComment.BackColor = GuiColors.GridBackColor;
			this.SnapshotComment.ForeColor = GuiColors.GridForeColor;
			this.SnapshotComment.ScrollBars = RichTextBoxScrollBars.Vertical;

			this.ApplyBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.ApplyBtn.ForeColor = GuiColors.ButtonForeColor;
			this.ApplyBtn.BackColor = GuiColors.ButtonBackColor;

			this.CloseBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.CloseBtn.ForeColor = GuiColors.ButtonForeColor;
			this.CloseBtn.BackColor = GuiColors.ButtonBackColor;

            // change comment box to 1024 characters (limit given in Workflow database)
			this.SnapshotComment.MaxLength = 1024;

			// With a snapshot, its comment is loaded, the caret is placed after the last character
			// with no selection, and the box scrolls to show it.
			if (this.snapshot_info!= null)
			{
				this.SnapshotComment.Focus();
				this.SnapshotComment.Text = this.snapshot_info.Comments;
				this.SnapshotComment.Select(snapshot_info.Comments.Length, 0);
				this.SnapshotComment.ScrollToCaret();
			}
		}

		/// <summary>
		/// Dispose resources
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Click handlers are detached before the components container and base form are
			// disposed.
			if( disposing )
			{
				if(this.ApplyBtn != null)
				{
					this.ApplyBtn.Click -= new System.EventHandler(this.ApplyBtn_Click);
				}

				if(this.CloseBtn != null)
				{
					this.CloseBtn.Click -= new System.EventHandler(this.CloseBtn_Click);
				}
				if(components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			this.CommentLabel = new System.Windows.Forms.Label();
			this.SnapshotComment = new System.Windows.Forms.RichTextBox();
			this.ApplyBtn = new System.Windows.Forms.Button();
			this.CloseBtn = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// CommentLabel
			// 
			this.CommentLabel.Location = new System.Drawing.Point(8, 8);
        		this.CommentLabel.Name = "CommentLabel";
			this.CommentLabel.Size = new System.Drawing.Size(72, 40);
			this.CommentLabel.TabIndex = 0;
			this.CommentLabel.Text = LR.GetString("LR_SNAPSHOT_COMMENT_LABEL");
			// 
			// SnapshotComment
			// 
			this.SnapshotComment.Location = new System.Drawing.Point(80, 8);
			this.SnapshotComment.Multiline = true;
			this.SnapshotComment.Name = "SnapshotComment";
			this.SnapshotComment.Size = new System.Drawing.Size(456, 96);
			this.SnapshotComment.TabIndex = 1;
			// 
			// ApplyBtn
			// 
			this.ApplyBtn.Location = new System.Drawing.Point(368,120);
			this.ApplyBtn.Name = "ApplyBtn";
			this.ApplyBtn.TabIndex = 2;
			this.ApplyBtn.Text = LR.GetString("LR_OK");
			this.ApplyBtn.Click += new System.EventHandler(this.ApplyBtn_Click);
			// 
			// CloseBtn
			// 
			this.CloseBtn.Location = new System.Drawing.Point(464,120);
			this.CloseBtn.Name = "CloseBtn";
			this.CloseBtn.TabIndex = 3;
			this.CloseBtn.Text = LR.GetString("LR_CANCEL");
			this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
			// 
			// SnapshotCommentInputDialog
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(560, 157);
			this.Controls.Add(this.CloseBtn);
			this.Controls.Add(this.ApplyBtn);
			this.Controls.Add(this.SnapshotComment);
			this.Controls.Add(this.CommentLabel);
			this.Name = "SnapshotCommentInputDialog";
			this.Text = LR.GetString("LR_SNAPSHOT_COMMENT_TITLE");
			this.ResumeLayout(false);
			initializedWindow();
	}
		/// <summary>
		/// Closes without touching the snapshot, so DialogResult stays at its default.
		/// </summary>
		private void CloseBtn_Click(object sender, System.EventArgs e)
		{
			log.Debug("CloseBtn_Click(): Starting Close button click event.");
			Close();
			log.Debug("CloseBtn_Click(): Finishing Close button click event.");
		}
		/// <summary>
		/// The comment is written into the SnapshotInfo before UpdateSnapshot, so the manager
		/// receives the edited text.
		/// </summary>
		private void ApplyBtn_Click(object sender, System.EventArgs e)
		{
			// Update text of comments
			log.Debug("ApplyBtn_Click(): Starting Apply button click event.");
			snapshot_info.Comments = this.SnapshotComment.Text;
			this.DialogResult = DialogResult.Yes;
			log.Debug("ApplyBtn_Click(): Updating snapshot. Name: " + this.snapshot_info.Name + ", Comments: " + this.snapshot_info.Comments);
			snapshotManager.UpdateSnapshot(this.snapshot_info);
			Close();
			log.Debug("ApplyBtn_Click(): Finishing Apply button click event.");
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
