using System;
using System.Collections;
using System.Windows.Forms;
using log4net;

using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using Quatenex.FentaRa.ConfigurableGui.View.Interfaces;
using Quatenex.FentaRa.UI.WinForms;
using Quatenex.FentaRa.UI.WinForms.CooperControls;

using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.ViewConfiguration;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Base class for Form based, configurable Views of the TextArea.
	/// Implements IConfigurableView, but contains abstract parts so
	/// that this class can be used to create views with its base classes.
	/// </summary>
	public abstract class BaseTaConfigurableControlView : BaseTaControlView, IConfigurableView
	{
		private static readonly ILog log = LogManager.GetLogger("ZenlaDex.TextArea.BaseTaConfigurableControlView");
		private FormViewerControl _formViewerControl;
		private TaUseContexts _currentFormUseContext = TaUseContexts.Unknown;
		private TaUseContexts lastUseContext = TaUseContexts.Unknown;
		Hashtable forms = new Hashtable();
		/// <summary>
		/// Var string to store the form defination definition.
		/// </summary>
		private String _formDefXml = "";

		/// <summary>
		/// Constructor.
		/// </summary>
		protected BaseTaConfigurableControlView()
			: base()
		{
		}

		/// <summary>
		/// Subclasses should retrieve the caption for a configuration dialog.
		/// caption should specify what section is being configured.
		/// </summary>
		/// <returns>String containing the caption for a configuration dialog containing this control.</returns>
		protected abstract string GetConfigDialogCaption();

		/// <summary>
		/// Subclasses should tell which properties can be exposed in this view and which form viewer layout is used.
		/// </summary>
		/// <param name="patientPropsExposable">True if patient properties can be exposed.</param>
		/// <param name="orderPropsExposable">True if order properties can be exposed.</param>
		/// <param name="studyPropsExposable">True if study properties can be exposed.</param>
		/// <param name="reportPropsExposable">True if report properties can be exposed.</param>
		/// <param name="fvLayout">The layout of the form viewer.</param>
		protected abstract void GetConfigurationSettings(out bool patientPropsExposable, out bool orderPropsExposable,
														 out bool studyPropsExposable, out bool reportPropsExposable,
														 out FormViewerLayouts fvLayout);


		/// <summary>
		/// Hook up the form viewer control and load the default form
		/// </summary>
		/// <returns>bool</returns>
		public override bool Initialize()
		{
			bool res = base.Initialize();
			
			// FormViewerControl must be assigned before Initialize; without it the result is
			// false.
			if (_formViewerControl == null)
			{
				res = false;
			}
			else
			{
				_formViewerControl.MouseUpInFormViewer += new FvMouseUpEventHandler(OnMouseUpInFormViewer);
				_formViewerControl.ControlManipulated += new FvControlManipulatedEventHandler(OnControlManipulatedInFormViewer);
			}
			// Runs only when the form viewer is assigned.
			if (_formViewerControl != null)
			{
				LoadDefaultFormDefinition();
			}
			return res;
		}

		/// <summary>
		/// Load default form definition
		/// </summary>
		private void LoadDefaultFormDefinition()
		{
			UpdateFormDefinition(TaskData.GetDefaultUseContext());
			// Forms are cached by the hash of their XML, so identical definition text reuses one
			// created form.
			int hashCodeForFormViewXml = _formDefXml.GetHashCode();
			// Add the wrapper from XML to the collection
			AddFormToCollection(_formDefXml);
			_formViewerControl.ShowForm(forms[hashCodeForFormViewXml] as IView);
			// The default form stays hidden until UpdateFormViewer shows it with loaded data.
			_formViewerControl.Visible = false;
		}

		/// <summary>
		/// Gets or sets form viewer control
		/// </summary>
		public FormViewerControl FormViewerControl
		{
			get { return _formViewerControl; }
			set { _formViewerControl = value; }
		}

		private FormDefinitionSet _formDefsForThisView;
		/// <summary>
		/// variable will contain all the form definition for the view depending upon the view type.
		/// </summary>
		public FormDefinitionSet FormDefsForThisView
		{
			get { return _formDefsForThisView; }
			set { _formDefsForThisView = value; }
		}

		/// <summary>
		/// Update the form when changing the task
		/// 		
		/// </summary>
		protected void UpdateFormViewer(bool dataLoaded, TaUseContexts newUseContext)
		{
			log.Info("UpdateFormViewer: updating form");

			bool somethingWentWrong = false;
			if (!dataLoaded)
			{
				// Without data the viewer is just hidden; the form definition and use context are
				// left as they are.
				_formViewerControl.Hide();
			}
			else
			{
				bool formIsUpdated = UpdateFormDefinition(newUseContext);
				// When the definition did not change the current form is kept and only its content
				// is refreshed.
				if (formIsUpdated)
				{
					lastUseContext = newUseContext;
					int hashCodeForFormViewXml = _formDefXml.GetHashCode();
					// Add the wrapper from XML to the collection if not already in the collection
					if (!forms.ContainsKey(hashCodeForFormViewXml))
					{
						AddFormToCollection(_formDefXml);
					}
					_formViewerControl.ShowForm(forms[hashCodeForFormViewXml] as IView);
				}

				try
				{
					// Content is refreshed even when the form was not replaced, so new data
					// appears in the same form.
					_formViewerControl.UpdateContent();
					_formViewerControl.Show(); //OK, data and form avaible!
				}
				catch (Exception exc)
				{
					log.Error("UpdateFormViewer: FormViewer thrown an exception while updating Content.", exc);
					somethingWentWrong = true;
				}
			}

			if (somethingWentWrong)
			{
				// try to wipe out messed up form
				try
				{
					_formViewerControl.ClearForm();
					_formViewerControl.Show(); //OK, data and form avaible!
					// Resetting to Unknown forces the next UpdateFormDefinition to reload the
					// definition instead of reusing the cleared form.
					_currentFormUseContext = TaUseContexts.Unknown;
				}
				catch
				{}
			}
			log.Info("UpdateFormViewer: finished updating form");
		}

		private void AddFormToCollection(string _formDefXml)
		{
			// A form is created on every call, even when its hash is already cached and the new
			// one is then discarded.
			IView viewWrapperFromXml = _formViewerControl.CreateForm(_formDefXml);
			int hashCodeForFormViewXml = _formDefXml.GetHashCode();
			// Add the wrapper from XML to the collection since not already in the collection
			if (!forms.ContainsKey(hashCodeForFormViewXml))
			{
				forms.Add(hashCodeForFormViewXml, viewWrapperFromXml);
			}
		}

		/// <summary>
		/// Update the form definition
		/// The form definition for the given use context is taken from the form definition set of this view,
		/// unless the one currently shown is equal to it.
		/// </summary>
		/// <param name="newUseContext">Use context to be shown.</param>
		/// <returns>true on succesfully changing formdefinition, false when no change occured.</returns>
		private bool UpdateFormDefinition(TaUseContexts newUseContext)
		{
			bool formDefinitionUpdated = false;

			// can't do anything without the knowing the specific view
			if (newUseContext == TaUseContexts.Unknown)
			{
				return false;
			}

			// compare submitted formdefinition with current in use
			if (_currentFormUseContext == TaUseContexts.Unknown || 
				!_formDefsForThisView.FormDefinitionsAreEqual(newUseContext, _currentFormUseContext))
			{
				// get the formDefinition
				_formDefXml = _formDefsForThisView.GetFormDefinition(newUseContext);
				formDefinitionUpdated = true;
			}

			// The context is stored even when the definitions compare equal, so the next
			// comparison uses the latest context.
			_currentFormUseContext = newUseContext;

			if (formDefinitionUpdated && newUseContext != TaUseContexts.Unknown)
			{
				// The old form is cleared only when a new definition was fetched; equal
				// definitions keep the shown form.
				_formViewerControl.ClearForm();
			}
			return formDefinitionUpdated;
		}

		/// <summary>
		/// Event indicating that a Mouse button was pressed over the ConfigurableView.
		/// This happens also when FvControls are not editable.
		/// </summary>
		public event FvMouseUpEventHandler MouseUpInConfigurableView;

		private void OnMouseUpInFormViewer(Object sender, FvMouseUpEventArgs fmea)
		{
			if (MouseUpInConfigurableView != null)
			{
				MouseUpInConfigurableView(this, fmea);
			}
		}
		/// <summary>
		/// Event indicating that a FvControl has been moved or resized in the ConfigurableView.
		/// </summary>
		public event FvControlManipulatedEventHandler ControlManipulatedInConfigurableView;

		private void OnControlManipulatedInFormViewer(Object sender, FvControlManipulatedEventArgs ea)
		{
			if (ControlManipulatedInConfigurableView != null)
			{
				ControlManipulatedInConfigurableView(this, ea);
			}
		}

		/// <summary>
		/// Performs the Cleaning-up of the current BaseTaConfigurableControlView.
		/// </summary>
		public override void ShutDown()
		{
			if (_formViewerControl != null)
			{
				_formViewerControl.MouseUpInFormViewer -= new FvMouseUpEventHandler(OnMouseUpInFormViewer);
				_formViewerControl.ControlManipulated -= new FvControlManipulatedEventHandler(OnControlManipulatedInFormViewer);
				_formViewerControl = null;
			}
			if (_formDefsForThisView != null)
			{
				_formDefsForThisView = null;
			}
			base.ShutDown();
		}

		#region IConfigurableView interface members
		bool IConfigurableView.ConfigMode
		{
			get
			{
				return _formViewerControl.CustomizingForm;
			}
			set
			{
				_formViewerControl.CustomizingForm = value;
				if (value)
				{
					// The grey background signals customizing mode to the user; leaving mode
					// restores the default color.
					_formViewerControl.BackColor = CooperColors.Grey2; // Important color for customizing.
				}
				else
				{
					_formViewerControl.BackColor = System.Drawing.Color.Empty;
				}
			}
		}

		FormDefinitionSet IConfigurableView.FormDefinitionset
		{
			get
			{
				return _formDefsForThisView;
			}
		}

		string IConfigurableView.GetConfigDialogCaption()
		{
			return GetConfigDialogCaption();
		}

		ConfigurabilityInfo IConfigurableView.GetConfigurabilityInfo()
		{
			bool formLoaded = _formViewerControl.FormLoaded;
			bool patientPropsExposable, orderPropsExposable, studyPropsExposable, reportPropsExposable;
			FormViewerLayouts fvLayout;
			GetConfigurationSettings(out patientPropsExposable, out orderPropsExposable,
															 out studyPropsExposable, out reportPropsExposable,
															 out fvLayout);
			ConfigurabilityInfo cInfo = new ConfigurabilityInfo(formLoaded, patientPropsExposable,
				orderPropsExposable, studyPropsExposable, reportPropsExposable, fvLayout);
			return cInfo;
		}

		void IConfigurableView.ShowStoredFormDefinition(TaUseContexts useContext)
		{
			UpdateFormViewer(true, useContext);
		}

		void IConfigurableView.ShowCustomFormDefinition(string formDefxml, out Hashtable controlDataBindingTable, out ArrayList highlightedControlIds)
		{
			// The custom XML is not tied to any use context, so the next stored form must be
			// reloaded.
			_currentFormUseContext = TaUseContexts.Unknown;
			bool oldConfigStat = _formViewerControl.CustomizingForm;
			// Customizing is switched off while the form is built and filled, then restored only
			// if it was on before.
			_formViewerControl.CustomizingForm = false;
			_formViewerControl.CreateForm(formDefxml);
			try
			{
				_formViewerControl.UpdateContent();
			}
			catch (Exception exc)
			{
				// A content failure is logged but the bindings and highlights are still read from
				// the form.
				log.Error("(IConfigurableView)ShowCustomFormDefinition: FormViewer thrown an exception while updating Content of a form that is being configured: " + exc.Message);
			}
			controlDataBindingTable = _formViewerControl.GetDatabindingsInForm();
			highlightedControlIds = _formViewerControl.GetHighlightedControlIdsInForm();
			if (oldConfigStat)
			{
				_formViewerControl.CustomizingForm = true;
			}
		}

		string IConfigurableView.GetShownFormDefinitionXml()
		{
			string formDefinition = _formViewerControl.GetFormMessage();
			return formDefinition;
		}

		void IConfigurableView.PerformConfigurationAction(ViewConfigActionArgs actionArgs)
		{
			switch (actionArgs.Operation)
			{
				case Operations.add:
				{
					if (actionArgs.Visualisation == null)
					{
						// Without a visualisation no control can be created, so the caller is told
						// the action was cancelled.
						actionArgs.CancelOperation = true;
						return;
					}
					// add a control in an appropriate position
				IWrapper newWrapper;
					// Without a location the form viewer chooses the position.
					if (actionArgs.NewLocation == null )
					{
						newWrapper = _formViewerControl.AddControl(actionArgs.Visualisation.ControlName, actionArgs.DataInfo);
					}
					else
					{
						newWrapper = _formViewerControl.AddControl(actionArgs.Visualisation.ControlName, actionArgs.DataInfo,
								actionArgs.NewLocation.ColumnId , actionArgs.NewLocation.RowIndex);
					}
					foreach (DictionaryEntry controlProperty in actionArgs.Visualisation.ControlProperties)
					{
						string name = (string)controlProperty.Key;
						object value = controlProperty.Value;
						// The property type is taken from the value itself, so a null property
						// value throws here.
						newWrapper.SetProperty(name, value.GetType(), value);
					}

					string controlId = newWrapper.Id;
					// The new ID is passed back through the arguments so the caller can address
					// the control later.
					actionArgs.ControlID = controlId;
					return;
				}
				case Operations.remove:
				{
					// remove the passed control
					_formViewerControl.RemoveControl(actionArgs.ControlID);
					return;
				}
				case Operations.select:
				{
					// select the control which was passed
					_formViewerControl.SelectControl(actionArgs.ControlID);
					return;
				}
				case Operations.highlight:
				{
					// Expects a boolean "HIGHLIGHT" entry; a missing entry or null Visualisation
					// throws.
					bool aValue = (bool)actionArgs.Visualisation.ControlProperties["HIGHLIGHT"];
					_formViewerControl.HighlightControl(actionArgs.ControlID, aValue);
					return;
				}
				default:
				{
					// Unknown operations are reported back as cancelled.
					actionArgs.CancelOperation = true;
					return;
				}
			}
		}

		void IConfigurableView.PerformOperationOnInnerControl(ControlOperations ctrlOperation, string controlID)
		{
			_formViewerControl.PerformOperationOnInnerControl(ctrlOperation, controlID);
		}
		#endregion
	}
}
