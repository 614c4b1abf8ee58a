using System.Windows.Forms;
using System.ComponentModel;
using Crownwood.Magic.Controls;
using ZenlaDex.Framework;
using ZenlaDex.Scripting;
using ZenlaDex.TextArea.TextAreaLayout;
using ZenlaDex.TextArea.EmbeddedReporting;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Delegate for the PassDimension event
    /// </summary>
    public delegate void PassDimensionEventHandler(object sender, PassDimensionEventArgs ea);
    /// <summary>
    /// Interface for the textarea view
    /// </summary>
    public interface ITextAreaView : IView, IControllerUser, ISynchronizeInvoke
    {
        event PassDimensionEventHandler PassWidthOfKeyImages;

        /// <summary>
        /// Returns or sets the current viewing context
        /// </summary>
        ViewSchemas ViewSchema { get; set; }

        bool UserHasConfigurationRights { get; set; }

        /// <summary>
        /// Sets width of key image area in postStudy studyview
        /// </summary>
        int PostStudyViewKeyImageAreaWidth { set; }

        event TextAreaView.ShowAttachmentTabDelegate showAttachmentTabEvent;
        event TextAreaView.ShowStudyCommentsTabDelegate showStudyComments;
        event TextAreaView.RestoreMaximizedWebTabPage restoreMaximizedWebTabPage;
        event System.EventHandler LayoutChanged;

        bool LayoutHasChanged { get; set; }

        StudyListView StudyListView { get; }

        void MaximizeWebTabs(Crownwood.Magic.Controls.TabControl tabControl);

        void HideWebTab();

        /// <summary>
        /// Second initialisation step, run once the view and its child controls have been created.
        /// </summary>
        void InitializePhase2();

        /// <summary>
        /// Returns false when the child view could not be embedded, for example when no host for
        /// that id exists.
        /// </summary>
        bool EmbedChildView(string childViewId, Control childView);
        /// <summary>
        /// Works out the use context before any study is loaded so that a layout can be picked
        /// early.
        /// </summary>
        TaUseContexts LoadCurrentContextWhenStudyIsNotYetLoaded();

        void PositionCursor(ScriptCursorLocations location);

        /// <summary>
        /// Called by pln zenladex support class because in preload the order or orderDetails is not loaded
        /// </summary>
        /// <param name="extraPanel"></param>
        void addPanelToReportXpander(UserControl extraPanel);

        void addPanelToOrderXpander(UserControl extraPanel);

        /// <summary>
        /// Save and Restore are a pair; Restore brings back the positions recorded by the last
        /// Save.
        /// </summary>
        void SaveXPandersPosition();

        void RestoreXpanders();

        void MaximizeXpander(string xpander);

        void MinimizeXpander(string xpander);

        void Dispose();
    }
}
