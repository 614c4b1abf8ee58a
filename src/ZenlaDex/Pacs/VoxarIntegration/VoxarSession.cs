using System;
using System.Runtime.InteropServices;
using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Framework;
using ZenlaDex.LanguageResources;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using PVVISUALLib;
using log4net;

namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// Implementation of Voxar3D session
    /// </summary>
    partial class VoxarSession : IPvPacsIntegrationEvents
    {
        /// <summary>
        /// Tracks one external process and its COM connection. Every state change below has to keep
        /// sessionStatus, proc and pacsIntegration in step with each other.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.Pacs.VoxarIntegration.VoxarSession");

        /// <summary>
        /// Starting, Loading and Exiting make StartSession refuse re-entry; only NotRunning and
        /// Running allow a new session.
        /// </summary>
        enum VoxarSessionStatus
        {
            NotRunning,
            Starting,
            Loading,
            Running,
            Exiting
        }

        private ImageImporter imageImporter;
        private ISelection selection;
        private Settings voxarSettings;
        private string m_userID;
        private Form mainForm;
        private CaptureManager captureManager;
        private Process proc;
        private VoxarSessionStatus sessionStatus;
        private int pacsIntegrationEventsCookie = -1;
        private string cachedAppTitle = "";
        private PatientIdentifier loadedPatientId;
        private PatientIdentifier patientId;
        private volatile IPvPacsIntegration pacsIntegration;
        private volatile Exception loadThreadException;
        private volatile string loadThreadImageUid;
        private volatile string[] loadThreadImageUids;
        private bool currentlyMismatched;

        public VoxarSession(string userID, ISelection sel, Form mainFrm, CaptureManager capManager)
        {
            m_userID = userID;
            selection = sel;
            mainForm = mainFrm;
            captureManager = capManager;
            voxarSettings = new Settings();
        }

        // Prepares Voxar 3D to load images
        public void LoadImages(string[] imageUids)
        {
            // StartSession sets the status to Running when it finishes, so it is reset to Loading
            // here to block re-entry while the load runs.
            StartSession();
            sessionStatus = VoxarSessionStatus.Loading;

            try
            {
                // Invoke Voxar 3D to start loading images
                loadThreadImageUids = imageUids;
                // The COM load call blocks, so it runs on a worker thread while this thread serves
                // image requests and pumps messages.
                Thread t = new Thread(ThreadLoadImages);
                t.Name = "ThreadLoadImages";
                t.Start();

                // Execute Voxar 3D callbacks on main thread until it's done
                while (t.IsAlive)
                {
                    WaitHandle[] waitHandles = new WaitHandle[1];
                    waitHandles[0] = imageImporter.RequestImageData;

                    // A 250 ms timeout lets the loop notice that the worker has finished even when
                    // no image request is signalled.
                    int waitIndex = WaitHandle.WaitAny(waitHandles, 250, false);

                    if (waitIndex != WaitHandle.WaitTimeout)
                        imageImporter.RetrieveImageData();

                    // Keeps the UI and COM callbacks serviced; this allows re-entrant UI events,
                    // which the session status guard rejects.
                    System.Windows.Forms.Application.DoEvents();
                }

                imageImporter.WorkerThreadMode = false;

                // Rethrows the worker's exception on this thread so that the COMException handler
                // below can report it.
                if (loadThreadException != null)
                    throw loadThreadException;

                BringV3dToTop();
            }
            catch (COMException cex)
            {
                string description;

                if (!Voxar3dErrors.ErrorDescription(cex.ErrorCode, out description))
                    description = "Unexpected error loading images.";

                // A failed load closes the external process before the exception is wrapped in
                // VoxarIntegrationException.
                EndSession(false);
                log.Error("LoadImages(): " + description);
                throw new VoxarIntegrationException(description, cex, false);
            }
            
            // Cached so that IndicatePatientMismatch(false) can put the original title back later.
            cachedAppTitle = proc.MainWindowTitle;
            // Records which patient is now loaded; StudyChanged compares against it to detect a
            // mismatch.
            loadedPatientId = patientId;

            sessionStatus = VoxarSessionStatus.Running;
        }

        // Prepares Voxar 3D to load Live image
        public void LoadLiveImage(string imageUid)
        {
            StartSession();
            sessionStatus = VoxarSessionStatus.Loading;

            try
            {
                // Invoke Voxar 3D to start loading images
                loadThreadImageUid = imageUid;
                Thread t = new Thread(ThreadLoadLiveImage);
                t.Name = "ThreadLoadLiveImages";
                t.Start();

                // Execute Voxar 3D callbacks on main thread until it's done
                while (t.IsAlive)
                {
                    WaitHandle[] waitHandles = new WaitHandle[1];
                    waitHandles[0] = imageImporter.RequestImageData;

                    int waitIndex = WaitHandle.WaitAny(waitHandles, 250, false);

                    if (waitIndex != WaitHandle.WaitTimeout)
                        imageImporter.RetrieveImageData();

                    System.Windows.Forms.Application.DoEvents();
                }

                imageImporter.WorkerThreadMode = false;

                if (loadThreadException != null)
                    throw loadThreadException;

                BringV3dToTop();
            }
            catch (COMException cex)
            {
                string description;

                if (!Voxar3dErrors.ErrorDescription(cex.ErrorCode, out description))
                    description = "Unexpected error restoring Live image.";

                EndSession(false);
                log.Error("LoadLiveImage(): " + description);
                throw new VoxarIntegrationException(description, cex, false);
            }

            cachedAppTitle = proc.MainWindowTitle;
            loadedPatientId = patientId;

            sessionStatus = VoxarSessionStatus.Running;
        }

        // Ends session with Voxar 3D
        public void EndSession(bool timedOut)
        {
            if (proc != null)
            {
                // Only tries to close a live process with a visible window, and skips this if an
                // exit is already under way, so an exit cannot start twice.
                if (!proc.HasExited && IsV3dWindowValid() && sessionStatus != VoxarSessionStatus.Exiting) 
                {
                    sessionStatus = VoxarSessionStatus.Exiting;

                    // Try to close Voxar 3D cleanly
                    if (proc.CloseMainWindow() || !IsV3dWindowValid())
                        { /* OK */ }
                    
                    // Try again after closing any modal dialogs
                    else
				    {
					    // A modal dialog can block CloseMainWindow, so owned dialogs are closed
					    // before the second try; if that also fails, the process is killed.
					    CloseModalDialogs();
					    if (proc.CloseMainWindow() || !IsV3dWindowValid())
						    { /* OK */ }

					    else
					    {
						    log.Debug("EndSession(): Can't close Voxar 3D cleanly - killing process...");
						    proc.Kill();
					    }
				    }
                }

				// Wait for exit
				while (!proc.HasExited)
					System.Windows.Forms.Application.DoEvents();
            }
        }

        // PvPacsIntegration's OnCapture event listener
        public void OnCapture(Object dicomImage, bool isSelectionState)
        {
            // Marked as Exiting and the main form disabled while the captured image is handed to
            // the capture manager.
            sessionStatus = VoxarSessionStatus.Exiting;
            mainForm.Enabled = false;
            System.Windows.Forms.Application.DoEvents();

            captureManager.AddCapture((byte[])dicomImage);
        }

        // PvPacsIntegration's OnExiting event listener
        public void OnExiting(uint ending)
        {
            // Re-enables the form that OnCapture disabled.
            mainForm.Enabled = true;
            sessionStatus = VoxarSessionStatus.Exiting;
            imageImporter.EndSession();

            // Unadvises before the COM object is released; the reverse order would call UnAdvise
            // on a released object.
            DisconnectFromV3D();
            Marshal.ReleaseComObject(pacsIntegration);
            pacsIntegration = null;
            imageImporter = null;
            pacsIntegrationEventsCookie = -1;
            log.Debug("OnExiting(): A Voxar 3D session is ending...");
        }

        public void StudyChanged(PatientIdentifier newPatientId)
        {
            patientId = newPatientId;

            // The first study seen becomes the baseline, so no mismatch is shown before anything
            // is loaded.
            if (loadedPatientId == null)
                loadedPatientId = patientId;

            if (sessionStatus == VoxarSessionStatus.Running)
            {
                // A mismatch is marked on every change to a different patient; clearing happens
                // only when the patient matches again and a mismatch is currently shown.
                if (!patientId.Equals(loadedPatientId))
                {
                    IndicatePatientMismatch(true);
                    currentlyMismatched = true;
                }
                else if (patientId.Equals(loadedPatientId) && currentlyMismatched)
                {
                    IndicatePatientMismatch(false);
                    currentlyMismatched = false;
                }
            }
        }

        // Starts session with Voxar 3D
        private void StartSession()
        {
            // Abort re-entrant call - throw exception with no instant retry
            if (sessionStatus == VoxarSessionStatus.Starting || sessionStatus == VoxarSessionStatus.Loading || sessionStatus == VoxarSessionStatus.Exiting)
            {
                string description = "Aborting re-entrant call to StartSession().";
                log.Debug("StartSession(): " + description);
                throw new VoxarIntegrationException(description, true);
            }

            // Any earlier process is closed before a new one is spawned, which keeps at most one
            // session per VoxarSession.
            EndSession(false);
            sessionStatus = VoxarSessionStatus.Starting;

            // Display progress bar, since initializing Voxar 3D may take a while
            FeedbackPopup fbox = new FeedbackPopup(LR.GetString("LR_CONNECTING_TO_VOXAR"));
            fbox.Show();
            System.Windows.Forms.Application.DoEvents();

            try
            {
                SpawnVoxar3D();
                fbox.progressBar.Value = 15;
                ConnectToVoxar3D(fbox.progressBar);
                fbox.progressBar.Value = 90;
                // Needs the pacsIntegration connected just above. The progress values are fixed
                // checkpoints: 15 after spawn, 90 after connect, 100 when ready.
                imageImporter = new ImageImporter(m_userID, selection, pacsIntegration);
                fbox.progressBar.Value = 100;
            }
            finally
            {
                // The progress popup is closed even when spawning or connecting throws.
                fbox.Close();
            }

            sessionStatus = VoxarSessionStatus.Running;
        }

        // Spawns new instance of Voxar 3D standalone
        private void SpawnVoxar3D()
        {
            // Check if there is another instance of voxar already running
            Process[] voxarInstances = Process.GetProcessesByName("Voxar3D");

            // Refuses to run beside an instance that is already running, because the COM object
            // could attach to that other process.
            if (voxarInstances.Length > 0 && !voxarInstances[0].HasExited)
            {
                sessionStatus = VoxarSessionStatus.NotRunning;
                log.Debug("SpawnVoxar3D(): A standalone session of Voxar 3D is running. Aborting launch.");
                throw new VoxarIntegrationException("A standalone session of Voxar 3D is running. Please close it.", false);
            }

            proc = new Process();
            string sCannotStart = "Cannot start Voxar without path and command line arguments.";

            // Returns without starting when there are no settings, which leaves proc unstarted and
            // a later HasExited call will throw.
            if (voxarSettings == null)
            {
                log.Error("SpawnVoxar3D(): " + sCannotStart);
                return;
            }

            // Start Voxar 3D with given command-line parameters
            proc.StartInfo.FileName = voxarSettings.Voxar3dPath;
            proc.StartInfo.Arguments = voxarSettings.Voxar3dCmdLine;
            // Exited is only raised when EnableRaisingEvents is true; V3dProcExited then resets
            // all session state, on the main form's thread.
            proc.SynchronizingObject = mainForm;
            proc.Exited += V3dProcExited;
            proc.EnableRaisingEvents = true;

            try
            {
                proc.Start();
            }
            catch (Exception ex)
            {
                sessionStatus = VoxarSessionStatus.NotRunning;
                proc = null;
                string msg = "Voxar 3D could not be started. Check path in settings.";
                ExceptionLogger.LogException(ex, "SpawnVoxar3D(): " + msg, true);
                throw new VoxarIntegrationException(msg, ex, false);
            }
        }

        // Connects to an instance of Voxar 3D
        private void ConnectToVoxar3D(ProgressBar progress)
        {
            try
            {
                // The loop runs at most 25 times (12500 / 500 ms), so the bar gains at most 75,
                // from 15 to 90.
                float step = 3.0f;
                const int sleepms = 500;
                int t = 0;
                
                // Try to create the integration object, which will fail until Voxar 3D's initialization is complete.
                while (pacsIntegration == null && t < 12500 && !proc.HasExited)
                {
                    try
                    {
                        pacsIntegration = new PvPacsIntegrationClass();
                    }
                    catch (COMException cex)
                    {
                        // Class-not-registered means the server is still starting, so the loop
                        // retries; any other COM error aborts the connection.
                        if (cex.ErrorCode != unchecked((int)0x80040154)) // REGDB_E_CLASSNOTREG, server is likely still loading
                            throw cex;
                    }

                    Thread.Sleep(sleepms);
                    t += sleepms;
                    progress.Increment((int)step);

                    System.Windows.Forms.Application.DoEvents();
                }

                // Advise to begin receiving event callbacks
                pacsIntegration.Advise(this, "{67D91E26-6B2A-4D99-9D34-E0FBFD024B0B}", 0, out pacsIntegrationEventsCookie);
            }
            catch (Exception ex) // means that connection failed
            {
                EndSession(false);
                string msg = "Could not connect to Voxar 3D.";
                ExceptionLogger.LogException(ex, "ConnectToVoxar3D(): " + msg, true);
                throw new VoxarIntegrationException(msg, ex, false);
            }
        }

        // Disconnects from an instance of Voxar 3D
        private void DisconnectFromV3D()
        {
            try
            {
                pacsIntegration.UnAdvise(pacsIntegrationEventsCookie);
            }
            catch (Exception ex)
            {
                ExceptionLogger.LogException(ex, "DisconnectFromV3D(): Error on unadvising Voxar 3D.", true);
            }
            finally
            {
                // The cookie is reset even when UnAdvise fails, so a stale cookie is never reused.
                pacsIntegrationEventsCookie = -1;
            }
        }

        // Called only once - when Voxar 3D process terminates
        private void V3dProcExited(object sender, EventArgs e)
        {
            // Runs on the main form's thread after the process exits, and resets every field that
            // a later StartSession relies on, unless a later session has replaced the process.
            if (sender != proc)
                return;
            mainForm.Enabled = true;
            pacsIntegration = null;
            imageImporter = null;
            pacsIntegrationEventsCookie = -1;
            sessionStatus = VoxarSessionStatus.NotRunning;
            cachedAppTitle = "";
            loadedPatientId = null;
            currentlyMismatched = false;
        }

        // Determines whether main window handle is still valid
        private bool IsV3dWindowValid()
        {
            IntPtr windowHandle = proc.MainWindowHandle;
            // A window that exists but is hidden counts as invalid; in EndSession that state is
            // treated as already closed.
            return (Win32.IsWindow(windowHandle.ToInt32()) != 0 && Win32.IsWindowVisible(proc.MainWindowHandle.ToInt32()) != 0);
        }

        private void BringV3dToTop()
        {
            if (proc != null)
            {
                IntPtr windowHandle = proc.MainWindowHandle;
			
                if (Win32.IsWindow(windowHandle.ToInt32()) != 0)
                    Win32.BringWindowToTop(proc.MainWindowHandle.ToInt32());
            }
        }

		private void CloseModalDialogs()
		{
			Win32.EnumWindowsCB enumProc = new Win32.EnumWindowsCB(EnumModalDialogs);
			// The main window handle is passed as lparam so the callback can pick out the windows
			// it owns.
			Win32.EnumWindows(enumProc, proc.MainWindowHandle.ToInt32());
		}

		private bool EnumModalDialogs(IntPtr hwnd, int lparam)
		{
			int hOwner = lparam;
			int hChild = hwnd.ToInt32();

			if (hChild != hOwner && Win32.IsWindow(hChild) != 0 && Win32.IsWindowVisible(hChild) != 0)
			{
				int hParent = Win32.GetParent(hChild);

				if (hParent == hOwner)
				{
					// SendMessage waits until the dialog has processed WM_CLOSE; the loop after it
					// then waits up to 1000 ms, in 50 ms steps, for the window to go away.
					const int WM_CLOSE = 0x0010;

					Win32.SendMessage(hChild, WM_CLOSE, 0, 0);
					// Wait up to a second for window to close before moving to next one

					const int SLEEP_MSECS = 50;

					for (int i = 0; (i < 1000) && Win32.IsWindow(hChild) != 0 && Win32.IsWindowVisible(hChild) != 0; i += SLEEP_MSECS)
					{
						Thread.Sleep(SLEEP_MSECS);
					}
				}
			}

			// Returning true keeps the enumeration going through every top-level window.
			return true;
		}

        // Method for additional thread to load live image into Voxar 3D
        private void ThreadLoadLiveImage()
        {
            // Cleared at the start so that an error from an earlier load is not rethrown by this
            // one.
            loadThreadException = null;

            try
            {
                pacsIntegration.LoadLiveImage(loadThreadImageUid, true);
            }
            catch (Exception e)
            {
                ExceptionLogger.LogException(e, "ThreadLoadLiveImage() : UnexpectedError", true);
                loadThreadException = e;
            }
            finally
            {
                // The shared UID is cleared once the call is done; the caller already holds the
                // value it passed in.
                loadThreadImageUid = null;
            }
        }

        // Mark user interface as indicator of patient mismatch, and possibly move to background to let user see VIS
        private void IndicatePatientMismatch(bool isMismatched)
        {
            if (proc != null)
            {
                if (isMismatched)
                {
                    // The title is re-read before the warning is first added, so the restored
                    // title is the current one rather than an older cached one; while a mismatch
                    // is shown the title carries the warning, so the cached one is kept.
                    if (!currentlyMismatched)
                        cachedAppTitle = proc.MainWindowTitle;
                    string warningText = LR.GetString("LR_PATIENT_MISMATCH");
                    SetV3dWindowText(cachedAppTitle + "   " + warningText);
                }
                else
                {
                    SetV3dWindowText(cachedAppTitle);
                }

                // Minimizes the window on a mismatch so the viewer behind it can be seen, and
                // restores it once the patient matches again.
                ShowV3dWindow(isMismatched);
            }
        }

        // Sets window text of Voxar 3D
        private void SetV3dWindowText(string text)
        {
            if (proc != null)
            {
                int hwnd = proc.MainWindowHandle.ToInt32();

                if (hwnd != 0)
                    Win32.SetWindowText(hwnd, text);
            }
        }

        // Indicates to shows or minimize Voxar 3D
        private void ShowV3dWindow(bool minimized)
        {
            if (proc != null)
            {
                int hwnd = proc.MainWindowHandle.ToInt32();

                const int SW_SHOWMINIMIZED = 2;
                const int SW_RESTORE = 9;

                if (hwnd != 0)
                    Win32.ShowWindow(hwnd, minimized ? SW_SHOWMINIMIZED : SW_RESTORE);
            }
        }
    }
}
