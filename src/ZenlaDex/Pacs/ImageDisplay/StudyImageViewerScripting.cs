/*
 * Forwards script listing and execution to a settable IScripting implementation, and running a
 * script for a study first raises UpdateContextServer with that study's id.
 */
namespace ZenlaDex.Pacs.ImageDisplay {
    using System.Collections;
    using log4net;
    using ZenlaDex.Clinical.Data;
    using ZenlaDex.LanguageResources;

    public class StudyImageViewerScripting: IScripting {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.ImageDisplay.Scripting");

        public delegate void UpdateContextServerHandler(GlobalStudyId gsid);
        private UpdateContextServerHandler updateContextServer = null;
        public event UpdateContextServerHandler UpdateContextServer {
            add { updateContextServer += value; }
            remove { updateContextServer -= value; }
        }

        /// <summary>
        /// Null until IScript is set; GetScripts then returns null, and ExecuteScript only raises
        /// the event.
        /// </summary>
        private IScripting iscript;
        /// <summary>
        /// Sets the scripting implementation that script requests are forwarded to.
        /// </summary>
        public IScripting IScript {
            set {
                this.iscript = value;
            }
        }

        public StudyImageViewerScripting() {
        }

        public void ShutDown() {
            updateContextServer = null;
        }

        public ArrayList GetScripts() {
            return iscript != null ? iscript.GetScripts() : null;
        }

        /// <summary>
        /// The event fires whenever gsid is non-null, even with an empty name or no implementation.
        /// The script runs only when both are present, and scriptName must not be null because its
        /// Length is read.
        /// </summary>
        public void ExecuteScript(string scriptName, GlobalStudyId gsid) {
            if (gsid != null) {
                if (updateContextServer != null) {
                    updateContextServer(gsid);
                }
            }

            if (iscript != null && scriptName.Length > 0) {
                iscript.ExecuteScript(scriptName, gsid);
            }
        }
    }
}
