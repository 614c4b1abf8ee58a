/*
 * Shows two study comments settings, whether review clips play (a check box) and how long a clip
 * lasts in seconds (a spin box), and exposes them as the PlayReviewClips and ReviewClipSeconds
 * properties that the settings controller reads and writes.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.ConfigArea
{
	/// <summary>
	/// Settings page of the study comments: whether a voice comment's review plays a short clip,
	/// and how many seconds that clip lasts (what the text area reads as PlayReviewClips and
	/// ReviewClipSeconds).
	/// </summary>
	internal class StudyCommentsConfigView : BaseComponentView
	{
		private System.Windows.Forms.CheckBox playReviewClipsCheckBox;
		private System.Windows.Forms.Label reviewClipSecondsLabel;
		private System.Windows.Forms.NumericUpDown reviewClipSecondsUpDown;

		public StudyCommentsConfigView()
		{
			this.InitializeComponent();

			// Captions and colours are set after InitializeComponent, because that method creates
			// the controls.
			playReviewClipsCheckBox.Text = LR.GetString("LR_PLAY_REVIEW_CLIPS");
			playReviewClipsCheckBox.ForeColor = GuiColors.ConfigAreaRegularTextColor;
			reviewClipSecondsLabel.Text = LR.GetString("LR_REVIEW_CLIP_SECONDS");
			reviewClipSecondsLabel.ForeColor = GuiColors.ConfigAreaRegularTextColor;
		}

		public bool PlayReviewClips
		{
			get { return playReviewClipsCheckBox.Checked; }
			set { playReviewClipsCheckBox.Checked = value; }
		}

		public double ReviewClipSeconds
		{
			get { return (double)reviewClipSecondsUpDown.Value; }
			// The value is clamped into the spin box's 0.5 to 10 range before it is assigned,
			// because NumericUpDown.Value throws when given a value outside Minimum..Maximum. For
			// example, 0.2 becomes 0.5 and 12 becomes 10.
			set { reviewClipSecondsUpDown.Value = Math.Max(reviewClipSecondsUpDown.Minimum, Math.Min(reviewClipSecondsUpDown.Maximum, (decimal)value)); }
		}

		private void InitializeComponent()
		{
			this.playReviewClipsCheckBox = new System.Windows.Forms.CheckBox();
			this.reviewClipSecondsLabel = new System.Windows.Forms.Label();
			this.reviewClipSecondsUpDown = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.reviewClipSecondsUpDown)).BeginInit();
			this.SuspendLayout();
			this.playReviewClipsCheckBox.Location = new System.Drawing.Point(16, 16);
			this.playReviewClipsCheckBox.Name = "playReviewClipsCheckBox";
			this.playReviewClipsCheckBox.Size = new System.Drawing.Size(400, 20);
			this.reviewClipSecondsLabel.Location = new System.Drawing.Point(16, 44);
			this.reviewClipSecondsLabel.Name = "reviewClipSecondsLabel";
			this.reviewClipSecondsLabel.Size = new System.Drawing.Size(200, 20);
			this.reviewClipSecondsUpDown.DecimalPlaces = 1;
			this.reviewClipSecondsUpDown.Increment = 0.5m;
			this.reviewClipSecondsUpDown.Minimum = 0.5m;
			this.reviewClipSecondsUpDown.Maximum = 10m;
			this.reviewClipSecondsUpDown.Location = new System.Drawing.Point(220, 42);
			this.reviewClipSecondsUpDown.Name = "reviewClipSecondsUpDown";
			this.reviewClipSecondsUpDown.Size = new System.Drawing.Size(60, 20);
			this.Controls.Add(this.playReviewClipsCheckBox);
			this.Controls.Add(this.reviewClipSecondsLabel);
			this.Controls.Add(this.reviewClipSecondsUpDown);
			this.Name = "StudyCommentsConfigView";
			((System.ComponentModel.ISupportInitialize)(this.reviewClipSecondsUpDown)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
