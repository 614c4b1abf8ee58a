/*
 * Creates the highlights model and view, registers the model with the base controller, and
 * initializes and embeds the view under the name "Highlights". Initialize must run first. Before
 * it, EmbedView returns false and UpdateData throws, because the model field is still null.
 * UpdateData hands new task data straight to the model.
 */
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Controller implementation for StickyHighlights
    /// </summary>
    public class HighlightsController : TextAreaBaseController
    {
        #region Fields
        private HighlightsModel _highlightsModel;
        private HighlightsView _highlightsView;
        /// <summary>
        /// Used only in Initialize, to pick the form definition set for the highlights view.
        /// </summary>
        private readonly TaFormDefinitions _formDefinitions;
        #endregion
        #region .ctor
        public HighlightsController(TaFormDefinitions formDefinitions)
        {
            _formDefinitions = formDefinitions;
        }
        #endregion
        #region Function
        #region Public
        /// <summary>
        /// Initializes the StickyHighlights controller.
        /// </summary>
        public override bool Initialize()
        {
            _highlightsModel = new HighlightsModel();
            // The model is registered with the base controller before InitializeView runs.
            Model = _highlightsModel;

            _highlightsView = new HighlightsView
                                  {
                                      FormDefsForThisView =
                                          _formDefinitions.GetFormDefinitionSet(FormDefViews.HighlightsView)
                                  };

            var result = InitializeView(_highlightsView, "Highlights", _highlightsModel);

            return result;
        }

        /// <summary>
        /// Embeds this instance.
        /// </summary>
        public override bool EmbedView()
        {
            // Returns false when Initialize has not created the view yet.
            return _highlightsView != null && base.EmbedView(_highlightsView, "Highlights");

        }

        /// <summary>
        /// Updates the data.
        /// </summary>
        /// <param name="taskDataContainer">The task data container.</param>
        public void UpdateData(TaskData taskDataContainer)
        {
            _highlightsModel.UpdateData(taskDataContainer, false);
        }
        #endregion
        #endregion
    }
}
