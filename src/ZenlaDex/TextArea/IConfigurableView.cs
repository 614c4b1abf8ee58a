/*
 * Defines a form-definition view that can switch into configuration mode, show a stored or a
 * custom form definition XML, report the shown XML, and raise mouse-up and control-manipulation
 * events. FormDefViews numbers the views from 0 to 4, with Unknown as 4.
 */
using System.Collections;
using ZenlaDex.TextArea.FormViewer;
using ZenlaDex.TextArea.ViewConfiguration;

namespace ZenlaDex.TextArea
{
	/// <summary>
	/// Enum to denote the interactive view that is currently shown.
	/// </summary>
    public enum FormDefViews
	{
		/// <summary>
		/// The highlights view
		/// </summary>
		HighlightsView = 0
		, OrderDescriptionView = 1
		, StudyDescriptionView = 2
        ,PatientInfoView = 3
        ,Unknown = 4
	}

    public interface IConfigurableView
    {
        event FvMouseUpEventHandler MouseUpInConfigurableView;
        event FvControlManipulatedEventHandler ControlManipulatedInConfigurableView;

        bool ConfigMode { set; get; }
        string GetConfigDialogCaption();
        ConfigurabilityInfo GetConfigurabilityInfo();
        FormDefinitionSet FormDefinitionset { get; }
        void ShowStoredFormDefinition(TaUseContexts useContext);
        /// <summary>
        /// Besides showing the given XML, this returns through out parameters a Hashtable of
        /// control data bindings and a list of highlighted control ids.
        /// </summary>
        void ShowCustomFormDefinition(string formDefxml, out System.Collections.Hashtable controlDataBindingTable, out ArrayList highlightedControlIds);
        string GetShownFormDefinitionXml();
        void PerformConfigurationAction(ViewConfigActionArgs action);
        void PerformOperationOnInnerControl(ControlOperations ctrlOperation, string controlID);	
    }
}
