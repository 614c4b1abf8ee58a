/*
 * Contracts for the image display view and the studies in its image area. The view is at once a
 * user control, a disposable window with a handle and a controller user. It exposes context
 * toolbars for each screen, named layout containers, and the state of the dictation toolbar
 * button. Callers pick a screen with an integer screen number. IImageAreaStudies is a separate
 * lookup of the studies shown in the image area, either by study UID or by global study id.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenlaDex.Scripting;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Clinical.Data;


namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Each handler in this group receives the navigation toolbar that raised it, except the
    /// text-area report sync, which receives the study instead.
    /// </summary>
    public delegate void SendToCorrectionistHandler(DisplayStudyNavToolbar sender);
    public delegate void SyncTextAreaReportHandler(PacsStudy study);
    public delegate void SyncPacsToReportingListHandler(DisplayStudyNavToolbar sender);
    public delegate void SyncReportingListToPacsHandler(DisplayStudyNavToolbar sender);
    public delegate void ShowHideReportingFacilityHandler(DisplayStudyNavToolbar sender);

    /// <summary>
    ///     The view that is used to view the image content.
    /// </summary>
    public interface IDisplayView : IUserControl, IDisposable, IWin32Window, IControllerUser
    {
        Font ViewFont { get; set; }
        string UnavailableText { set; }
        bool IsTopVisible { get; set; }
        IImageAreaStudies ImageAreaStudies { get; set; }

        /// <summary>
        /// Handlers are added and removed as a pair of event type and delegate, not through typed
        /// events.
        /// </summary>
        void AddEventHandler(Type eventType, Delegate del);
        event DisplayView.ActiveImageAreaChangedHandler ActiveImageAreaChanged;
        event DisplayView.WindowDestroyingEvent windowDestroyingEvent;
        void RemoveEventHandler(Type eventType, Delegate del);
        event DisplayView.WindowResizedEvent windowResizedEvent;

        /// <summary>
        /// The container of the display layout with the given name (the viewer, the cycle control, the status bars).
        /// </summary>
        Control GetContainer(string componentIdentifier);
        bool Initialize();
        void ShutDown();

        void HideContextToolbars();
        void ShowContextToolbars();
        void ShowButtonsInToolbars(bool bShow);

        /// <summary>
        /// Looks up the study that is active on the given screen.
        /// </summary>
        PacsStudy GetActiveStudyOnScreen(int iScreenNumber);
        void DrawClaimOrUnclaimButton();
        void SetToolbarVisibility(int screen, bool bShow);
        bool HasStudyContext(int screen);
        Rectangle GetTopToolbarBounds(int screen);
        /// <summary>
        /// Shows the toolbar for one screen and describes its context: the image, the selected and
        /// key image, whether the station is banned, the selection mode and the study in context;
        /// showTextMenu controls the text menu.
        /// </summary>
        void ShowContextToolbar(int screenNumber, string imageUID, int selectedImage, int keyImage,
                                bool bannedStation, SelectionModeEnum selectionMode,
                                GlobalStudyId studyContext, bool showTextMenu);
        void RefreshToolbarLayout();
        void HighlightToolbars(bool syncFlag);
        void ClearToolbars();
        void SetupContainers(bool update);
        void UpdateDictationToolStatus(IWorkListItem item, PacsStudyStatus status);
        void UpdateStudyPriority(IWorkListItem item);
        DisplayToolbarButtonDictation GetActiveDictationButton();
        void RefreshRadiologist(List<PacsStudy> studies);
        ContainersCollection Containers { get; }
        DisplayExamToolbar[] StandardToolbars { get; }
        void UpdateToolbars(ScreenToolbars info);
    }

    public interface IImageAreaStudies
    {
        PacsStudy GetStudyByStudyUid(string studyUid);
       PacsStudy GetStudy(GlobalStudyId gsid);
    }
}
