/*
 * Connects a StudyModel to a StudyView and hosts a KeywordsController inside the view's "KeyWords"
 * container. After construction, Initialize must be called to subscribe to model and view events,
 * hand the view its form definitions and create the keywords controller. Model changes decide
 * whether the view and its keyword editing are shown. When the view asks for keywords, the
 * keywords controller is pointed at the shown study; an OK close writes the selection back to the
 * model and view. Web-tab events from the view are forwarded to this controller's own subscribers,
 * and ShutDown releases the view and the keywords controller and clears those subscribers.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;
using ZenlaDex.Keywords;
using ZenlaDex.Ris.Framework;


namespace ZenlaDex.TextArea
{
    /// <summary>
    /// This Controller handles the StudyView.
    /// </summary>
    public class StudyController : TextAreaBaseController
    {

        /// <summary>
        /// One static logger shared by every instance; messages are prefixed by method name by
        /// hand.
        /// </summary>
        private static readonly log4net.ILog log =
            log4net.LogManager.GetLogger("ZenlaDex.TextArea.StudyController");


        /// <summary>
        /// Typed references to the same model and view passed to the base constructor, kept so
        /// study-specific members can be reached without casts.
        /// </summary>
        private StudyModel studyModel;
        /// <summary>
        /// Set to null by ShutDown, which is why the public pass-through methods check it first.
        /// </summary>
        private StudyView studyView;
        private readonly TaFormDefinitions formDefinitions;
        /// <summary>
        /// Replaced by Initialize and EmbedView, and created on demand by the keywords request;
        /// each new instance is subscribed to CloseDialogEvent.
        /// </summary>
        private KeywordsController keywordsController;

        /// <summary>
        /// Same shapes as the view's delegates, so the handlers below can forward arguments
        /// unchanged.
        /// </summary>
        public delegate void MaximizeWebTabs(object sender, Crownwood.Magic.Controls.TabControl tc);
        public delegate void HideWebTab(object sender);

        public event MaximizeWebTabs maximizeWebTabs;
        public event HideWebTab hideWebTab;

        public ViewSchemas ViewSchema
        {
            // Reads and writes go straight to the view, so this property is only usable before
            // ShutDown nulls studyView.
            get { return studyView.ViewSchema; }
            set { studyView.ViewSchema = value; }
        }


        /// <summary>
        /// Initializes a new instance of the StudyController class.
        /// </summary>
        /// <param name="model">The model to refer to.</param>
        /// <param name="view">The view controlled by this controller.</param>
        /// <param name="formDefinitions"></param>
        public StudyController(IEventAggregator eventAggregator, StudyModel model, StudyView view, TaFormDefinitions formDefinitions)
            : base(eventAggregator, model, view)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            this.studyModel = model;
            this.studyView = view;
            this.formDefinitions = formDefinitions;
        }


        #region ZenlaDex.Framework.BaseController

        /// <summary>
        /// Wires the model to the view.
        /// </summary>
        public override bool Initialize()
        {

            this.studyModel.ModelChanged += new System.EventHandler(OnModelChanged);

            // The view receives the study-description form definitions before InitializeView runs.
            this.studyView.FormDefsForThisView = this.formDefinitions.GetFormDefinitionSet(FormDefViews.StudyDescriptionView);
            this.studyView.KeywordsInitializeRequest += new StudyView.KeywordsInitializeRequestEventHandler(studyView_KeywordsInitializeRequest);
            this.studyView.maximizeWebTabs += new StudyView.MaximizeWebTabs(studyView_maximizeWebTabs);
            this.studyView.hideWebTab += new StudyView.HideWebTab(studyView_hideWebTab);
            bool success = this.InitializeView(this.studyView, "Study", this.studyModel);

            // Created after the view is initialized because its container is taken from the view
            // by the name "KeyWords".
            this.keywordsController = new KeywordsController();
            this.keywordsController.ComponentContainer = this.studyView.GetContainer("KeyWords");
            this.keywordsController.CloseDialogEvent += new KeywordsController.CloseDialogHandler(_keywordsController_CloseDialogEvent);

            // The result reflects only InitializeView; creating the keywords controller does not
            // affect it.
            return success;
        }


        /// <summary>
        /// Embeds the view.
        /// </summary>
        /// <returns>Whether the embedding was successfully completed or not.</returns>
        public override bool EmbedView()
        {
            // After ShutDown there is no view to embed, so embedding reports failure.
            if (this.studyView == null)
            {
                return false;
            }

            // The old controller is unsubscribed before it is shut down so its close event can no
            // longer reach this controller; a new one is then bound to the view's current
            // "KeyWords" container.
            if (this.keywordsController != null)
            {
                this.keywordsController.CloseDialogEvent -= new KeywordsController.CloseDialogHandler(_keywordsController_CloseDialogEvent);
                this.keywordsController.ShutDown();
            }

            this.keywordsController = new KeywordsController();
            this.keywordsController.ComponentContainer = this.studyView.GetContainer("KeyWords");
            this.keywordsController.CloseDialogEvent += new KeywordsController.CloseDialogHandler(_keywordsController_CloseDialogEvent);

            // Calls the base overload that takes the view and its name.
            return this.EmbedView(this.studyView, "Study");
        }



        /// <summary>
        /// Shuts down (all but) the model.
        /// </summary>
        public override void ShutDown()
        {
            // Unregister eventhandlers
            base.ShutDown();

            // Runs after base.ShutDown; the view is shut down, disposed and dropped so later calls
            // through this controller become no-ops.
            if (this.studyView != null)
            {
                this.studyView.ShutDown();
                this.studyView.Dispose();
                this.studyView = null;
            }
            if (this.keywordsController != null)
            {
                this.keywordsController.ShutDown();
                this.keywordsController = null;
            }
            // Clearing the events releases every external subscriber.
            this.maximizeWebTabs = null;
            this.hideWebTab = null;
        }

        #endregion ZenlaDex.Framework.BaseController


        public void UpdateData(TaskData taskDataContainer)
        {
            this.studyModel.UpdateData(taskDataContainer, false);
        }

        /// <summary>
        /// Ignored once the view has been released.
        /// </summary>
        public void SelectAttachmentTab(string aCategory)
        {
            if (this.studyView != null)
            {
                this.studyView.SelectAttachmentTab(aCategory);
            }
        }


        #region #### private methodes ####

        #region eventhandlers

        /// <summary>
        /// Refreshes the shown information.
        /// </summary>
        /// <param name="sender">The (reference of the) object that fired the event.</param>
        /// <param name="e"></param>
        void OnModelChanged(object sender, EventArgs e)
        {
            StudyInfo studyInfo = this.studyModel.ShownStudyInfo;

            log.InfoFormat("{0}Handling model changed for ShownStudyInfo {1}", "OnModelChanged(): ", this.studyModel.TaskData.GetStudyInfoInfo(studyInfo));

            if (studyInfo != null)
            {
                // Keywords are editable only for a study with a GlobalStudyId, a positive StudyRef
                // and no AETitle. Example: StudyRef 12 with an empty AETitle enables and loads
                // keywords; StudyRef 0, or StudyRef 12 with an AETitle, disables them.
                if (studyInfo.GlobalStudyId == null
                        || studyInfo.GlobalStudyId.StudyRef <= 0
                        || !string.IsNullOrEmpty(studyInfo.AETitle))
                {
                    this.studyView.EnableKeywords(false);
                }
                else
                {
                    this.studyView.EnableKeywords(true); 
                    this.studyView.LoadStudyKeywords(studyInfo.Keywords);
                }
                this.studyView.Visible = true;
            }
            else
            {
                // With no shown study, keyword editing is disabled and the whole view is hidden.
                this.studyView.EnableKeywords(false);
                this.studyView.Visible = false;
            }
            log.Info("OnModelChanged(): finished handling model changed");
        }

        /// <summary>
        /// An OK result stores the selection in the model and then shows it in the view; any other
        /// result discards it. The container is hidden in both cases.
        /// </summary>
        void _keywordsController_CloseDialogEvent(DialogResult result) 
        {
            if (result == DialogResult.OK) 
            {
                this.studyModel.SetStudyKeywords(this.keywordsController.SelectedKeywords);
                this.studyView.LoadStudyKeywords(this.keywordsController.SelectedKeywords);
            }
            this.studyView.HideContainer("KeyWords");
        }

        private void studyView_KeywordsInitializeRequest(object sender)
        {
            // Creates and subscribes a keywords controller if none exists.
            if (this.keywordsController == null)
            {
                this.keywordsController = new KeywordsController();
                this.keywordsController.ComponentContainer = this.studyView.GetContainer("KeyWords");
                this.keywordsController.CloseDialogEvent += new KeywordsController.CloseDialogHandler(_keywordsController_CloseDialogEvent);
            }
            StudyInfo studyinfoObj = studyModel.ShownStudyInfo;
            if (studyinfoObj != null 
                && studyModel.TaskData != null 
                && studyModel.TaskData.ShownStudyId != null)
            {
                // With study data loaded the shown study is used directly; otherwise the current
                // and prior study list is searched for an item whose StudyUid equals
                // ShownStudyId.IdText.
                if (studyModel.StudyDataLoaded)
                {
                    this.keywordsController.StudyInfoObj = studyinfoObj;
                    this.keywordsController.Gsid = studyinfoObj.GlobalStudyId;
                }
                else
                {
                    //need to find correct studyinfoObj
                    if (studyModel.TaskData.ShownCurrentAndPriorStudies
                        != null)
                    {
                        // The loop does not stop at a match, so the last matching item wins; with
                        // no match the controller keeps its earlier study.
                        foreach (StudyListItem item in studyModel.TaskData.ShownCurrentAndPriorStudies)
                        {
                            if (item.StudyInfo.GlobalStudyId != null 
                                && item.StudyInfo.GlobalStudyId.StudyUid ==
                                studyModel.TaskData.ShownStudyId.IdText)
                            {
                                this.keywordsController.StudyInfoObj = item.StudyInfo;
                                this.keywordsController.Gsid = item.StudyInfo.GlobalStudyId;
                            }
                        }
                    }
                }
            }

            // The flag is set and Initialize is called whether or not a study was assigned above.
            this.keywordsController.InvokedByTextArea = true;
            this.keywordsController.Initialize();

        }

        /// <summary>
        /// Forwards the event to its subscribers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="tc">The tabcontrols of the web application</param>
        void studyView_maximizeWebTabs(object sender, Crownwood.Magic.Controls.TabControl tc)
        {
            // Checking for subscribers first avoids invoking a null delegate.
            if (this.maximizeWebTabs != null)
            {
                this.maximizeWebTabs(sender, tc);
            }
        }

        /// <summary>
        /// Undoes a maximize through the view, and does nothing once the view has been released.
        /// </summary>
        public void RestoreWebTabs()
        {
            if (this.studyView != null)
            {
                this.studyView.Restore();
            }
        }

        /// <summary>
        /// Allows the web part to receive a copy of the keystroke, so that
        /// the Ctrl-S or Ctrl-Z works within a web part like result comparison
        /// </summary>
        public void HandleTextAreaKeyDown(KeyEventArgs e)
        {
            if (this.studyView != null)
            {
                // Hands the keystroke to the view.
                this.studyView.HandleTextAreaKeyDown(e);
            }
        }

        void studyView_hideWebTab(object sender)
        {
            // Forwarded only when there is at least one subscriber.
            if (this.hideWebTab != null)
            {
                this.hideWebTab(sender);
            }
        }

        #endregion eventhandlers

        #endregion private methodes
    }
}
