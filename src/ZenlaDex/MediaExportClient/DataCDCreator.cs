#region Using directives

using System;
using System.Text;
using System.Runtime.InteropServices;
using IMAPI2.Interop;
using System.IO;
using ZenlaDex.LanguageResources;
using ZenlaDex.Framework;
using log4net;
using System.Threading;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows.Forms;
using ZenlaDex.Pacs.Web.Services.Proxy;
using TicketSource=ZenlaDex.User.Security.Web.Services.Proxy.ITicketSource;

#endregion

namespace ZenlaDex.MediaExportClient
{
    /// <summary>
    /// Summary description for DataCDCreator.
    /// </summary>
    public class DataCDCreator
    {
        /// <summary>
        /// COM failure code checked while the file system image is being built; when it matches,
        /// the media is ejected and the user is told the data exceeds the disc capacity before the
        /// exception is rethrown.
        /// </summary>
        private const int ImageSizeLimitErrorCode = unchecked((int)0xC0AAB120);
        /// <summary>
        /// COM failure code from reading CurrentMediaStatus that is treated the same as a status
        /// value of 1, so the user sees the "no disc" prompt instead of the generic "not valid"
        /// one.
        /// </summary>
        private const int MediaStatusNoMediaErrorCode = unchecked((int)0xC0AA0202);

        private IDiscMaster2 discMaster;
        private System.Threading.Timer retryTimer;
        private bool promptForRetry;
        private DirectoryInfo[] cdsToBurn;
        private int copiesToBurn;

        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public delegate void BurnDiscInProgress(object sender, object args);
        public event BurnDiscInProgress onBurnDiscInProgress;

        public delegate void BurnDiscCompleted(object sender, int completed);
        public event BurnDiscCompleted onBurnDiscCompleted;

        public delegate void BurnCopyCompleted(object sender, int completed);
        public event BurnCopyCompleted onBurnCopyCompleted;

        public delegate void BurnOperationCompleted(object sender, bool cancelled);
        public event BurnOperationCompleted onBurnOperationCompleted;

        public DirectoryInfo[] CdsToBurn
        {
            set
            {
                cdsToBurn = value;
            }
        }

        public int CopiesToBurn
        {
            set
            {
                copiesToBurn = value;
            }
        }

        public DataCDCreator(IDiscMaster2 discMaster)
        {
            this.discMaster = discMaster;
        }

        /// <summary>
        /// Burns every folder in cdsToBurn once per copy, prompting for a blank disc before each
        /// disc after the first. The export server is asked to drop the job only when every copy
        /// finished without a cancel. The recorder stays exclusively locked for the whole run and
        /// is released once at the end, or by BurnDisc when building a disc image throws.
        /// </summary>
        public void CreateCD(string drive, long jobRef, Uri webServiceUri)
        {
            bool cancelled = false;

            IDiscRecorder2 discRecorder = null;
            // When no matching drive is found or it cannot be locked, this counts as a cancel, so
            // the job stays queued on the server.
            if (!InitializeRecorder(ref discRecorder,drive))
            {
                // Tell the user that we are done 
                if (onBurnOperationCompleted != null)
                {
                    onBurnOperationCompleted(this, true);
                }
                return;
            }

            for (int i = 1; i <= copiesToBurn; i++)
            {
                int discCounter = 0;

                // The first copy uses whatever disc is already in the drive; later copies need a
                // fresh blank disc before their first folder.
                if (i > 1)
                {
                    if (onBurnCopyCompleted != null)
                    {
                        onBurnCopyCompleted(this, i);
                    }
                    GenericDialog.GenericDialogResult insertDiscAnswer = GenericDialog.Show(null, LR.GetString("LR_INSERT_BLANK_DISC_AND_CLICK"), LR.GetString("LR_INSERT"), GenericDialog.GenericDialogButtons.OKCancel);
                    if (insertDiscAnswer == GenericDialog.GenericDialogResult.Cancel)
                    {
                        // Fewer copies than asked for were written, so the job stays on the server.
                        cancelled = true;
                        if (onBurnOperationCompleted != null)
                        {
                            onBurnOperationCompleted(this, true);
                        }
                        break;
                    }
                }

                foreach (DirectoryInfo directory in cdsToBurn)
                {
                    discCounter++;

                    if (onBurnDiscCompleted != null)
                    {
                        // Raised before burning, so the count passed is the number of the disc
                        // about to be written, starting at 1.
                        onBurnDiscCompleted(this, discCounter);
                    }

                    if (discCounter > 1)
                    {
                        GenericDialog.GenericDialogResult insertDiscAnswer = GenericDialog.Show(null, LR.GetString("LR_INSERT_BLANK_DISC_AND_CLICK"), LR.GetString("LR_INSERT"), GenericDialog.GenericDialogButtons.OKCancel);
                        if (insertDiscAnswer == GenericDialog.GenericDialogResult.Cancel)
                        {
                            cancelled = true;
                            break;
                        }
                    }

                    // A new format object for each disc, because each disc is written and closed
                    // separately.
                    IDiscFormat2Data discWriter = new MsftDiscFormat2DataClass();
                    discWriter.Recorder = discRecorder;
                    discWriter.ClientName = "IMPAX_BURN";
                    // Closing the media means the disc cannot be appended to later.
                    discWriter.ForceMediaToBeClosed = true;

                    //Make sure the media is OK first
                    if (CheckDriveAndMedia(discWriter))
                    {
                        // try and burn the disc
                        if (!BurnDisc(discWriter, directory))
                        {
                            cancelled = true;
                            break;
                        }
                        else
                        {
                            // Eject for next disc
                            discRecorder.EjectMedia();
                        }
                    }
                    else
                    {
                        cancelled = true;
                        break;
                    }
                }

                if (cancelled)
                {
                    if (onBurnOperationCompleted != null)
                    {
                        onBurnOperationCompleted(this, true);
                    }
                    break;
                }
            }
            // Runs on every path after a successful lock that does not throw, cancelled or not, so
            // the drive is freed for other programs.
            discRecorder.ReleaseExclusiveAccess();

            // Burn was cancelled so there is nothing more to do
            if (cancelled)
            {
                return;
            }

            // If we are here we have burnt our CD copies OK, so now call the web service to
            // remove the job from the data CD export queue
            try
            {
                long[] jobID = new long[] { jobRef };

                log.Debug("CreateCD: Job " + jobID[0] + " has completed successfully. We will now call a web service to remove the job from the server queue.");

                MediaExportWebService webService = new MediaExportWebService(LoginSessionManager.GetDefaultSession());
                webService.Url = webServiceUri.ToString();
                // Removal failures are only logged; the discs are already written, so the user is
                // still told the run completed.
                webService.RemoveBurnJobs(jobID);
            }
            catch (Exception e)
            {
                log.Error("CreateCD: Failed to remove export job " + jobRef + " from CD export server. Message: " + e.Message);
            }

            // Tell the user that we are done 
            if (onBurnOperationCompleted != null)
            {
                onBurnOperationCompleted(this, false);
            }
        }

        /// <summary>
        /// Builds a UDF, Joliet and ISO9660 image of the folder, sized for the media in the drive,
        /// and writes it. Returns false when the write itself fails. Failures while building the
        /// image free the drive and are rethrown to the caller.
        /// </summary>
        private bool BurnDisc(IDiscFormat2Data discWriter, DirectoryInfo dir)
        {
            bool ret = false;

            // Create a file system
            IFileSystemImage fileSystem = new MsftFileSystemImageClass();

            IMAPI_MEDIA_PHYSICAL_TYPE mediaType;

            try
            {
                fileSystem.FileSystemsToCreate = FsiFileSystems.FsiFileSystemUDF | FsiFileSystems.FsiFileSystemJoliet | FsiFileSystems.FsiFileSystemISO9660;

                mediaType = discWriter.CurrentPhysicalMediaType;
                // Must follow setting the file systems and come before AddTree, so the image
                // limits match the inserted media type.
                fileSystem.ChooseImageDefaultsForMediaType(mediaType);

                // From now on we use Root which represents the root directory of the file system.
                IFsiDirectoryItem root = fileSystem.Root;

                // With false the folder's contents go at the disc root, not under a folder of the
                // same name.
                root.AddTree(dir.FullName, false);
            }
            catch (COMException com)
            {
                if (com.ErrorCode == ImageSizeLimitErrorCode)
                {
                    log.Debug("BurnDisc(): Exception while burning disc. Error is: " + com.Message +
                    ", Error code is: " + com.ErrorCode);
                    discWriter.Recorder.EjectMedia();
                    GenericDialog.Show(null, LR.GetString("LR_SIZE_OF_DISC_EXCEEDS_MEDIA_CAPACITY"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Error);
                }
                // The failure ends the run in the caller, so the drive is freed here.
                discWriter.Recorder.ReleaseExclusiveAccess();
                throw com;
            }

            // Create a stream from the file system
            IFileSystemImageResult fileSystemImageResult = fileSystem.CreateResultImage();
            System.Runtime.InteropServices.ComTypes.IStream dataStream = fileSystemImageResult.ImageStream;

            // Attach event handler
            DiscFormat2Data_Events _discFormatDataEvent = (discWriter as DiscFormat2Data_Events);
            // Progress updates from the writer are forwarded to onBurnDiscInProgress. This throws
            // if no handler is attached to that event.
            _discFormatDataEvent.Update += new DiscFormat2Data_EventsHandler(onBurnDiscInProgress.Invoke);

            try
            {
                discWriter.Write(dataStream);
                ret = true;
            }
            catch (COMException com)
            {
                log.Debug("BurnDisc(): Exception while burning disc. Error is: " + com.Message +
                    ", Error code is: " + com.ErrorCode);
            }

            // Detach event handler
            _discFormatDataEvent.Update -= new DiscFormat2Data_EventsHandler(onBurnDiscInProgress.Invoke);

            return ret;
        }

        /// <summary>
        /// Loops until the recorder is usable and the media is supported and physically blank,
        /// polling without delay. Every 5 seconds the timer sets promptForRetry, and the user is
        /// asked to Retry or Cancel. Returns false on an unsupported drive or when the user
        /// cancels.
        /// </summary>
        private bool CheckDriveAndMedia(IDiscFormat2Data discWriterObj)
        {
            bool retValue = false;

            //Check that media is supported for burn and blank
            int retryInterval = 5000; // 5seconds
            // Reset before the timer starts, so a flag left over from an earlier disc does not
            // trigger an immediate prompt.
            promptForRetry = false;
            retryTimer = new System.Threading.Timer(new System.Threading.TimerCallback(retryTimer_Tick), null, retryInterval, retryInterval);

            string retryMsg;
            string warning = LR.GetString("LR_WARNING");
            string error = LR.GetString("LR_ERROR");

            while (true)
            {
                try
                {
                    if (!discWriterObj.IsRecorderSupported(discWriterObj.Recorder))
                    {
                        retryMsg = LR.GetString("LR_DRIVE_NOT_SUPPORTED") + "\r\n" + LR.GetString("LR_COULD_NOT_BURN_DISC");
                        GenericDialog.Show(null, retryMsg, error, GenericDialog.GenericDialogButtons.OK);
                        retValue = false;
                        break;
                    }
                    else if (discWriterObj.IsCurrentMediaSupported(discWriterObj.Recorder) &&
                             discWriterObj.MediaPhysicallyBlank)
                    {
                        retValue = true;
                        break;
                    }
                }
                catch (COMException com)
                {
                    log.Debug("CheckDriveAndMedia(): Exception while checking media. Error is: " + com.Message +
                        ", Error code is: " + com.ErrorCode);
                }

                if (promptForRetry)
                {
                    promptForRetry = false;
                    // Stops the timer while the modal dialog is open so it cannot fire again and
                    // set the flag. It is restarted after Retry, giving a fresh 5-second wait.
                    retryTimer.Change(-1, -1);

                    uint value = 0;
                    try
                    {
                        // If media is in the drive but not physically blank we can get an exception
                        // We need to catch this and set the value to 1
                        value = (uint)discWriterObj.CurrentMediaStatus;
                    }
                    catch (COMException com)
                    {
                        log.Debug("CheckDriveAndMedia(): Exception while getting CurrentMediaStaus. Error is: " + com.Message +
                            ", Error code is: " + com.ErrorCode);

                        // Any other COM error leaves value at 0, which shows the "not ready"
                        // message.
                        if (com.ErrorCode == MediaStatusNoMediaErrorCode)
                        {
                            value = 1;
                        }
                    }

                    if (value == 0)
                    {
                        retryMsg = LR.GetString("LR_DISC_NOT_READY");
                    }
                    else if (value == 1)
                    {
                        retryMsg = LR.GetString("LR_NO_DISC");
                    }
                    else
                    {
                        retryMsg = LR.GetString("LR_DISC_NOT_VALID");
                    }

                    GenericDialog.GenericDialogResult drive_retryAnswer = GenericDialog.Show(null, retryMsg, warning, GenericDialog.GenericDialogButtons.RetryCancel);

                    if (drive_retryAnswer == GenericDialog.GenericDialogResult.Cancel)
                    {
                        retValue = false;
                        break;
                    }

                    retryTimer.Change(retryInterval, retryInterval);
                }
            }
            retryTimer.Dispose();

            return retValue;
        }

        /// <summary>
        /// Finds the recorder whose volume paths include the requested drive, compared
        /// case-insensitively. It refuses the drive if another client already holds it, then takes
        /// exclusive access under the same client name used for burning. Recorders that fail to
        /// initialize are skipped.
        /// </summary>
        private bool InitializeRecorder(ref IDiscRecorder2 discRecorder, string drive)
        {
            bool ret = false;

            for (int i=0; i < discMaster.Count; i++)
            {
                IDiscRecorder2 recorder = new MsftDiscRecorder2Class();

                try
                {
                    recorder.InitializeDiscRecorder(discMaster[i]);

                    foreach (string currentDrive in recorder.VolumePathNames)
                    {
                        if (String.Compare(currentDrive, drive, true, System.Globalization.CultureInfo.InvariantCulture) == 0)
                        {

                            discRecorder = recorder;

                            break;
                        }
                    }

                    // Stops at the first recorder that matches.
                    if (discRecorder != null)
                    {
                        break;
                    }
                }
                catch (COMException com)
                {
                    log.Debug("InitializeRecorder(): Could not initialize recorder " + i +
                        ". Error is: " + com.Message +
                        ", Error code is: " + com.ErrorCode +
                        ". Ignoring.");
                    continue;
                }
            }

            if (discRecorder == null)
            {
                GenericDialog.Show( null, LR.GetString( "LR_SET_ACTIVE_RECORDER_ERROR" ), LR.GetString( "LR_ERROR" ), GenericDialog.GenericDialogButtons.OK );

                return ret;
            }

            //Check if we own the drive first.
            try
            {
                string exclusiveOwner = discRecorder.ExclusiveAccessOwner;
                // An empty owner string means the drive is free; errors reading the owner are
                // ignored and locking is attempted anyway.
                if (exclusiveOwner != null && exclusiveOwner.Length > 0)
                {
                    GenericDialog.Show( null, LR.GetString("LR_DRIVE_IN_USE"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK);
                    return ret;
                }
            }
            catch (COMException com)
            {
                log.Debug("InitializeRecorder(): Exception while checking if drive is in use. Error is: " + com.Message +
                    ", Error code is: " + com.ErrorCode +
                    ". Ignoring.");
            }

            // Now make ourselves own the drive
            try
            {
                discRecorder.AcquireExclusiveAccess(true, "IMPAX_BURN");
                ret = true;
            }
            catch (COMException com)
            {
                log.Debug("InitializeRecorder(): Exception aquiring exlusive access to the drive. Error is: " + com.Message +
                    ", Error code is: " + com.ErrorCode);
                GenericDialog.Show(null, LR.GetString("LR_ACQUIRE_EXCLUSIVE_ACCESS_TO_DRIVE"), LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK);
                return ret;
            }

            return ret;
        }

        private void retryTimer_Tick(object sender)
        {
            promptForRetry = true;
        }

    }
}
