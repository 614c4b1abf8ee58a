/*
 * Stages studies for export to disc. Remote burns become one application event per study. Local
 * burns go through several steps: the model prepares volumes, DownloadVolume fetches a job into a
 * temporary folder (reusing a folder already fetched in this session) and returns its node tree,
 * and BurnLocal stages that tree into CD n folders and starts a separate burn process with an XML
 * startup argument. Each staged disc gets DICOM files and a DICOMDIR, and can also get viewer
 * binaries, a pruned copy of the viewer database, HTML info pages and report files. The
 * CDBurnUtilities singleton's TempDir and database connection are shared across these steps. The
 * request field created by DownloadVolume must exist before BurnLocal runs.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Drawing;
using System.Security.Principal;
using System.Windows.Forms;

using log4net;

using ZenlaDex.Clinical.Data;
using ZenlaDex.Clinical.Data.Report;

using ZenlaDex;
using ZenlaDex.Framework;
using ZenlaDex.Pacs.Data.Http;
using ZenlaDex.Pacs.Framework;
using ZenlaDex.CDDlg;
using ZenlaDex.User.Security.Web.Services.Proxy;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Pacs.Data.Http.DicomServices;
using ZenlaDex.MediaExportClient;
using ZenlaDex.Xml.Serialization;


namespace ZenlaDex.CDDlg
{
    /// <summary>
    /// Holds the study lists for both burn kinds, the service addresses, the client that downloads
    /// volumes and a per-session cache of downloaded jobs, and exposes the dialog view built over
    /// them.
    /// </summary>
    public class CDDlgController : BaseController
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.CDDlg.CDDlgController");

        public enum ClientSource { WorkList = 0, ImageArea = 1, TextArea = 2 };

        /// <summary>
        /// These are fixed names created inside each staged disc folder. The generated pages link
        /// to each other by the literal names ABOUT.HTM and MOREINFO.HTM, so changing AboutFileName
        /// or MoreInfoName alone would break those links.
        /// </summary>
        private const string StudyInfoDir = "INFO";
        private const string ReportDir = "REPORTS";
        private const string MappingFileName = "STUDYMAP.TXT";
        private const string AboutFileName = "ABOUT.HTM";
        private const string MoreInfoName = "MOREINFO.HTM";
        private const string DiscInfoFileName = "DISCINFO.XML";
        /// <summary>
        /// Node kinds passed to NodeUtil.Collect. StudyNodeType picks the studies under a disc
        /// node. ObjectNodeType picks the image objects whose files are copied and whose rows
        /// survive in the pruned viewer database.
        /// </summary>
        private const int StudyNodeType = 2;
        private const int ObjectNodeType = 4;

        private readonly ICDDlgModel model;        
        private readonly CreateDicomdir createDicomdir;
        private readonly CdDialogView view;        
        /// <summary>
        /// A new one is created on each fresh download and driven by Notifier_DownloadProgress. It
        /// is null until the first download.
        /// </summary>
        private ProgressDialog progressDialog;

        /// <summary>
        /// Null when the second constructor runs without local-burn authorization.
        /// PrepareLocalVolumes checks for null before use.
        /// </summary>
        private readonly MediaExportItemIdentifier[] meIdsToBurnLocal;
        /// <summary>
        /// Null when the second constructor runs without remote-burn authorization. BurnRemote
        /// checks for null before looping.
        /// </summary>
        private readonly GlobalStudyId[] studiesToBurnRemote;
        /// <summary>
        /// Stays null if SetupMediaExportClient finds an empty service address or throws. Every
        /// member that uses it then fails when it dereferences the client.
        /// </summary>
        private MediaExportClient.MediaExportClient mediaExportClient;

        /// <summary>
        /// Holds one JobStruct per job downloaded during this controller's life, so a job that is
        /// opened again can reuse its folder instead of downloading again.
        /// </summary>
        private readonly ArrayList downloadedJobs = new ArrayList();
        /// <summary>
        /// Both constructors replace this initial list with the model's list.
        /// </summary>
        private readonly ArrayList transmitDestinations = new ArrayList();
        /// <summary>
        /// Set by SetupMediaExportClient. Only webServiceUri, pixelDataServiceUri and
        /// viewerDownloadServiceUri are passed to the client. reportServiceUri is read by
        /// AddStudyReportFile.
        /// </summary>
        private Uri webServiceUri = null;  //service url
        private Uri reportServiceUri = null;
        private Uri pixelDataServiceUri = null;
        private Uri viewerDownloadServiceUri = null;
        /// <summary>
        /// True once FixAccessDb has inserted the viewer configuration row into the current working
        /// database.
        /// </summary>
        private bool dbFixed = false;
        /// <summary>
        /// Created in DownloadVolume and passed to InitiateVolumeDownload. CopyFiles reads the burn
        /// options from it: viewer, reports, language, logo, site and contacts. BurnLocal therefore
        /// depends on a download having run first.
        /// </summary>
        private MediaExportPrepareVolumesParameters request;
        /// <summary>
        /// Set by AddStudyReportFile when the user chooses to cancel. Reset at the start of each
        /// BurnLocal, where it suppresses the generic error dialog.
        /// </summary>
        private bool userCancelled;
        private readonly Control theComponentContainer;

        /// <summary>
        /// Pairs a job ref with the folder it was downloaded to. This is the entry type of the
        /// downloadedJobs cache searched by GetJobPath.
        /// </summary>
        private struct JobStruct
        {
            public readonly long jobRef;
            public readonly string filePath;

            public JobStruct(long thisRef, string thisPath)
            {
                jobRef = thisRef;
                filePath = thisPath;
            }
        }

        /// <summary>
        /// Returns the field itself rather than a copy, so changes made by callers are seen here.
        /// </summary>
        internal ArrayList TransmitDestinations
        {
            get { return transmitDestinations; }
        }

        internal Control ComponentContainer
        {
            get { return theComponentContainer; }
        }

        /// <summary>
        /// Builds one media-export identifier per local study id and keeps the remote list as
        /// given. Both arrays must be non-null, since their lengths are read directly. The client
        /// is set up before the view exists, so the view can already rely on it.
        /// </summary>
        public CDDlgController(GlobalStudyId[] theLocalRefList, GlobalStudyId[] theRemoteRefList, Control theComponentContainer, ICDDlgModel cdDlgModel)
        {
            studiesToBurnRemote = theRemoteRefList;
            meIdsToBurnLocal = new MediaExportItemIdentifier[theLocalRefList.Length];
            for (int i = 0; i < theLocalRefList.Length; i++)
                meIdsToBurnLocal[i] = new MediaExportItemIdentifier { GlobalStudyId = theLocalRefList[i] };
            
            model = cdDlgModel;
            transmitDestinations = model.GetTransmitDestinations();
            SetupMediaExportClient ();
            this.theComponentContainer = theComponentContainer;
            // The two flags enable each burn kind in the view. For example, two local ids and an
            // empty remote array enable local burning only.
            view = new CdDialogView(this, (meIdsToBurnLocal.Length > 0), (studiesToBurnRemote.Length > 0));
            view.Parent = theComponentContainer;
            createDicomdir = new CreateDicomdir();
        }

        /// <summary>
        /// Builds each list only when its burn kind is authorized. An unauthorized kind leaves its
        /// list null rather than empty.
        /// </summary>
        public CDDlgController(string theBurnDocument, GlobalStudyId gsid, bool isAuthorizedForLocalBurn, bool isAuthorizedForRemoteBurn, Control theComponentContainer, ICDDlgModel cdDlgModel)
        {
            if (isAuthorizedForRemoteBurn)
                studiesToBurnRemote = new GlobalStudyId[]{ gsid };

            model = cdDlgModel;

            // The local identifiers are parsed from the burn XML document by the model.
            if (isAuthorizedForLocalBurn)
                meIdsToBurnLocal = model.GetMeIdsFromBurnXML(theBurnDocument);

            transmitDestinations = model.GetTransmitDestinations();
            SetupMediaExportClient ();
            this.theComponentContainer = theComponentContainer;
            view = new CdDialogView(this, isAuthorizedForLocalBurn, isAuthorizedForRemoteBurn);
            view.Parent = theComponentContainer;
            createDicomdir = new CreateDicomdir();
        }

        /// <summary>
        /// Reads the four service addresses from configuration and creates the download client only
        /// when all four are non-empty. Failures are logged and never thrown, so the controller is
        /// still built without a client.
        /// </summary>
        private void SetupMediaExportClient()
        {
            try
            {
                string pixelDataService = ApplicationConfiguration.GetServiceUri("ImagePixelDataService").ToString();
                string webSvc = ApplicationConfiguration.GetServiceUri("MediaExportService").ToString();                
                string viewerDownload = ApplicationConfiguration.GetServiceUri("FileDownloadService").ToString();
                string report = ApplicationConfiguration.GetServiceUri("ReportService").ToString();

                // The addresses are checked in this order: media export, pixel data, viewer
                // download, report. The first empty one is logged and ends setup, which leaves the
                // later addresses null and mediaExportClient null.
                if (webSvc.Length > 0)
                    webServiceUri = new Uri(webSvc);
                else
                {
                    log.Error("SetupMediaExportClient(): no web service uri");
                    return;
                }

                if (pixelDataService.Length > 0)
                    pixelDataServiceUri = new Uri(pixelDataService);
                else
                {
                    log.Error("SetupMediaExportClient(): no pixel service uri");
                    return;
                }

                if (viewerDownload.Length > 0)
                    viewerDownloadServiceUri = new Uri(viewerDownload);
                else
                {
                    log.Error("SetupMediaExportClient(): no viewer uri");
                    return;
                }

                if (report.Length > 0)
                    reportServiceUri = new Uri(report);
                else
                {
                    log.Error("SetupMediaExportClient(): no report service uri");
                    return;
                }

                mediaExportClient = new MediaExportClient.MediaExportClient(pixelDataServiceUri, viewerDownloadServiceUri, webServiceUri);
            }
            catch (Exception ex)
            {
                // Any exception here is only logged, for example a malformed address rejected by
                // the Uri constructor, or a missing service entry that makes ToString fail.
                log.Error("SetupMediaExportClient(): could not initialize MediaExportClient. Error is: " + ex.Message);
            }            
        }
        public BurnExportJob[] GetBurnExportJobs()
        {
            return model.GetBurnExportJobs();
        }

        /// <summary>
        /// Reads straight from the client, so it needs a successful SetupMediaExportClient.
        /// </summary>
        public bool VolumeDownloadInProgress
        {
            get { return mediaExportClient.VolumeDownloadInProgress; }
        }

        /// <summary>
        /// Passes every dialog option, together with the local identifier list, to the model. It
        /// returns false without calling the model when the list is null or empty. These options do
        /// not touch the request field that BurnLocal later reads.
        /// </summary>
        public bool PrepareLocalVolumes(bool includeViewer, bool includeReports, bool splitPatients, 
            string site, string department, string clinicalContact, string clinicalContactInfo, string technicalContact, 
            string technicalContactInfo, string descrption, string logoFileName, int mediaCapacity, string selectedLanguage, string cjkRepresentation)
        {
            if (meIdsToBurnLocal != null && meIdsToBurnLocal.Length > 0)
            {
                log.Debug("PrepareLocalVolumes(): preparing local burn job with " + meIdsToBurnLocal.Length + " studies.");
                return model.PrepareLocalVolumes(meIdsToBurnLocal, includeViewer, includeReports, splitPatients, site, department, clinicalContact, clinicalContactInfo,
                    technicalContact, technicalContactInfo,  descrption, logoFileName, mediaCapacity, selectedLanguage, cjkRepresentation);
            }
            else
            {
                log.Error("PrepareLocalVolumes(): cannot prepare local burn job. Media export id list is empty.");
                return false;
            }
        }

        public bool DeleteJob(long jobRef)
        {
            return model.DeleteJob(jobRef);
        }

        public CdDialogView View
        {
            get { return view; }
        }

        public ArrayList GetRecorders()
        {
            return model.GetRecorders();
        }

        /// <summary>
        /// Raises one transmit event per remote study, each carrying the target station title and
        /// the media parameters. It does nothing when the remote list is null or empty, and the
        /// burn itself is left to whoever handles the event.
        /// </summary>
        public void BurnRemote(string aeTitle)
        {
            if (studiesToBurnRemote != null && studiesToBurnRemote.Length > 0)
                foreach (GlobalStudyId gsid in studiesToBurnRemote)
                {

                    // The study object carries only its global id.
                    PacsStudy study = new PacsStudy { GlobalStudyId = gsid };

                    // add the shortcut name of the language used to the burn parameters
                    string cjkRepresentation = UserPreferences.GetString("zenlaDex-PreferencesImpaxCDExportDialogSticky", "CJKRepresentation", false, "DICOM");
                    string burnLanguage = UserPreferences.GetString("zenlaDex-PreferencesImpaxCDExportDialogSticky", "Language", false, "english");

                    // Parameters are joined with carets. With both preferences unset, this gives
                    // CD_EXPORT^DICOM^english.
                    string burnParameters = "CD_EXPORT^" + cjkRepresentation + "^" + burnLanguage;
                     log.Debug("BurnRemote(): requesting remote burn of study with uid: " + study.GlobalStudyId.StudyUid +
                            " to station: " + aeTitle + " with the following media params : " + burnParameters);

                    TransmitStudyForMediaExportEventArgs args = new TransmitStudyForMediaExportEventArgs(study, aeTitle, burnParameters);
                    FireApplicationEvent(this, args);
                }
        }
        
        /// <summary>
        /// Stages the disc folders from the downloaded tree, then starts the burn process and
        /// returns true once that process has started, not when burning ends. It returns false if
        /// staging fails or the process cannot be started.
        /// </summary>
        public bool BurnLocal(RootNode cdData, string burnDrive, long jobRef, int copies)
        {
            userCancelled = false;
            try
            {
                // Staging reads the request object created by DownloadVolume. If that object is
                // null, CopyFiles fails on its first read and returns false.
                if (!CopyFiles(cdData, request)) //Creates Burning Directory
                {
                    // A cancel chosen in the report prompt has already been shown to the user, so
                    // this error dialog appears only for other staging failures.
                    if (!userCancelled)
                        GenericDialog.Show(view, LanguageResources.LR.GetString("LR_ERROR_STAGING_MEDIA_CONTENT"), LanguageResources.LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);
                    return false;
                }

                // Lists the folders that CopyFiles just created. CopyFiles removed older CD
                // folders first, so only this run's discs are sent to the burner.
                DirectoryInfo[] cdDir = new DirectoryInfo(CDBurnUtilities.GetInstance().TempDir).GetDirectories("CD *");
                // The shared database connection is closed before the separate burn process
                // starts.
                CDBurnUtilities.GetInstance().CloseDBConnection();

                // The startup document holds a CONFIG_SETTINGS element (service address, theme,
                // login ticket and ticket id) and a BURN_REQUEST element (drive, job ref, copies,
                // temp dir) with one DIR child per staged disc folder.
                StringBuilder stBurnStartupXml = new StringBuilder();


                stBurnStartupXml.Append("<CD_BURN_STARTUP>");
                stBurnStartupXml.Append("<CONFIG_SETTINGS ");
                stBurnStartupXml.Append("webServiceUri=\"");
                stBurnStartupXml.Append(ApplicationConfiguration.GetServiceUri("MediaExportService") + "\" ");
                stBurnStartupXml.Append("theme = \"" + ApplicationConfiguration.Current.Theme.ToString() + "\" ");
                stBurnStartupXml.Append("ticket=\"");
				
				//LoginResult's ticket can contain illegal XML characters so strip'em all
				string ticket = LoginSessionManager.GetDefaultSession().LoginResult.Ticket;
				ticket = ticket.Replace("<", "&lt;");
				ticket = ticket.Replace("\"", "&quot;");
				ticket = ticket.Replace(">", "&gt;");
				
				stBurnStartupXml.Append(ticket + "\" ");
                stBurnStartupXml.Append("ticket_id=\"");
                stBurnStartupXml.Append(LoginSessionManager.GetDefaultSession().LoginResult.TicketId + "\" />");
                stBurnStartupXml.Append("<BURN_REQUEST ");
                // Backslashes are doubled so a trailing backslash does not join the quote escaping
                // applied below. For example, E:\ becomes E:\\, and its closing quote later
                // becomes E:\\\", which a command-line parser reads as E:\ followed by a literal
                // quote.
                stBurnStartupXml.Append("burn_drive=\"" + burnDrive.Replace("\\", "\\\\") + "\" ");
                // Numbers are formatted with the invariant culture so the XML values never contain
                // culture-specific digit grouping.
                stBurnStartupXml.Append("job_ref=\"" + jobRef.ToString(CultureInfo.InvariantCulture) + "\" ");
                stBurnStartupXml.Append("copies=\"" + copies.ToString(CultureInfo.InvariantCulture) + "\" ");
                stBurnStartupXml.Append("temp_dir=\"" + CDBurnUtilities.GetInstance().TempDir + "\\\" ");

                stBurnStartupXml.Append(">");
                foreach (DirectoryInfo di in cdDir)
                    stBurnStartupXml.Append("<DIR cd_dir=\"" + di.FullName + "\" />");
                stBurnStartupXml.Append("</BURN_REQUEST>");
                stBurnStartupXml.Append("</CD_BURN_STARTUP>");

                // replace all double quotes with \"
                stBurnStartupXml.Replace("\"", "\\\"");

                log.Debug("BurnLocal(): starting local burn for job ref " + jobRef + " on drive " + burnDrive);

                // The whole document is passed as one quoted command-line argument. The quotes
                // inside it were escaped as \" above, so the child process receives it as a single
                // argument; for example, job_ref="7" travels as job_ref=\"7\".
                string arg = "\"" + stBurnStartupXml + "\"";

                // With UseShellExecute false, the executable is started directly by its bare name
                // from the process search path rather than through the shell.
                ProcessStartInfo psi = new ProcessStartInfo("IMPAXCDBurn.exe", arg);
                psi.UseShellExecute = false;
                Process.Start(psi);
            }
            catch (Exception e)
            {
                // Failures while building the document or starting the process are only logged.
                // The caller gets false and no dialog is shown.
                log.Error("BurnLocal(): could not start burn app: ", e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the node tree of a prepared job, downloading it only when this session has no
        /// usable copy. The viewer package is fetched first. Download and tree failures are logged,
        /// shown in a dialog and returned as null.
        /// </summary>
        public RootNode DownloadVolume (long jobRef)
        {
            // This call sits outside the try, so its exceptions reach the caller instead of the
            // error dialog.
            DownloadImageViewer();

            // look if job has already been downloaded
            try
            {
                RootNode node;

                // A cached job is reused only if its folder still exists and its tree loads. That
                // folder then becomes the shared TempDir. A missing folder or a null tree falls
                // through to a fresh download.
                string jobPath = GetJobPath(jobRef);
                if (jobPath != "")
                {
                    if (Directory.Exists(jobPath))
                    {
                        node = CreateCdData(jobPath);
                        if (node != null)
                        {
                            CDBurnUtilities.GetInstance().TempDir = jobPath;
                            return node;
                        }
                    }
                }

                // A fresh download gets a new working database, so the viewer config row has to be
                // inserted again. A reopened job keeps its database, and with it dbFixed.
                dbFixed = false;

                // A fresh progress dialog is made for each download. The progress handler updates
                // it and hides it when the download completes.
                progressDialog = new ProgressDialog(view);
                progressDialog.StartPosition = FormStartPosition.CenterScreen;
				
                // opened when download starts and closed when it ends
                mediaExportClient.StreamBufferSize = 65536;
                mediaExportClient.HttpTimeOutInSeconds = 360;
                // Removing the handler before adding it keeps a single subscription, so repeated
                // downloads do not run the handler twice per event.
                mediaExportClient.Notifier.DownloadProgress -= Notifier_DownloadProgress;
                mediaExportClient.Notifier.DownloadProgress += Notifier_DownloadProgress;
                progressDialog.ShowMe(LanguageResources.LR.GetString("LR_VOLUME_DOWNLOAD_PROGRESS"), false);
                progressDialog.Refresh();

                // A new request object replaces the previous one and is the object BurnLocal will
                // stage from.
                request = new MediaExportPrepareVolumesParameters();
                string tempDir = mediaExportClient.InitiateVolumeDownload(jobRef, request);

                // An empty folder from the client is turned into an exception so the shared error
                // path logs it and informs the user.
                if (string.IsNullOrEmpty(tempDir))
                {
                    throw new ApplicationException("tempDir for the download is not set.");
                }

                // The new folder becomes the shared TempDir and is cached against the job before
                // the tree is loaded, so the cache entry exists even if loading then fails.
                CDBurnUtilities.GetInstance().TempDir = tempDir;
                downloadedJobs.Add(new JobStruct(jobRef, tempDir));
                node = CreateCdData(tempDir);

                if (node == null)
                {
                    throw new ApplicationException("null RootNode returned from CreateCdData().");
                }

                return node;
            }
            catch (Exception e)
            {
                log.Error("DownloadVolume: Error downloading volume for job ref " + jobRef + ". Message: " + e.Message);
                GenericDialog.Show(view, LanguageResources.LR.GetString("LR_ERROR_DOWNLOADING_VOLUME_FOR_EXPORT"), LanguageResources.LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.OK, MessageBoxIcon.Hand);

                return null;
            }
        }

        /// <summary>
        /// Searches the cache linearly and returns the first folder stored for the job ref. An
        /// empty string means this job was not downloaded in this session.
        /// </summary>
        private string GetJobPath(long jobRef)
        {
            foreach (JobStruct job in downloadedJobs)
            {
                if (job.jobRef == jobRef)
                    return job.filePath;

            }
            return "";
        }

        /// <summary>
        /// Loads the tree stored in the folder and returns null if nothing loads. Otherwise it
        /// sorts by the sticky SplitPatients preference, which defaults to true: study then series
        /// when set, series then image when not.
        /// </summary>
        private RootNode CreateCdData(string dataPath)
        {
            RootNode node = NodeUtil.LoadRoot(dataPath);

            if (node == null)
            {
                return null;
            }

            bool splitPatients = UserPreferences.GetBoolean("zenlaDex-PreferencesImpaxCDExportDialogSticky", "SplitPatients", false, true);
            node.SetSortPolicy(splitPatients ? (NodeSortPolicy)MultipleSortPolicy.StudyThenSeries : (NodeSortPolicy)MultipleSortPolicy.SeriesThenImage);
            node.Sort(false);
            return node;
        }

        /// <summary>
        /// Requires the client created by SetupMediaExportClient.
        /// </summary>
        public void DownloadImageViewer()
        {
            mediaExportClient.DownloadCDViewer();
        }

        /// <summary>
        /// Runs on each progress notification from the client. Downloading moves the bar, using
        /// byte counts converted to int. VolumeCompleted and unlisted statuses change nothing, so
        /// the dialog stays open across volumes until Completed hides it.
        /// </summary>
        private void Notifier_DownloadProgress(DownloadProgressInfo progressInfo)
        {     
            switch (progressInfo.DownloadStatus)
            {
                default:
                    break;
                case DownloadStatus.Downloading:
                    progressDialog.Progressing(Convert.ToInt32(progressInfo.BytesDownloaded), Convert.ToInt32(progressInfo.TotalBytes));
                    progressDialog.Refresh(); 
                    break;
                case DownloadStatus.VolumeCompleted:
                    break;
                case DownloadStatus.Completed:
                    progressDialog.HideMe();
                    break;
            }
        }

        /// <summary>
        /// Stages one CD n folder under TempDir for each child of the tree that holds studies. Each
        /// such folder gets the DICOM files, then optionally the viewer package with its pages, or
        /// the reports alone. Any failed step returns false, and exceptions are logged and also
        /// return false.
        /// </summary>
        private bool CopyFiles(RootNode cdData, MediaExportPrepareVolumesParameters burnRequest)
        {
            try
            {
                // Deletes CD folders left from earlier staging, so staging the same job again
                // starts clean.
                DirectoryInfo[] currentCdDir = new DirectoryInfo(CDBurnUtilities.GetInstance().TempDir).GetDirectories("CD *");

                foreach (DirectoryInfo dir in currentCdDir)
                {
                    dir.Delete(true);
                }

                // Children without studies are left out of the disc count. For example, with three
                // children where the second has none, discCount is 2.
                int cdCount = cdData.ChildCount();
                bool viewer = burnRequest.IncludeViewer;
                bool reports = burnRequest.IncludeReports;
                int discCount = cdCount;

                for (int i = 1; i <= cdCount; i++)
                {
                    if (NodeUtil.Collect(cdData.ChildAt(i - 1), StudyNodeType).Count == 0)
                        discCount--;
                }

                // Folder names follow the child's position, while disc numbers count only
                // non-empty children. In the example above, CD 1 is disc 1, CD 3 is disc 2, and no
                // CD 2 folder is created.
                int discNumber = 0;
                for (int i = 1; i <= cdCount; i++)
                {
                    string cdName = Path.Combine(CDBurnUtilities.GetInstance().TempDir, "CD " + i.ToString());
                    string studyReportDestination = Path.Combine(cdName, ReportDir);                    

                    IList studyList = NodeUtil.Collect(cdData.ChildAt(i - 1), StudyNodeType);

                    if (studyList.Count != 0)
                    {
                        discNumber++;

                        if (cdData.ChildCount() >= i)
                        {
                            // These object nodes decide both which DICOM files are copied and
                            // which rows stay in the viewer database copy.
                            IList objects = NodeUtil.Collect(cdData.ChildAt(i - 1), ObjectNodeType);
                           
                            // separated patient disc. Copy dicom files, but start clean
                            CreateCleanDirectory(cdName);

                            // DICOM files and the DICOMDIR come first. A failure here stops
                            // staging of every later disc.
                            if (!CopyDicomFiles(CDBurnUtilities.GetInstance().TempDir, cdName, objects))
                                return false;

                            if (viewer)
                            {
                                // Writes the study map, the info pages and, when requested, the
                                // reports under this disc's root. A failure aborts the whole
                                // staging run.
                                bool success = CreateStudyInfoAndReport(cdName, Path.Combine(cdName, StudyInfoDir), Path.Combine(cdName, ReportDir), studyList, reports);

                                if (!success)
                                    return false;

                                string language = burnRequest.LanguageName;

                                // The viewer package comes from the client's viewer folder, with
                                // the language file chosen by the request's language name.
                                success = CopyViewerFiles(mediaExportClient.DicomViewerDirectory, cdName, objects, language);
                                
                                if (!success)
                                    return false;

                                // These page writers only log their own errors, so a failed page
                                // never stops staging.
                                CreateAboutPage(Path.Combine(cdName, AboutFileName), discCount, discNumber, burnRequest);
                                CreateMoreInfoPage(Path.Combine(cdName, MoreInfoName));
                                // Receives both the folder index and the disc number. In the
                                // earlier example, folder CD 3 passes i = 3 and discNumber = 2.
                                CreateDiscInfoXml(cdData, Path.Combine(cdName, DiscInfoFileName), i, discCount, discNumber, burnRequest);

                                string logoFilename = burnRequest.LogoFilename;
                                // logoname only used when viewer is included in the disk
                                // must be uppercase for detection in impaxcdviewer
                                if (File.Exists(logoFilename))
                                {
                                    // Only the file name is kept, upper-cased with the invariant
                                    // culture. For example, logo.png is copied as LOGO.PNG into
                                    // the disc root. A logo path that does not exist is skipped
                                    // silently.
                                    FileInfo logoFile = new FileInfo(logoFilename);
                                    logoFile.CopyTo(Path.Combine(cdName, logoFile.Name.ToUpper(CultureInfo.InvariantCulture)));
                                }
                            }
                            else if (reports)
                            {
                                //Create reports directory without viewer.  Copy reports only
                                if (!Directory.Exists(studyReportDestination))
                                    CreateCleanDirectory (studyReportDestination);

                                // Without the viewer, report files are named by study UID. The
                                // viewer branch names them by study ref instead.
                                foreach (StudyNode study in studyList)
                                {
                                    string studyUid = study.Uid;
                                    bool success = AddStudyReportFile(Path.Combine(studyReportDestination, studyUid), studyUid, study.AccessionNumber);
                                    if (!success)
                                        return false;
                                }
                            }
                        }
                    }
                }
                // Reached only when every disc that holds studies was staged without a failure.
                return true;
            }
            catch (Exception e)
            {
                // Covers exceptions such as a null burn request or a folder that cannot be
                // deleted.
                log.Error("CopyFiles(): Unable to copy required files. Error is: ", e);
                return false;
            }            
        }

        /// <summary>
        /// Deletes the folder and its contents if it exists, then recreates it empty. Callers use
        /// it wherever a stale folder must not leak into a disc.
        /// </summary>
        private void CreateCleanDirectory(string dirToClean)
        {
            if (Directory.Exists(dirToClean))
                Directory.Delete(dirToClean, true);
            Directory.CreateDirectory(dirToClean);
        }

        /// <summary>
        /// Copies a folder tree recursively. The destination is recreated empty when createFreshDir
        /// is set or when it does not exist. Files are copied without overwrite, so with
        /// createFreshDir false, a file of the same name already in dest makes CopyTo throw.
        /// </summary>
        private void DirCopy(string src, string dest, bool createFreshDir)
        {
            DirectoryInfo dir = new DirectoryInfo(src);
            if (!Directory.Exists(dest) || createFreshDir)
                CreateCleanDirectory(dest);

            FileInfo[] files = dir.GetFiles(); //copy files
            foreach (FileInfo file in files)
            {
                file.CopyTo(dest + "\\" + file.Name);
            }

            //copy subfolders and their files
            DirectoryInfo[] dirs = dir.GetDirectories();
            foreach (DirectoryInfo newdir in dirs)
            {
                string s = Path.Combine(dest, newdir.Name);
                // Subfolders are always recreated fresh, whatever the caller passed.
                DirCopy(newdir.FullName, s, true);
            }
        }

        /// <summary>
        /// Writes the study map file at the disc root and one HTML info page per returned database
        /// row, optionally with a report per row. The map ties each study UID to the number of its
        /// first info page. It returns false on the first report failure or on any exception, and
        /// it always closes the readers and connections.
        /// </summary>
        private bool CreateStudyInfoAndReport(string cdRoot, string infoDest, string reportDest, IList studyList, bool includeReports)
        {
            bool success = true;
            int fileCount = 0;

            string fileToWrite = Path.Combine(cdRoot, MappingFileName);
            StreamWriter study_map = null;
            OleDbCommand cmd = null;
            OleDbDataReader dr = null;

            try
            {
                if (!Directory.Exists(infoDest))
                    CreateCleanDirectory(infoDest);

                study_map = new StreamWriter(fileToWrite, false);

                foreach (StudyNode study in studyList)
                {
                    // Queries the working database once per study, keyed by the study's ref.
                    string query = "SELECT * from dosr_study WHERE study_ref = " + study.Ref;

                    cmd = new OleDbCommand(query, CDBurnUtilities.GetInstance().DBConnection);
                    // The connection is opened for each study and closed after its rows, followed
                    // by CloseDBConnection on the shared holder.
                    cmd.Connection.Open();
                    dr = cmd.ExecuteReader();
                    // Each map line is the study UID, a backslash, and the current counter padded
                    // to eight digits. For example, with the counter at 3 the line is
                    // UID\00000003. A study that returns no rows leaves the counter unchanged, so
                    // the next study's line repeats the same number.
                    study_map.Write(String.Format("{0}\\{1:d8}\n", study.Uid, fileCount));

                    while (dr != null && dr.Read())
                    {
                        // Info pages are named from the same counter, so the first row of the
                        // study above writes INFO\00000003.HTM.
                        string infoFilename = Path.Combine(infoDest, String.Format("{0:d8}.HTM", fileCount));

                        string studyComments = atVal(dr, "STUDY_COMMENTS");
                        // When the site uses UTF-8 fields, a non-empty UTF-8 comment replaces the
                        // plain one. An empty UTF-8 value keeps the plain comment.
                        if (ApplicationConfiguration.Current.SiteInformation.UseUtf8Fields)
                        {
                            string studyCommentsUtf8 = atVal(dr, "STUDY_COMMENTS_UTF8");
                            if (studyCommentsUtf8.Length > 0)
                                studyComments = studyCommentsUtf8;
                        }
                        using (StreamWriter info = new StreamWriter(infoFilename, false, System.Text.Encoding.UTF8))
                        {
                            // Each generated file is marked Temporary right after it is created.
                            // The about page, the more-info page and the report files follow the
                            // same pattern.
                            File.SetAttributes(infoFilename, FileAttributes.Temporary);
                            DateTime now = DateTime.Now;


                            info.WriteLine("<html>\n<head>"); //write a webpage of info									
                            info.WriteLine("<title>" + LanguageResources.LR.GetString("LR_STUDY_INFORMATION") + "</title>");
                            info.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">");
                            info.WriteLine("</head>\n");
                            info.WriteLine("<body bgcolor=\"#FFFFFF\" text=\"#000000\">");
                            info.WriteLine("<table width=\"100%\" border=\"0\">");
                            info.WriteLine("<tr>");
                            // The timestamp is built from the day, the current culture's month
                            // name, the year and a short time.
                            info.WriteLine("    <td colspan=\"2\"><div align=\"center\"><b><br>" + LanguageResources.LR.GetString("LR_INFO_CURRENT_AS_OF", now.ToString("dd MMMM yyyy, ") + now.ToString("t")) + "</b></div></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td colspan=\"2\"><br>" + LanguageResources.LR.GetString("LR_REASON_FOR_STUDY") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td colspan=\"2\"><b>" + atVal(dr, "REASON_FOR_STUDY") + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td colspan=\"2\"><br>" + LanguageResources.LR.GetString("LR_STUDY_COMMENTS") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td colspan=\"2\"><b>" + studyComments + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td width=\"50%\"><br>" + LanguageResources.LR.GetString("LR_PATIENT_NAME") + "</td>");
                            info.WriteLine("    <td width=\"50%\"><br>" + LanguageResources.LR.GetString("LR_PATIENT_ID") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><b>" + atVal(dr, "PATIENT_NAME") + "</b></td>");
                            info.WriteLine("    <td><b>" + atVal(dr, "PATIENT_ID") + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_PATIENT_SEX") + "</td>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_AGE") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><b>" + atVal(dr, "PATIENT_SEX") + "</b></td>");
                            info.WriteLine("    <td><b>" + atVal(dr, "PATIENT_AGE") + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_PATIENT_BIRTH_DATE") + "</td>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_MODALITY") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><b>" + Utilities.FormatData(DataTypes.Date, atVal(dr, "PATIENT_BIRTH_DATE")) + "</b></td>");
                            info.WriteLine("    <td><b>" + atVal(dr, "MODALITY") + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_STATUS") + "</td>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_ACC_NUMBER") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            // A non-empty status code is mapped to localized text through its
                            // status element. An empty status is written as empty.
                            string status = atVal(dr, "STATUS");

                            if (status.Length > 0)
                            {
                                PACSStudyStatusElement studyStatus = PACSStudyStatusElement.GetElement(status);
                                status = LanguageResources.LR.GetString(studyStatus.LRConstant);
                            }

                            info.WriteLine("    <td><b>" + status + "</b></td>");
                            info.WriteLine("    <td><b>" + atVal(dr, "ACCESSION_NUMBER") + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_STUDY_DATE") + "</td>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_STUDY_TIME") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><b>" + Utilities.FormatData(DataTypes.Date, atVal(dr, "STUDY_DATE")) + "</b></td>");
                            info.WriteLine("    <td><b>" + Utilities.FormatData(DataTypes.Time, atVal(dr, "STUDY_TIME")) + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_REFERRING_PHYSICIAN") + "</td>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_PERFORMING_PHYSICIAN") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><b>" + atVal(dr, "REFERRING_PHYSICIAN") + "</b></td>");
                            info.WriteLine("    <td><b>" + atVal(dr, "PERFORMING_PHYSICIAN") + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_STUDY_DESCRIPTION") + "</td>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_INSTITUTION") + "</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><b>" + atVal(dr, "STUDY_DESCRIPTION") + "</b></td>");
                            info.WriteLine("    <td><b>" + atVal(dr, "INSTITUTION_NAME") + "</b></td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><br>" + LanguageResources.LR.GetString("LR_DEPARTMENT") + "</td>");
                            info.WriteLine("    <td><br>&nbsp;</td>");
                            info.WriteLine("</tr>\n<tr>");
                            info.WriteLine("    <td><b>" + atVal(dr, "INSTITUTIONAL_DEPARTMENT_NAME") + "</b></td>");
                            info.WriteLine("    <td>&nbsp;</td>");
                            info.WriteLine("</tr>");
                            info.WriteLine("</table>\n</body>\n</html>");						
                        }

                        // The reports folder is created on first use only, so reports from earlier
                        // rows on the same disc are kept.
                        if (includeReports)
                        {
                            if (!Directory.Exists(reportDest))
                                CreateCleanDirectory (reportDest);

                            // In the viewer layout, a report file is named by the study ref.
                            // AddStudyReportFile later adds the extension.
                            string fullPath = Path.Combine(reportDest, study.Ref.ToString());

                            success = AddStudyReportFile(fullPath, study.Uid, study.AccessionNumber);

                            // A failed or cancelled report stops reading this study's rows. The
                            // check after the loop then stops the remaining studies.
                            if (!success)
                                break;
                        }

                        // The counter increments per row, not per study, so one study with two
                        // rows writes two consecutive pages.
                        fileCount++;
                    }

                    if (dr != null)
                        dr.Close();
                    cmd.Connection.Close();

                    CDBurnUtilities.GetInstance().CloseDBConnection();

                    if (!success)
                        break;
                }
                study_map.Close();
            }
            catch (Exception e)
            {
                log.Error("CreateStudyInfoAndReport(): Unable to successfully generate study info and report files for studies selected for export. Message: " + e.Message); 
                success = false;
            }
            finally
            {
                // Close is safe to repeat here after the success path has already closed the map,
                // the reader and the connection.
                if (study_map != null)
                    study_map.Close();
                if (dr != null)
                    dr.Close();
                if (cmd != null && cmd.Connection != null)
                    cmd.Connection.Close();
                CDBurnUtilities.GetInstance().CloseDBConnection();
            }
            return success;
        }

        /// <summary>
        /// Writes the disc's about page: the optional site name, the date and creating user, the
        /// optional department, a logo cell, optional contacts and help text, a disclaimer linking
        /// to the more-info page, a footer, and this disc's position in the set. Errors are only
        /// logged.
        /// </summary>
        private void CreateAboutPage(string aboutPath, int cdCount, int cdNumber, MediaExportPrepareVolumesParameters burnRequest)
        {		
            StreamWriter aboutWriter = null;
            try
            {
                aboutWriter = new StreamWriter(aboutPath, false, System.Text.Encoding.UTF8);
                File.SetAttributes(aboutPath, FileAttributes.Temporary); 
				
                aboutWriter.WriteLine("<html>\n<head>\n<title>" + LanguageResources.LR.GetString("LR_ABOUT_MEDIA_VIEWER") + "</title>");
                aboutWriter.WriteLine("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=iso-8859-1\">");
                aboutWriter.WriteLine("</head>\n");
                aboutWriter.WriteLine("<body bgcolor=\"#FFFFFF\" text=\"#000000\">");
                aboutWriter.WriteLine("<table width=\"100%\" border=\"0\">");
                aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">");
                // Optional fields are left out entirely when null or empty, instead of printing an
                // empty line.
                if (!string.IsNullOrEmpty(burnRequest.SiteName))
                    aboutWriter.WriteLine("  <div align=\"center\"><font face=\"Verdana, Arial, Helvetica, sans-serif\"><b>" + burnRequest.SiteName + "</b></font></div>");
                aboutWriter.WriteLine("</td>\n</tr>");
                aboutWriter.WriteLine("<tr>\n<td colspan=\"2\"><div align=\"center\">&nbsp;</div>\n</td>\n</tr>");				
                aboutWriter.WriteLine("<tr align=\"top\">");

                string logoPath = burnRequest.LogoFilename;

                // With a logo, the text cell takes 25 percent and the image cell 75 percent.
                // Without one, the text spans both columns.
                aboutWriter.WriteLine(!string.IsNullOrEmpty(logoPath) ? "<td width=\"25%\" valign=\"top\">" : "<td colspan=\"2\" valign=\"top\">");
                aboutWriter.WriteLine("  <p align=\"center\" style=\"margin-top:3ex\"><font face=\"Verdana, Arial, Helvetica, sans-serif\">" + LanguageResources.LR.GetString("LR_DATE_WITH_FIELD", DateTime.Now.ToString("dd MMMM yyyy, ")) + "</font></p>");
                // The creator shown is the Windows account that runs this process.
                aboutWriter.WriteLine("  <p align=\"center\"><font face=\"Verdana, Arial, Helvetica, sans-serif\">" + LanguageResources.LR.GetString("LR_CREATED_BY_WITH_FIELD",WindowsIdentity.GetCurrent().Name) + "</font></p>");
                if (!string.IsNullOrEmpty(burnRequest.DepartmentName))
                    aboutWriter.WriteLine("  <p align=\"center\"><font face=\"Verdana, Arial, Helvetica, sans-serif\">" + LanguageResources.LR.GetString("LR_DEPARTMENT_WITH_FIELD", burnRequest.DepartmentName) + "</font></p>");

                aboutWriter.WriteLine("</td>");

                if (!string.IsNullOrEmpty(logoPath))
                {
                    FileInfo logofile = new FileInfo(logoPath);
                    aboutWriter.WriteLine("<td width=\"75%\"><div align=\"center\"><img src=\"" + logofile.Name + "\"></div>\n</td>");
                }
                aboutWriter.WriteLine("</tr>");
                aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">&nbsp;\n</td>\n</tr>");				

                // A contact block is written when either its name or its phone/email is present.
                // The missing one is passed to the format as given.
                if (!string.IsNullOrEmpty(burnRequest.ClinicalContact) || !string.IsNullOrEmpty(burnRequest.ClinicalPhoneEmail))
                {
                    aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">");
                    aboutWriter.WriteLine("  <div align=\"center\">");
                    aboutWriter.WriteLine("    <p><font face=\"Verdana, Arial, Helvetica, sans-serif\">" + LanguageResources.LR.GetString("LR_CLINICAL_HELP_CONTACT", burnRequest.ClinicalContact, burnRequest.ClinicalPhoneEmail) + "</font></p>");
                    aboutWriter.WriteLine("  </div>");
                    aboutWriter.WriteLine("</td>\n</tr>");
                    aboutWriter.WriteLine("<tr><td colspan=\"2\">&nbsp;</td></tr>");
                }

                if (!string.IsNullOrEmpty(burnRequest.TechnicalContact) || !string.IsNullOrEmpty(burnRequest.TechnicalPhoneEmail))
                {
                    aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">");
                    aboutWriter.WriteLine("  <div align=\"center\">");
                    aboutWriter.WriteLine("    <p><font face=\"Verdana, Arial, Helvetica, sans-serif\">" + LanguageResources.LR.GetString("LR_TECHNICAL_HELP_CONTACT", burnRequest.TechnicalContact, burnRequest.TechnicalPhoneEmail) + "</font></p>");
                    aboutWriter.WriteLine("  </div>");
                    aboutWriter.WriteLine("</td>\n</tr>");
                    aboutWriter.WriteLine("<tr><td colspan=\"2\">&nbsp;</td></tr>");
                }

                if (!string.IsNullOrEmpty(burnRequest.HelpMessage))
                {
                    aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">");
                    aboutWriter.WriteLine("  <div align=\"center\">");
                    aboutWriter.WriteLine("    <p><font face=\"Verdana, Arial, Helvetica, sans-serif\">" + burnRequest.HelpMessage + "</font></p>");
                    aboutWriter.WriteLine("  </div>");
                    aboutWriter.WriteLine("</td>\n</tr>");
                    aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">&nbsp;\n</td>\n</tr>");
                }

                aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">");
                // The link uses the literal more-info file name that CopyFiles writes next to this
                // page.
                aboutWriter.WriteLine("  <div align=\"center\"><font face=\"Verdana, Arial, Helvetica, sans-serif\" size=\"-1\">" + LanguageResources.LR.GetString("LR_DISC_VIEWER_DISCLAIMER"));
                aboutWriter.WriteLine("  (<a href=\"MOREINFO.HTM\"><i>" + LanguageResources.LR.GetString("LR_MORE_INFO") + "</i></a>).</font></div>");
                aboutWriter.WriteLine("</td>\n</tr>");
                aboutWriter.WriteLine("<tr><td colspan=\"2\">&nbsp;</td></tr>");
                aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">");
                // The footer line shows the client version and the current year.
                aboutWriter.WriteLine("  <div align=\"center\"><font face=\"Verdana, Arial, Helvetica, sans-serif\">Media Viewer " + StationInformation.Instance.ClientVersion + " &#169; " + DateTime.Now.Year.ToString(CultureInfo.InvariantCulture) + " Example Imaging Ltd., 1 Sample Street, 0000 Sampletown. All rights reserved.</font></div>");
                aboutWriter.WriteLine("</td>\n</tr>");
                aboutWriter.WriteLine("<tr>\n<td colspan=\"2\">");
                // Shows the disc number among the non-empty discs. For example, the second disc of
                // two reads as disc 2 of 2, with numbers in the current UI culture.
                aboutWriter.WriteLine("  <div align=\"right\"><font face=\"Verdana, Arial, Helvetica, sans-serif\">" + LanguageResources.LR.GetString("LR_DISC") + " " + LanguageResources.LR.GetString("LR_BLAH_OF_BLAH",cdNumber.ToString(CultureInfo.CurrentUICulture), cdCount.ToString(CultureInfo.CurrentUICulture)) + "</font></div>");
                aboutWriter.WriteLine("</td>\n</tr>\n</table>\n</body>\n</html>");			
            }
            catch (Exception e)
            {
                // The error is only logged. The caller keeps staging, and the disc may have a
                // partial or missing about page.
                log.Error("CreateAboutPage(): Unable to successfully complete '" + aboutPath + "' file generation. Message: " + e.Message); 
            }
            finally
            {
                if (aboutWriter != null)
                    aboutWriter.Close();
            }
        }

        /// <summary>
        /// Writes the localized viewer disclaimer page with a link back to the about page. Errors
        /// are only logged.
        /// </summary>
        private void CreateMoreInfoPage(string moreInfoPath)
        {
            log.Debug("CreateMoreInfoPage: creating more info file");
            StreamWriter moreInfoWriter = null;
            try
            {
                moreInfoWriter = new StreamWriter(moreInfoPath, false, System.Text.Encoding.UTF8);
                File.SetAttributes(moreInfoPath, FileAttributes.Temporary); 
                moreInfoWriter.WriteLine("<html>");
                moreInfoWriter.WriteLine("   <body bgcolor=\"#FFFFFF\" text=\"#000000\"><p>");
                moreInfoWriter.WriteLine("      <div STYLE=\"font-size:11pt;font-family:Verdana,Arial,Helvetica;line-height:8mm;margin:8mm\">");
                moreInfoWriter.WriteLine(LanguageResources.LR.GetString("LR_VIEWER_DISCLAIMER") + "<p>");
                moreInfoWriter.WriteLine("           <div align=\"right\"><a href=\"ABOUT.HTM\">" + LanguageResources.LR.GetString("LR_BACK") + "</a></div>");
                moreInfoWriter.WriteLine("       </div>");
                moreInfoWriter.WriteLine("    </body>");
                moreInfoWriter.WriteLine("</html>");
            }
            catch (Exception e)
            {
                log.Error("CreateMoreInfoPage: Unable to successfully complete \'MOREINFO.HTM\' file generation. Message: " + e.Message); 
            }
            finally
            {
                if (moreInfoWriter != null)
                    moreInfoWriter.Close();

            }
        }
        /// <summary>
        /// Delegates to XmlDiscInfo, which writes the disc description using the whole tree, the
        /// folder index, the disc count and the disc number.
        /// </summary>
        private void CreateDiscInfoXml(RootNode cdData, string infoPath, int cdNumber, int numberOfDiscs, int discNumber, MediaExportPrepareVolumesParameters burnRequest)
        {
            XmlDiscInfo xmlInfo = new XmlDiscInfo(cdData);

            xmlInfo.CreateXml(infoPath, cdNumber, numberOfDiscs, discNumber, burnRequest);
        }

        /// <summary>
        /// Reads a column as HTML-safe text. DBNull becomes an empty string. Otherwise the value is
        /// HTML-encoded and each line break becomes a &lt;br&gt; tag.
        /// </summary>
        private string atVal(OleDbDataReader row, string atName)
        {
            object value = row[atName];
            if (value == DBNull.Value)
                return "";

            string xval = System.Net.WebUtility.HtmlEncode(value.ToString());
            // Two-character breaks are replaced before single ones, so each pair gives one tag.
            // For example, a\r\nb becomes a<br>b rather than a<br><br>b.
            xval = xval.Replace("\n\r", "<br>");
            xval = xval.Replace("\r\n", "<br>");
            xval = xval.Replace("\n", "<br>");
            xval = xval.Replace("\r", "<br>");
            return xval;
        }

        /// <summary>
        /// Copies the listed objects from the job's DICOM folder into a fresh DICOM folder on the
        /// disc, then builds the DICOMDIR for the disc root. A missing source folder, a nonzero
        /// DICOMDIR return code or an exception all return false.
        /// </summary>
        private bool CopyDicomFiles(string src, string dest, IList dcmList)
        {                
            string srcDicomDir = Path.Combine(src, "DICOM");
            string destDicomDir = Path.Combine(dest, "DICOM");

            try
            {
                if (!Directory.Exists(srcDicomDir))
                {
                    log.Error("CopyDicomFiles(): could not copy DICOM directory. Directory does not exist.");
                    return false;
                }

                // The destination is recreated empty, so only this disc's objects end up in it.
                CreateCleanDirectory(destDicomDir);
                //copy all files referred to in .DCM

                foreach (ObjectNode obj in dcmList)
                {
                    // Each object's path is relative to the source DICOM folder. The disc copy
                    // keeps only the upper-cased file name, flattening any subfolders.
                    string fname = Path.GetFileName(obj.ImagePath).ToUpper();
                    string dstFile = destDicomDir + "\\" + fname;
                    // A missing source file is logged and skipped, so the disc is still produced
                    // without it.
                    if (File.Exists(Path.Combine(srcDicomDir, obj.ImagePath)))
                        File.Copy(Path.Combine(srcDicomDir, obj.ImagePath), dstFile);
                    else
                        log.Error("CopyDicomFiles(): Could not copy DICOM file " + fname + ". File does not exist.");
                }

                // The DICOMDIR is built last so it indexes exactly the files copied above. Any
                // nonzero return code fails the disc.
                int returnCode = createDicomdir.CreateDicomdirFiles(dest);
                if (returnCode != 0) //check for error
                    return false;

            }
            catch (Exception e)
            {
                log.Error("CopyDicomFiles(): Could not move all DICOM files. Error is: ", e);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Copies the viewer's BIN and HELP folders, the pruned database, the language resource
        /// files and the optional autorun file into the disc. It returns false if the database step
        /// fails, if the language file is missing, or on any exception.
        /// </summary>
        private bool CopyViewerFiles(string src, string dest, IList objectList, string language)
        {
            string binDestDir = Path.Combine(dest, "BIN");
            string helpDestDir = Path.Combine(dest,"HELP");
            string systemFilesSrcDir = Path.Combine(src, "SYSTEM FILES");

            try
            {
                // BIN is created before FixAccessDb runs because that step writes MVF.DAT into it.
                // Recreating BIN afterwards would delete that file.
                DirCopy(Path.Combine(systemFilesSrcDir, "BIN"), binDestDir, true);

                // The source database is the working database inside the job's TempDir. It is
                // pruned to this disc's objects.
                bool success = FixAccessDb(Path.Combine(CDBurnUtilities.GetInstance().TempDir, CDBurnUtilities.GetInstance().MvfMdbFileName), binDestDir, objectList);

                if (!success)
                    return false;

                DirCopy(Path.Combine(systemFilesSrcDir, "HELP"), helpDestDir, true);

                String dllFilename = null;
                // The two Chinese names map to fixed file names. Any other name is upper-cased
                // into LR32_<NAME>U.DLL; for example, english becomes LR32_ENGLISHU.DLL.
                if (language == "Simplified Chinese")
                    dllFilename = "LR32_SCHINESEU.DLL";
                else if (language == "Traditional Chinese")
                    dllFilename = "LR32_TCHINESEU.DLL";
                else
                    dllFilename = "LR32_" + language.ToUpper() + "U.DLL";

                if (File.Exists(Path.Combine(src, dllFilename)))
                {
                    File.Copy(Path.Combine(src, dllFilename),
                              Path.Combine(binDestDir, dllFilename));
                    // When another language is chosen, the English file is copied too if it
                    // exists. A missing English file is not an error.
                    if (dllFilename != "LR32_ENGLISHU.DLL") //ensure English is available for errors
                    {
                        if (File.Exists(Path.Combine(src, "LR32_ENGLISHU.DLL")))
                        {
                            File.Copy(Path.Combine(src, "LR32_ENGLISHU.DLL"),
                                      Path.Combine(binDestDir, "LR32_ENGLISHU.DLL"));
                        }
                    }
                }
                else
                {
                    log.Error("CopyViewerFiles(): Could  not copy required lr dll: " + dllFilename + ". File not found.");
                    return false;
                }

                // The autorun file is optional. Its absence is only logged.
                if (File.Exists(Path.Combine(systemFilesSrcDir, "AUTORUN.INF")))
                    File.Copy(Path.Combine(systemFilesSrcDir, "AUTORUN.INF"), Path.Combine(dest, "AUTORUN.INF"));
                else
                    log.Error("CopyViewerFiles(): Could not copy AUTORUN.INF. File not found.");

                return true;

            }
            catch (Exception e)
            {
                log.Error("CopyViewerFiles(): Unable to copy viewer files. Error is: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Fetches the study's report through the report service and writes it as filename plus an
        /// extension chosen by its format. It returns true when there is no report to write. It
        /// returns false on exceptions or when the user cancels after an empty report.
        /// </summary>
        private bool AddStudyReportFile(string filename, string studyUid, string accessionNumber)
        {
            log.Debug("AddStudyReportFile: finding report for studyUID: " + studyUid);
            try
            {
                ReportType reportType;
                string[] reportXmlList;
                // The service is disposed before the report is parsed, so it is held only for the
                // query.
                using (ReportService reportService = new ReportService(LoginSessionManager.GetDefaultSession()))
                {
                    reportService.Url = reportServiceUri.AbsoluteUri;
                    bool status = reportService.QueryReport(studyUid, out reportType, out reportXmlList);
                    // A failed query or an unhandled report type counts as no report, and the disc
                    // is staged without one.
                    if (!status)
                        return true;

                    if (reportType != ReportType.IMPAX)
                        return true;
                } // done calling web-service

                if ((reportXmlList == null) || (reportXmlList.Length <= 0))
                {
                        return true;
                }

                // Only the first XML in the list is parsed.
                DiagnosticRadiologyReport drr = SerializationHelper.FromQualifiedXml (typeof (DiagnosticRadiologyReport), reportXmlList[0]) as DiagnosticRadiologyReport;

                // A parsed report without details or body counts as no report. A report that does
                // not parse leaves the format as plain text and the text empty, which leads to the
                // prompt below.
                if (drr != null)
                {
                    if ((drr.ReportDetails == null) ||
                        (drr.ReportDetails.ReportBody == null))
                    {
                        return true;
                    }
                }

                ReportBodyFormat rbFormat = ReportBodyFormat.PlainText;
                string rbText = "";

                // The body is read only when the order details and the first order's study details
                // are present. Otherwise the text stays empty.
                if (drr != null)
                {
                    if (drr.OrderDetails != null)
                    {
                        if (drr.OrderDetails[0].StudyDetails != null)
                        {
                            rbText = drr.ReportDetails.ReportBody.Value;
                            rbFormat = drr.ReportDetails.ReportBody.format;

                            log.Debug("AddStudyReportFile: Report format is " + rbFormat);
                        }
                    }
                }

                string defEx;

                // DOC bodies are converted to RTF and then treated as RTF from here on. PDF keeps
                // its encoded text, and every other format is written as TXT.
                switch (rbFormat)
                {
                    case ReportBodyFormat.DOC:
                        log.Debug("AddStudyReportFile: Found a DOC report.  Will try to convert it to RTF");
                        rbText = Utilities.ConvertDocToRtf(rbText, Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
                        defEx = "RTF";
                        rbFormat = ReportBodyFormat.RTF;
                        break;
                    case ReportBodyFormat.RTF:
                        defEx = "RTF";
                        break;
                    case ReportBodyFormat.Base64EncodedPDF:
                        defEx = "PDF";
                        break;
                    default:
                        defEx = "TXT";
                        break;
                }
                // Conclusions are appended one per line to plain text and merged by a helper for
                // RTF. PDF text is left unchanged.
                if (drr != null && drr.ReportDetails != null)
                {
                    //Add the conclusions text into ReportBody;
                    if (drr.ReportDetails.Conclusions != null)
                    {
                        if (rbFormat == ReportBodyFormat.PlainText)
                        {
                            foreach (string conclusion in drr.ReportDetails.Conclusions)
                            {
                                rbText += "\r\n" + conclusion;
                            }
                        }
                        else if (rbFormat == ReportBodyFormat.RTF)
                        {
                            rbText = Utilities.GetReportWithConclusions(rbText, rbFormat, drr.ReportDetails.Conclusions);
                        }
                    }
                }

                // Normalizes line ends to CRLF. For example, a\nb becomes a\r\nb, and a\r\nb first
                // becomes a\r\r\nb and is then collapsed back to a\r\nb.
                string tempText = rbText.Replace("\n", "\r\n");
                rbText = tempText.Replace("\r\r", "\r");

                bool WriteContent = true;
                string filePath;
                // An empty body after retrieval triggers a prompt. Yes cancels the whole export;
                // No continues without a report file and returns true.
                if (rbText == "")
                {
                    WriteContent = false;
                    log.Error("AddStudyReportFile: StudyUID: " + studyUid + " has an associated report, but after report retrieval there is no data to write to media.");

                    GenericDialog.GenericDialogResult result = GenericDialog.Show(view,
                        LanguageResources.LR.GetString("LR_UNABLE_TO_RETRIEVE_REPORT_FOR_ACCESSION_NUMBER_EXPORT_ERROR", accessionNumber) + "\r\n" +
                        LanguageResources.LR.GetString("LR_UNABLE_TO_RETRIEVE_REPORT_FOR_ACCESSION_NUMBER_EXPORT_OPTIONS")
                        , LanguageResources.LR.GetString("LR_ERROR"), GenericDialog.GenericDialogButtons.YesNo, MessageBoxIcon.Hand);

                    if (result == GenericDialog.GenericDialogResult.Yes)
                    {
                        log.Debug("AddStudyReportFile: The user has decided to cancel the export job after being informed of the error adding the report to media.");
                        userCancelled = true;
                        return false;
                    }
                }

                if (WriteContent)
                {
                    // The whole path is upper-cased before the extension is added. For example,
                    // c:\t\reports\123 with RTF becomes C:\T\REPORTS\123.RTF.
                    filePath = filename.ToUpper(CultureInfo.InvariantCulture) + "." + defEx;

                    // RTF and PDF text use StreamWriter's default UTF-8 without a byte-order mark.
                    // Other formats use Encoding.UTF8, which writes one.
                    if (rbFormat == ReportBodyFormat.RTF || rbFormat == ReportBodyFormat.Base64EncodedPDF)
                    {
                        using (StreamWriter report = new StreamWriter(filePath, false))
                        {
                            File.SetAttributes(filePath, FileAttributes.Temporary);
                            report.Write(rbText);
                           
                        }
                    }
                    else
                    {
                        using (StreamWriter report = new StreamWriter(filePath, false, System.Text.Encoding.UTF8))
                        {
                            File.SetAttributes(filePath, FileAttributes.Temporary);
                            report.Write(rbText);
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("AddStudyReportFile: Report Service failed to obtain Report Text", ex);
                return false;
            }
            finally
            {
                log.Debug("AddStudyReportFile: End");
            }
        }
        
        /// <summary>
        /// Produces this disc's copy of the viewer database. On the first call per download it
        /// inserts the configuration row. It then backs up the working database, deletes every row
        /// not tied to the disc's objects, copies the result to MVF.DAT in dest, and restores the
        /// full database from the backup. Returns false on failure, after trying to restore.
        /// </summary>
        private bool FixAccessDb(string src, string dest, IList objectList)
        {
            bool success = true;
            OleDbConnection conn = CDBurnUtilities.GetInstance().DBConnection;
            // The backup lies beside the database: the database file name in src is replaced by
            // MVF.MDB.BACKUP. The later File.Copy does not overwrite, so a leftover backup makes
            // it throw.
            string backup = src.Replace(CDBurnUtilities.GetInstance().MvfMdbFileName, "MVF.MDB.BACKUP");
            try
            {
                OleDbCommand cmd = null; 
                // dbFixed is reset only in DownloadVolume, for a fresh download. The config row is
                // therefore inserted once per downloaded volume, however many discs are staged from it.
                if (!dbFixed)
                {
                    // The row starts with ae_ref 1000, then one quoted value per DBCols entry
                    // chosen by its index. The cases therefore assume DBCols lists its columns in
                    // the order the case comments give. Indexes 7 to 18, and any above 22, get an
                    // empty string.
                    string columns = "ae_ref";
                    string values = "1000";
                    for (int i = 0; i < CDBurnUtilities.GetInstance().DBCols.Length; i++)
                    {
                        columns = columns + "," + CDBurnUtilities.GetInstance().DBCols[i];
                        string val;
                        switch (i)
                        {
                            case 0: // LANGUAGE
                                val = CDBurnUtilities.GetInstance().GetStringPreferenceValue("Language", "english");
								// map LR language name to DLL names
								if (val.ToUpper(CultureInfo.InvariantCulture) == "SIMPLIFIED CHINESE")
									val = "schinese";
								if (val.ToUpper(CultureInfo.InvariantCulture) == "TRADITIONAL CHINESE")
									val = "tchinese";
                                break;
                            case 1: // LICENSE
                                val = "BIN\\LICENSE.LIC";
                                break;
                            case 2: // PRINTER_NAME
                                val = "portrait_1point3";
                                break;
                            case 3: // FONT_NAME
                                val = CDBurnUtilities.GetInstance().GetStringPreferenceValue("Font", "Arial");
                                break;
                            case 4: // CJK_REPRESENTATION
                                val = CDBurnUtilities.GetInstance().GetStringPreferenceValue("CJKRepresentation", "DICOM");
                                break;
                            case 5: // CURSOR_SIZE
                                val = CDBurnUtilities.GetInstance().GetStringPreferenceValue("CursorSize", "SMALL");
                                break;
                            case 6: // DEFAULT_ARROW
                                val = "F";
                                break;
                            case 19: // OVERLAPPED_WINDOWS
                                val = "SMALL";
                                break;
                            case 20: // ROUTE_PHI_ENABLED
                                val = "0";
                                break;
                            case 21: // AUTH_FOR_ARCHIVE
                                val = "0";
                                break;
                            case 22: // AUTH_FOR_LOCAL_BURN
                                val = "0";
                                break;
                            default:
                                val = "";
                                break;
                        }
                        // Each text value is single-quoted with embedded quotes doubled. For
                        // example, a'b is written as 'a''b', and a null value is written as ''.
                        values = values + ",'" + (val ?? "").Replace("'", "''") + "'";
                    }

                    // Numeric columns are chosen by index and appended unquoted: index 0 takes the
                    // font size (default 10), indexes 1 to 5 take 1, index 6 takes 3, index 7
                    // takes 4, and any other index takes 0.
                    for (int i = 0; i < CDBurnUtilities.GetInstance().NumCols.Length; i++)
                    {
                        columns = columns + "," + CDBurnUtilities.GetInstance().NumCols[i];
                        int val;
                        switch (i)
                        {
                            case 0: //FONT SIZE
                                val = CDBurnUtilities.GetInstance().GetIntPreferenceValue("FontSize", 10);
                                break;
                            case 1: // EXAM_LIST
                            case 2: // ALERTS
                            case 3: // INFO BUTTONS
                            case 4: // BURN_DISABLED
                            case 5: // REMOTE_PUSH_DISABLED
                                val = 1;
                                break;
                            case 6: //STACKING_STYLE
                                val = 3;
                                break;
                            case 7: //OVERLAPPED_RESIZE_BEHAVIOR (don't use ZOOM to fit)
                                val = 4;
                                break;
                            default:
                                val = 0;
                                break;
                        }
                        values = values + "," + val;
                    }

                    // The insert happens before the backup is taken, so the restored database
                    // still holds the row. That is why dbFixed lets it be inserted only once per
                    // download.
                    conn.Open();
                    string cmdText = "insert into mitra_ae_config (" + columns + ") values (" + values + ")";
                    cmd = new OleDbCommand(cmdText, conn);
                    cmd.ExecuteNonQuery();
                    conn.Close();

                    dbFixed = true;
                }

                File.Copy(src, backup);
                conn.Open();

                // The disc's object refs are loaded into a temporary table, so that the pruning
                // statements can compare against them.
                string query = "create table tmp_object(object_ref integer)";
                if (cmd == null)
                    cmd = new OleDbCommand(query, conn);
                else
                    cmd.CommandText = query;

                cmd.ExecuteNonQuery();

                foreach (ObjectNode node in objectList)
                {
                    cmd.CommandText = "insert into tmp_object(object_ref) values (" + node.Ref + ")";
                    cmd.ExecuteNonQuery();
                }

                // SELECT INTO creates tmp_series from the series of the kept objects, then
                // tmp_study from the studies of those series.
                query = " where object_ref in (select object_ref from tmp_object)";
                cmd.CommandText = "select distinct series_ref into tmp_series  from dosr_object " + query;
                cmd.ExecuteNonQuery();

                query = " where series_ref in (select series_ref from tmp_series)";
                cmd.CommandText = "select distinct study_ref into tmp_study  from dosr_series " + query;
                cmd.ExecuteNonQuery();

                // Rows of objects not on this disc are removed from the location, document and
                // detail tables before dosr_object itself.
                query = " where object_ref not in (select object_ref from tmp_object)";
                cmd.CommandText = "delete from osr_location" + query;
                cmd.ExecuteNonQuery();

                cmd.CommandText = "delete from dosr_object_document" + query;
                cmd.ExecuteNonQuery();

                cmd.CommandText = "delete from dosr_object_detail" + query;
                cmd.ExecuteNonQuery();

                cmd.CommandText = "delete from dosr_object" + query;
                cmd.ExecuteNonQuery();

                // Series and studies, including study locations, that are unrelated to the kept
                // objects are removed next.
                query = " where series_ref not in (select series_ref from tmp_series)";
                cmd.CommandText = "delete from dosr_series" + query;
                cmd.ExecuteNonQuery();

                query = " where study_ref not in (select study_ref from tmp_study)";
                cmd.CommandText = "delete from dosr_study_location" + query;
                cmd.ExecuteNonQuery();

                cmd.CommandText = "delete from dosr_study" + query;
                cmd.ExecuteNonQuery();

                // The three temporary tables are dropped so the next disc's create table and
                // SELECT INTO can run again on the restored database.
                cmd.CommandText = "drop table tmp_object";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "drop table tmp_series";
                cmd.ExecuteNonQuery();

                cmd.CommandText = "drop table tmp_study";
                cmd.ExecuteNonQuery();

                conn.Close();
                // The pruned database is copied as MVF.DAT, then the full database is restored so
                // the next disc prunes from all objects. For example, if disc 1 kept objects A and
                // B, disc 2 with object C would find C already deleted without this restore.
                File.Copy(src, Path.Combine(dest,"MVF.DAT"));
                File.Copy(backup, src, true);
                File.Delete(backup);
            }
            catch (Exception e)
            {
                success = false;
                log.Error("FixAccessDb(): Unable to fixup databse. Error is: ", e);
                // Tries to put the full database back from the backup. A failure here is only
                // logged, and the method still returns false.
                try
                {
                    if (conn != null)
                        conn.Close();
                    if (File.Exists(backup))
                    {
                        File.Copy(backup, src, true);
                        File.Delete(backup);
                    }
                }
                catch (Exception restoreEx)
                {
                    log.Error("FixAccessDb(): Unable to restore database. Error is: ", restoreEx);
                }
            }
            finally
            {
                 // The connection and the shared holder's connection are closed on every path,
                 // including after the success path has closed them already.
                 if (conn != null)
                     conn.Close();
                 CDBurnUtilities.GetInstance().CloseDBConnection();
            }

            return success;
        }
    }
}
