/*
 * Connects a script-editing dialog to its model for one ScriptButton. The four implementor
 * properties must be set before Initialize, which copies them into a new model, creates the view
 * and wires the events: view save and compile requests come back here, model data changes go to
 * the view, and model validation failures are shown on the view. ShowView, Save and the Script
 * property need Initialize first, since the model and view are created there. A save that passes
 * the model update raises SaveScript; an empty returned text closes the dialog, and any other text
 * is shown as the failure.
 */
using System.Collections;
using System.Windows.Forms;
using ZenlaDex.Framework;
using log4net;
using System.Reflection;

namespace ZenlaDex.Scripting.Config
{
    public class ScriptConfigController : BaseController
    {
        private static readonly ILog log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        
        /// <summary>
        /// Handlers return an error text, with an empty string meaning success; if several handlers
        /// are attached, only the last one's return value is seen.
        /// </summary>
        public delegate string SaveScriptEventHandler(object sender, ScriptButton button);
        public event SaveScriptEventHandler SaveScript;

        private ContainerControl controllerContainer = null;
        private ScriptConfigModel model = null;
        /// <summary>
        /// Held until Initialize builds the model from it.
        /// </summary>
        private ScriptButton scriptButton = null;
        private ScriptConfigView view = null;

        private object workListContainerControllerScriptImplementor = null;
        private object displayControllerScriptImplementor = null;
        private object dictationControllerScriptImplementor = null;
        private object applicationControllerScriptImplementor = null;
                
        public ScriptConfigController(ScriptButton scriptButton, ContainerControl theComponentContainer)
        {
            this.scriptButton = scriptButton;
            controllerContainer = theComponentContainer;
        }

        public ScriptButton Script
        {
            // Reads through the model, so using this before Initialize throws
            // NullReferenceException.
            get { return model.ScriptValues; }
            set
            {
                this.scriptButton = value;
                this.model.ScriptValues = value;
            }
        }

        public object WorkListContainerControllerScriptImplementor
        {
            get { return workListContainerControllerScriptImplementor; }
            set { workListContainerControllerScriptImplementor = value; }
        }

        public object DisplayControllerScriptImplementor
        {
            get { return displayControllerScriptImplementor; }
            set { displayControllerScriptImplementor = value; }
        }

        public object DictationControllerScriptImplementor
        {
            get { return dictationControllerScriptImplementor; }
            set { dictationControllerScriptImplementor = value; }
        }

        public object ApplicationControllerScriptImplementor
        {
            get { return applicationControllerScriptImplementor; }
            set { applicationControllerScriptImplementor = value; }
        }
        

        public void Save()
        {
            // Passes the controller itself as sender, so the close and save-failed steps, which
            // need a ScriptConfigView sender, do not run; only the model update and SaveScript
            // happen.
            OnSaveScript(this, model.ScriptValues);
        }

        public void ShowView()
        {
            // Modal, with the container as owner.
            view.ShowDialog(controllerContainer);
        }
                        
        public override bool Initialize()
        {
            // The implementors are copied only here; setting those properties after Initialize
            // changes the fields but not the model.
            model = new ScriptConfigModel(scriptButton);
            model.ApplicationControllerScriptImplementor = applicationControllerScriptImplementor;
            model.DictationControllerScriptImplementor = dictationControllerScriptImplementor;
            model.DisplayControllerScriptImplementor = displayControllerScriptImplementor;
            model.WorkListContainerControllerScriptImplementor = workListContainerControllerScriptImplementor;

            view = new ScriptConfigView();
            view.SaveScript += OnSaveScript;

            model.DataModified += view.OnDataModified;
            view.compileScriptEvent += OnCompileScript;
            model.InvalidData += OnModelInvalidData;

            // Short-circuits: if the view fails to initialize, model.Initialize is never called.
            return view.Initialize() && model.Initialize();
        }

        void OnCompileScript(object sender, string script)
        {
            ArrayList compileErrors = model.Compile(script);
            // Compile errors go back only to a ScriptConfigView sender.
            if (sender is ScriptConfigView)
            {
                ((ScriptConfigView)sender).ScriptCompiled(compileErrors);
            }
        }

        void OnSaveScript(object sender, ScriptButton wizard)
        {
            string saveResult = "";
            // When the model rejects the data, nothing more happens here.
            if (model.UpdateData(wizard))
            {
                if (SaveScript != null)
                {
                    // With no subscriber saveResult stays empty, so the save counts as successful
                    // and the dialog closes.
                    saveResult = SaveScript(this, wizard);
                }
                if (saveResult.Length == 0)
                {
                    if (sender is ScriptConfigView)
                    {
                        ((ScriptConfigView)sender).Close();
                    }
                }
                else
                {
                    if (sender is ScriptConfigView)
                    {
                        ((ScriptConfigView)sender).SaveFailed(saveResult);
                    }
                }
            }
        }

        void OnModelInvalidData(object sender, string reason)
        {
            // Uses the view field, so the failure appears on the dialog created in Initialize
            // whichever object raised the event.
            view.SaveFailed(reason);
        }
    }

}
