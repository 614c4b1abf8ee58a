/*
 * Wraps a natively allocated control window in a Windows Forms control that exposes patient and
 * study context, selection and compression settings, and many events that pass viewer activity on
 * to the host. The constructor allocates the native window object through Module1, gives it the
 * current compression type, and starts a Tcl script runner whose begin and end notifications are
 * raised again as this control's own events. Most members depend on the native pointer m_pCtrl:
 * when it is null, the accessors report an error and throw ObjectDisposedException, and the
 * compression setter skips the native update. Both disposal paths run Dispose_FreeFinal before the
 * base Control disposal.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using System.Xml.Schema;
using ZenlaDex;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Pacs.Instrumentation;
using Quatenex.Healthcare.Impax.Integrations.GenericImaging;
using ZenlaDex.Pacs.Data.ImportExportCommon;
using ZenlaDex.Pacs.Data.DataMapping;
using ZenlaDex.Pacs.Data;
using System.Security.Cryptography.X509Certificates;
//## BEGIN NAMESPACE
namespace ZenlaDex.Pacs.ImageDisplay
{
public partial class StudyImageViewer : Control, ISelection, IThumbnail, ICustomization, IThumbnailAffineTransform, IExportFactory
{
    #region Events

    /// <summary>
    /// Each event here has a matching raise_ method that checks for subscribers and then invokes
    /// the event with its arguments in the delegate's parameter order. Raising an event that has no
    /// subscribers does nothing.
    /// </summary>
    public event StudyInViewEvent StudyInView;
    protected void raise_StudyInView(VisibleStudyInfo[] value0)
    {
        if (StudyInView != null)
        {
            StudyInView(
            value0);
        }
    }
    public event ImageDisplayedEvent ImageDisplayed;
    protected void raise_ImageDisplayed(Timestamp value0, String value1)
    {
        if (ImageDisplayed != null)
        {
            ImageDisplayed(
            value0,
            value1);
        }
    }
    public event GenericStepEvent GenericStep;
    protected void raise_GenericStep(Timestamp value0, String value1, String value2)
    {
        if (GenericStep != null)
        {
            GenericStep(
            value0,
            value1,
            value2);
        }
    }
    public event GenericStartEvent GenericStart;
    protected void raise_GenericStart(Timestamp value0, String value1)
    {
        if (GenericStart != null)
        {
            GenericStart(
            value0,
            value1);
        }
    }
    public event GenericStopEvent GenericStop;
    protected void raise_GenericStop(Timestamp value0, String value1)
    {
        if (GenericStop != null)
        {
            GenericStop(
            value0,
            value1);
        }
    }
    public event NavigateStartEvent NavigateStart;
    protected void raise_NavigateStart()
    {
        if (NavigateStart != null)
        {
            NavigateStart();
        }
    }
    public event NavigateEndEvent NavigateEnd;
    protected void raise_NavigateEnd()
    {
        if (NavigateEnd != null)
        {
            NavigateEnd();
        }
    }
    public event ButtonFeatureStateChangeEvent ButtonFeatureStateChange;
    /// <summary>
    /// The four ints map by position to screenNumber, studyNumber, featureID and newState in
    /// ButtonFeatureStateChangeEvent.
    /// </summary>
    protected void raise_ButtonFeatureStateChange(int value0, int value1, int value2, int value3)
    {
        if (ButtonFeatureStateChange != null)
        {
            ButtonFeatureStateChange(
            value0,
            value1,
            value2,
            value3);
        }
    }
    public event ButtonEnabledStateChangeEvent ButtonEnabledStateChange;
    /// <summary>
    /// Same layout as the feature-state event, except the last argument is the enabled flag rather
    /// than a new state number.
    /// </summary>
    protected void raise_ButtonEnabledStateChange(int value0, int value1, int value2, bool value3)
    {
        if (ButtonEnabledStateChange != null)
        {
            ButtonEnabledStateChange(
            value0,
            value1,
            value2,
            value3);
        }
    }
    public event KeyImagesSetEventHandler AddKeyImagesSetEvent;
    protected void raise_AddKeyImagesSetEvent(GlobalStudyId value0, String value1)
    {
        if (AddKeyImagesSetEvent != null)
        {
            AddKeyImagesSetEvent(
            value0,
            value1);
        }
    }
    public event KeyImagesSetWithConfirmEventHandler RemoveKeyImagesSetEvent;
    /// <summary>
    /// The third argument maps to showConfirmationDialog, so the host decides whether to confirm
    /// before removing the set.
    /// </summary>
    protected void raise_RemoveKeyImagesSetEvent(GlobalStudyId value0, String value1, bool value2)
    {
        if (RemoveKeyImagesSetEvent != null)
        {
            RemoveKeyImagesSetEvent(
            value0,
            value1,
            value2);
        }
    }
    public event KeyImagesSetEventHandler UpdateKinDescriptionEvent;
    protected void raise_UpdateKinDescriptionEvent(GlobalStudyId value0, String value1)
    {
        if (UpdateKinDescriptionEvent != null)
        {
            UpdateKinDescriptionEvent(
            value0,
            value1);
        }
    }
    public event KeyImagesSetEventHandler ViewKinDescriptionEvent;
    protected void raise_ViewKinDescriptionEvent(GlobalStudyId value0, String value1)
    {
        if (ViewKinDescriptionEvent != null)
        {
            ViewKinDescriptionEvent(
            value0,
            value1);
        }
    }
    public event NotifyUnsupportedStudyEvent NotifyUnsupportedStudy;
    protected void raise_NotifyUnsupportedStudy(GlobalStudyId value0)
    {
        if (NotifyUnsupportedStudy != null)
        {
            NotifyUnsupportedStudy(
            value0);
        }
    }
    public event ShowNextKeyImageChangeEvent ShowNextKeyImage;
    protected void raise_ShowNextKeyImage()
    {
        if (ShowNextKeyImage != null)
        {
            ShowNextKeyImage();
        }
    }
    public event ShowPreviousKeyImageChangeEvent ShowPreviousKeyImage;
    protected void raise_ShowPreviousKeyImage()
    {
        if (ShowPreviousKeyImage != null)
        {
            ShowPreviousKeyImage();
        }
    }
    public event ToolbarChangeEvent ToolbarChanged;
    protected void raise_ToolbarChanged(ScreenToolbars value0)
    {
        if (ToolbarChanged != null)
        {
            ToolbarChanged(
            value0);
        }
    }
    public event ShowContextToolbarEvent ShowContextToolbar;
    public event PublishKeyImageNotesEvent PublishKeyImageNotes;
    /// <summary>
    /// Arguments map by position to kosdRef, accessionNumber, gsid and keyImageSeriesXml in
    /// PublishKeyImageNotesEvent.
    /// </summary>
    protected void raise_PublishKeyImageNotes(long value0, String value1, GlobalStudyId value2, String value3)
    {
        if (PublishKeyImageNotes != null)
        {
            PublishKeyImageNotes(
            value0,
            value1,
            value2,
            value3);
        }
    }
    public event StudyHighlightedEvent StudyHighlighted;
    protected void raise_StudyHighlighted(int value0, GlobalStudyId value1)
    {
        if (StudyHighlighted != null)
        {
            StudyHighlighted(
            value0,
            value1);
        }
    }
    public event ImageViewerIsEnabledEvent ImageViewerIsEnabled;
    protected void raise_ImageViewerIsEnabled(bool value0)
    {
        if (ImageViewerIsEnabled != null)
        {
            ImageViewerIsEnabled(
            value0);
        }
    }
    public event MakeKosdNeedPublishingEvent MakeKosdNeedPublishing;
    protected void raise_MakeKosdNeedPublishing(List<long> value0)
    {
        if (MakeKosdNeedPublishing != null)
        {
            MakeKosdNeedPublishing(
            value0);
        }
    }
    public event LaunchWindowLevelDREvent LaunchWindowLevelDR;
    protected void raise_LaunchWindowLevelDR(bool value0, GlobalStudyId value1)
    {
        if (LaunchWindowLevelDR != null)
        {
            LaunchWindowLevelDR(
            value0,
            value1);
        }
    }
    public event SetWysiwygControlVisibleEvent SetWysiwygControlVisible;
    protected void raise_SetWysiwygControlVisible(int value0)
    {
        if (SetWysiwygControlVisible != null)
        {
            SetWysiwygControlVisible(
            value0);
        }
    }
    public event UpdateStatusBarEvent UpdateStatusBar;
    /// <summary>
    /// The eight arguments map by position to magnification, pixel value, series description, DICOM
    /// image numbers, client image numbers, modality, true-size magnification and screen number.
    /// For example, value7 is the screen number.
    /// </summary>
    protected void raise_UpdateStatusBar(String value0, String value1, String value2, String value3, String value4, String value5, String value6, int value7)
    {
        if (UpdateStatusBar != null)
        {
            UpdateStatusBar(
            value0,
            value1,
            value2,
            value3,
            value4,
            value5,
            value6,
            value7);
        }
    }
    public event UpdateStatusBarPixelValueEvent UpdateStatusBarPixelValue;
    protected void raise_UpdateStatusBarPixelValue(String value0, int value1)
    {
        if (UpdateStatusBarPixelValue != null)
        {
            UpdateStatusBarPixelValue(
            value0,
            value1);
        }
    }
    public event ImageAreaMouseMoveEvent ImageAreaMouseMove;
    protected void raise_ImageAreaMouseMove()
    {
        if (ImageAreaMouseMove != null)
        {
            ImageAreaMouseMove();
        }
    }
    public event ClearCycleListEvent ClearCycleList;
    protected void raise_ClearCycleList()
    {
        if (ClearCycleList != null)
        {
            ClearCycleList();
        }
    }
    public event SaveHectecUserConfigEvent SaveHectecUserConfig;
    protected void raise_SaveHectecUserConfig(String value0)
    {
        if (SaveHectecUserConfig != null)
        {
            SaveHectecUserConfig(
            value0);
        }
    }
    public event LoadHectecUserConfigEvent LoadHectecUserConfig;
    protected void raise_LoadHectecUserConfig(String value0)
    {
        if (LoadHectecUserConfig != null)
        {
            LoadHectecUserConfig(
            value0);
        }
    }
    public event SelectedStudyChangedEvent SelectedStudyChanged;
    protected void raise_SelectedStudyChanged(int value0, GlobalStudyId value1)
    {
        if (SelectedStudyChanged != null)
        {
            SelectedStudyChanged(
            value0,
            value1);
        }
    }
    public event LaunchGIIEvent LaunchGII;
    protected void raise_LaunchGII(int value0, int value1)
    {
        if (LaunchGII != null)
        {
            LaunchGII(
            value0,
            value1);
        }
    }
    public event SnapshotNavigationEventHandler SnapshotNavigationEvent;
    protected void raise_SnapshotNavigationEvent(Timestamp value0, int value1)
    {
        if (SnapshotNavigationEvent != null)
        {
            SnapshotNavigationEvent(
            value0,
            value1);
        }
    }
    public event ImageDeletedEvent ImageDeleted;
    protected void raise_ImageDeleted(int value0, GlobalStudyId value1)
    {
        if (ImageDeleted != null)
        {
            ImageDeleted(
            value0,
            value1);
        }
    }
    public event AddStudyToWorklistEventHandler AddStudyToWorklistEvent;
    protected void raise_AddStudyToWorklistEvent(GlobalStudyId value0)
    {
        if (AddStudyToWorklistEvent != null)
        {
            AddStudyToWorklistEvent(
            value0);
        }
    }

    public event InsufficientMemoryHandler InsufficientMemory;
    protected void raise_InsufficientMemory()
    {
        if (InsufficientMemory != null)
        {
            InsufficientMemory();
        }
    }

    /// <summary>
    /// These use the delegate types declared on TclScriptAsyncRunner, so the signatures forwarded
    /// from the runner match exactly.
    /// </summary>
    public event TclScriptAsyncRunner.TclScriptBeginEvent TclScriptBegin;
    protected void raise_TclScriptBegin(string value0, Timestamp value1)
    {
        if (TclScriptBegin != null)
        {
            TclScriptBegin(value0, value1);
        }
    }

    public event TclScriptAsyncRunner.TclScriptEndEvent TclScriptEnd;
    protected void raise_TclScriptEnd(string value0, Timestamp value1, string value2)
    {
        if (TclScriptEnd != null)
        {
            TclScriptEnd(value0, value1, value2);
        }
    }

    #endregion

    /// <summary>
    /// Holds two message ids as public static fields set in the static constructor. They are not
    /// readonly, so any code can reassign them.
    /// </summary>
    public class ContainerMessage
    {
        public static int NotifyStudyContextChange;
        public static int NoftifyChildDestroyed;

        static ContainerMessage()
        {
            NoftifyChildDestroyed = 2049;
            NotifyStudyContextChange = 2048;
        }
    }

    /// <summary>
    /// Delegate signatures for the events above. The parameter names document what each positional
    /// raise_ argument means.
    /// </summary>
    public delegate void StudyInViewEvent(VisibleStudyInfo[] visibleStudyInfo);
    public delegate void ImageDisplayedEvent(Timestamp ts, String infoFields);
    public delegate void GenericStepEvent(Timestamp ts, String type, String generic_info);
    public delegate void GenericStartEvent(Timestamp ts, String type);
    public delegate void GenericStopEvent(Timestamp ts, String type);
    public delegate void NavigateStartEvent();
    public delegate void NavigateEndEvent();

    public delegate void ButtonFeatureStateChangeEvent(int screenNumber, int studyNumber, int featureID, int newState);
    public delegate void ButtonEnabledStateChangeEvent(int screenNumber, int studyNumber, int featureID, bool enabled);
    public delegate void KeyImagesSetEventHandler(GlobalStudyId globalStudyId, string keyImageSetXml);
    public delegate void KeyImagesSetWithConfirmEventHandler(GlobalStudyId globalStudyId, string keyImageSetXml, bool showConfirmationDialog);
    public delegate void NotifyUnsupportedStudyEvent(GlobalStudyId globalStudyId);
    public delegate void ShowNextKeyImageChangeEvent();
    public delegate void ShowPreviousKeyImageChangeEvent();
    public delegate void ToolbarChangeEvent(ScreenToolbars toolbarInfo);
    /// <summary>
    /// Carries the full context for a context toolbar: the screen, the image and its selection or
    /// key-image state, the station, institution and department names, the selection mode, the
    /// study id and whether to show the text menu.
    /// </summary>
    public delegate void ShowContextToolbarEvent(int screenNumber,
        string imageUid,
        int selectedImage,
        int keyImage,
        string stationName,
        string institutionName,
        string departmentName,
        SelectionModeEnum selectionMode,
        GlobalStudyId gsid,
        bool showTextMenu);
    public delegate void PublishKeyImageNotesEvent(long kosdRef, string accessionNumber, GlobalStudyId gsid, string keyImageSeriesXml);
    public delegate void StudyHighlightedEvent(int screenNumber, GlobalStudyId gsid);
    public delegate void ImageViewerIsEnabledEvent(bool imageViewerIsEnabled);
    public delegate void MakeKosdNeedPublishingEvent(List<long> kosdRefArray);
    public delegate void LaunchWindowLevelDREvent(bool Activate, GlobalStudyId gsid);
    public delegate void SetWysiwygControlVisibleEvent(int visible);
    public delegate void UpdateStatusBarEvent(String magnification_string, String pixel_value_string, String series_description_string, String dicom_image_numbers_string, String client_image_numbers_string, String modality_string, String true_size_magnification_string, int screen_number);
    public delegate void UpdateStatusBarPixelValueEvent(String pixel_value_string, int screen_number);
    public delegate void ImageAreaMouseMoveEvent();
    public delegate void ClearCycleListEvent();
    public delegate void SaveHectecUserConfigEvent(string path);
    public delegate void LoadHectecUserConfigEvent(string path);
    public delegate void SelectedStudyChangedEvent(int screen, GlobalStudyId gsid);
    public delegate void LaunchGIIEvent(int featureID, int screenNumber);
    public delegate void SnapshotNavigationEventHandler(Timestamp ts, int whichOne);
    public delegate void ImageDeletedEvent(int screen, GlobalStudyId gsid);
    public delegate void AddStudyToWorklistEventHandler(GlobalStudyId globalStudyId);
    public delegate void InsufficientMemoryHandler();

    /// <summary>
    /// Initial value is pushed to the native window in the constructor, so both sides start with
    /// the same transfer type.
    /// </summary>
    private ImageCompressionTypeEnum m_imageCompressionType = ImageCompressionTypeEnum.Web;
    private String m_memoryLoggingKeyword;
    /// <summary>
    /// Null means no native window object exists. The guarded accessors below treat this as a
    /// disposed control.
    /// </summary>
    private unsafe control_window_class* m_pCtrl = null;
    private TclScriptAsyncRunner m_tclScriptAsyncRunner;
    private bool disposed = false;
    private SelectionModeEnum m_selectionMode = SelectionModeEnum.SequenceSelectionMode;

    /// <summary>
    /// Thin static forwards to Utils that let callers reach these conversions through the viewer
    /// type. The native pointers are passed through unchanged.
    /// </summary>
    public unsafe static void StringToUnicodeString(string @string, unicode_string_class* u_string)
    { Utils.StringToUnicodeString(@string, u_string); }
    public unsafe static void StudyIdClassFromGlobalStudyId(GlobalStudyId globalStudyId, study_identifier_class* study_identifier)
    { Utils.StudyIdClassFromGlobalStudyId(globalStudyId, study_identifier); }
    public unsafe static void StudyIdClassFromClientStudyId(ClientStudyId studyId, study_identifier_class* study_identifier)
    { Utils.StudyIdClassFromClientStudyId(studyId, study_identifier); }
    public unsafe static void GlobalStudyIdFromStudyIdClass(study_identifier_class* study_identifier, GlobalStudyId globalStudyId)
    { Utils.GlobalStudyIdFromStudyIdClass(study_identifier, globalStudyId); }

    /// <summary>
    /// If any step throws, initializationNotCompleted stays true and the outer finally calls
    /// base.Dispose(true) before the exception propagates. This releases the Control part of a
    /// half-built instance.
    /// </summary>
    public unsafe StudyImageViewer()
    {
        bool initializationNotCompleted = true;
        try
        {
            control_window_class* pMemory = (control_window_class*)Module1.AllocateMemory((uint)sizeof(control_window_class));
            control_window_class* pCtrl = null;
            bool constructionCompleted = false;
            try
            {
                // When allocation returns null, pCtrl stays null, so m_pCtrl ends up null and the
                // guarded properties will throw ObjectDisposedException.
                if (pMemory != null)
                {
                    pCtrl = Module1.GetWindowParent(pMemory);
                }
                constructionCompleted = true;
            }
            finally
            {
                // Frees the raw allocation only when GetWindowParent throws. On success the block
                // leaves pMemory in place and keeps the pointer GetWindowParent returned.
                if (!constructionCompleted)
                {
                    Module1.FreeRaw(pMemory);
                }
            }
            m_pCtrl = pCtrl;
            // The enum is cast by its underlying value, so ImageCompressionTypeEnum members must
            // line up numerically with image_transfer_type_enum.
            Module1.SetWindowTransferType(m_pCtrl, (image_transfer_type_enum)m_imageCompressionType);

            // The keyword is read from the native window title once here, and the
            // MemoryLoggingKeyword getter returns this stored string.
            m_memoryLoggingKeyword = new String(Module1.GetWindowTitleText(m_pCtrl));
            m_tclScriptAsyncRunner = new TclScriptAsyncRunner();
            // Both handlers are attached before construction finishes, so every script queued
            // later reports its begin and end through this control.
            m_tclScriptAsyncRunner.TclScriptBegin += new TclScriptAsyncRunner.TclScriptBeginEvent(m_tclScriptAsyncRunner_TclScriptBegin);
            m_tclScriptAsyncRunner.TclScriptEnd += new TclScriptAsyncRunner.TclScriptEndEvent(m_tclScriptAsyncRunner_TclScriptEnd);
            initializationNotCompleted = false;
        }
        finally
        {
            if (initializationNotCompleted == true)
            {
                base.Dispose(true);
            }
        }
    }

    /// <summary>
    /// Returns 0, or returns 1 after writing a caught exception to the console. dll_terminate
    /// follows the same convention.
    /// </summary>
    public static int dll_initialize()
    {
        int return_code = 0;

        try
        {
        }
        catch (Exception exc)
        {
            Console.WriteLine(exc);
            return_code = 1;
        }

        return return_code;
    }

    public static int dll_terminate()
    {
        int return_code = 0;

        try
        {
        }
        catch (Exception exc)
        {
            Console.WriteLine(exc);
            return_code = 1;
        }

        return return_code;
    }

    public unsafe void SetSynchronizedScreen(int screen_number)
    {
        // Writes to the controller reached through Module1, not to this instance's m_pCtrl. The
        // call therefore does not depend on this control's native window.
        Module1.ImageController->screen_to_sync = screen_number;
    }

    public string MemoryLoggingKeyword
    {
        get
        {
            return m_memoryLoggingKeyword;
        }
    }

    /// <summary>
    /// The setter always stores the managed value but updates the native window only while m_pCtrl
    /// is set. A value assigned while it is null is kept only on the managed side.
    /// </summary>
    public virtual unsafe ImageCompressionTypeEnum ImageCompressionType
    {
        get
        {
            return m_imageCompressionType;
        }
        set
        {
            m_imageCompressionType = value;
            control_window_class* pControlWindowCpp = m_pCtrl;
            if (pControlWindowCpp != null)
            {
                Module1.SetWindowTransferType(pControlWindowCpp, (image_transfer_type_enum)value);
            }
        }
    }

    /// <summary>
    /// Returns the instance itself as a Forms Control, so overrides can supply a different control
    /// for callers that use this property.
    /// </summary>
    protected virtual Control Control
    {
        get
        {
            return this;
        }
    }

	#region ISelection Members

	/// <summary>
	/// Raised through raise_SelectionComplete, which is virtual so subclasses can change how or
	/// whether completion is signalled.
	/// </summary>
	public virtual event SelectionEventHandler SelectionComplete;
    protected virtual void raise_SelectionComplete()
    {
        if (SelectionComplete != null)
        {
            SelectionComplete();
        }
    }

	#endregion

    #region ICustomization Members

    public virtual event CustomizationEventHandler CustomizationComplete;
    protected virtual void raise_CustomizationComplete()
    {
        if (CustomizationComplete != null)
        {
            CustomizationComplete();
        }
    }

    #endregion

    #region IThumbnail Members

    public virtual event BitmapArrivedEventHandler BitmapArrived;

    /// <summary>
    /// Reports a bitmap by its sid together with its width and height in pixels.
    /// </summary>
    protected virtual void raise_BitmapArrived(string bitmapSid, int widthPixels, int heightPixels)
    {
        if (BitmapArrived != null)
        {
            BitmapArrived(bitmapSid, widthPixels, heightPixels);
        }
    }
    #endregion

    /// <summary>
    /// The disposing path goes through Dispose_Free, while the finalizer path calls
    /// Dispose_FreeFinal directly. In both cases base.Dispose sits in a finally block, so the
    /// Control part is released even if the native release throws.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected override void Dispose(bool bDisposing)
    {
        if (bDisposing == true)
        {
            try
            {
                Dispose_Free();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            try
            {
                // With bDisposing false, the base call also receives false, matching the finalizer
                // contract of not touching other managed objects.
                Dispose_FreeFinal();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }

    private void Dispose_Free()
    {
        // The call to base.Dispose() MUST be released in a finally block with an inner try block
        Dispose_FreeFinal();
    }

    /// <summary>
    /// The mode lives only in m_selectionMode; nothing here passes it to the native window. The
    /// m_pCtrl check makes both get and set fail once the native object is absent.
    /// </summary>
    public unsafe virtual SelectionModeEnum SelectionMode
    {
        set
        {
            if (m_pCtrl == null)
            {
                ObjectDisposedException e = new ObjectDisposedException(typeof(StudyImageViewer).ToString());
                // The error goes to Module1.ReportError with the exception message before the
                // throw, so a record exists even if the caller catches the exception.
                Module1.ReportError("Error trying to set the SelectionMode of the StudyImageViewer", e.Message);
                throw e;
            }

            m_selectionMode = value;
        }
        get
        {
            if (m_pCtrl == null)
            {
                ObjectDisposedException e = new ObjectDisposedException(typeof(StudyImageViewer).ToString());
                Module1.ReportError("Error trying to get the SelectionMode of the StudyImageViewer", e.Message);
                throw e;
            }

            return m_selectionMode;
        }
    }

    /// <summary>
    /// Uses the same null guard as SelectionMode, then returns whatever getPatientId yields.
    /// PatientName and StudyUid follow the same pattern with their own getters.
    /// </summary>
    public virtual unsafe string PatientId
    {
        get
        {
            if (m_pCtrl == null)
            {
                ObjectDisposedException e = new ObjectDisposedException(typeof(StudyImageViewer).ToString());
                Module1.ReportError("Error trying to get the PatientId of the StudyImageViewer", e.Message);
                throw e;
            }

            return getPatientId();
        }
    }

    public virtual unsafe string PatientName
    {
        get
        {
            if (m_pCtrl == null)
            {
                ObjectDisposedException e = new ObjectDisposedException(typeof(StudyImageViewer).ToString());
                Module1.ReportError("Error trying to get the PatientName of the StudyImageViewer", e.Message);
                throw e;
            }

            return getPatientName();
        }
    }

    public virtual unsafe string StudyUid
    {
        get
        {
            if (m_pCtrl == null)
            {
                ObjectDisposedException e = new ObjectDisposedException(typeof(StudyImageViewer).ToString());
                Module1.ReportError("Error trying to get the StudyUid of the StudyImageViewer", e.Message);
                throw e;
            }

            return getStudyUid();
        }
    }

    /// <summary>
    /// Hands the script to the runner created in the constructor. Progress is reported through the
    /// TclScriptBegin and TclScriptEnd events rather than through a return value.
    /// </summary>
    public void QueueTclScript(string scriptId, string scriptText)
    {
        m_tclScriptAsyncRunner.QueueScript(scriptId, scriptText);
    }

    /// <summary>
    /// Creates a new native selection state and copies the patient id, patient name, study uid and
    /// study description into it from the XML object, each with the helper for its holder kind.
    /// </summary>
    private unsafe void setSelectionContext(image_selection_xml_class* selection_xml_obj)
    {
        selection_state_class* selection_state_ptr = Module1.CreateSelectionState();
        
        Module1.CopyStringHolder(&selection_xml_obj->patient_id, &selection_state_ptr->patient_id);
        Module1.CopyHandleHolder(&selection_xml_obj->patient_name, &selection_state_ptr->patient_name);
        Module1.CopyHandleRefHolder(&selection_xml_obj->study_uid, &selection_state_ptr->study_uid);
        Module1.CopyTextHolder(&selection_xml_obj->study_description, &selection_state_ptr->study_description);
        // Unlike the four copies above, the study date is assigned in the other direction: from
        // the new state onto selection_xml_obj.
        selection_xml_obj->study_date = selection_state_ptr->study_date;
    }

    /// <summary>
    /// Re-raises the runner's notification unchanged, so hosts subscribe to the viewer instead of
    /// its private runner.
    /// </summary>
    private void m_tclScriptAsyncRunner_TclScriptBegin(string id, Timestamp beginTime)
    {
        raise_TclScriptBegin(id, beginTime);
    }

    /// <summary>
    /// Passes on the script id, end time and the runner's output text as they are.
    /// </summary>
    private void m_tclScriptAsyncRunner_TclScriptEnd(string id, Timestamp endTime, string output)
    {
        raise_TclScriptEnd(id, endTime, output);
    }
}
//## END NAMESPACE
}
