/*
 * Decides whether a person control can be edited, based on the study shown in the task data and a
 * configured permission name. Editing is granted only when a study with a global id is shown, its
 * AE title is empty, and the login is authorized for that study under PermissionCheck. Whenever
 * editing is refused, IsRisAvailable on the control is forced to true. When editing is granted,
 * IsRisAvailable reflects whether TaskData.QuadratRisIsPresent is present.
 */
using System;
using Quatenex.FentaRa.ConfigurableGui.Core;
using Quatenex.FentaRa.ConfigurableGui.Core.Interfaces;
using System.Windows.Forms;
using ZenlaDex.TextArea.FormViewer.Controls;
using ZenlaDex.Clinical.Data;
using ZenlaDex.Framework;

namespace ZenlaDex.TextArea.FormViewer.Plugins.StatePlugin
{
    public class PersonStatePlugin : AbstractStatePlugin
    {
        private PersonControl _personControl = null;
        private string _permissionCheck;

        public PersonStatePlugin(IWrapper wrapper)
            : base(wrapper)
        {
            // The wrapped control must be a PersonControl; any other control makes this cast throw
            // when the plugin is created.
            _personControl = (PersonControl)wrapper.WrappedControl;
        }

        public bool Editable
        {
            get { return _personControl.Editable; }
            // Setting true is only a request. It takes effect only if EditingAllowed passes;
            // otherwise the control ends up read-only, exactly as when false is set.
            set 
            {
                if (value)
                {
                    if (EditingAllowed())
                    {
                        _personControl.Editable = value;
                        _personControl.IsRisAvailable = IsRisAvailable(); 
                    }
                    else
                    {
                        _personControl.Editable = false;
                        _personControl.IsRisAvailable = true; 
                    }
                }
                else
                {
                    _personControl.Editable = false;
                    _personControl.IsRisAvailable = true; 
                }
            }
        }

        public string PermissionCheck
        {
            get { return _permissionCheck; }
            set { _permissionCheck = value; }
        }

        /// <summary>
        /// Applies the same rule as setting Editable to true, so the initial state already reflects
        /// the study and the permission.
        /// </summary>
        protected override void SetInitialState()
        {
            if (EditingAllowed())
            {
                _personControl.Editable = true;
                _personControl.IsRisAvailable = IsRisAvailable();                        
            }
            else
            {
                _personControl.Editable = false;
                _personControl.IsRisAvailable = true; 
            }
        }

        private bool EditingAllowed()
        {
            // Each missing piece gives false: no task data, no shown study, no global study id, a
            // non-empty AE title, a blank PermissionCheck, or a failed authorization check.
            if (IsTaskDataSet && TaskData != null && (TaskData.ShownStudyInfo != null))
            {
                GlobalStudyId globalStudyId = TaskData.ShownStudyInfo.GlobalStudyId;
                if (globalStudyId != null)
                {
                    // for external studies with attached AE-Title
                    if ((TaskData.ShownStudyInfo.AETitle == null) || (TaskData.ShownStudyInfo.AETitle == ""))
                    {
                        // read permission for content
                        if((_permissionCheck != null) && (_permissionCheck.Trim().ToString() != ""))
                        {
                            if (LoginSessionManager.IsAuthorizedForStudy(_permissionCheck, globalStudyId))
                            {
                                return true;
                            }
                        }
                        else
                        {
                            // wrong configuration
                            return false;
                        }

                    }
                }
            }
            return false;
        }

        private bool IsRisAvailable()
        {
           // True only when task data is set and QuadratRisIsPresent equals the present value; any
           // other value counts as not available.
           if (IsTaskDataSet && (TaskData.QuadratRisIsPresent == TaskData.PresenceValues.present))
            {
                return true;
            }
            return false;
        }
    }
}
