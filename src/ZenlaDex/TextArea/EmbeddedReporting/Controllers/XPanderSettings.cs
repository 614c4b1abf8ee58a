/*
 * Holds two process-wide flags in one instance reached through Instance, behind a private
 * constructor; MustResizePanes starts true and IsSaveDoneByEndSession starts false.
 */
using ZenlaDex.TextArea.EmbeddedReporting.ReportStates;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{

    public class XPanderSettings
    {

        private XPanderSettings()
        {
            IsSaveDoneByEndSession = false;
        }

        private bool mustResizePanes = true;
        public bool MustResizePanes
        {
            get
            {
                return this.mustResizePanes;
            }

            set
            {
                this.mustResizePanes = value;
            }
        }


        public bool IsSaveDoneByEndSession { get; set; }

        public static readonly XPanderSettings Instance = new XPanderSettings();
    }
}
