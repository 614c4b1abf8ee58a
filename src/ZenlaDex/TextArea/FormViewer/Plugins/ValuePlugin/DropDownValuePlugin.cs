/*
 * Binds a DropDownControl to the form's value flow. A committed selection is forwarded through
 * OnValueChanged as a one-element value array. A refresh selects the first retrieved value, and
 * null or empty input clears the selection. When the model is a BaseTaStudyDetailsModel whose
 * shown study has a global study id, the control also receives that study info.
 */
using System;
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using log4net;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.Clinical.Data;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
	/// <summary>
	/// Summary description for DropDownValuePlugin.
	/// </summary>
	public class DropDownValuePlugin:BaseTextAreaValuePlugin
	{
		private static readonly ILog log = LogManager.GetLogger(typeof(DropDownValuePlugin));

		private System.Windows.Forms.Control _wrappedControl; 

		public DropDownValuePlugin(IWrapper wrapper):base(wrapper)
		{
			_wrappedControl = wrapper.WrappedControl;
			// A mismatched control is only logged, and every later method checks the cast and then
			// does nothing for it.
			if (!(_wrappedControl is DropDownControl))
			{
				string tmp = "Plugin bound to control of unexpected type: " + _wrappedControl.GetType().FullName;
				log.Error("DropDownValuePlugin(): : " + tmp);
			}
		}

		public override void Initialize()
		{
			DropDownControl ddc = _wrappedControl as DropDownControl;
			
			if (ddc != null)
			{
				ddc.selectionChangeCommitted += new DropDownControl.SelectionChangeCommitted(control_SelectionChangeCommitted);
			}
		}

		public override void RemoveEventHandlers()
		{
			DropDownControl ddc = _wrappedControl as DropDownControl;
			
			if (ddc != null)
			{
				// Removal works with a new delegate instance because delegates for the same method
				// on the same target compare equal.
				ddc.selectionChangeCommitted -= new DropDownControl.SelectionChangeCommitted(control_SelectionChangeCommitted);
			}
		}

		protected override void SetModel(Object model)
		{
			// The base model handling runs first. Each guard below returns without touching
			// StudyInfo, so the control keeps any earlier value.
			base.SetModel(model);

			var studyModel = model as BaseTaStudyDetailsModel;
			if (studyModel == null)
			{
			    return;
			}

		    var dropDownControl = _wrappedControl as DropDownControl;
		    if (dropDownControl == null)
		    {
		        return;
		    }

		    if (studyModel.TaskData == null || studyModel.TaskData.ShownStudyInfo == null)
		    {
		        return;
		    }

		    if (studyModel.TaskData.ShownStudyInfo.GlobalStudyId == null)
		    {
		        return;
		    }
		        
			dropDownControl.StudyInfo = studyModel.TaskData.ShownStudyInfo;
		}

	    protected override void OnRefreshValue(object[] retrievedValues, string[] controlpropertyNames)
		{
			if ((retrievedValues == null) || (retrievedValues.Length == 0))
			{
				OnClearContent();
			}
			else
			{
				DropDownControl ddc = _wrappedControl as DropDownControl;
				if (ddc != null)
				{
                    ddc.CJKRepresentation = this.CJKRepresentation;
                    // Only the first retrieved value is used; for example, {a, b} selects a.
                    ddc.SelectedItem = retrievedValues[0];
				}
			}
		}

		protected override void OnClearContent()
		{
			DropDownControl ddc = _wrappedControl as DropDownControl;
			if (ddc != null)
			{
				ddc.SelectedItem = null;
			}
		}

		#region Event handling
		
		void control_SelectionChangeCommitted(object sender, object selectedItem)
		{
			OnValueChanged(new object[]{selectedItem}, null);
		}

		#endregion

	}
}
