using System.Collections;
using System.Windows.Forms;
using ZenlaDex.TextArea;
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.ViewConfiguration;

namespace ZenlaDex.TextArea
{
    /// <summary>
    /// Responsible for handling viewconfiguration of application FormViews.
    /// </summary>
    public class TextAreaViewConfigHelper
    {
        public TextAreaViewConfigHelper()
        { }


        internal bool AViewIsBeingConfigured
        {
            get { return _viewBeingConfigured != null; }
        }

        /// <summary>
        /// Only one view can be configured at a time: a configuration already running is stopped
        /// and its changes applied before the new view starts.
        /// </summary>
        internal void StartConfiguringView(IConfigurableView configurableVw, Form parentForm, TaUseContexts useContext)
        {
            FormDefinitionSet modifiedFormDefSet;

            _useContextBeforeConfigurationStarted = useContext;

            //if configuration of a view is already on-going when this method is called, 
            //apply any changes that have been made to the view configuration and stop current configuration before proceeding.
            if (_viewBeingConfigured != null)
            {
                modifiedFormDefSet = _viewConfigurationDialog.GetModifiedFormDefinitionSet();
                StopConfiguringView(false, true, modifiedFormDefSet);
            }

            // The view is reset to its stored definition before config mode, so edits start from
            // the saved state.
            configurableVw.ShowStoredFormDefinition(_useContextBeforeConfigurationStarted);

            ConfigurabilityInfo viewConfigInfo = configurableVw.GetConfigurabilityInfo();

            // Views that are not configurable are only reset; no dialog opens and no view is
            // tracked.
            if (viewConfigInfo.Configurable)
            {
                _viewBeingConfigured = configurableVw;
                configurableVw.ConfigMode = true;

                // Set up envent handlers
                if (this._controlManipulatedInFvHandler == null)
                {
                    this._controlManipulatedInFvHandler = new FvControlManipulatedEventHandler(OnControlManipulatedInConfiguredView);
                }
                configurableVw.ControlManipulatedInConfigurableView += this._controlManipulatedInFvHandler;

                // Initialise and show the ViewConfigurationDialog.
                _viewConfigurationDialog = new ViewConfigurationDialog();
                _viewConfigurationDialog.RequestToShowCustomFormDefinition += new RequestToShowCustomFormDefinitionEventHandler(ViewConfigurationDialog_RequestToShowCustomFormDefinition);
                _viewConfigurationDialog.RequestToRetreiveShownFormDefinitionXml += new RequestToRetreiveShownFormDefinitionXmlEventHandler(ViewConfigurationDialog_RequestToRetreiveShownFormDefinitionXml);
                _viewConfigurationDialog.ViewConfigElementManipulated += new ViewConfigActionEventHandler(OnElementManipulatedInConfigDialog);
                _viewConfigurationDialog.DialogClosing += new ClosingEventHandler(ViewConfigurationDialog_DialogClosing);
                string viewConfigDialogCaption = configurableVw.GetConfigDialogCaption();
                _formDefSetBeforeConfiguration = configurableVw.FormDefinitionset;
                // The dialog edits a clone; the view's own set only changes when changes are
                // applied on stop.
                _formDefSetBeingConfigured = _formDefSetBeforeConfiguration.Clone();
                _viewConfigurationDialog.Initialise(viewConfigDialogCaption, viewConfigInfo, _formDefSetBeingConfigured, useContext);                

                _viewConfigurationDialog.Owner = parentForm;
                _viewConfigurationDialog.Show();
            }
        }


        /// <summary>
        /// Must only be called while a view is being configured, since the overload below
        /// dereferences _viewBeingConfigured.
        /// </summary>
        internal void StopConfiguringView(bool configDialogIsAlreadyBeingClosed, bool applyConfiguredChanges)
        {
            FormDefinitionSet modifiedFormDefSet = null;

            if (applyConfiguredChanges)
            {
                modifiedFormDefSet = this._viewConfigurationDialog.GetModifiedFormDefinitionSet();
            }

            StopConfiguringView(configDialogIsAlreadyBeingClosed, applyConfiguredChanges, modifiedFormDefSet);
        }


        /// <summary>
        /// Order matters: leave config mode and detach the handler, apply changes, close the dialog
        /// if needed, then show the stored definition again and clear the tracked view.
        /// </summary>
        private void StopConfiguringView(bool configDialogIsAlreadyBeingClosed, bool applyConfiguredChanges, FormDefinitionSet modifiedFormDefSet)
        {
            _viewBeingConfigured.ConfigMode = false;
            _viewBeingConfigured.ControlManipulatedInConfigurableView -= this._controlManipulatedInFvHandler;

            if (applyConfiguredChanges)
            {
                _viewBeingConfigured.FormDefinitionset.CopyFormDefinitionsFrom(modifiedFormDefSet, true);
            }

            if (!configDialogIsAlreadyBeingClosed)
            {
                //Have to set _supressConfigDialogCloseEvent to true before closing the dialog to avoid an infinite loop.
                //Setting to false is not neccessary since a new dialog is always created when this method is called.
                this._suppressConfigDialogCloseEvent = true;
                // Errors while closing or disposing the dialog are swallowed so the view is still
                // reset and released.
                try
                {
                    this._viewConfigurationDialog.Close();
                    this._viewConfigurationDialog.Dispose();
                }
                catch
                { }                
                this._suppressConfigDialogCloseEvent = false;
            }

            _viewBeingConfigured.ShowStoredFormDefinition(_useContextBeforeConfigurationStarted);

            _viewBeingConfigured = null;
        }


        /// <summary>
        /// Performs the actual stop of the view configuration
        /// </summary>
        /// <param name="cea">The ClosingEventArgs are hold info about the modified FormDefinitionSet to apply to the configured view</param>
        private void ViewConfigurationDialog_DialogClosing(object sender, ClosingEventArgs cea)
        {
            // Closes made by StopConfiguringView itself are ignored here, otherwise stopping would
            // be entered twice.
            if (!this._suppressConfigDialogCloseEvent)
            {
                this.StopConfiguringView(true, cea.ApplyChanges, cea.ModifiedFormDefinitionSet);
            }
        }


        #region Event handlers

        /// <summary>
        /// Responds to requests from the viewConfigDialog to re-present the configurable model, to show settings stored in the input xml.
        /// </summary>
        private void ViewConfigurationDialog_RequestToShowCustomFormDefinition(object sender, RequestToShowCustomFormDefinitionEventArgs ea)
        {
            Hashtable controlDataBindingTable;
            ArrayList highlightedControlIds;

            this._viewBeingConfigured.ShowCustomFormDefinition(ea.CustomFormDefXml, out controlDataBindingTable, out highlightedControlIds);
            ea.ControlDataBindingTable = controlDataBindingTable;
            ea.HighlightedControlIds = highlightedControlIds;

        }


        private void ViewConfigurationDialog_RequestToRetreiveShownFormDefinitionXml(object source, RequestToRetreiveShownFormDefinitionXmlEventArgs ea)
        {
            ea.ShownFormDefinitionXml = this._viewBeingConfigured.GetShownFormDefinitionXml();
        }


        /// <summary>
        /// Responds to changes made in ConfigDialog to a subelement in the configurable view.
        /// </summary>
        private void OnElementManipulatedInConfigDialog(object sender, ViewConfigActionArgs ea)
        {
            _viewBeingConfigured.PerformConfigurationAction(ea);
        }


        /// <summary>
        /// Responds to change made in the configurable view
        /// </summary>
        private void OnControlManipulatedInConfiguredView(object sender, FvControlManipulatedEventArgs ea)
        {
            this._viewConfigurationDialog.ControlManipulatedInView(ea.ControlWrapperId, ea.Operation);
        }

        #endregion


        #region Data members

        private IConfigurableView _viewBeingConfigured;
        private ViewConfigurationDialog _viewConfigurationDialog;
        private bool _suppressConfigDialogCloseEvent;
        private FormDefinitionSet _formDefSetBeforeConfiguration;
        private FormDefinitionSet _formDefSetBeingConfigured;
        private TaUseContexts _useContextBeforeConfigurationStarted = TaUseContexts.Unknown;

        private FvControlManipulatedEventHandler _controlManipulatedInFvHandler;

        #endregion
    }
}
