/*
 * Connects a study comments view to its model inside a host container. Initialize builds the view,
 * routes the view's events to handlers here, loads canned comments and starts a one-minute timer
 * that asks the model for comment changes on the current study. Setting TheStudy or calling
 * UpdateStudyComments pushes the study and its RIS comments into the view and re-initializes it,
 * and the property first offers to save edited comments. Voice clip requests from the view are
 * passed on to this controller's own events, so the host decides how they are served. ShutDown
 * stops polling, saves pending edits without asking, then disposes the view and shuts down the
 * model.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using log4net;
using ZenlaDex.TextArea;
using ZenlaDex.Framework;
using ZenlaDex.Framework.Services;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Data;
using Crownwood.Magic.Controls;

namespace ZenlaDex.StudyComments
{
    public class StudyCommentsController : ZenlaDex.TextArea.TextAreaBaseController
    {
        /// <summary>
        /// Shared by every instance; used only for debug and error tracing.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.StudyComments.StudyCommentsController");

        /// <summary>
        /// Handed to the view as ModalityList only inside Initialize, so a list assigned through
        /// the property afterwards is not passed on by this class.
        /// </summary>
        private ArrayList allowedModalities = new ArrayList();
        private ZenlaDex.StudyComments.StudyCommentsView scView;
        private ZenlaDex.StudyComments.StudyCommentsModel studyCommentsModel;
        /// <summary>
        /// Becomes the view's Parent in Initialize, so it must be set before that call; if its own
        /// Parent is a Magic TabPage, that tab's title follows the comment count.
        /// </summary>
        private System.Windows.Forms.Control componentContainer;

        /// <summary>
        /// Stops CheckForUnsavedComments from starting a second save prompt while one is in
        /// progress; after the shutdown path it is left true.
        /// </summary>
        private bool showingStudyCommentsPrompt = false;

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread; it is created in Initialize and
        /// removed in ShutDown.
        /// </summary>
        private Timer pollingTimer = null;
        private StudyInfo theStudy = null;
        public StudyCommentsController()
            : base()
        {
        }

        public ArrayList AllowedModalities
        {
            get { return allowedModalities; }
            set { allowedModalities = value; }
        }

        public System.Windows.Forms.Control ComponentContainer
        {
            get { return componentContainer; }
            set { componentContainer = value; }
        }

        public StudyInfo TheStudy
        {
            get { return theStudy; }
            // Works only when a different object is assigned. Unsaved edits are checked first,
            // while the view still shows the old study, so the prompt describes that study. Before
            // Initialize the model is null, so only the field is stored and Initialize applies it
            // later. When RIS comments are present, ShowRISComments keeps its current value; it is
            // only ever switched off here.
            set
            {
                if (theStudy != value)
                {
                    CheckForUnsavedComments();
                    theStudy = value;
                    if (studyCommentsModel != null)
                    {
                        if (theStudy == null)
                        {
                            log.Debug("the study is null - setting the views properties to null");
                            scView.RisComments = null;
                            scView.ShowRISComments = false;
                            scView.TheStudy = null;
                        }
                        else
                        {
                            log.Debug("getting the study comments out of the study");
                            scView.RisComments = theStudy.RisStudyComments;
                            scView.TheStudy = theStudy;
                            if (theStudy.RisStudyComments == null)
                            {
                                scView.ShowRISComments = false;
                            }
                        }
                        scView.Initialize();
                    }
                }
            }
        }
        /// <summary>
        /// Wraps a canned comment row so a list control shows the row's Comment text through
        /// ToString; DataRow must be set before the item is displayed, or ToString throws a
        /// NullReferenceException.
        /// </summary>
        public class CannedComment
        {
            private StudyCommentData.StudyCommentRow dataRow;
            public StudyCommentData.StudyCommentRow DataRow
            {
                get { return dataRow; }
                set { dataRow = value; }
            }
            public override string ToString()
            {
                return dataRow.Comment;

            }
        }

        #region Events
        /// <summary>
        /// Each event below is raised only by a forwarding handler further down, which returns null
        /// or does nothing when no host has subscribed.
        /// </summary>
        public delegate string RequestVoiceClipHandler(string sopInstanceUid);
        [EventClassification(EventClassificationAttribute.AUDIT_READ)]
        public event RequestVoiceClipHandler requestVoiceClip = null;

        public delegate string RequestTemporaryVoiceClipPathHandler();
        [EventClassification(EventClassificationAttribute.UNCLASSIFIED)]
        public event RequestTemporaryVoiceClipPathHandler requestTemporaryVoiceClipPath = null;

        public delegate string AddVoiceClipHandler(long studyRef, string path);
        [EventClassification(EventClassificationAttribute.AUDIT_WRITE)]
        public event AddVoiceClipHandler addVoiceClip = null;

        public delegate string UpdateVoiceClipHandler(string sopInstanceUid);

        public delegate void DeleteVoiceClipHandler(string sopInstanceUid);

        public delegate void UpdateVoiceClipCacheHandler();
        [EventClassification(EventClassificationAttribute.UNCLASSIFIED)]
        public event UpdateVoiceClipCacheHandler updateVoiceClipCache = null;

        public delegate void ProtectVoiceClipCacheHandler();
        [EventClassification(EventClassificationAttribute.UNCLASSIFIED)]
        public event ProtectVoiceClipCacheHandler protectVoiceClipCache = null;

        public delegate void UnprotectVoiceClipCacheHandler();
        [EventClassification(EventClassificationAttribute.UNCLASSIFIED)]
        public event UnprotectVoiceClipCacheHandler unprotectVoiceClipCache = null;

        #endregion
        /// <summary>
        /// Copied into the view only during Initialize, so they must be set before it is called.
        /// </summary>
        public bool AllowReviewClips { get; set; }
        public double ReviewClipSeconds { get; set; }

        /// <summary>
        /// The view is fully configured before InitializeView links it to the model through the
        /// base class. CurrentUserRole takes the first role of the login result, so the session
        /// must have at least one role.
        /// </summary>
        public override bool Initialize()
        {
            log.Debug("Initialize(): setting up the study comments model");
            scView = new StudyCommentsView();
            scView.AllowReviewClips = this.AllowReviewClips;
            scView.ReviewClipSeconds = this.ReviewClipSeconds;
            scView.Parent = componentContainer;
            scView.Dock = System.Windows.Forms.DockStyle.Fill;
            scView.ModalityList = allowedModalities;
            scView.CurrentUserName = LoginSessionManager.GetDefaultSession().UserName;
            scView.CurrentUserRole = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Name;
            // The model receives a factory for the configuration service rather than a ready-made
            // instance.
            studyCommentsModel = new StudyCommentsModel(() => new AdminConfigService());
            bool result = InitializeView(scView, "StudyComments", studyCommentsModel);
            // Subscribing before LoadComments ensures a commentsLoaded event raised during that
            // call reaches the view.
            studyCommentsModel.commentsLoaded += new StudyCommentsModel.CommentsLoaded(studyCommentsModel_commentsLoaded);
            studyCommentsModel.pollingCommentsUpdated += new StudyCommentsModel.PollingCommentsUpdatedHandler(studyCommentsModel_pollingCommentsUpdated);
            studyCommentsModel.LoadComments();
            log.Debug("Initialize(): hooking up controller with events raised in the view");
            scView.addCannedComment += new StudyCommentsView.AddCannedComment(scView_addCannedComment);
            scView.updateCannedComment += new StudyCommentsView.UpdateCannedComment(scView_updateCannedComment);
            scView.updateStudyCommentCount += new StudyCommentsView.UpdateStudyCommentCountHandler(scView_updateStudyCommentCount);
            scView.requestVoiceClip += new StudyCommentsView.RequestVoiceClipHandler(scView_requestVoiceClip);
            scView.requestTemporaryVoiceClipPath += new StudyCommentsView.RequestTemporaryVoiceClipPathHandler(ScView_requestTemporaryVoiceClipPath);
            scView.addVoiceClip += new StudyCommentsView.AddVoiceClipHandler(scView_addVoiceClip);
            scView.updateVoiceClipCache += new StudyCommentsView.UpdateVoiceClipCacheHandler(scView_updateVoiceClipCache);
            scView.maximizeContainingExpander += new StudyCommentsView.MaximizeContainingExpanderHandler(scView_maximizeContainingExpander);
            scView.restoreContainingExpander += new StudyCommentsView.RestoreContainingExpanderHandler(scView_restoreContainingExpander);
            // A study assigned before Initialize is only stored by the TheStudy setter; this
            // branch is where it first reaches the view.
            if (theStudy == null)
            {
                scView.StudyInContext = false;
            }
            else
            {
                scView.RisComments = theStudy.RisStudyComments;
                scView.TheStudy = theStudy;
                if (theStudy.RisStudyComments == null)
                {
                    scView.ShowRISComments = false;
                }
            }

            log.Debug("Initialize(): calling initialize on the view");
            // Called after every view property and event is in place, so the view starts from the
            // complete configuration.
            scView.Initialize();

            pollingTimer = new Timer();
            pollingTimer.Interval = 60000; //1min timer to do a QueryComments.
            pollingTimer.Tick += new EventHandler(pollingTimer_Tick);
            // The first poll runs one full interval after Initialize, not immediately.
            pollingTimer.Enabled = true;

            return result;
        }

        /// <summary>
        /// The timer is removed first so no Tick can query the model during teardown. Pending edits
        /// are then saved with no dialog, because the shuttingDown flag feeds a Yes result straight
        /// into SaveOldComments.
        /// </summary>
        public override void ShutDown()
        {
            if (pollingTimer != null)
            {
                pollingTimer.Tick -= new EventHandler(pollingTimer_Tick);
                pollingTimer.Stop();
                pollingTimer.Dispose();
                pollingTimer = null;
            }

            CheckForUnsavedComments(true);
            scView.addCannedComment -= new StudyCommentsView.AddCannedComment(scView_addCannedComment);
            scView.updateCannedComment -= new StudyCommentsView.UpdateCannedComment(scView_updateCannedComment);
            scView.updateStudyCommentCount -= new StudyCommentsView.UpdateStudyCommentCountHandler(scView_updateStudyCommentCount);
            scView.requestVoiceClip -= new StudyCommentsView.RequestVoiceClipHandler(scView_requestVoiceClip);
            scView.requestTemporaryVoiceClipPath -= new StudyCommentsView.RequestTemporaryVoiceClipPathHandler(ScView_requestTemporaryVoiceClipPath);
            scView.addVoiceClip -= new StudyCommentsView.AddVoiceClipHandler(scView_addVoiceClip);
            scView.updateVoiceClipCache -= new StudyCommentsView.UpdateVoiceClipCacheHandler(scView_updateVoiceClipCache);

            if (scView != null)
            {
                scView.Dispose();
                scView = null;
            }
            if (studyCommentsModel != null)
            {
                studyCommentsModel.ShutDown();
                studyCommentsModel = null;
            }
        }

        #region public methods

        /// <summary>
        /// Unlike the TheStudy setter, this always replaces the study and re-initializes the view,
        /// even for the same object, and does not offer to save edits in progress.
        /// </summary>
        public void UpdateStudyComments(StudyInfo studyInfo)
        {
            theStudy = studyInfo;
            if (studyCommentsModel != null)
            {
                if (theStudy == null)
                {
                    log.Debug("the study is null - setting the views properties to null");
                    scView.RisComments = null;
                    scView.ShowRISComments = false;
                    scView.TheStudy = null;
                }
                else
                {
                    log.Debug("getting the study comments out of the study");
                    scView.RisComments = theStudy.RisStudyComments;
                    scView.TheStudy = theStudy;
                    if (theStudy.RisStudyComments == null)
                    {
                        scView.ShowRISComments = false;
                    }
                }
                scView.Initialize();
            }
        }

        #endregion


        /// <summary>
        /// Adds the comment through the model and returns the whole refreshed canned list, which
        /// the view uses to rebuild its list.
        /// </summary>
        private ArrayList scView_addCannedComment(string modality, string comment)
        {
            log.DebugFormat("scView_addCannedComment - calling the models AddCannedComment for modality: {0} with new comment: {1}", modality, comment);
            studyCommentsModel.AddCannedComment(modality, comment);
            return studyCommentsModel.GetCannedComments();
        }

        /// <summary>
        /// Returns the refreshed canned list after the model's update, in the same way as the add
        /// handler.
        /// </summary>
        private ArrayList scView_updateCannedComment()
        {
            log.Debug("scView_updateCannedComment - call the models UpdateCannedComment");
            studyCommentsModel.UpdateCannedComment();
            return studyCommentsModel.GetCannedComments();
        }

        /// <summary>
        /// Raised by the model's LoadComments; the loaded list becomes the view's canned comment
        /// list.
        /// </summary>
        private void studyCommentsModel_commentsLoaded(object sender, System.Collections.ArrayList comments)
        {
            scView.CannedCommentsList = comments;
        }

        /// <summary>
        /// Runs only when a view exists, no prompt is already open and at least one comment is
        /// dirty. Each dirty control stops recording and builds its details first, so unfinished
        /// audio and text are part of what gets saved. protectVoiceClipCache is raised before the
        /// save or prompt, and SaveOldComments raises unprotectVoiceClipCache once the outcome is
        /// known.
        /// </summary>
        private void CheckForUnsavedComments(bool shuttingDown = false)
        {
            if (scView != null && !showingStudyCommentsPrompt && scView.DirtyCommentsCollection.Count > 0)
            {
                var unsavedComments = scView.DirtyCommentsCollection;
                showingStudyCommentsPrompt = true;
                foreach (StudyCommentControl scc in unsavedComments)
                {
                        scc.StopVoiceRecording();
                        scc.BuildCommentDetails();
                }
                if (protectVoiceClipCache != null)
                {
                    protectVoiceClipCache();
                }
                if (shuttingDown)
                {
                    SaveOldComments(GenericDialog.GenericDialogResult.Yes, new CommentSavingContext(scView, unsavedComments));
                }
                else
                {
                    // The dialog reports its choice through SaveOldComments, carrying the view and
                    // the dirty list in a CommentSavingContext.
                    GenericDialog dialog = new GenericDialog(new CommentSavingContext(scView, unsavedComments));
                    dialog.Result += this.SaveOldComments;
                    dialog.ShowAndContinue(scView, BuildSaveMessage(unsavedComments), LanguageResources.LR.GetString("LR_STUDY_COMMENTS"),
                                           GenericDialog.GenericDialogButtons.YesNo, MessageBoxIcon.Question, true);
                    // Reset as soon as ShowAndContinue returns, not when the user answers.
                    showingStudyCommentsPrompt = false;
                }
            }
        }

        /// <summary>
        /// Builds the dialog text: a localized header filled with the patient name, patient id and
        /// accession number from PacsStudyCache, or three localized unknown markers when the study
        /// is not cached, followed by each unsaved comment after a dashed separator. Requires the
        /// view's TheStudy to be non-null.
        /// </summary>
        private string BuildSaveMessage(ArrayList unsavedComments)
        {
            StringBuilder updateMessage = new StringBuilder();
            // Get the pacs study to add PatientId and Name
            PacsStudy pacsStudy = PacsStudyCache.GetInstance().GetPacsStudy(scView.TheStudy.GlobalStudyId);
            if (pacsStudy != null)
            {
                updateMessage.Append(LanguageResources.LR.GetString("LR_PROMPT_TO_SAVE_STUDY_COMMENTS",
                                                                      Utilities.FormatName(pacsStudy.PatientName),
                                                                      pacsStudy.PatientId.PatientId,
                                                                      pacsStudy.AccessionNumber));
            }
            else
            {
                log.Error("BuildSaveMessage: Could not find the study, anywhere. Study UID is: " +
                                  scView.TheStudy.GlobalStudyId.StudyUid);
                updateMessage.Append(LanguageResources.LR.GetString("LR_PROMPT_TO_SAVE_STUDY_COMMENTS",
                                                                    LanguageResources.LR.GetString("LR_UNKNOWN"),
                                                                    LanguageResources.LR.GetString("LR_UNKNOWN"),
                                                                    LanguageResources.LR.GetString("LR_UNKNOWN")));
            }
            string comment;
            foreach (StudyCommentControl scc in unsavedComments)
            {
                updateMessage.Append(Environment.NewLine + "----------");
                comment = scc.userComment.Text;
                // Only comments longer than 200 characters are passed to ConstrainString; a
                // 150-character comment is appended unchanged, while a 350-character one is first
                // shortened with the arguments 100 and 200.
                if (comment.Length > 200)
                {
                    comment = Utilities.ConstrainString(comment, 100, 200);
                } 
                updateMessage.Append(Environment.NewLine + comment);
            }
            return updateMessage.ToString();
        }

        /// <summary>
        /// On Yes, the view saves the comments carried in the context. On any other answer nothing
        /// is saved here, and the voice clip cache is unprotected in both cases. A context of any
        /// other type is only logged, and the cache stays protected.
        /// </summary>
        internal void SaveOldComments(GenericDialog.GenericDialogResult result, Object context)
        {
            if (context is CommentSavingContext)
            {
                CommentSavingContext theContext = context as CommentSavingContext;
                if (result == GenericDialog.GenericDialogResult.Yes)
                {
                    theContext.View.initiatePacsCommentsSave(theContext.Comments);
                }
                if (unprotectVoiceClipCache != null)
                {
                    unprotectVoiceClipCache();
                }
            }
            else
            {
                log.Error("SaveOldComments(): Unsure of source of this callback, ignoring. Context received was " + context.GetType());
            }
        }

        #region event handlers
        /// <summary>
        /// Shows the view's comment count title on the tab that hosts the container; when the
        /// container's parent is not a Magic TabPage, the title is ignored.
        /// </summary>
        private void scView_updateStudyCommentCount(string studyCommentTitle)
        {
            Crownwood.Magic.Controls.TabPage parent = componentContainer.Parent as Crownwood.Magic.Controls.TabPage;
            if (parent != null)
            {
                parent.Title = studyCommentTitle;
            }
        }
        #endregion

        /// <summary>
        /// Passes the view's request to the host and returns the host's result, or null when no
        /// handler is attached.
        /// </summary>
        private string scView_requestVoiceClip(string sopInstanceUid)
        {
            if (requestVoiceClip == null)
                return null;

            return requestVoiceClip(sopInstanceUid);
        }

        /// <summary>
        /// Same pattern for a temporary voice clip path: null when no host handler is attached.
        /// </summary>
        private string ScView_requestTemporaryVoiceClipPath()
        {
            if (requestTemporaryVoiceClipPath == null)
                return null;

            return requestTemporaryVoiceClipPath();
        }

        /// <summary>
        /// Forwards a new clip for the given study reference and returns the host's result, or null
        /// with no subscriber.
        /// </summary>
        private string scView_addVoiceClip(long studyRef, string path)
        {
            if (addVoiceClip == null)
                return null;

            return addVoiceClip(studyRef, path);
        }

        /// <summary>
        /// Relays a cache refresh request from the view; with no subscriber it does nothing.
        /// </summary>
        private void scView_updateVoiceClipCache()
        {
            if (updateVoiceClipCache != null)
            {
                updateVoiceClipCache();
            }
        }

        /// <summary>
        /// Raises an application event asking for the StudyComments expander to be maximized; the
        /// restore handler below does the same with Restore.
        /// </summary>
        private void scView_maximizeContainingExpander()
        {
            this.FireApplicationEvent(this, new TextAreaExpanderResizeEventArgs(TextAreaExpanderResizeEventArgs.TextAreaExpanders.StudyComments, TextAreaExpanderResizeEventArgs.ExpanderResizeActions.Maximize));
        }

        private void scView_restoreContainingExpander()
        {
            this.FireApplicationEvent(this, new TextAreaExpanderResizeEventArgs(TextAreaExpanderResizeEventArgs.TextAreaExpanders.StudyComments, TextAreaExpanderResizeEventArgs.ExpanderResizeActions.Restore));
        }

        #region pollingMethods
        /// <summary>
        /// The model may raise this off the UI thread. In that case BeginInvoke queues the update
        /// on the view's thread without waiting for it; otherwise the view is updated directly.
        /// Nothing happens once the view has been disposed.
        /// </summary>
        private void studyCommentsModel_pollingCommentsUpdated(Comment[] addedComments, Comment[] editedComments, Comment[] deletedComments)
        {
            if (scView != null)
            {
                if (scView.InvokeRequired)
                {
                    StudyCommentsView.CommentsUpdated d = new StudyCommentsView.CommentsUpdated(scView.UpdateCommentsInView);
                    object[] paramlist = new object[] { addedComments, editedComments, deletedComments };
                    scView.BeginInvoke(d, paramlist);
                }
                else
                {
                    scView.UpdateCommentsInView(addedComments, editedComments, deletedComments);
                }
            }
        }

        /// <summary>
        /// Polls only when the view has a study and the current task is not reading a study from
        /// CD. The study's current PACS comments go with the request so the model can find added,
        /// edited and deleted entries, which return through pollingCommentsUpdated.
        /// </summary>
        private void pollingTimer_Tick(object sender, EventArgs e)
        {
            if (scView.TheStudy != null && TaskData.Instance.Type != TaskType.StudyToReadFromCD)
            {
                studyCommentsModel.CheckStudyCommentsForUpdates(scView.TheStudy, scView.TheStudy.PacsStudyComments);
            }
        }
        #endregion
    }

    /// <summary>
    /// Carries the view and its dirty comment list through the save dialog to SaveOldComments,
    /// which accepts only this type as its context.
    /// </summary>
    internal class CommentSavingContext
    {
        internal StudyCommentsView View { get; set; }
        internal ArrayList Comments { get; set; }
        internal CommentSavingContext() {}
        internal CommentSavingContext(StudyCommentsView view, ArrayList comments)
        {
            this.View = view;
            this.Comments = comments;
        }
    }
    #region ListBox Control
    /// <summary>
    /// List box whose items wrap onto several lines, each measured to its own height, with a hidden
    /// child text box that opens over an item on right-click unless DisableRenaming is set.
    /// </summary>
    public sealed class MultiLineListbox : ListBox
    {
        public bool DisableRenaming { get; set; }

        private readonly MultilineTextbox textbox = new MultilineTextbox();

        public MultiLineListbox()
        {
            DrawMode = DrawMode.OwnerDrawVariable;
            ScrollAlwaysVisible = true;
            textbox.Hide();
            textbox.MultilineListBox = this;
            Controls.Add(textbox);
        }
        /// <summary>
        /// Site is non-null when the control is hosted by a designer. Each item's height is its
        /// text measured with wrapping at the client width, plus 5 pixels; text measuring 30 pixels
        /// high gives a 35-pixel item. Width is the full control width.
        /// </summary>
        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            // Stop from crashing designer
            if (Site != null) return;
            if (e.Index > -1)
            {
                string s = Items[e.Index].ToString();
                SizeF sizeF = e.Graphics.MeasureString(s, Font, ClientSize.Width);
                e.ItemHeight = (int)sizeF.Height + 5;
                e.ItemWidth = Width;
            }
        }

        /// <summary>
        /// Unselected items get the control's back and fore colors and a highlight-colored border;
        /// selected items get highlight background and text colors with no border. The base method
        /// is not called, so no other drawing is added.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Stop from crashing designer
            if (Site != null) return;
            if (e.Index > -1)
            {
                string s = Items[e.Index].ToString();
                if ((e.State & DrawItemState.Selected) == 0)
                {
                    using (Brush backgroundBrush = new SolidBrush(BackColor))
                    {
                        e.Graphics.FillRectangle(backgroundBrush, e.Bounds);
                    }
                    using (Brush indexBrush = new SolidBrush(ForeColor))
                    {
                        e.Graphics.DrawString(s, Font, indexBrush, e.Bounds);
                    }
                    using (Pen indexBorder = new Pen(SystemColors.Highlight))
                    {
                        e.Graphics.DrawRectangle(indexBorder, e.Bounds);
                    }
                }
                else
                {
                    using (Brush selectedBackgroundBrush = new SolidBrush(SystemColors.Highlight))
                    {
                        e.Graphics.FillRectangle(selectedBackgroundBrush, e.Bounds);
                    }
                    using (Brush selectedTextBrush = new SolidBrush(SystemColors.HighlightText))
                    {
                        e.Graphics.DrawString(s, Font, selectedTextBrush, e.Bounds);
                    }

                }
            }
        }
        /// <summary>
        /// A right-click on an item places the text box exactly over that item's rectangle, fills
        /// it with the item text, selects all of it and gives it focus. Indices -1 and 65535 are
        /// treated as no item. base.OnMouseUp runs in every case, including when renaming is
        /// disabled.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!DisableRenaming)
            {
                int i = IndexFromPoint(e.X, e.Y);
                if ((i != -1) && (i != 65535) && (e.Button == MouseButtons.Right))
                {
                    string s = Items[i].ToString();
                    Rectangle itemRectangle = GetItemRectangle(i);
                    textbox.Location = new Point(itemRectangle.X, itemRectangle.Y);
                    textbox.Size = new Size(itemRectangle.Width, itemRectangle.Height);
                    textbox.Text = s;
                    textbox.SelectAll();
                    textbox.Show();
                    textbox.Focus();
                }
            }
            base.OnMouseUp(e);
        }
    }

    /// <summary>
    /// Multiline text box with a vertical scroll bar, so it can hold wrapped item text;
    /// MultilineListBox is set by the owning list box's constructor.
    /// </summary>
    sealed class MultilineTextbox : TextBox
    {
        public MultiLineListbox MultilineListBox { get; set; }

        public MultilineTextbox()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }
    #endregion
}
