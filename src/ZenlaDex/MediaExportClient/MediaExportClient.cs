/*
 * Lists media export (burn) jobs held by a web service, has the service create or remove them, and
 * downloads a prepared job's volumes over HTTP as ZIP archives that are extracted under a
 * temporary directory. It also keeps a local copy of a viewer package in step with the server's
 * version. Job rows read from the web service are cached in one field that both the listing and
 * the download refresh before use. Progress and cancellation are reported through the shared
 * Notifier, whose progress object is also handed to the lower-level stream reader so byte counts
 * accumulate in one place. A download empties the temporary directory before any volume is
 * fetched, and every ZIP entry is path-checked before it is written.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using ZenlaDex.Framework;
using ZenlaDex.IO;
using ZenlaDex.Pacs.Data;
using ZenlaDex.Pacs.Data.Http;
using ZenlaDex.Pacs.Web.Services.Proxy;
using ZenlaDex.Xml.Serialization;
using log4net;


namespace ZenlaDex.MediaExportClient
{
    /// <summary>
    /// Holds the service endpoints plus tunable buffer, timeout and directory settings; each public
    /// operation builds its own web service proxy or web request from the default login session.
    /// </summary>
    public class MediaExportClient
    {
        private static readonly ILog log = LogManager.GetLogger("ZenlaDex.MediaExportClient.MediaExportClient");

        /// <summary>
        /// Appended to each volume name to form the local archive path, and stripped again to name
        /// the folder the archive is extracted into.
        /// </summary>
        internal const string ZipExtension = ".zip";


        /// <summary>
        /// Default download area under the user's temp path; every volume archive and its extracted
        /// folder are created here.
        /// </summary>
        private string temporaryDirectory = Path.Combine(Path.GetTempPath(), "ImpaxCdExport"); // assume windows
        private const string ViewerVersionFileName = "Viewer.ver";
        /// <summary>
        /// Job and volume tables from the last service fetch; GetBurnExportJobs and
        /// InitiateVolumeDownload each overwrite it before reading, so its content reflects
        /// whichever ran last.
        /// </summary>
        private MediaExportData jobData;
        private readonly Uri pixelDataUri;
        private readonly Uri viewerUri;
        private readonly Uri webUri;
        /// <summary>
        /// Receives download progress and burn cancel notifications; created once in the
        /// constructor and reused for every job.
        /// </summary>
        public ProgressUpdate Notifier { get; private set; }
        /// <summary>
        /// Target of the viewer extraction; UpdateClientViewer deletes this whole directory before
        /// extracting, and only when its path contains "VIEWER" in any case.
        /// </summary>
        public string DicomViewerDirectory { get; set; }
        public string TemporaryDirectory
        {
            get { return temporaryDirectory; }
            set
            {
                // Values outside the system temp path are silently ignored, so setting e.g.
                // "D:\export" leaves the previous directory in place; this keeps the recursive
                // cleanup confined to temp space.
                if (value.StartsWith(Path.GetTempPath()))
                {
                    temporaryDirectory = value;
                }
            }
        }

        /// <summary>
        /// Size in bytes of the copy buffers used for downloads, extraction and fault messages; the
        /// constructor sets 102400.
        /// </summary>
        public int StreamBufferSize { get; set; }
        public int HttpTimeOutInSeconds { get; set; }
        /// <summary>
        /// True only while InitiateVolumeDownload runs; every exit path of that method resets it to
        /// false.
        /// </summary>
        public bool VolumeDownloadInProgress { get; private set; }

        public MediaExportClient(Uri pixelDataServiceUri, Uri viewerServiceUri, Uri webServiceUri)
        {
            // Defaults are set before the argument check, and only the web service address is
            // required; the pixel data and viewer addresses are stored as given and used later by
            // WebRequest.Create.
            HttpTimeOutInSeconds = 1800; // 30 minutes
            StreamBufferSize = 102400; // 100K;
            DicomViewerDirectory = Path.Combine(Path.GetTempPath(), "ImpaxViewer");

            if (webServiceUri == null)
            {
                throw new ArgumentNullException("webServiceUri");
            }

            pixelDataUri = pixelDataServiceUri;
            viewerUri = viewerServiceUri;
            webUri = webServiceUri;
            Notifier = new ProgressUpdate();
        }

        /// <summary>
        /// Delegates recorder discovery to the recorder class using the shared ImapiProvider
        /// instance; the list element type is set by that class.
        /// </summary>
        public ArrayList GetRecorders()
        {
            return MediaExportRecorder.GetRecorderList(ImapiProvider.Instance);
        }

        /// <summary>
        /// The list of burn export jobs as retrieved from the article manager --- get_export_list()
        /// </summary>
        /// <returns>null if failed</returns>
        public BurnExportJob[] GetBurnExportJobs()
        {
            log.Debug("GetBurnExportJobs: Starting method execution");
            try
            {
                // A new proxy is built per call from the default login session and pointed at the
                // configured web service address.
                MediaExportWebService service = new MediaExportWebService(LoginSessionManager.GetDefaultSession());
                service.Url = webUri.ToString();

                // Refreshes the shared job cache; the volume rows read below come from this same
                // snapshot.
                jobData = service.GetMediaExportEntity().MediaExportData;

                //Get all burn jobs, burn volumes, and patient info
                DataRow[] jobRows = jobData.ZENLADEX_BURN_JOB.Select("status like '%'");

                BurnExportJob[] jobs = new BurnExportJob[jobRows.Length];

                // Index into the result array, which is sized to the number of selected job rows
                // so each row fills exactly one slot.
                int i = 0;
                foreach (DataRow job in jobRows)
                {
                    // Volumes are matched to the job by its reference number; the count of matches
                    // becomes NumberOfVolumes.
                    DataRow[] volRows = jobData.ZENLADEX_BURN_VOLUME.Select("burn_job_ref = " + (long)job["burn_job_ref"]);

                    jobs[i] = new BurnExportJob
                                  {
                                      BurnJobRef = (long) job["burn_job_ref"],
                                      Status = (string) job["status"]
                                  };
                    if (job["logo_filename"] != DBNull.Value)
                    {
                        jobs[i].LogoFilename = (string)job["logo_filename"];
                    }
                    jobs[i].Identifier = (string) job["identifier"];
                    jobs[i].NumberOfVolumes = volRows.Length;
                    // Starts at zero and accumulates each volume's file_size below; for volumes of
                    // 600 and 400 the total becomes 1000.
                    jobs[i].TotalJobSize = 0; // The sum of the size of each volume

                    object errorMessage = job["error_message"];
                    if (errorMessage == DBNull.Value)
                    {
                        jobs[i].ErrorMessage = null;
                    }
                    else
                    {
                        jobs[i].ErrorMessage = (string)errorMessage;
                    }

                    foreach (DataRow volume in volRows)
                    {
                        jobs[i].TotalJobSize += (int) volume["file_size"];
                    }
                    // Flags are stored as text and only an exact "T" counts as true; any other
                    // value, including "t", yields false.
                    jobs[i].IncludeViewer = (string)job["include_viewer"] == "T";
                    jobs[i].IncludeReports = (string)job["include_reports"] == "T";
                    if (job["site"] != DBNull.Value)            jobs[i].Site = (string) job["site"];
                    if (job["department"] != DBNull.Value)      jobs[i].Department = (string) job["department"];
                    if (job["technical_contact"] != DBNull.Value) jobs[i].TechnicalContact = (string) job["technical_contact"];
                    if (job["technical_phone_email"] != DBNull.Value) jobs[i].TechnicalPhoneEmail = (string) job["technical_phone_email"];
                    if (job["clinical_contact"] != DBNull.Value) jobs[i].ClinicalContact = (string)job["clinical_contact"];
                    if (job["clinical_phone_email"] != DBNull.Value) jobs[i].ClinicalPhoneEmail = (string) job["clinical_phone_email"];
                         
                    i++;
                }
                return jobs;
            }
            catch (Exception e)
            {
                log.Error("GetBurnExportJobs: could not get job list.", e);
            }
            log.Debug("GetBurnExportJobs: Completing method execution");
            // Reached only when an exception was caught above, so callers must treat null as a
            // failed fetch rather than as an empty job list.
            return null;
        }

        /// <summary>
        /// Remove the list of jobs from the database having the given jobRef values
        /// </summary>
        /// <param name="burnJobRefs">array of jobRef to delete - foreign keys (delete cascade) will take care of removing dependent data.</param>
        public bool RemoveBurnJobs(long[] burnJobRefs)
        {
            // An empty array returns success without contacting the service.
            if (burnJobRefs.Length==0)
            {
                return true;
            }
            log.Debug("RemoveBurnJobs: Removing " + burnJobRefs.Length + " burn jobs");
            MediaExportWebService service = new MediaExportWebService(LoginSessionManager.GetDefaultSession());
            service.Url = webUri.ToString();

            // The service result is returned directly; exceptions from the call are not caught
            // here and reach the caller.
            return service.RemoveBurnJobs(burnJobRefs);
        }

        /// <summary>
        /// Create a new job and split it into volumes of at most the media's capacity, if it has one. 
        /// Creates a job and stores it in the database. Substitute for the Create CD button in Impax Web clients.
        /// </summary>
        /// <returns>Success</returns>
        public bool PrepareVolumes(MediaExportItemIdentifier[] dicom_elements, bool include_viewer,
                                                          bool include_reports, bool split_patients,
                                                          string site_name, string department_name, string clinical_contact,
                                                          string clinical_phone_email, string technical_contact,
                                                          string technical_phone_email, string help_message, 
                                                          string logo_filename, 
                                                          CultureInfo culture,
                                                          int mediaCapacityInKBytes,
                                                          string selectedLanguage,
                                                          string cjkRepresentation)
        {
            log.Debug("PrepareVolumes: starting method execution.  dicom elements: " + dicom_elements.Length);
            // Packs every argument into one request object; the server does the splitting into
            // volumes of at most MediaCapacityInKb.
            MediaExportPrepareVolumesParameters request = new MediaExportPrepareVolumesParameters
                                        {
                                            ItemIdentifiers = dicom_elements,
                                            IncludeViewer = include_viewer,
                                            IncludeReports = include_reports,
                                            SplitPatients = split_patients,
                                            MediaCapacityInKb = mediaCapacityInKBytes,
                                            LanguageName = selectedLanguage,
                                            SiteName = site_name,
                                            DepartmentName = department_name,
                                            ClinicalContact = clinical_contact,
                                            ClinicalPhoneEmail = clinical_phone_email,
                                            TechnicalContact = technical_contact,
                                            TechnicalPhoneEmail = technical_phone_email,
                                            HelpMessage = help_message,
                                            LogoFilename = logo_filename,
                                            CjkRepresentation = cjkRepresentation
                                        };

            // The proxy is built outside the try block, so only a failure of the service call
            // itself is turned into false.
            MediaExportWebService service = new MediaExportWebService(LoginSessionManager.GetDefaultSession());
            service.Url = webUri.ToString();

            try
            {
                bool result = service.PrepareVolumes(request);

                log.Debug("PrepareVolumes: Method execution has completed successfully");

                return result;
            }
            catch (Exception e)
            {
                log.Error("PrepareVolumes: Method call to PrepareVolumes() has failed", e);
                // Any service exception is logged and reported as false, the same value the
                // service can return for an unsuccessful preparation.
                return false;
            }
        }


        /// <summary>
        /// Downloads the indicated export job in its entirety.  
        /// Each volume is downloaded one at a time. 
        /// Each volume is a separate ZIP file containing a series of dcm files.
        /// The zip is downloaded, then it is unzipped.  This repeats for each volume.
        /// The job settings stored on the server are copied into the given request.
        /// </summary>
        /// <returns>Directory of the last unzipped volume, or an empty string if no volume was downloaded.</returns>
        public string InitiateVolumeDownload(long jobRef, MediaExportPrepareVolumesParameters request)
        {
            // Set first so the flag is visible for the whole run, including the early failure
            // return below.
            VolumeDownloadInProgress = true;

            string burnFileDirectory = "";
            log.Debug("InitiateVolumeDownload: Starting method execution");

            try
            {
                // Empties the download area before anything is fetched, which also creates it when
                // missing so the volume archives have a place to be written.
                CleanUpTempDirectory();

                MediaExportWebService service = new MediaExportWebService(LoginSessionManager.GetDefaultSession());
                service.Url = webUri.ToString();
                // Reloads the job tables so the status check and volume list below use current
                // data instead of an earlier listing.
                jobData = service.GetMediaExportEntity().MediaExportData;
            }
            catch (Exception e)
            {
                // On a failed start the listener gets a Failed cancel followed by a Completed
                // progress update, the same pair the main path ends with.
                log.Error("InitiateVolumeDownload: Job ref " + jobRef + " could not be started", e);
                Notifier.NotifyBurnCancel(jobRef, CancelReason.Failed);
                Notifier.UpdateDownloadProgress(new DownloadProgressInfo { DownloadStatus = DownloadStatus.Completed, BurnJobRef = jobRef });
                VolumeDownloadInProgress = false;
                return burnFileDirectory;
            }

            // One progress object is reused for all volumes and passed down to the stream reader,
            // which updates its byte counts during each download.
            DownloadProgressInfo progress = new DownloadProgressInfo
                                                {
                                                    DownloadStatus = DownloadStatus.Downloading,
                                                    TotalBytes = 0,
                                                    NumberOfVolumes = 0,
                                                    VolumePosition = 0
                                                };

            //get the size of each volume to get an idea of the download status: volumePosition is the current download position, total size is the combined size of all volumes
            log.Debug("InitiateVolumeDownload: calculating total size and number of volumes");
            // Totals are computed up front so listeners know the full size before any bytes
            // arrive; two volumes of 600 and 400 give TotalBytes 1000 and NumberOfVolumes 2.
            DataRow[] volRows = jobData.ZENLADEX_BURN_VOLUME.Select("burn_job_ref = " + jobRef);
            foreach (DataRow volume in volRows)
            {
                progress.TotalBytes += (int)volume["file_size"];
                progress.NumberOfVolumes++;
            }
            log.Debug("InitiateVolumeDownload: found volumes: " + progress.NumberOfVolumes);

            log.Debug("InitiateVolumeDownload: updating download progress");
            // First progress report of the job, sent before its status is checked.
            Notifier.UpdateDownloadProgress(progress);
            log.Debug("InitiateVolumeDownload: attempting to download volume with jobRef: " + jobRef);
            try
            {
                string jobRefSelect = "burn_job_ref = " + jobRef;
                // If no job row matches, indexing the first row throws and the catch below reports
                // a Failed cancel.
                DataRow[] jobRows = jobData.ZENLADEX_BURN_JOB.Select(jobRefSelect);
                // Only a job in the PREPARED state is downloaded; any other status sends a
                // NotPrepared cancel, and the method still ends with a Completed update and
                // returns an empty string.
                if ((string) jobRows[0]["status"] != "PREPARED")
                {
                    // This may be an old job, or another process has deleted it from the database.
                    log.Debug("InitiateVolumeDownload: job_burn_ref " + jobRef + " is not prepared. Download and burn of this job is being cancelled");
                    Notifier.NotifyBurnCancel(jobRef, CancelReason.NotPrepared);
                }
                else
                {
                    // Re-selects the volumes with the same filter as the size calculation, so the
                    // loop sees the same rows from the same snapshot.
                    volRows = jobData.ZENLADEX_BURN_VOLUME.Select(jobRefSelect);

                    // The job data is originally in the jobRows
                    request.MediaCapacityInKb = (int)jobRows[0]["media_capacity"];
                    request.IncludeViewer  = (string)jobRows[0]["include_viewer"] == "T";
                    request.IncludeReports = (string)jobRows[0]["include_reports"] == "T";
                    if (jobRows[0]["site"] != DBNull.Value) request.SiteName = (string)jobRows[0]["site"];
                    if (jobRows[0]["department"] != DBNull.Value) request.DepartmentName = (string)jobRows[0]["department"];
                    if (jobRows[0]["technical_contact"] != DBNull.Value) request.TechnicalContact = (string)jobRows[0]["technical_contact"];
                    if (jobRows[0]["technical_phone_email"] != DBNull.Value) request.TechnicalPhoneEmail = (string)jobRows[0]["technical_phone_email"];
                    if (jobRows[0]["clinical_contact"] != DBNull.Value) request.ClinicalContact = (string)jobRows[0]["clinical_contact"];
                    if (jobRows[0]["clinical_phone_email"] != DBNull.Value) request.ClinicalPhoneEmail = (string)jobRows[0]["clinical_phone_email"];
                    if (jobRows[0]["help_message"] != DBNull.Value) request.HelpMessage = (string)jobRows[0]["help_message"];
                    // Unlike the optional fields this column is read without a null check, so a
                    // null value makes the cast throw and the job fails.
                    request.LanguageName = (string)jobRows[0]["language_name"]; // As downloaded
                    if (jobRows[0]["logo_filename"] != DBNull.Value) request.LogoFilename = (string)jobRows[0]["logo_filename"];


                    // Identifies the job in every progress update sent from here on.
                    progress.BurnJobRef = jobRef;
                    progress.Identifier = (string)jobRows[0]["identifier"];

                    // Volumes are processed strictly one after another: download, report
                    // VolumeCompleted, then extract, before the next one starts.
                    foreach (DataRow volume in volRows)
                    {
                        // The position counts from one, so with two volumes listeners see
                        // positions 1 and 2; the byte count is reset for each volume.
                        progress.VolumePosition++;
                        progress.BytesDownloaded = 0;
                        progress.DownloadStatus = DownloadStatus.Downloading;

                        // Returns the local archive path on success or null on any failure; the
                        // volume_id column becomes the local file name.
                        string zipFile = DownloadVolume((string) volume["file_path"], (string) volume["signature"],
                                                        (long) volume["storage_ae_ref"],
                                                        (string) volume["volume_id"], progress);

                        if (zipFile != null)
                        {
                            log.Debug("InitiateVolumeDownload: retrieved volume");
                            progress.DownloadStatus = DownloadStatus.VolumeCompleted;
                            Notifier.UpdateDownloadProgress(progress);
                            // Extracts into a folder named after the archive, inside the temporary
                            // directory.
                            string downloadPath = UnzipVolume(zipFile);
                            // Overwritten on every volume, so only the last extracted folder is
                            // returned, with a trailing backslash.
                            burnFileDirectory = downloadPath + "\\";
                        }
                        else
                        {
                            // Stops the whole job at the first volume that cannot be fetched;
                            // later volumes are skipped, and the return value still holds the
                            // folder of the last volume extracted before the failure, or an empty
                            // string.
                            throw new ApplicationException("Failed to get volume (id: '" + (string) volume["volume_id"] +
                                                           "') from server.");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures from any step, including extraction and path checks, end here and are
                // reported as Failed.
                log.Error("InitiateVolumeDownload: Job ref " + jobRef + " did not complete successfully", e);
                Notifier.NotifyBurnCancel(jobRef, CancelReason.Failed);
            }

            // Always sent at the end, so every run that gets past the initial fetch finishes with
            // a Completed update whether it succeeded, was not prepared or failed.
            progress.DownloadStatus = DownloadStatus.Completed;
            Notifier.UpdateDownloadProgress(progress);
            VolumeDownloadInProgress = false;
            return burnFileDirectory;
        }

        /// <summary>
        /// Fetches one volume archive into the temporary directory as volumeName plus ".zip";
        /// returns that path on success, or null after removing any partial file.
        /// </summary>
        private string DownloadVolume(string filePath, string signature, long aeRef, string volumeName,
                                      DownloadProgressInfo progress)
        {
            log.Debug("DownloadVolume: sending volume request: " + volumeName);

            bool result = false;

            //volume on local filesystem
            string volumePath = Path.Combine(TemporaryDirectory, volumeName) + ZipExtension;

            // Errors from building, sending or reading the request are logged and leave the result
            // false, so the caller sees only a null path.
            try
            {
                WebRequest request = SendVolumeWebRequest(filePath, signature, aeRef);
                result = GetVolumeWebResponse(request, volumePath, progress);
            }
            catch (Exception e)
            {
                log.Error("DownloadVolume: Volume download request (PixelDataHttpService) failed", e);
            }

            if (!result)
            {
                // Removes a partly written archive so no incomplete file is later mistaken for a
                // full download; a failed delete is only logged.
                if (File.Exists(volumePath))
                    try
                    {
                        File.Delete(volumePath);
                    }
                    catch (Exception e)
                    {
                        log.Error("DownloadVolume: Unable to delete file " + volumePath + "Exception is", e);
                    }
                // Null signals failure to InitiateVolumeDownload, which then stops the job.
                volumePath = null;
            }

            return volumePath;
        }

        /// <summary>
        /// Builds the XML body asking the pixel data service for one stored file, then posts it
        /// through SendWebRequest.
        /// </summary>
        private WebRequest SendVolumeWebRequest(string filePath, string signature, long aeRef)
        {
            log.Debug("SendVolumeWebRequest: sending request");
            WebRequest request = WebRequest.Create(pixelDataUri);

            // The storage reference, file path and per-file signature all come from the volume
            // row; the session's authentication ticket goes inside the body, and SendWebRequest
            // also adds it as a header.
            PixelDataRequest reqObj = new PixelDataRequest
                                          {
                                              Common =
                                                  new PixelDataRequest.RequestCommon
                                                      {
                                                          LocationProtocol =
                                                              new LocationProtocol
                                                                  {
                                                                      AeRef = aeRef,
                                                                      FileName = filePath,
                                                                      ClusterId = "LOCALCLUSTER",
                                                                      FileAuthorization = signature
                                                                  },
                                                          UserAuthentication =
                                                              LoginSessionManager.GetDefaultSession().
                                                                  GetAuthenticationTicket(),
                                                          Action = "get_object",
                                                          KeepFileOpen = true,
                                                          CloseFileList = "1"
                                                      }
                                          };

            // The request object is serialized to XML and sent as UTF-8 by SendWebRequest.
            string xml = SerializationHelper.ToXml(reqObj);

            log.Debug("SendVolumeWebRequest: Submitting PixelDataService request for file: " + filePath);

            return SendWebRequest(request, xml);
        }


        /// <summary>
        /// Reads the response to a posted volume request into a new file at volumePath, delegating
        /// parsing and progress reporting to the data protocol reader; returns that reader's
        /// success flag, while exceptions propagate to DownloadVolume.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private bool GetVolumeWebResponse(WebRequest webRequest, string volumePath, DownloadProgressInfo progress)
        {
            log.Debug("GetVolumeWebResponse: getting volume request response");
            bool result;
            WebResponse webResponse = null;
            Stream responseStream = null;
            FileStream zipFileStream = null;
            try
            {
                webResponse = webRequest.GetResponse();
                responseStream = webResponse.GetResponseStream();

                // An existing file is deleted first because the stream below is opened with
                // CreateNew, which throws if the file exists.
                if (File.Exists(volumePath))
                    File.Delete(volumePath);

                zipFileStream = new FileStream(volumePath, FileMode.CreateNew);

                // The reader gets both streams, the notifier, the shared progress object and the
                // buffer size, so byte progress is reported while data is copied.
                MediaExportDataProtocol recd = new MediaExportDataProtocol(responseStream, zipFileStream, Notifier, progress, StreamBufferSize);

                // A false result carries a reason in ErrorString, logged below; the partial file
                // is removed later by DownloadVolume.
                result = recd.ReadData();

                if (!result)
                {
                    log.Error("GetVolumeWebResponse: " + recd.ErrorString);
                }
            }
            finally
            {
                // All three resources are closed in finally so the file and connection are
                // released even when reading throws.
                if (responseStream != null)
                    responseStream.Close();

                if (zipFileStream != null)
                    zipFileStream.Close();

                if (webResponse != null)
                    webResponse.Close();    
            }

            return result;
        }

        /// <summary>
        /// Extracts a volume archive into a sibling folder named after it and returns that folder's
        /// path, keeping the entries' relative directory layout.
        /// </summary>
        private string UnzipVolume(string zipFilePath)
        {
            log.Debug("UnzipVolume(): unzipping volume: " + zipFilePath);
            FileInfo zipFileInfo = new FileInfo(zipFilePath);
            // Strips the ".zip" suffix by length; for "V001.zip" this yields "V001", so the folder
            // becomes the temporary directory plus "V001".
            string potentialUnzippedFilename = zipFileInfo.Name.Substring(0, zipFileInfo.Name.Length - ZipExtension.Length);
            string tempFolderPath = Path.Combine(Path.GetDirectoryName(zipFilePath), potentialUnzippedFilename);

            // The archive is opened outside the try block; if opening fails no stream exists to
            // close and the exception reaches the caller.
            ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(zipFilePath));
            // ReSharper disable PossibleNullReferenceException (.............. Microsoft.Reliability : 'zipInputStream' may be null on some code paths before its use)
            try
            {
                // create the target directory if it does not exist
                Directory.CreateDirectory(tempFolderPath);

                // extract all the files from the zip file back to the TemporaryFolderPath while maintaining their directory structure
                ZipEntry entry;
                // Entries are read in archive order; each entry's data is read from the same
                // stream until Read returns zero.
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    // A fresh buffer of StreamBufferSize bytes is allocated for each entry.
                    byte[] buffer = new byte[StreamBufferSize];
                    string filename = Path.Combine(tempFolderPath, entry.Name);
                    // Checked before any directory or file is created, so an entry that resolves
                    // outside the target folder stops extraction with an exception.
                    EnsureInsideDirectory(filename, tempFolderPath, entry.Name);

                    // create all the sub directories if they don't exist
                    if (!Directory.Exists(Path.GetDirectoryName(filename)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filename));
                    }

                    // if the entry name is not empty (directory), write the file
                    if (!entry.IsDirectory)
                    {
                        // FileMode.Create overwrites a file of the same name written by an earlier
                        // entry.
                        using (BinaryWriter writer = new BinaryWriter(File.Open(filename, FileMode.Create)))
                        {
                            int read;
                            while ((read = zipInputStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                writer.Write(buffer, 0, read);
                            }
                        }
                    }
                }
            }
            finally
            {
                zipInputStream.Close();
            }
            // The folder path is returned without a trailing separator; the caller appends a
            // backslash.
            return tempFolderPath;
            // ReSharper restore PossibleNullReferenceException
        }


        /// <summary>
        /// Throws InvalidDataException when path, once fully resolved, does not lie under
        /// directory; used by both extraction methods on every entry before writing.
        /// </summary>
        private static void EnsureInsideDirectory(string path, string directory, string entryName)
        {
            // A separator is appended to the resolved directory so a sibling that only shares a
            // prefix does not pass; with target "C:\t\vol1", the path "C:\t\vol1x\a.dcm" fails
            // because it does not start with "C:\t\vol1\".
            string fullDirectory = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // The comparison ignores case, which matches case-insensitive Windows paths and the
            // upper-cased names used for viewer files.
            if (!fullPath.StartsWith(fullDirectory, StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidDataException("Archive entry '" + entryName + "' lies outside the target directory.");
            }
        }

        /// <summary>
        /// Turns the given request into a POST carrying the UTF-8 body plus session and request id
        /// headers, writes the body and returns the request so the caller can read the response.
        /// </summary>
        private WebRequest SendWebRequest(WebRequest webRequest, string requestBody)
        {
            webRequest.Method = "POST";
            webRequest.Timeout = HttpTimeOutInSeconds * 1000;
            // The request id is a millisecond timestamp joined with the request object's hash
            // code, so ids sent within the same millisecond still tend to differ.
            String messageId = String.Format("{0:yyyyMMddHHmmssfff}-{1}", DateTime.Now, webRequest.GetHashCode());

            LoginSession session = LoginSessionManager.GetDefaultSession();

            // Both headers must be added before the request stream is opened, since headers cannot
            // be changed once the body is being written.
            webRequest.Headers.Add("ZenlaDex", session.AuthenticationTicket);
            webRequest.Headers.Add("Quatenex-Http-Request-Id", messageId);
            //Continue Time out Infinity for this would be 
            webRequest.Timeout = -1;
            //Message
            byte[] requestByteArray = Encoding.UTF8.GetBytes(requestBody);
            // ContentLength is the byte count of the encoded body, not its character count, and is
            // set before GetRequestStream.
            webRequest.ContentLength = requestByteArray.Length;
            Stream reqStrm = webRequest.GetRequestStream();
            try
            {
                reqStrm.Write(requestByteArray, 0, requestByteArray.Length);
            }
            finally
            {
                // Closing the stream finishes the body; the response is requested later by the
                // caller.
                reqStrm.Close();
            }

            return webRequest;
        }

        //remove all files and directories from the temp export directory, or create it if it does not exist
        public void CleanUpTempDirectory()
        {
            // Only the top level is walked: subdirectories are deleted recursively, then files,
            // and a failure on one item is logged without stopping the rest.
            if (Directory.Exists(TemporaryDirectory))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(TemporaryDirectory);
                foreach (DirectoryInfo directories in directoryInfo.GetDirectories())
                {
                    try
                    {
                        directories.Delete(true);
                    }
                    catch (Exception e)
                    {
                        log.Error("CleanUpTempDirectory: Could not delete directory '" + directories.FullName + "'.", e);
                    }
                }

                foreach (FileInfo fileInfo in directoryInfo.GetFiles())
                {
                    try
                    {
                        fileInfo.Delete();
                    }
                    catch (Exception e)
                    {
                        log.Error("CleanUpTempDirectory: Could not delete file '" + fileInfo.FullName + "'.", e);
                    }
                }
            }
            else
            {
                // Creating the directory when it is missing leaves it ready for the download that
                // follows.
                Directory.CreateDirectory(TemporaryDirectory);
            }
        }

        #region CD Viewer Code

        /// <summary>
        /// Sends the installed viewer version, saves any returned package to a temp ZIP and
        /// installs it; every failure is logged and none reaches the caller.
        /// </summary>
        public void DownloadCDViewer()
        {
            string viewerPath;
            string viewerVersion;

            try
            {
                // Order matters: the request reads the installed version file before
                // UpdateClientViewer can replace the viewer directory.
                WebRequest viewerRequest = SendViewerWebRequest();
                viewerPath = GetViewerWebResponse(viewerRequest, out viewerVersion);
                UpdateClientViewer(viewerPath, viewerVersion);
            }
            catch (Exception e)
            {
                log.Error("DownloadCDViewer: Unable to verify/retrieve Viewer Files from App Server", e);
            }
        }

        /// <summary>
        /// Posts a VIEWER download request carrying the installed version, which is an empty string
        /// when no version file exists.
        /// </summary>
        private WebRequest SendViewerWebRequest()
        {
            log.Debug("SendViewerWebRequest: sending viewer request");
            WebRequest request = WebRequest.Create(viewerUri);

            FileDownloadRequest reqObj = new FileDownloadRequest
                                             {
                                                 Type = "VIEWER",
                                             };

            //set viewer version to the currently installed one
            string viewerVersion = GetCurrentViewerVersion();

            // The version comes from GetCurrentViewerVersion, so a missing or empty version file
            // sends an empty version.
            reqObj.FileVersion = viewerVersion;
            log.Debug("SendViewerWebRequest: current viewer version: " + viewerVersion);

            string xml = SerializationHelper.ToXml(reqObj);

            log.Debug("SendViewerWebRequest: Submitting FileDownloadService request. Xml string is: " + xml);

            return SendWebRequest(request, xml);
        }

        /// <summary>
        /// Returns the path of a newly written temp ZIP and sets viewerVersion from a response
        /// header; returns an empty path when the service reports an error or sends no package.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private string GetViewerWebResponse(WebRequest webRequest, out string viewerVersion)
        {
            // Empty defaults mean a failed or empty response leads UpdateClientViewer to skip
            // installing.
            string viewerPath = "";
            viewerVersion = "";

            WebResponse webResponse = null;
            Stream responseStream = null;
            FileStream zipFileStream = null;
            try
            {
                log.Debug("GetViewerWebResponse: handling viewer response");
                // ContentLength can be -1 when the server sends no length; that value fails both
                // length checks below, so nothing is read.
                webResponse = webRequest.GetResponse();
                long responseLength = webResponse.ContentLength;
                // Check the request status code
                if ("0" != webResponse.Headers.Get("Request-Status-Code"))
                {
                    //If the request status code is not 0 then we get a proper fault message as a result in the contents which we can parse and log.
                    string fault = "";
                    // The fault body is read only when it is known and smaller than the buffer; a
                    // single Read may return fewer bytes, and only those are decoded.
                    if (responseLength > 0 && responseLength < StreamBufferSize)
                    {
                        responseStream = webResponse.GetResponseStream();
                        byte[] buffer = new byte[StreamBufferSize];

                        // read out all the info.
                        int count = responseStream.Read(buffer, 0, (int)responseLength);
                        fault = Encoding.UTF8.GetString(buffer, 0, count);
                    }

                    // Any status other than "0", including a missing header, ends here with an
                    // empty path after logging.
                    log.Info("GetViewerWebResponse: Service Response to download Viewer package was not successful. " + fault);

                    // on the server it is rare, exceptionally rare that a gateway timeout exception etc occurs and no HCException is raised. in that case the current client behaviour was to simply continue displaying studies untill the user selected one, and trying to show it and failing with a message box exception that looked like a core dump. So it seems a sensible precaution, to check the status code before attempting to load up the payload into the response as a download package. 
                    return "";
                }

                // The version of the attached package comes from this header; when it is missing
                // or the body is empty, no file is written.
                viewerVersion = webResponse.Headers.Get("Quatenex-Http-Attached-Viewer");
                if (!string.IsNullOrEmpty(viewerVersion) && responseLength > 0)
                {
                    // A timestamped name under the temp path keeps each download distinct, and the
                    // temp location lets UpdateClientViewer delete it afterwards.
                    string fileName = string.Format("viewer_{0:yyyy-MM-dd-HH-mm-ss-fffff}.zip", DateTime.Now);
                    viewerPath = Path.Combine(Path.GetTempPath(), fileName);
                    // CreateNew throws if a file of that name already exists.
                    zipFileStream = new FileStream(viewerPath, FileMode.CreateNew);
                    byte[] buffer = new byte[StreamBufferSize];

                    /*********************************/
                    /* read all data from stream	 */
                    /*********************************/
                    responseStream = webResponse.GetResponseStream();
                    // Copies until the advertised length has been received or the stream ends
                    // early, in which case the file is left short.
                    long bytesLeft = responseLength;
                    while (bytesLeft > 0)
                    {
                        int size = responseStream.Read(buffer, 0, buffer.Length);
                        // A zero-length read means the server closed the stream before the
                        // advertised length arrived.
                        if (size <= 0)
                            break;
                        zipFileStream.Write(buffer, 0, size);
                        bytesLeft -= size;
                    }
                }
            }
            finally
            {
                // Closed in finally so the ZIP file is complete and released before
                // UpdateClientViewer opens it.
                if (zipFileStream != null)
                    zipFileStream.Close();

                if (responseStream != null)
                    responseStream.Close();

                if (webResponse != null)
                    webResponse.Close();
            }

            log.Debug("GetViewerWebResponse: viewer path: " + viewerPath);
            return viewerPath;
        }

        /// <summary>
        /// Replaces the viewer directory with the contents of the downloaded ZIP and records the
        /// new version; the temp ZIP is deleted afterwards in all cases.
        /// </summary>
        private void UpdateClientViewer(string viewerPath, string viewerVersion)
        {
            log.Debug("UpdateClientViewer: updating the viewer");
            try
            {
                // Proceeds only with a real path (an empty string fails the length test), a
                // non-empty version and a viewer directory whose path contains "VIEWER", which
                // bounds the recursive delete below.
                if (viewerPath.Length > 3 &&
                    viewerVersion.Length > 0 &&
                    DicomViewerDirectory.IndexOf("VIEWER", StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    //remove any old directories/files
                    if (Directory.Exists(DicomViewerDirectory))
                        Directory.Delete(DicomViewerDirectory, true);

                    //unzip the viewer to the vieweer directory
                    UnzipViewer(viewerPath);

                    //... and save the version to the viewer.ver file
                    log.Debug("UpdateClientViewer: writing viewer.ver file");
                    // The version file is written after extraction, so an extraction that throws
                    // leaves no version file and the next request sends an empty version.
                    string viewerVersionFile = Path.Combine(DicomViewerDirectory, ViewerVersionFileName);
                    StreamWriter writer = File.CreateText(viewerVersionFile);
                    writer.WriteLine(viewerVersion);
                    writer.Close();
                }
                else
                {
                    log.Info("UpdateClientViewer: Viewer is up to date or info is not valid. Viewer will not be updated");
                }
            }
            catch (Exception e)
            {
                // Failures are logged only; the partly replaced directory stays as it is.
                log.Error("UpdateClientViewer: Unable to Update viewer with files returned by service", e);
            }
            finally
            {
                // Cleanup on the temp viewer zip
                if (File.Exists(viewerPath) && viewerPath.StartsWith(Path.GetTempPath()))
                    File.Delete(viewerPath);
            }
        }

        /// <summary>
        /// Reads the first line of the version file in the viewer directory, returning an empty
        /// string when the file is missing or empty.
        /// </summary>
        private string GetCurrentViewerVersion()
        {
            string viewerVersionFile = Path.Combine(DicomViewerDirectory, ViewerVersionFileName);
            string viewerVersion = "";

            // A missing file means no viewer is installed yet.
            if (File.Exists(viewerVersionFile))
            {
                StreamReader stream = new StreamReader(viewerVersionFile);
                viewerVersion = stream.ReadLine();
                stream.Close();
                // ReadLine returns null for an empty file, which is mapped to the empty string.
                if (viewerVersion == null)
                {
                    viewerVersion = "";
                }
            }
            return viewerVersion;
        }

        /// <summary>
        /// Extracts the viewer ZIP into DicomViewerDirectory, upper-casing each entry name and
        /// checking each resulting path before writing.
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        private void UnzipViewer(string zipFilePath)
        {
            log.Debug("UnzipViewer: unzipping viewer");
            // Opened outside the try block, so a failure to open reaches UpdateClientViewer's
            // catch.
            ZipInputStream zipInputStream = new ZipInputStream(File.OpenRead(zipFilePath));
            // ReSharper disable PossibleNullReferenceException (.............. Microsoft.Reliability : 'zipInputStream' may be null on some code paths before its use)
            try
            {
                // create the target directory if it does not exist
                Directory.CreateDirectory(DicomViewerDirectory);

                // extract all the files from the zip file back to the viewer root while maintaining their directory structure
                ZipEntry entry;
                while ((entry = zipInputStream.GetNextEntry()) != null)
                {
                    byte[] buffer = new byte[StreamBufferSize];
                    // Entry names are upper-cased with the invariant culture, so "bin/app.exe" is
                    // written as "BIN/APP.EXE".
                    string filename = Path.Combine(DicomViewerDirectory, entry.Name.ToUpper(CultureInfo.InvariantCulture));
                    // The check passes the original entry name only for the error message; the
                    // path tested is the upper-cased one.
                    EnsureInsideDirectory(filename, DicomViewerDirectory, entry.Name);

                    // create all the sub directories if they don't exist
                    if (!Directory.Exists(Path.GetDirectoryName(filename)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filename));
                    }

                    // if the entry name is not empty (directory), write the file
                    if (!entry.IsDirectory)
                    {
                        // FileMode.Create replaces any file of the same name, so two entries whose
                        // names differ only by case end as one file holding the later entry.
                        using (FileStream writer = new FileStream(filename, FileMode.Create))
                        {
                            int read;
                            while ((read = zipInputStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                writer.Write(buffer, 0, read);
                            }
                        }
                    }
                }
            }
            finally
            {
                zipInputStream.Close();
            }
            // ReSharper restore PossibleNullReferenceException
        }

        #endregion
    }
}
