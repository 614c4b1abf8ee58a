/*
 * Keeps a key image model and view for the study in view, and turns viewer requests into key image
 * note add, remove, edit and publish operations. Most requests arrive as image XML. It is parsed
 * with LINQ to XML into KeyImageNote and KeyImage objects, checked against the notes
 * KeyObjectService holds for the study, and passed to the model's UpdateKeyImageNote. Model events
 * come back on the view's thread through BeginInvoke and go either to the display controller or to
 * this class's own events for the list view. Initialize must run first, because most members use
 * the model and view it creates; ShutDown unhooks and releases them. Document titles are looked up
 * in ApplicationConfiguration by coding scheme, code value and an optional modifier.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.User.Data;
using ZenlaDex.User.Security.Web.Services.Proxy;

using log4net;

namespace ZenlaDex.Pacs.ImageDisplay {
#pragma warning disable 618
  /// <summary>
  /// Serves as the IKeyImage implementation that hosts call, and also holds a second IKeyImage, the
  /// display controller, to which viewer-side work such as markup removal, refresh and image
  /// fetches is passed on.
  /// </summary>
  public class KeyImageController : BaseController, IKeyImage, IKeyImageSync, IKinDocumentTitleUtil {
    #region Constants

    /// <summary>
    /// Treats two DOCUMENT_TITLE elements as equal when their serialized XML text is identical, so
    /// the same attributes in a different order, or different child content, count as different
    /// titles. The add, publish and lookup paths all use it to group image elements by title.
    /// </summary>
    public class DocumentTitleElementComparer : System.Collections.Generic.IEqualityComparer<XElement> {
      public bool Equals(XElement x, XElement y) {
        return x.ToString() == y.ToString();
      }

      public int GetHashCode(XElement obj) {
        return obj.ToString().GetHashCode();
      }
    }

    /// <summary>
    /// XAttribute.ToString() gives the name="value" form, so two KosdRef attributes are equal when
    /// their values match. RemoveKeyImagesSet uses this to collapse repeated references to the same
    /// note.
    /// </summary>
    public class KosdRefAttributeComparer : System.Collections.Generic.IEqualityComparer<XAttribute> {
      public bool Equals(XAttribute x, XAttribute y) {
        return x.ToString() == y.ToString();
      }

      public int GetHashCode(XAttribute obj) {
        return obj.ToString().GetHashCode();
      }
    }

    /// <summary>
    /// Written into LanguageCodingScheme of every note this class builds, beside the current UI
    /// culture name and English name.
    /// </summary>
    private const string LANGUAGE_CODING_SCHEME = "RFC3066";
    /// <summary>
    /// The source for an IMPAX application created key image was previously "INFX"
    /// The key image doc title, coding scheme 99K1, code value 1, contains both
    /// IMPAX and Centricity (Third-party) KINs.  IMAPX DICOM created KINs must be
    /// loaded regardless of the source to ensure all key image thumbnails are displayed.
    /// Will only check for "IMPAX" when doing a CAN or LOAD operation. No longer applicable for upsert NOT per RIS
    /// </summary>
    public const string SOURCE_IMPAX = "IMPAX";
    /// <summary>
    /// Marker in configured modifiers meaning "no modifier". GetDocumentTitle maps empty modifier
    /// strings to it, and the display-string, unique-id and favourites code all test for it.
    /// </summary>
    private const string UNDEFINED = "UNDEFINED";

    /// <summary>
    /// Should the below changed to another value, must change the below constant too,
    /// if not, report attachments will go away from the list view.
    /// </summary>
    private const string CODE_VALUE_FOR_REPORT_ATTACHMENT = "113020"; 

    #endregion

    #region static member variables

    /// <summary>
    /// Per-class logger; the workflow logger below is a separate named log used only when a key
    /// image is shown.
    /// </summary>
    private readonly static ILog log = LogManager.GetLogger(
      System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private readonly static ILog wlog = LogManager.GetLogger("ImpaxClientWorkflow");

    #endregion

    #region member variables
    /**
     * The model holding state for our controller
     */
    private KeyImageModel keyImageModel;

    /// <summary>
    /// This is the editor component for the user to interact with.
    /// The initialization of this component happens outside of the
    /// plug-in and is often the host to which the plug-in is placed.
    /// This component makes the association and is needed for
    /// activating the editor component.
    /// </summary>
    private KeyImageView keyImageView;

    /// <summary>
    /// The key image view component used for holding the location in which
    /// the key image will be added.
    /// </summary>
    private System.Windows.Forms.Control componentContainer;

    /**
     * The display controller.
     * This is the viewer that we should interact with
     */
    private readonly IKeyImage displayController;

    /// <summary>
    /// Hand-off fields for the add worker thread. They are written and read only inside
    /// addKeyImageLock, and keyImage and documentTitle are cleared after each run; keyImageNote is
    /// used only for its SopInstanceUid.
    /// </summary>
    private KeyImageNote keyImageNote;
    private KeyImage keyImage;
    private DocumentTitle documentTitle;
    /// <summary>
    /// Hand-off fields for the add-set worker thread, guarded by addKeyImagesSetLock and cleared
    /// after each run.
    /// </summary>
    private GlobalStudyId globalStudyId;
    private string imagesXml;
    /// <summary>
    /// Separate locks let one single-image add and one set add run at the same time; calls of the
    /// same kind queue behind each other.
    /// </summary>
    private readonly object addKeyImageLock = new object();
    private readonly object addKeyImagesSetLock = new object();

    /// <summary>
    /// Backing delegate for an event with explicit add/remove, so the class can test it for null
    /// and invoke it directly; KeyImageArrived raises it with the key object ref and image.
    /// </summary>
    private KeyImageArrivedDelegate keyImageArrivedHandler;
    /// <summary>
    /// Event handler callback for the CAN list view display and the popup menu item display
    /// </summary>
    public event KeyImageArrivedDelegate KeyImageArrivedEvent
    {
      add { keyImageArrivedHandler += value; }
      remove { keyImageArrivedHandler -= value; }
    }

    private AddKeyImageToTeachingFileEventHandler addKeyImageToTeachingFileHandler;
    /// <summary>
    /// Event handler callback for the popup menu item show add to teaching file
    /// </summary>
    public event AddKeyImageToTeachingFileEventHandler AddKeyImageToTeachingFileEvent
    {
      add { addKeyImageToTeachingFileHandler += value; }
      remove { addKeyImageToTeachingFileHandler -= value; }
    }

    private ExportKeyImageEventHandler exportKeyImageHandler;
    /// <summary>
    /// Event to export the key image.
    /// </summary>
    public event ExportKeyImageEventHandler ExportKeyImageEvent
    {
      add { exportKeyImageHandler += value; }
      remove { exportKeyImageHandler -= value; }
    }

    /// <summary>
    /// Suspend and resume are raised as a pair around list updates in UpdateKeyImageNotes and
    /// RefreshKeyImageNotesInView, so a subscriber can batch layout work.
    /// </summary>
    private SuspendLayoutDelegate suspendLayoutHandler;
    public event SuspendLayoutDelegate suspendLayout
    {
      add { suspendLayoutHandler += value; }
      remove { suspendLayoutHandler -= value; }
    }

    private ResumeLayoutDelegate resumeLayoutHandler;
    public event ResumeLayoutDelegate resumeLayout
    {
      add { resumeLayoutHandler += value; }
      remove { resumeLayoutHandler -= value; }
    }

    /// <summary>
    /// Raised both when the model is cleared and when UpdateKeyImageNotes finds no
    /// report-attachment notes for the study.
    /// </summary>
    private ClearKeyImages clearKeyImagesHandler;
    public event ClearKeyImages clearKeyImages
    {
      add { clearKeyImagesHandler += value; }
      remove { clearKeyImagesHandler -= value; }
    }

    /// <summary>
    /// Receives only the report-attachment notes, never the full list held by the model.
    /// </summary>
    private UpdateKeyImageNoteDelegate updateKeyImageNoteHandler;
    public event UpdateKeyImageNoteDelegate updateKeyImageNoteEvent
    {
      add { updateKeyImageNoteHandler += value; }
      remove { updateKeyImageNoteHandler -= value; }
    }

    /// <summary>
    /// Raised by RefreshKeyImageNotesInView, which also brackets it with suspend and resume.
    /// </summary>
    private RefreshKeyImageNotesInViewDelegate refreshKeyImageNotesInViewHandler;
    public event RefreshKeyImageNotesInViewDelegate refreshKeyImageNotesInViewEvent
    {
      add { refreshKeyImageNotesInViewHandler += value; }
      remove { refreshKeyImageNotesInViewHandler -= value; }
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Only the display controller is supplied here; the model and view are created later in
    /// Initialize, so members that use them need Initialize to have run.
    /// </summary>
    public KeyImageController(IKeyImage displayController)
    {
      if (null == displayController)
      {
        throw new ArgumentNullException("displayController");
      }

      this.displayController = displayController;
    }

    #endregion

    #region BaseController Overrides

    /// <summary>
    /// Builds the model and view, links them, subscribes to five model events and places the view
    /// in the host container if one is already set. Returns true in every case.
    /// </summary>
    public override bool Initialize()
    {
      log.Debug("Initialize(): setting up key image controller");

      keyImageModel = new KeyImageModel();
      keyImageView = new KeyImageView();
      // Reading Handle makes the Windows Forms control create its native window on this thread.
      // The later InvokeRequired and BeginInvoke calls on keyImageView then marshal work back to
      // this thread.
      IntPtr handleToForceViewCreationOnInitializingThread = keyImageView.Handle;
      keyImageModel.SetView(keyImageView);

      // These five subscriptions must match the five removals in ShutDown, or the model keeps
      // references to this controller.
      keyImageModel.KeyImageUpdatedEvent += keyImageModel_KeyImageUpdatedEvent;
      keyImageModel.modelCleared += keyImageModel_modelCleared;
      keyImageModel.refreshStudy += keyImageModel_refreshStudy;
      keyImageModel.notifyViewerWithKosdPublishing += NotifyViewerWithKosdPublishing;
      keyImageModel.removeDeletedKeyImageNoteMarkupDoc += RemoveDeletedKeyImageNoteMarkupDoc;
      
      // ComponentContainer must be set before Initialize for the view to be parented and sized.
      // Its setter only stores the value and does not reparent an existing view.
      if (null != componentContainer)
      {
        keyImageView.Parent = componentContainer;
        keyImageView.Size = componentContainer.Size;
      }

      return true;
    }

    /// <summary>
    /// Forwards the model's cleared notice to clearKeyImages subscribers; nothing happens when none
    /// are attached.
    /// </summary>
    void keyImageModel_modelCleared()
    {
      if (null != clearKeyImagesHandler)
      {
        clearKeyImagesHandler();
      }
    }

    /// <summary>
    /// Reverses Initialize: unhooks the model events, shuts the model down and disposes the view,
    /// setting both fields to null. After this, members that check for a null model return early;
    /// the others are no longer usable.
    /// </summary>
    public override void ShutDown()
    {
      if (null != keyImageModel)
      {
        keyImageModel.KeyImageUpdatedEvent -= keyImageModel_KeyImageUpdatedEvent;
        keyImageModel.modelCleared -= keyImageModel_modelCleared;
        keyImageModel.refreshStudy -= keyImageModel_refreshStudy;
        keyImageModel.notifyViewerWithKosdPublishing -= NotifyViewerWithKosdPublishing;
        keyImageModel.removeDeletedKeyImageNoteMarkupDoc -= RemoveDeletedKeyImageNoteMarkupDoc;
        keyImageModel.ShutDown();
        keyImageModel = null;
      }

      if (keyImageView != null)
      {
        keyImageView.Dispose();
        keyImageView = null;
      }
    }
    #endregion

    #region IKeyImage Members
    /**
     * Get the number of key images associated with this document title.
     * 
     */
    /// <summary>
    /// Returns a count of locally created key images that match the doc title coding scheme and code value.
    /// This method does not account for modifiers, which I think is ok for now for the pop-up description field.
    /// </summary>
    public int CountLocalKeyImagesByDocTitle(string codingScheme, string codeValue) 
    {
      // Adds up NumberOfImages over the model's notes whose title scheme and code value match and
      // whose Source is SOURCE_IMPAX. For example, matching local notes with 3 and 2 images give
      // 5, and a matching third-party note adds nothing.
      int count = 0;

      List<KeyImageNote> keyImageNotes = keyImageModel.GetKeyImageNotes();
      foreach (KeyImageNote kin in keyImageNotes)
      {
        if (kin.DocTitle.CodingId.CodingScheme == codingScheme &&
            kin.DocTitle.CodingId.CodeValue == codeValue &&
            kin.Source == SOURCE_IMPAX)
        {
          count = count + kin.NumberOfImages;
        }
      }

      return count;
    }

    /// <summary>
    /// Reads the model's count, and gives 0 before Initialize or after ShutDown.
    /// </summary>
    public int NumberOfKeyImages
    {
      get
      {
        int count = 0;
        if (keyImageModel != null)
        {
	        count = keyImageModel.KeyImageCount;
        }
        return count;
      }
    }

    /**
     * Accessor method for the view associated with this controller.
     * 
     */
    public KeyImageView KeyImageView
    {
      get { return keyImageView; }
      set { keyImageView = value; }
    }

    /**
     * Let the editor controller now where to put the editor component.
     * This is our component container (host).
     */
    public System.Windows.Forms.Control ComponentContainer
    {
      get { return componentContainer; }
      set { componentContainer = value; }
    }

    /// <summary>
    /// The display controller implements all the IController interfaces.
    /// We need this proxy to be able to wire events (e.g. addEvent) to give our controller the capability
    /// to have other controllers subscribe to events that our controller publish.
    /// </summary>
    public IKeyImage DisplayController
    {
      get { return displayController; }
    }

    /// <summary>
    /// Set key image notes for study.
    /// </summary>
    /// <param name="studyGsid">study to get the key image notes for</param>
    public void SetStudy(GlobalStudyId studyGsid)
    {
      // Both changed results reload the notes list, but only a successful change shows the view;
      // an unsuccessful change hides it. NoChange leaves the list and the view as they are.
      KeyImageStudyChangeStatus status = keyImageModel.ChangeStudy(studyGsid);
      switch (status)
      {
        case KeyImageStudyChangeStatus.SuccessfulChange:
          UpdateKeyImageNotes();
          keyImageView.Visible = true;
          break;
        case KeyImageStudyChangeStatus.UnsuccessfulChange:
          UpdateKeyImageNotes();
          keyImageView.Visible = false;
          break;
        case KeyImageStudyChangeStatus.NoChange:
          break;
      }
    }

    /// <summary>
    /// Compares the given study with the model's current study using ==, and refreshes the list
    /// only on a match.
    /// </summary>
    public void RefreshKeyImagesIfStudyInView(GlobalStudyId gsid)
    {
      if (keyImageModel.CurrentStudyGsid == gsid)
      {
        RefreshKeyImageNotesInView();
      }
    }

    /// <summary>
    /// The below first starts a thread, that thread will call the intermediate method (AddKeyImageThread)
    /// that will call the AddKeyImage method. Either or both of the last two may or may not send messages
    /// to other IMPAX processes so we want to perform the actions async.
    /// </summary>
    /// <param name="kin">Object representation of a key image note.</param>
    /// <param name="ki">Object representation for a specific key image note associated with a key image note.</param>
    /// <param name="dt">Document title desired when updating a key image note.</param>
    public void InvokeAddKeyImageThread(KeyImageNote kin, KeyImage ki, DocumentTitle dt)
    {
      // Returns as soon as the thread starts. This catch covers only creating and starting the
      // thread; errors inside the work are logged by AddKeyImageThread.
      try
      {
        // The arguments are handed to the worker through fields, which each thread sets and
        // uses under a lock so concurrent calls do not overwrite each other.
        Thread addKeyImageThread = new Thread(() =>
        {
          lock (addKeyImageLock)
          {
            keyImageNote = kin;
            keyImage = ki;
            documentTitle = dt;
            AddKeyImageThread();
          }
        }) {Name = "AddKeyImageThread"};
        // Each call gets its own thread, so several adds can be pending. The lock makes them run
        // one at a time, in whatever order they take the lock.
        addKeyImageThread.Start();
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, " could not perform key image note operation.", true);
      }
    }

    /// <summary>
    /// This AddKeyImageThread just wraps calls to the subsequent underlying AddKeyImage method.
    /// </summary>
    private void AddKeyImageThread()
    {
      // Runs only when both an image and a title were handed over. A null note passed with them
      // throws on its SopInstanceUid, and that error is logged like any other.
      try
      {
        if (keyImage != null && documentTitle != null)
        {
	        AddKeyImage(keyImageNote.SopInstanceUid, keyImage, documentTitle);
        }
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, "ThreadLoadImages() : UnexpectedError", true);
      }
      finally
      {
        // Cleared in finally so a failed run does not leave its arguments for the next thread.
        keyImage = null;
        documentTitle = null;
      }
    }

    /// <summary>
    /// Adds one image to the newest local note for the study and title, or starts a new note with
    /// the given SOP instance UID, through the model's AddKeyImages operation. The call blocks on
    /// the model's sync event first.
    /// </summary>
    public void AddKeyImage(string sopInstanceUid, KeyImage ki, DocumentTitle dt)
    {
      if (keyImageModel == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("AddKeyImage(): cannot add key image because model does not exist.");
        return;
      }

      // Waits on the model's sync event so adds and updates don't overlap. Every early return
      // after this point signals the event; the path that reaches UpdateKeyImageNote does not
      // signal it here.
      keyImageModel.SynchEventWaitOne();
      if (null == ki || ki.GlobalStudyId == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("AddKeyImage(): cannot add a null key image or key image without global study id.");

        keyImageModel.SignalSynchEventForWaitingThreads();
        return;
      }

      if (null == dt)
      {
        if (log.IsDebugEnabled)
          log.Debug("AddKeyImage(): cannot add key image because document title is not selected.");

        keyImageModel.SignalSynchEventForWaitingThreads();
        return;
      }

      KeyImageNote kin;
      try
      {
        // Asks KeyObjectService for the study's notes. The event is released before rethrowing so
        // a failed query does not block later adds.
        kin = GetKINToAddTo(ki.GlobalStudyId, dt);
      }
      catch
      {
        // Released so later adds are not blocked when the server query fails.
        keyImageModel.SignalSynchEventForWaitingThreads();
        throw;
      }
      
      // The new note carries only the images to add, with an empty description and the current UI
      // culture. The model applies it as an AddKeyImages operation rather than a full replacement.
      KeyImageNote kin2 = new KeyImageNote
                            {
                              Description = "", 
                              LanguageCodeValue = CultureInfo.CurrentUICulture.Name, 
                              LanguageCodeMeaning = CultureInfo.CurrentUICulture.EnglishName,
                              LanguageCodingScheme = LANGUAGE_CODING_SCHEME, 
                              DocTitle = dt, 
                              GSID = ki.GlobalStudyId
                            };

      // The owner is taken from the default login session; the session's result must list at least
      // one role, since only Roles[0] is read.
      KeyObjectOwner owner = new KeyObjectOwner
                               {
                                 User = LoginSessionManager.GetDefaultSession().UserId,
                                 UserGuid = LoginSessionManager.GetDefaultSession().UserName,
                                 Role = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Name
                               };
      
      kin2.KeyObjectOwners.Add(owner);

      // With an existing note, the image is added only if that note lacks it, and the note's
      // KosdRef is copied so the update targets it. Without one, the caller's SOP instance UID
      // identifies a new note.
      if (kin != null)
      {
        if (!kin.ContainsKeyImage(ki))
        {
          kin2.KeyImages.Add(ki);
        }
        kin2.KosdRef = kin.KosdRef;
      }
      else
      {
        kin2.SopInstanceUid = sopInstanceUid;
        kin2.KeyImages.Add(ki);
      }

      // Zero images here means the existing note already held this image, so nothing is sent and
      // the sync event is released.
      if (kin2.NumberOfImages <= 0)
      {
        log.Error("AddKeyImage(): this key image already exists, skiping this insert request: " + kin2);

        keyImageModel.SignalSynchEventForWaitingThreads();
        return;
      }
      
      // Hands the add to the model; the sync event stays taken on this path.
      keyImageModel.UpdateKeyImageNote(kin2, KeyImageNoteOperations.AddKeyImages);
    }

    /// <summary>
    /// Same thread hand-off as InvokeAddKeyImageThread, for a whole XML set on its own lock and
    /// fields.
    /// </summary>
    public void InvokeAddKeyImagesSetThread(GlobalStudyId gsid, string imagesXmlParam)
    {
      try
      {
        Thread addKeyImagesSetThread = new Thread(() =>
        {
          lock (addKeyImagesSetLock)
          {
            globalStudyId = gsid;
            imagesXml = imagesXmlParam;
            AddKeyImagesSetThread();
          }
        }) {Name = "AddKeyImagesSetThread"};
        addKeyImagesSetThread.Start();
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, " could not perform key image note operation.", true);
      }
    }

    /// <summary>
    /// This AddKeyImagesSetThread just wraps calls to the subsequent underlying
    /// AddKeyImagesSet method.
    /// </summary>
    private void AddKeyImagesSetThread()
    {
      // Runs only when both the study and the XML were handed over; errors are logged, and the
      // fields are cleared in finally.
      try {
        if (globalStudyId != null && imagesXml != null)
        {
	        AddKeyImagesSet(globalStudyId, imagesXml);
        }
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, "ThreadLoadImages() : UnexpectedError", true);
      }
      finally
      {
        globalStudyId = null;
        imagesXml = null;
      }
    }

    /// <summary>
    /// AddKeyImagesSet (a set of 1..n key images, i.e. images with markup docs).
    /// NOTE: The set of images being processed as defined by the imagesXmlParam string should all
    /// have the same of the same document title making them all candidates to be inserted only
    /// into one KIN.
    /// NOTE: description and document title not supported, i.e. not included in set.
    /// Inputs:
    ///   gsid - study GSID object
    ///   imagesXmlParam - input string that declares what image is being added.
    /// </summary>
    public void AddKeyImagesSet(GlobalStudyId gsid, string imagesXmlParam)
    {
      // Both checks run before the sync wait, so these returns have no event to release.
      if (string.IsNullOrEmpty(imagesXmlParam))
      {
        log.Error("KeyImageController::AddKeyImagesSet(KeyImage): cannot add key images because imagesXml is null or empty");

        return;
      }

      if (gsid == null)
      {
        log.Error("KeyImageController::AddKeyImagesSet(KeyImage): cannot add key images because global study id is null");

        return;
      }

      // One wait covers the whole set. It is released after the loop when no update ran, on the
      // last-title early return, or in the catch; a set with updates leaves it taken here.
      keyImageModel.SynchEventWaitOne();

      try
      {
        // A parse error goes to the catch below, which logs and releases the sync event.
        XElement root = XElement.Parse(imagesXmlParam);

        bool bPubKosdIsSet = false;

        // A root PublishKosd attribute equal to "T" sets the publish flag passed to every
        // UpdateKeyImageNote call in this set; any other value or no attribute leaves it false.
        if (root.Attributes("PublishKosd").Count() > 0) { //hack to store the tagKin.PublishKosd flag in the DCM4CHEE plugin.
          XAttribute pubKosdAtt = root.Attribute("PublishKosd");
          if (pubKosdAtt != null && pubKosdAtt.Value == "T") {
            bPubKosdIsSet = true;
          }
        }

        // Each distinct, non-empty DOCUMENT_TITLE becomes one note update. For example, three
        // IMAGE_ELEMENTs where two share an identical title give two iterations. The query is lazy
        // and runs again on each Count().
        IEnumerable<XElement> kins = root.Elements("IMAGE_ELEMENT").Elements("DOCUMENT_TITLE")
                                               .Where(item=>item.Attributes().Count()>0)
                                               .Distinct(new DocumentTitleElementComparer());

        //If after every iteration anything is detected as wrong, we just exit this operation from main loop.
        //There could be one | couple of DOCUMENT_TITLE elements wrong but the data should be retained in the way that the
        //user can take care of the image description.
        int docCount = 0;
        bool anyUpdate = false;
        foreach (XElement docTitle in kins)
        {
          // docCount is the 1-based position of this title and is compared below with the total to
          // spot the last title.
          docCount++;
          // Missing attributes become empty strings. For the modifier pair, empty means "no
          // modifier" in both GetDocumentTitle and GetMatchingKINs.
          string codingScheme = docTitle.Attribute("CodingScheme") != null ? docTitle.Attribute("CodingScheme").Value : string.Empty;
          string codeValue = docTitle.Attribute("CodeValue") != null ? docTitle.Attribute("CodeValue").Value : string.Empty;
          string modifierCodingScheme = docTitle.Attribute("ModifierCodingScheme") != null ? docTitle.Attribute("ModifierCodingScheme").Value : string.Empty;
          string modifierCodeValue = docTitle.Attribute("ModifierCodeValue") != null ? docTitle.Attribute("ModifierCodeValue").Value : string.Empty;
          string kosdSopInstanceUid = docTitle.Attribute("KosdSopInstanceUid") != null ? docTitle.Attribute("KosdSopInstanceUid").Value : string.Empty;

          DocumentTitle dt = GetDocumentTitle(codingScheme, codeValue, modifierCodingScheme, modifierCodeValue);
          // An unknown title is skipped silently. When no update runs, the sync event is released
          // after the loop.
          if (dt == null)
            continue;
          // Selects every image element that carries a DOCUMENT_TITLE textually equal to the
          // current one, using the same comparer as the distinct step.
          IEnumerable<XElement> imageNodeList = root.Elements("IMAGE_ELEMENT").Where(item => item.Elements("DOCUMENT_TITLE").Contains(docTitle, new DocumentTitleElementComparer()));
          if (imageNodeList.Count() < 1)
          {

            log.Error("KeyImageController::AddKeyImagesSet(KeyImage): no image information available. " + imagesXmlParam);

            // Skipping here leaves the sync event to the check after the loop.
            continue;
          }

          // Finds the newest local note for this title, or null, in which case a new note is
          // created with the title's KosdSopInstanceUid.
          KeyImageNote kin = GetLatestKIN(gsid, codingScheme, codeValue, modifierCodingScheme, modifierCodeValue);

          KeyImageNote kin2 = new KeyImageNote
                                {
                                  Description = "",
                                  LanguageCodeValue = CultureInfo.CurrentUICulture.Name,
                                  LanguageCodeMeaning = CultureInfo.CurrentUICulture.EnglishName,
                                  LanguageCodingScheme = LANGUAGE_CODING_SCHEME,
                                  DocTitle = dt,
                                  GSID = gsid
                                };

          KeyObjectOwner owner = new KeyObjectOwner
                                   {
                                     User = LoginSessionManager.GetDefaultSession().UserId,
                                     UserGuid = LoginSessionManager.GetDefaultSession().UserName,
                                     Role = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Name
                                   };

          kin2.KeyObjectOwners.Add(owner);

          // Builds one KeyImage per image element. A non-numeric frame_number or object_ref throws
          // FormatException, which the outer catch handles by logging, releasing the sync event
          // and dropping the remaining titles.
          foreach (XElement imageNode in imageNodeList)
          {
            KeyImage ki = new KeyImage()
            {
              GlobalStudyId = gsid,
              SeriesUid = extractSeriesUid(imageNode),
              ImageUid = imageNode.Attribute("image_uid") != null ? imageNode.Attribute("image_uid").Value : string.Empty,
              SopClassUid = imageNode.Attribute("sop_class_uid") != null ? imageNode.Attribute("sop_class_uid").Value : string.Empty,
              ImageNumber = imageNode.Attribute("image_number") != null ? imageNode.Attribute("image_number").Value : string.Empty,
              IsMultiFrameImage = imageNode.Attribute("is_multiframe") != null ? imageNode.Attribute("is_multiframe").Value == "T" : false,
              FrameNumber = imageNode.Attribute("frame_number") != null ? Convert.ToInt32(imageNode.Attribute("frame_number").Value) : 0,
              ObjectRef = imageNode.Attribute("object_ref") != null ? Convert.ToInt64(imageNode.Attribute("object_ref").Value) : 0
            };


            // A GSPS reference is attached only when both the instance and class UIDs are present
            // and non-empty.
            string kosdGSPSInstanceUid = imageNode.Attribute("ko_gsps_sop_instance_uid") != null ? imageNode.Attribute("ko_gsps_sop_instance_uid").Value : null;
            string kosdGSPSClassUid = imageNode.Attribute("ko_gsps_sop_class_uid") != null ? imageNode.Attribute("ko_gsps_sop_class_uid").Value : null;

            if (!string.IsNullOrEmpty(kosdGSPSInstanceUid) && !string.IsNullOrEmpty(kosdGSPSClassUid))
            {
              KeyImage.GSPSObject gsps = new KeyImage.GSPSObject {SopInstanceUid = kosdGSPSInstanceUid, SopClassUid = kosdGSPSClassUid};
              ki.Gsps = gsps;
            }

            // Same merge rule as AddKeyImage: skip images the existing note holds and target its
            // KosdRef. With no existing note, every image goes into a new note under the title's
            // KosdSopInstanceUid.
            if (kin != null)
            {
              if (!kin.ContainsKeyImage(ki))
              {
                kin2.KeyImages.Add(ki);
              }
              kin2.KosdRef = kin.KosdRef;
            }
            else
            {
              kin2.SopInstanceUid = kosdSopInstanceUid;
              kin2.KeyImages.Add(ki);
            }
          } // foreach (XElement imageNode in imageNodeList)
          
          // Every image of this title already exists. Earlier titles move on to the next one; the
          // last title logs, releases the sync event and returns.
          if (kin2.NumberOfImages <= 0)
          {
            log.Error("KeyImageController::AddKeyImagesSet(KeyImage): this key image already exists, skiping this insert request. Kosd_ref= " + kin2.KosdRef);
            if (docCount != kins.Count())
              continue;
            log.Error("KeyImageController::AddKeyImagesSet(KeyImage): This is the last KIN object, no point to continue, returning. Kosd_ref= " + kin2.KosdRef);
            keyImageModel.SignalSynchEventForWaitingThreads();
            return;
          }

          // Marks that an update ran, so the post-loop release is skipped, and sends one
          // AddKeyImages update for this title's images.
          anyUpdate = true;
          keyImageModel.UpdateKeyImageNote(kin2, KeyImageNoteOperations.AddKeyImages, bPubKosdIsSet);
        }  //foreach (XElement docTitle kins)
        // When no update ran, the event is released here to unblock waiters.
        if (!anyUpdate)
        {
            // Reached when every title was unknown, had no images or was skipped as already
            // present without reaching the last-title return; the event is released here.
            log.Error("KeyImageController::AddKeyImagesSet(KeyImage): Couldn't find any Key Image Note in the XML: " + imagesXml);
            keyImageModel.SignalSynchEventForWaitingThreads();
        }
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, "KeyImageController::AddKeyImagesSet(KeyImage): could not add set of KINs for XML: " + imagesXml, true, true);
        log.Error("AddKeyImagesSet failed. Could not add set of KINs for XML: " + imagesXml);
        // Any exception in parsing, conversion or the updates ends up here, and the event is
        // released.
        keyImageModel.SignalSynchEventForWaitingThreads();
      }
    }

    /// <summary>
    /// Removes key images or whole notes named by KosdRef in the XML, after an optional
    /// confirmation. Unlike the add paths, it does not use the model's sync event.
    /// </summary>
    public void RemoveKeyImagesSet(GlobalStudyId gsid, string imagesXmlParam, bool showConfirmationDialog)
    {
      if (gsid == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("KeyImageController::RemoveKeyImagesSet: Cannot remove key images because global study id is null");

        return;
      }

      if (string.IsNullOrEmpty(imagesXmlParam))
      {
        if (log.IsDebugEnabled)
          log.Debug("KeyImageController::RemoveKeyImagesSet: Cannot remove key images because imagesXmlParam is null or empty.");

        return;
      }

      // No try block here, so malformed XML throws to the caller.
      XElement root = XElement.Parse(imagesXmlParam);

      // Collects the distinct KosdRef attributes from non-empty DOCUMENT_TITLE elements; each
      // names one note to act on.
      IEnumerable<XAttribute> kosdRefs = root.Elements("IMAGE_ELEMENT").Elements("DOCUMENT_TITLE")
        .Where(item => item.Attributes().Count() > 0)
        .Select(item => item.Attribute("KosdRef"))
        .Distinct(new KosdRefAttributeComparer());

      if (kosdRefs.Count() <= 0)
      {
        log.Error("KeyImageController::RemoveKeyImagesSet: No kosdRefs returned from imagesXmlParam, nothing to delete.  " + imagesXmlParam);

        return;
      }

      // The root must carry DeletionSource. DELETE_KOSD deletes one whole note; any other value
      // removes images note by note.
      if (root.Attribute("DeletionSource").Value == "DELETE_KOSD")
      {
        if (kosdRefs.Count() > 1)
        {
          log.Error("KeyImageController::RemoveKeyImagesSet: Deleting a kosd series, but imagesXmlParam has multiple kosdRefs, will not delete. " + imagesXmlParam);

          return;
        }

        // The only reference is parsed as a long and the full note is fetched from the server, so
        // the removal covers every image it holds.
        string kosdRef = kosdRefs.First().Value;
        KeyImageNote kinFromServer = GetKINFromServer(Convert.ToInt64(kosdRef), gsid);
        if (kinFromServer == null)
        {
          log.Error("KeyImageController::RemoveKeyImagesSet: Could not get Key Image Note for kosdRef: " + kosdRef + ". Nothing to delete.");

          return;
        }

        // With no dialog the result is YesToAll; otherwise the user is asked, and the deletion
        // below runs only when the result is YesToAll.
        GenericDialog.GenericDialogResult result = !showConfirmationDialog ? GenericDialog.GenericDialogResult.YesToAll :
                                                   GenericDialog.Show(null,LR.GetString("LR_DELETE_ENTIRE_KEY_IMAGE_NOTE_AND_ALL_IMAGES"),
                                                                                           LR.GetString("LR_CONFIRM_DELETE"),
                                                                                           GenericDialog.GenericDialogButtons.YesNo,
                                                                                           System.Windows.Forms.MessageBoxIcon.Question);
        if (result == GenericDialog.GenericDialogResult.YesToAll)
        {
          // Removes the note through the model, then asks the viewer to drop markup for each of
          // its images.
          keyImageModel.UpdateKeyImageNote(kinFromServer, KeyImageNoteOperations.RemoveKeyImageNote);
          RemoveDeletedKeyImageNoteMarkupDoc(kinFromServer);
        }
      }
      else
      {
        // Fetches every note for the study once, then sorts each referenced note into local or
        // third-party by its Source.
        List<KeyImageNote> kinFromServerList = GetAllKINsFromServer(gsid);
        if (kinFromServerList == null)
        {
          log.Error("KeyImageController::RemoveKeyImagesSet: Could not get Key Image Notes for study: " + gsid + ". Nothing to delete.");

          return;
        }
        List<long> localKosdRefs = new List<long>();
        List<long> thirdPartyKosdRefs = new List<long>();
        List<KeyImageNote> localkinFromServerList = new List<KeyImageNote>();
        List<KeyImageNote> thirdPartyKinFromServerList = new List<KeyImageNote>();
        // Each reference is matched to the first server note with the same KosdRef, and the search
        // stops there. The two ref lists and the two note lists grow in step, so index i pairs a
        // ref with its note. For example, refs 10 (local) and 11 (third-party) give local [10] and
        // third-party [11].
        foreach (XAttribute kosdRef in kosdRefs)
        {
          foreach (KeyImageNote kinFromServer in kinFromServerList)
          {
            if (kinFromServer.KosdRef.ToString() == kosdRef.Value)
            {
              if (kinFromServer.Source == SOURCE_IMPAX)
              {
                localKosdRefs.Add(kinFromServer.KosdRef);
                localkinFromServerList.Add(kinFromServer);
                break;
              }
              else
              {
                thirdPartyKosdRefs.Add(kinFromServer.KosdRef);
                thirdPartyKinFromServerList.Add(kinFromServer);
                break;
              }
            }
          }
        }

        // Neither list got an entry when none of the references matched a server note.
        if (localKosdRefs.Count() <= 0 && thirdPartyKosdRefs.Count <= 0)
        {
          log.Error("KeyImageController::RemoveKeyImagesSet: Could not get kosdRefs from imagesXmlParam, nothing to delete.  imagesXmlParam is: " + imagesXmlParam);

          return;
        }

        GenericDialog.GenericDialogResult result;
        if (!showConfirmationDialog)
        {
          result = GenericDialog.GenericDialogResult.YesToAll;
        }
        else
        {
          // When any third-party note is involved, the prompt also warns that whole notes will be
          // deleted, because those notes are always removed entirely below.
          string message;
          if (thirdPartyKosdRefs.Count() > 0)
          {
            message = LR.GetString("LR_SELECTED_KEY_IMAGES_NOT_LOCAL_MODIFICATION_NOT_PERMITTED") + "\n\n" + LR.GetString("LR_DELETE_ENTIRE_KEY_IMAGE_NOTE_AND_ALL_IMAGES");
          }
          else
          {
            message = LR.GetString("LR_REMOVE_SELECTED_KEY_IMAGES");
          }

          result = GenericDialog.Show(null, message,
                                      LR.GetString("LR_CONFIRM_DELETE"),
                                      GenericDialog.GenericDialogButtons.YesNo, 
                                      System.Windows.Forms.MessageBoxIcon.Question);
        }
        
        if (result == GenericDialog.GenericDialogResult.YesToAll)
        {
          // For each local note, rebuilds a note from the image elements whose first
          // DOCUMENT_TITLE carries this KosdRef. OkToDeleteKosd then chooses between deleting the
          // note and removing only those images.
          for (int i = 0; i < localKosdRefs.Count; i++)
          {
            IEnumerable<XElement> imageNodeList = root.Elements("IMAGE_ELEMENT").Where(item => item.Element("DOCUMENT_TITLE").Attribute("KosdRef").Value.Equals(localKosdRefs[i].ToString()));
            if (imageNodeList.Count() < 1)
            {
              log.Error("KeyImageController::RemoveKeyImagesSet: No image information available for kosdRef: " + localKosdRefs[i] + ". Image XML from the viewer is: " + imagesXmlParam);

              continue;
            }

            // The server note at the same index supplies the title and SOP instance UIDs for the
            // deletion note.
            KeyImageNote deleteKIN = CreateKINForDeletion(localKosdRefs[i], gsid, localkinFromServerList[i], imageNodeList);
            if (deleteKIN.KeyImages.Count > 0)
            {
              if (OkToDeleteKosd(localkinFromServerList[i], deleteKIN))
              {
                keyImageModel.UpdateKeyImageNote(deleteKIN, KeyImageNoteOperations.RemoveKeyImageNote);
              }
              else
              {
                keyImageModel.UpdateKeyImageNote(deleteKIN, KeyImageNoteOperations.RemoveKeyImages);
              }

              RemoveDeletedKeyImageNoteMarkupDoc(deleteKIN);
            }
            else
            {
              log.Error("KeyImageController::RemoveKeyImagesSet: deleteKIN.KeyImages.Count = 0, nothing to delete.");
            }
          }

          // Third-party notes are deleted whole, as the confirmation text says; their images are
          // never removed one by one.
          for (int i = 0; i < thirdPartyKosdRefs.Count; i++)
          {
            keyImageModel.UpdateKeyImageNote(thirdPartyKinFromServerList[i], KeyImageNoteOperations.RemoveKeyImageNote);
            RemoveDeletedKeyImageNoteMarkupDoc(thirdPartyKinFromServerList[i]);
          }
        }
      }
    }

    /// <summary>
    /// determines if kinFromServer and deletionRequestedKin are the same key image note object
    /// return false if kinFromServer contains more key images than deletionRequestedKin: the key image note should be updated and not deleted
    /// </summary>
    /// <param name="kinFromServer">key image note from server</param>
    /// <param name="deletionRequestedKin">key image note with only those key images to be deleted or that we want to keep</param>
    private static bool OkToDeleteKosd(KeyImageNote kinFromServer, KeyImageNote deletionRequestedKin)
    {
      // Allows whole-note deletion when the server note has no images, or when the request covers
      // exactly the same key object refs. For example, server {5,6} with request {6,5} gives true,
      // and server {5,6} with request {5} gives false.
      if (kinFromServer.KeyImages.Count() == 0)
      {
        // There are no key images in the key image note from the server so it is ok to perform the delete operation.
        return true;
      }

      if (kinFromServer.KeyImages.Count() != deletionRequestedKin.KeyImages.Count())
      {
        // Since the key image counts are different we should not perform the delete operation.
        return false;
      }

      // Check to make sure all of the key image references between local kin and the server kin match since this
      // a series level delete.
      for (int i = 0; i < kinFromServer.KeyImages.Count; i++)
      {
        // Each server image's KeyObjectRef must appear somewhere in the request, in any order.
        long keyObjectRef = kinFromServer.KeyImages[i].KeyObjectRef;
        bool found = false;

        for (int k = 0; k < deletionRequestedKin.KeyImages.Count; k++)
        {
          if (deletionRequestedKin.KeyImages[k].KeyObjectRef == keyObjectRef)
          {
            found = true;
            break;
          }
        }

        if (!found)
        {
          // The key object references did not match so it is not ok to perform the delete operation.
          return false;
        }
      }

      return true;
    }

    /*
     * This function is added to handle the special case where
     * the last image of a KIN is being deleted. In this case, a mail needs to be sent
     * to the recipients mentioned in the email
     */
    public void RemoveKeyImage(KeyImageNote kin, bool lastImage)
    {
      // Removes images from a note, or the whole note when lastImage is true, then clears the
      // viewer markup of the note's first image.
      if (null == kin || kin.GSID == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("RemoveKeyImage: cannot remove image from a null key image note or key a image note without global study id.");

        return;
      }

      if (keyImageModel == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("RemoveKeyImage: cannot remove key image because model does not exist.");
        return;
      }

      if (lastImage)
      {
        keyImageModel.UpdateKeyImageNote(kin, KeyImageNoteOperations.RemoveKeyImageNote);
      }
      else
      {
        keyImageModel.UpdateKeyImageNote(kin, KeyImageNoteOperations.RemoveKeyImages);
      }

      // Only the first image's markup is cleared, by a direct call on the display controller
      // instead of BeginInvoke; the note must hold at least one image for this index to be valid.
      if (kin.KeyImages[0] != null && displayController != null)
      {
        string kosdDocumentTitleScheme = "";
        string kosdDocumentTitleValue = "";
        string kosdDocumentTitleModifierScheme = "";
        string kosdDocumentTitleModifierValue = "";

        // The ref strings start empty and stay empty if the note has no title.
        KeyImageController.GetDocumentTitleCodingStrings(kin.DocTitle, ref kosdDocumentTitleScheme, ref kosdDocumentTitleValue, 
                                                         ref kosdDocumentTitleModifierScheme, ref kosdDocumentTitleModifierValue);

        displayController.RemoveDeletedKeyImageMarkupDoc(kin.KeyImages[0].GlobalStudyId, kin.KeyImages[0].SeriesUid, kin.KeyImages[0].ObjectRef, kin.KeyImages[0].FrameNumber,
                                                         kosdDocumentTitleScheme, kosdDocumentTitleValue, kosdDocumentTitleModifierScheme, kosdDocumentTitleModifierValue,
                                                         kin.SopInstanceUid, kin.SupersededSopInstanceUid);
      }
    }

    /// <summary>
    /// Sends the note as it stands, with whatever description the caller set, as an
    /// EditKeyImageNoteDescription operation.
    /// </summary>
    public void UpdateKeyImageNoteDescription(KeyImageNote kin)
    {
       keyImageModel.UpdateKeyImageNote(kin, KeyImageNoteOperations.EditKeyImageNoteDescription);
    }

    /// <summary>
    /// When called off the view's thread, re-posts itself to that thread with BeginInvoke and
    /// returns; the second run raises KeyImageArrivedEvent. Needs Initialize to have created the
    /// view.
    /// </summary>
    public void KeyImageArrived(long koRef, System.Drawing.Image img)
    {
      // This API must always be called on the thread the controller is running. Since the 
      // controller does not create windows the thread will be allocated/handled by the host.
      // The IMPAX host code was running on a thread that appears to not allow the WindowsFormsSynchronizationContext
      // to be created, resulting in an exception of 'Current SynchronizationContext can not be null. 
      // System.InvalidOperationException error. Code was modified such that the hosts thread will be attached
      // to the desired context. This should fix any future issue as well.
      if (keyImageView.InvokeRequired)
      {
        keyImageView.BeginInvoke(new KeyImageArrivedDelegate(KeyImageArrived), new object[] { koRef, img });
        return;
      }
      if (keyImageArrivedHandler != null) {
        keyImageArrivedHandler(koRef, img);
      }
    }

    /**
       * For IMPAX just publish that we are observing to another controller
       * that is interested in what is happening.
       * In the case of Third-Party Display Controllers, delegate to it.
       */
    public void AddImageToTeachingFile(KeyImage ki)
    {
      // Does nothing for a null image or when no handler is attached; the handler gets the study
      // and the image UID.
      if (ki != null && addKeyImageToTeachingFileHandler != null)
      {
        addKeyImageToTeachingFileHandler(ki.GlobalStudyId, ki.ImageUid);
      }
    }

    /// <summary>
    /// Export Key Image. Publish an event with the event handlers.
    /// </summary>
    public void ExportKeyImage(KeyImage ki)
    {
      // Raises ExportKeyImageEvent with the study and the image's key object ref; a null image or
      // no subscriber does nothing.
      if (ki != null && exportKeyImageHandler != null)
      {
        exportKeyImageHandler(ki.GlobalStudyId, ki.KeyObjectRef);
      }
    }

    /// <summary>
    /// Logs the study ref to the workflow log and asks the display controller to show the image in
    /// the caller's series at the image's frame.
    /// </summary>
    public void ShowKeyImage(KeyImage ki, long seriesRef)
    {
      if (ki != null)
      {
        wlog.Info(string.Format("Display Key Image context menu item selected with study ref {0}",ki.GlobalStudyId.StudyRef));
        displayController.ShowKeyImage(ki.GlobalStudyId, seriesRef, ki.ImageUid, ki.FrameNumber);
      }
    }

    /// <summary>
    /// Get wrapper objects for the key image notes from the model and pass them on to the key image
    /// window (view) so it can update itself {currently no wrapper objects}.
    /// </summary>
    public void UpdateKeyImageNotes()
    {
      // Reads the model's notes and passes only report-attachment notes to the list view. With no
      // such note, the list is cleared instead.
      try 
      {
        if (keyImageModel == null)
        {
          if (log.IsDebugEnabled)
            log.Debug("UpdateKeyImageNotes: cannot Update Key Image Notes, because model does not exist.");
   
          return; //exit function
        }
        
        List<KeyImageNote> kins = keyImageModel.GetKeyImageNotes();

        // A null list returns before the suspend event, so no unmatched suspend/resume pair is
        // raised.
        if (null == kins) {
          return;
        }
        
        if (suspendLayoutHandler != null) {
          suspendLayoutHandler();
        }

        // Filters by code value alone; the coding scheme is not compared.
        IEnumerable<KeyImageNote> reportKins = kins.Where(kin => kin.DocTitle.CodingId.CodeValue == CODE_VALUE_FOR_REPORT_ATTACHMENT);
        if (reportKins.Count() == 0)
        {
           if (null != clearKeyImagesHandler)
           {
            clearKeyImagesHandler();
           }
        }
        else
        {
         if (updateKeyImageNoteHandler !=null)
         {
            updateKeyImageNoteHandler(reportKins);
         }
        }

        // An exception between suspend and here skips resume; it is logged and rethrown.
        if (resumeLayoutHandler != null) {
          resumeLayoutHandler();
        }
      }
      catch (Exception ex)
      {
        log.Error("UpdateKeyImageNotes: " + ex);
        throw ex;
      }
    }

    /// <summary>
    /// Layout events are raised only when a refresh subscriber exists, so suspend and resume always
    /// come as a pair around the refresh.
    /// </summary>
    public void RefreshKeyImageNotesInView()
    {
      
        if (refreshKeyImageNotesInViewHandler != null) {
          if (suspendLayoutHandler != null) {
            suspendLayoutHandler();
          }
          refreshKeyImageNotesInViewHandler();
          if (resumeLayoutHandler != null) {
            resumeLayoutHandler();
          }
        }
    }

    /// <summary>
    /// Shows a note's description, title and observers in a dialog, and in edit mode saves a
    /// changed description. Only the first IMAGE_ELEMENT and its first DOCUMENT_TITLE's KosdRef
    /// choose the note.
    /// </summary>
    public void ViewOrEditKeyImageNoteDescription(GlobalStudyId gsid, string imagesXmlParam, bool readOnly)
    {
      if (gsid == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("KeyImageController::ViewOrEditKeyImageNoteDescription: global study id is null");

        return;
      }

      if (string.IsNullOrEmpty(imagesXmlParam))
      {
        if (log.IsDebugEnabled)
          log.Debug("KeyImageController::ViewOrEditKeyImageNoteDescription: imagesXml is null");

        return;
      }

      XElement root = XElement.Parse(imagesXmlParam);
      XElement imageNode = root.Element("IMAGE_ELEMENT");
      if (imageNode == null)
      {
        log.Error("KeyImageController::ViewOrEditKeyImageNoteDescription: no image information available. " + imagesXmlParam);

        return;
      }

      XElement msgDocTitle = imageNode.Element("DOCUMENT_TITLE");
      if (msgDocTitle == null)
      {
        log.Error("KeyImageController::ViewOrEditKeyImageNoteDescription: no document title available. " + imagesXmlParam);

        return;
      }

      XAttribute kosdRefAtt =  msgDocTitle.Attribute("KosdRef");
      if (kosdRefAtt == null)
      {
        log.Error("KeyImageController::ViewOrEditKeyImageNoteDescription: No kosdRef avaialable. " + imagesXmlParam);

        return;
      }
      KeyImageNote kinFromModel = null;
      // A non-numeric KosdRef throws FormatException to the caller.
      long kosdRef = Convert.ToInt64(kosdRefAtt.Value);
      // This should hit first before going to the server. Will not occur unless something bad happened with thumbnails.
      foreach (KeyImageNote kin in keyImageModel.GetKeyImageNotes())
      {
        if (kin.KosdRef == kosdRef)
        {
          kinFromModel = kin;
          break;
        }
      }

      // Falls back to a server lookup when the model doesn't hold the note; a failed lookup is
      // logged there and gives null.
      if (kinFromModel == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("KeyImageController::ViewOrEditKeyImageNoteDescription: could not find key image note in the model, trying to retrieve it from the server.");
        kinFromModel = GetKINFromServer(kosdRef, gsid);
      }

      if (kinFromModel == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("KeyImageController::ViewOrEditKeyImageNoteDescription: cannot find key image note for kosdRef: " + kosdRef + ", nothing to update.");
        return;
      }

      // Editing is refused for notes whose Source is not SOURCE_IMPAX, while read-only viewing is
      // allowed for any source.
      if (kinFromModel.Source != SOURCE_IMPAX && !readOnly)
      {
        GenericDialog.Show(keyImageView, LR.GetString("LR_KEY_IMAGE_NOTE_MODIFICATION_NOT_PERMITTED"),
             LR.GetString("LR_INFORMATION"),
             GenericDialog.GenericDialogButtons.OK,
             System.Windows.Forms.MessageBoxIcon.Information);

        return;
      }

      KINUtilities util = new KINUtilities();
      string observersStr = util.getObserversForDisplay(kinFromModel.KeyObjectOwners);
      // The title shown joins title and modifier with "-", and observers come from the note's
      // owners.
      KINDescriptionForm kinDescriptionForm =   new KINDescriptionForm(readOnly)
                                                {
                                                  Description = kinFromModel.Description, 
                                                  DocTitle = DocumentTitleUtilities.GetTitleAndModifier(kinFromModel.DocTitle, "-"),
                                                  Observers = observersStr
                                                };
      kinDescriptionForm.Initialize();
      
      // In read-only mode the dialog result is ignored; otherwise any result other than Cancel
      // saves.
      if (readOnly)
      {
        kinDescriptionForm.ShowDialog();
      }
      else if (kinDescriptionForm.ShowDialog() != System.Windows.Forms.DialogResult.Cancel)
      {
        // Writes the new description onto the note object found above, which may be the model's
        // own instance, before sending the update.
        kinFromModel.Description = kinDescriptionForm.Description;
        UpdateKeyImageNoteDescription(kinFromModel);
      }

      // The form is disposed on both paths once its dialog has closed.
      kinDescriptionForm.Dispose();
    }

    /// <summary>
    /// Asks the key object service to flag the given notes for publishing. A null or empty list
    /// sends nothing, and service errors are logged and not thrown.
    /// </summary>
    public void MakeKosdNeedPublishing(List<long> kosdRefArray)
    {
      try
      {
        KeyObjectService kosdService = new KeyObjectService(LoginSessionManager.GetDefaultSession())
                                       {
                                         Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
                                       };

        if (kosdRefArray != null && kosdRefArray.Count > 0)
        {
          kosdService.MakeKosdNeedPublishing(kosdRefArray);
        }
      }
      catch (Exception ex)
      {
        log.Error("KeyImageController::MakeKosdNeedPublishing(): could not issue MakeKosdNeedPublishing", ex);
      }
    }
    /// <summary>
    /// Rebuilds the note described by the series XML, with key object refs taken from the server,
    /// and starts a publish job for it. Proxy creation and job errors are caught and logged
    /// separately, so the caller never sees an exception.
    /// </summary>
    public void PublishKeyImageNotes(long kosdRef, string accessionNumber, GlobalStudyId gsid, string keyImageSeriesXml)
    {
      KeyObjectService kosdService;
      try
      {
        kosdService = new KeyObjectService(LoginSessionManager.GetDefaultSession())
        {
          Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
        };
      }
      catch (Exception ex)
      {
        log.Error("KeyImageController::PublishKeyImageNotes(): could not connect to key object service proxy, ", ex);
        return;
      }

      try
      {
        List<KeyImageNote> keyImageNoteList = new List<KeyImageNote>();
        // The XML must describe exactly one document title; zero or several titles log an error
        // and no job is created.
        DeserializeKeyImageSeriesXml(gsid, keyImageSeriesXml, keyImageNoteList);
        //hack: consider always ONE, don't make it generic
        if (keyImageNoteList.Count != 1)
        {
          log.Error("KeyImageController::PublishKeyImageNotes(): it should be exactly 'ONE' document title ");
        }
         else
        {
          kosdService.CreateKosdJob(accessionNumber, kosdRef, keyImageNoteList[0]);
        }   
      }
      catch (Exception ex)
      {
        log.Error("KeyImageController::PublishKeyImageNotes(): could not issue CreateKosdJob for study with accession number: " + 
                  accessionNumber + ", KOSDRef: " + kosdRef + ", ", 
                  ex);
      }
    }

    /// <summary>
    /// Appends one note per known, distinct document title in the XML to the caller's list. Each
    /// image's key object ref is taken from the matching server note, and a message may be shown to
    /// the user for each image.
    /// </summary>
    public void DeserializeKeyImageSeriesXml(GlobalStudyId gsid, string keyImageSeriesXml, List<KeyImageNote> keyImageNoteList)
    {
      XElement root = XElement.Parse(keyImageSeriesXml);

      IEnumerable<XElement> kins = root.Elements("IMAGE_ELEMENT").Elements("DOCUMENT_TITLE")
                                             .Where(item => item.Attributes().Count() > 0)
                                             .Distinct(new DocumentTitleElementComparer());


      List<KeyImageNote> kinFromServerList;
      // The server is queried only when the XML holds at least one title; otherwise the list is
      // left unchanged.
      if (kins.Count() > 0)
      {
          kinFromServerList = GetAllKINsFromServer(gsid);
      }
      else
      {
          log.Error("KeyImageController::DeserializeKeyImageSeriesXml(): no KINs for study: " + gsid);

          return;
      }

      foreach (XElement docTitle in kins)
      {
        string codingScheme = docTitle.Attribute("CodingScheme") != null ? docTitle.Attribute("CodingScheme").Value : string.Empty;
        string codeValue = docTitle.Attribute("CodeValue") != null ? docTitle.Attribute("CodeValue").Value : string.Empty;
        string modifierCodingScheme = docTitle.Attribute("ModifierCodingScheme") != null ? docTitle.Attribute("ModifierCodingScheme").Value : string.Empty;
        string modifierCodeValue = docTitle.Attribute("ModifierCodeValue") != null ? docTitle.Attribute("ModifierCodeValue").Value : string.Empty;

        // Titles not found in configuration are skipped, so they add no note.
        DocumentTitle dt = GetDocumentTitle(codingScheme, codeValue, modifierCodingScheme, modifierCodeValue);
        if (dt == null)
          continue;
        IEnumerable<XElement> imageNodeList = root.Elements("IMAGE_ELEMENT").Where(item => item.Elements("DOCUMENT_TITLE").Contains(docTitle, new DocumentTitleElementComparer()));
        if (imageNodeList.Count() < 1)
        {

          log.Error("KeyImageController::DeserializeKeyImageSeriesXml(): no image information available. " + keyImageSeriesXml);

          continue;
        }

        List<KeyImage> imagesList = new List<KeyImage>();
        KeyImageNote kin2 = new KeyImageNote
        {
          Description = "",
          LanguageCodeValue = CultureInfo.CurrentUICulture.Name,
          LanguageCodeMeaning = CultureInfo.CurrentUICulture.EnglishName,
          LanguageCodingScheme = LANGUAGE_CODING_SCHEME,
          DocTitle = dt,
          GSID = gsid
        };

        KeyObjectOwner owner = new KeyObjectOwner
        {
          User = LoginSessionManager.GetDefaultSession().UserId,
          UserGuid = LoginSessionManager.GetDefaultSession().UserName,
          Role = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Name
        };

        kin2.KeyObjectOwners.Add(owner);

        foreach (XElement imageNode in imageNodeList)
        {
          // Series UID here comes only from originated_series_uid, without the series_uid fallback
          // in extractSeriesUid, and ko_ref is read so images can be matched by key object ref.
          KeyImage ki = new KeyImage()
          {
            GlobalStudyId = gsid,
            SeriesUid = imageNode.Attribute("originated_series_uid") != null ? imageNode.Attribute("originated_series_uid").Value : string.Empty,
            ImageUid = imageNode.Attribute("image_uid") != null ? imageNode.Attribute("image_uid").Value : string.Empty,
            SopClassUid = imageNode.Attribute("sop_class_uid") != null ? imageNode.Attribute("sop_class_uid").Value : string.Empty,
            ImageNumber = imageNode.Attribute("image_number") != null ? imageNode.Attribute("image_number").Value : string.Empty,
            IsMultiFrameImage = imageNode.Attribute("is_multiframe") != null ? imageNode.Attribute("is_multiframe").Value == "T" : false,
            FrameNumber = imageNode.Attribute("frame_number") != null ? Convert.ToInt32(imageNode.Attribute("frame_number").Value) : 0,
            ObjectRef = imageNode.Attribute("object_ref") != null ? Convert.ToInt64(imageNode.Attribute("object_ref").Value) : 0,
            KeyObjectRef = imageNode.Attribute("ko_ref") != null ? Convert.ToInt64(imageNode.Attribute("ko_ref").Value) : 0
          };


          string kosdGSPSInstanceUid = imageNode.Attribute("ko_gsps_sop_instance_uid") != null ? imageNode.Attribute("ko_gsps_sop_instance_uid").Value : null;
          string kosdGSPSClassUid = imageNode.Attribute("ko_gsps_sop_class_uid") != null ? imageNode.Attribute("ko_gsps_sop_class_uid").Value : null;
          if (!string.IsNullOrEmpty(kosdGSPSInstanceUid) && !string.IsNullOrEmpty(kosdGSPSClassUid))
          {
            KeyImage.GSPSObject gsps = new KeyImage.GSPSObject { SopInstanceUid = kosdGSPSInstanceUid, SopClassUid = kosdGSPSClassUid };
            ki.Gsps = gsps;
          }
          
          // The owner is added only when not already present, so the note keeps one owner entry.
          if (!kin2.KeyObjectOwners.Contains(owner))
            kin2.KeyObjectOwners.Add(owner);

          // Finds the note that holds this image by key object ref; when the image belongs to no
          // note or only to a third-party note, a message is shown and the image is skipped.
          KeyImageNote kinFromServer = GetKINToPublish(kinFromServerList, ki, dt);
          if (kinFromServer == null)
          {
            if (log.IsDebugEnabled)
              log.Debug("KeyImageController::DeserializeKeyImageSeriesXml(): cannot find key image note, shall continue with the rest");
            continue;
          }

          // Replaces the image's key object ref with the server's, matching on image UID and frame
          // number; if nothing matches, the XML value stays.
          foreach (KeyImage imageFromServer in kinFromServer.KeyImages)
          {
              if (imageFromServer.ImageUid == ki.ImageUid && imageFromServer.FrameNumber == ki.FrameNumber)
              {
                  ki.KeyObjectRef = imageFromServer.KeyObjectRef;
                  break;
              }
          }

          kin2.KeyImages.Add(ki);
          // Each added image sets the note's KosdRef, so when images fall in different notes the
          // last one decides.
          kin2.KosdRef = kinFromServer.KosdRef;

          imagesList.Add(ki);
        }

        // A note is added for every processed title, even when none of its images matched, as long
        // as the list doesn't already contain an equal note.
        if (!keyImageNoteList.Contains(kin2))
        {
          keyImageNoteList.Add(kin2);
        }
      }
    }

    /// <summary>
    /// Prefers originated_series_uid, then series_uid, and gives an empty string when both are
    /// absent.
    /// </summary>
    public string extractSeriesUid(XElement imageElement)
    {
        string seriesUid = string.Empty;
        if (imageElement.Attribute("originated_series_uid") != null)
        {
            seriesUid = imageElement.Attribute("originated_series_uid").Value;
        }
        else if (imageElement.Attribute("series_uid") != null)
        {
            seriesUid = imageElement.Attribute("series_uid").Value;
        }
        return seriesUid;
    }

    /// <summary>
    /// The model raises this off the UI thread; BeginInvoke queues RefreshStudy on the view's
    /// thread without waiting.
    /// </summary>
    public void keyImageModel_refreshStudy(string studyUid)
    {
      keyImageView.BeginInvoke(new KeyImageModel.RefreshStudy(RefreshStudy), new object[] {studyUid});
    }

    /// <summary>
    /// Raises a top-most text area event with true before the refresh and false in finally, so the
    /// pair balances even when the display controller throws.
    /// </summary>
    public void RefreshStudy(string studyUid)
    {
      ApplicationEventArgs args = new TopMostTextAreaEventArgs(true);
      FireApplicationEvent(this, args);
      try
      {
        if (displayController != null)
          displayController.RefreshStudy(studyUid);
      }
      catch (Exception e)
      {
        ExceptionLogger.LogException(e, "RefreshStudy(): could not refresh study: " + studyUid, true, true);
      }
      finally
      {
        args = new TopMostTextAreaEventArgs(false);
        FireApplicationEvent(this, args);
      }
    }

    /// <summary>
    /// Posts the display controller's method to the view's thread and returns at once; nothing is
    /// sent without a display controller.
    /// </summary>
    public void NotifyViewerWithKosdPublishing(string studyUid, long kosdRef, bool publishRequired)
    {
      if (displayController != null)
      {
        keyImageView.BeginInvoke(new KeyImageModel.NotifyViewerWithKosdPublishing(displayController.NotifyViewerWithKosdPublishing), new object[] { studyUid, kosdRef, publishRequired });
      }
    }
 
    /// <summary>
    /// Same marshalling as above, posting the document title strings to the display controller on
    /// the view's thread.
    /// </summary>
    public void AccumulateKoPresStateInfo(string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue)
    {
      if (displayController != null)
      {
        keyImageView.BeginInvoke(new KeyImageModel.AccumulateKoPresStateInfo(displayController.AccumulateKoPresStateInfo), new object[] { kosdDocumentTitleScheme, kosdDocumentTitleValue, kosdDocumentTitleModifierScheme, kosdDocumentTitleModifierValue });
      }
    }

    #region Can't implement these properly, but need to do the interface EXACTLY.  This is not the solution...

    //Can't implement these, don't go to the viewer.
    void IKeyImage.PopulateInsertedKeyImageMarkupDoc(GlobalStudyId gsid, string seriesUid, long imageRef, int frameNumber, string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue, string kosdSopInstanceUid, string kosdSupersededSopInstanceUid)
    {

    }

    /// <summary>
    /// Empty explicit implementations: calls made through the IKeyImage interface do nothing, while
    /// the public ShowKeyImage above uses a different signature.
    /// </summary>
    void IKeyImage.ShowKeyImage(GlobalStudyId gsid, long seriesRef, string imageUid, int frameNumber)
    {

    }

    #endregion

    /// <summary>
    /// Empty as well; markup removal goes to the display controller through
    /// RemoveDeletedKeyImageNoteMarkupDoc and RemoveKeyImage.
    /// </summary>
    void IKeyImage.RemoveDeletedKeyImageMarkupDoc(GlobalStudyId gsid, string seriesUid, long imageRef, int frameNumber, string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue, string kosdSopInstanceUid, string kosdSupersededSopInstanceUid)
    {

    }

    /// <summary>
    /// Passes the image request straight to the display controller on the caller's thread.
    /// </summary>
    void IKeyImage.GetKeyImage(GlobalStudyId gsid, long koRef, int imageSize)
    {
        if (displayController !=null)
        {
            displayController.GetKeyImage(gsid, koRef, imageSize);
        }
    }

    /// <summary>
    /// Clears the model's notes; before Initialize or after ShutDown it does nothing.
    /// </summary>
    void IKeyImage.ClearKeyImage()
    {
        if (keyImageModel != null)
        {
            keyImageModel.ClearModel();
        }
    }
    public delegate void KeyImageArrivedDelegate(long keyObjectRef, System.Drawing.Image img);
    public delegate void AddKeyImageToTeachingFileEventHandler(GlobalStudyId gsid, string imageId);
    public delegate void ExportKeyImageEventHandler(GlobalStudyId gsid, long koRef);
    public delegate void SuspendLayoutDelegate();
    public delegate void ResumeLayoutDelegate();
    public delegate void ClearKeyImages();
    public delegate void UpdateKeyImageNoteDelegate(IEnumerable<KeyImageNote> keyImageNotes);
    public delegate void RefreshKeyImageNotesInViewDelegate();
    /// <summary>
    /// Has the same signature as the IKeyImage markup-removal method, so BeginInvoke can post the
    /// display controller's method with an object array of arguments.
    /// </summary>
    public delegate void RemoveDeletedKeyImageMarkupDoc(GlobalStudyId gsid, string seriesUid, long imageRef, int frameNumber, string kosdDocumentTitleScheme, string kosdDocumentTitleValue, string kosdDocumentTitleModifierScheme, string kosdDocumentTitleModifierValue, string kosdSopInstanceUid, string kosdSupersededSopInstanceUid);

    #endregion

    #region Private Methods

    /// <summary>
    /// Returns the correct key image note to add an image to.
    /// </summary>
    /// <param name="gsid">Study GSID to locate a key image note for.</param>
    /// <param name="dt">Document title to locate a key image note for.</param>
    /// <returns>The one (most recent if multiple exist) key image note matching the params.</returns>
    private static KeyImageNote GetKINToAddTo(GlobalStudyId gsid, DocumentTitle dt)
    {
      // A single match is used only if it is local. With several matches, the list is sorted
      // oldest first and the last local note wins, so the newest local note is chosen. For
      // example, local notes at 09:00 and 10:00 on the same date plus a third-party note at 11:00
      // give the 10:00 note; a lone third-party match gives null.
      List<KeyImageNote> sourceKeyImageNoteList = GetMatchingKINs(gsid, dt);

      KeyImageNote kin = null;
      if (sourceKeyImageNoteList.Count == 1 && sourceKeyImageNoteList[0].Source == SOURCE_IMPAX)
      {
        kin = sourceKeyImageNoteList[0];
      }
      else if (sourceKeyImageNoteList.Count > 1)
      {
        // Orders by date, and by time only when the dates are equal.
        sourceKeyImageNoteList.Sort(delegate(KeyImageNote k1, KeyImageNote k2)
        {
          int dateOrder = k1.ContentDate.CompareTo(k2.ContentDate);
          return dateOrder != 0 ? dateOrder : k1.ContentTime.CompareTo(k2.ContentTime);
        });

        foreach (KeyImageNote k in sourceKeyImageNoteList)
        {
          if (k.Source == SOURCE_IMPAX)
          {
            kin = k;
          }
        }
      }

      return kin;
    }

    /// <summary>
    /// Matches notes on title scheme and code value. A title with no selected modifiers matches
    /// only notes without modifiers; otherwise a note matches if any of its modifiers equals the
    /// title's first selected modifier. Gives null when the service call fails.
    /// </summary>
    private static List<KeyImageNote> GetMatchingKINs(GlobalStudyId gsid, DocumentTitle dt)
    {
      List<KeyImageNote> keyImageNoteList;
        KeyObjectService kosdService = new KeyObjectService(LoginSessionManager.GetDefaultSession())
                                       {
                                         Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
                                       };
      try
      {
        keyImageNoteList = kosdService.GetKeyImageNotesForStudy(gsid);
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, "GetMatchingKINs() (I): could not get list of KINs for study: " + gsid, true, true);
        return null;
      }

      List<KeyImageNote> results = new List<KeyImageNote>();
      foreach (KeyImageNote k in keyImageNoteList)
      {
        if (k.DocTitle.CodingId.CodeValue == dt.CodingId.CodeValue &&
            k.DocTitle.CodingId.CodingScheme == dt.CodingId.CodingScheme)
        {
          if ((dt.SelectedModifiers == null || dt.SelectedModifiers.Count == 0))
          {
            if (k.DocTitle.SelectedModifiers == null || k.DocTitle.SelectedModifiers.Count == 0)
            {
              results.Add(k);
            }
          }
          else
          {
            List<CodingId> list = k.DocTitle.SelectedModifiers;
            if (list != null)
            {
              foreach (CodingId modifier in list)
              {
                if (modifier.CodeValue == dt.SelectedModifiers[0].CodeValue && modifier.CodingScheme == dt.SelectedModifiers[0].CodingScheme)
                {
                  results.Add(k);
                }
              }
            }
          }
        }
      }
      return results;
    }

    /// <summary>
    /// Shows a message on the view when the image is in no note, or only in third-party notes, and
    /// returns null in both cases. Otherwise returns the newest local note holding the image.
    /// </summary>
    private KeyImageNote GetKINToPublish(List<KeyImageNote> kins, KeyImage ki, DocumentTitle dt)
    {
      bool belongsKIN = false, thirdParty = false;
      KeyImageNote kinToModify = null;

      DetermineKinToModify(kins, ki, out belongsKIN, out thirdParty, out kinToModify);

      if (!belongsKIN)
      {
        string docTitle = dt.CodingId.LRConstant != "" ? LR.GetString(dt.CodingId.LRConstant) : dt.CodingId.CodeMeaning;
        GenericDialog.Show(keyImageView, LR.GetString("LR_IMAGE_NOT_IN_KEY_IMAGE_NOTE_WITH_DOCUMENT_TITLE_BLAH", docTitle),
                           LR.GetString("LR_INFORMATION"),
                           GenericDialog.GenericDialogButtons.OK,
                           System.Windows.Forms.MessageBoxIcon.Information);
      }

      if (thirdParty)
      {
        GenericDialog.Show(keyImageView, LR.GetString("LR_KEY_IMAGE_NOTE_MODIFICATION_NOT_PERMITTED"),
                           LR.GetString("LR_INFORMATION"),
                           GenericDialog.GenericDialogButtons.OK,
                           System.Windows.Forms.MessageBoxIcon.Information);
      }

      return kinToModify;
    }

    /// <summary>
    /// Creates a service proxy for the default session and gives the study's notes, or null after
    /// logging a service error.
    /// </summary>
    private static List<KeyImageNote> GetAllKINsFromServer(GlobalStudyId gsid)
    {
        KeyObjectService kosdService = new KeyObjectService(LoginSessionManager.GetDefaultSession())
                                       {
                                         Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
                                       };
        List<KeyImageNote> keyImageNoteList;

      try
      {
        keyImageNoteList = kosdService.GetKeyImageNotesForStudy(gsid);
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, "GetAllKINsFromServer() : could not get list of KINs for study: " + gsid, true, true);
        // Null on a service error.
        return null;
      }
      return keyImageNoteList;
    }

    /// <summary>
    /// With one note, uses ContainsKeyImage and accepts it only if local. With several notes, sorts
    /// the caller's list in place oldest first and checks key object refs, so the newest local note
    /// holding the image is chosen. thirdPartyKIN stays true only while no local note holding it
    /// has been found.
    /// </summary>
    private static void DetermineKinToModify(List<KeyImageNote> keyImageNoteList, KeyImage keyImageToCompare, out bool belongsToKIN, out bool thirdPartyKIN, out KeyImageNote kinToModify)
    {
      belongsToKIN = false;
      thirdPartyKIN = false;
      kinToModify = null;

      if (keyImageNoteList.Count == 1)
      {
        if (keyImageNoteList[0].ContainsKeyImage(keyImageToCompare))
        {
          belongsToKIN = true;

          if (keyImageNoteList[0].Source == SOURCE_IMPAX)
          {
            kinToModify = keyImageNoteList[0];
          }
          else
          {
            thirdPartyKIN = true;
          }
        }
      }
      else if (keyImageNoteList.Count > 1)
      {
        keyImageNoteList.Sort(delegate(KeyImageNote k1, KeyImageNote k2)
        {
          int dateOrder = k1.ContentDate.CompareTo(k2.ContentDate);
          return dateOrder != 0 ? dateOrder : k1.ContentTime.CompareTo(k2.ContentTime);
        });

        foreach (KeyImageNote k in keyImageNoteList)
        {
          if (KeyNoteContains(k, keyImageToCompare))
          {
            belongsToKIN = true;

            if (k.Source == SOURCE_IMPAX)
            {
              kinToModify = k;
              thirdPartyKIN = false;
            }
            else
            {
              if (kinToModify == null)
                thirdPartyKIN = true;
            }
          }
        }
      }
    }

    /// <summary>
    /// Matches only on KeyObjectRef, so images built with no ko_ref attribute carry a default ref
    /// that is compared like any other.
    /// </summary>
    private static bool KeyNoteContains(KeyImageNote keyImageNote, KeyImage keyImage)
    {

      foreach (KeyImage ki in keyImageNote.KeyImages)
      {
        if (ki.KeyObjectRef == keyImage.KeyObjectRef)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Same newest-local selection as GetKINToAddTo, but matching on title strings from the XML
    /// instead of a DocumentTitle.
    /// </summary>
    private static KeyImageNote GetLatestKIN(GlobalStudyId gsid, string codingScheme, string codeValue, string modifierCodingScheme, string modifierCodeValue)
    {
      List<KeyImageNote> sourceKeyImageNoteList = GetMatchingKINs(gsid, codingScheme, codeValue, modifierCodingScheme, modifierCodeValue);

      KeyImageNote kin = null;
      if (sourceKeyImageNoteList.Count == 1 && sourceKeyImageNoteList[0].Source == SOURCE_IMPAX)
      {
        kin = sourceKeyImageNoteList[0];
      }
      else if (sourceKeyImageNoteList.Count > 1)
      {
        // Orders by date, and by time only when the dates are equal.
        sourceKeyImageNoteList.Sort(delegate(KeyImageNote k1, KeyImageNote k2)
        {
          int dateOrder = k1.ContentDate.CompareTo(k2.ContentDate);
          return dateOrder != 0 ? dateOrder : k1.ContentTime.CompareTo(k2.ContentTime);
        });

        foreach (KeyImageNote k in sourceKeyImageNoteList)
        {
          if (k.Source == SOURCE_IMPAX)
          {
            kin = k;
          }
        }
      }

      return kin;
    }

    /// <summary>
    /// If either modifier string is empty, only notes without modifiers match; otherwise a note
    /// matches when any of its modifiers has both the given scheme and value. Gives null when the
    /// service call fails.
    /// </summary>
    private static List<KeyImageNote> GetMatchingKINs(GlobalStudyId gsid, string codingScheme, string codeValue, string modifierCodingScheme, string modifierCodeValue)
    {
        KeyObjectService kosdService = new KeyObjectService(LoginSessionManager.GetDefaultSession())
                                       {
                                         Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
                                       };
      List<KeyImageNote> keyImageNoteList;
      try
      {
        keyImageNoteList = kosdService.GetKeyImageNotesForStudy(gsid);
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, "GetMatchingKINs(): could not get list of KINs for study: " + gsid, true, true);
        return null;
      }

      List<KeyImageNote> results = new List<KeyImageNote>();
      foreach (KeyImageNote k in keyImageNoteList)
      {
        if (k.DocTitle.CodingId.CodeValue == codeValue && k.DocTitle.CodingId.CodingScheme == codingScheme)
        {
          if ( (string.IsNullOrEmpty(modifierCodingScheme) || string.IsNullOrEmpty(modifierCodeValue)) )
          {
            if (k.DocTitle.SelectedModifiers == null || k.DocTitle.SelectedModifiers.Count <= 0)
            {
              results.Add(k);
            }
          }
          else
          {
            List<CodingId> list = k.DocTitle.SelectedModifiers;
            if (list != null && list.Count>0)
            {
              foreach (CodingId modifier in list)
              {
                if (modifier.CodeValue == modifierCodeValue && modifier.CodingScheme == modifierCodingScheme)
                {
                    results.Add(k);
                }
              }
            }
          }
        }
      }
      return results;
    }

    /// <summary>
    /// Posts UpdateKeyImageNotes to the view's thread after each model update; after ShutDown both
    /// fields are null and the notice is ignored.
    /// </summary>
    private void keyImageModel_KeyImageUpdatedEvent()
    {
      if (keyImageView != null && keyImageModel != null)
      {
        keyImageView.BeginInvoke(new KeyImageModel.KeyImageUpdatedEventHandler(UpdateKeyImageNotes), new object[] { });
      }
    }

    /// <summary>
    /// Reads the title's scheme and value and its first selected modifier, or empty strings when
    /// there is none. A null title leaves all four ref arguments as the caller set them.
    /// </summary>
    private static void GetDocumentTitleCodingStrings(DocumentTitle docTitle,
                                                       ref string codingScheme, ref string codeValue,
                                                       ref string modifierCodingScheme, ref string modifierCodeValue)
    {
      if (docTitle == null)
      {
        log.Error("GetDocumentTitleCodingStrings(): documentTitle is NULL. Can't get documentTitle coding strings");
        return;
      }

      if (docTitle.SelectedModifiers != null && docTitle.SelectedModifiers.Count > 0)
      {
        modifierCodingScheme = docTitle.SelectedModifiers[0].CodingScheme;
        modifierCodeValue = docTitle.SelectedModifiers[0].CodeValue;
      }
      else
      {
        modifierCodingScheme = "";
        modifierCodeValue = "";
      }

      codingScheme = docTitle.CodingId.CodingScheme;
      codeValue = docTitle.CodingId.CodeValue;
    }

    /// <summary>
    /// Wrapper method to retrieve a key image note from a server based on kosdRef and GSID.
    /// </summary>
    /// <param name="kosdRef">Unique ID for the kosd to retrieve key image note by.</param>
    /// <param name="gsid">GSID of the study to get key image note for.</param>
    /// <returns>A key image note that is retrieved from the Web Service.</returns>
    private static KeyImageNote GetKINFromServer(long kosdRef, GlobalStudyId gsid)
    {
      KeyObjectService kosdService = new KeyObjectService(LoginSessionManager.GetDefaultSession())
                                     {
                                       Url = ApplicationConfiguration.GetServiceUri("KeyObjectWebService").ToString()
                                     };
      try
      {
        return kosdService.GetKeyImageNote(kosdRef, gsid);
      }
      catch (Exception ex)
      {
        ExceptionLogger.LogException(ex, "GetKINFromServer() : could not get the KIN for kosdRef: " +kosdRef, true, true);
        return null;
      }
    }

    /// <summary>
    /// Posts one markup removal per image to the display controller on the view's thread, all with
    /// the note's title strings and SOP UIDs. The model also calls it through the event subscribed
    /// in Initialize.
    /// </summary>
    private void RemoveDeletedKeyImageNoteMarkupDoc(KeyImageNote kin)
    {
      if (displayController != null)
      {
        string kosdDocumentTitleScheme = "";
        string kosdDocumentTitleValue = "";
        string kosdDocumentTitleModifierScheme = "";
        string kosdDocumentTitleModifierValue = "";

        KeyImageController.GetDocumentTitleCodingStrings(kin.DocTitle, ref kosdDocumentTitleScheme, ref kosdDocumentTitleValue, 
                                                         ref kosdDocumentTitleModifierScheme, ref kosdDocumentTitleModifierValue);
        foreach (KeyImage ki in kin.KeyImages)
        {
          keyImageView.BeginInvoke(new KeyImageController.RemoveDeletedKeyImageMarkupDoc(displayController.RemoveDeletedKeyImageMarkupDoc),
                                                                                         new object[] { ki.GlobalStudyId, ki.SeriesUid, ki.ObjectRef, ki.FrameNumber, kosdDocumentTitleScheme, kosdDocumentTitleValue,
                                                                                                        kosdDocumentTitleModifierScheme, kosdDocumentTitleModifierValue,
                                                                                                        kin.SopInstanceUid, kin.SupersededSopInstanceUid });
        }
      }
    }

    /// <summary>
    /// Builds a note holding only the image elements named for deletion, with the title and SOP
    /// UIDs copied from the server note. The GSPS attributes read here are gsps_sop_instance_uid
    /// and gsps_sop_class_uid, without the ko_ prefix the add paths use.
    /// </summary>
    private KeyImageNote CreateKINForDeletion(long kosdRef, GlobalStudyId gsid, KeyImageNote sourceKin, IEnumerable imageNodeList)
    {
      KeyImageNote kin = new KeyImageNote
      {
        KosdRef = kosdRef,
        Description = "",
        LanguageCodeValue = CultureInfo.CurrentUICulture.Name,
        LanguageCodeMeaning = CultureInfo.CurrentUICulture.EnglishName,
        LanguageCodingScheme = LANGUAGE_CODING_SCHEME,
        DocTitle = sourceKin.DocTitle,
        GSID = gsid
       ,SopInstanceUid =  sourceKin.SopInstanceUid,
        SupersededSopInstanceUid = sourceKin.SupersededSopInstanceUid
      };

      KeyObjectOwner owner = new KeyObjectOwner
      {
        User = LoginSessionManager.GetDefaultSession().UserId,
        UserGuid = LoginSessionManager.GetDefaultSession().UserName,
        Role = LoginSessionManager.GetDefaultSession().LoginResult.Roles[0].Name
      };

      kin.KeyObjectOwners.Add(owner);

      // The list is non-generic, so foreach casts each item to XElement; a non-element item would
      // throw InvalidCastException.
      foreach (XElement imageNode in imageNodeList)
      {
        KeyImage ki = new KeyImage()
        {
          GlobalStudyId = gsid,
          SeriesUid = imageNode.Attribute("originated_series_uid") != null ? imageNode.Attribute("originated_series_uid").Value : string.Empty,
          ImageUid = imageNode.Attribute("image_uid") != null ? imageNode.Attribute("image_uid").Value : string.Empty,
          SopClassUid = imageNode.Attribute("sop_class_uid") != null ? imageNode.Attribute("sop_class_uid").Value : string.Empty,
          ImageNumber = imageNode.Attribute("image_number") != null ? imageNode.Attribute("image_number").Value : string.Empty,
          KeyObjectRef = imageNode.Attribute("ko_ref") != null ? Convert.ToInt64(imageNode.Attribute("ko_ref").Value) : 0,
          IsMultiFrameImage = imageNode.Attribute("is_multiframe") != null ? imageNode.Attribute("is_multiframe").Value == "T" : false,
          FrameNumber = imageNode.Attribute("frame_number") != null ? Convert.ToInt32(imageNode.Attribute("frame_number").Value) : 0,
          ObjectRef = imageNode.Attribute("object_ref") != null ? Convert.ToInt64(imageNode.Attribute("object_ref").Value) : 0
        };


        string kosdGSPSInstanceUid = imageNode.Attribute("gsps_sop_instance_uid") != null ? imageNode.Attribute("gsps_sop_instance_uid").Value : null;
        string kosdGSPSClassUid = imageNode.Attribute("gsps_sop_class_uid") != null ? imageNode.Attribute("gsps_sop_class_uid").Value : null;

        if (!string.IsNullOrEmpty(kosdGSPSInstanceUid) && !string.IsNullOrEmpty(kosdGSPSClassUid))
        {
          KeyImage.GSPSObject gsps = new KeyImage.GSPSObject {SopInstanceUid = kosdGSPSInstanceUid, SopClassUid = kosdGSPSClassUid};
          ki.Gsps = gsps;
        }
        kin.KeyImages.Add(ki);
      }
      return kin;
    }
    #endregion


  /// <summary>
  /// Returns a list of all of the Key Notes from the configured names.  This does not utilize user
  /// profile settings!  This was added for the text editor to be able to see which key notes are available.
  /// </summary>
  public List<DocumentTitleIdentifier> AvailableDocumentTitles()
    {
      // Pairs every configured title with each of its configured modifiers, dropping pairs with
      // null codes. For example, a title with modifiers UNDEFINED and X gives two entries shown as
      // "Title" and "Title/X". The identifier keeps the modifier's scheme and value as configured,
      // UNDEFINED included, and its id is the hash of UniqueStr.
      var result = (from titles in ApplicationConfiguration.Current.DocumentTitles
                             from modifiers in titles.Modifiers

                             where
                               titles.CodingId.CodingScheme != null &&
                               titles.CodingId.CodeValue != null &&
                               modifiers.CodingScheme != null &&
                               modifiers.CodeValue != null

                             select new {dt = titles, codingId = modifiers})
                    .Select(e => new DocumentTitleIdentifier(UniqueStr(e.dt, e.codingId).GetHashCode(), e.dt.CodingId.CodingScheme, e.dt.CodingId.CodeValue, e.codingId.CodingScheme, e.codingId.CodeValue) { DocumentTitleDisplayString = DocumentTitleDisplayString(e.dt, e.codingId) })
                    .ToList();

      return result;
    }

    /// <summary>
    /// An UNDEFINED modifier meaning gives the title alone. Otherwise the result is
    /// "title/modifier", where the modifier is localized only when it has an LR constant, and the
    /// title is then plain CodeMeaning when the modifier has none.
    /// </summary>
    private static string DocumentTitleDisplayString(DocumentTitle dt, CodingId modifier)
    {
      if (modifier.CodeMeaning == UNDEFINED)
      {
        if (dt.CodingId.LRConstant != "")
          return LR.GetString(dt.CodingId.LRConstant);
        else
          return dt.CodingId.CodeMeaning;
      }
      else
      {
        // The title part uses the same empty check as the branch above.
        if (modifier.LRConstant != "")
          return (dt.CodingId.LRConstant != "" ? LR.GetString(dt.CodingId.LRConstant) : dt.CodingId.CodeMeaning) + "/" + LR.GetString(modifier.LRConstant);
        else
          return dt.CodingId.CodeMeaning + "/" + modifier.CodeMeaning;
      }
    }

    /// <summary>
    /// A title with modifier scheme A and value B gives the title's id, a colon and the modifier's
    /// id; if either modifier part is UNDEFINED, only the title's id is used.
    /// </summary>
    private static string UniqueStr(DocumentTitle dt, CodingId modifier)
    {
      if (modifier.CodingScheme == UNDEFINED || modifier.CodeValue == UNDEFINED)
        return dt.CodingId.UniqueIdStr;
      else
        return dt.CodingId.UniqueIdStr + ":" + modifier.UniqueIdStr;
    }

    /// <summary>
    /// Turns the user's favourite unique-id strings into identifiers by rebuilding each title and
    /// modifier pair and comparing its UniqueIdStr. Favourites that match nothing are dropped. When
    /// there are no favourites or none match, every available title is returned.
    /// </summary>
    public List<DocumentTitleIdentifier> FavoriteDocumentTitles()
    {
      System.Collections.ArrayList favorites = DocumentTitleUtilities.GetFavoriteCreationDocumentTitles();
      if (favorites == null || favorites.Count <= 0)
      {
        log.Debug("FavoriteDocumentTitles: No favorite document titles are configured for this user. Returning all available titles.");
        return AvailableDocumentTitles();
      }

      List<DocumentTitle> definedDocTitles = ApplicationConfiguration.Current.DocumentTitles;
      List<DocumentTitleIdentifier> results = new List<DocumentTitleIdentifier>();

      foreach (string uniqueIdStr in favorites)
      {
        if (uniqueIdStr == "IMPAX_SEPARATOR:0")
          continue;
        bool noRealModifier = false;
        foreach (DocumentTitle dt in definedDocTitles)
        {
          List<CodingId> modifiers = dt.Modifiers;
          foreach (CodingId modifier in modifiers)
          {
            string modifierCodingScheme = string.Empty;
            string modifierCodeValue = string.Empty;
            // A fresh title per pair keeps selected modifiers from piling up on the configured
            // title or on earlier copies.
            DocumentTitle titleCopy = new DocumentTitle(dt.CodingId);
            if (modifier.CodeMeaning != UNDEFINED)
            {
              CodingId cidCopy = modifier;
              titleCopy.AddSelectedModifier(cidCopy);
              modifierCodingScheme = modifier.CodingScheme;
              modifierCodeValue = modifier.CodeValue;
            }

            if (titleCopy.UniqueIdStr == uniqueIdStr)
            {
              // The first matching pair ends both loops for this favourite; an UNDEFINED modifier
              // is passed on as empty scheme and value strings.
              DocumentTitleIdentifier docTitle = new DocumentTitleIdentifier(dt.UniqueIdStr.GetHashCode(),
                dt.CodingId.CodingScheme, dt.CodingId.CodeValue,
                modifierCodingScheme, modifierCodeValue) { DocumentTitleDisplayString = DocumentTitleDisplayString(dt, modifier) };
              results.Add(docTitle);
              noRealModifier = true;
              break;
            }
          }
          if (noRealModifier)
            break;
        }
      }
      if (results.Count <= 0)
      {
        log.Debug("FavoriteDocumentTitles: Parsing the user's favorite document titles returned no matches. Returning all available titles.");
        return AvailableDocumentTitles();
      }
      return results;
    }

    /// <summary>
    /// Construct a document title.
    /// </summary>
    public static DocumentTitle GetDocumentTitle(string codingScheme, string codeValue,
                                                                string modifierCodingScheme, string modifierCodeValue)
    {
      // Any null argument, or no configured titles, gives null with no lookup.
      if (
           null == ApplicationConfiguration.Current.DocumentTitles ||
           null == codingScheme || null == codeValue ||
           null == modifierCodingScheme || null == modifierCodeValue
         )
      {
				log.Error("GetDocumentTitle:  invalid document title coding scheme and value ");
        return null;
      }

      DocumentTitle foundDocumentTitle = null;
      try
      {
        // First() throws when no configured title matches, and the catch below then gives null.
        DocumentTitle searchedDocumentTitle =
        ApplicationConfiguration.Current.DocumentTitles.Where(dt =>
               codingScheme == dt.CodingId.CodingScheme &&
               codeValue == dt.CodingId.CodeValue).First();

        if (null != searchedDocumentTitle)
        {
          foundDocumentTitle = new DocumentTitle(searchedDocumentTitle.CodingId);

          // Empty modifier strings are mapped to UNDEFINED, so the unmodified form of a title is
          // looked up as its UNDEFINED modifier entry.
          if (modifierCodingScheme == string.Empty)
          {
            modifierCodingScheme = UNDEFINED;
          }
          if (modifierCodeValue == string.Empty)
          {
            modifierCodeValue = UNDEFINED;
          }

          // If this First() throws, the title has already been built, so the catch returns the
          // bare title without a modifier instead of null.
          CodingId foundCodingId =
          searchedDocumentTitle.Modifiers.Where(codingId =>
                  modifierCodingScheme == codingId.CodingScheme &&
                  modifierCodeValue == codingId.CodeValue).First();

          if (null != foundCodingId)
          {
            // Only a real modifier is selected; the UNDEFINED entry leaves the title without
            // modifiers.
            if (modifierCodingScheme!= UNDEFINED && modifierCodeValue!= UNDEFINED)
            {
              foundDocumentTitle.AddSelectedModifier(foundCodingId);
            }
          }
        }
      }
      catch (Exception e)
      {
        log.Error("GetDocumentTitle: Error: " + e.Message);
      }

      return foundDocumentTitle;
    }

    /// <summary>
    /// Looks in the model first and then on the server, and fills both tooltip strings when the
    /// note is found. It gives false and leaves the ref strings unchanged when no note is found.
    /// </summary>
    public bool GetKinComment(GlobalStudyId gsid, long kosdRef, ref string kinCommentTooltipTitle, ref string kinCommentTooltip)
    {
      KeyImageNote kinFromModel=null;
      // This should hit first before going to the server. Will not occur unless something bad happened with thumbnails.
      foreach (KeyImageNote kin in keyImageModel.GetKeyImageNotes())
      {
        if (kin.KosdRef == kosdRef)
        {
          kinFromModel = kin;
          break;
        }
      }
      if (kinFromModel == null)
      {
        if (log.IsDebugEnabled)
          log.Debug("GetKinComment: The KIN should always be found in the model, didn't expect to get here.");
        kinFromModel = GetKINFromServer(kosdRef, gsid);
      }

      if (kinFromModel != null)
      {
        KINUtilities util = new KINUtilities();
        kinCommentTooltipTitle = util.getToolTipTitle(kinFromModel);
        kinCommentTooltip = util.getToolTip(kinFromModel);
        return true;
      }
      else
        return false;
    }

  }
}
