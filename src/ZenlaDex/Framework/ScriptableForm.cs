/*
 * Provides a base form that registers itself with an IScriptEngine under its Name and reports
 * showing, hiding and closing to that engine. Setting Name re-registers the form and disposing
 * unregisters it. Category sorts a form into error, warning or info by comparing its title with
 * localized strings.
 */
using System;
using System.Windows.Forms;
using ZenlaDex.LanguageResources;

namespace ZenlaDex.Framework
{
    public abstract class ScriptableForm : Form, IScriptableForm
    {
        private readonly IScriptEngine scriptEngine;
        private bool isRegistered;

        /// <summary>
        /// A null engine throws. No registration happens until Name is set to a non-blank value.
        /// </summary>
        protected ScriptableForm(IScriptEngine engine)
        {
            if(engine == null)
            {
                throw new ArgumentNullException("engine", "Given script engine is null.");
            }
            this.scriptEngine = engine;
        }

        ~ScriptableForm()
        {
            // Dispose(false) skips unregistering, so the finalizer never calls the engine.
            Dispose(false);
        }

        /// <summary>
        /// Uses the name instead of the title as the user script name.
        /// </summary>
        public new string Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                if(value == Name)
                {
                    return;
                }

                // The old name is unregistered before base.Name changes below, while Name still
                // returns it. A false result from RegisterScriptableForm leaves isRegistered
                // false, so later renames or disposal will not unregister it.
                if(value != null && value.Trim().Length > 0)
                {
                    if(isRegistered)
                    {
                        scriptEngine.UnregisterScriptableForm(Name);
                    }
                    isRegistered = scriptEngine.RegisterScriptableForm(value, this);
                }
                else if(isRegistered)
                {
                    scriptEngine.UnregisterScriptableForm(Name);
                    isRegistered = false;
                }

                // base.Name changes even when registration fails or the value is blank.
                base.Name = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && isRegistered)
            {
                scriptEngine.UnregisterScriptableForm(Name);
                isRegistered = false;
            }

            base.Dispose(disposing);
        }

        protected override void OnVisibleChanged(EventArgs eventArguments)
        {
            base.OnVisibleChanged(eventArguments);

            //Change the scripting engine state when the forms visible state changes.
            if(this.Visible)
            {
                scriptEngine.FormShown(this);
            }
            else
            {
                scriptEngine.FormHidden(this);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs eventArguments)
        {
            //Change the scripting engine state when the form is closed.
            scriptEngine.FormClosed(this);

            base.OnFormClosed(eventArguments);
        }

        #region IScriptableForm Members
        public string Title
        {
            get
            {
                return this.Text;
            }
        }

        public ScriptableFormCategory Category
        {
            get
            {
                // lets decide whether this form is an Error/Warning or Information form, on the base of its title
                if (!String.IsNullOrEmpty(Title))
                {
                    // Titles are compared with the strings for the current language. An empty
                    // title, or one matching none of them, gives None.
                    if (Title == LR.GetString("LR_ERROR") || Title == LR.GetString("LR_ERROR_OCCURRED"))
                    {
                        return ScriptableFormCategory.Error;
                    }
                    else if (Title == LR.GetString("LR_WARNING"))
                    {
                        return ScriptableFormCategory.Warning;
                    }
                    else if (Title == LR.GetString("LR_INFORMATION"))
                    {
                        return ScriptableFormCategory.Info;
                    }
                }

                return ScriptableFormCategory.None;
            }
        }

        public void Close(DialogResult dialogResult)
        {
            // DialogResult is set before closing, so it is in place once the form has closed.
            DialogResult = dialogResult;
            Close();
        }

        /// <summary>
        /// The explicit interface members pass straight through to the Form methods.
        /// </summary>
        void IScriptableForm.Show()
        {
            Show();
        }

        void IScriptableForm.Hide()
        {
            Hide();
        }

        void IScriptableForm.Close()
        {
            Close();
        }
        #endregion
    }
}
