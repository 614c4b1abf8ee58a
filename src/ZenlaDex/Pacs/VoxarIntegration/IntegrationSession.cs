using System.Windows.Forms;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.ImageDisplay;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// The image display's handle on a Voxar 3D session: it passes patient changes and the end of the session on to
    /// the session, and gives the focus back to the client when the display takes another tool.
    /// </summary>
    public class IntegrationSession
    {
        private readonly VoxarSession session;
        private readonly Form mainForm;

        public IntegrationSession(string userID, ISelection selection, Form mainForm, CaptureManager captureManager)
        {
            this.mainForm = mainForm;
            session = new VoxarSession(userID, selection, mainForm, captureManager);
        }

        public void LoadImages(string[] imageUids)
        {
            session.LoadImages(imageUids);
        }

        public void LoadLiveImage(string imageUid)
        {
            session.LoadLiveImage(imageUid);
        }

        public void StudyChanged(PatientIdentifier newPatientId)
        {
            session.StudyChanged(newPatientId);
        }

        public void EndSession(bool timedOut)
        {
            session.EndSession(timedOut);
        }

        /// <summary>
        /// Brings the client back in front of Voxar 3D.
        /// </summary>
        public void Deactivate()
        {
            if (mainForm != null && !mainForm.IsDisposed)
            {
                mainForm.Activate();
            }
        }
    }
}
