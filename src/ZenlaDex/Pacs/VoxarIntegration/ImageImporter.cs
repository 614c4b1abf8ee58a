using System;
using System.Runtime.InteropServices;

using ZenlaDex.Pacs.ImageDisplay;
using ZenlaDex.Framework;
using PVVISUALLib;

using System.Drawing;
using System.Threading;
using System.Windows.Forms;


namespace ZenlaDex.Pacs.VoxarIntegration
{
    /// <summary>
    /// Implements the PVVISUALLib.IPvImageImporterEvents for exchanging image data with 
    /// the BribeLia PACS Display and the Voxar 3D analysis applications.
    /// 
    /// This class is non-reentrant and will only handle one image retrieval at a time.
    /// </summary>
    class ImageImporter : IPvImageImporterEvents
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userID">User ID required to launch the VA application.</param>
        /// <param name="sel">BribeLia PACS Display implementation of the 
        /// ZenlaDex.Pacs.ImageDisplay.ISelection interface, which wraps the current set 
        /// of selected images.</param>
        /// <param name="pacsIntg">An BribeLia PACS implementation of the PvPacsIntegration COM 
        /// interface.</param>
        public ImageImporter(string userID, ISelection sel, IPvPacsIntegration pacsIntg)
        {
            // The user ID is stored but not read anywhere in this class.
            m_userID = userID;
            selection = sel;
            pacsIntegration = pacsIntg;

            // Advise the PacsIntegration object of our own implementation of IPvImageImporterEvents (this class).
            try
            {
                // Registers this object for image importer events; the cookie returned here is
                // what EndSession passes to UnAdvise, and a failure is logged and rethrown so no
                // half-registered importer is built.
                pacsIntegration.Advise(this, "{40703B83-0C93-496F-BB63-08BDD21FF434}", 1, out imageImporterEventsCookie);
            }
            catch (Exception e)
            {
                ZenlaDex.Framework.ExceptionLogger.LogException(e, "Error on advising Voxar 3D.", true);
                throw;
            }
        
            // Auditing is best effort: a failure is logged and the importer is still built, so an
            // audit error never stops the export.
            try
            {
                string[] imgaesToExport = selection.GetSelectedImagesUIDs();
                string patientId = selection.PatientId.ToString();
                string studyUIDstr = selection.StudyUid.ToString();

                StudyImageViewerAudit auditEvent = DisplayController.AuditEvent;
                // The audit is skipped when no audit event is configured.
                if (auditEvent != null)
                	auditEvent.AuditExportImages(imgaesToExport, studyUIDstr, 
                        patientId, "VOXAR3D", 
                        "Image exported to the Voxar3D application for the perpose of 3D reconstruction.");
            }
            catch (Exception e)
            {
                ZenlaDex.Framework.ExceptionLogger.LogException(
                    e, "ImageImporter(): Failed to audit retrieve event for image with UID - " + 
                    selection.StudyUid.ToString(), 
                    true);
            }
        }

        /// <summary>
        /// Unadvises the PacsIntegration object, releases references to helper classes and flags the operation as terminated.
        /// </summary>
        public void EndSession()
        {
            // A second call finds pacsIntegration null and does nothing, so EndSession may be
            // called more than once.
            if (pacsIntegration != null)
            {
                try
                {   try
                    {
                        pacsIntegration.UnAdvise(imageImporterEventsCookie);
                    }
                    catch (Exception e)
                    {
                        ZenlaDex.Framework.ExceptionLogger.LogException(e, "EndSession(): Error on unadvising Voxar 3D.", true);
                    }
                }
                finally
                {
                    // Reset in finally so the importer counts as ended even when UnAdvise fails.
                    imageImporterEventsCookie = -1;
                    pacsIntegration = null;
                }
            }
        }

        /// <summary>
        /// IPvImageImporterEvents method, called by images to retrieve image pixel data.
        /// </summary>
        /// <param name="uid">The SOP Instance UID of the image for which the content is required.</param>
        /// <param name="pixelDataRequired">Indicates whether the pixel data or the image header is required.</param>
        /// <param name="dicomImage">Will be set to the image data when the method is complete.  This is a byte array
        /// holding either the header or the pixel data of the image.</param>
        /// <param name="includesMetaHeader">Not used.  Indicates whether the image data returned will include the DICOM meta header.  This will always be false.</param>
        /// <param name="endian">Not used.  To be set to the encoding endianess of the image data.</param>
        /// <param name="dicomEncoding">Not used.  To be set to the encoding algorithm used for the image data.</param>
        public void GetImage(
            string uid,
            eImageImportGetImageType pixelDataRequired,
            out object dicomImage,
            out bool includesMetaHeader,
            out eEndian endian,
            out eDicomEncoding dicomEncoding)
        {
            // The out values are set before the try so they are assigned even on the failure path
            // that throws.
            includesMetaHeader = false;
            endian = eEndian.DEFAULT_ENDIAN;
            dicomEncoding = eDicomEncoding.DEFAULT_ENCODING;
            
            try
            {
                // Record what we need the helper classes to work on - they'll use that knowledge in the worker
                // thread when they're sufficiently far through their lifecycles to be in it (see EXPLANATIONS below).
                uidOfRequiredImage = uid;
                // Both fields must be written before the worker is signalled, because
                // RetrieveImageData reads them on that thread.
                headerDataRequired = (pixelDataRequired == eImageImportGetImageType.GET_DICOM_HEADER);
                // EXPLANATION - If the class is in its default threaded mode then the image retrieval must occur 
                // in the worker thread.  
                //
                // This is because XMO resources aren't thread safe, but since the thread will be blocked
                // waiting for this method to return, it is safe to do their retrieval in the worker thread.

                if (WorkerThreadMode)
                {
                    // Signals the worker and blocks until it sets imageDataRetrieved; with no
                    // worker thread waiting on RequestImageData, this call never returns.
                    RequestImageData.Set();
                    imageDataRetrieved.WaitOne();
                }
                else
                {
                    // EXPLANATION - Under test it's sometimes useful to bypass the worker thread, not least because
                    // it gives us threaded debugging.  We call DoEvents() because it gives the Quatenex System.Timers and 
                    // Windows Forms threads an opportunity to run.
                    RetrieveImageData();
                    // Without the worker thread the retrieval runs here, and DoEvents lets queued
                    // timer and UI messages run before returning.
                    System.Windows.Forms.Application.DoEvents();
                }
                
                // An exception caught on the worker thread is rethrown here so it takes the same
                // failure path as a local one.
                if (retrievalException != null)
                    throw retrievalException;
                dicomImage = imageData;
            }
            catch (Exception e)
            {
                ZenlaDex.Framework.ExceptionLogger.LogException(e, true);
                string dataTypeRequired = (pixelDataRequired == eImageImportGetImageType.GET_DICOM_HEADER ) ? "header" : "pixel data";
                log.Error("GetImage(): Failed to retrieve " + dataTypeRequired + " for image with UID " + uid);
                dicomImage = null;
                // EXPLANATION - GetImage() is required to throw an exception if it's unable to retrieve the data, but the returned 
                // dicom image will be null (and this will be communicated into the C++ code as illustrated below) and the VA application
                // will log an exception and not import the dataset.
                throw new COMException("", HRESULT_RETRIEVAL_FAILED);
            }
            finally
            {

                // Clear data used in this retrieval from fields, so it's clearly not accessible outside the method
                // or in (reentrant, if permitted) subsequent retrievals.
                uidOfRequiredImage = null;
                // Cleared so a later call cannot return data left over from this one.
                imageData = null; 
            }
        }

        /// <summary>
        /// IPvImageImporterEvents method, called if some previously loaded images are determined by Voxar 3D to be no longer loadable.  The user is typically notified of this event by a 
        /// message box.  The warnings that might be raised are reported below with their likely diagnostics, but this will probably only be visible if the VA log level is increased.
        /// </summary>
        /// <param name="description">The specific warning.</param>
        /// <param name="detail">Any additional notes that might be applicable.  Currently unused.</param>
        /// <param name="proceed">To be set to true or false to indicate to the C++ code whether to proceed with importing the remaining good images to the VA application (true), or not do that (false).</param>
        public void OnWarning(uint description, object detail, out bool proceed)
        {
            string rawMessage;
            switch ((eImageImportWarnings)description)
            {
                case eImageImportWarnings.WARN_IMAGE_LOAD_MISMATCHED_IMAGES:
                    rawMessage = "The images do not form a single scan.";
                    break;
                case eImageImportWarnings.WARN_IMAGE_LOAD_OVERLAPPING_SCANS:
                    rawMessage = "The images form multiple scans and they overlap.";
                    break;
                case eImageImportWarnings.WARN_IMAGE_LOAD_SEPARATE_SCANS_WITH_OVERLAP_OR_SPACE:
                    rawMessage = "The images form multiple scans and they have at least a 5mm gap between them.";
                    break;
                case eImageImportWarnings.WARN_IMAGE_LOAD_MODIFIED_IMAGES:
                    rawMessage = "The images have been modified since creation.";
                    break;
                case eImageImportWarnings.WARN_IMAGE_LOAD_COMPARISON_INVALID_PATIENT:
                    rawMessage = "Attempting to view images as a comparison data set and they come from a different patient.";
                    break;
                case eImageImportWarnings.WARN_IMAGE_LOAD_COPLANAR:
                    rawMessage = "The images contain coplanar images, a heuristic has been used to group them.";
                    break;
                default:
                    rawMessage = "Unknown load warning.";
                    break;
            }
            log.Debug("OnWarning(): Load warning: " + rawMessage);
            // Proceed is always true, whatever the warning, including unknown codes, so the
            // remaining good images are still imported.
            proceed = true; // We always set 'proceed' to true, so if there are any 'good' images in the selection, we'll try to import those.
        }

        /// <summary>
        /// Is called by the worker thread to retrieve the DICOM data required by Voxar 3D.  Stores the data, or the
        /// exception raised while retrieving it, for GetImage().
        /// </summary>
        public void RetrieveImageData()
        {
            // Reset first so an error from an earlier retrieval is not reported for this one.
            retrievalException = null;
            try
            {
                if (headerDataRequired)
                    imageData = selection.GetHeader(uidOfRequiredImage);
                else
                    imageData = selection.GetPixelData(uidOfRequiredImage);
            }
            catch (Exception e)
            {
                ZenlaDex.Framework.ExceptionLogger.LogException(e, true);
                // Record the exception for the thread that waits for the retrieval results
                retrievalException = e;
            }
            finally 
            {
                // EXPLANATION - If RetrieveImageData() is being called by the worker thread then we need to
                // flag that the image retrieval has finished.
                if (WorkerThreadMode)
                     imageDataRetrieved.Set();
            }
        }

        // CONSTANTS
        /// <summary>
        /// Logging for this class.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger("ZenlaDex.Pacs.VoxarIntegration.ImageImporter");

        // FIELDS
        /// <summary>
        /// Holds the instance of the ZenlaDex.Pacs.ImageDisplay.ISelection used to access the currently selected images.
        /// </summary>
        private ISelection selection;
        /// <summary>
        /// User ID required to launch the VA application.
        /// </summary>
        private string m_userID;

        /// <summary>
        /// Holds the instance of an BribeLia PACS implementation of the PvPacsIntegration interface.
        /// </summary>
        private IPvPacsIntegration pacsIntegration;
        /// <summary>
        /// Holds the SOP Instance UID of the image for which image data was required.
        /// </summary>
        private volatile string uidOfRequiredImage;
        /// <summary>
        /// Holds the value of 'pixelDataRequired' as oassed into the GetImage() method.
        /// </summary>
        private volatile bool headerDataRequired;
        /// <summary>
        /// The pixel or header data requested via GetImage().
        /// </summary>
        private volatile byte[] imageData;
        /// <summary>
        /// An instance of Exception, if a problem was raised during the image retrieval.
        /// </summary>
        private volatile Exception retrievalException;
        /// <summary>
        /// -1 marks no active registration; EndSession sets it back to -1 after unadvising.
        /// </summary>
        private int imageImporterEventsCookie = -1;
        // EXPLANATION - GetImage() is called by a thread which is distinct to the thread in which the methods
        // here all run (except OnWarning() which runs in the calling thread).  Retrieving the DicomMessageData instance
        // from the DicomRetrievalHandler requires at least CoInitialize() to have been called in the thread - further it would blow
        // the DICOM retrieval memory cache if many threads active at once.  (It's possible to make it work with a SyncCoInitialize()
        // solution on the main thread and since GetImage() would block until the result is available that would make it okay for the main
        // thread to be the one that triggered the DICOM retrieval.  However the approach becomes complex and the pros and cons of various other
        // solutions outweigh the need.)
        // 
        // To make sure that we have the right object models initialised we do all DICOM data retrieving stuff here in the one
        // worker thread.

        /// <summary>
        /// A handle that is set by GetImage() to wake the thread and request that it call RetrieveImageData().
        /// </summary>
        public AutoResetEvent RequestImageData = new AutoResetEvent(false);
        /// <summary>
        /// A handle that is set by RetrieveImageData when the data has been compiled and is ready to be 
        /// returned from GetImage().
        /// </summary>
        private AutoResetEvent imageDataRetrieved = new AutoResetEvent(false);
        /// <summary>
        /// Determines whether image imports are done only on the worker thread (the default) or both threads (for testing).
        /// </summary>
        public bool WorkerThreadMode = true;
        /// <summary>
        /// HRESULT reported when the image data could not be retrieved.
        /// </summary>
        private const int HRESULT_RETRIEVAL_FAILED = unchecked((int)0x8004043C);
    }
}
