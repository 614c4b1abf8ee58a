/*
 * Registers the host window and an auto-text generator executable with the QDlink library, then
 * starts a keep-alive watcher for that executable; Shutdown undoes both. InitialiseATextGen must
 * run first to set the stored ids and the watcher. Both ids start at -1, so Shutdown skips removal
 * for anything never registered. A missing native library is shown to the user in an error dialog
 * instead of being thrown.
 */
using System;
using System.Text;
using ZenlaDex.TextArea.EmbeddedReporting.Infrastructure;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System.Windows.Forms;
using ZenlaDex.TextArea.Views;

namespace ZenlaDex.TextArea.EmbeddedReporting.Controllers
{
	/// <summary>
	/// Controller schouldering all Auto-Text generation integration issues
	/// </summary>
	public class AutoTextController : AbstractEmbeddedReportingController
	{
        KeepAlive autoTextGenProcess;

		int applicationId = -1;

		public int ImpaxIdInQdLink 
		{
			get
			{
				return impaxIdInQdLink;
			}
			set
			{
				impaxIdInQdLink = value;
			}
		}
        int impaxIdInQdLink = -1;

		#region Public Methods

		public void InitialiseATextGen()
		{
		    try
		    {
		        // If no generator process is running, stale registration and connection parameters
		        // are cleared before registering again; on a first call applicationId is still -1
		        // here.
		        CheckRunningProcesses("ATextGen");

		        ImpaxIdInQdLink = QDlink.QDLINK_ADDEXECUTABLE(ViewRegistry.Instance.EmbeddedReportingUserControl.Handle);

		        QDlink.QDLINK_SETIMPAXCONNECTPARAM(PostStudyModel.SpeechDatabaseName, PostStudyModel.SpeechLoginName);

		        //refister the application with QDLink to get an externalID          
		        applicationId = QDlink.QDLINK_FIND_APP_PATH(0, new StringBuilder("ATextGen.exe", 260), string.Empty);
		        // A result of -1 means the executable is not registered yet, so it is added as a
		        // new application.
		        if (applicationId == -1)
		        {
		            //if it is not found the the application is not launched
		            applicationId = QDlink.QDLINK_ADDAPPLICATION(0, "ATextGen", "ATextGen.exe", string.Empty, true, true);
		        }

		        autoTextGenProcess = KeepAlive.GetInstance();
		        autoTextGenProcess.AddProcess("ATextGen.exe");
		        autoTextGenProcess.Start();
		    }
		    catch (DllNotFoundException)
		    {
		        using (var EDlg = new ErrorDialog(LR.GetString("LR_QDSPEECH_INTEGRATION_ERROR"), LR.GetString("LR_QDLINK_NOT_INSTALLED"), MessageBoxButtons.OK))
		        {
		            //Bring the main window to the front
		            ViewRegistry.Instance.TextAreaView.BringToFront();
		            EDlg.ShowDialog(ViewRegistry.Instance.ApplicationForm);
		        }
		    }
		}

		public void Shutdown()
		{
		    // Connection parameters are blanked before the host registration is removed.
		    if (impaxIdInQdLink > -1)
		    {
                QDlink.QDLINK_SETIMPAXCONNECTPARAM(string.Empty, string.Empty);
                QDlink.QDLINK_REMOVEAPPLICATION(impaxIdInQdLink);
		    }
		    if (applicationId > -1)
		    {
		        QDlink.QDLINK_REMOVEAPPLICATION(applicationId);
		    }
            // The watcher is null when initialisation never ran or failed before it was created.
            if (autoTextGenProcess != null)
            {
                autoTextGenProcess.Stop();
            }
		}

        private void CheckRunningProcesses(string processName)
        {
            // GetProcessesByName matches names without the ".exe" extension, hence "ATextGen" here
            // but "ATextGen.exe" elsewhere.
            System.Diagnostics.Process[] proc = System.Diagnostics.Process.GetProcessesByName(processName);
            if (proc.Length == 0)
            {
                QDlink.QDLINK_REMOVEAPPLICATION(applicationId);
                QDlink.QDLINK_SETIMPAXCONNECTPARAM(string.Empty, string.Empty);
            }
        }

		#endregion //Public Methods
	}
}
