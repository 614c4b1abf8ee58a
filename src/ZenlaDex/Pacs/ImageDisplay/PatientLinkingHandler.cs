/*
 * Keeps a viewer redrawn whenever patient links change. The constructor hooks the add and remove
 * events of the shared link manager to one handler, which logs the change and asks the viewer to
 * repaint. ShutDown unhooks both, and until it is called the manager's events keep a reference to
 * this handler and its viewer.
 */
using System.Collections.Generic;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.Pacs.ImageDisplay.Menu;

namespace ZenlaDex.Pacs.ImageDisplay
{
    /// <summary>
    /// Keeps the viewer in line with the patient links (patients the user linked as one): when links are added or
    /// removed the viewer redraws the studies it shows.
    /// </summary>
    public class PatientLinkingHandler : IPatientLinkingHandler
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(PatientLinkingHandler));

        private readonly StudyImageViewer viewer;
        private readonly PatientLinkManager linkManager;

        public PatientLinkingHandler(StudyImageViewer viewer)
        {
            this.viewer = viewer;
            // The `as` cast leaves linkManager null when Instance is not a PatientLinkManager;
            // then no events are hooked and ShutDown does nothing.
            linkManager = PatientLinkManager.Instance as PatientLinkManager;
            if (linkManager != null)
            {
                linkManager.addPatientLinksEvent += new PatientLinkManager.AddPatientLinksEvent(linkManager_PatientLinksChanged);
                linkManager.removePatientLinksEvent += new PatientLinkManager.RemovePatientLinksEvent(linkManager_PatientLinksChanged);
            }
        }

        public void ShutDown()
        {
            if (linkManager != null)
            {
                // A freshly built delegate still removes the one added in the constructor, because
                // delegate equality compares target and method.
                linkManager.addPatientLinksEvent -= new PatientLinkManager.AddPatientLinksEvent(linkManager_PatientLinksChanged);
                linkManager.removePatientLinksEvent -= new PatientLinkManager.RemovePatientLinksEvent(linkManager_PatientLinksChanged);
            }
        }

        public void SyncPatientLinkInfo()
        {
            // A disposed viewer is skipped, so a late link event does not repaint a control that
            // is gone.
            if (viewer != null && !viewer.IsDisposed)
            {
                viewer.Invalidate();
            }
        }

        private void linkManager_PatientLinksChanged(object sender, int linkId, List<PatientIdentifier> patientIds)
        {
            // A null patient list is logged as 0 patients.
            log.Debug("PatientLinksChanged: link " + linkId + " with " + (patientIds == null ? 0 : patientIds.Count) + " patients");
            SyncPatientLinkInfo();
        }
    }
}
