using System.Windows.Forms;
using ZenlaDex.Clinical.Data;
using ZenlaDex.TextArea.EmbeddedReporting.Automation;
using ZenlaDex.TextArea.EmbeddedReporting.Controllers;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Views
{
    /// <summary>
    /// The report panel of the post study view when embedded reporting (or RIS third-party dictation) is in
    /// use: hosts the embedded reporting view and hands the post study view's requests to the embedded
    /// reporting controllers, which drive the reporting state machine.
    /// </summary>
    public class EmbeddedReportingUserControl : ReportingController
    {
        /// <summary>
        /// Registers itself first: the typed or online controller it creates reads the patient key
        /// mismatch handler from the registered control; on a SpeechMagic station it opens the speech layer.
        /// </summary>
        public EmbeddedReportingUserControl(bool useInteractive, SpeechInteractive speechUserSettings, IPostStudyModel postStudyModel, OnPatientKeyMismatch onPatientKeyMismatch)
        {
            ViewRegistry.Instance.EmbeddedReportingUserControl = this;
            this.postStudyModel = postStudyModel;
            OnPatientKeyMismatch = onPatientKeyMismatch;
            // A SpeechMagic station: the speech layer (recorder and microphone) is opened before the controllers
            // set the microphone's LEDs.
            if (speechUserSettings.UseSpeechMagic)
            {
                Interactive.FacadeInteractive.Instance().InitUserIndependent();
            }
            new TypedOrOnlineController(useInteractive, speechUserSettings, postStudyModel, onPatientKeyMismatch);
            EmbeddedReportingView view = ViewRegistry.Instance.EmbeddedReportingView;
            view.Dock = DockStyle.Fill;
            Controls.Add(view);
        }

        public override void Initialise()
        {
            ControllerRegistry.Instance.EmbeddedReportingLifeCycleController.Initialise();
            AutomationService.Start();
        }

        public override void ChangedStudyInTextarea()
        {
            // The study change reaches the state machine with the display of its report (DisplayReport).
        }

        public override void StartDictationFromImageArea()
        {
            ControllerRegistry.Instance.TypedOrOnlineController.StartDictationFromImageArea();
        }

        public override void DisplayReport(ReportInfo report, DictationInfo dictation, ReportCycleStatus reportCycleStatus, bool viewReportPermitted, bool clearing)
        {
            ControllerRegistry.Instance.ReportDisplayController.DisplayReport(report, dictation, reportCycleStatus, viewReportPermitted, clearing);
        }

        public override void ShutDown()
        {
            ControllerRegistry.Instance.EmbeddedReportingLifeCycleController.ShutDown();
        }

        public override UserControl getView()
        {
            return this;
        }
    }
}
