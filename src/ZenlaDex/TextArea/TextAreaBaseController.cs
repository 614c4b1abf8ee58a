using ZenlaDex.Framework;
using System;
using System.Windows.Forms;
using System.Collections;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Scripting;
using log4net;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using Quatenex.FentaRa.UI.WinForms.CooperControls.XPander;

namespace ZenlaDex.TextArea
{
  #region TextAreaBaseController class
  /// <summary>
  /// Encapsulates the base text area controller logic.
  /// </summary>
  public abstract class TextAreaBaseController : BaseController
  {
    #region fields
    /// <summary>
    /// The underlying model of this controller.
    /// </summary>
    private IModel m_Model = null;

    /// <summary>
    /// The underlying view of this controller.
    /// </summary>
		private TextAreaBaseView m_View = null;

    private static readonly ILog log =
      log4net.LogManager.GetLogger(typeof(TextAreaBaseController));

    #endregion

    #region constructors
    /// <summary>
    /// Construction disallowed.
    /// </summary>
    protected TextAreaBaseController()
    { }

    /// <summary>
    /// Construct a text area base controller with the given eventAggregator, model, and view.
    /// </summary>
    /// <param name="eventAggregator">Event dispatcher.</param>
    /// <param name="model">The controller's underlying model.</param>
    /// <param name="view">The controller's underlying view.</param>
    protected TextAreaBaseController(IEventAggregator eventAggregator, IModel model, IView view)
      : base(eventAggregator, new IControllerUser[] { model, view })
    { }
    #endregion

    #region general protected functions

    /// <summary>
    /// Initializes a view from external data.
    /// </summary>
    /// <param name="view">View to be initialised.</param>
    /// <param name="viewId">View Id of the new view.</param>
    /// <param name="model">Model of the new view.</param>
    /// <returns>True if initialisation was succesful; false otherwise.</returns>
    protected bool InitializeView(TextAreaBaseView view, string viewId, IModel model)
    {
      // Embedding is only attempted when the general initialisation succeeded; the &&
      // short-circuits and skips EmbedView on failure.
      bool ok = InitializeControlViewGeneral(view, model);
      ok = ok && EmbedView(view, viewId);

      return ok;
    }

    /// <summary>
    /// Embeds a view in its container view.
    /// Has to be overridden in the controller owning the container view.
    /// </summary>
    public virtual bool EmbedView()
    {
      return false;
    }

    /// <summary>
    /// Embeds a view in its container view.
    /// </summary>
    protected virtual bool EmbedView(TextAreaBaseView view, string viewId)
    {
      // Starts true, so a parent that is not a TextAreaBaseController only logs an error and the
      // call still reports success; only a failed embed in a TextAreaBaseController parent returns
      // false.
      bool ok = true;
      
      // Is the parent view a TextAreaBaseView..
      {
        // Embedding goes through the parent's own view, so this needs Parent to be set before
        // InitializeView is called.
        if (Parent is TextAreaBaseController)
        {
          if (!((TextAreaBaseController)Parent).EmbedChildView(viewId, view))
          {
            log.ErrorFormat("{0}Failed to embed to view {1} in a parent view.", "EmbedView: ", viewId);
            ok = false;
          }
        }
        else
        { // no parent view, can't embed
          log.ErrorFormat("{0}Our parent isn't of the type TextAreaBaseController. Hence, the {1} view can't be embedded without additional information.", "EmbedView: ", viewId);

        }
      }

      return ok;
    }

    /// <summary>
    /// Initializes a view from external data.
    /// </summary>
    /// <param name="view">View to be initialised.</param>
    /// <param name="viewContainer">Container for the new view.</param>
    /// <param name="model">Model of the new view.</param>
    /// <returns>True if initialisation was succesful; false otherwise.</returns>
    protected bool InitializeView(TextAreaBaseView view, Control viewContainer, IModel model)
    {
      // Unlike the viewId overload, the container is applied even when initialisation failed; only
      // a null container changes the result here.
      bool ok = InitializeControlViewGeneral(view, model);

      if (viewContainer != null)
      {
        view.Parent = viewContainer;
        // Fill docking makes the view take the whole client area of its container.
        view.Dock = DockStyle.Fill;
      }
      else
      {
        ok = false;
        log.ErrorFormat("{0}The viewContainer parameter is null.", "InitializeView: ");
      }
      return ok;
    }

    #endregion
 
    #region private functions
    /// <summary>
    /// Shared first half of both InitializeView overloads: stores the view, wires controller and
    /// model into it and runs its Initialize; returns false only when the view's own Initialize
    /// fails.
    /// </summary>
    private bool InitializeControlViewGeneral(TextAreaBaseView view, IModel model)
    {
      bool ok = true;

      // Stored before Initialize runs, so the view is remembered for later child embedding even
      // when its initialisation fails.
      m_View = view;

      // This controller controls the given view.
      view.Controller = this;

      // Define the model for this view.
      view.Model = model;

      // Initialize the view.
      if (!view.Initialize())
      {
        log.ErrorFormat("{0}Failed to initialise the {1} view.", "InitializeControlViewGeneral: ", view.Name);
        ok = false;
      }

      return ok;
    }

    #endregion

    #region overrides
    /// <summary>
    /// Shut Down this controller. This involves calling ShutDown
    /// on this controllers child controllers <b>and</b> on
    /// its model and view.
    /// </summary>
    public override void ShutDown()
    {
      // The view reference is dropped first so EmbedChildView and EmbedChildViewControl return
      // false after shutdown.
      m_View = null;

      // This controller does not control parent controllers;
      // so we need to seperate these controllers
      Parent = null;

      base.ShutDown();
    }
    #endregion

    #region IController Members

    /// <summary>
    /// Returns the controller's Model.
    /// </summary>
    public virtual IModel Model
    {
      [System.Diagnostics.DebuggerStepThrough]
      get
      {
        return m_Model;
      }
      [System.Diagnostics.DebuggerStepThrough]
      set
      {
        // Every assignment, including null or the same model again, raises OnModelAttached.
        m_Model = value;

        OnModelAttached();
      }
    }
    #endregion
 
    /// <summary>
    /// This function tries to embed a child view control (e.g., a user control)
    /// in the controller's underlying <see cref="m_View">view</see>.
    /// </summary>
    /// <param name="childViewId">Id of the view the child view has to be embedded in.</param>
    /// <param name="childView">A user control that is to be added to our own view. </param>
    public bool EmbedChildViewControl(string childViewId, Control childView)
    {
      // Returns false when no view has been initialised yet, without touching childView.
      if (m_View != null && m_View.EmbedChildView(childViewId, childView))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// This function encapsulates the default mechanism to embed a child view in its parent view.
    /// </summary>
    /// <param name="childViewId">Id of the view the child view has to be embedded in.</param>
    /// <param name="childView">The view that is to be added to our own view.</param>
    private bool EmbedChildView(string childViewId, TextAreaBaseView childView)
    {
      if (m_View != null && m_View.EmbedChildView(childViewId, childView))
      {
        return true;
      }
      return false;
    }

    #region virtual functions and other functions

    /// <summary>
    /// Function called after a model attachment.

    /// To be overridden in classes that need to specifically check
    /// the correct model.
    /// </summary>
    protected virtual void OnModelAttached() { }

    #endregion

  }
  #endregion

  #region PostStudyController class
  public class PostStudyController : TextAreaBaseController
  {
    public delegate void CyclePreviousReportDelegate();
    public delegate void CycleNextReportDelegate();
    public delegate void SplitterMovedDelegate(object sender, int width);

    //Events allows the rest of the client to know about certain stuff in this DLL.
    public event CyclePreviousReportDelegate CyclePreviousReport;
    public event CycleNextReportDelegate CycleNextReport;
    public event SplitterMovedDelegate splitterMoved;

    //For witch modality comments are allowed
    ArrayList allowedModalities = new ArrayList();
    public ArrayList AllowedModalities
    {
      get
      {
        return allowedModalities;
      }
      set
      {
        allowedModalities = value;
      }
    }
    
    public bool IsVisible
    {
      set
      {
        if (postStudyView != null)
        {
          postStudyView.IsVisible = value;
        }
      }
    }
    #region Fields

    private PostStudyView postStudyView; // The view assigned to this conttroller.
    private ZenlaDex.StudyComments.StudyCommentsController studyCommentsController;

    // Flags for review clip
    private bool allowReviewClip;
    private double reviewClipSeconds;

    // Events
    public OnPatientKeyMismatch OnPatientKeyMismatch;
    public ShowSubProgressLoginProgressHandler ShowSubProgressLoginProgress;
    public UpdateLoginSubProgressHandler UpdateLoginSubProgress;

    /// <summary>
    /// Contains whether the dicom report is displayed or the Quatenex PowerScribe is displayed.
    /// </summary>
    public bool IsDicomReportInView;

    // Key image
    private readonly ZenlaDex.Pacs.ImageDisplay.KeyImageController keyImageController;

    private static readonly ILog log =
      log4net.LogManager.GetLogger(typeof(PostStudyController));
    #endregion

    /// <summary>
    /// Parameters are checked only after the base constructor has already received them;
    /// keyImageController is not checked and may be null.
    /// </summary>
    public PostStudyController(
      IEventAggregator eventAggregator,
      PostStudyModel model,
      PostStudyView view,
      ZenlaDex.Pacs.ImageDisplay.KeyImageController keyImageController)
      : base(eventAggregator, model, view)
    {
      if (eventAggregator == null)
      {
        throw new ArgumentNullException("eventAggregator");
      }

      if (model == null)
      {
        throw new ArgumentNullException("model");
      }

      if (view == null)
      {
        throw new ArgumentNullException("view");
      }

      PostStudyModel = model;
      postStudyView = view;
      this.keyImageController = keyImageController;

      // Registers this instance globally; constructing a second controller replaces the registered
      // one.
      ControllerRegistry.Instance.PostStudyController = this;
    }

    #region Overrides BaseController Members
    /// <summary>
    /// Initializes this controller.
    /// </summary>
    public override bool Initialize()
    {         
      PostStudyModel.ShouldNotifyUser += OnShouldNotifyUser;

      PostStudyModel.ModelChanged += OnModelChanged;

      postStudyView.OnPatientKeyMismatch = OnPatientKeyMismatch;
      // Set the login progress event handlers in the post study view if they are not null.
      if (ShowSubProgressLoginProgress != null
          && UpdateLoginSubProgress != null)
      {
        postStudyView.ShowSubProgressLoginProgress = ShowSubProgressLoginProgress;
        postStudyView.UpdateLoginSubProgress = UpdateLoginSubProgress;
      }

      // Initialize PostStudyView
      bool ok = InitializeView(postStudyView, "PostStudy", PostStudyModel);
      // View events are wired whether or not InitializeView succeeded.
      postStudyView.CyclePreviousReport += PostStudyController_cyclePreviousReport;
      postStudyView.CycleNextReport += PostStudyController_cycleNextReport;
      postStudyView.splitterMoved += postStudyView_splitterMoved;
      postStudyView.SyncImageArea += postStudyView_SyncImageArea;

      postStudyView.InitializeKeyImageView(this.keyImageController);

      // Set initial flags for review clip
      studyCommentsController = new ZenlaDex.StudyComments.StudyCommentsController();
      studyCommentsController.Parent = this;
      studyCommentsController.ComponentContainer = postStudyView.GetContainer("StudyComments");
      studyCommentsController.AllowReviewClips = allowReviewClip;
      studyCommentsController.ReviewClipSeconds = reviewClipSeconds;
      //Add the parsing of the scripting allowed modalities to the study comments controller
      studyCommentsController.AllowedModalities = allowedModalities;
      studyCommentsController.requestVoiceClip += studyCommentsController_requestVoiceClip;
      studyCommentsController.requestTemporaryVoiceClipPath += StudyCommentsController_requestTemporaryVoiceClipPath;
      studyCommentsController.addVoiceClip += studyCommentsController_addVoiceClip;
      studyCommentsController.protectVoiceClipCache += studyCommentsController_protectVoiceClipCache;
      studyCommentsController.unprotectVoiceClipCache += studyCommentsController_unprotectVoiceClipCache;
      studyCommentsController.updateVoiceClipCache += studyCommentsController_updateVoiceClipCache;
      // Initialize is called only after Parent, container, settings and all voice clip callbacks
      // are in place.
      studyCommentsController.Initialize();          

      return ok;
    }
    void OnModelChanged(object sender, EventArgs e)
    {
      StudyInfo shownStudy = PostStudyModel.ShownStudyInfo;

      // The comment list is only re-pushed when the same StudyInfo instance is shown again and one
      // of its comments has no equal in the list the comments controller holds; any other study,
      // or a null on either side, is pushed straight through.
      if (studyCommentsController != null)
      {
        //The UpdateImagechanged fires by every "patient changed"
        //Check if the same study pops up twice and if so check if the comments are the same, if not refresh comments.
        if (shownStudy != null && studyCommentsController.TheStudy != null &&
            shownStudy == studyCommentsController.TheStudy && shownStudy.PacsStudyComments != null)
        {
          // Each shown comment is looked for in the held list; a comment with no match reassigns
          // TheStudy, once per unmatched comment, so three new comments cause three assignments.
          foreach (Comment comment in shownStudy.PacsStudyComments)
          {
            bool sameComment = false;
            // Both sides are the same object here, so this walks the very list being searched and
            // null entries in it are skipped before Equals is called.
            foreach (Comment commentTcc in studyCommentsController.TheStudy.PacsStudyComments)
            {
              if (commentTcc != null && comment.Equals(commentTcc))
              {
                sameComment = true;
                break;
              }
            }
            if (sameComment == false)
            {
                studyCommentsController.TheStudy = shownStudy;
            }
          }
        }
        else
        {
            studyCommentsController.TheStudy = shownStudy;
        }
      }

      // With no shown study the report pane is given a null report so it does not keep the
      // previous study's report on screen.
      if (PostStudyModel.ShownStudyInfo == null)
      {
        postStudyView.ShowDicomReport(null);
      }
    }      
    

    /// <summary>
    /// Shut Down this controller. Override with custom logic to free up
    /// resources held by this instance.
    /// </summary>
    public override void ShutDown()
    {
      if (CycleNextReport != null)
      {
        CycleNextReport = null;
      }
      if (splitterMoved != null)
      {
        splitterMoved = null;
      }

      if (studyCommentsController != null)
      {
        studyCommentsController.ShutDown();
        studyCommentsController = null;
      }

      if (PostStudyModel != null)
      {
        PostStudyModel.ModelChanged -= OnModelChanged;
        PostStudyModel.ShouldNotifyUser -= OnShouldNotifyUser;
        PostStudyModel.ShutDown();
      }

      // The view is disposed here; afterwards the properties that forward straight to
      // postStudyView throw, while the methods guarded by a null check do nothing.
      if (postStudyView != null)
      {
        postStudyView.ShutDown();
        postStudyView.Dispose();
        postStudyView = null;
      }

      base.ShutDown();
    }
    #endregion

    /// <summary>
    /// Starts dictation from the image area.
    /// </summary>
    public void StartDictationFromImageArea()
    {
      if (postStudyView != null)
      {
        postStudyView.StartDictationFromImageArea();
      }
    }

    /// <summary>
    /// See <see cref="AllowReviewClip"/>.
    /// </summary>
    public bool AllowReviewClips
    {
      get
      {
        return allowReviewClip;
      }
      set
      {
        allowReviewClip = value;
      }
    }

    /// <summary>
    /// See <see cref="ReviewClipSeconds"/>.
    /// </summary>
    public double ReviewClipSeconds
    {
      get
      {
        return reviewClipSeconds;
      }
      set
      {
        reviewClipSeconds = value;
      }
    }

    /// <summary>
    /// Returns/sets the current width of the container with key images in pix.
    /// </summary>
    public int WidthOfKeyImagesContainer
    {
      // No null check: using this before construction finishes or after ShutDown throws
      // NullReferenceException.
      get { return postStudyView.WidthOfKeyImagesContainer; }
      set { postStudyView.WidthOfKeyImagesContainer = value; }
    }

    /// <summary>
    /// Returns/sets whether the report container is visible.
    /// </summary>
    public bool ReportViewerVisible
    {
      get { return postStudyView.ReportViewerVisible; }
      set { postStudyView.ReportViewerVisible = value; }
    }

    /// <summary>
    /// The applicationdata which is used for updating report and study.
    /// </summary>
    /// <param name="taskDataContainer"></param>
    public void UpdateData( TaskData taskDataContainer,
                            bool clearing)
    {
      PostStudyModel.UpdateData(taskDataContainer, clearing);
    }


    public void UpdateStudyComments()
    {
      // Throws if called before Initialize or after ShutDown, as studyCommentsController is null
      // then.
      studyCommentsController.UpdateStudyComments(this.PostStudyModel.ShownStudyInfo);
    }

    /// <summary>
    /// Get/sets the viewschema used for showing extra information.
    /// </summary>
    public ViewSchemas ViewSchema
    {
      get
      {
        return postStudyView.ViewSchema;
      }
      set
      {
        postStudyView.ViewSchema = value;
      }
    }

    /// <summary>
    /// Returns the parent of the controller. Used when extras fields are shown.
    /// </summary>
    public TextAreaController TextAreaController
    {
      get
      {
        return Parent as TextAreaController;
      }
    }

    /// <summary>
    /// Property to get access to parent interface without making a specifik reference to the parent.
    /// </summary>
    public PostStudyModel PostStudyModel
    {
      get;
      set;
    }

    /// <summary>
    /// Force that tab controll in patient area is on "Study Comments"
    /// </summary>
    public void ShowStudyCommentsTab()
    {
      if (postStudyView != null)
      {
        postStudyView.ForceStudyCommentsTabOnTop();
      }
    }

    /// <summary>
    /// Stop Recording a voice comment (if currently recording)
    /// </summary>
    public void StopRecord()
    {
      if (postStudyView != null)
      {
        postStudyView.StopRecord();
      }
    }

    /// <summary>
    /// Data retrieval failures keep their own error type; any other exception is logged and
    /// reported as a file-not-found error.
    /// </summary>
    private void OnShouldNotifyUser(object sender, ShouldNotifyUserEventArgs eventArgs)
    {
      NotifyUserEventArgs applicationEventArgs;

      if (eventArgs.Exception is DataRetrievalException)
      {
        DataRetrievalException dataRetrievalException =
          (DataRetrievalException)eventArgs.Exception;

        applicationEventArgs =
          new NotifyUserEventArgs(dataRetrievalException.ErrorType, dataRetrievalException);
      }
      else
      {
        log.Error("OnShouldNotifyUser: Unexpected exception", eventArgs.Exception);

        applicationEventArgs = new NotifyUserEventArgs(
          NotifyUserEventArgs.Errors.FileNotFoundError,
          eventArgs.Exception);
      }

      // Send to main
      FireApplicationEvent(this, applicationEventArgs);
    }
    
    private void PostStudyController_cyclePreviousReport()
    {
      if (CyclePreviousReport != null)
      {
        CyclePreviousReport.Invoke();
      }
    }

    private void PostStudyController_cycleNextReport()
    {
      if (CycleNextReport != null)
      {
        CycleNextReport.Invoke();
      }
    }
    /// <summary>
    /// Splitmover event.
    /// </summary>
    private void postStudyView_splitterMoved(object sender,
      int width)
    {
      if (splitterMoved != null)
      {
        splitterMoved.Invoke(sender, width);
      }
    }

    /// <summary>
    /// Opens the study with the given UID in the image area with the Physician action; the UID is
    /// passed on unchecked.
    /// </summary>
    private void postStudyView_SyncImageArea(string studyUID)
    {
      FireApplicationEvent(this, new AddToDisplayListWithStudyUidEventArgs(studyUID,
                                                        StudyOpenActions.Physician, 0));
    }

    /// <summary>
    /// Voice clip callbacks only forward to the model so the comments controller needs no reference
    /// to it.
    /// </summary>
    private string studyCommentsController_requestVoiceClip(
      string sopInstanceUid)
    {
      return this.PostStudyModel.RetrieveVoiceClip(sopInstanceUid);
    }

    private string StudyCommentsController_requestTemporaryVoiceClipPath()
    {
      return this.PostStudyModel.RetrieveTemporaryVoiceClipPath();
    }

    private string studyCommentsController_addVoiceClip(
      long studyRef,
      string path)
    {
      return this.PostStudyModel.AddVoiceClip(
        studyRef,
        path);
    }

    private void studyCommentsController_protectVoiceClipCache()
    {
      this.PostStudyModel.ProtectVoiceClipCache();
    }

    private void studyCommentsController_unprotectVoiceClipCache()
    {
      this.PostStudyModel.UnprotectVoiceClipCache();
    }

    private void studyCommentsController_updateVoiceClipCache()
    {
      this.PostStudyModel.UpdateVoiceClipCache();
    }

    /// <summary>
    /// No null check on postStudyView, so this throws after ShutDown.
    /// </summary>
    internal void ShowDicomReport(string reportUrl)
    {
      postStudyView.ShowDicomReport(reportUrl);
    }
  }
  #endregion

  /// <summary>
  /// Base for the reporting panels: holds the shared model and view and relays report cycling,
  /// image sync, send, reject and sign-off requests to whoever subscribes.
  /// </summary>
  public abstract class ReportingController : UserControl, EmbeddedReporting.IReportingController
  {
    protected IPostStudyModel postStudyModel;
    protected PostStudyView postStudyView;

    public OnPatientKeyMismatch OnPatientKeyMismatch;

    //abstract methods

    public abstract void Initialise();

    public abstract void ChangedStudyInTextarea();

    public abstract void StartDictationFromImageArea();

    public abstract void DisplayReport(ReportInfo report,
      DictationInfo dictation, ReportCycleStatus reportCycleStatus,
      bool viewReportPermitted, bool clearing);
    
    public abstract void ShutDown();

    public abstract UserControl getView();

    //end abstract methods
    
    //virtual properties
    #region virtual properities Model/View

    public virtual IPostStudyModel PostStudyModel
    {
      get
      {
        return postStudyModel;
      }
      set
      {
        postStudyModel = value;
      }
    }
  
    public virtual PostStudyView MyPostStudyView
    {
      get
      {
        return postStudyView;
      }
      set
      {
        postStudyView = value;
      }
    }
    #endregion

    #region Extrapanels
    public event TextAreaView.ExtraPanelEventHandler ExtraPanelEvent;

    public event XpanderCaptionRequestEventHandler XpanderCaptionEvent;

    internal void addExtraPanelToXpander(UserControl extraPanel)
    {
      if (ExtraPanelEvent != null)
      {
        ExtraPanelEvent(extraPanel);
      }
    }

    protected void setExpanderCaption(string main, string sub)
    {
      if (XpanderCaptionEvent != null)
      {
        XpanderCaptionEvent(this, new XpanderCaptionRequestEventArgs(main, sub));
      }
    }
    #endregion

    #region fired events Call functions
    /// <summary>
    /// Each Call method raises its event only when there is a subscriber, so calling with none
    /// attached does nothing.
    /// </summary>
    public void CallCyclePreviousReport()
    {
      if (CyclePreviousReport != null)
      {
        CyclePreviousReport();
      }
    }

    public void CallCycleNextReport()
    {
      if (CycleNextReport != null)
      {
        CycleNextReport();
      }
    }

    public void CallSyncImageArea(string studyUID)
    {
      if (SyncImageArea != null)
      {
        SyncImageArea(studyUID);
      }
    }

    //Call by delegate Send...
    public void CallOnDemandSend(object sender, SendOnDemandEventArgs e)
    {
      if (OnDemandSend != null)
      {
        OnDemandSend(sender, e);
      }
    }
    public void CallRejectReport(object sender, SendCorrection.RejectEventArgs e)
    {
      if (RejectReport != null)
      {
        RejectReport(sender, e);
      }
    }
    #endregion
    
    #region Call-back events
    public event EventHandler SignOffReport;

    public event SendCorrection.RejectReportEventHandler RejectReport;
    public event SendOnDemand.SendOnDemandEventHandler OnDemandSend;
    public event CyclePreviousReportDelegate CyclePreviousReport;
    public event CycleNextReportDelegate CycleNextReport;
    public event SyncImageAreaDelegate SyncImageArea;
    
    public delegate void CyclePreviousReportDelegate();
    public delegate void CycleNextReportDelegate();
    public delegate void SyncImageAreaDelegate(string studyUID);

    public void CallSignOffReport(object sender, EventArgs e)
    {
      if (SignOffReport != null)
      {
        SignOffReport(sender, e);
      }
    }
    #endregion

  }
}
