/*
 * Controls the pre-study (order description) view. Initialize creates a new model and view,
 * subscribes to the view's tab selection and gives the view the OrderDescriptionView form
 * definitions; it then registers the view and model under the name "PreStudy", and EmbedView later
 * places that view. UpdateData forwards task data to the model, and the view's tab selections are
 * re-raised through the controller's own tabSelected event. ShutDown releases the view and nulls
 * it, after which EmbedView returns false and SelectAttachmentTab does nothing.
 */
using Crownwood.Magic.Controls;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Controller of the pre-study (order description) view
    /// </summary>
    public class PreStudyController : TextAreaBaseController
    {
        public delegate void TabSelected(TabPage tab);

        public event TabSelected tabSelected;

        private PreStudyModel preStudyModel;
        private PreStudyView preStudyView;
        private readonly TaFormDefinitions formDefinitions;

        public PreStudyController(TaFormDefinitions formDefinitions)
        {
            this.formDefinitions = formDefinitions;
        }

        public override bool Initialize()
        {
            preStudyModel = new PreStudyModel();
            Model = preStudyModel;
            preStudyView = new PreStudyView();
            preStudyView.tabSelected += PreStudyViewTabSelected;
            preStudyView.FormDefsForThisView = formDefinitions.GetFormDefinitionSet(FormDefViews.OrderDescriptionView);
            bool initialized = InitializeView(preStudyView, "PreStudy", preStudyModel);
            return initialized;
        }

        public override bool EmbedView()
        {
            // Called before Initialize or after ShutDown, there is no view, so the method reports
            // false instead of embedding.
            if (preStudyView == null)
            {
                return false;
            }
            return EmbedView(preStudyView, "PreStudy");
        }

        /// <summary>
        /// Reads and writes the view directly, so it is usable only between Initialize and
        /// ShutDown.
        /// </summary>
        public ViewSchemas ViewSchema
        {
            get { return preStudyView.ViewSchema; }
            set { preStudyView.ViewSchema = value; }
        }

        public void UpdateData(TaskData taskDataContainer, bool clearing)
        {
            preStudyModel.UpdateData(taskDataContainer, clearing);
        }

        /// <summary>
        /// Same as the two-argument overload with clearing set to false.
        /// </summary>
        public void UpdateData(TaskData taskDataContainer)
        {
            preStudyModel.UpdateData(taskDataContainer, false);
        }

        public override void ShutDown()
        {
            // Base shutdown runs first. The handler is then removed before the view is shut down
            // and disposed, so a disposed view no longer calls back into this controller.
            base.ShutDown();
            if (preStudyView != null)
            {
                preStudyView.tabSelected -= PreStudyViewTabSelected;
                preStudyView.ShutDown();
                preStudyView.Dispose();
                preStudyView = null;
            }
        }

        public void SelectAttachmentTab(string aCategory)
        {
            if (preStudyView != null)
            {
                preStudyView.SelectAttachmentTab(aCategory);
            }
        }

        private void PreStudyViewTabSelected(TabPage tab)
        {
            // With no subscribers the tab selection is dropped rather than raised.
            if (tabSelected != null)
            {
                tabSelected(tab);
            }
        }
    }
}
