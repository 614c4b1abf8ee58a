/*
 * Shows a study's comments as a vertical stack of panels, each hosting one StudyCommentControl,
 * inside a custom scrolling host, with an extra editor panel for writing a new comment when the
 * study allows it. Initialize rebuilds the stack from the study's PacsStudyComments in
 * CommentDateComparer order and then appends the editor through CreateNewStudy. Add, edit and
 * delete requests from the controls go to StudyCommentsModel.SetPacsStudyComments, and
 * UpdateCommentsInView later applies lists of removed, edited and added comments, re-sorts the
 * panels and rewrites the study's comment array. Voice clips, canned comments, expander sizing and
 * the title count are handled by the host through events. The shared fields commentBeingEdited,
 * editIndex and scrollPosition limit editing to one comment at a time and restore the scroll
 * position on paint, and several sticky user preferences carry format, privacy and expand state
 * between sessions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using ZenlaDex.TextArea;
using ZenlaDex.Framework;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Sound;
using ZenlaDex.Pacs.Instrumentation;
using Utilities = ZenlaDex.Framework.Utilities;

namespace ZenlaDex.StudyComments
{
    /// <summary>
    /// Every child of commentsPanel is a Panel from AddNewStudyComment whose first child is the
    /// StudyCommentControl; several loops cast with foreach (Panel ...) or index Controls[0] and
    /// rely on this.
    /// </summary>
    public class StudyCommentsView : TextAreaBaseView
    {
        #region Public Properties and Events

        public const string ViewId = "StudyComments";

        /// <summary>
        /// Returns the complete updated list of canned comments, which AddCannedCommentHandler
        /// stores through CannedCommentsList.
        /// </summary>
        public delegate ArrayList AddCannedComment(string modality, string comment);

        public delegate ArrayList UpdateCannedComment();

        public delegate void UpdateStudyCommentCountHandler(string studyCommentTitle);

        /// <summary>
        /// Maps a voice comment's SOP instance UID to a local file path that the control then loads
        /// for playback.
        /// </summary>
        public delegate string RequestVoiceClipHandler(string sopInstanceUid);

        /// <summary>
        /// Stores the recorded file at the given path for the study reference and returns the SOP
        /// instance UID that is written into the comment before it is saved.
        /// </summary>
        public delegate string AddVoiceClipHandler(long studyRef, string path);

        /// <summary>
        /// Supplies a scratch file path that an editor panel in Create state records into.
        /// </summary>
        public delegate string RequestTemporaryVoiceClipPathHandler();

        public delegate void DeleteVoiceClipHandler(string sopInstanceUid);

        /// <summary>
        /// Takes the same three arrays as UpdateCommentsInView: added, edited and deleted comments.
        /// </summary>
        public delegate void CommentsUpdated(Comment[] addedComments, Comment[] editedComments, Comment[] deletedComments);

        public delegate void MaximizeContainingExpanderHandler();

        public delegate void RestoreContainingExpanderHandler();

        public delegate void UpdateVoiceClipCacheHandler();

        /// <summary>
        /// AddCannedCommentHandler invokes this without a null check, so a subscriber must be
        /// attached before the favorites dialog can add a canned comment; the same holds for
        /// updateCannedComment.
        /// </summary>
        public event AddCannedComment addCannedComment;

        public event UpdateCannedComment updateCannedComment;

        /// <summary>
        /// Receives the expander title, the localized "study comments" text followed by the count
        /// in parentheses, for example " (3)".
        /// </summary>
        public event UpdateStudyCommentCountHandler updateStudyCommentCount;

        public event RequestVoiceClipHandler requestVoiceClip;

        public event RequestTemporaryVoiceClipPathHandler requestTemporaryVoiceClipPath;

        public event AddVoiceClipHandler addVoiceClip;

        /// <summary>
        /// Raised at the start of Initialize, before any control asks for a voice clip path.
        /// </summary>
        public event UpdateVoiceClipCacheHandler updateVoiceClipCache;

        /// <summary>
        /// Raised when a comment entering edit is taller than the scroll host;
        /// restoreContainingExpander undoes it after the add or edit ends.
        /// </summary>
        public event MaximizeContainingExpanderHandler maximizeContainingExpander;

        public event RestoreContainingExpanderHandler restoreContainingExpander;

        /// <summary>
        /// Copied onto each StudyCommentControl when it is created, so a change reaches only
        /// controls built afterwards; Initialize turns a null value into an empty string.
        /// </summary>
        public string CurrentUserName
        {
            get
            {
                return currentUserName;
            }
            set
            {
                currentUserName = value;
            }
        }

        public string CurrentUserRole
        {
            get
            {
                return currentUserRole;
            }
            set
            {
                currentUserRole = value;
            }
        }

        public Comment[] RisComments { get; set; }
        public bool ShowRISComments { get; set; }

        /// <summary>
        /// Setting a study resets the remembered scroll position and may append a new-comment
        /// editor, but it does not remove existing panels; Initialize is what clears and rebuilds
        /// them.
        /// </summary>
        public StudyInfo TheStudy
        {
            get
            {
                return theStudy;
            }
            set
            {
                theStudy = value;
                // commentsPanelHost_Paint reapplies scrollPosition on every paint, so without this
                // reset a new study would open at the previous study's offset.
                scrollPosition = new System.Drawing.Point(0, 0);
                CreateNewStudy();
                //setup collapse all
                SetExpandCollapseAllLabelVisibility();
            }
        }

        /// <summary>
        /// Handed to the favorites control each time the favorites dialog opens.
        /// </summary>
        public ArrayList ModalityList
        {
            get
            {
                return modalityList;
            }
            set
            {
                modalityList = value;
            }
        }

        public bool StudyInContext
        {
            get
            {
                return studyInContext;
            }
            set
            {
                studyInContext = value;
            }
        }

        /// <summary>
        /// Besides storing the list, pushes it into the favorites control when that dialog is open,
        /// marshaling through BeginInvoke when called from a thread other than the control's.
        /// </summary>
        public ArrayList CannedCommentsList
        {
            get
            {
                return cannedComments;
            }
            set
            {
                cannedComments = value;
                // favoriteComments exists only while LaunchStudyCommentFavourites has its dialog
                // open; it is disposed and set to null afterwards, so outside that window the list
                // is only stored.
                if (favoriteComments != null)
                {
                    if (favoriteComments.InvokeRequired)
                    {
                        FavoriteStudyCommentsControl.UpdateComments del = new FavoriteStudyCommentsControl.UpdateComments(favoriteComments.UpdateCommentsList);
                        object[] param = { cannedComments };
                        favoriteComments.BeginInvoke(del, param);
                    }
                    else
                        favoriteComments.UpdateCommentsList(cannedComments);
                }
            }
        }

        /// <summary>
        /// Walks every panel on each read; true as soon as UnsavedStudyComments finds at least one
        /// control reporting UnsavedData.
        /// </summary>
        public bool DirtyComments
        {
            get
            {
                return AnyUnsavedStudyComments();
            }
        }

        /// <summary>
        /// Returns a new list of clones, one per control with unsaved data, in child order.
        /// </summary>
        public ArrayList DirtyCommentsCollection
        {
            get
            {
                return UnsavedStudyComments();
            }
        }

        /// <summary>
        /// Copied to each comment control when it is created; existing controls keep the value they
        /// were built with, as with ReviewClipSeconds.
        /// </summary>
        public bool AllowReviewClips
        {
            set
            {
                allowReviewClip = value;
            }

            get
            {
                return allowReviewClip;
            }
        }

        public double ReviewClipSeconds
        {
            set
            {
                reviewClipSeconds = value;
            }

            get
            {
                return reviewClipSeconds;
            }
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Set in OnModelAttached; every add, edit and delete goes through it, so the model must be
        /// attached before a comment action fires.
        /// </summary>
        private StudyCommentsModel studyCommentsModel = null;

        /// <summary>
        /// Last known scroll offset of the host as read from AutoScrollPosition, which WinForms
        /// reports as negative coordinates; the paint handler applies the absolute values back.
        /// </summary>
        private System.Drawing.Point scrollPosition = new System.Drawing.Point(0, 0);

        /// <summary>
        /// The host is the ScrollPanel subclass so that scroll messages can be observed;
        /// commentsPanel inside it is sized to hold every comment panel and is moved by the host's
        /// layout to follow the scroll.
        /// </summary>
        private ScrollPanel commentsPanelHost;
        private Panel commentsPanel;
        /// <summary>
        /// Header strip above the host that holds the expand/collapse-all link.
        /// </summary>
        private Panel addCommentPanel;
        private LinkLabel toggleExpandCommentsLabel;
        /// <summary>
        /// Last agreed expanded or collapsed state, loaded from preferences in the constructor and
        /// used for every view comment created afterwards.
        /// </summary>
        private StudyCommentToggleState commentToggleState = StudyCommentToggleState.Collapsed;
        private FavoriteStudyCommentsControl favoriteComments;
        /// <summary>
        /// Child index of the comment that most recently entered edit; the value 0 makes the next
        /// host paint scroll to the bottom and then resets it to -1.
        /// </summary>
        private int editIndex = -1;
        private ArrayList modalityList = new ArrayList();
        private bool studyInContext = true; // Study list has a study in the context?
        private CommentFormat commentPreference;
        private bool isPrivate;       
        /// <summary>
        /// True when the link currently reads "collapse all", so a click collapses; false when it
        /// reads "expand all".
        /// </summary>
        private bool showingCollapse = false;
        private bool allowReviewClip = false;
        private double reviewClipSeconds = 0;
        /// <summary>
        /// Remembers whether ResizeExpanderIfNecessary maximized the expander, so
        /// RestoreExpanderIfNecessary restores it only in that case.
        /// </summary>
        private bool resizedForAdd = false;
        /// <summary>
        /// Guards the single-edit rule: while true, another BeginEdit is refused, deletion is
        /// refused and CreateNewStudy adds no editor.
        /// </summary>
        private bool commentBeingEdited = false;
        /// <summary>
        /// Scroll bars seen at the last paint of commentsPanel; a change sets
        /// scrollbarVisibilityChanged so the next outer layout re-stacks the comment panels at the
        /// new client width.
        /// </summary>
        private ScrollBars visibleScrollBars = ScrollBars.None;
        private bool scrollbarVisibilityChanged = false;
        private string currentUserName;
        private string currentUserRole;
        private StudyInfo theStudy;
        private ArrayList cannedComments;

        #endregion

        #region Constructor and Initialization

        /// <summary>
        /// Builds the controls, styles the link label and loads the sticky preferences before any
        /// comment control exists, since AddNewStudyComment reads the format, privacy and toggle
        /// preferences.
        /// </summary>
        public StudyCommentsView()
        {
            InitializeComponent();

            toggleExpandCommentsLabel.Font = GuiFonts.NormalBold(addCommentPanel);
            // Initialize the link label
            this.toggleExpandCommentsLabel.Text = "";

            this.showingCollapse = true;
            this.toggleExpandCommentsLabel.AutoSize = true;
            this.toggleExpandCommentsLabel.TextAlign = ContentAlignment.MiddleLeft;

            this.toggleExpandCommentsLabel.LinkBehavior = LinkBehavior.AlwaysUnderline;
            this.toggleExpandCommentsLabel.LinkColor = GuiColors.TextareaTextTitle;
            this.toggleExpandCommentsLabel.DisabledLinkColor = GuiColors.ButtonBackColor;
            this.toggleExpandCommentsLabel.VisitedLinkColor = GuiColors.TextareaTextTitle;
            this.toggleExpandCommentsLabel.ActiveLinkColor = GuiColors.TextareaTextTitle;
            // Adds a link of length 0 because the text is still empty; ShowExpandLink and
            // ShowCollapseLink later stretch it over the localized text so the whole label is
            // clickable.
            this.toggleExpandCommentsLabel.Links.Add(0, this.toggleExpandCommentsLabel.Text.Length);
            this.toggleExpandCommentsLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.toggleExpandCommentsLabel_LinkClicked);

            toggleExpandCommentsLabel.Links[0].Enabled = true;

            this.LoadCommentPreference();
            this.LoadCommentPrivacyPreference();
            this.LoadCommentToggleStatePreference();
        }

        /// <summary>
        /// Creates the header, link, host and inner panel and wires the Layout, Paint and
        /// ScrollPositionChanged handlers that do the real positioning; the sizes set here are
        /// replaced by StudyCommentsView_Layout on the first layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.addCommentPanel = new System.Windows.Forms.Panel();
            this.toggleExpandCommentsLabel = new System.Windows.Forms.LinkLabel();
            this.commentsPanelHost = new ZenlaDex.StudyComments.StudyCommentsView.ScrollPanel();
            this.commentsPanel = new System.Windows.Forms.Panel();
            this.commentsPanelHost.SuspendLayout();
            this.addCommentPanel.SuspendLayout();
            this.commentsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // addCommentPanel
            // 
            this.addCommentPanel.Controls.Add(this.toggleExpandCommentsLabel);
            this.addCommentPanel.Location = new System.Drawing.Point(48, 12);
            this.addCommentPanel.Name = "addCommentPanel";
            this.addCommentPanel.Size = new System.Drawing.Size(936, 40);
            this.addCommentPanel.TabIndex = 0;
            // 
            // toggleExpandCommentsLabel
            // 
            this.toggleExpandCommentsLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.toggleExpandCommentsLabel.Location = new System.Drawing.Point(100, 0);
            this.toggleExpandCommentsLabel.Name = "toggleExpandCommentsLabel";
            this.toggleExpandCommentsLabel.Size = new System.Drawing.Size(100, 40);
            this.toggleExpandCommentsLabel.TabIndex = 0;
            this.toggleExpandCommentsLabel.TabStop = true;
            this.toggleExpandCommentsLabel.Visible = true;
            // 
            // commentsPanelHost
            // 
            this.commentsPanelHost.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.commentsPanelHost.AutoScroll = true;
            // Mono's scrolling fails on a host smaller than its scroll bars (a vertical bar with a negative maximum).
            this.commentsPanelHost.MinimumSize = new System.Drawing.Size(SystemInformation.VerticalScrollBarWidth, SystemInformation.HorizontalScrollBarHeight);
            this.commentsPanelHost.Location = new System.Drawing.Point(8, 72);
            this.commentsPanelHost.Name = "commentsPanelHost";
            this.commentsPanelHost.Size = new System.Drawing.Size(1056, 352);
            this.commentsPanelHost.TabIndex = 1;
            this.commentsPanelHost.Controls.Add(this.commentsPanel);
            this.commentsPanelHost.Layout += new LayoutEventHandler(commentsPanelHost_Layout);
            this.commentsPanelHost.Paint += new PaintEventHandler(commentsPanelHost_Paint);
            this.commentsPanelHost.ScrollPositionChanged += new ScrollPanel.ScrollPositionChangedHandler(commentsPanelHost_ScrollPositionChanged);
            // 
            // commentsPanel
            // 
            this.commentsPanel.Location = new System.Drawing.Point(8, 72);
            this.commentsPanel.Name = "commentsPanel";
            this.commentsPanel.Size = new System.Drawing.Size(1056, 352);
            this.commentsPanel.TabIndex = 1;
            this.commentsPanel.Layout += new LayoutEventHandler(commentsPanel_Layout);
            this.commentsPanel.Paint += new PaintEventHandler(commentsPanel_Paint);
            // 
            // StudyCommentsView
            // 
            this.Controls.Add(this.commentsPanelHost);
            this.Controls.Add(this.addCommentPanel);
            this.Name = "StudyCommentsView";
            this.Layout += new LayoutEventHandler(StudyCommentsView_Layout);
            this.commentsPanel.ResumeLayout(false);
            this.addCommentPanel.ResumeLayout(false);
            this.commentsPanelHost.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Actions

        /// <summary>
        /// The cast throws if the attached model is not a StudyCommentsModel; the typed reference
        /// is cached before the base class runs.
        /// </summary>
        protected override void OnModelAttached()
        {
            studyCommentsModel = (StudyCommentsModel)Model;
            studyCommentsModel.ModelChanged += new EventHandler(StudyCommentsView_ModelChanged);

            base.OnModelAttached();
        }

        private static void StudyCommentsView_ModelChanged(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Rebuilds the whole stack: disposes every panel, refreshes the voice clip cache, creates
        /// one panel per stored comment in sorted order, updates the title, appends the editor and
        /// sets the link text. Always returns true.
        /// </summary>
        public override bool Initialize()
        {
            string guidToLog = System.Guid.NewGuid().ToString();
            this.SuspendLayout();
            // Resetting to None makes the next paint treat whatever bars are visible as a change
            // and trigger a relayout.
            this.visibleScrollBars = ScrollBars.None;
            commentsPanel.SuspendLayout();
            // The edited control is about to be disposed, and CreateNewStudy adds the editor only
            // when this flag is false.
            this.commentBeingEdited = false;
            // Removes the panel at index 0 until none remain; each container is assumed to have
            // the comment control as its first child.
            while (commentsPanel.Controls.Count > 0)
            {
                Control ctrl = commentsPanel.Controls[0];
                ctrl.Controls[0].SuspendLayout();
                commentsPanel.Controls.RemoveAt(0);
                ctrl.Dispose();
            }

            // Lets the host refresh its voice clip data before the new controls request clip paths
            // from it.
            if (this.updateVoiceClipCache != null)
            {
                this.updateVoiceClipCache();
            }

            if (currentUserName == null)
                currentUserName = "";

            //Initialize the study comment
            int commentsCount = 0;

            if (theStudy != null)
            {
                IdType id = theStudy.ID;
                if (id != null)
                {
                    string patientId = id.IdText;
                }

                if (theStudy.PacsStudyComments != null)
                {
                    commentsCount = theStudy.PacsStudyComments.Length;
                    // Array.Sort works in place, so the study's own comment array is reordered;
                    // each control added below therefore gets a child index matching that order.
                    Array.Sort(theStudy.PacsStudyComments, new CommentDateComparer());

                    foreach (ZenlaDex.Clinical.Data.Comment comment in theStudy.PacsStudyComments)
                    {
                        Control control = AddNewStudyComment(comment);
                        control.Controls[0].SuspendLayout();
                        commentsPanel.Controls.Add(control);
                        control.Controls[0].ResumeLayout(false);
                    }
                }
            }

            // update expander title
            if (updateStudyCommentCount != null)
            {
                // With three comments the title becomes the localized "study comments" text
                // followed by " (3)"; the performance entry is logged only when a title handler is
                // subscribed.
                this.updateStudyCommentCount(LR.GetString("LR_STUDY_COMMENTS") + " (" + commentsCount + ")");
                using (Timestamp duration = new Timestamp())
                {
                    string numberOfComments = "numberOfComments=" + commentsCount;
                    ClientPerformanceLogger.TextAreaReportInfo(duration, numberOfComments);
                }
                
            }
            // The editor is added last, giving it the highest child index, which
            // commentsPanel_Layout places at the top of the stack.
            CreateNewStudy();

            this.SetExpandCollapseAllLabelVisibility();

            // ResumeLayout(true) on the inner panel runs commentsPanel_Layout once to stack all
            // new panels; the outer view resumes without forcing a layout.
            commentsPanel.ResumeLayout(true);
            this.ResumeLayout(false);
            return true;
        }

        
        /// <summary>
        /// Appends an editor panel only when a study is set, its AE title is empty, its StudyRef is
        /// positive, the task is not reading a study from CD, the user may add comments to it and
        /// no comment is being edited. The null check comes first because IsLocalStudy dereferences
        /// theStudy.
        /// </summary>
        private void CreateNewStudy()
        {
            if (theStudy != null
                && String.IsNullOrEmpty(theStudy.AETitle)
                && this.IsLocalStudy()
                && TaskData.Instance.Type != TaskType.StudyToReadFromCD
                && LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS", theStudy.GlobalStudyId)
                && !commentBeingEdited)
            {
                // Add the new comment
                Control control = this.AddNewStudyComment(null);
                commentsPanel.Controls.Add(control);

                //Fire off a scroll changing event
                this.commentsPanelHost.AutoScrollPosition = new Point(0, 0);
                this.scrollPosition = this.commentsPanelHost.AutoScrollPosition;
                
                //get the control to set focus.
                StudyCommentControl sc = StudyCommentsView.getStudyComment(control); 
                if (sc != null)
                    sc.SetFocus();
            }
        }
        #endregion

        #region Comment Management Handlers
        /// <summary>
        /// Keeps the collapse-all/expand-all link in line with the comments. The first comment in
        /// View state sets the reference expanded state; any later comment that is neither in View
        /// nor in Create state, or a View comment that differs from the reference, makes the
        /// comments disagree and leaves the link unchanged. Editors in Create state are ignored. If
        /// no View comment exists, expanded stays true and the link offers collapse.
        /// </summary>
        private void studyComment_CommentToggled(object sender, EventArgs e)
        {
            bool expanded = true;
            bool loopFirstPass = false;
            bool setToggle = true;
            foreach (object obj in commentsPanel.Controls)
            {
                if (obj is Panel)
                {
                    StudyCommentControl comment = getStudyComment((Panel)obj);
                    if (comment != null)
                    {
                        if (!loopFirstPass && comment.CommentState == StudyCommentState.View)
                        {
                            expanded = comment.IsCommentExpanded();
                            loopFirstPass = true;
                        }

                        if (comment.CommentState != StudyCommentState.View ||
                            expanded != comment.IsCommentExpanded())
                        {
                            if (comment.CommentState != StudyCommentState.Create)
                            {
                                setToggle = false;
                                break;
                            }
                        }
                    }
                }
            }

            // When the new-comment editor itself was toggled, its state is remembered separately
            // for studies that are still new and for all other studies, which StudyExpanded reads
            // back.
            StudyCommentControl senderControl = (sender as StudyCommentControl);
            if (senderControl != null
                && senderControl.CommentState == StudyCommentState.Create
                && TheStudy != null)
            {
                if (TheStudy.PacsStatus == PacsStudyStatus.Arrived
                    || TheStudy.PacsStatus == PacsStudyStatus.UNASSIGNED
                    || TheStudy.PacsStatus == PacsStudyStatus.InProgress
                    || TheStudy.PacsStatus == PacsStudyStatus.New)
                {
                    ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                         "TextAreaAddStudyExpandedNewStudy",
                                                         System.Xml.XmlConvert.ToString(senderControl.IsCommentExpanded()),
                                                         false);
                }
                else
                {
                    ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                         "TextAreaAddStudyExpandedDictatedStudy",
                                                         System.Xml.XmlConvert.ToString(senderControl.IsCommentExpanded()),
                                                         false);
                }
            }

            // Leaves the link alone when the comments disagree or there are no panels.
            if (!setToggle || commentsPanel.Controls.Count <= 0)
                return;

            // When all view comments are expanded, the link offers to collapse them; the agreed
            // state is also saved as the default for comments built later.
            if (expanded)
            {
                ShowCollapseLink();
                SaveCommentToggleStatePreference(StudyCommentToggleState.Expanded);
            }
            else
            {
                ShowExpandLink();
                SaveCommentToggleStatePreference(StudyCommentToggleState.Collapsed);
            }
        }

        /// <summary>
        /// showingCollapse true means the link reads "collapse all", so each idle View comment
        /// receives false (collapse); comments being edited or in another state are skipped.
        /// </summary>
        private void toggleExpandCommentsLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            foreach (object obj in commentsPanel.Controls)
            {
                if (obj is Panel)
                {
                    StudyCommentControl comment = getStudyComment((Panel)obj);
                    if (comment != null && !comment.IsBeingEdited() && comment.CommentState == StudyCommentState.View)
                    {
                        comment.ToggleCommentPanel(!showingCollapse);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the preference only when the state actually changes, storing the enum name as
        /// text.
        /// </summary>
        private void SaveCommentToggleStatePreference(StudyCommentToggleState toggleState)
        {
            if (commentToggleState != toggleState)
            {
                commentToggleState = toggleState;
                ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                     "TextAreaCommentToggleState",
                                                     Enum.GetName(typeof(StudyCommentToggleState), toggleState),
                                                     false);
            }
        }

        /// <summary>
        /// Defaults to Collapsed when nothing is stored; Enum.Parse ignores case but throws on a
        /// stored name that is not a member of StudyCommentToggleState.
        /// </summary>
        private void LoadCommentToggleStatePreference()
        {
            string state = ZenlaDex.Framework.UserPreferences.GetString("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                      "TextAreaCommentToggleState",
                                                                      false,
                                                                      StudyCommentToggleState.Collapsed.ToString());

            commentToggleState = (StudyCommentToggleState)Enum.Parse(typeof(StudyCommentToggleState), state, true);
        }

        /// <summary>
        /// A LinkLabel's link range does not follow its text, so start and length are reset to
        /// cover the whole new localized string; showingCollapse records what the next click does.
        /// </summary>
        private void ShowExpandLink()
        {
            toggleExpandCommentsLabel.Text = LR.GetString("LR_EXPAND_ALL");
            this.toggleExpandCommentsLabel.Links[0].Start = 0;
            this.toggleExpandCommentsLabel.Links[0].Length = toggleExpandCommentsLabel.Text.Length;
            this.toggleExpandCommentsLabel.Visible = true;
            showingCollapse = false;
        }

        private void ShowCollapseLink()
        {
            toggleExpandCommentsLabel.Text = LR.GetString("LR_COLLAPSE_ALL");
            this.toggleExpandCommentsLabel.Links[0].Start = 0;
            this.toggleExpandCommentsLabel.Links[0].Length = toggleExpandCommentsLabel.Text.Length;
            this.toggleExpandCommentsLabel.Visible = true;
            showingCollapse = true;
        }

        /// <summary>
        /// Asks the host to maximize only when the comment is taller than the visible scroll area
        /// and a handler exists, and records this so the restore happens only afterwards. The
        /// control receives focus in every case.
        /// </summary>
        private void ResizeExpanderIfNecessary(Control resizeFor)
        {
            if (this.commentsPanelHost.Height < resizeFor.Height && maximizeContainingExpander != null)
            {
                resizedForAdd = true;
                maximizeContainingExpander();
            }
            else
            {
                resizedForAdd = false;
            }
            resizeFor.Focus();
        }

        /// <summary>
        /// The flag is cleared only when a restore handler actually ran, so a missing handler
        /// leaves the pending restore in place.
        /// </summary>
        private void RestoreExpanderIfNecessary(Control restoreFor, bool focusOnControl)
        {
            if (resizedForAdd)
            {
                if (restoreContainingExpander != null)
                {
                    restoreContainingExpander();
                    resizedForAdd = false;
                }
            }
            if (focusOnControl)
            {
                restoreFor.Focus();
            }
        }
        
        /// <summary>
        /// Returns the container's first child as a StudyCommentControl, or null when the container
        /// is empty or that child is of another type.
        /// </summary>
        private static StudyCommentControl getStudyComment(Control parent)
        {
            StudyCommentControl comment = null;
            if (parent.Controls.Count > 0)
            {
                comment = parent.Controls[0] as StudyCommentControl;
            }
            return comment;
        }

        /// <summary>
        /// Places a 35-pixel header with 5-pixel side margins and lets the host fill the rest,
        /// minus 5 pixels at the bottom. For a 400x300 client area the header is at (5,0) with size
        /// 390x35 and the host is at (0,35) with size 400x260.
        /// </summary>
        private void StudyCommentsView_Layout(object sender, LayoutEventArgs e)
        {
            this.SuspendLayout();

            addCommentPanel.Location = new System.Drawing.Point(5, 0);
            addCommentPanel.Size = new Size(ClientSize.Width - 10, 35);
            commentsPanelHost.Location = new Point(0, addCommentPanel.Height);
            commentsPanelHost.Size = new Size(ClientSize.Width, ClientSize.Height - addCommentPanel.Height - 5);

            // Set by commentsPanel_Paint when scroll bars appear or disappear; the inner panel is
            // re-stacked because its client width has changed.
            if (this.scrollbarVisibilityChanged)
            {
                this.scrollbarVisibilityChanged = false;
                this.commentsPanel.PerformLayout();
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Moves the inner panel by the host's scroll offset with a 5-pixel indent and makes it 10
        /// pixels narrower than the host's client area. Scrolled down by 120, AutoScrollPosition.Y
        /// is -120, so the panel's top is placed at -120.
        /// </summary>
        private void commentsPanelHost_Layout(object sender, LayoutEventArgs e)
        {
            this.commentsPanelHost.SuspendLayout();
            commentsPanel.Location = new Point(commentsPanelHost.AutoScrollPosition.X + 5, commentsPanelHost.AutoScrollPosition.Y);
            commentsPanel.Width = commentsPanelHost.ClientSize.Width - 10;
            this.commentsPanelHost.ResumeLayout(false);
        }

        /// <summary>
        /// Stacks the panels from the highest child index at y=0 downwards with 5-pixel gaps and
        /// sets the inner panel's height to fit. With two containers 100 and 60 high, index 1 goes
        /// to y=0, index 0 to y=105, top ends at 170 and the panel height becomes 165.
        /// </summary>
        private void commentsPanel_Layout(object sender, LayoutEventArgs e)
        {
            int top = 0;
            this.commentsPanel.SuspendLayout();

            for (int index = commentsPanel.Controls.Count - 1; index > -1; index--)
            {
                Panel container = commentsPanel.Controls[index] as Panel;
                if (container != null)
                {
                    container.Width = commentsPanel.ClientSize.Width - (container.Left * 2);
                    container.Location = new Point(0, top);
                    top += container.Height + 5;
                }
            }
            commentsPanel.Height = (top - 5);
            this.commentsPanel.ResumeLayout(false);
        }

        /// <summary>
        /// The host's client width changes when a vertical bar appears, so a change in visible bars
        /// is recorded and a layout of the whole view is requested, which then re-stacks the
        /// comment panels.
        /// </summary>
        private void commentsPanel_Paint(object sender, PaintEventArgs e)
        {
            ScrollBars bars = ZenlaDex.Framework.GuiUtilities.GetVisibleScrollbars(this.commentsPanelHost);

            if (bars != this.visibleScrollBars)
            {
                this.visibleScrollBars = bars;
                this.scrollbarVisibilityChanged = true;
                this.PerformLayout();
            }

        }

        /// <summary>
        /// When the comment being edited is at child index 0, which commentsPanel_Layout places
        /// lowest, the host scrolls once to the bottom and the index is cleared. Otherwise the
        /// stored offset is reapplied; the getter reports it negative, so (0,-120) is set back as
        /// (0,120).
        /// </summary>
        void commentsPanelHost_Paint(object sender, PaintEventArgs e)
        {
            if (this.editIndex == 0)
            {
                this.commentsPanelHost.AutoScrollPosition = new Point(0, commentsPanel.Height);
                this.scrollPosition = this.commentsPanelHost.AutoScrollPosition;
                this.editIndex = -1;
            }
            else
            {
                this.commentsPanelHost.AutoScrollPosition = new Point(Math.Abs(this.scrollPosition.X),
                                                                          Math.Abs(this.scrollPosition.Y));
            }
        }
        #endregion

        #region Helpers

        private bool AnyUnsavedStudyComments()
        {
            return UnsavedStudyComments().Count != 0;
        }

        /// <summary>
        /// Only panels whose control reports UnsavedData contribute, each as a clone, in child
        /// order.
        /// </summary>
        private ArrayList UnsavedStudyComments()
        {
            ArrayList unsavedComments = new ArrayList();
            foreach (object obj in commentsPanel.Controls)
            {
                Panel panel = obj as Panel;
                if (panel != null)
                {
                    StudyCommentControl comment = getStudyComment(panel);
                    if (comment != null && comment.UnsavedData)
                    {
                        unsavedComments.Add(comment.Clone());
                    }
                }
            }
            return unsavedComments;
        }

        /// <summary>
        /// The link is shown whenever the study has a comment array, even an empty one, and reads
        /// according to the saved toggle state; without a study or array it is hidden.
        /// </summary>
        private void SetExpandCollapseAllLabelVisibility()
        {
            if (theStudy != null && theStudy.PacsStudyComments != null)
            {
                if (commentToggleState == StudyCommentToggleState.Expanded)
                    ShowCollapseLink();
                else
                    ShowExpandLink();
            }
            else
            {
                toggleExpandCommentsLabel.Visible = false;
            }
        }

        /// <summary>
        /// Requires theStudy to be non-null; a study counts here only when it has a GlobalStudyId
        /// with a positive StudyRef.
        /// </summary>
        private bool IsLocalStudy()
        {
            return (theStudy.GlobalStudyId != null &&
                theStudy.GlobalStudyId.StudyRef > 0);
        }

        /// <summary>
        /// Opens the favorites dialog for the comment control that raised the event. A fresh
        /// favorites control is filled with modalities, edit rights, the study's modality and the
        /// canned list, and canned-comment changes are routed back through the handlers below. On
        /// OK, if the sender is a comment control and adding is still authorized, the chosen
        /// favorite goes into that control. Afterwards the control is unhooked, disposed and
        /// cleared. TheStudy must be set.
        /// </summary>
        private void LaunchStudyCommentFavourites(object sender, System.EventArgs e)
        {
            FavouriteStudyCommentsDialog favouriteStudyCommentsDlg = new FavouriteStudyCommentsDialog();
            if (favoriteComments == null)
                favoriteComments = new FavoriteStudyCommentsControl();

            favoriteComments.Parent = favouriteStudyCommentsDlg.GetContainer("");
            favoriteComments.Dock = DockStyle.Fill;
            favoriteComments.ModalityList = modalityList;
            favoriteComments.AllowEdit = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_CANNED_COMMENTS");
            favoriteComments.StudiesModality = TheStudy.ModalityPerformed;
            favoriteComments.CannedCommentsList = cannedComments;
            favoriteComments.addCannedComment += new FavoriteStudyCommentsControl.AddFavoriteComment(AddCannedCommentHandler);
            favoriteComments.updateCannedComment += new FavoriteStudyCommentsControl.UpdateFavoriteComment(UpdateCannedCommentHandler);
            favoriteComments.Initialize();
            // The sending comment control becomes the dialog owner; when the sender is not one,
            // the owner is null.
            DialogResult OK = favouriteStudyCommentsDlg.ShowDialog(sender as StudyCommentControl);
            if (OK == DialogResult.OK &&
                sender is StudyCommentControl &&
                LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS", theStudy.GlobalStudyId))
                (sender as StudyCommentControl).AddFavoriteComments(favoriteComments.Comment);
            favoriteComments.addCannedComment -= new FavoriteStudyCommentsControl.AddFavoriteComment(AddCannedCommentHandler);
            favoriteComments.updateCannedComment -= new FavoriteStudyCommentsControl.UpdateFavoriteComment(UpdateCannedCommentHandler);
            //delete object
            favoriteComments.Dispose();
            favoriteComments = null;
            favouriteStudyCommentsDlg.Dispose();
        }

        /// <summary>
        /// Wraps a comment control in a container panel and returns the container. A null comment
        /// produces the new-comment editor in Create state with the sticky format and privacy;
        /// otherwise a view control with delete, update and edit hooks. The voice clip is requested
        /// after CommentState is set, because RequestVoiceClip chooses its action by state, and the
        /// toggle is applied after Initialize.
        /// </summary>
        private Control AddNewStudyComment(ZenlaDex.Clinical.Data.Comment comment)
        {
            // Create a panel to contain the comment
            Panel container = new Panel();
            container.Location = new Point(0, 0);
            container.Name = (comment == null) ? "newStudyCommentPanel" : "internalPanel";
            container.TabIndex = 0;

            // Create the comment
            StudyCommentControl studyComment = new StudyCommentControl(new WindowsMultimedia());
            studyComment.AllowReviewClips = allowReviewClip;
            studyComment.ReviewClipSeconds = reviewClipSeconds;
            studyComment.CurrentUserName = currentUserName;
            studyComment.CurrentUserRole = currentUserRole;

            // Start in a non-error voice recorder state
            studyComment.SetVoiceRecorderErrorState(false);

            studyComment.SuspendLayout();
            studyComment.Parent = container;
            studyComment.ResumeLayout(false);

            // Editing needs both a local study and study-level authorization, while private
            // comments need only the general right.
            studyComment.PermissionToEdit = this.IsLocalStudy() && LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TEXT_AREA.EDIT_STUDY_COMMENTS", theStudy.GlobalStudyId);
            studyComment.PermissionToPrivateComments = LoginSessionManager.IsAuthorized("ZENLADEX.PACS_CLIENT.TEXT_AREA.PRIVATE_STUDY_COMMENTS");
            studyComment.AdvancedStudyCommentsEnabled = ApplicationConfiguration.Current.SiteInformation.AdvancedStudyCommentsEnabled;
            // Favorites are offered to users who may add comments to the study, or whenever the
            // study has an AE title.
            studyComment.PermissionToFavorites = LoginSessionManager.IsAuthorizedForStudy("ZENLADEX.PACS_CLIENT.TEXT_AREA.ADD_STUDY_COMMENTS", theStudy.GlobalStudyId)
                                            || !String.IsNullOrEmpty(theStudy.AETitle);

            studyComment.favouriteCommentsEvent += new EventHandler(LaunchStudyCommentFavourites);
            studyComment.CommentToggled += new EventHandler(studyComment_CommentToggled);

            if (comment != null)
            {
                studyComment.deleteCommentEvent += new EventHandler(DeleteCommentEvent);
                studyComment.updateCommentEvent += new StudyCommentControl.UpdateCommentEventHandler(UpdateStudyComment);
                studyComment.BeginEdit += new StudyCommentControl.BeginEditEventHandler(studyComment_BeginEdit);
                studyComment.EndEdit += new EventHandler(studyComment_EndEdit);
                studyComment.DeleteCommentCheck += new StudyCommentControl.DeleteEventHandler(studyComment_DeleteCommentCheck);
                studyComment.Comment = comment;
            }
            else
            {
                studyComment.SetupContextMenu();
                studyComment.EndEdit += new EventHandler(studyComment_EndEdit);
                studyComment.addCommentEvent += new StudyCommentControl.AddCommentEventHandler(AddStudyComment);
                studyComment.CommentState = StudyCommentState.Create;
                studyComment.CommentPreference = commentPreference;
                studyComment.CommentPrivacyPreference = this.isPrivate;
            }

            RequestVoiceClip(studyComment);
            studyComment.OwningStudy = theStudy;
            studyComment.Initialize();

            if (comment != null)
            {
                // With the expanded preference the panel is collapsed and then expanded, so it
                // ends expanded; otherwise it ends collapsed.
                if (commentToggleState == StudyCommentToggleState.Expanded)
                {
                    studyComment.ToggleCommentPanel(false);
                    studyComment.ToggleCommentPanel(true);
                }
                else
                {
                    studyComment.ToggleCommentPanel(false);
                }
            }
            else
            {
                // The editor's state comes from the separate new-study or other-study preference
                // rather than from commentToggleState.
                studyComment.ToggleCommentPanel(StudyExpanded());
            }
            return container;
        }

        /// <summary>
        /// Reads both stored flags, with defaults of true for new studies and false for others.
        /// Arrived, UNASSIGNED, InProgress and New use the first flag and any other status uses the
        /// second, the same grouping studyComment_CommentToggled writes with. Without a study the
        /// result is true.
        /// </summary>
        private bool StudyExpanded()
        {
            bool ExpandNew = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                            "TextAreaAddStudyExpandedNewStudy",
                                                                            false,
                                                                            true);
            bool ExpandDicated = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                            "TextAreaAddStudyExpandedDictatedStudy",
                                                                            false,
                                                                            false);
            if (TheStudy != null)
            {
                if (TheStudy.PacsStatus == PacsStudyStatus.Arrived
                    || TheStudy.PacsStatus == PacsStudyStatus.UNASSIGNED
                    || TheStudy.PacsStatus == PacsStudyStatus.InProgress
                    || TheStudy.PacsStatus == PacsStudyStatus.New)
                {
                    return ExpandNew;
                }
                else
                {
                    return ExpandDicated;
                }
            }
            else
                return true;
        }

        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.StudyComments.StudyCommentsView");

        /// <summary>
        /// Each added comment gets a panel that is appended, highlighted and then moved in front of
        /// the first panel whose comment the comparer does not place before it. With A at index 0
        /// and B at index 1, a new N where Compare(N,A) &gt; 0 and Compare(N,B) &lt;= 0 moves to
        /// index 1, shifting B to 2. The appended panel is itself in the collection during the
        /// search.
        /// </summary>
        private void AddNewComments(Comment[] addedComments)
        {
            if (addedComments != null)
            {
                CommentDateComparer comparer = new CommentDateComparer();
                foreach (Comment comment in addedComments)
                {
                    bool handled = false;

                    Control control = AddNewStudyComment(comment);
                    StudyCommentControl scc = getStudyComment(control);

                    this.commentsPanel.Controls.Add(control);

                    if (scc != null)
                        scc.HighlightCommentToUser();

                    foreach(Panel panel in this.commentsPanel.Controls)
                    {
                        StudyCommentControl psc = getStudyComment(panel);
                        if (psc != null && comparer.Compare(comment, psc.Comment) <= 0)
                        {
                            int chid = this.commentsPanel.Controls.GetChildIndex(panel);
                            this.commentsPanel.Controls.SetChildIndex(control, chid);
                            handled = true;
                            break;
                        }
                    }
                    if (!handled)
                        this.commentsPanel.Controls.SetChildIndex(control, 0);
                }
            }
        }

        /// <summary>
        /// Matches on Comment.Id and updates only the first matching panel, replacing its comment,
        /// fetching the voice clip again since it may have changed, refreshing the details and
        /// highlighting it; the panels are re-sorted once after all edits.
        /// </summary>
        private void UpdateEditedComments(Comment[] editedComments)
        {
            if (editedComments != null)
            {
                foreach (Comment comment in editedComments)
                {
                    foreach (Panel control in this.commentsPanel.Controls)
                    {
                        StudyCommentControl studyComment = StudyCommentsView.getStudyComment(control);
                        if (studyComment != null && studyComment.Comment != null && studyComment.Comment.Id == comment.Id)
                        {
                            studyComment.Comment = comment;
                            RequestVoiceClip(studyComment);
                            studyComment.UpdateCommentDetails();
                            studyComment.HighlightCommentToUser();
                            break;
                        }
                    }
                }
                ReSortDisplayedComments();
            }
        }

        /// <summary>
        /// Matches with Comment.Equals rather than Id; comments with no panel are ignored, and a
        /// matched panel is removed before it is disposed.
        /// </summary>
        private void RemoveDeletedComments(Comment[] deletedComments)
        {
            if (deletedComments != null)
            {
                foreach (Comment comment in deletedComments)
                {
                    Control control = null;
                    foreach (Panel container in this.commentsPanel.Controls)
                    {
                        StudyCommentControl studyComment = StudyCommentsView.getStudyComment(container);
                        if (studyComment != null && studyComment.Comment != null && studyComment.Comment.Equals(comment))
                        {
                            control = container;
                            break;
                        }
                    }

                    if (control != null)
                    {
                        this.commentsPanel.Controls.Remove(control);

                        control.Dispose();
                    }

                }
            }
        }

        /// <summary>
        /// Collects each panel's comment at its child index, sorts the array with
        /// CommentDateComparer and moves each matching panel to its sorted position. With children
        /// [C2, C1], where C1 sorts first, C1's panel moves to index 0. Slots for panels without a
        /// control or comment stay null in the array, and the second loop moves only panels with a
        /// non-null comment.
        /// </summary>
        private void ReSortDisplayedComments()
        {
            Comment[] sortedComments = new Comment[commentsPanel.Controls.Count];
            for (int index = 0; index < commentsPanel.Controls.Count; index++)
            {
                Panel panel = commentsPanel.Controls[index] as Panel;
                if (panel != null)
                {
                    StudyCommentControl comment = getStudyComment(panel);
                    if (comment != null)
                    {
                        sortedComments[index] = comment.Comment;
                    }
                }
            }

            Array.Sort(sortedComments, new CommentDateComparer());
            for (int index = 0; index < sortedComments.Length; index++)
            {
                Comment comment = sortedComments[index];
                foreach (Panel control in commentsPanel.Controls)
                {
                    StudyCommentControl studyComment = getStudyComment(control);
                    if (studyComment != null && studyComment.Comment != null && studyComment.Comment == comment)
                    {
                        if (index != commentsPanel.Controls.GetChildIndex(control))
                            commentsPanel.Controls.SetChildIndex(control, index);
                    }
                }
            }
        }

        /// <summary>
        /// In View state a voice comment with a SOP instance UID closes its current clip and loads
        /// the file the host resolves; in Create state the editor gets a fresh scratch path to
        /// record into; other states do nothing. Any exception is logged and puts the control's
        /// voice recorder into its error state instead of propagating.
        /// </summary>
        private void RequestVoiceClip(StudyCommentControl control)
        {
            try
            {
                switch (control.CommentState)
                {
                    case StudyCommentState.View:
                        {
                            if (control.Comment.Format == CommentFormat.Voice && !string.IsNullOrEmpty(control.Comment.SopInstanceUid) && this.requestVoiceClip != null)
                            {
                                control.CloseVoiceClip();
                                control.VoiceFilePath = this.requestVoiceClip(control.Comment.SopInstanceUid);
                                control.LoadVoiceClip();
                            }
                            break;
                        }
                    case StudyCommentState.Create:
                        {
                            if (this.requestTemporaryVoiceClipPath != null)
                            {
                                control.CloseVoiceClip();
                                control.VoiceFilePath = this.requestTemporaryVoiceClipPath();
                                control.LoadVoiceClip();
                            }
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                log.Error("RequestVoiceClip(): There was an error while attempting to request the voice clip information.", e);
                control.SetVoiceRecorderErrorState(true);
            }
        }

        /// <summary>
        /// Stores the format used in the last add so the next editor built by AddNewStudyComment
        /// starts with it; nothing is written when it is unchanged.
        /// </summary>
        private void SaveCommentPreference(CommentFormat commentFormat)
        {
            if (this.commentPreference != commentFormat)
            {
                this.commentPreference = commentFormat;
                ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                     "TextAreaCommentFormat",
                                                     Enum.GetName(typeof(CommentFormat), commentFormat),
                                                     false);
            }
        }
        /// <summary>
        /// Defaults to Text when nothing is stored; a stored name that is not a CommentFormat
        /// member makes Enum.Parse throw.
        /// </summary>
        private void LoadCommentPreference()
        {
            string commentformat = ZenlaDex.Framework.UserPreferences.GetString("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                            "TextAreaCommentFormat",
                                                            false,
                                                            CommentFormat.Text.ToString());
            this.commentPreference = (CommentFormat)Enum.Parse(typeof(CommentFormat), commentformat, true);
        }

        private void LoadCommentPrivacyPreference()
        {
            this.isPrivate = ZenlaDex.Framework.UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                         "TextAreaNewCommentIsPrivate",
                                                                         false,
                                                                         false);
        }

        /// <summary>
        /// Written with XmlConvert so the stored text matches what GetBoolean reads back; skipped
        /// when unchanged.
        /// </summary>
        private void SaveCommentPrivacyPreference(bool commentAddedIsPrivate)
        {

            if (this.isPrivate != commentAddedIsPrivate)
            {
                this.isPrivate = commentAddedIsPrivate;
                ZenlaDex.Framework.UserPreferences.Set("zenlaDex-PreferencesImpaxTextAreaSticky",
                                                                         "TextAreaNewCommentIsPrivate",
                                                                         XmlConvert.ToString(this.isPrivate),                                                                         
                                                                         false);
            }
        }

        /// <summary>
        /// Saves the unsaved data of the given study comment controls.
        /// </summary>
        /// <param name="dirtyComments"></param>
        internal void initiatePacsCommentsSave(ArrayList dirtyComments)
        {
            // Every element must be a StudyCommentControl, since the foreach cast throws
            // otherwise.
            foreach (StudyCommentControl sc in dirtyComments)
            {
                sc.SaveUnsavedData();
            }
        }

        private void ShowStudyCommentExceptionMessage(string message)
        {
            GenericDialog.Show(this,
                               message,
                               LR.GetString("LR_ERROR_OCCURRED"),
                               GenericDialog.GenericDialogButtons.OK,
                               MessageBoxIcon.Error,
                               true);
        }

        /// <summary>
        /// Returns an empty string when any link from study to patient name is missing; used to
        /// fill the update and delete error messages.
        /// </summary>
        private string GetPatientName()
        {
            string patientName = "";

            //If it gets to the point where we are displaying a clip for edit there should be no problem with it.
            if (theStudy != null && theStudy.Order != null
                && theStudy.Order.Patient != null  && theStudy.Order.Patient.Name != null)
            {
                    patientName = Utilities.FormatName(MvfUtils.ConcatenateNameType(theStudy.Order.Patient.Name.SingleByteName));
            }

            return patientName;
        }

        private string GetPatientId()
        {
            string patientId = "";

            if (theStudy != null && theStudy.Order != null && theStudy.Order.Patient != null
                && theStudy.Order.Patient.Id != null)
            {
                patientId = theStudy.Order.Patient.Id.IdText;
            }

            return patientId;
        }

        /// <summary>
        /// Returns the order's accession number as stored, which may itself be null; empty only
        /// when study or order is missing.
        /// </summary>
        private string GetAccessionNumber()
        {
            string accessionNumber = "";

            if (theStudy != null && theStudy.Order != null)
            {
                accessionNumber = theStudy.Order.AccessionNumber;
            }

            return accessionNumber;

        }

        #endregion

        #region Data Handlers

        /// <summary>
        /// Forwards a new canned comment to the host, then assigns the returned list through
        /// CannedCommentsList so an open favorites control shows it too.
        /// </summary>
        private ArrayList AddCannedCommentHandler(string modality, string comment)
        {
            // raise event for save as favorite
            ArrayList list = addCannedComment(modality, comment);

            // update ourselves
            this.CannedCommentsList = list;

            return list;
        }

        private ArrayList UpdateCannedCommentHandler()
        {
            // raise event to save changes
            ArrayList list = updateCannedComment();

            // update ourselves
            this.CannedCommentsList = list;

            return list;
        }

        /// <summary>
        /// Saves a new comment. For voice comments the recording is stored first so the SOP
        /// instance UID is in the comment before the model sees it. The format preference is
        /// written before the model call, the privacy preference and the expander restore only
        /// after it succeeds. Returns true on success and false after showing an error dialog.
        /// </summary>
        private bool AddStudyComment(object sender, AddCommentEventArgs ae)
        {
            try
            {
                if (ae.Comment.Format == CommentFormat.Voice && this.addVoiceClip != null)
                {
                    StudyCommentControl scc = (StudyCommentControl)sender;
                    ae.Comment.SopInstanceUid = this.addVoiceClip(ae.Study.GlobalStudyId.StudyRef, scc.VoiceFilePath);
                }

                SaveCommentPreference(ae.Comment.Format);
                studyCommentsModel.SetPacsStudyComments(new StudyCommentsContext(ae.Comment, StudyCommentAction.Add, ae.Study));
                this.SaveCommentPrivacyPreference(ae.Comment.IsPrivate);
                this.RestoreExpanderIfNecessary((Control)sender, true);
                return true;
            }
            catch (StudyCommentException studyComExc)
            {
                this.ShowStudyCommentExceptionMessage(studyComExc.DisplayableMessage());
                log.Error("AddStudyComment(): Study Comments error happened",studyComExc);
            }
            catch (Exception e)
            {

                GenericDialog.Show(this,
                                LR.GetString("LR_COULD_NOT_ADD_STUDY_COMMENT"),
                                LR.GetString("LR_ERROR_OCCURRED"),
                                GenericDialog.GenericDialogButtons.OK,
                                MessageBoxIcon.Error,
                                true);
                log.Error("AddStudyComment(): There was an error while attempting to save a comment.", e);
            }
            
            return false;
        }

        /// <summary>
        /// Saves an edit through the model and returns true. On any failure an error dialog names
        /// the patient and accession, and for a non-draft comment the clip is reloaded from the
        /// path with ".temp" appended, so "x.wav" becomes "x.wav.temp"; false is then returned.
        /// </summary>
        private bool UpdateStudyComment(object sender, AddCommentEventArgs ue)
        {
            StudyCommentControl scc = (StudyCommentControl)sender;
            try
            {
                if (ue.Comment.Format == CommentFormat.Voice && this.addVoiceClip != null)
                {
                    ue.Comment.SopInstanceUid = this.addVoiceClip(ue.Study.GlobalStudyId.StudyRef, scc.VoiceFilePath);
                }

                studyCommentsModel.SetPacsStudyComments(new StudyCommentsContext(ue.Comment, StudyCommentAction.Edit, ue.Study));
                return true;
            }
            catch (StudyCommentException studyComEx)
            {
                ShowStudyCommentExceptionMessage(studyComEx.DisplayableMessage());
                log.Error("UpdateStudyComment(): There was a study comment exception thrown when updating a study comment",studyComEx);
            }
            catch (Exception e)
            {
                GenericDialog.Show(this,
                LR.GetString("LR_ERROR_UNABLE_TO_UPDATE_STUDY_COMMENT", GetPatientName(), GetPatientId(), GetAccessionNumber()),
                LR.GetString("LR_ERROR_OCCURRED"),
                GenericDialog.GenericDialogButtons.OK,
                MessageBoxIcon.Error,
                true);
                log.Error("UpdateStudyComment(): There was an error while attempting to update a comment.", e);
            }
            if (!ue.Comment.Draft)
            {
                scc.CloseVoiceClip();
                scc.VoiceFilePath += ".temp";
                scc.LoadVoiceClip();
            }
            return false;
        }

        /// <summary>
        /// Only sends the delete to the model with the current study; the panel is removed later by
        /// RemoveDeletedComments when the deletion is passed to UpdateCommentsInView.
        /// </summary>
        private void DeleteCommentEvent(object sender, EventArgs e)
        {
            try
            {
                StudyCommentControl control = sender as StudyCommentControl;
                if (control != null)
                {
                    studyCommentsModel.SetPacsStudyComments(new StudyCommentsContext(control.Comment, StudyCommentAction.Delete, theStudy));
                }
            }
            catch (StudyCommentException studyComExc)
            {
                this.ShowStudyCommentExceptionMessage(studyComExc.DisplayableMessage());
                log.Error("DeleteCommentEvent(): There was a study comment exception when attempting to delete a comment",studyComExc);
            }
            catch (Exception ex)
            {
                GenericDialog.Show(this,
                    LR.GetString("LR_ERROR_UNABLE_TO_DELETE_STUDY_COMMENT", GetPatientName(), GetPatientId(), GetAccessionNumber()),
                    LR.GetString("LR_ERROR_OCCURRED"),
                    GenericDialog.GenericDialogButtons.OK,
                    MessageBoxIcon.Error,
                    true);
                log.Error("DeleteCommentEvent(): There was an error while attempting to delete a comment.", ex);
            }
        }

        /// <summary>
        /// Applies changes in the order remove, edit, add, moves the Create-state editor to the
        /// last child index, rebuilds the study's array from the View-state comments in child order
        /// and updates the title. With three comments plus the editor and one comment added, Count
        /// is 5 and the array holds 4 entries.
        /// </summary>
        public void UpdateCommentsInView(Comment[] addedComments, Comment[] editedComments, Comment[] deletedComments)
        {
            this.commentsPanel.SuspendLayout();
            this.RemoveDeletedComments(deletedComments);
            this.UpdateEditedComments(editedComments);
            this.AddNewComments(addedComments);

            //ensure that we're keeping our "New Comment" control at the bottom of comments panel
            Control newComment = null;
            foreach (Panel panel in commentsPanel.Controls)
            {
                StudyCommentControl scc = getStudyComment(panel);
                if (scc != null && scc.CommentState == StudyCommentState.Create)
                {
                    newComment = panel;
                    break;
                }
            }

            Comment[] comments;

            if (newComment != null)
            {
                comments = new Comment[this.commentsPanel.Controls.Count - 1];
                this.commentsPanel.Controls.SetChildIndex(newComment, this.commentsPanel.Controls.Count - 1);
            }
            else
            {
                comments = new Comment[this.commentsPanel.Controls.Count];
            }

            int index = 0;
            foreach (Panel panel in this.commentsPanel.Controls)
            {
                StudyCommentControl scc = getStudyComment(panel);
                if (scc != null && scc.CommentState == StudyCommentState.View)
                {
                    comments[index] = scc.Comment;
                    index++;
                }
            }

            // The study's array is replaced rather than modified, so later reads of
            // PacsStudyComments see the displayed order.
            this.theStudy.PacsStudyComments = comments;
            if (updateStudyCommentCount != null)
            {
                updateStudyCommentCount(LR.GetString("LR_STUDY_COMMENTS") + " (" + theStudy.PacsStudyComments.Length + ")");
            }
            this.commentsPanel.ResumeLayout(true);
        }
        #endregion


        #region ScrollPanel Subclass
        
        /// <summary>
        /// Panel that raises ScrollPositionChanged after handling horizontal scroll, vertical
        /// scroll and mouse wheel window messages, letting the view track where the user scrolled.
        /// </summary>
        private class ScrollPanel : Panel
        {
            /// <summary>
            /// Standard Win32 message numbers for WM_HSCROLL, WM_VSCROLL and WM_MOUSEWHEEL.
            /// </summary>
            private const int WM_HSCROLL = 0x0114;
            private const int WM_VSCROLL = 0x0115;
            private const int WM_MOUSEWHEEL = 0x020A;

            public delegate void ScrollPositionChangedHandler(object sender);
            public event ScrollPositionChangedHandler ScrollPositionChanged;

            protected override void WndProc(ref Message m)
            {
                // The base handler runs first, so AutoScrollPosition already reflects the move
                // when the event fires.
                base.WndProc(ref m);
                if (m.Msg == WM_HSCROLL ||
                    m.Msg == WM_VSCROLL ||
                    m.Msg == WM_MOUSEWHEEL)
                {
                    if (this.ScrollPositionChanged != null)
                        this.ScrollPositionChanged(this);
                }

            }
        }
        #endregion

        /// <summary>
        /// Allows one edit at a time: on the first request it maximizes the expander if needed,
        /// records the sender's child index and returns true; while another edit is active it
        /// returns false. Every container is assumed to hold a comment control, since Equals is
        /// called on the result of getStudyComment.
        /// </summary>
        private bool studyComment_BeginEdit(object sender, EventArgs e)
        {
            if (!this.commentBeingEdited)
            {
                this.ResizeExpanderIfNecessary((Control)sender);
                for (int index = 0; index < commentsPanel.Controls.Count; index++)
                {
                    if (getStudyComment(commentsPanel.Controls[index]).Equals(sender))
                    {
                        this.editIndex = index;
                        break;
                    }
                }

                this.commentBeingEdited = true;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Restores the expander and refocuses the sender even when no edit was recorded, then
        /// clears the edit flag.
        /// </summary>
        private void studyComment_EndEdit(object sender, EventArgs e)
        {
            this.RestoreExpanderIfNecessary((Control)sender, true);
            if (this.commentBeingEdited)
            {
                this.commentBeingEdited = false;
            }
        }

        /// <summary>
        /// Deletion is refused while any comment is being edited.
        /// </summary>
        private bool studyComment_DeleteCommentCheck()
        {
            return (!this.commentBeingEdited);
        }

        /// <summary>
        /// Keeps scrollPosition current so commentsPanelHost_Paint reapplies the offset the user
        /// scrolled to.
        /// </summary>
        private void commentsPanelHost_ScrollPositionChanged(object sender)
        {
            this.scrollPosition = this.commentsPanelHost.AutoScrollPosition;
        }

        /// <summary>
        /// Member names are stored as preference text, so renaming one makes an already stored
        /// value fail to parse.
        /// </summary>
        private enum StudyCommentToggleState
        {
            Expanded,
            Collapsed
        };
    }
}
