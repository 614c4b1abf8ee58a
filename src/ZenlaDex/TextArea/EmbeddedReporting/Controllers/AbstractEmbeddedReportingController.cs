/*
 * Base for the embedded-reporting controllers that keeps no state of its own: each property reads
 * or writes through process-wide singletons (EmbeddedReportingContext, ViewRegistry,
 * ControllerRegistry). All subclasses therefore share the same current state, model, view and
 * TypedOrOnlineController. Setting CurrentState or Model from any controller replaces it for every
 * other controller too.
 */
using ZenlaDex.TextArea.EmbeddedReporting.Models;
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
    public abstract class AbstractEmbeddedReportingController
    {
        protected AbstractApplicationState CurrentState
        {
            get { return EmbeddedReportingContext.Instance.CurrentState; }
            set { EmbeddedReportingContext.Instance.CurrentState = value; }
        }


        internal EmbeddedReportingView View
        {
            get { return ViewRegistry.Instance.EmbeddedReportingView; }
        }

        internal EmbeddedReportingModel Model
        {
            get { return EmbeddedReportingContext.Instance.EmbeddedReportingModel; }
            set { EmbeddedReportingContext.Instance.EmbeddedReportingModel = value; }
        }

        protected TypedOrOnlineController TypedOrOnlineController
        {
            get { return ControllerRegistry.Instance.TypedOrOnlineController; }
        }

        /// <summary>
        /// reference to the model to fill with poststudy data
        /// </summary>
        public IPostStudyModel PostStudyModel
        {
            // Read through Model on each access, so it follows a model that was swapped in after
            // this controller was created.
            get { return Model.PostStudyModel; }
        }
    }
}
