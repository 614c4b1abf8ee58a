/*
 * Hosts the composite layout editor by building a view inside the component container, creating a
 * model and linking the two through events. Initialize wires the view's save and delete events to
 * model calls. It also subscribes to the model's templates-loaded event before asking it for
 * templates, so the loaded data and any message flow into the view and start it. Save and delete
 * results go back to the view through its RetVal property, and ShutDown tears down base, view and
 * model in that order.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ZenlaDex.ConfigArea.Services;
using ZenlaDex.Pacs.Data;


namespace ZenlaDex.ConfigArea
{
    /// <summary>
    /// CompositeLayoutEditorController class.
    /// </summary>
    public class CompositeLayoutEditorController : BaseConfigController
    {
        #region Delegates

        public delegate void OnSizeToFitEventHandler(object sender, Size theSize);
        #endregion

        #region Private variables
        /// <summary>
        /// Model instance to access Composite Layout Editor functionality
        /// </summary>
        private CompositeLayoutEditorModel model;
        /// <summary>
        /// View instance to access Composite Layout Editor screen
        /// </summary>
        private CompositeLayoutEditorView view;
        #endregion

        #region Public Methods
      
        /// <summary>
        /// Initialize the controller
        /// </summary>
        public override bool Initialize()
        {
            // Setting Parent places the view in the container supplied by the base controller.
            view = new CompositeLayoutEditorView();
            view.Parent = ComponentContainer;
            // The view takes the height of its container (its width is its own): it grows with it.
            view.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom;
            view.OnSaveTemplate += new CompositeLayoutEditorView.OnSaveTemplateEventHandler(view_OnSaveTemplate);
            view.OnDeleteTemplate += new CompositeLayoutEditorView.OnDeleteTemplateEventHandler(view_OnDeleteTemplate);

            //create instance of model 
            model = new CompositeLayoutEditorModel();
            model.Initialize();
            // Subscribed before GetTemplates is called so that the completion is not missed.
            model.TemplatesLoaded += new CompositeLayoutEditorModel.TemplatesLoadedHandler(model_OnTemplatesLoaded);
            model.GetTemplates(this);

            return true;
        }

        public override void ShutDown()
        {
            try
            {
                base.ShutDown();
                // The null checks let ShutDown run after a partial Initialize or a second time,
                // and nulling each field makes a repeat a no-op for it.
                if (view != null)
                {
                    view.ShutDown();
                    view = null;
                }
                if (model != null)
                {
                    model.ShutDown();
                    model = null;
                }
            }
            catch (Exception e)
            {
                // An exception in any step skips the steps after it and goes to the shared handler
                // instead of propagating.
                ConfigAreaHelper.HandleShutDownException(e);
            }
        }

        #endregion

        #region Event Handling

        private void model_OnTemplatesLoaded(object sender, string retMsg, WYSIWYGConfigData[] configData)
        {
            // The data and message are set before view.Initialize so the view starts with them.
            view.ConfigData = configData;
            view.ErrorMsg = retMsg;            
            view.Initialize();
        }

        private void view_OnSaveTemplate(object sender, string templateName, string templateXML, bool createNew)
        {
            bool retVal = model.SaveTemplate(sender, templateName, templateXML, createNew);
            // The handler returns void, so the outcome is handed back through the view's RetVal.
            view.RetVal = retVal;
        }

        private void view_OnDeleteTemplate(object sender, string templateName)
        {
            bool retVal = model.DeleteTemplate(sender, templateName);
            view.RetVal = retVal;
        }
        #endregion
    }
}
