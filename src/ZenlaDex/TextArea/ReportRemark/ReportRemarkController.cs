/*
 * Drives the report remark popup through the shared ReportRemarkContext. The constructor creates
 * the model and view, stores them and itself in the context singleton, starts in the invisible
 * state and attaches the context to the view. Visibility changes go through the context's current
 * state object, either by asking that state to toggle or by replacing it. Persisting a remark
 * copies it to PreviousRemark and raises persistReportRemark; OnPersistReportRemark saves a remark
 * through the post-study task data and mirrors it into the controller's model.
 */
namespace ZenlaDex.TextArea.ReportRemark
{
    using System;
    using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
    using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
    using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
    using ZenlaDex.TextArea.ViewConfiguration;
    using ZenlaDex.TextArea.Views;

    public class ReportRemarkController : AbstractEmbeddedReportingController
    {
        #region Fields

        private readonly ReportRemarkContext context;

        #endregion // Fields

        #region Initialization

        /// <summary>
        /// Initializes a new instance of the ReportRemarkController class.
        /// </summary>
        public ReportRemarkController()
        {
            var rrView = new ReportRemarkView();
            this.context = ReportRemarkContext.Instance;
            // The model takes the user id from the typed/online controller's post-study model, so
            // that controller must already be registered when this constructor runs.
            this.context.ReportRemarkModel = new ReportRemarkModel(ControllerRegistry.Instance.TypedOrOnlineController.PostStudyModel.UserId);
            this.context.ReportRemarkController = this;
            this.context.ReportRemarkView = rrView;
            // The initial state comes from FlyweightStateFactory, while later hide and modal-show
            // calls construct new state objects directly.
            this.context.CurrentState = FlyweightStateFactory<ViewInvisibleState>.GetFlyweight(this.context);
            rrView.AttachContext(this.context);
        }

        #endregion // Initialization


        #region Properties

        public void SetRemarkMandatory()
        {
            this.context.ReportRemarkModel.RemarkMandatory = true;
        }


        public void ToggleVisible()
        {
            this.context.CurrentState.ToggleVisible(new ToggleVisibleArgument(this, null));
        }


        public string Remark
        {
            get { return this.context.ReportRemarkModel.Remark;}
            set {  this.context.ReportRemarkModel.Remark = value;}
        }

        public void AddModelListener(EventHandler eventHandler)
        {
            if (this.context.ReportRemarkModel != null)
            {
                this.context.ReportRemarkModel.ModelChanged += eventHandler;
            }
        }

        #endregion // Properties

        internal void PersistRemark()
        {
            // With no subscriber, nothing is saved and PreviousRemark stays unchanged.
            if (this.persistReportRemark != null)
            {
                this.context.ReportRemarkModel.PreviousRemark = this.context.ReportRemarkModel.Remark;
                this.persistReportRemark(this.context.ReportRemarkModel.Remark);
            }
        }

        public void HideReportRemarkPopup()
        {
            this.context.CurrentState = new ViewInvisibleState(this.context);
        }

        public void ManageReportRemarkPopup()
        {
            // A null or empty remark hides the popup; any text leads to the show path.
            if (string.IsNullOrEmpty(this.context.ReportRemarkModel.Remark))
            {
                this.HideReportRemarkPopup();
                return;
            }

            this.ShowReportRemarkPopup();
        }

        public void ShowReportRemarkPopup()
        {
            // Toggling only from the invisible state keeps a call on an already visible popup from
            // hiding it.
            if (this.context.CurrentState is ViewInvisibleState)
            {
                this.context.CurrentState.ToggleVisible(new ToggleVisibleArgument(this, null));
            }
        }

        public void ShowModalReportRemarkPopup()
        {
            this.context.ReportRemarkView.IsShownModal = true;
            // The state is set to visible and the form hidden before ShowDialog, because WinForms
            // refuses to show an already visible form as a dialog; IsShownModal is reset once the
            // dialog closes.
            this.context.CurrentState = new ViewVisibleState(this.context);
            this.context.ReportRemarkView.Visible = false;

            this.context.ReportRemarkView.ShowDialog(ViewRegistry.Instance.ApplicationForm);
            this.context.ReportRemarkView.IsShownModal = false;
        }

        #region Events

        public delegate void PersistReportRemark(string reportRemark);

        public event PersistReportRemark persistReportRemark;

        internal void OnPersistReportRemark(string reportRemark)
        {
            this.PostStudyModel.TaskData.SaveReportComment(this.Model.ReportKey, reportRemark);
            this.Model.ReportRemark = reportRemark;
        }

        internal void OnReportRemarkModelChanged(object sender, EventArgs e)
        {
            // Sets the view's remark flag true exactly when the remark has text.
            this.View.ReportRemark = string.IsNullOrEmpty(this.Remark) ? false : true;
        }

        #endregion // Events 
    }
}
