/*
 * Enables or disables a wrapped check box according to the shown study. Editing is allowed only
 * when all of these hold: task data has been assigned, the shown study has a global study id, its
 * AETitle is null or empty, PermissionCheck is not blank, and the login session authorizes that
 * permission for the study. SetInitialState applies this result whenever TaskData is assigned, and
 * the Editable setter applies it when asked to enable.
 */
using System;
using System.Windows.Forms;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StatePlugin
{
	/// <summary>
	/// Summary description for CheckBoxStatePlugin.
	/// </summary>
	public class CheckBoxStatePlugin : AbstractStatePlugin
	{
		private string _permissionCheck;

		private CheckBox _wrappedCheckBox;
		public bool Editable
		{
			get
			{
				return _wrappedCheckBox.Enabled;
			}
			set
			{
				// Enabling is gated by EditingAllowed, and when it is not allowed the current
				// Enabled value is left as it is; disabling is always applied.
				if (value)
				{
					if (EditingAllowed())
					{
						_wrappedCheckBox.Enabled = value;
					}
				}
				else
				{
					_wrappedCheckBox.Enabled = false;
				}
			}
		}

		public string PermissionCheck
		{
			get
			{
				return _permissionCheck;
			}
			set
			{
				_permissionCheck = value;
			}
		}
		
		public CheckBoxStatePlugin(IWrapper wrapper) : base(wrapper)
		{
			// For any other control type the field stays null, and SetInitialState then does
			// nothing.
			if (wrapper.WrappedControl is CheckBox)
				_wrappedCheckBox = (CheckBox) wrapper.WrappedControl; 
		}

		protected override void SetInitialState()
		{
			if (_wrappedCheckBox != null)
			{
				if (EditingAllowed() == false)
				{
					_wrappedCheckBox.Enabled = false;
				}
                else
                {
                    _wrappedCheckBox.Enabled = true;
                }
			}
		}
	
		private bool EditingAllowed()
		{
			if (IsTaskDataSet && TaskData != null)
			{
				if (TaskData.ShownStudyInfo != null)
				{
					GlobalStudyId sGsi = TaskData.ShownStudyInfo.GlobalStudyId;
					if (sGsi != null)
					{
						//AETitle has to be empty for authorization
						if (TaskData.ShownStudyInfo.AETitle == null || TaskData.ShownStudyInfo.AETitle == "")
						{
							if (PermissionCheck != null && PermissionCheck.Trim().ToString() != "")
							{
								if (LoginSessionManager.IsAuthorizedForStudy(PermissionCheck, sGsi))
								{
									return true;
								}
							}
							else
							{
								return false;
							}
						}
					}
				}
			}
			return false;
		}
		
	}
}
