/*
 * Static helper that passes task data from a study-details model to a state plugin. Only a
 * BaseTaStudyDetailsModel with non-null TaskData changes the plugin. Any other model, including
 * null, leaves the plugin's TaskData as it was.
 */
using System;
using log4net;
using ZenlaDex.TextArea.FormViewer.Plugins.StatePlugin;

namespace ZenlaDex.TextArea.FormViewer.Plugins.ValuePlugin
{
    public sealed class ModelInformation
    {
        // block creation of object
        private ModelInformation()
        {
        }

        public static void SetModelInfo(Object model, AbstractStatePlugin _statePlugin)
        {
            BaseTaStudyDetailsModel studyDetails = model as BaseTaStudyDetailsModel;
            if (studyDetails != null)
            {
                TaskData _taskData;
                _taskData = studyDetails.TaskData;
                if (_taskData != null)
                {
                    // if task data is set change the value
                    _statePlugin.TaskData = _taskData;
                }
            }
        }
    }
}
