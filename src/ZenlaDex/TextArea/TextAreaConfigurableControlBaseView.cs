/*
 * Abstract base view that shows a form viewer whose form definition is chosen by a use context. A
 * derived class sets FormViewerControl and FormDefsForThisView before Initialize, which hooks the
 * viewer's events and loads the default form. UpdateFormViewer asks UpdateFormDefinition whether
 * the XML changed for the new context. Each distinct XML is built once and cached in a hashtable
 * keyed by its hash code, then shown. The IConfigurableView members let a configuration frame
 * toggle customizing mode, load custom XML and add, remove, select or highlight controls. The
 * viewer's mouse-up and control-manipulated events are raised again as this view's own events.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using log4net;

using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;

using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.ViewConfiguration;

using ZenlaDex.TextArea;

namespace ZenlaDex.TextArea
{
    public abstract class TextAreaConfigurableControlBaseView : TextAreaBaseView, IConfigurableView
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(TextAreaConfigurableControlBaseView));

        #region Members

        /// <summary>
        /// Set by derived classes through FormViewerControl; when it is null, Initialize returns
        /// false and loads no form.
        /// </summary>
        private FormViewerControl _formViewerControl;
        /// <summary>
        /// Must be set before a use context other than Unknown is passed in, because
        /// UpdateFormDefinition calls into it.
        /// </summary>
        private FormDefinitionSet _formDefsForThisView;
        /// <summary>
        /// Unknown means that nothing has been shown yet, or that an error or a custom form came
        /// last, and it makes the next known context reload its XML.
        /// </summary>
        private TaUseContexts _currentFormUseContext = TaUseContexts.Unknown;
        
        /// <summary>
        /// Since several forms need to be used inside the TextArea in some cases, these forms will be stored in this collection.
        /// key is the hashcode of the form.
        /// </summary>
        private readonly Hashtable forms = new Hashtable();

        /// <summary>
        /// Stores the form definition that will be displayed.
        /// </summary>
        private string _formDefXml = "";

        #endregion // Members

        #region CTor

        protected TextAreaConfigurableControlBaseView()
        {
            // empty default ctor
        }

        #endregion // CTor

        #region Methods

        /// <summary>
        /// For IBaseView; includes registration for event from the form viewer, load default form definition
        /// </summary>
        public override bool Initialize()
        {
            // The base result is kept, but it becomes false when no viewer is set.
            bool isOK = base.Initialize();
            // Without a form viewer the result is false, and the default form is not loaded
            // below, since that needs the viewer to be set.
            if (_formViewerControl == null)
                isOK = false;
            else
            {
                // Both subscriptions are removed again in ShutDown.
                _formViewerControl.MouseUpInFormViewer += OnMouseUpInFormViewer;
                _formViewerControl.ControlManipulated += OnControlManipulatedInFormViewer;
            }

            // will display/apply a default formviewer layout for this basecontrol instance
            // this call should only be performed when the full initialization of this basecontrol instance has been performed !
            //
            if (_formViewerControl != null)
                LoadDefaultFormDefinition();

            return isOK;

        }

        private void LoadDefaultFormDefinition()
        {
            // The default context comes from TaskData; if it is Unknown, nothing changes and
            // _formDefXml keeps its current value.
            UpdateFormDefinition(TaskData.GetDefaultUseContext());

            // The cache key is the hash code of the XML string, the same key that
            // AddFormToCollection computes.
            int formDefCode = _formDefXml.GetHashCode();

            AddFormToCollection(_formDefXml);

            _formViewerControl.ShowForm(forms[formDefCode] as IView);
            // The form is loaded but the viewer stays hidden until UpdateFormViewer is called with
            // dataLoaded true.
            _formViewerControl.Visible = false;
        }

        #region Properties

        /// <summary>
        /// FormViewerControl used to display the formdefinitions.
        /// Derived classes should set this only if a FormViewerControl is declared/designed inside the derived (TextArea) controlclass
        /// </summary>
        public FormViewerControl FormViewerControl
        {
            get { return _formViewerControl; }
            set { _formViewerControl = value; }
        }

        public FormDefinitionSet FormDefsForThisView
        {
            get { return _formDefsForThisView; }
            set { _formDefsForThisView = value; }
        }

        #endregion // Properties

        /// <summary>
        /// Hides the viewer when no data is loaded; otherwise it swaps the form only if the
        /// definition changed, then refreshes the content and shows it, and on a refresh error it
        /// shows an emptied viewer instead.
        /// </summary>
        protected void UpdateFormViewer(bool dataLoaded, TaUseContexts newUseContext)
        {
            log.Info("UpdateFormViewer: updating form");
            Boolean formViewerProblems = false;

            if (!dataLoaded)
            {
                _formViewerControl.Hide();
            }
            else
            {
                bool formDefinitionChanged = UpdateFormDefinition(newUseContext);
                if (formDefinitionChanged)
                {
                    var formDefCode = _formDefXml.GetHashCode();
                    // A form built earlier for the same XML is reused, so switching back to an
                    // earlier context creates nothing new.
                    if (!forms.ContainsKey(formDefCode))
                    {
                        AddFormToCollection(_formDefXml);
                    }

                    _formViewerControl.ShowForm(forms[formDefCode] as IView);
                }

                // The content refresh runs even when the definition is unchanged, so the current
                // form shows fresh data.
                try
                {
                    _formViewerControl.UpdateContent();
                    _formViewerControl.Show();
                }
                catch (Exception e)
                {
                    log.Error("UpdateFormViewer: FormViewer thrown an exception while updating Content.", e);
                    formViewerProblems = true;
                }
            }

            if (formViewerProblems)
            {
                try
                {
                    _formViewerControl.ClearForm();
                    _formViewerControl.Show();
                    // Resetting to Unknown makes the next known context count as a change, so its
                    // form is loaded again.
                    _currentFormUseContext = TaUseContexts.Unknown;
                }
                catch
                {
                    // swallow
                }
            }

            log.Info("UpdateFormViewer: finished updating form");
        }

        private void AddFormToCollection(string xml)
        {
            // A form is created on every call, but it is stored only when no entry with this hash
            // code exists; otherwise the entry already stored is kept.
            IView newForm = _formViewerControl.CreateForm(xml);
            
            int formDefCode = xml.GetHashCode();
            
            if (!forms.ContainsKey(formDefCode))
            {
                forms.Add(formDefCode, newForm);
            }
        }

        /// <summary>
        /// Updates the form definition for the specified use context via the FormDefinitionset of this viewclass
        /// </summary>
        /// <param name="newUseContext"></param>
        /// <returns>true if the form definition changed</returns>
        private bool UpdateFormDefinition(TaUseContexts newUseContext)
        {
            Boolean formDefinitionChanged = false;
            // An Unknown context changes nothing and returns false. For example, with current
            // context A and new context B whose definitions are equal, no XML is read, the current
            // context becomes B, and the result is false.
            if (newUseContext != TaUseContexts.Unknown)
            {
                if (_currentFormUseContext == TaUseContexts.Unknown || !_formDefsForThisView.FormDefinitionsAreEqual(newUseContext, _currentFormUseContext))
                {
                    _formDefXml = _formDefsForThisView.GetFormDefinition(newUseContext);
                    formDefinitionChanged = true;
                }

                _currentFormUseContext = newUseContext;
            }

            if (formDefinitionChanged && newUseContext != TaUseContexts.Unknown)
            {
                // The viewer is cleared only when new XML was taken, and this happens before the
                // caller shows the cached form.
                _formViewerControl.ClearForm();
            }

            return formDefinitionChanged;

        }

        #region Event handling

        /// <summary>
        /// Handles the mouseup (=rightmouseclick) event in the Formviewer and fires the same event in this TArea control,
        /// so the TAView of this configurableediting-mode TArea control can show its r-click contextmenu.
        /// </summary>
        private void OnMouseUpInFormViewer(object sender, FvMouseUpEventArgs fmea)
        {
            // raise local event - which is then handled by the appropriateTAView-class; 
            //
            if (MouseUpInConfigurableView != null)
                MouseUpInConfigurableView(this, fmea);
        }

        private void OnControlManipulatedInFormViewer(object sender, FvControlManipulatedEventArgs ea)
        {
            // raise local event - which is then handled by the appropriateTAView-class; 
            //
            if (ControlManipulatedInConfigurableView != null)
                ControlManipulatedInConfigurableView(this, ea);
        }



        #endregion //Event handling

        #region TextAreaBaseView Overrides

        /// <summary>
        /// Unhooks the viewer events and drops both references before the base shutdown; the
        /// IConfigurableView members use the viewer, so they are not called after this.
        /// </summary>
        public override void ShutDown()
        {
            if (_formViewerControl != null)
            {
                _formViewerControl.MouseUpInFormViewer -= OnMouseUpInFormViewer;
                _formViewerControl.ControlManipulated -= OnControlManipulatedInFormViewer;
                _formViewerControl = null;
            }

            if (_formDefsForThisView != null)
            {
                _formDefsForThisView = null;
            }

            // call standard shutdown method
            base.ShutDown();
        }

        #endregion //TextAreaBaseView Overrides

        protected abstract string GetConfigDialogCaption();

        protected abstract void GetConfigurationSettings(out bool patientPropsExposable, out bool orderPropsExposable, out bool studyPropsExposable, out bool reportPropsExposable, out FormViewerLayouts fvLayout);

        #endregion // Methods

        #region IConfigurableView Members

        public event FvMouseUpEventHandler MouseUpInConfigurableView;

        public event FvControlManipulatedEventHandler ControlManipulatedInConfigurableView;

        bool IConfigurableView.ConfigMode
        {
            // Customizing mode is read from the viewer itself, so it is not stored here.
            get { return _formViewerControl.CustomizingForm; }
            set
            {
                _formViewerControl.CustomizingForm = value;
                // Turning customizing on gives a grey background, and turning it off sets the
                // color back to Color.Empty.
                if (value)
                    _formViewerControl.BackColor = Quatenex.FentaRa.UI.WinForms.CooperControls.CooperColors.Grey2;
                else
                    _formViewerControl.BackColor = System.Drawing.Color.Empty;
            }
        }

        FormDefinitionSet IConfigurableView.FormDefinitionset
        {
            get { return _formDefsForThisView; }
        }

        string IConfigurableView.GetConfigDialogCaption()
        {
            return GetConfigDialogCaption();
        }

        ConfigurabilityInfo IConfigurableView.GetConfigurabilityInfo()
        {
            // Whether a form is loaded comes from the viewer, and the exposable property groups
            // and layout come from the derived class.
            bool formLoaded = _formViewerControl.FormLoaded;

            bool patientPropsExposable;
            bool orderPropsExposable;
            bool studyPropsExposable;
            bool reportPropsExposable;
            FormViewerLayouts fvLayout;

            GetConfigurationSettings(out patientPropsExposable, out orderPropsExposable, out studyPropsExposable, out reportPropsExposable, out fvLayout);

            ConfigurabilityInfo info = new ConfigurabilityInfo(formLoaded, patientPropsExposable, orderPropsExposable, studyPropsExposable, reportPropsExposable, fvLayout);
            return info;
        }

        void IConfigurableView.ShowStoredFormDefinition(TaUseContexts useContext)
        {
            // Passes dataLoaded as true, so the viewer is shown after the stored definition for
            // the context is applied.
            UpdateFormViewer(true, useContext);
        }

        void IConfigurableView.ShowCustomFormDefinition(string formDefxml, out Hashtable controlDataBindingTable, out ArrayList highlightedControlIds)
        {
            // The context is cleared so the next stored-definition display reloads its XML instead
            // of keeping the custom form.
            _currentFormUseContext = TaUseContexts.Unknown;

            bool initialConfigMode = _formViewerControl.CustomizingForm;
            // Customizing mode is off while the custom form loads and is turned back on only if it
            // was on before.
            _formViewerControl.CustomizingForm = false;

            // This form is not put into the forms cache.
            _formViewerControl.CreateForm(formDefxml);
            try
            {
                _formViewerControl.UpdateContent();
            }
            catch (Exception e)
            {
                // The error is only logged, so the binding table and highlighted ids are still
                // collected and returned.
                log.Error("(IConfigurableView)ShowCustomFormDefinition: FormViewer threw an exception while updating Content of a form that is being configured: ", e);
            }

            controlDataBindingTable = (_formViewerControl.GetDatabindingsInForm());
            highlightedControlIds = _formViewerControl.GetHighlightedControlIdsInForm();

            if (initialConfigMode)
            {
                _formViewerControl.CustomizingForm = true;
            }
        }

        string IConfigurableView.GetShownFormDefinitionXml()
        {
            string xmlofFormDefinition = _formViewerControl.GetFormMessage();

            return xmlofFormDefinition;
        }

        /// <summary>
        /// Add cancels when no visualisation is given, places the control by default when
        /// NewLocation is null, applies each property using the runtime type of its value, and
        /// returns the new id in ControlID. Any operation not listed cancels.
        /// </summary>
        void IConfigurableView.PerformConfigurationAction(ViewConfigActionArgs actionArgs)
        {
            switch (actionArgs.Operation)
            {
                case Operations.add:
                    IWrapper newWrapper = null;

                    if (actionArgs.Visualisation == null)
                    {
                        actionArgs.CancelOperation = true;
                        return;
                    }

                    if (actionArgs.NewLocation == null)
                        newWrapper = _formViewerControl.AddControl(actionArgs.Visualisation.ControlName, actionArgs.DataInfo);
                    else
                        newWrapper = _formViewerControl.AddControl(actionArgs.Visualisation.ControlName, actionArgs.DataInfo, actionArgs.NewLocation.ColumnId, actionArgs.NewLocation.RowIndex);

                    foreach (DictionaryEntry de in actionArgs.Visualisation.ControlProperties)
                    {
                        string propertyName = (string)de.Key;
                        object value = de.Value;
                        newWrapper.SetProperty(propertyName, value.GetType(), value);
                    }

                    string addedId = newWrapper.Id;
                    actionArgs.ControlID = addedId;
                    return;

                case Operations.remove:
                    _formViewerControl.RemoveControl(actionArgs.ControlID);
                    return;

                case Operations.select:
                    _formViewerControl.SelectControl(actionArgs.ControlID);
                    return;

                case Operations.highlight:
                    // Highlighting reads the HIGHLIGHT entry of the visualisation's properties,
                    // which must hold a bool.
                    bool highlight = (bool)actionArgs.Visualisation.ControlProperties["HIGHLIGHT"];
                    _formViewerControl.HighlightControl(actionArgs.ControlID, highlight);
                    return;

                default:
                    log.ErrorFormat("{0}Fall through: unexpected value for 'actionArgs.Operation'={1}", "IConfigurableView.PerformConfigurationAction: ", actionArgs.Operation);
                    actionArgs.CancelOperation = true; //failure will be reported by the caller (ViewConfigFrame)
                    return;
            }
        }

        void IConfigurableView.PerformOperationOnInnerControl(ControlOperations ctrlOperation, string controlID)
        {
            // Passed straight to the viewer without any checks here.
            _formViewerControl.PerformOperationOnInnerControl(ctrlOperation, controlID);
        }

        #endregion // IConfigurableView Members
    }
}
