/*
 * Shows one study comment as a clickable header row over a body that can be collapsed, and also
 * serves as the entry form for a new comment in text or voice. The host sets CommentState, the
 * permission, user and preference properties and, for an existing comment, Comment, then calls
 * Initialize to lay out either the Create or the View form. Setting Comment copies it into the
 * working userComment, which every layout, display and save step reads, while originalComment
 * stays as the baseline for change detection and Cancel. Editing runs Edit, then BeginEdit, then
 * Save or Cancel: Save builds userComment from the widgets and raises addCommentEvent or
 * updateCommentEvent, and the bool each returns decides whether editing ends. Voice clips are
 * edited in a ".temp" copy and backed up to ".original" so that Cancel can restore them. The
 * Layout handlers stack the header, body, attributes and update panels and resize the parent to
 * fit.
 */
namespace ZenlaDex.StudyComments {
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Data;
	using System.IO;
	using System.Windows.Forms;
	using System.Linq;
	using System.Text;

	using ZenlaDex;
	using ZenlaDex.Security;
	using ZenlaDex.LanguageResources;
	using ZenlaDex.Framework;
    using ZenlaDex.Instrumentation;
	using ZenlaDex.Pacs.Voice.Recorder;
    using ZenlaDex.Pacs.Sound;
    using ZenlaDex.Pacs.Data;

	using ZenlaDex.Clinical.Data;
	using Quatenex.FentaRa.UI.WinForms.CooperControls;

	public class StudyCommentControl : BaseComponentView, ICloneable {
        /// <summary>
        /// Shared by all instances. The widget starts with the open image, which matches
        /// commentPanelOpened starting true, and ToggleCommentPanel swaps between the two images.
        /// </summary>
        private static readonly Image openCommentImage = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_announcementdrawer-open.bmp", Color.Cyan);
        private static readonly Image closedCommentImage = ZenlaDex.GraphicsResources.ImpaxGraphics.GetBitmap("BMP_cyclecontrol-next.bmp", Color.Cyan);

		#region Comment Delegates

		/// <summary>
		/// The bool a handler returns is stored in updatedSuccessfully. That flag decides whether
		/// OnEndEdit leaves edit mode and whether a voice clip is reloaded for another try.
		/// </summary>
		public delegate bool AddCommentEventHandler(object sender, AddCommentEventArgs ae);

		public delegate bool UpdateCommentEventHandler(object sender, AddCommentEventArgs ue);

		/// <summary>
		/// A handler returning false stops the Edit link from switching the control into edit mode.
		/// </summary>
		public delegate bool BeginEditEventHandler(object sender, EventArgs e);

		/// <summary>
		/// Asked before the delete confirmation dialog; returning false ends the delete without
		/// showing it.
		/// </summary>
		public delegate bool DeleteEventHandler();

		#endregion

		#region Comment Events

		/// <summary>
		/// Raised only after the user answers Yes, and after the voice clip has been closed.
		/// Removing the comment is left to the subscriber.
		/// </summary>
		public event EventHandler deleteCommentEvent;

		public event AddCommentEventHandler addCommentEvent;

		public event UpdateCommentEventHandler updateCommentEvent;

		/// <summary>
		/// Raised by both the favourites link and the favourites context-menu item.
		/// AddFavoriteComments is the method that appends a chosen text to the box.
		/// </summary>
		public event EventHandler favouriteCommentsEvent;

		public event BeginEditEventHandler BeginEdit;

		public event EventHandler EndEdit;

		/// <summary>
		/// Raised after every expand or collapse, once all panels have been laid out again.
		/// </summary>
		public event EventHandler CommentToggled;

		public event DeleteEventHandler DeleteCommentCheck;

		#endregion

		#region Properties

		/// <summary>
		/// The getter returns the last comment assigned, not the edited copy, and returns null
		/// after PrepareViewForCreate. The setter rejects a null comment or a null Text with
		/// ArgumentNullException, then rebuilds userComment from the new value.
		/// </summary>
		public Comment Comment {
			get {
				return this.originalComment;
			}
			set {
				if(value == null || value.Text == null) {
					throw new ArgumentNullException("value", @"The comment to be displayed is null");
				}
				this.originalComment = value;
				this.ResetUserCommentOriginalValues();
			}
		}

		/// <summary>
		/// Copies each field into a new Comment, so edits to userComment never alter
		/// originalComment. Calling SetCommentFormat here keeps isVoiceComment matched to the
		/// original's format.
		/// </summary>
		private void ResetUserCommentOriginalValues() {
			this.userComment = new Comment {
									Author = this.originalComment.Author,
									AuthorRole = this.originalComment.AuthorRole,
									ChangeDate = this.originalComment.ChangeDate,
									ChangeDateSpecified = this.originalComment.ChangeDateSpecified,
									Format = this.originalComment.Format
								};
			this.SetCommentFormat(this.originalComment.Format);
			this.userComment.Id = this.originalComment.Id;
			this.userComment.IsPrivate = this.originalComment.IsPrivate;
			this.userComment.SopInstanceUid = this.originalComment.SopInstanceUid;
			this.userComment.Text = this.originalComment.Text;
			this.userComment.Draft = this.originalComment.Draft;
		}

		private void SetCommentFormat(CommentFormat format) {
			// Any format other than Voice counts as text. isVoiceComment is the flag read by the
			// layout, save and change-detection code.
			this.isVoiceComment = (format == CommentFormat.Voice) ? true : false;
		}

		public StudyInfo OwningStudy {
			get {
				return this.owningStudy;
			}
			set {
				this.owningStudy = value;
			}
		}

		/// <summary>
		/// Read by Initialize to choose the Create or View form, so it must be set before
		/// Initialize. Save, Cancel and the header layout also branch on it. The default is View.
		/// </summary>
		public StudyCommentState CommentState {
			set {
				this.commentState = value;
			}
			get {
				return this.commentState;
			}
		}

		/// <summary>
		/// Read only when the View form is prepared, so a change shows up the next time
		/// PrepareViewForView runs.
		/// </summary>
		public bool PermissionToEdit {
			get {
				return this.permissionToEdit;
			}
			set {
				this.permissionToEdit = value;
			}
		}

		public bool PermissionToPrivateComments {
			get {
				return this.permissionToPrivateComments;
			}
			set {
				this.permissionToPrivateComments = value;
			}
		}

		public bool PermissionToFavorites {
			get {
				return this.permissionToFavorites;
			}
			set {
				this.permissionToFavorites = value;
			}
		}

		/// <summary>
		/// Needed for switching between voice and text. Together with PermissionToPrivateComments,
		/// it is also needed for the public/private link.
		/// </summary>
		public bool AdvancedStudyCommentsEnabled {
			set {
				this.advancedStudyCommentsEnabled = value;
			}
			get {
				return this.advancedStudyCommentsEnabled;
			}
		}

		/// <summary>
		/// BuildCommentDetails stamps this name as the author on every manual save, replacing the
		/// original author.
		/// </summary>
		public string CurrentUserName {
			get {
				return this.currentUserName;
			}
			set {
				this.currentUserName = value;
			}
		}

		public string CurrentUserRole {
			get {
				return this.currentUserRole;
			}
			set {
				this.currentUserRole = value;
			}
		}

		/// <summary>
		/// Location of the clip on disk. The edit, save and cancel paths derive ".temp" and
		/// ".original" paths next to it. While it is null, nothing is loaded.
		/// </summary>
		public string VoiceFilePath {
			get {
				return this.voiceFilePath;
			}
			set {
				this.voiceFilePath = value;
			}
		}

		/// <summary>
		/// Also sets isVoiceComment at once. PrepareViewForCreate honours Voice only when
		/// AdvancedStudyCommentsEnabled is true.
		/// </summary>
		public CommentFormat CommentPreference {
			get {
				return this.commentPreference;
			}
			set {
				this.commentPreference = value;
				this.SetCommentFormat(value);
			}
		}

		/// <summary>
		/// True makes a new comment start as private.
		/// </summary>
		public bool CommentPrivacyPreference {
			get {
				return this.commentPrivacyPreference;
			}
			set {
				this.commentPrivacyPreference = value;
			}
		}

		/// <summary>
		/// Mirrors the save button. SetSaveButtonEnabledState keeps the button equal to
		/// CommentHasChanged, and voice comments also need an available device.
		/// </summary>
		public bool UnsavedData {
			get { return saveButton.Enabled; }
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Must run after CommentState, the permissions and the preferences are set, because the
		/// final switch shapes the form from them. It always returns true.
		/// </summary>
		public override bool Initialize() {
			#region Tooltip Settings
			this.commentToolTip.AutoPop = 32;
			this.commentToolTip.Initial = 1000;
			this.commentToolTip.MaximumWidth = 450;

			this.roleToolTip.AutoPop = 32;
			this.roleToolTip.Initial = 1000;
			this.roleToolTip.MaximumWidth = 450;
			#endregion

			#region Attribute Panel
			this.attributesPanel.SuspendLayout();
			this.updatePanel.SuspendLayout();

			this.publicPrivateLabel.Text = LR.GetString("LR_MAKE_PRIVATE");
			this.publicPrivateLabel.AutoSize = true;
			// Each LinkLabel gets one link covering its whole text. SetCommentPublic and
			// SetCommentPrivate later rewrite Links[0], because the translated texts differ in
			// length.
			this.publicPrivateLabel.Links.Add(0, this.publicPrivateLabel.Text.Length);
			this.publicPrivateLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(publicPrivateLabel_LinkClicked);
			this.publicPrivateLabel.Links[0].Enabled = true;

			this.textLinkLabel.Text = LR.GetString("LR_USE_TEXT");
			this.textLinkLabel.AutoSize = true;
			this.textLinkLabel.Links.Add(0, this.textLinkLabel.Text.Length);
			this.textLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(textLinkLabel_LinkClicked);
			this.textLinkLabel.Visible = false;

			this.audioLinkLabel.Text = LR.GetString("LR_USE_VOICE_CLIP");
			this.audioLinkLabel.AutoSize = true;
			this.audioLinkLabel.Links.Add(0, this.audioLinkLabel.Text.Length);
			this.audioLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(audioLinkLabel_LinkClicked);
			this.audioLinkLabel.Visible = false;

			this.editLinkLabel.Text = LR.GetString("LR_EDIT");
			this.editLinkLabel.AutoSize = true;
			this.editLinkLabel.Links.Add(0, this.editLinkLabel.Text.Length);
			this.editLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(editLinkLabel_LinkClicked);

			this.deleteLinkLabel.Text = LR.GetString("LR_DELETE");
			this.deleteLinkLabel.AutoSize = true;
			this.deleteLinkLabel.Links.Add(0, this.deleteLinkLabel.Text.Length);
			this.deleteLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(deleteLinkLabel_LinkClicked);

			this.favouriteCommentsLabel.Text = LR.GetString("LR_FAVORITE_STUDY_COMMENTS");
			this.favouriteCommentsLabel.AutoSize = true;
			this.favouriteCommentsLabel.Links.Add(0, this.favouriteCommentsLabel.Text.Length);
			this.favouriteCommentsLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(favouriteCommentsLabel_LinkClicked);
			this.favouriteCommentsLabel.Visible = false;

			this.saveButton.Text = LR.GetString("LR_SAVE");
			// Save stays disabled until a change is detected.
			this.saveButton.Enabled = false;

			this.cancelButton.Text = LR.GetString("LR_CANCEL");
			#endregion

			#region Group Panel
			// Save buttons sized correctly
			GuiUtilities.SizeButton(this.updatePanel, this.saveButton);

			// Cancel buttons sized correctly
			GuiUtilities.SizeButton(this.updatePanel, this.cancelButton);
			#endregion

			// Keeps the date drawn above the preview label, which UpdateCommentDetails sends to
			// the back where the two overlap.
			this.commentDate.BringToFront();

			// Any state other than Create falls through to the View form.
			switch(this.commentState) {
				case(StudyCommentState.Create):
					this.PrepareViewForCreate();
					break;
				case(StudyCommentState.View):
				default:
					this.PrepareViewForView();
					break;
			}

			this.updatePanel.ResumeLayout(false);
			this.attributesPanel.ResumeLayout(false);
			return true;
		}

        #endregion

        #region Constructors
        /// <summary>
        /// The field must be set before InitializeComponent, which passes it into the
        /// SystemSoundController built for the recorder.
        /// </summary>
        public StudyCommentControl(IWindowsMultimedia windowsMultimedia)
        {
            this.windowsMultimedia = windowsMultimedia;
            this.InitializeComponent();
        }

        /// <summary>
        /// Uses a real WindowsMultimedia. The other constructor lets a caller supply its own
        /// IWindowsMultimedia.
        /// </summary>
        public StudyCommentControl()
            : this(new WindowsMultimedia()) {
        }

		#endregion

		#region Private Methods

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Any recording is stopped before the recorder is disposed. voiceRecorder is then
			// nulled, which the VisibleChanged guard relies on.
			if(disposing) {
				this.commentToolTip.Dispose();
				this.commentToolTip = null;
				this.roleToolTip.Dispose();
				this.roleToolTip = null;
				this.StopVoiceRecording();
				this.voiceRecorder.Dispose();
				this.voiceRecorder = null;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.headerPanel = new System.Windows.Forms.Panel();
			this.widget = new System.Windows.Forms.PictureBox();
			this.userName = new System.Windows.Forms.Label();
			this.roleToolTip = new ZenlaDex.Framework.CustomToolTip(ToolTipType.Normal);
			this.dash = new System.Windows.Forms.Label();
			this.commentPreview = new System.Windows.Forms.Label();
			this.commentToolTip = new ZenlaDex.Framework.CustomToolTip(ToolTipType.Normal);
			this.privacyLevel = new System.Windows.Forms.Label();
			this.commentDate = new System.Windows.Forms.Label();
			this.commentPanel = new System.Windows.Forms.Panel();
			this.textCommentPanel = new System.Windows.Forms.Panel();
			this.commentText = new System.Windows.Forms.RichTextBox();
			this.audioCommentPanel = new System.Windows.Forms.Panel();
			this.voiceRecorder = new VoiceRecorderController(new SystemSoundController(this.windowsMultimedia));
			this.attributesPanel = new System.Windows.Forms.Panel();
			this.publicPrivateLabel = new System.Windows.Forms.LinkLabel();
			this.separatorLabel = new System.Windows.Forms.Label();
			this.separatorLabel2 = new System.Windows.Forms.Label();
			this.textLinkLabel = new System.Windows.Forms.LinkLabel();
			this.audioLinkLabel = new System.Windows.Forms.LinkLabel();
			this.editLinkLabel = new System.Windows.Forms.LinkLabel();
			this.deleteLinkLabel = new System.Windows.Forms.LinkLabel();
			this.favouriteCommentsLabel = new System.Windows.Forms.LinkLabel();
			this.updatePanel = new System.Windows.Forms.Panel();
			this.saveButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.headerPanel.SuspendLayout();
			this.commentPanel.SuspendLayout();
			this.textCommentPanel.SuspendLayout();
			this.audioCommentPanel.SuspendLayout();
			this.voiceRecorder.SuspendLayout();
			this.attributesPanel.SuspendLayout();
			this.updatePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// headerPanel
			// 
			this.headerPanel.Location = new System.Drawing.Point(0, 0);
			this.headerPanel.Name = "headerPanel";
			this.headerPanel.Size = new System.Drawing.Size(100, 25);
			this.headerPanel.TabStop = false;
			this.headerPanel.Controls.Add(this.widget);
			this.headerPanel.Controls.Add(this.userName);
			this.headerPanel.Controls.Add(this.dash);
			this.headerPanel.Controls.Add(this.commentPreview);
			this.headerPanel.Controls.Add(this.privacyLevel);
			this.headerPanel.Controls.Add(this.commentDate);
			this.headerPanel.Controls.Add(this.audioLinkLabel);
			this.headerPanel.Controls.Add(this.textLinkLabel);
			this.headerPanel.Layout+=new LayoutEventHandler(headerPanel_Layout);
			this.headerPanel.Click+=new EventHandler(this.ToggleCommentPanel);
			this.headerPanel.BackColor = GuiColors.TextareaBackgroundTitle;
			// 
			// widget
			//
			this.widget.Size = new System.Drawing.Size(20, 20);
			this.widget.Location = new System.Drawing.Point(0, 0);
			this.widget.Image = openCommentImage;
			this.widget.Click+=new EventHandler(this.ToggleCommentPanel);
			this.widget.MouseEnter+=new EventHandler(ShowHandPointer);
			this.widget.MouseLeave+=new EventHandler(ShowDefaultPointer);

			// 
			// userName
			//
			this.userName.Name = "userName";
			this.userName.Text = "";
			this.userName.AutoSize = true;
			this.userName.Location = new System.Drawing.Point(20, 3);
			this.userName.Font = GuiFonts.NormalBold(this);
			this.userName.ForeColor = GuiColors.CaptionTextColor;
			this.userName.Click+=new EventHandler(this.ToggleCommentPanel);
			// 
			// dash
			// 
			this.dash.Location = new System.Drawing.Point(0, 0);
			this.dash.Name = "dash";
			this.dash.Font = GuiFonts.NormalRegular(this);
			this.dash.Text = " - ";
			this.dash.AutoSize = true;
			this.dash.ForeColor = GuiColors.TextareaBorderFaint;
			this.dash.Click+=new EventHandler(this.ToggleCommentPanel);
			// 
			// commentPreview
			// 
			this.commentPreview.Name = "commentPreview";
			this.commentPreview.Text = "";
			this.commentPreview.AutoSize = false;
			this.commentPreview.Location = new System.Drawing.Point(210, 3);
			this.commentPreview.Font = GuiFonts.NormalRegular(this);
			this.commentPreview.ForeColor = this.userName.ForeColor;
			this.commentPreview.Click+=new EventHandler(this.ToggleCommentPanel);
			// 
			// privacyLevel
			// 
			this.privacyLevel.Location = new System.Drawing.Point(230, 3);
			this.privacyLevel.Name = "privacyLevel";
			this.privacyLevel.Text = PrivateText;
			this.privacyLevel.AutoSize = true;
			this.privacyLevel.Font = GuiFonts.NormalBold(this);
			this.privacyLevel.ForeColor = this.userName.ForeColor;
			this.privacyLevel.Click+=new EventHandler(this.ToggleCommentPanel);
			// 
			// commentDate
			// 
			this.commentDate.Name = "commentDate";
			this.commentDate.Text = "";
			this.commentDate.AutoSize = true;
			this.commentDate.Location = new System.Drawing.Point(250, 3);
			this.commentDate.Font = GuiFonts.NormalBold(this);
			this.commentDate.ForeColor = this.userName.ForeColor;
			this.commentDate.Click+=new EventHandler(this.ToggleCommentPanel);
			// 
			// commentPanel
			// 
			this.commentPanel.Location = new System.Drawing.Point(0, 30);
			this.commentPanel.Name = "commentPanel";
			this.commentPanel.Size = new System.Drawing.Size(100, 100);
			this.commentPanel.TabStop = false;
			this.commentPanel.Controls.Add(this.textCommentPanel);
			this.commentPanel.Controls.Add(this.audioCommentPanel);
			this.commentPanel.BackColor = GuiColors.TextareaStudyCommentBackColor;
			this.commentPanel.Layout+=new LayoutEventHandler(commentPanel_Layout);
			// 
			// textCommentPanel
			// 
			this.textCommentPanel.Location = new System.Drawing.Point(0, 30);
			this.textCommentPanel.Name = "textCommentPanel";
			this.textCommentPanel.Size = new System.Drawing.Size(100, 100);
			this.textCommentPanel.TabStop = false;
			this.textCommentPanel.Layout+=new LayoutEventHandler(textCommentPanel_Layout);
			this.textCommentPanel.Controls.Add(this.commentText);
			this.textCommentPanel.BackColor = this.commentPanel.BackColor;
			this.textCommentPanel.VisibleChanged += new EventHandler(textCommentPanel_VisibleChanged);
			// 
			// commentText
			// 
			this.commentText.Location = new System.Drawing.Point(15, 5);
			this.commentText.Name = "commentText";
			this.commentText.Size = new System.Drawing.Size(30, 30);
			this.commentText.TabStop = true;
			this.commentText.TabIndex = 0;
			this.commentText.ReadOnly = true;
			this.commentText.Multiline = true;
			this.commentText.ScrollBars = RichTextBoxScrollBars.None;
			this.commentText.DetectUrls = true;
			this.commentText.BorderStyle = BorderStyle.None;
			this.commentText.Text = "";
			this.commentText.BackColor = this.commentPanel.BackColor;
			this.commentText.ForeColor = GuiColors.TextareaStudyCommentText;
			this.commentText.LinkClicked += new LinkClickedEventHandler(commentText_LinkClicked);
			this.commentText.TextChanged += new EventHandler(commentText_TextChanged);
			this.commentText.ContentsResized += new ContentsResizedEventHandler(commentText_ContentsResized);
			// 
			// audioCommentPanel
			// 
			this.audioCommentPanel.Location = new System.Drawing.Point(0, 30);
			this.audioCommentPanel.Name = "audioCommentPanel";
			this.audioCommentPanel.Size = new System.Drawing.Size(100, 100);
			this.audioCommentPanel.TabStop = false;
			this.audioCommentPanel.Visible = false;
			this.audioCommentPanel.Controls.Add(this.voiceRecorder);
			this.audioCommentPanel.VisibleChanged += new EventHandler(audioCommentPanel_VisibleChanged);
			// 
			// voiceRecorder
			// 
			this.voiceRecorder.Name = "voiceRecorder";
			this.voiceRecorder.Dock = DockStyle.Top;
			this.voiceRecorder.AllowOverwrites = false;
			this.voiceRecorder.AllowRecord = false;
			this.voiceRecorder.CurrentPosition = new TimeSpan(0);
			this.voiceRecorder.State = VoiceRecorderController.RecorderStates.Unavailable;
			this.voiceRecorder.DurationChanged +=new VoiceRecorderController.DurationChangedDelegate(voiceRecorder_DurationChanged);
			this.voiceRecorder.StateChanged +=new VoiceRecorderController.StateChangedDelegate(voiceRecorder_StateChanged);
			// 
			// attributesPanel
			// 
			this.attributesPanel.Location = new System.Drawing.Point(0, 30);
			this.attributesPanel.Name = "attributesPanel";
			this.attributesPanel.Size = new System.Drawing.Size(300, 25);
			this.attributesPanel.TabStop = false;
			this.attributesPanel.Layout +=new LayoutEventHandler(attributesPanel_Layout);
			this.attributesPanel.Controls.Add(this.publicPrivateLabel);
			this.attributesPanel.Controls.Add(this.separatorLabel);
			this.attributesPanel.Controls.Add(this.separatorLabel2);
			this.attributesPanel.Controls.Add(this.editLinkLabel);
			this.attributesPanel.Controls.Add(this.deleteLinkLabel);
			this.attributesPanel.Controls.Add(this.favouriteCommentsLabel);
			this.attributesPanel.BackColor = this.commentPanel.BackColor;
			// 
			// publicPrivateLabel
			// 
			this.publicPrivateLabel.Location = new System.Drawing.Point(0, 0);
			this.publicPrivateLabel.Name = "publicPrivateLabel";
			this.publicPrivateLabel.Font = GuiFonts.NormalRegular(this);
			this.publicPrivateLabel.Text = "";
			this.publicPrivateLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.publicPrivateLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.publicPrivateLabel.LinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.publicPrivateLabel.DisabledLinkColor = GuiColors.TextareaBorderFaint;
			this.publicPrivateLabel.VisitedLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.publicPrivateLabel.ActiveLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			// 
			// separatorLabel
			// 
			this.separatorLabel.Location = new System.Drawing.Point(0, 0);
			this.separatorLabel.Name = "separatorLabel";
			this.separatorLabel.Font = GuiFonts.NormalRegular(this);
			this.separatorLabel.Text = " | ";
			this.separatorLabel.AutoSize = true;
			this.separatorLabel.ForeColor = GuiColors.TextareaBorderFaint;
			// 
			// separatorLabel2
			// 
			this.separatorLabel2.Location = new System.Drawing.Point(0, 0);
			this.separatorLabel2.Name = "separatorLabel2";
			this.separatorLabel2.Font = GuiFonts.NormalRegular(this);
			this.separatorLabel2.Text = this.separatorLabel.Text;
			this.separatorLabel2.AutoSize = true;
			this.separatorLabel2.ForeColor = GuiColors.TextareaBorderFaint;
			// 
			// textLinkLabel
			// 
			this.textLinkLabel.Location = new System.Drawing.Point(0, 0);
			this.textLinkLabel.Dock = DockStyle.Right;
			this.textLinkLabel.Name = "textLinkLabel";
			this.textLinkLabel.Font = GuiFonts.NormalRegular(this);
			this.textLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.textLinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.textLinkLabel.LinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.textLinkLabel.DisabledLinkColor = GuiColors.TextareaBorderFaint;
			this.textLinkLabel.VisitedLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.textLinkLabel.ActiveLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.textLinkLabel.Text = "";
			// 
			// audioLinkLabel
			// 
			this.audioLinkLabel.Location = new System.Drawing.Point(0, 0);
			this.audioLinkLabel.Dock = DockStyle.Right;
			this.audioLinkLabel.Name = "audioLinkLabel";
			this.audioLinkLabel.Font = GuiFonts.NormalRegular(this);
			this.audioLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.audioLinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.audioLinkLabel.LinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.audioLinkLabel.DisabledLinkColor = GuiColors.TextareaBorderFaint;
			this.audioLinkLabel.VisitedLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.audioLinkLabel.ActiveLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.audioLinkLabel.Text = "";
			// 
			// editLinkLabel
			// 
			this.editLinkLabel.Location = new System.Drawing.Point(0, 0);
			this.editLinkLabel.Name = "editLinkLabel";
			this.editLinkLabel.AutoSize = true;
			this.editLinkLabel.Font = GuiFonts.NormalRegular(this);
			this.editLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.editLinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.editLinkLabel.LinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.editLinkLabel.DisabledLinkColor = GuiColors.TextareaBorderFaint;
			this.editLinkLabel.VisitedLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.editLinkLabel.ActiveLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.editLinkLabel.Text = "";
			// 
			// deleteLinkLabel
			// 
			this.deleteLinkLabel.Location = new System.Drawing.Point(0, 0);
			this.deleteLinkLabel.Name = "deleteLinkLabel";
			this.deleteLinkLabel.AutoSize = true;
			this.deleteLinkLabel.Font = GuiFonts.NormalRegular(this);
			this.deleteLinkLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.deleteLinkLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.deleteLinkLabel.LinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.deleteLinkLabel.DisabledLinkColor = GuiColors.TextareaBorderFaint;
			this.deleteLinkLabel.VisitedLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.deleteLinkLabel.ActiveLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.deleteLinkLabel.Text = "";
			// 
			// favouriteCommentsLabel
			// 
			this.favouriteCommentsLabel.Location = new System.Drawing.Point(0, 0);
			this.favouriteCommentsLabel.Name = "favouriteCommentsLabel";
			this.favouriteCommentsLabel.AutoSize = true;
			this.favouriteCommentsLabel.Font = GuiFonts.NormalRegular(this);
			this.favouriteCommentsLabel.TextAlign = ContentAlignment.MiddleLeft;
			this.favouriteCommentsLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
			this.favouriteCommentsLabel.LinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.favouriteCommentsLabel.DisabledLinkColor = GuiColors.TextareaBorderFaint;
			this.favouriteCommentsLabel.VisitedLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.favouriteCommentsLabel.ActiveLinkColor = GuiColors.TextareaStudyCommentLinkColor;
			this.favouriteCommentsLabel.Text = "";
			// 
			// updatePanel
			// 
			this.updatePanel.Location = new System.Drawing.Point(0, 30);
			this.updatePanel.Name = "updatePanel";
			this.updatePanel.Size = new System.Drawing.Size(100, 45);
			this.updatePanel.TabStop = false;
			this.updatePanel.Layout +=new LayoutEventHandler(updatePanel_Layout);
			this.updatePanel.Controls.Add(this.saveButton);
			this.updatePanel.Controls.Add(this.cancelButton);
			this.updatePanel.BackColor = this.attributesPanel.BackColor;
			// 
			// saveButton
			// 
			this.saveButton.Location = new System.Drawing.Point(5, 5);
			this.saveButton.Name = "saveButton";
			this.saveButton.TabIndex = 0;
			this.saveButton.TabStop = true;
			this.saveButton.BackColor = GuiColors.ButtonBackColor;
			this.saveButton.ForeColor = GuiColors.ButtonForeColor;
			this.saveButton.Click+=new EventHandler(saveButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Location = new System.Drawing.Point(this.saveButton.Left+this.saveButton.Width + 5, 5);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.TabIndex = 0;
			this.cancelButton.TabStop = true;
			this.cancelButton.BackColor = GuiColors.ButtonBackColor;
			this.cancelButton.ForeColor = GuiColors.ButtonForeColor;
			this.cancelButton.Click+=new EventHandler(cancelButton_Click);
			// 
			// StudyCommentControl
			// 
			this.Dock = DockStyle.Top;
			this.Layout += new LayoutEventHandler(StudyCommentControl_Layout);
			this.Controls.Add(this.headerPanel);
			this.Controls.Add(this.commentPanel);
			this.Controls.Add(this.attributesPanel);
			this.Controls.Add(this.updatePanel);
			this.headerPanel.ResumeLayout(false);
			this.commentPanel.ResumeLayout(false);
			this.textCommentPanel.ResumeLayout(false);
			this.audioCommentPanel.ResumeLayout(false);
			this.voiceRecorder.ResumeLayout(false);
			this.attributesPanel.ResumeLayout(false);
			this.updatePanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Turns the control into a blank editor. It marks it as being edited, shows Save/Cancel,
		/// hides Edit and Delete, and sets privacy from the preference. It lets the recorder record
		/// and overwrite, and starts a fresh userComment authored by the current user now.
		/// </summary>
		private void PrepareViewForCreate() {
			this.isBeingEdited = true;
			this.updatePanel.Visible = true;
			this.editLinkLabel.Visible = false;
			this.separatorLabel.Visible = false;
			this.deleteLinkLabel.Visible = false;
			this.dash.Visible = false;
			this.commentText.ReadOnly = false;
			this.commentText.ScrollBars = RichTextBoxScrollBars.Vertical;

			if(this.commentPrivacyPreference) {
				this.SetCommentPrivate();
			} else {
				this.SetCommentPublic();
			}

			if(this.ShowPublicPrivateLabel()) {
				this.publicPrivateLabel.Visible = true;
				this.separatorLabel2.Visible = true;
			} else {
				this.publicPrivateLabel.Visible = false;
				this.separatorLabel2.Visible = false;
			}

			this.voiceRecorder.AllowReviewClip = allowReviewClip;
			this.voiceRecorder.ReviewClipSeconds = reviewClipSeconds;
			this.voiceRecorder.AllowOverwrites = true;
			this.voiceRecorder.AllowRecord = true;
			this.favouriteCommentsLabel.Visible = this.permissionToFavorites;

			// With no original, CommentHasChanged treats any non-empty text as a change, and the
			// Comment getter returns null.
			this.originalComment = null;
			this.userComment = new Comment {Author = this.currentUserName, AuthorRole = this.currentUserRole, ChangeDateSpecified = true, ChangeDate = DateTime.Now};

			this.headerPanel.SuspendLayout();
			this.userName.Text = LR.GetString("LR_ADD_STUDY_COMMENT");
			this.roleToolTip.SetBalloonText(this.userName, this.userName.Handle, this.currentUserRole);
			this.commentDate.Text = String.Empty;
			this.headerPanel.ResumeLayout(true);

			// Voice is used only when it is preferred and advanced comments are on. For example, a
			// Voice preference with advanced comments off opens a text editor.
			if(this.commentPreference == CommentFormat.Voice && this.advancedStudyCommentsEnabled) {
				this.audioCommentPanel.Visible = true;
				this.textCommentPanel.Visible = false;
				this.audioLinkLabel.Visible = false;
				this.textLinkLabel.Visible = true;
				this.commentPanel.Height = this.voiceRecorder.Height;
				this.userComment.Format = CommentFormat.Voice;
			} else {
				// The box is editable here, so it gets its fixed editing height of at least three
				// text lines.
				this.SetUpCommentTextSize(0);
				this.textCommentPanel.Visible = true;
				this.audioCommentPanel.Visible = false;
				this.audioLinkLabel.Visible = true;
				this.textLinkLabel.Visible = false;
				// Overrides the line above it: the voice link appears only when advanced comments
				// are enabled.
				this.audioLinkLabel.Visible = this.advancedStudyCommentsEnabled;
				this.commentText.Focus();
				this.userComment.Format = CommentFormat.Text;
			}

			// Brings isVoiceComment back into line, since the CommentPreference setter may have
			// set Voice even when the text form was chosen.
			this.SetCommentFormat(this.userComment.Format);

			// The colour helper flips the colours rather than setting them, so this call and the
			// one in OnEndEdit must stay paired.
			this.ToggleBackColorsForEditing();
		}

		/// <summary>
		/// Privacy is held only in this link's text. Showing "make private" means the comment is
		/// public, and CommentHasChanged and BuildCommentDetails read it back by comparing the text
		/// with LR_MAKE_PUBLIC.
		/// </summary>
		private void SetCommentPublic() {
			this.publicPrivateLabel.Text = LR.GetString("LR_MAKE_PRIVATE");
			this.publicPrivateLabel.Links[0].Start = 0;
			this.publicPrivateLabel.Links[0].Length = this.publicPrivateLabel.Text.Length;
			this.privacyLevel.Visible = false;
		}

		private void SetCommentPrivate() {
			this.publicPrivateLabel.Text = LR.GetString("LR_MAKE_PUBLIC");
			this.publicPrivateLabel.Links[0].Start = 0;
			this.publicPrivateLabel.Links[0].Length = this.publicPrivateLabel.Text.Length;
			this.privacyLevel.Visible = true;
		}

		/// <summary>
		/// Builds the read-only form. Editing controls are hidden, Edit and Delete appear only with
		/// permission, and Edit is disabled for a voice comment when no recording device is
		/// present. Then the fields are filled from userComment, which must already be set.
		/// </summary>
		private void PrepareViewForView() {
			this.SuspendLayout();
			this.separatorLabel2.Visible = false;
			this.updatePanel.Visible = false;
			this.textCommentPanel.Visible = true;
			this.audioCommentPanel.Visible = false;
			this.voiceRecorder.AllowRecord = false;
			this.voiceRecorder.AllowOverwrites = false;
			this.dash.Visible = true;
			this.publicPrivateLabel.Visible = false;
			this.publicPrivateLabel.LinkBehavior = LinkBehavior.NeverUnderline;

			if(this.permissionToEdit) {
				this.editLinkLabel.Visible = true;
				this.separatorLabel.Visible = true;
				// Editing a voice comment needs the device, so Edit is disabled without one.
				if(this.userComment != null && this.userComment.Format == CommentFormat.Voice) {
					if(this.voiceRecorder.DeviceAvailable == false)
						this.editLinkLabel.Enabled = false;
				}
				this.deleteLinkLabel.Visible = true;
			} else {
				this.editLinkLabel.Visible = false;
				this.separatorLabel.Visible = false;
				this.deleteLinkLabel.Visible = false;
			}

			this.textLinkLabel.Visible = false;
			this.audioLinkLabel.Visible = false;
			this.favouriteCommentsLabel.Visible = false;

			this.ResumeLayout(false);

			// Runs after ResumeLayout and dereferences userComment, so View mode needs Comment to
			// be assigned first.
			this.UpdateCommentDetails();
		}

		/// <summary>
		/// Recording is allowed only while creating. A missing device or a failed load puts the
		/// recorder into Unavailable, and a null path leaves the recorder untouched.
		/// </summary>
		public void LoadVoiceClip() {
			if(this.voiceFilePath != null) {
				this.voiceRecorder.AllowRecord = (CommentState == StudyCommentState.Create);
				if(!this.voiceRecorder.DeviceAvailable || !this.voiceRecorder.LoadWave(this.voiceFilePath))
					this.voiceRecorder.State = VoiceRecorderController.RecorderStates.Unavailable;
			}
		}

		public void CloseVoiceClip() {
			this.voiceRecorder.CloseWave();
		}

		public void SetVoiceRecorderErrorState(bool state) {
			this.voiceRecorder.ErrorLoadingVoiceComment = state;
		}

		/// <summary>
		/// Fills the header and body from userComment.
		/// </summary>
		public void UpdateCommentDetails() {
			this.SuspendLayout();
			this.headerPanel.SuspendLayout();
			this.textCommentPanel.SuspendLayout();

			this.userName.Text = this.userComment.Author;
			this.roleToolTip.SetBalloonText(this.userName, this.userName.Handle, this.userComment.AuthorRole);

			// Only display the date if it is known
			if(this.userComment.ChangeDateSpecified) {
				// The date label is written only when a date is specified; otherwise it keeps its
				// earlier text.
				this.commentDate.Text = ParseChangeDate(this.userComment.ChangeDate);
			}

			// Line feeds become CR LF pairs before display, and the preview is built from the
			// displayed text.
			this.commentText.Text = this.userComment.Text.Replace("\n", "\r\n");
			// A draft gets the autosaved prefix in the preview only, not in the body.
			this.previewText = this.userComment.Draft ? LR.GetString("LR_AUTOSAVED") + this.commentText.Text : this.commentText.Text;
			this.commentPreview.Text = this.previewText;
			// Sent to the back so the date and privacy labels stay visible where they overlap the
			// preview.
			this.commentPreview.SendToBack();

			this.SetCommentPreviewToolTip();

			if(this.userComment.IsPrivate) {
				this.SetCommentPrivate();
			} else {
				this.SetCommentPublic();
			}

			if(this.userComment.Format == CommentFormat.Text) {
				this.audioCommentPanel.Visible = false;
				this.textCommentPanel.Visible = true;
				this.commentText.ReadOnly = true;
				this.commentText.ScrollBars = RichTextBoxScrollBars.None;
			} else {
				this.commentPanel.Height = this.voiceRecorder.Height;
				this.audioCommentPanel.Visible = true;
				this.textCommentPanel.Visible = false;
			}

			this.textCommentPanel.ResumeLayout(false);
			this.headerPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Puts the preview on one line. If it overflows the label in either dimension, it enables
		/// a tooltip limited by CommentPreviewToolTipMaxLines and CommentPreviewToolTipMaxLength
		/// and cuts the label text to fit with "...". Otherwise it disables the tooltip and shows
		/// the whole line.
		/// </summary>
		private void SetCommentPreviewToolTip() {
			if(this.previewText == null) {
				return;
			}

			using(Graphics graphics = CreateGraphics()) {
				// Each line feed becomes two spaces so the preview measures as a single line.
				string oneLinePreview = this.previewText.Replace("\n", "  ");
				int commentWidth = (int)graphics.MeasureString(oneLinePreview, this.commentPreview.Font).Width;
				int commentHeight = (int)graphics.MeasureString(oneLinePreview, this.commentPreview.Font).Height;
				int panelWidth = this.commentPreview.ClientSize.Width;

				if(commentWidth > panelWidth || commentHeight > this.commentPreview.ClientSize.Height) {
					// Tooltip should only show the start of the comment - otherwise it might get stuck on the screen
					// if mouse is moved to remove tooltip & comment area must be displayed as much as possible
					this.commentToolTip.Enabled = true;
					this.commentToolTip.SetBalloonText(this.commentPreview, this.commentPreview.Handle, Utilities.ConstrainString(this.previewText, CommentPreviewToolTipMaxLines, CommentPreviewToolTipMaxLength));

					int extraWidth = (int)graphics.MeasureString("...", this.commentPreview.Font).Width;

					// Finds the first prefix whose width reaches the label width minus the width
					// of "...", then shows one character fewer plus "...". For example, a 100 px
					// label with 12 px of dots cuts at the first prefix reaching 88 px, say 15
					// characters, and shows 14 characters and "...". If the label has no width
					// yet, or no prefix reaches the limit, the text is left as it was.
					for(int outerIndex = 0; outerIndex < oneLinePreview.Length; outerIndex++) {
						int subStringWidth = (int)graphics.MeasureString(oneLinePreview.Substring(0, outerIndex), this.commentPreview.Font).Width;
						if(panelWidth > 0 && subStringWidth >= panelWidth - extraWidth && outerIndex >= 1) {
							// Could have an extra " " here, but it will save drawing another 3 dots 99% of the time
							this.commentPreview.Text = oneLinePreview.Substring(0, outerIndex - 1) + "...";
							break;
						}
					}
				} else {
					this.commentToolTip.Enabled = false;
					this.commentPreview.Text = oneLinePreview;
				}
			}
		}
		#region Private Fields

		private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.StudyComments.StudyCommentControl");

		#region Controls
		private System.Windows.Forms.Panel headerPanel;
		private System.Windows.Forms.PictureBox widget;
		private System.Windows.Forms.Label userName;
		private ZenlaDex.Framework.CustomToolTip roleToolTip;
		private System.Windows.Forms.Label dash;
		private System.Windows.Forms.Label commentPreview;
		private ZenlaDex.Framework.CustomToolTip commentToolTip;
		private System.Windows.Forms.Label privacyLevel;
		private System.Windows.Forms.Label commentDate;
		private System.Windows.Forms.Panel commentPanel;
		private System.Windows.Forms.Panel textCommentPanel;
		private System.Windows.Forms.RichTextBox commentText;
		private System.Windows.Forms.Panel audioCommentPanel;
		private VoiceRecorderController voiceRecorder;
		private System.Windows.Forms.Panel attributesPanel;
		private System.Windows.Forms.LinkLabel publicPrivateLabel;
		private System.Windows.Forms.Label separatorLabel;
		private System.Windows.Forms.Label separatorLabel2;
		private System.Windows.Forms.LinkLabel textLinkLabel;
		private System.Windows.Forms.LinkLabel audioLinkLabel;
		private System.Windows.Forms.LinkLabel favouriteCommentsLabel;
		private System.Windows.Forms.LinkLabel editLinkLabel;
		private System.Windows.Forms.LinkLabel deleteLinkLabel;
		private System.Windows.Forms.Panel updatePanel;
		private System.Windows.Forms.Button saveButton;
		private System.Windows.Forms.Button cancelButton;
		#endregion

		#region Overall Control Settings
		/// <summary>
		/// An instance field initializer, so it is ready before the constructor body runs
		/// InitializeComponent, which puts it in privacyLevel.
		/// </summary>
		private readonly String PrivateText = "* " + LR.GetString("LR_PRIVATE") + " *";
		/// <summary>
		/// Sentinel meaning that no fixed editing height has been chosen yet.
		/// </summary>
		private const Int32 MAX_COMMENT_TEXT_HEIGHT_NOT_SET = -1;
		/// <summary>
		/// Fixed on the first resize while the box is editable, and cleared again once it is
		/// read-only.
		/// </summary>
		private int maxCommentTextHeight = MAX_COMMENT_TEXT_HEIGHT_NOT_SET;

		/// <summary>
		/// Starts expanded, matching the open image.
		/// </summary>
		private bool commentPanelOpened = true;

		/// <summary>
		/// The working copy that saves fill and that the add and update events carry.
		/// </summary>
		internal Comment userComment;
		/// <summary>
		/// The baseline for CommentHasChanged and for Cancel; it is null while creating.
		/// </summary>
		private Comment originalComment;
		private StudyInfo owningStudy;

		private StudyCommentState commentState = StudyCommentState.View;

		private bool permissionToEdit;
		private bool permissionToPrivateComments;
		private bool permissionToFavorites;
		private bool advancedStudyCommentsEnabled;
		private string currentUserName;
		private string currentUserRole;

		private bool allowReviewClip;
		private double reviewClipSeconds;

		/// <summary>
		/// The ".temp" copy is what the recorder edits, and the ".original" backup lets Cancel
		/// restore the clip after a save has copied over it.
		/// </summary>
		private string modifiedVoiceFilePath;
		private string originalVoiceFilePath;
		private string voiceFilePath;
		private bool isVoiceComment;
		/// <summary>
		/// Set true by PrepareViewForCreate and OnBeginEdit, and cleared only by OnEndEdit after a
		/// success.
		/// </summary>
		private bool isBeingEdited;
		/// <summary>
		/// Holds the result of the last add or update handler. Cancel forces it true so that
		/// OnEndEdit always leaves edit mode.
		/// </summary>
		private bool updatedSuccessfully;

		private CommentFormat commentPreference;
		private bool commentPrivacyPreference;

		/// <summary>
		/// The heights used when the panels are expanded; a collapsed panel is set to height 0.
		/// </summary>
		private const int ATTRIBUTES_PANEL_HEIGHT = 25;
		private const int UPDATE_PANEL_HEIGHT = 45;
		#endregion

		#region Comment View Preview and Tooltip Settings
		private const int CommentPreviewToolTipMaxLines = 100;
		private const int CommentPreviewToolTipMaxLength = 2000;
		/// <summary>
		/// Re-entrancy guard for SetUpCommentTextSize, since setting commentText.Size can raise
		/// ContentsResized again.
		/// </summary>
		private bool commentTextContentsResizing;
		private readonly IWindowsMultimedia windowsMultimedia;

		private string previewText;
		#endregion
		#endregion

		#region Utility Methods

		/// <summary>
		/// Today's dates show the translated "today" word plus the short time, and other dates show
		/// the short date plus the short time, both in the current culture.
		/// </summary>
		private static string ParseChangeDate(DateTime dateToParse) {
			return dateToParse.Date == DateTime.Today.Date ? LR.GetString("LR_TODAY") + " " + dateToParse.ToShortTimeString() : dateToParse.ToShortDateString() + " " + dateToParse.ToShortTimeString();
		}
		#endregion

		private void ShowHandPointer(object sender, EventArgs e) {
			this.Cursor = Cursors.Hand;
		}

		private void ShowDefaultPointer(object sender, EventArgs e) {
			this.Cursor = Cursors.Default;
		}
		#endregion

		#region Public Non-Interface Methods

        /// <summary>
        /// Flips the expanded flag and swaps the widget image. It then lays out each panel, whose
        /// handlers set their heights to 0 when collapsed, and lastly the control, which stacks
        /// them again. Header clicks call it with their own sender and args.
        /// </summary>
        public void ToggleCommentPanel(object sender, EventArgs e) {
            this.commentPanelOpened = !this.commentPanelOpened;
			this.widget.Image = this.commentPanelOpened ? openCommentImage: closedCommentImage;

            this.headerPanel.PerformLayout();
            this.commentPanel.PerformLayout();
            this.attributesPanel.PerformLayout();
            this.updatePanel.PerformLayout();
            this.PerformLayout();

            if (this.CommentToggled != null)
            {
                this.CommentToggled(this, e);
            }
        }

		/// <summary>
		/// Does nothing when the panel is already in the requested state. Otherwise it passes
		/// nulls, so CommentToggled receives null args.
		/// </summary>
		public void ToggleCommentPanel(bool expand) {
			if((expand && !this.commentPanelOpened) || (!expand && this.commentPanelOpened)) {
				this.ToggleCommentPanel(null, null);
			}
		}

		public bool IsCommentExpanded() {
			return this.commentPanelOpened;
		}

		/// <summary>
		/// Places the widget, name, dash and preview from the left. The date and privacy labels are
		/// right-aligned in View; while creating, the privacy label sits left of the visible format
		/// link. The preview then takes the remaining width, and its truncation is recomputed.
		/// </summary>
		private void headerPanel_Layout(object sender, LayoutEventArgs e) {
			this.headerPanel.SuspendLayout();

			this.widget.Location = new Point(0, 0);

			this.userName.Location = new Point(this.widget.Right, 3);
			this.dash.Location = new Point(this.userName.Right, 3);
			this.commentPreview.Location = new Point(this.dash.Right, 3);

			// The format links appear only while creating and expanded, and the one shown names
			// the other format.
			this.audioLinkLabel.Visible = (this.CommentState == StudyCommentState.Create && this.IsCommentExpanded() && !this.isVoiceComment) ? true : false;
			this.textLinkLabel.Visible = (this.CommentState == StudyCommentState.Create && this.IsCommentExpanded() && this.isVoiceComment) ? true : false;

			if(this.commentState == StudyCommentState.View)
			{
				this.commentDate.Location = new Point(headerPanel.ClientSize.Width - this.commentDate.Width, 3);
				this.privacyLevel.Location = new Point(this.commentDate.Left - this.privacyLevel.Width - 5, 3);
			}
			else
			{
				if(this.isVoiceComment)
				{
					this.privacyLevel.Location = new Point(this.textLinkLabel.Left - this.privacyLevel.Width - 5, 3);
				}
				else
				{
					this.privacyLevel.Location = new Point(this.audioLinkLabel.Left - this.privacyLevel.Width - 5, 3);
				}
			}

			// The preview ends 5 px before the privacy label. For example, with the privacy label
			// at 230 and the preview at 150, the width is 75.
			this.commentPreview.Size = new Size(this.privacyLevel.Left - this.commentPreview.Left - 5, this.dash.Height - 1);
			this.SetCommentPreviewToolTip();

			this.headerPanel.ResumeLayout(false);
		}

		/// <summary>
		/// The box gets a 10 px margin, and the panel's height follows the box plus 20, so the
		/// box's height reaches commentPanel_Layout.
		/// </summary>
		private void textCommentPanel_Layout(object sender, LayoutEventArgs e) {
			this.textCommentPanel.SuspendLayout();
			this.commentText.Location = new Point(10, 10);
			this.commentText.Width = this.textCommentPanel.ClientSize.Width - 20;
			this.textCommentPanel.Height = this.commentText.Height + 20;
			this.textCommentPanel.ResumeLayout(false);
		}

		/// <summary>
		/// Does nothing before a userComment exists and collapses to height 0. When expanded,
		/// Delete, a separator and Edit are right-aligned using their measured text widths.
		/// </summary>
		private void attributesPanel_Layout(object sender, LayoutEventArgs e) {
			this.attributesPanel.SuspendLayout();

			if(this.userComment != null) {
				if(this.commentPanelOpened) {
					using(Graphics g = CreateGraphics()) {
						this.attributesPanel.Height = ATTRIBUTES_PANEL_HEIGHT;

						// Right is in parent coordinates, but StudyCommentControl_Layout puts this
						// panel at x 0, so Right equals the panel's width.
						this.deleteLinkLabel.Location = new Point(this.attributesPanel.Right - Convert.ToInt32(g.MeasureString(this.deleteLinkLabel.Text, GuiFonts.NormalRegular(this)).Width) - 2, 0);
						this.separatorLabel.Location = new Point(this.deleteLinkLabel.Left - 3 - Convert.ToInt32(g.MeasureString(this.separatorLabel.Text, GuiFonts.NormalRegular(this)).Width), 0);
						this.editLinkLabel.Location = new Point(this.separatorLabel.Left - Convert.ToInt32(g.MeasureString(this.editLinkLabel.Text, GuiFonts.NormalRegular(this)).Width), 0);

						// The favourites, second separator and privacy links are arranged only
						// when private comments are allowed and the privacy link is visible.
						if(this.permissionToPrivateComments && this.publicPrivateLabel.Visible) {
							//Fav.Lbl.Comments
							this.favouriteCommentsLabel.Location = new Point(2, 0);
							//seperator between Comment and Public|Private
							this.separatorLabel2.Location = new Point(Convert.ToInt32(g.MeasureString(this.favouriteCommentsLabel.Text, GuiFonts.NormalRegular(this)).Width), 0);
							//Public | Private Label
							this.publicPrivateLabel.Location = new Point(this.separatorLabel2.Right, 0);
						}
					}
				} else {
					this.attributesPanel.Height = 0;
				}
			}
			this.attributesPanel.ResumeLayout(false);
		}

		/// <summary>
		/// The buttons sit at fixed offsets, and the height is 45 when expanded and 0 when
		/// collapsed. Whether the panel is visible is set elsewhere.
		/// </summary>
		private void updatePanel_Layout(object sender, LayoutEventArgs e) {
			this.updatePanel.SuspendLayout();
			this.saveButton.Location = new Point(5, 5);
			this.cancelButton.Location = new Point(this.saveButton.Left + this.saveButton.Width + 5, 5);

			if(this.IsCommentExpanded()) {
				this.updatePanel.Height = UPDATE_PANEL_HEIGHT;
			} else {
				this.updatePanel.Height = 0;
			}

			this.updatePanel.ResumeLayout(false);
		}

		/// <summary>
		/// Sizes the body to match whichever panel isVoiceComment selects. It collapses to 0, and
		/// does nothing before a userComment exists.
		/// </summary>
		private void commentPanel_Layout(object sender, LayoutEventArgs e) {
			this.commentPanel.SuspendLayout();
			if(this.userComment != null) {
				if(this.commentPanelOpened) {
					if(!this.isVoiceComment) {
						this.textCommentPanel.Location = new Point(0, 0);
						this.textCommentPanel.Width = this.commentPanel.ClientSize.Width;
						this.commentPanel.Height = this.textCommentPanel.Height;
					} else {
						this.audioCommentPanel.Location = new Point(0, 0);
						this.audioCommentPanel.Size = new Size(this.commentPanel.ClientSize.Width, this.voiceRecorder.Height);
						this.commentPanel.Height = this.audioCommentPanel.Height;
					}
				} else {
					this.commentPanel.Height = 00;
				}
			}
			this.commentPanel.ResumeLayout(false);
		}

		/// <summary>
		/// Stacks the four panels from the top at full width. The control ends at the update panel
		/// when it is visible, otherwise at the attributes panel, and the parent is then forced to
		/// the same height.
		/// </summary>
		private void StudyCommentControl_Layout(object sender, LayoutEventArgs e) {
			this.SuspendLayout();

			this.headerPanel.Location = new Point(0, 0);
			this.headerPanel.Width = this.ClientSize.Width;
			this.headerPanel.PerformLayout();

			this.commentPanel.Location = new Point(0, this.headerPanel.Bottom);
			this.commentPanel.Width = this.ClientSize.Width;

			this.attributesPanel.Location = new Point(0, this.commentPanel.Bottom);
			this.attributesPanel.Width = this.ClientSize.Width;

			this.updatePanel.Location = new Point(0, this.attributesPanel.Bottom);
			this.updatePanel.Width = this.ClientSize.Width;

			if(this.updatePanel.Visible) {
				// For example, a header of 25, a body of 60, attributes of 25 and an update panel
				// of 45 give a height of 155.
				this.Height = this.updatePanel.Bottom;
			} else {
				this.Height = this.attributesPanel.Bottom;
			}

			if(this.Parent != null) {
				this.Parent.Height = this.Height;
			}

			this.ResumeLayout(false);
		}

		/// <summary>
		/// Stops any recording before asking for confirmation. On OK it switches to a freshly sized
		/// text box; on Cancel it changes nothing.
		/// </summary>
		private void textLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			this.StopVoiceRecording();
			if(this.UserAwareOfFormatChange(LR.GetString("LR_COMMENT_FORMAT_CHANGED_WARNING_TO_TEXT"))) {
				this.SetCommentFormat(CommentFormat.Text);
				this.SetUpCommentTextSize(0);
				this.audioCommentPanel.Visible = false;
				this.textCommentPanel.Visible = true;
				this.audioLinkLabel.Visible = true;
				this.textLinkLabel.Visible = false;
				this.SetFocus();
				this.commentPanel.PerformLayout();
			}
		}

		/// <summary>
		/// On Cancel, focus returns to the text box.
		/// </summary>
		private void audioLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			if(this.UserAwareOfFormatChange(LR.GetString("LR_COMMENT_FORMAT_CHANGED_WARNING"))) {
				this.SetCommentFormat(CommentFormat.Voice);
				this.textCommentPanel.Visible = false;
				this.audioCommentPanel.Visible = true;
				this.audioLinkLabel.Visible = false;
				this.textLinkLabel.Visible = true;
				this.commentPanel.PerformLayout();
			} else {
				this.commentText.Focus();
			}
		}

		/// <summary>
		/// Enters edit mode only if no BeginEdit handler vetoes it. The panel switch has already
		/// happened for a voice comment; for text, it expands the panel if collapsed, makes the box
		/// editable and puts the caret at the end.
		/// </summary>
		private void editLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			if(this.OnBeginEdit()) {
				this.updatePanel.Visible = true;
				this.editLinkLabel.Visible = false;
				this.deleteLinkLabel.Visible = false;

				// updatePanel must already be visible, because ToggleVoiceClipForEditing chooses
				// its editable branch from that visibility.
				if(this.audioCommentPanel.Visible) {
					this.commentPanel.Height = this.voiceRecorder.Height;
					this.ToggleVoiceClipForEditing();
				} else {
					if(!this.commentPanelOpened) {
						this.ToggleCommentPanel(this.editLinkLabel, null);
					}
					this.commentText.ScrollBars = RichTextBoxScrollBars.Vertical;
					this.commentText.ReadOnly = false;

					this.commentText.Focus();
					this.commentText.Select(this.commentText.Text.Length, 0);
				}

				// When the box is editable, its height is fixed at the larger of three lines and
				// its current height. For example, a 16 px line gives a 48 px minimum, so 30
				// becomes 48 and 80 stays 80.
				this.SetUpCommentTextSize(this.commentText.Height);

				this.audioLinkLabel.Visible = false;
				this.textLinkLabel.Visible = false;
				this.separatorLabel.Visible = false;
				this.favouriteCommentsLabel.Visible = this.permissionToFavorites;

				if(this.ShowPublicPrivateLabel()) {
					this.publicPrivateLabel.Visible = true;
					this.publicPrivateLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
				}

				this.updatePanel.PerformLayout();

				this.ToggleBackColorsForEditing();
			}
		}

		/// <summary>
		/// Both the permission and the advanced setting are required.
		/// </summary>
		private bool ShowPublicPrivateLabel() {
			return (this.permissionToPrivateComments && this.advancedStudyCommentsEnabled);
		}

		/// <summary>
		/// The flag and the context menu are set before subscribers are asked, and are left as they
		/// are if a subscriber returns false. With no subscriber, editing is allowed.
		/// </summary>
		protected bool OnBeginEdit() {
			this.isBeingEdited = true;
			this.SetupContextMenu();
			if(this.BeginEdit != null) {
				return this.BeginEdit(this, EventArgs.Empty);
			}
			return true;
		}

		/// <summary>
		/// Acts only after a successful save or a cancel, so a failed save keeps the form open. The
		/// context menu is removed and the colours restored only in View; a create form keeps them.
		/// </summary>
		protected void OnEndEdit() {
			if(this.updatedSuccessfully) {
				this.isBeingEdited = false;
				if(this.EndEdit != null) {
					this.EndEdit(this, EventArgs.Empty);
				}

				if(this.CommentState == StudyCommentState.View) {
					this.commentText.ContextMenu = null;
					this.ToggleBackColorsForEditing();
				}
			}
		}

		public bool IsBeingEdited() {
			return this.isBeingEdited;
		}

		/// <summary>
		/// With no subscriber, deletion is allowed.
		/// </summary>
		protected bool OkToDelete() {
			return (this.DeleteCommentCheck == null) ? true : this.DeleteCommentCheck();
		}

		/// <summary>
		/// Asks only when something would be lost, meaning non-empty text or a modified recording,
		/// and proceeds only on OK.
		/// </summary>
		private bool UserAwareOfFormatChange(string comment) {
			if(this.commentText.Text != "" || this.voiceRecorder.Modified) {
				GenericDialog.GenericDialogResult result = GenericDialog.Show(this, comment, LR.GetString("LR_WARNING"), 
					GenericDialog.GenericDialogButtons.OKCancel, MessageBoxIcon.Warning);
				return (result == GenericDialog.GenericDialogResult.OK);
			}
			return true;
		}

		/// <summary>
		/// Closes the current clip. While editing, it overwrites ".temp" with a copy of the clip,
		/// loads that copy and allows recording, even when no file exists yet. Otherwise it loads
		/// the real clip read-only. A null path only closes the clip.
		/// </summary>
		private void ToggleVoiceClipForEditing() {
			this.CloseVoiceClip();
			if(this.voiceFilePath != null) {
				if(this.updatePanel.Visible) {
					this.modifiedVoiceFilePath = this.voiceFilePath + ".temp";
					if(File.Exists(this.voiceFilePath)) {
						File.Copy(this.voiceFilePath, this.modifiedVoiceFilePath, true);
						this.voiceRecorder.LoadWave(this.modifiedVoiceFilePath);
					}
					this.voiceRecorder.AllowRecord = true;
					this.voiceRecorder.AllowOverwrites = true;
				} else {
					this.voiceRecorder.LoadWave(this.voiceFilePath);
					this.voiceRecorder.AllowRecord = false;
					this.voiceRecorder.AllowOverwrites = false;
				}
			}
		}

		/// <summary>
		/// Each colour is compared and flipped, so calls must come in pairs to return to the normal
		/// look.
		/// </summary>
		private void ToggleBackColorsForEditing() {
			this.commentText.BackColor = (this.commentText.BackColor == GuiColors.TextareaStudyCommentBackColor) ? 
				GuiColors.TextareaStudyCommentBackColorHighlight :
				GuiColors.TextareaStudyCommentBackColor;
			this.commentText.ForeColor = (this.commentText.ForeColor == GuiColors.TextareaStudyCommentText) ? 
				GuiColors.TextareaBackgroundTitle :
				GuiColors.TextareaStudyCommentText;
		}

		/// <summary>
		/// The order is the check, then the confirmation, then closing the clip, then raising the
		/// event.
		/// </summary>
		private void deleteLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {

			if(this.OkToDelete()) {
				GenericDialog.GenericDialogResult result = this.AreYouSureYouWantToDelete();

				if(result == GenericDialog.GenericDialogResult.Yes) {
					this.CloseVoiceClip();
					if(this.deleteCommentEvent != null) {
						this.deleteCommentEvent(this, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Protected virtual, which lets a subclass supply the answer without showing a dialog.
		/// </summary>
		protected virtual GenericDialog.GenericDialogResult AreYouSureYouWantToDelete() {
			return GenericDialog.Show(this, LR.GetString("LR_STUDY_COMMENT_DELETE_ARE_YOU_SURE"), LR.GetString("LR_STUDY_COMMENT_DELETE"),
				GenericDialog.GenericDialogButtons.YesNo, GenericDialog.GenericDialogButtonDefault.YesNoNo, MessageBoxIcon.Question, true);
		}

		/// <summary>
		/// Builds a new menu each time, replacing any earlier one, with favourites, copy and paste.
		/// </summary>
		public void SetupContextMenu() {
			#region Favorite Comments items
			var menuItemFavComments = new MenuItem {Text = LR.GetString("LR_FAVORITE_STUDY_COMMENTS")};
			menuItemFavComments.Click += favouriteContextMenuItem_Clicked;

			this.commentText.ContextMenu = new ContextMenu(new[] {menuItemFavComments});
			#endregion

			#region CommonMenu Items
			var menuItemCopy = new MenuItem(LR.GetString("LR_COPY"));
			menuItemCopy.Click += menuItemCopy_Click;
			this.commentText.ContextMenu.MenuItems.Add(menuItemCopy);

			var menuItemPaste = new MenuItem(LR.GetString("LR_PASTE"));
			menuItemPaste.Click += menuItemPaste_Click;
			this.commentText.ContextMenu.MenuItems.Add(menuItemPaste);
			#endregion
		}

		private void menuItemPaste_Click(object sender, EventArgs e) {
			this.commentText.Paste();
		}

		private void menuItemCopy_Click(object sender, EventArgs e) {
			// Clipboard.SetText rejects empty text, so nothing is copied without a selection.
			if(this.commentText.SelectionLength > 0) {
				Clipboard.SetText(this.commentText.SelectedText);
			}
		}

		private void favouriteContextMenuItem_Clicked(object sender, EventArgs e) {
			if(this.favouriteCommentsEvent != null) {
				this.favouriteCommentsEvent(this, e);
			}
		}

		private void favouriteCommentsLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			if(this.favouriteCommentsEvent != null) {
				this.favouriteCommentsEvent(this, new EventArgs());
			}
		}

		/// <summary>
		/// Flips the privacy link, then re-checks Save against whichever body is active.
		/// </summary>
		private void publicPrivateLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			/* Testing text, since text gets translated */
			if(this.publicPrivateLabel.Text == LR.GetString("LR_MAKE_PUBLIC")) {
				this.SetCommentPublic();
			} else {
					this.SetCommentPrivate();
			}

			this.SetSaveButtonEnabledState(this.isVoiceComment ? this.audioCommentPanel : this.textCommentPanel);
		}

		/// <summary>
		/// Exceptions from saving are logged and shown to the user, and a failed save leaves the
		/// edit open.
		/// </summary>
		private void saveButton_Click(object sender, EventArgs e) {
			// An exception skips OnEndEdit, so the form stays in edit mode.
			try {
				this.SaveCommentData();
				OnEndEdit();
			} catch(Exception ex) {
				log.Error("saveButton_Click: Error saving comment\n", ex);
				GenericDialog.Show(this, ex.Message, LR.GetString("LR_ERROR_OCCURRED"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
			}
		}

		private void SaveCommentData() {
			this.SaveCommentData(false);
		}

		/// <summary>
		/// Shared by Save (autosaving false) and SaveUnsavedData (autosaving true). An autosave
		/// marks the comment as Draft and skips BuildCommentDetails, so author, date, privacy and
		/// text are stored as StudyCommentsController.CheckForUnsavedComments built them before
		/// its prompt.
		/// </summary>
		protected virtual void SaveCommentData(bool autosaving) {

			// Stopped first so the recorder's Duration is final before the text is built from it.
			this.voiceRecorder.Stop();

			// Draft is rewritten on every save, so a manual save clears an earlier autosave flag.
			this.userComment.Draft = autosaving;
			if(!autosaving) {
				this.BuildCommentDetails();
			}
			// A failure while closing the clip is ignored so the save still reaches the handlers.
			try {
				this.CloseVoiceClip();
			} catch {
			}

			switch(this.commentState) {
				case(StudyCommentState.Create):
					if(this.addCommentEvent != null) {
						// With no subscriber, updatedSuccessfully keeps its previous value. On
						// failure, a voice clip is reloaded and Save is enabled again.
						this.updatedSuccessfully = this.addCommentEvent(this, new AddCommentEventArgs(this.userComment, this.owningStudy));
						if(!this.updatedSuccessfully && this.isVoiceComment) {
							ResetVoiceCommentIfRequired();
						}
					}
					break;
				case (StudyCommentState.View):
					// An unchanged comment raises nothing and leaves updatedSuccessfully as it
					// was.
					if (this.CommentHasChanged())
					{
						if (this.userComment.Format == CommentFormat.Voice)
						{
							// The current clip is backed up to ".original" before the edited
							// ".temp" is copied over it, so the handler sees the new audio and
							// Cancel can put the old clip back.
							this.originalVoiceFilePath = this.voiceFilePath + ".original";
							if (File.Exists(this.voiceFilePath))
							{
								File.Copy(this.voiceFilePath, this.originalVoiceFilePath, true);
							}
							if (File.Exists(this.modifiedVoiceFilePath))
							{
								File.Copy(this.modifiedVoiceFilePath, this.voiceFilePath, true);
							}
						}

						if (this.updateCommentEvent != null)
						{
							this.updatedSuccessfully = this.updateCommentEvent(this, new AddCommentEventArgs(this.userComment, this.owningStudy));
							// On failure, a manual save reloads ".temp" for more editing. The
							// recorder is marked modified so Save stays enabled.
							if(!this.updatedSuccessfully && this.isVoiceComment) {
								if(!autosaving) {
									this.ToggleVoiceClipForEditing();
								}
								this.voiceRecorder.Modified = true;
								this.SetSaveButtonEnabledState(this.audioCommentPanel);
							}

							// The backup is removed only after the update succeeds.
							if (this.updatedSuccessfully && File.Exists(this.originalVoiceFilePath))
							{
								File.Delete(this.originalVoiceFilePath);
							}
						}
					}
					break;
			}
		}

		/// <summary>
		/// Reloads the clip from VoiceFilePath and marks it modified, so that Save re-enables when
		/// a device is available.
		/// </summary>
		private void ResetVoiceCommentIfRequired() {
			if(!this.updatedSuccessfully && this.isVoiceComment) {
				this.LoadVoiceClip();
				this.voiceRecorder.Modified = true;
				this.SetSaveButtonEnabledState(this.audioCommentPanel);
			}
		}

		/// <summary>
		/// Privacy is read from the link text. For text, a new comment counts as changed with any
		/// text, and an existing one when its text or privacy differs. For voice, it is changed
		/// while recording, once the recorder is modified, or when an existing comment's privacy
		/// differs. For example, original "ok" private, box "ok", link showing make public gives
		/// false.
		/// </summary>
		protected bool CommentHasChanged() {
			bool isPrivate = (this.publicPrivateLabel.Text == LR.GetString("LR_MAKE_PUBLIC"));

			if(!this.isVoiceComment) {
				// Check for private/public change and comment text.
				if(this.originalComment == null) {
					return this.commentText.Text.Length > 0;
				} else {
					return (
						(this.originalComment.Text != this.commentText.Text) ||
						(this.originalComment.IsPrivate != isPrivate)
						);
				}
			} else {
				// Check private/public state.
				bool voiceCommentModified = this.voiceRecorder != null && (this.voiceRecorder.State == VoiceRecorderController.RecorderStates.Recording || this.voiceRecorder.Modified);
				return (
					voiceCommentModified || 
					(
					this.originalComment != null && 
					!(this.originalComment.IsPrivate == isPrivate)
					)
					);
			}
		}

		/// <summary>
		/// Stamps the current user and time, and takes the format from isVoiceComment and privacy
		/// from the link text. The text comes from the box, or for voice is the duration formatted
		/// into the translated length text.
		/// </summary>
		internal void BuildCommentDetails() {

			if(this.userComment == null) {
				this.userComment = new Comment();
			}
			this.userComment.Author = this.currentUserName;
			this.userComment.AuthorRole = this.currentUserRole;
			this.userComment.ChangeDateSpecified = true;
			this.userComment.ChangeDate = DateTime.Now;

			this.userComment.Format = this.isVoiceComment ? CommentFormat.Voice : CommentFormat.Text;
			this.userComment.IsPrivate = (this.publicPrivateLabel.Text == LR.GetString("LR_MAKE_PUBLIC")) ? true : false;

			if(this.userComment.Format == CommentFormat.Text) {
				this.userComment.Text = this.commentText.Text;
			} else if(this.userComment.Format == CommentFormat.Voice) {
				TimeSpan commentDuration = this.voiceRecorder.Duration;
				// Drops fractions and days. For example, 1:02.7 becomes 00:01:02.
				TimeSpan properCommentDuration = new TimeSpan(commentDuration.Hours, commentDuration.Minutes, commentDuration.Seconds);

				this.userComment.Text = string.Format(LR.GetString("LR_VOICE_COMMENT_LENGTH"), properCommentDuration);
			}
		}

		/// <summary>
		/// Forces success so OnEndEdit leaves edit mode. A create form clears the text and deletes
		/// the recorded file. View restores userComment from the original and rebuilds the
		/// read-only form, and a voice comment copies ".original" back over the clip.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e) {
			if(!this.updatedSuccessfully) {
				this.updatedSuccessfully = true;
			}
			OnEndEdit();
			this.voiceRecorder.CloseWave();

			switch(this.commentState) {
				case(StudyCommentState.Create):
					this.commentText.Text = String.Empty;
					this.RestartVoiceRecorder();
					break;
				case(StudyCommentState.View):
					this.ResetUserCommentOriginalValues();
					this.PrepareViewForView();
					this.ResetCommentTextSize();

					this.headerPanel.Focus();

					if(this.userComment.Format == CommentFormat.Voice) {
						if(File.Exists(this.originalVoiceFilePath)) {
							File.Copy(this.originalVoiceFilePath, this.voiceFilePath, true);
						}
						// PrepareViewForView has already hidden the update panel, so this takes
						// the read-only branch and loads the restored clip.
						this.ToggleVoiceClipForEditing();
					}
					this.PerformLayout();
					this.textCommentPanel.PerformLayout();
					break;
			}
		}

		/// <summary>
		/// A failure to delete the file is logged and does not stop the reset. Modified and Save
		/// are cleared before the clip is reloaded.
		/// </summary>
		private void RestartVoiceRecorder() {
			if(File.Exists(this.voiceFilePath)) {
				try {
					File.Delete(this.voiceFilePath);
				} catch(Exception ex) {
					log.Error("RestartVoiceRecorder: Error deleting file " + this.voiceFilePath + "\n", ex);
				}
			}
			this.voiceRecorder.Modified = false;
			this.saveButton.Enabled = false;
			this.LoadVoiceClip();
		}

		/// <summary>
		/// Clearing the text and assigning it again changes the contents, so the box is measured
		/// again for the restored text.
		/// </summary>
		private void ResetCommentTextSize() {
			string comment = this.commentText.Text;
			this.commentText.Text = string.Empty;
			this.commentText.Text = comment;
		}

		/// <summary>
		/// Only absolute http, https and mailto links are opened through the shell; any other link
		/// is only logged.
		/// </summary>
		private void commentText_LinkClicked(object sender, LinkClickedEventArgs e) {
			Uri link;
			if(Uri.TryCreate(e.LinkText, UriKind.Absolute, out link) &&
				(link.Scheme == Uri.UriSchemeHttp || link.Scheme == Uri.UriSchemeHttps || link.Scheme == Uri.UriSchemeMailto)) {
				System.Diagnostics.Process.Start(link.AbsoluteUri);
			} else {
				log.Warn("commentText_LinkClicked: Link not opened " + e.LinkText);
			}
		}

		/// <summary>
		/// Guarded because Dispose sets voiceRecorder to null.
		/// </summary>
		private void audioCommentPanel_VisibleChanged(object sender, EventArgs e) {
			if(this.voiceRecorder != null) {
				this.SetSaveButtonEnabledState(this.audioCommentPanel);
			}
		}

		private void voiceRecorder_DurationChanged(TimeSpan duration) {
			this.SetSaveButtonEnabledState(this.audioCommentPanel);
		}

		private void commentText_TextChanged(object sender, EventArgs e) {
			this.SetSaveButtonEnabledState(this.textCommentPanel);
		}

		private void textCommentPanel_VisibleChanged(object sender, EventArgs e) {
			this.SetSaveButtonEnabledState(this.textCommentPanel);
		}

		private void voiceRecorder_StateChanged(VoiceRecorderController.RecorderStates recorderState) {
			this.SetSaveButtonEnabledState(this.audioCommentPanel);
		}

		/// <summary>
		/// Acts only when the given panel matches the current format; any other call leaves the
		/// button alone. For voice, Save also needs an available device.
		/// </summary>
		private void SetSaveButtonEnabledState(Panel activePanel) {
			bool commentChanged = CommentHasChanged();
			if(activePanel == this.textCommentPanel && !this.isVoiceComment) {
				this.saveButton.Enabled = commentChanged;
			} else if(activePanel == this.audioCommentPanel && this.isVoiceComment) {
				if(this.voiceRecorder != null && this.voiceRecorder.DeviceAvailable && commentChanged) {
					this.saveButton.Enabled = true;
				} else {
					this.saveButton.Enabled = false;
				}
			}
		}

		/// <summary>
		/// Appends only while editing, which means creating or with Save/Cancel showing. It adds
		/// the text on a new line and scrolls to the end.
		/// </summary>
		public void AddFavoriteComments(string favoriteComment) {
			if(this.commentState == StudyCommentState.Create || this.updatePanel.Visible) {
				this.commentText.Text += (this.commentText.Text.Length > 0 ? "\r\n" + favoriteComment : favoriteComment);
				this.commentText.SelectionStart = this.commentText.Text.Length;
				this.commentText.ScrollToCaret();
			}
		}

		/// <summary>
		/// Nothing is saved unless the form is in edit mode.
		/// </summary>
		public void SaveUnsavedData() {
			if(this.updatePanel.Visible) {
				this.SaveCommentData(true);
			}
		}

		/// <summary>
		/// Recolours the header background and all header labels.
		/// </summary>
		public void HighlightCommentToUser() {
			this.headerPanel.BackColor = GuiColors.TextareaText;
			this.userName.ForeColor = CooperColors.Black;
			this.commentDate.ForeColor = this.userName.ForeColor;
			this.commentPreview.ForeColor = this.userName.ForeColor;
			this.dash.ForeColor = this.userName.ForeColor;
			this.privacyLevel.ForeColor = this.userName.ForeColor;
		}
		#region Methods for voice clips
		/// <summary>
		/// Pushed to the recorder at once, and applied again in PrepareViewForCreate.
		/// </summary>
		public bool AllowReviewClips {
			set {
				this.allowReviewClip = value;
				this.voiceRecorder.AllowReviewClip = this.allowReviewClip;
			}
			get {
				return this.allowReviewClip;
			}
		}

		public double ReviewClipSeconds {
			set {
				this.reviewClipSeconds = value;
				this.voiceRecorder.ReviewClipSeconds = this.reviewClipSeconds;
			}
			get {
				return this.reviewClipSeconds;
			}
		}

		public void SetFocus() {
			this.commentText.Focus();
		}

		/// <summary>
		/// Stops only an active recording.
		/// </summary>
		public void StopVoiceRecording() {
			if(this.voiceRecorder.State == VoiceRecorderController.RecorderStates.Recording)
				this.voiceRecorder.Stop();
		}
		#endregion

		public object Clone() {
			return Utilities.DeepClone(this);
		}

		/// <summary>
		/// Passes on the height the contents need.
		/// </summary>
		private void commentText_ContentsResized(object sender, ContentsResizedEventArgs e) {
			SetUpCommentTextSize(e.NewRectangle.Height);
		}

		/// <summary>
		/// An editable box gets a fixed height on its first call: the larger of three lines and the
		/// requested height, reused afterwards while scroll bars show any overflow. A read-only box
		/// clears that height and takes the requested one so the whole text shows. The width is
		/// always the panel width minus 20.
		/// </summary>
		private void SetUpCommentTextSize(int height) {
			if(!this.commentTextContentsResizing) {
				this.commentTextContentsResizing = true;
				if(!this.commentText.ReadOnly) {
					int minTextHeight;
					using(Graphics g = CreateGraphics()) {
						minTextHeight = Convert.ToInt32(g.MeasureString("Z", commentText.Font).Height * 3);
					}
					if(maxCommentTextHeight == MAX_COMMENT_TEXT_HEIGHT_NOT_SET) {
						maxCommentTextHeight = Math.Max(minTextHeight, height);
					}
					this.commentText.Size = new Size(this.textCommentPanel.ClientSize.Width - 20, this.maxCommentTextHeight);
				} else {
					this.maxCommentTextHeight = MAX_COMMENT_TEXT_HEIGHT_NOT_SET;
					this.commentText.Size = new Size(this.textCommentPanel.ClientSize.Width - 20, height);
				}
				this.commentTextContentsResizing = false;
			}
		}
		#endregion
	}
}
